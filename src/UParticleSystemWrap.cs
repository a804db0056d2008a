/// <summary>
/// Exposes a UParticleSystem component to Lua through the tolua runtime, so that scripts can call
/// its three line-setup methods and read or write its eleven cable and line fields. Register runs
/// once per Lua state and binds each Lua name to one of the static callbacks below. Every callback
/// takes the raw Lua state and reads its arguments by stack index, with the component at index 1.
/// Each callback returns how many values it pushed back to Lua. Managed exceptions are caught in
/// each callback and passed to toluaL_exception, so Lua sees them as script errors instead of
/// crashing the interop boundary.
/// </summary>
public class UParticleSystemWrap
{
	/// <summary>
	/// Must be called while the state is open for registration. Every RegFunction and RegVar call
	/// must sit between BeginClass and EndClass so the names land in the UParticleSystem table.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// The second type argument declares MonoBehaviour as the base, so the Lua class is built
		// as deriving from that binding's class.
		L.BeginClass(typeof(UParticleSystem), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("SetRodLine", SetRodLine);
		L.RegFunction("SetColor", SetColor);
		L.RegFunction("InitLineSystem", InitLineSystem);
		// Maps Lua's == metamethod to op_Equality, so two Lua references to components compare by
		// Unity object identity instead of by userdata identity.
		L.RegFunction("__eq", op_Equality);
		// __tostring reuses the shared ToLua helper instead of a callback from this class.
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Each RegVar pairs a getter with a setter. A Lua read such as `ps.NumSegments` calls the
		// getter, and an assignment calls the setter.
		L.RegVar("lineType", get_lineType, set_lineType);
		L.RegVar("CableStart", get_CableStart, set_CableStart);
		L.RegVar("CableEnd", get_CableEnd, set_CableEnd);
		L.RegVar("CableLength", get_CableLength, set_CableLength);
		L.RegVar("NumSegments", get_NumSegments, set_NumSegments);
		L.RegVar("SolverIterations", get_SolverIterations, set_SolverIterations);
		L.RegVar("lineWidthBegin", get_lineWidthBegin, set_lineWidthBegin);
		L.RegVar("lineWidthEnd", get_lineWidthEnd, set_lineWidthEnd);
		L.RegVar("lineColorBegin", get_lineColorBegin, set_lineColorBegin);
		L.RegVar("lineColorEnd", get_lineColorEnd, set_lineColorEnd);
		L.RegVar("lineGravity", get_lineGravity, set_lineGravity);
		// Closes the class table opened by BeginClass. Later classes would register into the wrong
		// table if this were skipped.
		L.EndClass();
	}


	/// <summary>
	/// The attribute lets IL2CPP and AOT builds pass this static method to native Lua as a function
	/// pointer.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetRodLine(System.IntPtr L)
	{
		try
		{
			// Requires exactly two stack values: the component, as when called with colon syntax
			// `ps:SetRodLine(t)`, plus one table. Any other count raises an error.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// CheckObject raises an error if index 1 is not a UParticleSystem. This covers nil, so
			// the method calls below never run on a null receiver.
			UParticleSystem obj = (UParticleSystem)LuaInterface.ToLua.CheckObject(L, 1, typeof(UParticleSystem));
			// The table is handed over as a LuaTable reference. The Lua contents are not converted
			// to managed types here.
			LuaInterface.LuaTable arg0 = LuaInterface.ToLua.CheckLuaTable(L, 2);
			obj.SetRodLine(arg0);
			// Returning 0 tells Lua that the call produced no values.
			return 0;
		}
		catch (System.Exception e)
		{
			// Converts the managed exception into a Lua error and returns whatever the runtime
			// helper yields.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetColor(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UParticleSystem obj = (UParticleSystem)LuaInterface.ToLua.CheckObject(L, 1, typeof(UParticleSystem));
			// The Color is read straight from stack slot 2 with ToColor rather than a Check call.
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.SetColor(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int InitLineSystem(System.IntPtr L)
	{
		try
		{
			// A single argument is expected: the component, as in `ps:InitLineSystem()`.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			UParticleSystem obj = (UParticleSystem)LuaInterface.ToLua.CheckObject(L, 1, typeof(UParticleSystem));
			obj.InitLineSystem();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Backs the __eq metamethod registered above and pushes one boolean.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// ToObject does no type check. Lua nil becomes null, and a value that is not a
			// UnityEngine.Object makes the cast throw, which the catch block reports.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Both sides are typed as UnityEngine.Object, so Unity's overloaded == applies. A
			// destroyed component therefore compares equal to null, and two distinct live
			// components compare unequal.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			// One pushed boolean, so the call returns 1.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_lineType(System.IntPtr L)
	{
		// Declared outside the try so the catch block can tell a nil receiver apart from other
		// failures.
		object o = null;

		try
		{
			// Unlike the methods above, property access skips the type check. A nil receiver gives
			// null here, and the field read on the next lines then throws.
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			int ret = obj.lineType;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// When the receiver was nil, the NullReferenceException message is replaced with a
			// Lua-style index error naming the field. Otherwise, for example after a failed cast,
			// the exception's own message is kept.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineType on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_CableStart(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			UnityEngine.Transform ret = obj.CableStart;
			// Transform is a Unity object, so it goes through the generic Push overload instead of
			// a primitive push.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index CableStart on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_CableEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			UnityEngine.Transform ret = obj.CableEnd;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index CableEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_CableLength(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			float ret = obj.CableLength;
			// The float is widened to a Lua number. Lua reads it back as a double carrying the
			// float's precision.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index CableLength on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_NumSegments(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			int ret = obj.NumSegments;
			// Integer fields use lua_pushinteger, so Lua receives an integer rather than a float.
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index NumSegments on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_SolverIterations(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			int ret = obj.SolverIterations;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SolverIterations on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_lineWidthBegin(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			float ret = obj.lineWidthBegin;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineWidthBegin on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_lineWidthEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			float ret = obj.lineWidthEnd;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineWidthEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_lineColorBegin(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			UnityEngine.Color ret = obj.lineColorBegin;
			// Colors are pushed through ToLua.Push, which gives Lua its Color representation
			// instead of four separate numbers.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineColorBegin on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_lineColorEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			UnityEngine.Color ret = obj.lineColorEnd;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineColorEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_lineGravity(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			// lineGravity is an int field, so it is pushed as an integer despite its name.
			int ret = obj.lineGravity;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineGravity on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// The setters follow one pattern: the component sits at index 1, the new value at index 2, and
	/// nothing is returned.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_lineType(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			// luaL_checknumber rejects non-numeric values and returns a double. The C# cast
			// truncates toward zero, so 3.9 stores 3 and -2.5 stores -2.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.lineType = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineType on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_CableStart(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			// CheckUnityObject requires slot 2 to hold a Transform. Any other object type raises
			// an error before the field is touched.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			obj.CableStart = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index CableStart on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_CableEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			obj.CableEnd = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index CableEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_CableLength(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			// The double from Lua is narrowed to float, so digits beyond float precision are lost.
			// For example, 0.1 is stored as the nearest float.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.CableLength = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index CableLength on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_NumSegments(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			// Uses the same truncating conversion as lineType. Any range check on the segment
			// count is left to UParticleSystem.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.NumSegments = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index NumSegments on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_SolverIterations(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.SolverIterations = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SolverIterations on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_lineWidthBegin(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.lineWidthBegin = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineWidthBegin on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_lineWidthEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.lineWidthEnd = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineWidthEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_lineColorBegin(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			// Uses the same ToColor conversion as SetColor. Only the stored field differs.
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.lineColorBegin = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineColorBegin on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_lineColorEnd(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			UnityEngine.Color arg0 = LuaInterface.ToLua.ToColor(L, 2);
			obj.lineColorEnd = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineColorEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_lineGravity(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			UParticleSystem obj = (UParticleSystem)o;
			// Fractional gravity values from Lua are truncated to an int before being stored.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.lineGravity = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			// The final catch follows the same nil-receiver rule as every other property accessor.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lineGravity on a nil value" : e.Message);
		}
	}
}
