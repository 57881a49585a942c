// Stand-in for ToLua (LuaInterface.LuaState): a LuaJIT state with the standard libraries, module/class
// registration and the object translator. Objects live in Lua as 8-byte userdata (magic, id) into an object
// table; the same object gives the same userdata (weak box table) with the metatable of its class, or of the
// nearest registered base. A class table is also its instances' metatable: functions, ".get"/".set" tables of
// RegVar accessors and ".base" (the nearest registered base, linked again whenever a class registers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using static LuaInterface.LuaDLL;

namespace LuaInterface
{
    /// <summary>
    /// Keeps C# objects in Lua through the ids in objects and ids, hands each Lua function or table
    /// back as one LuaBaseRef per value through refmap, and finds a state from its lua_State
    /// through the last-used one or the registry's tolua_state number; a Host reset disposes every
    /// state.
    /// </summary>
    public class LuaState : IDisposable
    {
        const int REG = LuaIndexes.LUA_REGISTRYINDEX;
        const int Magic = 0x746F6C75;
        const string Helpers = @"
local mark = ...
local rawget, rawset, getmetatable, error, tostring, type, select = rawget, rawset, getmetatable, error, tostring, type, select
local H = {}
local function chk(...)
  if ... == mark then error((select(2, ...)), 2) end
  return ...
end
function H.wrap(f) return function(...) return chk(f(...)) end end
local ffi = require 'ffi'
function H.int64(hi, lo) return ffi.new('int64_t', hi) * 4294967296 + lo end
function H.getpath(name)
  local v = _G
  for k in name:gmatch('[^%.]+') do
    if type(v) ~= 'table' then return nil end
    v = v[k]
  end
  return v
end
function H.traceback(e) return debug.traceback(tostring(e), 2) end
local function find(m, k, o)
  repeat
    local v = rawget(m, k)
    if v ~= nil then return v end
    local g = rawget(m, '.get')
    g = g and rawget(g, k)
    if g then return g(o) end
    m = rawget(m, '.base')
  until not m
end
local function setter(m, k)
  repeat
    local s = rawget(m, '.set')
    s = s and rawget(s, k)
    if s then return s end
    m = rawget(m, '.base')
  until not m
end
function H.index(o, k) return find(getmetatable(o), k, o) end
function H.newindex(o, k, v)
  local s = setter(getmetatable(o), k)
  if not s then error('field or property ' .. tostring(k) .. ' does not exist', 2) end
  s(o, v)
end
H.cmeta = { __index = function(t, k) return find(t, k, t) end,
  __newindex = function(t, k, v) local s = setter(t, k) if s then s(t, v) else rawset(t, k, v) end end }
H.ubox = setmetatable({}, { __mode = 'v' })
H.refmap = {}
return H";

        class ClassInfo { public Type type, baseType; public int meta, linked; }

        sealed class RefEq : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) => ReferenceEquals(a, b);
            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }

        static readonly Dictionary<int, LuaState> states = new Dictionary<int, LuaState>();
        static int nextState;
        static LuaState last;
        static readonly LuaCSFunction gcFn = Collect, arrayIndexFn = ArrayIndex, arrayLenFn = ArrayLen, toStringFn = ToLua.op_ToString;

        public IntPtr L;
        readonly int id;
        internal int int64Ref, tracebackRef;
        int wrapRef, getpathRef, indexRef, newindexRef, cmetaRef, uboxRef, refmapRef, objectMeta, arrayMeta;
        readonly List<Delegate> keep = new List<Delegate>();
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> ids = new Dictionary<object, int>(new RefEq());
        int nextObj = 1;
        readonly Dictionary<Type, ClassInfo> classes = new Dictionary<Type, ClassInfo>();
        readonly Dictionary<Type, int> metaCache = new Dictionary<Type, int>();
        internal readonly Dictionary<int, LuaBaseRef> refs = new Dictionary<int, LuaBaseRef>();
        internal readonly Dictionary<(Type, LuaFunction, LuaTable), Delegate> delegates = new Dictionary<(Type, LuaFunction, LuaTable), Delegate>();
        readonly List<string> searchPaths = new List<string>();

        static LuaState()
        {
            UnityEngine.Host.OnReset += () => { foreach (var s in states.Values.ToList()) s.Dispose(); };
        }

        public LuaState()
        {
            L = NewState();
            id = ++nextState;
            states[id] = last = this;
            lua_pushnumber(L, id);
            lua_setfield(L, REG, "tolua_state");
            byte[] code = Encoding.UTF8.GetBytes(Helpers);
            luaL_loadbuffer(L, code, (UIntPtr)code.Length, "=tolua");
            lua_pushlightuserdata(L, ErrorMark);
            if (lua_pcall(L, 1, 1, 0) != 0) throw new LuaException(lua_tostring(L, -1));
            int Field(string k) { lua_getfield(L, -1, k); return luaL_ref(L, REG); }
            wrapRef = Field("wrap"); int64Ref = Field("int64"); getpathRef = Field("getpath");
            tracebackRef = Field("traceback"); indexRef = Field("index"); newindexRef = Field("newindex");
            cmetaRef = Field("cmeta"); uboxRef = Field("ubox"); refmapRef = Field("refmap");
            lua_settop(L, 0);
            objectMeta = NewMeta();
            lua_rawgeti(L, REG, objectMeta);
            SetFn("__tostring", toStringFn, true);
            lua_settop(L, 0);
            lua_createtable(L, 0, 4);
            SetFn("__index", arrayIndexFn, true);
            SetFn("__len", arrayLenFn, true);
            SetFn("__gc", gcFn, false);
            SetFn("__tostring", toStringFn, true);
            arrayMeta = luaL_ref(L, REG);
        }

        internal static LuaState Get(IntPtr L)
        {
            LuaState s = last;
            if (s != null && s.L == L) return s;
            lua_getfield(L, REG, "tolua_state");
            int n = (int)lua_tonumber(L, -1);
            lua_settop(L, -2);
            if (!states.TryGetValue(n, out s)) throw new LuaException("no LuaState for this lua_State");
            return s;
        }

        // Pushes a C# function, wrapped (by default) in the Lua closure that raises its reported errors.
        internal void PushFunction(LuaCSFunction fn, bool wrap = true)
        {
            keep.Add(fn);
            if (wrap) lua_rawgeti(L, REG, wrapRef);
            lua_pushcclosure(L, Marshal.GetFunctionPointerForDelegate(fn), 0);
            if (wrap) lua_pcall(L, 1, 1, 0);
        }

        void SetFn(string name, LuaCSFunction fn, bool wrap)
        {
            PushFunction(fn, wrap);
            lua_setfield(L, -2, name);
        }

        // A new class/instance metatable (the table on top of the stack when fromTop is true), returned as a registry ref.
        int NewMeta(bool fromTop = false)
        {
            if (!fromTop) lua_createtable(L, 0, 8);
            lua_rawgeti(L, REG, indexRef); lua_setfield(L, -2, "__index");
            lua_rawgeti(L, REG, newindexRef); lua_setfield(L, -2, "__newindex");
            SetFn("__gc", gcFn, false);
            lua_rawgeti(L, REG, cmetaRef); lua_setmetatable(L, -2);
            return luaL_ref(L, REG);
        }

        /// <summary>
        /// Does nothing here, while ToLua's Start loads its base Lua libraries; this state is ready
        /// as soon as the constructor returns.
        /// </summary>
        public void Start() { }

        public void LuaSetTop(int n) => lua_settop(L, n);
        public void LuaGetField(int idx, string key) => lua_getfield(L, idx, key);
        public void LuaSetField(int idx, string key) => lua_setfield(L, idx, key);
        public int LuaGC(LuaGCOptions what, int data = 0) => lua_gc(L, (int)what, data);

        // Runs a luaopen_* function, leaving its module on the stack and in package.loaded (name from the function).
        public void OpenLibs(LuaCSFunction open)
        {
            int top = lua_gettop(L);
            keep.Add(open);
            lua_pushcclosure(L, Marshal.GetFunctionPointerForDelegate(open), 0);
            if (lua_pcall(L, 0, 1, 0) != 0) { string e = lua_tostring(L, -1); lua_settop(L, top); throw new LuaException(e); }
            string name = open.Method.Name;
            if (!name.StartsWith("luaopen_")) return;
            name = name.Substring(8).Replace('_', '.');
            lua_getfield(L, REG, "_LOADED");
            lua_getfield(L, -1, name);
            bool missing = lua_type(L, -1) == TNIL;
            lua_settop(L, -2);
            if (missing) { lua_pushvalue(L, -2); lua_setfield(L, -2, name); }
            lua_settop(L, -2);
        }

        public void AddSearchPath(string path)
        {
            // Relative paths are accepted here, while ToLua's AddSearchPath throws for a path that
            // is not rooted; each new path goes to the front of package.path as path/?.lua.
            path = path.TrimEnd('/', '\\');
            if (searchPaths.Contains(path)) return;
            searchPaths.Insert(0, path);
            lua_getfield(L, LuaIndexes.LUA_GLOBALSINDEX, "package");
            lua_getfield(L, -1, "path");
            lua_pushstring(L, path + "/?.lua;" + lua_tostring(L, -1));
            lua_setfield(L, -3, "path");
            lua_settop(L, -3);
        }

        string FindFile(string name)
        {
            if (!name.EndsWith(".lua")) name += ".lua";
            foreach (string p in searchPaths)
                if (File.Exists(Path.Combine(p, name))) return Path.Combine(p, name);
            return File.Exists(name) ? name : null;
        }

        public void DoFile(string fileName)
        {
            string path = FindFile(fileName) ?? throw new LuaException("cannot open " + fileName);
            byte[] code = File.ReadAllBytes(path);
            int skip = code.Length >= 3 && code[0] == 0xEF && code[1] == 0xBB && code[2] == 0xBF ? 3 : 0;
            Run(code.Skip(skip).ToArray(), "@" + path, null, 0);
        }

        // Loads and runs a chunk with an optional function argument; keeps nres results on the stack.
        internal void Run(byte[] code, string name, LuaCSFunction arg, int nres)
        {
            if (L == IntPtr.Zero) throw new LuaException("LuaState has been disposed");
            int top = lua_gettop(L);
            lua_rawgeti(L, REG, tracebackRef);
            if (luaL_loadbuffer(L, code, (UIntPtr)code.Length, name) == 0)
            {
                if (arg != null) PushFunction(arg);
                if (lua_pcall(L, arg != null ? 1 : 0, nres, top + 1) == 0) { lua_remove(L, top + 1); return; }
            }
            string e = lua_tostring(L, -1);
            lua_settop(L, top);
            throw new LuaException(e);
        }

        // A global function by dotted name ("Version.OnVersion"), or null.
        public LuaFunction GetFunction(string name)
        {
            if (L == IntPtr.Zero) throw new LuaException("LuaState has been disposed");
            int top = lua_gettop(L);
            lua_rawgeti(L, REG, getpathRef);
            lua_pushstring(L, name);
            LuaFunction f = null;
            if (lua_pcall(L, 1, 1, 0) == 0 && lua_type(L, -1) == TFUNCTION) f = (LuaFunction)GetRef(L, -1);
            lua_settop(L, top);
            return f;
        }

        public void Dispose()
        {
            if (L == IntPtr.Zero) return;
            lua_close(L);
            L = IntPtr.Zero;
            states.Remove(id);
            if (last == this) last = null;
            foreach (LuaBaseRef r in refs.Values) r.reference = 0;
            refs.Clear(); delegates.Clear(); objects.Clear(); ids.Clear(); keep.Clear();
        }

        // ---- registration: the stack holds the open modules and class tables ----

        public void BeginModule(string name)
        {
            if (name == null) { lua_pushvalue(L, LuaIndexes.LUA_GLOBALSINDEX); return; }
            lua_pushstring(L, name);
            lua_rawget(L, -2);
            if (lua_type(L, -1) == TTABLE) return;
            lua_settop(L, -2);
            lua_createtable(L, 0, 0);
            lua_pushstring(L, name);
            lua_pushvalue(L, -2);
            lua_rawset(L, -4);
        }

        public void EndModule() => lua_settop(L, -2);
        public void BeginStaticLibs(string name) { BeginModule(name); lua_rawgeti(L, REG, cmetaRef); lua_setmetatable(L, -2); }
        public void EndStaticLibs() => EndModule();
        /// <summary>
        /// Both are empty here, while ToLua's BeginPreLoad opens package.preload for registering
        /// preloaded modules and EndPreLoad closes it.
        /// </summary>
        public void BeginPreLoad() { }
        public void EndPreLoad() { }

        public int BeginClass(Type t, Type baseType, string name = null)
        {
            name = name ?? t.Name;
            if (!classes.TryGetValue(t, out ClassInfo c))
            {
                lua_pushstring(L, name);
                lua_rawget(L, -2);
                if (lua_type(L, -1) != TTABLE) { lua_settop(L, -2); lua_createtable(L, 0, 8); }
                lua_pushvalue(L, -1);
                classes[t] = c = new ClassInfo { type = t, meta = NewMeta(true) };
            }
            else lua_rawgeti(L, REG, c.meta);
            c.baseType = baseType;
            lua_pushstring(L, name);
            lua_pushvalue(L, -2);
            lua_rawset(L, -4);
            metaCache.Clear();
            Relink();
            return c.meta;
        }

        public void EndClass() => lua_settop(L, -2);

        void Relink()
        {
            foreach (ClassInfo c in classes.Values)
            {
                int b = 0;
                for (Type t = c.baseType; t != null && b == 0; t = t.BaseType)
                    if (t != c.type && classes.TryGetValue(t, out ClassInfo bc)) b = bc.meta;
                if (b == c.linked) continue;
                c.linked = b;
                lua_rawgeti(L, REG, c.meta);
                if (b == 0) lua_pushnil(L); else lua_rawgeti(L, REG, b);
                lua_setfield(L, -2, ".base");
                lua_settop(L, -2);
            }
        }

        public void RegFunction(string name, LuaCSFunction fn)
        {
            PushFunction(fn);
            lua_setfield(L, -2, name);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (get != null) SetAccessor(".get", name, get);
            if (set != null) SetAccessor(".set", name, set);
        }

        void SetAccessor(string table, string name, LuaCSFunction fn)
        {
            lua_getfield(L, -1, table);
            if (lua_type(L, -1) != TTABLE)
            {
                lua_settop(L, -2);
                lua_createtable(L, 0, 4);
                lua_pushvalue(L, -1);
                lua_setfield(L, -3, table);
            }
            RegFunction(name, fn);
            lua_settop(L, -2);
        }

        // ---- object translator ----

        int MetaFor(Type t)
        {
            if (metaCache.TryGetValue(t, out int m)) return m;
            if (t.IsArray) m = arrayMeta;
            else
                for (Type b = t; b != null && m == 0; b = b.BaseType)
                    if (classes.TryGetValue(b, out ClassInfo c)) m = c.meta;
            return metaCache[t] = m == 0 ? objectMeta : m;
        }

        internal void PushObject(IntPtr L, object o)
        {
            if (ids.TryGetValue(o, out int n))
            {
                lua_rawgeti(L, REG, uboxRef);
                lua_rawgeti(L, -1, n);
                if (lua_type(L, -1) == TUSERDATA) { lua_replace(L, -2); return; }
                lua_settop(L, -3);
            }
            n = nextObj++;
            objects[n] = o;
            ids[o] = n;
            IntPtr p = lua_newuserdata(L, (UIntPtr)8);
            Marshal.WriteInt32(p, Magic);
            Marshal.WriteInt32(p + 4, n);
            lua_rawgeti(L, REG, MetaFor(o.GetType()));
            lua_setmetatable(L, -2);
            lua_rawgeti(L, REG, uboxRef);
            lua_pushvalue(L, -2);
            lua_rawseti(L, -2, n);
            lua_settop(L, -2);
        }

        static int UserdataId(IntPtr L, int idx)
        {
            if (lua_type(L, idx) != TUSERDATA || (ulong)lua_objlen(L, idx) != 8) return 0;
            IntPtr p = lua_touserdata(L, idx);
            return Marshal.ReadInt32(p) == Magic ? Marshal.ReadInt32(p + 4) : 0;
        }

        internal object ToObject(IntPtr L, int idx)
        {
            int n = UserdataId(L, idx);
            return n != 0 && objects.TryGetValue(n, out object o) ? o : null;
        }

        // Releases the object of the userdata at idx (its __gc, or ToLua.Destroy).
        internal void Release(IntPtr L, int idx)
        {
            int n = UserdataId(L, idx);
            if (n == 0 || !objects.TryGetValue(n, out object o)) return;
            objects.Remove(n);
            if (ids.TryGetValue(o, out int m) && m == n) ids.Remove(o);
            Marshal.WriteInt32(lua_touserdata(L, idx) + 4, 0);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int Collect(IntPtr L)
        {
            try { Get(L).Release(L, 1); } catch (Exception) { }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int ArrayIndex(IntPtr L)
        {
            try
            {
                Array a = (Array)ToLua.ToObject(L, 1);
                if (lua_type(L, 2) == TNUMBER) ToLua.Push(L, a.GetValue((int)lua_tonumber(L, 2)));
                else if (lua_tostring(L, 2) == "Length") lua_pushnumber(L, a.Length);
                else lua_pushnil(L);
                return 1;
            }
            catch (Exception e) { return toluaL_exception(L, e); }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int ArrayLen(IntPtr L)
        {
            try { lua_pushnumber(L, ((Array)ToLua.ToObject(L, 1)).Length); return 1; }
            catch (Exception e) { return toluaL_exception(L, e); }
        }

        // ---- references to Lua values: one LuaFunction/LuaTable instance per Lua value, counted ----

        internal LuaBaseRef GetRef(IntPtr L, int idx)
        {
            if (idx < 0) idx = lua_gettop(L) + idx + 1;
            lua_rawgeti(L, REG, refmapRef);
            lua_pushvalue(L, idx);
            lua_rawget(L, -2);
            if (lua_type(L, -1) == TNUMBER && refs.TryGetValue((int)lua_tonumber(L, -1), out LuaBaseRef r))
            {
                lua_settop(L, -3);
                r.count++;
                return r;
            }
            lua_settop(L, -2);
            lua_pushvalue(L, idx);
            int n = luaL_ref(L, REG);
            lua_pushvalue(L, idx);
            lua_pushnumber(L, n);
            lua_rawset(L, -3);
            lua_settop(L, -2);
            int t = lua_type(L, idx);
            r = t == TFUNCTION ? new LuaFunction(this, n) : t == TTABLE ? new LuaTable(this, n) : new LuaBaseRef(this, n);
            return refs[n] = r;
        }

        internal void Unref(int n)
        {
            if (L == IntPtr.Zero) return;
            lua_rawgeti(L, REG, refmapRef);
            lua_rawgeti(L, REG, n);
            lua_pushnil(L);
            lua_rawset(L, -3);
            lua_settop(L, -2);
            luaL_unref(L, REG, n);
            refs.Remove(n);
        }
    }
}
