/*
 * Applies friend events to the shared FriendDataHandler: an add puts the uid on the friend list
 * once and keeps any existing detail entry, a delete only unlists it, and going offline zeroes a
 * known friend's online time.
 */
using GameCore;
using GameDataField;
using UnityEngine;

public class FriendManager
{
    public static FriendManager instance = new FriendManager();

    public void OnFriendAdd(FriendData data)
    {
        FriendDataHandler handler = Single<FriendDataHandler>.Instance;
        if (!handler.FriendList.Contains(data.uid)) handler.FriendList.Add(data.uid);
        if (!handler.RoleDtailInfoDic.ContainsKey(data.uid)) handler.RoleDtailInfoDic[data.uid] = new RoleDetailInfo();
        Debug.Log("[Friend] added " + data.uid);
    }

    public void OnFriendDeleted(string uid)
    {
        // The detail and datas entries stay; RemoveFrined drops those.
        Single<FriendDataHandler>.Instance.FriendList.Remove(uid);
        Debug.Log("[Friend] deleted " + uid);
    }

    public void OnFriendOffline(string uid)
    {
        if (Single<FriendDataHandler>.Instance.RoleDtailInfoDic.ContainsKey(uid))
        {
            Single<FriendDataHandler>.Instance.RoleDtailInfoDic[uid].online = 0;
        }
        Debug.Log("[Friend] offline " + uid);
    }
}
