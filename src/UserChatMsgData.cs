/*
 * Files chat lines under a channel list chosen by each line's cid and logs them; PushMsg builds a
 * notification line stamped with the current Unix seconds and files it the same way.
 */
using System.Collections.Generic;
using GameCore;
using GameDataField;

public enum CHANNEL { WORLD, CLUB, TEAM, INVIT, BROADCAST, ADHOC }

public enum NBoardMessageType { E_BMT_SENDGIFT, E_BMT_NOTIFICATION }

/// <summary>
/// Chat lines per channel.
/// </summary>
public class UserChatMsgData
{
    public Dictionary<CHANNEL, List<ChatInfo>> chats = new Dictionary<CHANNEL, List<ChatInfo>>();
    public CHANNEL ActiveChatChannel = CHANNEL.WORLD;

    public void UpdateChats(ChatInfo chat)
    {
        // The cast does not check the range: a cid of 9 becomes channel 9, gets its own list and
        // logs as "9".
        CHANNEL channel = (CHANNEL)chat.cid;
        if (!chats.ContainsKey(channel)) chats[channel] = new List<ChatInfo>();
        chats[channel].Add(chat);
        UnityEngine.Debug.Log("[Chat] " + channel + " " + chat.msg);
    }

    // Files a system line under the given channel.
    public void PushMsg(string msg, CHANNEL channel)
    {
        ChatInfo chat = new ChatInfo();
        chat.cid = (int)channel;
        chat.msg = msg;
        chat.type = (int)NBoardMessageType.E_BMT_NOTIFICATION;
        chat.time = ServerTime.Tickets.ToString();
        UpdateChats(chat);
    }
}
