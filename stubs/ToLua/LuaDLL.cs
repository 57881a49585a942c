// Stand-in for ToLua (LuaInterface.LuaDLL and the small types around it): Debian's LuaJIT C API by soname,
// with the check/push helpers the wraps call. A C# function called from Lua never raises a Lua error itself:
// check functions throw managed exceptions, the wraps' catch calls toluaL_exception, which pushes an error
// marker and the message, and the Lua-side wrapper made by LuaState.RegFunction raises the error.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
    /// <summary>
    /// Binds LuaJIT by P/Invoke once the library has been loaded globally, passes strings as UTF-8
    /// byte arrays with explicit lengths, and reports a bad argument as a managed LuaException
    /// worded in Lua's own "bad argument #n (x expected, got y)" form.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int LuaCSFunction(IntPtr L);

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t) { }
    }

    public class LuaException : Exception
    {
        public LuaException(string msg) : base(msg) { }
    }

    public static class LuaIndexes
    {
        public const int LUA_REGISTRYINDEX = -10000;
        public const int LUA_GLOBALSINDEX = -10002;
    }

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0, LUA_GCRESTART = 1, LUA_GCCOLLECT = 2, LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4, LUA_GCSTEP = 5, LUA_GCSETPAUSE = 6, LUA_GCSETSTEPMUL = 7,
    }

    public static class LuaDLL
    {
        const string LIB = "libluajit-5.1.so.2";
        internal const int TNIL = 0, TBOOLEAN = 1, TLIGHTUSERDATA = 2, TNUMBER = 3, TSTRING = 4, TTABLE = 5,
            TFUNCTION = 6, TUSERDATA = 7, TTHREAD = 8, TCDATA = 10;
        // The marker a C# function returns (under its message) when it failed; see LuaState's wrapper.
        internal static readonly IntPtr ErrorMark = (IntPtr)0x7E5701;

        [DllImport("libdl.so.2", EntryPoint = "dlopen")] static extern IntPtr dlopen_dl(string file, int mode);
        [DllImport("libc.so.6", EntryPoint = "dlopen")] static extern IntPtr dlopen_c(string file, int mode);

        // The cjson/lpeg/socket modules take the Lua API from the process: LuaJIT must be global first.
        static LuaDLL()
        {
            const int RTLD_NOW = 2, RTLD_GLOBAL = 0x100;
            IntPtr h;
            // A missing libdl.so.2 or entry point throws, so libc's dlopen is tried next; a zero
            // handle from either means the library was not found.
            try { h = dlopen_dl(LIB, RTLD_NOW | RTLD_GLOBAL); }
            catch (Exception) { h = dlopen_c(LIB, RTLD_NOW | RTLD_GLOBAL); }
            if (h == IntPtr.Zero) throw new DllNotFoundException(LIB);
        }

        [DllImport(LIB)] static extern IntPtr luaL_newstate();
        [DllImport(LIB)] static extern void luaL_openlibs(IntPtr L);
        [DllImport(LIB)] internal static extern void lua_close(IntPtr L);
        [DllImport(LIB)] public static extern int lua_gettop(IntPtr L);
        [DllImport(LIB)] internal static extern void lua_settop(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern void lua_insert(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern void lua_remove(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern void lua_replace(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern int lua_type(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern int lua_isnumber(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern double lua_tonumber(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern int lua_toboolean(IntPtr L, int idx);
        [DllImport(LIB)] static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(LIB)] internal static extern UIntPtr lua_objlen(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern IntPtr lua_newuserdata(IntPtr L, UIntPtr size);
        [DllImport(LIB)] public static extern void lua_pushnil(IntPtr L);
        [DllImport(LIB)] public static extern void lua_pushnumber(IntPtr L, double n);
        [DllImport(LIB, EntryPoint = "lua_pushboolean")] static extern void pushboolean(IntPtr L, int b);
        [DllImport(LIB)] static extern void lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(LIB)] internal static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
        [DllImport(LIB)] internal static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(LIB)] internal static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(LIB)] internal static extern void lua_getfield(IntPtr L, int idx, string k);
        [DllImport(LIB)] internal static extern void lua_setfield(IntPtr L, int idx, string k);
        [DllImport(LIB)] internal static extern void lua_rawget(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern void lua_rawgeti(IntPtr L, int idx, int n);
        [DllImport(LIB)] internal static extern void lua_rawseti(IntPtr L, int idx, int n);
        [DllImport(LIB)] internal static extern int lua_getmetatable(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(LIB)] internal static extern int lua_pcall(IntPtr L, int nargs, int nres, int errfunc);
        [DllImport(LIB)] internal static extern int lua_gc(IntPtr L, int what, int data);
        [DllImport(LIB)] internal static extern int luaL_loadbuffer(IntPtr L, byte[] buf, UIntPtr size, string name);
        [DllImport(LIB)] internal static extern int luaL_ref(IntPtr L, int t);
        [DllImport(LIB)] internal static extern void luaL_unref(IntPtr L, int t, int r);

        [DllImport(LIB)] public static extern int luaopen_bit(IntPtr L);
        [DllImport("liblua5.1-cjson.so.0")] public static extern int luaopen_cjson(IntPtr L);
        [DllImport("liblua5.1-cjson.so.0")] public static extern int luaopen_cjson_safe(IntPtr L);
        [DllImport("liblua5.1-lpeg.so.2")] public static extern int luaopen_lpeg(IntPtr L);
        [DllImport("liblua5.1-socket.so.2")] public static extern int luaopen_socket_core(IntPtr L);

        // No Debian package has the protobuf module: a plain stand-in leaving an empty module table.
        public static int luaopen_pb(IntPtr L)
        {
            lua_createtable(L, 0, 0);
            return 1;
        }

        internal static IntPtr NewState()
        {
            IntPtr L = luaL_newstate();
            luaL_openlibs(L);
            return L;
        }

        public static void lua_pushboolean(IntPtr L, bool b) => pushboolean(L, b ? 1 : 0);
        public static void lua_pushinteger(IntPtr L, int n) => lua_pushnumber(L, n);

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null) { lua_pushnil(L); return; }
            lua_pushbytes(L, Encoding.UTF8.GetBytes(s));
        }

        internal static void lua_pushbytes(IntPtr L, byte[] b) => lua_pushlstring(L, b, (UIntPtr)b.Length);

        internal static byte[] lua_tobytes(IntPtr L, int idx)
        {
            IntPtr p = lua_tolstring(L, idx, out UIntPtr len);
            if (p == IntPtr.Zero) return null;
            var b = new byte[(int)len];
            Marshal.Copy(p, b, 0, b.Length);
            return b;
        }

        internal static string lua_tostring(IntPtr L, int idx)
        {
            byte[] b = lua_tobytes(L, idx);
            return b == null ? null : Encoding.UTF8.GetString(b);
        }

        internal static string TypeName(IntPtr L, int idx)
        {
            switch (lua_type(L, idx))
            {
                case TNIL: return "nil";
                case TBOOLEAN: return "boolean";
                case TNUMBER: return "number";
                case TSTRING: return "string";
                case TTABLE: return "table";
                case TFUNCTION: return "function";
                case TUSERDATA: return ToLua.ToObject(L, idx)?.GetType().FullName ?? "userdata";
                case TTHREAD: return "thread";
                case TCDATA: return "cdata";
                default: return lua_type(L, idx) < 0 ? "no value" : "userdata";
            }
        }

        internal static Exception ArgError(IntPtr L, int n, string expected) =>
            new LuaException($"bad argument #{n} ({expected} expected, got {TypeName(L, n)})");

        public static double luaL_checknumber(IntPtr L, int n)
        {
            if (lua_isnumber(L, n) == 0) throw ArgError(L, n, "number");
            return lua_tonumber(L, n);
        }

        public static bool luaL_checkboolean(IntPtr L, int n)
        {
            if (lua_type(L, n) != TBOOLEAN) throw ArgError(L, n, "boolean");
            return lua_toboolean(L, n) != 0;
        }

        public static int luaL_throw(IntPtr L, string msg) => throw new LuaException(msg);

        public static int toluaL_exception(IntPtr L, Exception e) => toluaL_exception(L, e, null, null);

        // msg is the message for a nil (or destroyed) receiver o; otherwise the exception's own message.
        public static int toluaL_exception(IntPtr L, Exception e, object o, string msg)
        {
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
            bool nil = o == null || (o is UnityEngine.Object uo && uo == null);
            lua_pushlightuserdata(L, ErrorMark);
            lua_pushstring(L, nil && msg != null ? msg : e.Message ?? e.GetType().Name);
            return 2;
        }

        const long Exact = 1L << 53;

        // A Lua number while exact, else a LuaJIT int64_t cdata built by the state's helper.
        public static void tolua_pushint64(IntPtr L, long v)
        {
            if (v >= -Exact && v <= Exact) { lua_pushnumber(L, v); return; }
            LuaState state = LuaState.Get(L);
            lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, state.int64Ref);
            lua_pushnumber(L, (int)(v >> 32));
            lua_pushnumber(L, (uint)v);
            if (lua_pcall(L, 2, 1, 0) != 0) throw new LuaException(lua_tostring(L, -1));
        }

        // A number, a numeric string, or an int64_t/uint64_t cdata (read back through tostring: "123LL").
        public static long tolua_checkint64(IntPtr L, int n)
        {
            int t = lua_type(L, n);
            if (t == TNUMBER) return (long)lua_tonumber(L, n);
            string s = null;
            if (t == TSTRING) s = lua_tostring(L, n);
            else if (t == TCDATA)
            {
                lua_getfield(L, LuaIndexes.LUA_GLOBALSINDEX, "tostring");
                lua_pushvalue(L, n < 0 && n > LuaIndexes.LUA_REGISTRYINDEX ? n - 1 : n);
                if (lua_pcall(L, 1, 1, 0) == 0) s = lua_tostring(L, -1);
                lua_settop(L, -2);
                if (s != null) s = s.TrimEnd('L', 'U', 'l', 'u');
            }
            s = s?.Trim();
            if (s != null)
            {
                if (long.TryParse(s, out long v)) return v;
                if (ulong.TryParse(s, out ulong u)) return (long)u;
                if (double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d)) return (long)d;
            }
            throw ArgError(L, n, "int64");
        }
    }
}
