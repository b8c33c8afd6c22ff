// Stand-in for the billing server that OrderManager asks: every order is unpaid
// unless a test's own call marks it paid.
using System.Collections.Generic;

public static class BillingServer
{
    static HashSet<string> paid = new HashSet<string>();

    public static string QueryOrder(string orderId)
    {
        return paid.Contains(orderId) ? "paid" : "unpaid";
    }

    public static void MarkPaid(string orderId)
    {
        paid.Add(orderId);
    }
}
