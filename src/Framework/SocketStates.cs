/*
 * Integer codes passed as the state argument of the socket read callbacks.
 */
namespace Framework
{
    public class SocketStates
    {
        public const int Connected = 17;

        public const int Error = 18;

        public const int Closed = 19;

        public const int PackageReceived = 20;
    }
}
