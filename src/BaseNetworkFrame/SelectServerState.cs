namespace BaseNetworkFrame
{
    public class SelectServerState
    {
        public ServerItem CurServer = new ServerItem();
    }

    public class ServerItem
    {
        // "host:port" of the message server.
        public string socket;
    }
}
