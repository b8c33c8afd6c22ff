/*
 * Stores team invites in arrival order on one shared instance, logging each with its name and fb.
 */
using System.Collections.Generic;
using GameDataField;
using UnityEngine;

/// <summary>
/// Team invites.
/// </summary>
public class InviteArbiter
{
    public static InviteArbiter instance = new InviteArbiter();
    public List<RaidReq> invites = new List<RaidReq>();

    public void OnInviteArrival(RaidReq req)
    {
        invites.Add(req);
        Debug.Log("[Invite] " + req.name + " dungeon " + req.fb);
    }
}
