// Stand-in for ToLua (LuaInterface.LuaLooper, LuaCoroutine): the looper calls the Lua globals Update(deltaTime),
// LateUpdate() and FixedUpdate(fixedDeltaTime) each frame where the scripts define them. LuaCoroutine gives Lua
// StartCoroutine(f, ...), which runs f as a Lua coroutine driven by C# coroutines on the given behaviour, and
// WaitForSeconds(s) / WaitForEndOfFrame() to yield inside it (a plain coroutine.yield() waits one frame).
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using static LuaInterface.LuaDLL;

namespace LuaInterface
{
    /// <summary>
    /// Each frame the looper fetches the named global function again and disposes it after the
    /// call, doing nothing while luaState is null or closed or the global is missing.
    /// </summary>
    public class LuaLooper : MonoBehaviour
    {
        public LuaState luaState;

        public void Update() => CallGlobal("Update", Time.deltaTime);
        public void LateUpdate() => CallGlobal("LateUpdate", null);
        public void FixedUpdate() => CallGlobal("FixedUpdate", Time.fixedDeltaTime);

        void CallGlobal(string name, object arg)
        {
            if (luaState == null || luaState.L == IntPtr.Zero) return;
            LuaFunction f = luaState.GetFunction(name);
            if (f == null) return;
            try
            {
                if (arg == null) f.Call();
                else f.Call(arg);
            }
            finally { f.Dispose(); }
        }

        public void Destroy()
        {
            luaState = null;
            Destroy(this);
        }
    }

    public static class LuaCoroutine
    {
        const string Code = @"
local drive = ...
local create, resume, yield, status, traceback = coroutine.create, coroutine.resume, coroutine.yield, coroutine.status, debug.traceback
local function step(co, ...)
  local ok, w = resume(co, ...)
  if not ok then error(traceback(co, tostring(w)), 0) end
  if status(co) ~= 'dead' then drive(co, w) end
end
function StartCoroutine(f, ...)
  local co = create(f)
  step(co, ...)
  return co
end
function WaitForSeconds(s) return yield(s) end
function WaitForEndOfFrame() return yield(false) end
return step";

        public static void Register(LuaState state, MonoBehaviour behaviour)
        {
            LuaFunction step = null;
            LuaCSFunction drive = L =>
            {
                try
                {
                    LuaBaseRef co = state.GetRef(L, 1);
                    int t = lua_type(L, 2);
                    object wait = t == TNUMBER ? new WaitForSeconds((float)lua_tonumber(L, 2))
                        : t == TBOOLEAN && lua_toboolean(L, 2) == 0 ? new WaitForEndOfFrame() : null;
                    behaviour.StartCoroutine(Resume(step, co, wait));
                    return 0;
                }
                catch (Exception e) { return toluaL_exception(L, e); }
            };
            state.Run(Encoding.UTF8.GetBytes(Code), "=LuaCoroutine", drive, 1);
            step = (LuaFunction)state.GetRef(state.L, -1);
            state.LuaSetTop(-2);
        }

        static IEnumerator Resume(LuaFunction step, LuaBaseRef co, object wait)
        {
            yield return wait;
            try { step.Call(co); }
            finally { co.Dispose(); }
        }
    }
}
