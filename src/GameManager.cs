using LuaInterface;
using SlimFrameWork;
using UnityEngine;

/// <summary>
/// The game's start, on the first GameObject of the game: registers itself, creates the Lua state,
/// binds the wraps and runs the game's Lua entry.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static bool isMoreGameNow;
    public LuaState luaState;

    void Awake()
    {
        AppFacade.Instance.AddManager("GameManager", this);
        luaState = new LuaState();
        luaState.Start();
        LuaBinder.Bind(luaState);
        luaState.DoFile(Application.dataPath + "/Lua/Main.lua");
    }

    /// <summary>
    /// The player dismissed the version-low prompt: the Lua game goes on.
    /// </summary>
    public void VersionLowContinue()
    {
        Util.CallMethod("Global", "VersionLowContinue");
    }
}
