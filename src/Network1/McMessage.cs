/*
 * Declares the message link's payload records as plain fields; McMessage pairs an event name with
 * an untyped body, and the other records give each message's fields.
 */
namespace Network1
{
    // Message link payloads. Every uid is a string.
    public class McMessage
    {
        public string name;
        /// <summary>
        /// Typed as object, so its shape depends on name and the reader must cast or map it.
        /// </summary>
        public object json;
    }

    // Sent as "login"; also the payload of "online".
    public class McMsgLogin
    {
        public string token;
        public string uid;
        public int club;
        public string name;
    }

    public class McMsgLogout
    {
        public string uid;
        public int club;
        public string name;
    }

    public class McMsgUnOnline
    {
        public string uid;
    }

    public class McMsgPayment
    {
        public string orderid;
    }

    public class McMsgError
    {
        public int code;
        public string msg;
    }

    public class McMsgUnion
    {
        public string act;
        public string uid;
        public int id;
        public string clubName;
        public int val;
        public string name;
    }
}
