/// <summary>
/// Exposes UIHelper.AdTimesContent to Lua: Register declares the class as a MonoBehaviour subtype
/// and binds SetProgress, equality, string conversion and read/write access to m_Pre, m_Num and
/// m_Color. Each binding is a static callback that reads its arguments from the Lua stack, forwards
/// them to the C# object, and returns how many values it pushed back. No exception leaves a
/// callback; each catch converts it into a Lua error through toluaL_exception.
/// </summary>
public class UIHelper_AdTimesContentWrap {
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(UIHelper.AdTimesContent), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("SetProgress", SetProgress);
		// __eq is the Lua metamethod for ==, so Lua comparisons of two of these objects go through
		// op_Equality rather than plain userdata identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Each RegVar pairs a getter and a setter callback, so Lua field reads and assignments
		// reach the C# fields directly.
		L.RegVar("m_Pre", get_m_Pre, set_m_Pre);
		L.RegVar("m_Num", get_m_Num, set_m_Num);
		L.RegVar("m_Color", get_m_Color, set_m_Color);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetProgress(System.IntPtr L) {
		try {
			// Exactly two stack slots are required: the instance in slot 1 (self in a colon call)
			// and the progress value in slot 2.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UIHelper.AdTimesContent obj = (UIHelper.AdTimesContent)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIHelper.AdTimesContent));
			// luaL_checknumber raises a Lua error for a non-number and returns a double, and the
			// cast truncates toward zero, so 3.9 becomes 3 and -3.9 becomes -3.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.SetProgress(arg0);
			// No values are pushed, so the Lua call returns nothing.
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check here, so a non-Unity value fails this cast with
			// InvalidCastException, which the catch reports as a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Unity's overloaded == is used, under which a destroyed object compares equal to
			// null.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_m_Pre(System.IntPtr L) {
		// o is declared outside the try so the catch can tell a nil self apart from other
		// failures.
		object o = null;

		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIHelper.AdTimesContent obj = (UIHelper.AdTimesContent)o;
			UnityEngine.GameObject ret = obj.m_Pre;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		} catch (System.Exception e) {
			// A nil self fails as a NullReferenceException on the field access and is reported
			// with the field name, while a wrong-typed self keeps its own exception message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_Pre on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_m_Num(System.IntPtr L) {
		object o = null;

		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIHelper.AdTimesContent obj = (UIHelper.AdTimesContent)o;
			int ret = obj.m_Num;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_Num on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_m_Color(System.IntPtr L) {
		object o = null;

		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIHelper.AdTimesContent obj = (UIHelper.AdTimesContent)o;
			UnityEngine.Color ret = obj.m_Color;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_Color on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_m_Pre(System.IntPtr L) {
		object o = null;

		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIHelper.AdTimesContent obj = (UIHelper.AdTimesContent)o;
			// The value in slot 2 must be a GameObject, or the check raises an error before
			// anything is stored.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.m_Pre = arg0;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_Pre on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_m_Num(System.IntPtr L) {
		object o = null;

		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIHelper.AdTimesContent obj = (UIHelper.AdTimesContent)o;
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.m_Num = arg0;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_Num on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_m_Color(System.IntPtr L) {
		object o = null;

		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIHelper.AdTimesContent obj = (UIHelper.AdTimesContent)o;
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.m_Color = arg0;
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_Color on a nil value" : e.Message);
		}
	}
}
