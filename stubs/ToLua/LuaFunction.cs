// Stand-in for ToLua (LuaInterface.LuaFunction, LuaTable, LuaByteBuffer): registry references to Lua values.
// The same Lua value gives the same instance; each CheckLuaFunction/GetFunction adds a count that Dispose
// removes, and the reference is released at zero. An error in the called Lua code throws LuaException.
using System;
using System.IO;
using static LuaInterface.LuaDLL;

namespace LuaInterface
{
    public class LuaBaseRef : IDisposable
    {
        internal readonly LuaState state;
        internal int reference, count = 1;

        internal LuaBaseRef(LuaState state, int reference)
        {
            this.state = state;
            this.reference = reference;
        }

        public bool IsAlive => reference != 0 && state.L != IntPtr.Zero;

        public void Dispose()
        {
            if (reference == 0 || --count > 0) return;
            state.Unref(reference);
            reference = 0;
        }

        internal void Push(IntPtr L)
        {
            if (!IsAlive) throw new LuaException(GetType().Name + " has been disposed");
            lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
        }
    }

    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, int reference) : base(state, reference) { }
    }

    public class LuaFunction : LuaBaseRef
    {
        internal LuaFunction(LuaState state, int reference) : base(state, reference) { }

        public void Call() => Invoke(null, null, typeof(void));
        public void Call<T1>(T1 a1) => Invoke(null, new object[] { a1 }, typeof(void));
        public void Call<T1, T2>(T1 a1, T2 a2) => Invoke(null, new object[] { a1, a2 }, typeof(void));
        public void Call<T1, T2, T3>(T1 a1, T2 a2, T3 a3) => Invoke(null, new object[] { a1, a2, a3 }, typeof(void));
        public void Call<T1, T2, T3, T4>(T1 a1, T2 a2, T3 a3, T4 a4) => Invoke(null, new object[] { a1, a2, a3, a4 }, typeof(void));

        public void CallOnce()
        {
            try { Call(); }
            finally { Dispose(); }
        }

        // Calls func(self?, args...) in protected mode; returns the first result converted to ret.
        internal object Invoke(LuaTable self, object[] args, Type ret)
        {
            if (!IsAlive) throw new LuaException("LuaFunction has been disposed");
            IntPtr L = state.L;
            int top = lua_gettop(L);
            try
            {
                lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, state.tracebackRef);
                Push(L);
                int n = 0;
                if (self != null) { self.Push(L); n++; }
                if (args != null) foreach (object a in args) { ToLua.Push(L, a); n++; }
                if (lua_pcall(L, n, 1, top + 1) != 0) throw new LuaException(lua_tostring(L, -1));
                return ret == typeof(void) ? null : ToLua.ToVarObject(L, -1, ret);
            }
            finally { lua_settop(L, top); }
        }
    }

    // A Lua string of the bytes; a null buffer pushes nil.
    public class LuaByteBuffer
    {
        public byte[] buffer;

        public LuaByteBuffer(byte[] buf) { buffer = buf; }

        public static implicit operator LuaByteBuffer(MemoryStream ms) => ms == null ? null : new LuaByteBuffer(ms.ToArray());
    }
}
