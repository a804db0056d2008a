using System.Collections.Generic;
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
    private Queue<ZPackage> uiQueue = new Queue<ZPackage>();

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

    /// <summary>
    /// Queues a server message for the Lua game; safe to call from the socket's thread.
    /// </summary>
    public void AddToUIQueue(ZPackage package)
    {
        lock (uiQueue)
        {
            uiQueue.Enqueue(package);
        }
    }

    void Update()
    {
        while (true)
        {
            ZPackage package;
            lock (uiQueue)
            {
                if (uiQueue.Count == 0)
                {
                    return;
                }
                package = uiQueue.Dequeue();
            }
            Util.CallMethod("Global", "OnSocketMessage", package.servername, package.type, package.number, package.code, package.luadata);
        }
    }
}
