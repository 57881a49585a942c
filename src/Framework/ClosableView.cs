/*
 * Base for closable views. When a view implements IMessage, it joins AppSystem's global listeners
 * on Awake and leaves them on OnDestroy.
 */
using UnityEngine;

namespace Framework
{
    public abstract class ClosableView : ManagerAccessBehaviour
    {
        /// <summary>
        /// Overrides must call the base, or the view will not be subscribed.
        /// </summary>
        protected virtual void Awake()
        {
            var message = this as IMessage;
            if (message != null)
            {
                AppSystem.Instance.AddListener(message);
            }
        }

        protected virtual void OnDestroy()
        {
            var message = this as IMessage;
            if (message != null)
            {
                AppSystem.Instance.RemoveListener(message);
            }
        }

        public virtual void Close(float delay = 0)
        {
            // The delay is in seconds; OnDestroy then removes the listener.
            Destroy(this.gameObject, delay);
        }
    }
}
