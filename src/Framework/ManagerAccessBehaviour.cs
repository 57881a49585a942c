/*
 * Base class that gives any MonoBehaviour access to the managers AppSystem hosts. Each static
 * property looks its manager up on first use and caches it in a static field shared by all
 * subclasses. AppMessenger and GetManager instead go through AppSystem.Instance on every call.
 */
using UnityEngine;

namespace Framework
{
    public abstract class ManagerAccessBehaviour : MonoBehaviour
    {
        /// <summary>
        /// These caches are shared by every subclass and fill on first successful lookup.
        /// </summary>
        private static ResManager _resMgr;
        private static ViewManager _viewMgr;
        private static GameManager _gameMgr;
        private static NetManager _netMgr;
        private static SoundManager _soundMgr;
        private static PoolManager _poolMgr;
        private static LuaManager _luaMgr;
        private static LoadManager _loadMgr;

        protected Messager<string> AppMessenger
        {
            get
            {
                return AppSystem.Instance.Messenger;
            }
        }
        protected T GetManager<T>() where T : ManagerComponent
        {
            return AppSystem.Instance.FindComponent<T>();
        }

        protected static ResManager ResManager
        {
            get
            {
                // Caching happens only once the result is non-null, so an early lookup made before
                // the manager exists is retried later.
                if(_resMgr == null)
                {
                    _resMgr = AppSystem.Instance.FindComponent<ResManager>();
                }
                return _resMgr;
            }
        }
        protected static ViewManager ViewManager
        {
            get
            {
                if(_viewMgr == null)
                {
                    _viewMgr = AppSystem.Instance.FindComponent<ViewManager>();
                }
                return _viewMgr;
            }
        }
        protected static GameManager GameManager
        {
            get
            {
                if(_gameMgr == null)
                {
                    _gameMgr = AppSystem.Instance.FindComponent<GameManager>();
                }
                return _gameMgr;
            }
        }
        protected static NetManager NetManager
        {
            get
            {
                if(_netMgr == null)
                {
                    _netMgr = AppSystem.Instance.FindComponent<NetManager>();
                }
                return _netMgr;
            }
        }
        protected static SoundManager SoundManager
        {
            get
            {
                if(_soundMgr == null)
                {
                    _soundMgr = AppSystem.Instance.FindComponent<SoundManager>();
                }
                return _soundMgr;
            }
        }
        protected static PoolManager PoolManager
        {
            get
            {
                if(_poolMgr == null)
                {
                    _poolMgr = AppSystem.Instance.FindComponent<PoolManager>();
                }
                return _poolMgr;
            }
        }
        protected static LuaManager LuaManager
        {
            get
            {
                if(_luaMgr == null)
                {
                    _luaMgr = AppSystem.Instance.FindComponent<LuaManager>();
                }
                return _luaMgr;
            }
        }
        protected static LoadManager LoadManager
        {
            get
            {
                if(_loadMgr == null)
                {
                    _loadMgr = AppSystem.Instance.FindComponent<LoadManager>();
                }
                return _loadMgr;
            }
        }        
    }
}
