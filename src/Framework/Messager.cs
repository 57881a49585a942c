/*
 * Single-delegate dispatcher keyed by K. Each Broadcast overload packs a key and up to three
 * values into an EventData object and passes it to every subscribed handler. Receivers read
 * eventKey, then call GetMessage with the EventData shape the sender used; for example,
 * AppManager's "update_message" arrives as EventData<string, string, float>.
 */
namespace Framework
{
    /// <summary>
    /// Message Dispatcher for the game
    /// </summary>
    public class Messager<K>
    {
        public delegate void MessageHandler(IEventData<K> data);
        /// <summary>
        /// A multicast delegate that is null when there are no subscribers, which is why Broadcast
        /// checks it.
        /// </summary>
        private MessageHandler _handler;

        public Messager()
        {
        }

        public void AddListener(MessageHandler handler)
        {
            _handler += handler;
        }

        public void RemoveListener(MessageHandler handler)
        {
            // Removes the last matching subscription, leaving any earlier duplicates in place.
            _handler -= handler;
        }

        public void Broadcast(IEventData<K> eventData)
        {
            if (_handler != null)
            {
                _handler(eventData);
            }
        }

        public void Broadcast<T>(K eventKey, T data)
        {
            var eventData = new EventData<K, T>();
            eventData.eventKey = eventKey;
            eventData.eventData = data;
            Broadcast(eventData);
        }

        public void Broadcast<T1, T2>(K eventKey, T1 data1, T2 data2)
        {
            var eventData = new EventData<K, T1, T2>();
            eventData.eventKey = eventKey;
            eventData.eventData1 = data1;
            eventData.eventData2 = data2;
            Broadcast(eventData);
        }

        public void Broadcast<T1, T2, T3>(K eventKey, T1 data1, T2 data2, T3 data3)
        {
            var eventData = new EventData<K, T1, T2, T3>();
            eventData.eventKey = eventKey;
            eventData.eventData1 = data1;
            eventData.eventData2 = data2;
            eventData.eventData3 = data3;
            Broadcast(eventData);
        }

        public void Broadcast(K eventKey)
        {
            // Sends an EventData<K, object> whose data is null.
            Broadcast<object>(eventKey, null);
        }
    }

    public class EventData<K, T> : IEventData<K>
    {
        public K eventKey { get; set; }
        public T eventData;

        public X GetMessage<X>() where X : class, IEventData<K>
        {
            // Returns null when this instance is not of type X.
            return this as X;
        }
    }

    public class EventData<K, T1, T2> : IEventData<K>
    {
        public K eventKey { get; set; }
        public T1 eventData1;
        public T2 eventData2;
        public X GetMessage<X>() where X : class, IEventData<K>
        {
            return this as X;
        }
    }

    public class EventData<K, T1, T2, T3> : IEventData<K>
    {
        public K eventKey { get; set; }
        public T1 eventData1;
        public T2 eventData2;
        public T3 eventData3;
        public X GetMessage<X>() where X : class, IEventData<K>
        {
            return this as X;
        }
    }
}
