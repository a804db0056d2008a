// Stand-in for ToLua's runtime (LuaInterface), which no registry serves. The Lua work is handed to
// KeraLua (Lua 5.4). Registered C# functions never raise a Lua error themselves: a wrap's catch
// returns toluaL_exception, and a small Lua function around each registered function raises it on
// the Lua side.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

public class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL, LUA_TBOOLEAN, LUA_TLIGHTUSERDATA, LUA_TNUMBER, LUA_TSTRING,
        LUA_TTABLE, LUA_TFUNCTION, LUA_TUSERDATA, LUA_TTHREAD
    }

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    public class LuaState : IDisposable
    {
        const string Prelude = @"
local err = {}
local function wrap(f)
    return function(...)
        local r = table.pack(f(...))
        if rawequal(r[1], err) then error(r[2], 2) end
        return table.unpack(r, 1, r.n)
    end
end
local function index(t, k)
    local c = type(t) == 'userdata' and getmetatable(t) or t
    while c and rawget(c, '.get') do
        local v = rawget(c, k)
        if v ~= nil then return v end
        local get = rawget(c, '.get')[k]
        if get then return get(t) end
        c = getmetatable(c)
    end
end
local function newindex(t, k, v)
    local c = type(t) == 'userdata' and getmetatable(t) or t
    while c and rawget(c, '.set') do
        local set = rawget(c, '.set')[k]
        if set then return set(t, v) end
        if rawget(c, '.get')[k] then error(""property '"" .. tostring(k) .. ""' is read-only"", 2) end
        c = getmetatable(c)
    end
    if type(t) ~= 'table' then error(""field or property '"" .. tostring(k) .. ""' does not exist"", 2) end
    rawset(t, k, v)
end
return err, wrap, index, newindex";

        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        internal readonly Lua L;
        readonly List<object> objects = new List<object>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>();
        readonly Dictionary<Type, int> classes = new Dictionary<Type, int>();
        readonly List<KeraLua.LuaFunction> callbacks = new List<KeraLua.LuaFunction>();
        int cacheRef;
        Type classType;

        public LuaState()
        {
            L = new Lua();
            L.Encoding = Encoding.UTF8;
            states[L.Handle] = this;
        }

        internal static LuaState Get(IntPtr L)
        {
            return states[Lua.FromIntPtr(L).MainThread.Handle];
        }

        /// <summary>Sets up the class machinery and lets require find the game's Lua files.</summary>
        public void Start()
        {
            L.OpenLibs();
            L.LoadString(Prelude, "tolua");
            L.PCall(0, 4, 0);
            foreach (string name in new[] { "tolua_newindex", "tolua_index", "tolua_wrap", "tolua_err" })
            {
                L.SetField((int)LuaRegistry.Index, name);
            }
            L.NewTable();
            cacheRef = L.Ref(LuaRegistry.Index);
            BeginClass(typeof(object), null);
            RegFunction("__tostring", ToLua.op_ToString);
            classes[typeof(object)] = L.Ref(LuaRegistry.Index);
            L.GetGlobal("package");
            L.PushString(UnityEngine.Application.dataPath + "/Lua/?.lua;");
            L.GetField(-2, "path");
            L.Concat(2);
            L.SetField(-2, "path");
            L.Pop(1);
        }

        public object[] DoString(string chunk, string chunkName = "LuaState.DoString")
        {
            return Run(L.LoadString(chunk, chunkName));
        }

        public object[] DoFile(string fileName)
        {
            return Run(L.LoadFile(fileName));
        }

        object[] Run(LuaStatus loaded)
        {
            int top = L.GetTop() - 1;
            if (loaded == LuaStatus.OK && L.PCall(0, -1, 0) == LuaStatus.OK)
            {
                return Results(top);
            }
            string message = L.ToString(-1, false);
            L.SetTop(top);
            throw new LuaException(message);
        }

        internal object[] Results(int top)
        {
            object[] results = new object[L.GetTop() - top];
            for (int i = 0; i < results.Length; i++)
            {
                results[i] = ToVar(L, top + 1 + i);
            }
            L.SetTop(top);
            return results;
        }

        /// <summary>Returns the function at a dotted path such as "Module.func", or null.</summary>
        public LuaFunction GetFunction(string name)
        {
            int top = L.GetTop();
            L.PushGlobalTable();
            foreach (string part in name.Split('.'))
            {
                if (L.Type(-1) != LuaType.Table)
                {
                    L.SetTop(top);
                    return null;
                }
                L.PushString(part);
                L.RawGet(-2);
                L.Remove(-2);
            }
            LuaFunction function = L.Type(-1) == LuaType.Function ? new LuaFunction(this, L.Ref(LuaRegistry.Index)) : null;
            L.SetTop(top);
            return function;
        }

        public void BeginModule(string name)
        {
            if (name == null)
            {
                L.PushGlobalTable();
                return;
            }
            L.PushString(name);
            if (L.RawGet(-2) != LuaType.Table)
            {
                L.Pop(1);
                L.NewTable();
                L.PushCopy(-1);
                L.SetField(-3, name);
            }
        }

        public void EndModule()
        {
            L.Pop(1);
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            classType = t;
            L.NewTable();
            L.NewTable();
            L.SetField(-2, ".get");
            L.NewTable();
            L.SetField(-2, ".set");
            L.GetField((int)LuaRegistry.Index, "tolua_index");
            L.SetField(-2, "__index");
            L.GetField((int)LuaRegistry.Index, "tolua_newindex");
            L.SetField(-2, "__newindex");
            int baseRef;
            if (baseType != null && classes.TryGetValue(baseType, out baseRef) || classes.TryGetValue(typeof(object), out baseRef))
            {
                L.RawGetInteger(LuaRegistry.Index, baseRef);
                L.SetMetaTable(-2);
            }
        }

        public void EndClass()
        {
            L.PushCopy(-1);
            classes[classType] = L.Ref(LuaRegistry.Index);
            L.SetField(-2, classType.Name);
        }

        public void BeginEnum(Type t)
        {
            BeginClass(t, null);
        }

        public void EndEnum()
        {
            EndClass();
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            PushFunction(func);
            L.SetField(-2, name);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            foreach (KeyValuePair<string, LuaCSFunction> accessor in new[] { KeyValuePair.Create(".get", get), KeyValuePair.Create(".set", set) })
            {
                if (accessor.Value != null)
                {
                    L.GetField(-1, accessor.Key);
                    PushFunction(accessor.Value);
                    L.SetField(-2, name);
                    L.Pop(1);
                }
            }
        }

        void PushFunction(LuaCSFunction func)
        {
            KeraLua.LuaFunction callback = new KeraLua.LuaFunction(func);
            callbacks.Add(callback);
            L.GetField((int)LuaRegistry.Index, "tolua_wrap");
            L.PushCFunction(callback);
            L.PCall(1, 1, 0);
        }

        internal void Push(Lua l, object o)
        {
            if (o == null || o is UnityEngine.Object && (UnityEngine.Object)o == null)
            {
                l.PushNil();
            }
            else if (o is bool)
            {
                l.PushBoolean((bool)o);
            }
            else if (o is string)
            {
                l.PushString((string)o);
            }
            else if (o is int || o is long || o is short || o is byte)
            {
                l.PushInteger(Convert.ToInt64(o));
            }
            else if (o is float || o is double)
            {
                // Lua 5.4 keeps a float subtype, so a whole float or double pushed here prints as
                // 3.0 from tostring, while tolua's Lua 5.1 runtime prints 3.
                l.PushNumber(Convert.ToDouble(o));
            }
            else if (o is UnityEngine.Color)
            {
                UnityEngine.Color c = (UnityEngine.Color)o;
                // A plain table with no metatable, so Color methods and operators are not
                // available on it in Lua. tolua instead gives pushed colours the metatable of its
                // Lua-side Color class.
                l.NewTable();
                foreach (KeyValuePair<string, float> field in new[] { KeyValuePair.Create("r", c.r), KeyValuePair.Create("g", c.g), KeyValuePair.Create("b", c.b), KeyValuePair.Create("a", c.a) })
                {
                    l.PushNumber(field.Value);
                    l.SetField(-2, field.Key);
                }
            }
            else if (o is LuaFunction || o is LuaTable)
            {
                l.RawGetInteger(LuaRegistry.Index, o is LuaFunction ? ((LuaFunction)o).reference : ((LuaTable)o).reference);
            }
            else
            {
                PushUserData(l, o);
            }
        }

        void PushUserData(Lua l, object o)
        {
            int id;
            l.RawGetInteger(LuaRegistry.Index, cacheRef);
            if (ids.TryGetValue(o, out id))
            {
                l.RawGetInteger(-1, id);
                l.Remove(-2);
                return;
            }
            id = objects.Count;
            objects.Add(o);
            ids[o] = id;
            Marshal.WriteInt32(l.NewUserData(sizeof(int)), id);
            int classRef = 0;
            for (Type t = o.GetType(); !classes.TryGetValue(t, out classRef); t = t.BaseType ?? typeof(object))
            {
            }
            l.RawGetInteger(LuaRegistry.Index, classRef);
            l.SetMetaTable(-2);
            l.PushCopy(-1);
            l.RawSetInteger(-3, id);
            l.Remove(-2);
        }

        internal object ToObject(Lua l, int index)
        {
            if (l.Type(index) != LuaType.UserData || !l.GetMetaTable(index))
            {
                return null;
            }
            l.PushString(".get");
            bool ours = l.RawGet(-2) == LuaType.Table;
            l.Pop(2);
            return ours ? objects[Marshal.ReadInt32(l.ToUserData(index))] : null;
        }

        internal object ToVar(Lua l, int index)
        {
            switch (l.Type(index))
            {
                case LuaType.Boolean: return l.ToBoolean(index);
                case LuaType.Number: return l.ToNumber(index);
                case LuaType.String: return l.ToString(index, false);
                case LuaType.Table: return new LuaTable(this, Ref(l, index));
                case LuaType.Function: return new LuaFunction(this, Ref(l, index));
                default: return ToObject(l, index);
            }
        }

        static int Ref(Lua l, int index)
        {
            l.PushCopy(index);
            return l.Ref(LuaRegistry.Index);
        }

        public void Dispose()
        {
            states.Remove(L.Handle);
            L.Close();
        }
    }

    public class LuaFunction : IDisposable
    {
        readonly LuaState state;
        internal readonly int reference;

        internal LuaFunction(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        /// <summary>Calls the function and returns its results; a Lua error becomes a LuaException.</summary>
        public object[] Call(params object[] args)
        {
            Lua L = state.L;
            int top = L.GetTop();
            L.RawGetInteger(LuaRegistry.Index, reference);
            foreach (object arg in args)
            {
                state.Push(L, arg);
            }
            if (L.PCall(args.Length, -1, 0) != LuaStatus.OK)
            {
                string message = L.ToString(-1, false);
                L.SetTop(top);
                throw new LuaException(message);
            }
            return state.Results(top);
        }

        public void Dispose()
        {
            state.L.Unref(LuaRegistry.Index, reference);
        }
    }

    public class LuaTable
    {
        readonly LuaState state;
        internal readonly int reference;

        internal LuaTable(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        /// <summary>The table's items 1..n in order.</summary>
        public object[] ToArray()
        {
            Lua L = state.L;
            L.RawGetInteger(LuaRegistry.Index, reference);
            object[] items = new object[L.RawLen(-1)];
            for (int i = 0; i < items.Length; i++)
            {
                L.RawGetInteger(-1, i + 1);
                items[i] = state.ToVar(L, -1);
                L.Pop(1);
            }
            L.Pop(1);
            return items;
        }
    }

    public static class LuaDLL
    {
        static Lua Of(IntPtr L)
        {
            return Lua.FromIntPtr(L);
        }

        internal static LuaException ArgError(Lua l, int narg, string expected, string got = null)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", narg, expected, got ?? l.TypeName(l.Type(narg))));
        }

        public static double luaL_checknumber(IntPtr L, int narg)
        {
            Lua l = Of(L);
            if (!l.IsNumber(narg))
            {
                // The C API's luaL_checknumber raises a Lua error on its own. This one throws a
                // LuaException, which reaches Lua only through the wrap's catch.
                throw ArgError(l, narg, "number");
            }
            return l.ToNumber(narg);
        }

        public static bool luaL_checkboolean(IntPtr L, int narg)
        {
            Lua l = Of(L);
            if (l.Type(narg) != LuaType.Boolean)
            {
                throw ArgError(l, narg, "boolean");
            }
            return l.ToBoolean(narg);
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            return Of(L).ToNumber(index);
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)Of(L).Type(index);
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            Of(L).PushBoolean(value);
        }

        public static void lua_pushinteger(IntPtr L, long value)
        {
            Of(L).PushInteger(value);
        }

        public static void lua_pushnumber(IntPtr L, double value)
        {
            Of(L).PushNumber(value);
        }

        public static void lua_pushstring(IntPtr L, string value)
        {
            Of(L).PushString(value);
        }

        /// <summary>Hands the error to the Lua wrapper around the function, which raises it.</summary>
        public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
        {
            Lua l = Of(L);
            l.GetField((int)LuaRegistry.Index, "tolua_err");
            l.PushString(msg ?? e.Message);
            return 2;
        }
    }

    public static class ToLua
    {
        public static void CheckArgsCount(IntPtr L, int count)
        {
            int top = Lua.FromIntPtr(L).GetTop();
            if (top != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", top));
            }
        }

        public static object ToObject(IntPtr L, int stackPos)
        {
            return LuaState.Get(L).ToObject(Lua.FromIntPtr(L), stackPos);
        }

        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            object o = ToObject(L, stackPos);
            Lua l = Lua.FromIntPtr(L);
            if (o == null ? !l.IsNil(stackPos) : !type.IsInstanceOfType(o))
            {
                throw LuaDLL.ArgError(l, stackPos, type.FullName, o == null ? null : o.GetType().FullName);
            }
            return o;
        }

        public static object CheckUnityObject(IntPtr L, int stackPos, Type type)
        {
            return CheckObject(L, stackPos, type);
        }

        public static string CheckString(IntPtr L, int stackPos)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.IsNil(stackPos))
            {
                return null;
            }
            if (!l.IsStringOrNumber(stackPos))
            {
                throw LuaDLL.ArgError(l, stackPos, "string");
            }
            return l.ToString(stackPos, false);
        }

        public static LuaTable CheckLuaTable(IntPtr L, int stackPos)
        {
            Lua l = Lua.FromIntPtr(L);
            if (!l.IsNil(stackPos) && !l.IsTable(stackPos))
            {
                throw LuaDLL.ArgError(l, stackPos, "table");
            }
            return (LuaTable)LuaState.Get(L).ToVar(l, stackPos);
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int stackPos)
        {
            return LuaState.Get(L).ToVar(Lua.FromIntPtr(L), stackPos) as LuaFunction;
        }

        /// <summary>Reads a table's r, g, b and a; anything else reads as a zero colour.</summary>
        public static UnityEngine.Color ToColor(IntPtr L, int stackPos)
        {
            Lua l = Lua.FromIntPtr(L);
            float[] rgba = new float[4];
            for (int i = 0; i < 4 && l.IsTable(stackPos); i++)
            {
                l.PushString("rgba"[i].ToString());
                l.RawGet(stackPos);
                rgba[i] = (float)l.ToNumber(-1);
                l.Pop(1);
            }
            return new UnityEngine.Color(rgba[0], rgba[1], rgba[2], rgba[3]);
        }

        public static void Push(IntPtr L, UnityEngine.Object obj)
        {
            PushObject(L, obj);
        }

        public static void Push(IntPtr L, UnityEngine.Color color)
        {
            PushObject(L, color);
        }

        public static void Push(IntPtr L, Enum e)
        {
            PushObject(L, e);
        }

        public static void PushObject(IntPtr L, object o)
        {
            LuaState.Get(L).Push(Lua.FromIntPtr(L), o);
        }

        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            Lua.FromIntPtr(L).PushString(o == null ? "null" : o.ToString());
            return 1;
        }
    }
}
