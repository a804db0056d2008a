using LuaInterface;
using UnityEngine;

namespace SlimFrameWork
{
    public class Util
    {
        public static void Log(string str)
        {
            Debug.Log(str);
        }

        public static void LogWarning(string str)
        {
            Debug.LogWarning(str);
        }

        public static void LogError(string str)
        {
            Debug.LogError(str);
        }

        /// <summary>
        /// Calls the Lua function module.func on the game manager's Lua state and returns its
        /// results, or null when there is no such function.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            GameManager gm = AppFacade.Instance.GetManager<GameManager>("GameManager");
            LuaFunction function = gm.luaState.GetFunction(module + "." + func);
            if (function == null)
            {
                return null;
            }
            object[] results = function.Call(args);
            function.Dispose();
            return results;
        }
    }
}
