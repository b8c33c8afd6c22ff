/*
 * A static resource base URL, null until some code assigns it.
 */
namespace StreamLoad
{
    public class DownLoadUrl
    {
        public static string ResBaseURL;
    }
}
