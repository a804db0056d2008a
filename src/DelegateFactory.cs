using System;
using LuaInterface;

public static class DelegateFactory
{
    /// <summary>
    /// A delegate of the given type that calls the Lua function.
    /// </summary>
    public static Delegate CreateDelegate(Type t, LuaFunction func)
    {
        if (t == typeof(Action<bool, string>))
        {
            return new Action<bool, string>((arg0, arg1) => func.Call(arg0, arg1));
        }
        throw new LuaException("no delegate for " + t.FullName);
    }
}
