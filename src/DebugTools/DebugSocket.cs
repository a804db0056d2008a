using SELVINO.NetSocket;

namespace DebugTools
{
    /// <summary>
    /// The debug socket that Trace forwards to while it is connected.
    /// </summary>
    public class DebugSocket
    {
        private static DebugSocket instance;
        private NetClient client = new NetClient();

        public static DebugSocket GetInstance()
        {
            if (instance == null)
            {
                instance = new DebugSocket();
            }
            return instance;
        }

        public bool isConected()
        {
            return client.State == SocketState.Connected;
        }

        public void SendMessage(string message)
        {
            client.Send(message);
        }
    }
}
