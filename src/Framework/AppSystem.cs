/*
 * Singleton that owns the GameObject carrying every manager component, plus one global
 * string-keyed messenger. Start builds it once, hooks the messenger, then adds the managers in a
 * fixed order. On an active GameObject Unity runs each component's Awake as soon as it is added,
 * so earlier managers already exist when later ones wake. Every message broadcast on the messenger
 * is fanned out to the IMessage listeners registered through AddListener.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public class AppSystem
    {
        /// <summary>
        /// Stays null until Start runs; every manager accessor reads through it.
        /// </summary>
        private static AppSystem _instance;

        public static AppSystem Instance
        {
            get
            {
                return _instance;
            }
        }

        private GameObject _gameObject;
        /// <summary>
        /// Managers in the order they were added; FindComponent searches it.
        /// </summary>
        private List<ManagerComponent> compList = new List<ManagerComponent>();

        private Messager<string> _globalMessager = new Messager<string>();
        /// <summary>
        /// Receivers of every global message, such as views that implement IMessage.
        /// </summary>
        private List<IMessage> messageList = new List<IMessage>();

        private AppSystem(GameObject gameObject)
        {
            _gameObject = gameObject;
        }

        public static void Start(GameObject gameObject)
        {
            // Later calls are ignored, even with a different GameObject.
            if (_instance == null)
            {
                _instance = new AppSystem(gameObject);
                // The messenger hook is in place before any manager wakes, so broadcasts made in a
                // manager's Awake still reach listeners.
                _instance.StartMessage();
                _instance.AddComponents();
            }
        }

        private void AddComponents()
        {
            // LuaManager comes before AppManager because AppManager's Awake can go on to start
            // Lua; LoadManager is added last.
            this.AddComponent<LuaManager>();
            this.AddComponent<NetManager>();
            this.AddComponent<ResManager>();
            this.AddComponent<PoolManager>();
            this.AddComponent<SoundManager>();
            this.AddComponent<ViewManager>();
            this.AddComponent<GameManager>();
            this.AddComponent<AppManager>();
            this.AddComponent<LoadManager>();
        }

        private void StartMessage()
        {
            _globalMessager.AddListener(OnGlobalMessage);
        }

        private void OnGlobalMessage(IEventData<string> data)
        {
            // The count is read once, so a listener added while a message is being dispatched
            // first hears the next message.
            var len = messageList.Count;
            for (int i = 0; i < len; i++)
            {
                IMessage listener = messageList[i];
                if (listener != null)
                {
                    listener.OnMessage(data);
                }
            }
        }

        public void AddComponent<T>() where T : ManagerComponent, new()
        {
            T component = _gameObject.AddComponent<T>();
            compList.Add(component);
        }

        /// <summary>
        /// Linear search that returns the first component assignable to T, or null when there is
        /// none.
        /// </summary>
        public T FindComponent<T>() where T : ManagerComponent
        {
            var len = compList.Count;
            for (int i = 0; i < len; i++)
            {
                var comp = compList[i] as T;
                if (comp != null)
                {
                    return comp;
                }
            }
            return default(T);
        }

        public Messager<string> Messenger
        {
            get
            {
                return _globalMessager;
            }
        }

        public void AddListener(IMessage listener)
        {
            // No duplicate check: a listener added twice receives each message twice.
            messageList.Add(listener);
        }

        public void RemoveListener(IMessage listener)
        {
            if (messageList.Contains(listener))
            {
                messageList.Remove(listener);
            }
        }
    }
}
