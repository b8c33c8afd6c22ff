using System.Collections.Generic;
using GameDataField;

/// <summary>
/// Friend data by uid, the friend list and the friends' details.
/// </summary>
public class FriendDataHandler
{
    public Dictionary<string, FriendData> datas = new Dictionary<string, FriendData>();
    public List<string> FriendList = new List<string>();
    public Dictionary<string, RoleDetailInfo> RoleDtailInfoDic = new Dictionary<string, RoleDetailInfo>();

    public void AddData(FriendData data)
    {
        datas[data.uid] = data;
    }

    public void RemoveFrined(string uid)
    {
        datas.Remove(uid);
        RoleDtailInfoDic.Remove(uid);
    }
}

public class RoleDetailInfo
{
    // Online time, 0 when offline.
    public long online;
}
