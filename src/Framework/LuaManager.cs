/*
 * Owns the single LuaState. Awake creates it, opens native libraries and binds C# types, but
 * scripts are not found until StartLua adds the data path's lua folder, starts the state and
 * attaches a LuaLooper. Each CallLuaFunction overload looks up a global function by name and does
 * nothing if it is absent. The function handle is always disposed, even when the call throws.
 * After DisposeLua the manager is unusable, because _luaState is null.
 */
using LuaInterface;
using UnityEngine;
using Extension;

namespace Framework
{
    public class LuaManager : ManagerComponent
    {
        private LuaLooper _loop;
        private LuaState _luaState;

        public LuaManager(): base()
        {

        }

        public void Awake()
        {
            _luaState = new LuaState();
            OpenLibs();
            // Clears whatever opening the libraries left on the Lua stack before binding.
            _luaState.LuaSetTop(0);
            LuaBinder.Bind(_luaState);
            DelegateFactory.Init();
            LuaCoroutine.Register(_luaState, this);
        }

        public void StartLua()
        {
            InitLuaPath();
            _luaState.Start();
            StartLooper();
        }

        void StartLooper()
        {
            _loop = gameObject.AddComponent<LuaLooper>();
            _loop.luaState = _luaState;
        }

        protected void OpenCjsonLibs()
        {
            // The registry's _LOADED table sits below each opened module. LuaSetField(-2) stores
            // the module under the given name so that require returns it.
            _luaState.LuaGetField(LuaIndexes.LUA_REGISTRYINDEX, "_LOADED");
            _luaState.OpenLibs(LuaDLL.luaopen_cjson);
            _luaState.LuaSetField(-2, "cjson");
            _luaState.OpenLibs(LuaDLL.luaopen_cjson_safe);
            _luaState.LuaSetField(-2, "cjson.safe");
        }

        void OpenLibs()
        {
            _luaState.OpenLibs(LuaDLL.luaopen_pb);
            _luaState.OpenLibs(LuaDLL.luaopen_lpeg);
            _luaState.OpenLibs(LuaDLL.luaopen_bit);
            _luaState.OpenLibs(LuaDLL.luaopen_socket_core);
            OpenCjsonLibs();
        }

        void InitLuaPath()
        {
            // Points at the folder AppManager extracts into; StartGameApp calls StartLua only
            // after extraction.
            _luaState.AddSearchPath(ExtensionUtil.GetDataPath() + "lua");
        }

        public void RunFile(string filename)
        {
            // The file name is resolved through the search paths set in InitLuaPath.
            _luaState.DoFile(filename);
        }

        /// <summary>
        /// 执行Lua方法
        /// </summary>
        public void CallLuaFunction(string funcName)
        {
            LuaFunction func = _luaState.GetFunction(funcName);
            if (func != null)
            {
                try
                {
                    func.Call();
                }
                finally
                {
                    func.Dispose();
                }
            }
        }

        /// <summary>
        /// 执行Lua方法
        /// </summary>
        public void CallLuaFunction<T>(string funcName, T args)
        {
            LuaFunction func = _luaState.GetFunction(funcName);
            if (func != null)
            {
                try
                {
                    func.Call(args);
                }
                finally
                {
                    func.Dispose();
                }
            }
        }

        /// <summary>
        /// 执行Lua方法
        /// </summary>
        public void CallLuaFunction<T1, T2>(string funcName, T1 args1, T2 args2)
        {
            LuaFunction func = _luaState.GetFunction(funcName);
            if (func != null)
            {
                try
                {
                    func.Call(args1, args2);
                }
                finally
                {
                    func.Dispose();
                }
            }
        }
        /// <summary>
        /// 释放内存
        /// </summary>
        public void CollectGarbage()
        {
            // Collects only the Lua heap.
            _luaState.LuaGC(LuaGCOptions.LUA_GCCOLLECT);
        }

        /// <summary>
        /// 销毁资源
        /// </summary>
        public void DisposeLua()
        {
            if (_luaState != null)
            {
                if (_loop != null)
                {
                    // The looper is destroyed before the state it drives is disposed.
                    _loop.Destroy();
                    _loop = null;
                }
                _luaState.Dispose();
                _luaState = null;
            }
        }
    }
}
