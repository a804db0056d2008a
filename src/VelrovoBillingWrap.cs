/*
 * Binds the static VelrovoBilling API to Lua. Every call reads plain arguments starting at slot 1,
 * with no receiver object. Init and Purchase take a callback that is either a Lua function,
 * wrapped into an Action<bool,string> through DelegateFactory, or an already built delegate of
 * that type. Three static fields are exposed with both getters and setters, and each setter
 * replaces the C# field with the value Lua assigns. Getters and methods push at most one result,
 * and exceptions are turned into Lua errors by toluaL_exception.
 */
using LuaInterface;

/// <summary>
/// Exposes VelrovoBilling's static members to Lua scripts. Each entry point reads its arguments
/// off the Lua stack and returns how many results it pushed.
/// </summary>
public class VelrovoBillingWrap
{
    public static void Register(LuaInterface.LuaState L)
    {
        // VelrovoBilling is registered with MonoBehaviour as its base, even though every member
        // bound here is static.
        L.BeginClass(typeof(VelrovoBilling), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("AddProduct", AddProduct);
        L.RegFunction("Init", Init);
        L.RegFunction("GetProductCurrencyCode", GetProductCurrencyCode);
        L.RegFunction("GetProductPriceNumber", GetProductPriceNumber);
        L.RegFunction("GetProductPrice", GetProductPrice);
        L.RegFunction("Purchase", Purchase);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
        // Each of the three vars has a setter as well as a getter, so Lua can replace ProductList,
        // BillingInited and ProductInfoList as whole values.
        L.RegVar("ProductList", get_ProductList, set_ProductList);
        L.RegVar("BillingInited", get_BillingInited, set_BillingInited);
        L.RegVar("ProductInfoList", get_ProductInfoList, set_ProductInfoList);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int AddProduct(System.IntPtr L)
    {
        try
        {
            // This is a static call, so slot 1 is already the product id, as in
            // VelrovoBilling.AddProduct("gold_100"), and no receiver slot exists.
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
            VelrovoBilling.AddProduct(arg0);
            return 0;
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
            // Four slots are expected in this order: two strings, a boolean and the callback.
            LuaInterface.ToLua.CheckArgsCount(L, 4);
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
            System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
            System.Boolean arg2 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
            System.Action<System.Boolean, System.String> arg3 = null;
            LuaInterface.LuaTypes funcType3 = LuaDLL.lua_type(L, 4);

            // The Lua type of slot 4 picks the path: a Lua function is wrapped in the else branch,
            // and any other value must already be a C# Action<bool,string> that CheckObject
            // accepts.
            if (funcType3 != LuaTypes.LUA_TFUNCTION)
            {
                arg3 = (System.Action<System.Boolean, System.String>)LuaInterface.ToLua.CheckObject(L, 4, typeof(System.Action<System.Boolean, System.String>));
            }
            else
            {
                // The Lua function is held as a LuaFunction, and DelegateFactory builds an
                // Action<bool,string> around it so C# code can call back into Lua later with a
                // bool and a string.
                LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 4);
                // The as-cast yields null instead of throwing if the factory returns a delegate of
                // another type.
                arg3 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Boolean, System.String>), func) as System.Action<System.Boolean, System.String>;
            }

            VelrovoBilling.Init(arg0, arg1, arg2, arg3);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetProductCurrencyCode(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
            System.String o = VelrovoBilling.GetProductCurrencyCode(arg0);
            LuaInterface.LuaDLL.lua_pushstring(L, o);
            return 1;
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
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
            System.Single o = VelrovoBilling.GetProductPriceNumber(arg0);
            LuaInterface.LuaDLL.lua_pushnumber(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int GetProductPrice(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 1);
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
            System.String o = VelrovoBilling.GetProductPrice(arg0);
            LuaInterface.LuaDLL.lua_pushstring(L, o);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int Purchase(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
            // luaL_checknumber returns a double, and the int cast drops the fraction toward zero,
            // so 3.7 becomes 3 and -2.5 becomes -2.
            System.Int32 arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
            System.Action<System.Boolean, System.String> arg2 = null;
            LuaInterface.LuaTypes funcType2 = LuaDLL.lua_type(L, 3);

            // The callback in slot 3 follows the same two paths as the one in Init's slot 4.
            if (funcType2 != LuaTypes.LUA_TFUNCTION)
            {
                arg2 = (System.Action<System.Boolean, System.String>)LuaInterface.ToLua.CheckObject(L, 3, typeof(System.Action<System.Boolean, System.String>));
            }
            else
            {
                LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 3);
                arg2 = DelegateFactory.CreateDelegate(typeof(System.Action<System.Boolean, System.String>), func) as System.Action<System.Boolean, System.String>;
            }

            VelrovoBilling.Purchase(arg0, arg1, arg2);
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
            // ToObject performs no type check, so a value that is not a UnityEngine.Object fails
            // this cast, and the catch turns that into a Lua error.
            UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            // Unity's == operator applies, so a destroyed object also counts as equal to nil.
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
    static int get_ProductList(System.IntPtr L)
    {
        try
        {
            // PushObject pushes the list as a C# object rather than turning it into a Lua table.
            LuaInterface.ToLua.PushObject(L, VelrovoBilling.ProductList);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_BillingInited(System.IntPtr L)
    {
        try
        {
            // The flag is pushed as a Lua boolean, not as a number.
            LuaInterface.LuaDLL.lua_pushboolean(L, VelrovoBilling.BillingInited);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int get_ProductInfoList(System.IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.PushObject(L, VelrovoBilling.ProductInfoList);
            return 1;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_ProductList(System.IntPtr L)
    {
        try
        {
            // Setters read the new value from slot 2. It must be a
            // List<VelrovoBilling.ProductInfo>, and the static field is replaced, not merged.
            System.Collections.Generic.List<VelrovoBilling.ProductInfo> v = (System.Collections.Generic.List<VelrovoBilling.ProductInfo>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<VelrovoBilling.ProductInfo>));
            VelrovoBilling.ProductList = v;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_BillingInited(System.IntPtr L)
    {
        try
        {
            // Slot 2 has to hold a boolean, which is written straight to the static field.
            VelrovoBilling.BillingInited = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
    static int set_ProductInfoList(System.IntPtr L)
    {
        try
        {
            // ProductInfoList takes a Dictionary<string, ProductMeta>, a different type from
            // ProductList, so a list assigned here fails the CheckObject test.
            System.Collections.Generic.Dictionary<System.String, ProductMeta> v = (System.Collections.Generic.Dictionary<System.String, ProductMeta>)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.Dictionary<System.String, ProductMeta>));
            VelrovoBilling.ProductInfoList = v;
            return 0;
        }
        catch (System.Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
