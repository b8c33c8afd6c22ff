/*
 * Raises the friend notice as a static flag plus a log line.
 */
using UnityEngine;

public class FriendPage
{
    public static bool notification;

    // Raises the friend notice.
    public static void ShowNotification()
    {
        notification = true;
        Debug.Log("[Friend] notice");
    }
}
