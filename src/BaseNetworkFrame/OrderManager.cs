/*
 * Keeps orders in one static table by id and refreshes an order's state from the billing server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BaseNetworkFrame
{
    /// <summary>
    /// Orders by id; Fetch asks the billing server for an order's state.
    /// </summary>
    public class OrderManager
    {
        static Dictionary<string, Order> orders = new Dictionary<string, Order>();

        public static bool IsOrderExsists(string id)
        {
            return orders.ContainsKey(id);
        }

        public static Order CreateOrder(string id)
        {
            Order order = new Order();
            order.id = id;
            // The indexer assignment means creating an order with an id already held replaces the
            // stored order instead of throwing.
            orders[id] = order;
            return order;
        }

        public static IEnumerator Fetch(Order order)
        {
            // The query runs on the coroutine's second step, one frame after it starts.
            yield return null;
            order.state = BillingServer.QueryOrder(order.id);
            Debug.Log("[Order] " + order.id + " " + order.state);
        }
    }
}
