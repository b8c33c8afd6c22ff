/*
 * Collects ad-hoc team invites and chat lines in arrival order on one shared instance; chats are
 * also logged, invites are only stored.
 */
using System.Collections.Generic;
using GameDataField;
using UnityEngine;

/// <summary>
/// Ad-hoc invites and chats.
/// </summary>
public class AdhocArbiter
{
    public static AdhocArbiter instance = new AdhocArbiter();
    public List<RaidReq> invites = new List<RaidReq>();
    public List<ChatInfo> chats = new List<ChatInfo>();

    public void OnInviteArrival(RaidReq req)
    {
        invites.Add(req);
    }

    public void OnChatArrival(ChatInfo chat)
    {
        chats.Add(chat);
        Debug.Log("[Adhoc] " + chat.msg);
    }
}
