using LuaInterface;

/// <summary>
/// Base of the tests that need the game running: a GameManager on its GameObject, as the host
/// starts the game.
/// </summary>
public abstract class GameTest : EngineTest
{
    protected readonly GameManager game;

    protected GameTest()
    {
        game = New("GameManager").AddComponent<GameManager>();
    }

    /// <summary>Runs a Lua function body with the given arguments as ... and returns its results.</summary>
    protected object[] Lua(string body, params object[] args)
    {
        return ((LuaFunction)game.luaState.DoString("return function(...) " + body + " end")[0]).Call(args);
    }
}
