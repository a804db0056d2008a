/*
 * Binds MyIAPManager to a Lua state. Register declares the class to Lua and maps each Lua name to
 * one of the static callbacks below. When Lua calls one, the callback receives the raw state
 * pointer, checks the argument count, takes the receiver and any string argument off the stack,
 * calls the matching MyIAPManager member and pushes any result. Instance methods expect the
 * manager in slot 1, as a colon call passes it; Init and GetInstance take no arguments and call
 * static members. Any C# exception is turned into a Lua error by toluaL_exception instead of
 * unwinding into native code.
 */
using LuaInterface;

public class MyIAPManagerWrap
{
    public static void Register(LuaInterface.LuaState L)
    {
        // Opens the class entry for MyIAPManager with MonoBehaviour as its base; every RegFunction
        // and RegVar call below must sit between this call and EndClass.
        L.BeginClass(typeof(MyIAPManager), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("OnRestore", OnRestore);
        L.RegFunction("AddProduct", AddProduct);
        L.RegFunction("AndroidInit", AndroidInit);
        L.RegFunction("GetInstance", GetInstance);
        L.RegFunction("Init", Init);
        L.RegFunction("GetProductPriceNumber", GetProductPriceNumber);
        L.RegFunction("GetProductISOCurrencyCode", GetProductISOCurrencyCode);
        L.RegFunction("GetProductPriceString", GetProductPriceString);
        L.RegFunction("OnPurchaseClicked", OnPurchaseClicked);
        // __eq makes Lua's == run op_Equality, and __tostring sends tostring() through the shared
        // ToLua helper.
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
        // Null is passed as the setter for Instance and IsInited, so Lua gets no assignment path
        // for either of them.
        L.RegVar("Instance", get_Instance, null);
        L.RegVar("IsInited", get_IsInited, null);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int OnRestore(System.IntPtr L)
    {
        try
        {
            // Exactly one slot is allowed, the manager itself, so mgr:OnRestore() passes while
            // MyIAPManager.OnRestore() with no receiver fails this count check.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            // CheckObject rejects slot 1 unless it holds a MyIAPManager, so the cast never sees
            // another type.
            MyIAPManager obj = (MyIAPManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(MyIAPManager));
            obj.OnRestore();
            // Returning 0 tells Lua that no results were pushed.
            return 0;
        }
        catch (System.Exception e)
        {
            // The MonoPInvokeCallback attribute lets this static method be handed to native Lua
            // code in AOT builds, and errors must leave through toluaL_exception rather than as
            // managed exceptions.
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int AddProduct(System.IntPtr L)
    {
        try
        {
            // There are two slots: mgr:AddProduct("gold_100") arrives as the manager in 1 and
            // "gold_100" in 2.
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            MyIAPManager obj = (MyIAPManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(MyIAPManager));
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
            obj.AddProduct(arg0);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int AndroidInit(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            MyIAPManager obj = (MyIAPManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(MyIAPManager));
            obj.AndroidInit();
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetInstance(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 0);
            // GetInstance is static, so no receiver is read, and its result is the single pushed
            // value.
            MyIAPManager o = MyIAPManager.GetInstance();
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int Init(System.IntPtr L)
    {
        try
        {
            // The count is zero because Init is called on the type, as MyIAPManager.Init(); a
            // colon call would pass one slot and be rejected.
            LuaInterface.ToLua.CheckArgsCount(L, 0);
            MyIAPManager.Init();
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetProductPriceNumber(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            MyIAPManager obj = (MyIAPManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(MyIAPManager));
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
            System.Single o = obj.GetProductPriceNumber(arg0);
            // The float is widened to a Lua number, so a price of 0.99f arrives as about
            // 0.9900000095 rather than exactly 0.99.
            LuaInterface.LuaDLL.lua_pushnumber(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetProductISOCurrencyCode(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            MyIAPManager obj = (MyIAPManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(MyIAPManager));
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
            System.String o = obj.GetProductISOCurrencyCode(arg0);
            LuaInterface.LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetProductPriceString(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            MyIAPManager obj = (MyIAPManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(MyIAPManager));
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
            System.String o = obj.GetProductPriceString(arg0);
            LuaInterface.LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int OnPurchaseClicked(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            MyIAPManager obj = (MyIAPManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(MyIAPManager));
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
            obj.OnPurchaseClicked(arg0);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int op_Equality(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            // ToObject does no type check, so a value in either slot that is not a
            // UnityEngine.Object makes the cast throw, and the catch reports it as a Lua error.
            UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            // Unity's overloaded == is used, so a destroyed object also compares equal to a nil on
            // the other side.
            bool o = arg0 == arg1;
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_Instance(System.IntPtr L)
    {
        try
        {
            // A property read checks no argument count; the static Instance value is the one
            // pushed result.
            LuaInterface.ToLua.Push(L, MyIAPManager.Instance);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_IsInited(System.IntPtr L)
    {
        try
        {
            LuaInterface.LuaDLL.lua_pushboolean(L, MyIAPManager.IsInited);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
