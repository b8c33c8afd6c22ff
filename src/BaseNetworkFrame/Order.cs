/*
 * Holds an order's id and state; Fetch overwrites the starting "new".
 */
namespace BaseNetworkFrame
{
    public class Order
    {
        public string id;
        public string state = "new";
    }
}
