/*
 * A static login URL, null until some code assigns it.
 */
namespace NetworkFrame
{
    public class NetworkInitializer
    {
        public static string LoginURL;
    }
}
