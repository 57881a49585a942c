// Stand-in for ToLua (LuaInterface.ToLua): reading and pushing values for the wraps. Check functions throw
// managed exceptions (the wraps' catch reports them to Lua). Vector2/Vector3/Vector4 travel as tables {x=, y=, z=, w=},
// a Color argument as a table {r=, g=, b=, a=} (ToLua's Lua-side Color) or a userdata,
// enums as numbers, 64-bit integers through tolua_pushint64, C# arrays as userdata indexed from 0 with Length,
// other objects as userdata; null and destroyed Unity objects push as nil.
using System;
using UnityEngine;
using static LuaInterface.LuaDLL;

namespace LuaInterface
{
    public static class ToLua
    {
        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = lua_gettop(L);
            if (n != count) throw new LuaException($"no overload for method takes '{n}' arguments");
        }

        public static object ToObject(IntPtr L, int idx) => LuaState.Get(L).ToObject(L, idx);

        public static object CheckObject<T>(IntPtr L, int n) where T : class => CheckObject(L, n, typeof(T));

        public static object CheckObject(IntPtr L, int n, Type t)
        {
            if (lua_type(L, n) <= TNIL) return null;
            if (t == typeof(Color) && lua_type(L, n) == TTABLE)
            {
                if (n < 0) n = lua_gettop(L) + n + 1;
                return new Color(Field(L, n, "r"), Field(L, n, "g"), Field(L, n, "b"), Field(L, n, "a"));
            }
            object o = ToObject(L, n);
            if (o != null && t.IsInstanceOfType(o)) return o;
            throw ArgError(L, n, t.FullName);
        }

        public static string CheckString(IntPtr L, int n)
        {
            int t = lua_type(L, n);
            if (t <= TNIL) return null;
            if (t == TSTRING || t == TNUMBER) return lua_tostring(L, n);
            throw ArgError(L, n, "string");
        }

        public static byte[] CheckByteBuffer(IntPtr L, int n)
        {
            int t = lua_type(L, n);
            if (t <= TNIL) return null;
            if (t == TSTRING) return lua_tobytes(L, n);
            throw ArgError(L, n, "string");
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int n) => (LuaFunction)CheckRef(L, n, TFUNCTION, "function");
        public static LuaTable CheckLuaTable(IntPtr L, int n) => (LuaTable)CheckRef(L, n, TTABLE, "table");

        static LuaBaseRef CheckRef(IntPtr L, int n, int type, string name)
        {
            int t = lua_type(L, n);
            if (t <= TNIL) return null;
            if (t != type) throw ArgError(L, n, name);
            return LuaState.Get(L).GetRef(L, n);
        }

        // A T[] userdata, or a table {T, T, ...}; nil gives null.
        public static T[] CheckObjectArray<T>(IntPtr L, int n)
        {
            int t = lua_type(L, n);
            if (t <= TNIL) return null;
            if (t == TUSERDATA && ToObject(L, n) is T[] a) return a;
            if (t != TTABLE) throw ArgError(L, n, typeof(T).Name + "[]");
            if (n < 0) n = lua_gettop(L) + n + 1;
            var r = new T[(int)lua_objlen(L, n)];
            for (int i = 0; i < r.Length; i++)
            {
                lua_rawgeti(L, n, i + 1);
                r[i] = (T)ToVarObject(L, -1, typeof(T));
                lua_settop(L, -2);
            }
            return r;
        }

        public static Delegate CheckDelegate(Type t, IntPtr L, int n)
        {
            int lt = lua_type(L, n);
            if (lt <= TNIL) return null;
            if (lt == TFUNCTION) return DelegateFactory.CreateDelegate(t, CheckLuaFunction(L, n));
            if (ToObject(L, n) is Delegate d && t.IsInstanceOfType(d)) return d;
            throw ArgError(L, n, t.FullName);
        }

        static float Field(IntPtr L, int n, string k)
        {
            lua_pushstring(L, k);
            lua_rawget(L, n);
            float v = (float)lua_tonumber(L, -1);
            lua_settop(L, -2);
            return v;
        }

        public static Vector3 ToVector3(IntPtr L, int n)
        {
            if (lua_type(L, n) != TTABLE) return Vector3.zero;
            if (n < 0) n = lua_gettop(L) + n + 1;
            return new Vector3(Field(L, n, "x"), Field(L, n, "y"), Field(L, n, "z"));
        }

        public static Vector4 ToVector4(IntPtr L, int n)
        {
            if (lua_type(L, n) != TTABLE) return new Vector4();
            if (n < 0) n = lua_gettop(L) + n + 1;
            return new Vector4(Field(L, n, "x"), Field(L, n, "y"), Field(L, n, "z"), Field(L, n, "w"));
        }

        public static Vector2 ToVector2(IntPtr L, int n)
        {
            Vector3 v = ToVector3(L, n);
            return new Vector2(v.x, v.y);
        }

        // Any Lua value as a C# object: numbers as double, functions/tables as LuaFunction/LuaTable.
        public static object ToVarObject(IntPtr L, int n)
        {
            switch (lua_type(L, n))
            {
                case TBOOLEAN: return lua_toboolean(L, n) != 0;
                case TNUMBER: return lua_tonumber(L, n);
                case TSTRING: return lua_tostring(L, n);
                case TUSERDATA: return ToObject(L, n);
                case TCDATA: return tolua_checkint64(L, n);
                case TFUNCTION: case TTABLE: return LuaState.Get(L).GetRef(L, n);
                default: return null;
            }
        }

        // A Lua value converted to type t (delegate results, reflected arguments).
        public static object ToVarObject(IntPtr L, int n, Type t)
        {
            int lt = lua_type(L, n);
            if (t == typeof(bool)) return lua_toboolean(L, n) != 0;
            if (t == typeof(string)) return lt <= TNIL ? null : CheckString(L, n);
            if (t == typeof(long) || t == typeof(ulong)) return lt <= TNIL ? Activator.CreateInstance(t) : Convert.ChangeType(tolua_checkint64(L, n), t);
            if (t.IsEnum) return Enum.ToObject(t, (long)lua_tonumber(L, n));
            if (t.IsPrimitive) return t == typeof(float) || t == typeof(double) ? Convert.ChangeType(lua_tonumber(L, n), t)
                : Convert.ChangeType((long)lua_tonumber(L, n), t);
            if (t == typeof(Vector3)) return ToVector3(L, n);
            if (t == typeof(Vector2)) return ToVector2(L, n);
            if (t == typeof(LuaByteBuffer)) return lt <= TNIL ? null : new LuaByteBuffer(CheckByteBuffer(L, n));
            if (typeof(Delegate).IsAssignableFrom(t) && lt == TFUNCTION) return CheckDelegate(t, L, n);
            object o = ToVarObject(L, n);
            if (o == null || t.IsInstanceOfType(o)) return o ?? (t.IsValueType ? Activator.CreateInstance(t) : null);
            throw ArgError(L, n, t.FullName);
        }

        public static void Push(IntPtr L, object o)
        {
            switch (o)
            {
                case null: lua_pushnil(L); break;
                case string s: lua_pushstring(L, s); break;
                case bool b: lua_pushboolean(L, b); break;
                // Enums reach Lua as plain numbers here, so Lua code sees 3 for LandscapeLeft;
                // ToLua pushes an enum as userdata with its own metatable.
                case Enum e: lua_pushnumber(L, Convert.ToDouble(e)); break;
                case long l: tolua_pushint64(L, l); break;
                // A ulong above long.MaxValue arrives in Lua as a negative number, because this
                // stub casts it to long (ulong.MaxValue gives -1), whereas ToLua has a separate
                // unsigned 64-bit push.
                case ulong u: tolua_pushint64(L, (long)u); break;
                case IConvertible c when o.GetType().IsPrimitive || o is decimal: lua_pushnumber(L, c.ToDouble(null)); break;
                case Vector3 v: Push(L, v); break;
                case Vector2 v: Push(L, v); break;
                case LuaByteBuffer bb: if (bb.buffer == null) lua_pushnil(L); else lua_pushbytes(L, bb.buffer); break;
                case LuaBaseRef r: r.Push(L); break;
                case UnityEngine.Object uo when uo == null: lua_pushnil(L); break;
                // Other value types such as Color, Vector4 and Quaternion fall through to userdata
                // in this stub, whereas ToLua pushes them as Lua tables.
                default: LuaState.Get(L).PushObject(L, o); break;
            }
        }

        public static void Push(IntPtr L, string s) => lua_pushstring(L, s);
        public static void Push(IntPtr L, bool b) => lua_pushboolean(L, b);
        public static void Push(IntPtr L, int n) => lua_pushnumber(L, n);
        public static void Push(IntPtr L, long n) => tolua_pushint64(L, n);
        public static void Push(IntPtr L, float n) => lua_pushnumber(L, n);
        public static void Push(IntPtr L, double n) => lua_pushnumber(L, n);
        public static void Push(IntPtr L, Enum e) => Push(L, (object)e);
        public static void Push(IntPtr L, Array a) => Push(L, (object)a);
        public static void Push(IntPtr L, Type t) => Push(L, (object)t);
        public static void Push(IntPtr L, Delegate d) => Push(L, (object)d);
        public static void Push(IntPtr L, UnityEngine.Object o) => Push(L, (object)o);
        public static void Push(IntPtr L, LuaBaseRef r) => Push(L, (object)r);
        public static void Push(IntPtr L, LuaByteBuffer bb) => Push(L, (object)bb);

        public static void Push(IntPtr L, Vector3 v)
        {
            // The table gets no metatable in this stub, so Lua code can read v.x but cannot call
            // Vector3 methods or use its operators; ToLua's pushed Vector3 carries the Lua-side
            // Vector3 metatable.
            lua_createtable(L, 0, 3);
            lua_pushnumber(L, v.x); lua_setfield(L, -2, "x");
            lua_pushnumber(L, v.y); lua_setfield(L, -2, "y");
            lua_pushnumber(L, v.z); lua_setfield(L, -2, "z");
        }

        public static void Push(IntPtr L, Vector2 v)
        {
            // As with Vector3, this is a bare table without ToLua's Lua-side Vector2 metatable.
            lua_createtable(L, 0, 2);
            lua_pushnumber(L, v.x); lua_setfield(L, -2, "x");
            lua_pushnumber(L, v.y); lua_setfield(L, -2, "y");
        }

        public static void PushSealed<T>(IntPtr L, T o) => Push(L, (object)o);
        public static void PushObject(IntPtr L, object o) => Push(L, o);

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            try
            {
                lua_pushstring(L, ToObject(L, 1)?.ToString());
                return 1;
            }
            catch (Exception e) { return toluaL_exception(L, e); }
        }

        // Releases the C# object of the userdata at index 1.
        public static int Destroy(IntPtr L)
        {
            LuaState.Get(L).Release(L, 1);
            return 0;
        }
    }
}
