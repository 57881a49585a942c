namespace Framework
{
    /// <summary>
    /// A message sent through Messager; GetMessage casts it to its EventData type, or gives null.
    /// </summary>
    public interface IEventData<K>
    {
        K eventKey { get; }
        X GetMessage<X>() where X : class, IEventData<K>;
    }
}
