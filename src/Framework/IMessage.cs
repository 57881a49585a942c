namespace Framework
{
    /// <summary>
    /// A view that hears the application's messages (AppSystem.AddListener).
    /// </summary>
    public interface IMessage
    {
        void OnMessage(IEventData<string> message);
    }
}
