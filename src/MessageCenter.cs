/*
 * Keeps one socket.io connection to a data server, routes the events the server pushes to the
 * game's managers and UI, and sends client messages through a queue. StartConnect builds a
 * websocket URL from the selected server's "host:port" string, Init binds event names to handler
 * methods, and TryConnect opens the socket if the device has network. When the "open" event
 * arrives, a login message is queued; Update sends queued messages only while the socket is
 * connected, so they wait out disconnects. Close unbinds the same sixteen events and empties the
 * queue, so a reconnect is Close followed by StartConnect. The file also declares plain data
 * classes for battle results and fight sync.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Timers;
using System.Runtime.CompilerServices;

using UnityEngine;
using GameCore;

using Network1;
using GameLogic;
using GameDataField;
using BaseNetworkFrame;
using NetworkFrame;
using SocketIO;
using NbaLitJson;
using CodeStage.PerformanceMonitor;
using CodeStage.PerformanceMonitor.ProfilerTools;



using STGSDK;

public class MessageCenter : MonoBehaviour
{//消息框架：通过socket.io协议推送/接受数据，与数据服务器建立长连接
    private const float mc_state_check_time = 3f;//每三秒检测一次通讯线路状态
    /// <summary>
    /// Cached scene instance, filled lazily by GetSingle.
    /// </summary>
    static private MessageCenter _single = null;

    /// <summary>
    /// Only reset to -1 by StartConnect and Close.
    /// </summary>
    float m_state_check_tick = -1;
    bool logined = false;

    SocketIOComponent socket;

    /// <summary>
    /// Returns the cached instance, searching the scene with FindObjectOfType when the cache is
    /// null or its object has been destroyed (Unity's overloaded null check); if no MessageCenter
    /// exists the result is null, so callers must check.
    /// </summary>
    public static MessageCenter GetSingle()
    {
        if (_single == null)
        {
            _single = FindObjectOfType<MessageCenter>();
        }
        return _single;
    }

    /// <summary>
    /// Outgoing messages: filled by SendMsg, drained one per frame by Update while connected,
    /// emptied by Close, so unsent messages are dropped on Close.
    /// </summary>
    Queue<McMessage> m_send_msg_que = new Queue<McMessage>();

    /// <summary>
    /// Expects a GameObject named "SocketIO" carrying a SocketIOComponent; without it the lookup
    /// throws. Must run before TryConnect, which dereferences socket.
    /// </summary>
    void Init(string _url)
    {
        Debug.Log("message center socket Init");

        socket = GameObject.Find("SocketIO").GetComponent<SocketIOComponent>();

        Debug.LogError("_url" + _url);

        socket.Init(_url);

        socket.On("open", OnOpen);
        socket.On("connect", OnConnect);
        socket.On("disconnect", OnDisConnect);
        socket.On("error", OnError);
        socket.On("close", OnClose);
        socket.On("online", OnLine);
        socket.On("logout", OnLogout);
        socket.On("login", OnLogin);
        socket.On("usrError", OnUserError);
        socket.On("chat", OnChat);
        socket.On("club", OnUnion);
        socket.On("mail", OnMail);
        socket.On("friend", OnFriend);
        socket.On("payment", OnPayment);
        socket.On("user_not_online", OnUserNotOnLine);
        socket.On("sendGift", OnSendGift);
    }

    /// <summary>
    /// Deserializes the payload as a ChatRow and overwrites its type with the gift type, whatever
    /// type the server sent, before handing it to the chat manager.
    /// </summary>
    private void OnSendGift(SocketIOEvent e)
    {
		Debug.LogError("Socket Message OnSendGift");
        string json = e.data.ToString();
		Debug.Log("json: " + json);
        ChatRow info = JsonMapper.Instance.ToObject<ChatRow>(json);
		info.type = (int)NBoardMessageType.E_BMT_SENDGIFT;
		Debug.Log("convert to ChatRow:" + info);
        ChatManager.instance.OnSocketNewChatRow(info);
    }

    /// <summary>
    /// Raises MCMSGPAYMENT with the order id, then makes sure a local order exists for it.
    /// </summary>
    public void OnPayment(SocketIOEvent e)
    {
        McMsgPayment mmp = JsonMapper.Instance.ToObject<McMsgPayment>(e.data.ToString());
        Single<EventManager>.Instance.SendEvent("MCMSGPAYMENT", mmp.orderid);
        OnGetOrderId(mmp.orderid);
    }

    public void OnGetOrderId(string id)
    {
        // A push for an id OrderManager already knows starts no second fetch; only a new id
        // creates an order and starts its fetch coroutine.
        if (!OrderManager.IsOrderExsists(id))
        {
            Order order = OrderManager.CreateOrder(id);
            CoroutineService.Start(OrderManager.Fetch(order));
        }
    }

    //服务器连接成功
    public void OnConnect(SocketIOEvent e)
    {
        // Hides the network state overlay that OnDisConnect shows.
        Single<UIHandler>.Instance.HideControl("NetStateControl");
    }

    public void OnDisConnect(SocketIOEvent e)
    {
        Debug.Log("message center socket disconnect");
        // During a fight a disconnect is only logged; the overlay is shown only outside fights.
        if (!Single<FightState>.Instance.InFight)
        {
            Single<UIHandler>.Instance.ShowControl("NetStateControl");
        }
    }

    public void OnUserNotOnLine(SocketIOEvent e)
    {
        // A push without data is ignored.
        if (e.data == null) return;

        McMsgUnOnline s = JsonMapper.Instance.ToObject<McMsgUnOnline>(e.data.ToString());
        FriendManager.instance.OnFriendOffline(s.uid);

    }

    public void OnMail(SocketIOEvent e)
    {
        Debug.Log("OnMail");
        if (e.data == null) return;

        Debug.Log(e.data.ToString());

        MailRowData msg = JsonMapper.Instance.ToObject<MailRowData>(e.data.ToString());
        if (msg != null)
        {
            // The mail page is refreshed only when Add returns true.
            if (Single<MailPageData>.Instance.Add(msg))
            {
                Single<UIHandler>.Instance.RefreshCurrentPage("MailPage");
            }
        }
    }

    public void OnFriend(SocketIOEvent e)
    {
        Debug.Log("OnFriend");
        if (e.data == null) return;

        Debug.Log(e.data.ToString());

        FriendData msg = JsonMapper.Instance.ToObject<FriendData>(e.data.ToString());
        if (msg != null)
        {
                // favor 0 stores the record and shows a notification; 1 stores it, informs
                // FriendManager, bumps achievement 1107 and shows a popup; any other value removes
                // the friend by uid.
                if (msg.favor == 0)
                {
                    Single<FriendDataHandler>.Instance.AddData(msg);
                    FriendPage.ShowNotification();
                }
                else if (msg.favor == 1)
                {
                    Single<FriendDataHandler>.Instance.AddData(msg);
                    FriendManager.instance.OnFriendAdd(msg);

                    // Read-then-write increment: a stored count of 4 becomes 5, then
                    // CheckGetNewAchieve evaluates unlocks against the new value.
                    Single<AchievementData>.Instance.WriteAchieveByType(1107, (int)Single<AchievementData>.Instance.GetNumByAchieveType(1107, null) + 1);
                    Single<AchievementData>.Instance.CheckGetNewAchieve();

                    Single<UIHandler>.Instance.ShowPopView(Localization.Get(4882));
                }
                else
                {
                    Single<FriendDataHandler>.Instance.RemoveFrined(msg.uid);
                    FriendManager.instance.OnFriendDeleted(msg.uid);
                }
        }

        // Runs for every non-null payload, even when deserialization gave null.
        Single<UIHandler>.Instance.RefreshCurrentPage("FriendPage");
    }

    public void OnOpen(SocketIOEvent e)
    {
        Debug.Log("message center socket open");
        // The login is queued, not sent; Update emits it once IsConnected is true, behind anything
        // already in the queue.
        McMsgLogin mml = new McMsgLogin();
        mml.token = GameInfo.Cookie;
        mml.uid = GameInfo.UserInfo.UID;

        SendMsg("login", mml);//登录
    }

    //server message
    public void SendMsg(string _type, object _info)
    {
        Debug.Log("Push Msg" + _type);
        McMessage mmsg = new McMessage();

        mmsg.name = _type;
        mmsg.json = _info;

        m_send_msg_que.Enqueue(mmsg);
    }

    //消息处理统一调度函数分支
    public void OnUnion(SocketIOEvent e)
    {
        // Only the acts "join", "leave" and "level" are handled; any other act is ignored.
        if (e.data == null) return;

        McMsgUnion s = JsonMapper.Instance.ToObject<McMsgUnion>(e.data.ToString());

        if (s.act == "join")//加入公会
        {
            // Only the local user's club record is replaced; every member still gets the club chat
            // line.
            if (GameInfo.UserInfo.UID == s.uid)
            {
                GameInfo.UserInfo.club = new UnionData();
                GameInfo.UserInfo.club.id = s.id;
                GameInfo.UserInfo.club.name = s.clubName;
                GameInfo.UserInfo.club.level = s.val;

                // Counts club joins toward achievement 5101 by adding one to the stored value.
                Single<AchievementData>.Instance.WriteAchieveByType(5101, (int)Single<AchievementData>.Instance.GetNumByAchieveType(5101) + 1);
            }
            Single<UserChatMsgData>.Instance.PushMsg(Localization.Get(4850, Utility.OrangeColor(s.name)), CHANNEL.CLUB);
        }
        else if (s.act == "leave")//离开公会
        {
            if (GameInfo.UserInfo.UID == s.uid)
            {
                // Leaving resets the club to an empty UnionData stamped with the current server
                // timestamp and clears the cached union data.
                GameInfo.UserInfo.club = new UnionData();
                GameInfo.UserInfo.club.time = Single<ServerTime>.Instance.ConvertToTimestamp(ServerTime.Now);
                Single<UnionInfo>.Instance.Clear();
                // If the union main page is anywhere in the page stack, any running fight is
                // released (only when both God and FightCenter exist) and the UI returns to
                // MainPage.
                if (Single<UIHandler>.Instance.PageStackContains("UnionMainPage"))
                {
                    if (God.GetSingle() != null && FightCenter.GetSingle() != null)
                    {
                        FightCenter.GetSingle().FightRelease(true);
                    }
                    Single<UIHandler>.Instance.ShowPage("MainPage");
                }
            }
            Single<UserChatMsgData>.Instance.PushMsg(Localization.Get(4849, Utility.OrangeColor(s.name)), CHANNEL.CLUB);
        }
        else if (s.act == "level")//军团级别更新
        {
            // Applies only to the local user and only when the level actually changed; marking
            // UnionInfo dirty before the refresh makes the page use the new level.
            if (GameInfo.UserInfo.UID == s.uid && GameInfo.UserInfo.club.level != s.val)
            {
                Debug.Log("1");
                GameInfo.UserInfo.club.level = s.val;
                Single<UnionInfo>.Instance.dirty = true;
                Single<UIHandler>.Instance.RefreshCurrentPage("UnionMainPage");
            }
            Single<UserChatMsgData>.Instance.PushMsg(Localization.Get(4851, Utility.OrangeColor(s.name), Single<UnionInfo>.Instance.GetTitleWithColor(s.val)), CHANNEL.CLUB);
        }

    }

    public void OnChat(SocketIOEvent e)
    {
        if (e.data == null) return;

        Debug.Log("e.data.ToString():" + e.data.ToString());

        ChatInfo s = JsonMapper.Instance.ToObject<ChatInfo>(e.data.ToString());

        // INVIT expects args as "key@name" and msg as an integer: args "k1@Ann" and msg "3" give
        // key "k1", name "Ann", fb 3. A non-integer msg makes int.Parse throw, and args without
        // '@' make the index 1 read throw.
        switch ((CHANNEL)s.cid)
        {
            case CHANNEL.INVIT://组队消息
                RaidReq r = new RaidReq();
                string[] _strArray = s.args.Split('@');
                r.key = _strArray[0];
                r.fb = int.Parse(s.msg);
                r.uid = s.uid;
                r.lv = s.lv;
                r.name = _strArray[1];
                InviteArbiter.instance.OnInviteArrival(r);
                AdhocArbiter.instance.OnInviteArrival(r);
                Single<UserChatMsgData>.Instance.UpdateChats(s);
                break;
            case CHANNEL.TEAM://战队频道
                Single<EventManager>.Instance.SendEvent("CombatChatNewMsg", true);
                Single<UserChatMsgData>.Instance.UpdateChats(s);
                break;
            case CHANNEL.BROADCAST://系统跑马灯
                // Broadcasts only raise NEW_BROADCAST and are not stored in chat history.
                Single<EventManager>.Instance.SendEvent("NEW_BROADCAST", s);
                break;
            default:
                ChatManager.instance.OnSocketNewChat(s);
                Single<UserChatMsgData>.Instance.UpdateChats(s);
                break;
            case CHANNEL.ADHOC:
                // Adhoc chat goes only to AdhocArbiter.
                AdhocArbiter.instance.OnChatArrival(s);
                break;
        }
        // Every channel, including broadcast and adhoc, also reaches RoomHandler.
        RoomHandler.instance.OnSocketNewChat(s);
    }

    public void OnUserError(SocketIOEvent e)
    {
        if (e.data == null)
            return;
        McMsgError s = JsonMapper.Instance.ToObject<McMsgError>(e.data.ToString());

        // Code 203 shows a confirm-only dialog whose callback calls Relogin(false), and skips the
        // error table lookup.
        if (s.code == 203)
        {
            Single<UIHandler>.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, string.Empty, Localization.Get("AccountLogout"), (m) =>
            {
                MonoSingle<GameLogical>.Instance.Relogin(false);
            });

            return;
        }

        // The server message is a key into m_SysError_dic; the entry's text is translated through
        // m_errorCode_dic when a match exists, and show_type picks a popup, a dialog or a chat
        // notice. A show_type outside these three cases shows nothing.
        string hint = s.msg;
        if (StaticDatar.G.m_SysError_dic.ContainsKey(hint))
        {
            JDSysError error = StaticDatar.G.m_SysError_dic[hint];
            string msg = error.msg;
            if (StaticDatar.G.m_errorCode_dic.ContainsKey(msg))
            {
                msg = StaticDatar.G.m_errorCode_dic[msg].chinese;
            }

            switch ((MessageErrorShowType)error.show_type)
            {
                case MessageErrorShowType.FLOW_VIEW:
                    Single<UIHandler>.Instance.ShowPopView(msg);
                    break;
                case MessageErrorShowType.DIALGE:
                    Single<UIHandler>.Instance.ShowDialog(DialogStyle.DS_ConfirmOnly, "Error", msg);
                    break;
                case MessageErrorShowType.CHAT:
                    ChatInfo chat = new ChatInfo();
                    // The notice goes to whichever chat channel is active, stamped with the
                    // current server timestamp.
                    chat.cid = (int)Single<UserChatMsgData>.Instance.ActiveChatChannel;
                    chat.msg = msg;
                    chat.type = (int)NBoardMessageType.E_BMT_NOTIFICATION;
					chat.time = Single<ServerTime>.Instance.ConvertToTimestamp(ServerTime.Now).ToString();
					chat.id = "e";
                    Single<UserChatMsgData>.Instance.UpdateChats(chat);
                    break;
            }
        }
        else
        {
            // Messages missing from the table are shown raw as a popup.
            Single<UIHandler>.Instance.ShowPopView(hint);//	consume user time error 是服务端错误
        }
    }

    /// <summary>
    /// The login event has no client-side handling.
    /// </summary>
    public void OnLogin(SocketIOEvent e)
    {
    }

    public void OnLogout(SocketIOEvent e)
    {
        if (e.data == null) return;

        Debug.Log(e.name + " e.data.ToString():" + e.data.ToString());

        McMsgLogout s = JsonMapper.Instance.ToObject<McMsgLogout>(e.data.ToString());
        // Events about the local user are ignored.
        if (GameInfo.UID == s.uid) return;//是自己就返回
        // Requiring a club id above 0 keeps a user without a club (id 0) from matching payloads
        // whose club is 0.
        if (GameInfo.UserInfo.club != null && GameInfo.UserInfo.club.id > 0 && s.club == GameInfo.UserInfo.club.id)    //公会
        {
            if (Single<UnionInfo>.Instance.members != null)
            {
                for (int i = 0; i < Single<UnionInfo>.Instance.members.Count; i++)
                {
                    if (Single<UnionInfo>.Instance.members[i]._id == s.uid)
                    {
                        // An online value of 0 marks the member offline; OnLine stores
                        // ServerTime.Tickets instead.
                        Single<UnionInfo>.Instance.members[i].online = 0;
                        break;
                    }
                }
            }
            Single<UserChatMsgData>.Instance.PushMsg(Localization.Get(4953, Utility.OrangeColor(s.name)), CHANNEL.CLUB);
        }
        // The club and friend blocks are independent, so a user who is both gets two chat lines.
        if (Single<FriendDataHandler>.Instance.FriendList.Contains(s.uid))//好友
        {
            if (Single<FriendDataHandler>.Instance.RoleDtailInfoDic.ContainsKey(s.uid))
            {
                Single<FriendDataHandler>.Instance.RoleDtailInfoDic[s.uid].online = 0;
            }
            Single<UserChatMsgData>.Instance.PushMsg(Localization.Get(4952, Utility.OrangeColor(s.name)), CHANNEL.WORLD);
        }
    }

    /// <summary>
    /// Mirrors OnLogout, reusing the login payload type, but stores ServerTime.Tickets as the
    /// online value and refreshes the affected pages.
    /// </summary>
    public void OnLine(SocketIOEvent e)
    {
        if (e.data == null) return;

        Debug.Log(e.name + " e.data.ToString():" + e.data.ToString());

        McMsgLogin s = JsonMapper.Instance.ToObject<McMsgLogin>(e.data.ToString());
        if (GameInfo.UID == s.uid) return;

        if (GameInfo.UserInfo.club != null && GameInfo.UserInfo.club.id > 0 && s.club == GameInfo.UserInfo.club.id)    //公会
        {
            if (Single<UnionInfo>.Instance.members != null)
            {
                for (int i = 0; i < Single<UnionInfo>.Instance.members.Count; i++)
                {
                    if (Single<UnionInfo>.Instance.members[i]._id == s.uid)
                    {
                        Single<UnionInfo>.Instance.members[i].online = ServerTime.Tickets;
                        break;
                    }
                }
            }
            Single<UserChatMsgData>.Instance.PushMsg(Localization.Get(4951, Utility.OrangeColor(s.name)), CHANNEL.CLUB);
            Single<UIHandler>.Instance.RefreshCurrentPage("UnionMemberPage");
            Single<UIHandler>.Instance.RefreshCurrentPage("UnionMemPage");
        }
        if (Single<FriendDataHandler>.Instance.FriendList.Contains(s.uid))//好友
        {
            if (Single<FriendDataHandler>.Instance.RoleDtailInfoDic.ContainsKey(s.uid))
            {
                Single<FriendDataHandler>.Instance.RoleDtailInfoDic[s.uid].online = ServerTime.Tickets;
            }
            Single<UserChatMsgData>.Instance.PushMsg(Localization.Get(4950, Utility.OrangeColor(s.name)), CHANNEL.WORLD);
            Single<UIHandler>.Instance.RefreshCurrentPage("FriendPage");
            Single<UIHandler>.Instance.RefreshCurrentPage("FriendPageV3");
            Single<UIHandler>.Instance.RefreshCurrentPage("PrivateChatPage");
        }
    }

    public void OnError(SocketIOEvent e)
    {
        // Errors are only logged; no reconnect is started here.
        Debug.Log("message center socket close" + e.name + " " + e.data);
    }

    public void OnClose(SocketIOEvent e)
    {
        Debug.Log("message center socket close" + e.name + " " + e.data);
    }

    public void Update()
    {
        // While disconnected nothing is dequeued, so queued messages survive until the socket
        // reconnects.
        if (socket == null || !socket.IsConnected) return;

        // One message per frame: three queued messages need three connected frames.
        if (m_send_msg_que.Count > 0)
        {
            McMessage mmsg = m_send_msg_que.Dequeue();
            Debug.Log("Send MessageC Msg:" + mmsg.name);

            // Serialized with JsonMapper to a string, then parsed into the JSONObject that Emit
            // takes.
            string json = JsonMapper.Instance.ToJson(mmsg.json);
            JSONObject jsonObj = new JSONObject(json);

            socket.Emit(mmsg.name, jsonObj);
        }
    }

    public void Close()
    {
        // Does nothing if Init never ran.
        if(socket != null)
        {
            socket.Close();

            socket.Off("open", OnOpen);
            socket.Off("connect", OnConnect);
            socket.Off("disconnect", OnDisConnect);
            socket.Off("error", OnError);
            socket.Off("close", OnClose);
            socket.Off("online", OnLine);
            socket.Off("logout", OnLogout);
            socket.Off("login", OnLogin);
            socket.Off("usrError", OnUserError);
            socket.Off("chat", OnChat);
            socket.Off("club", OnUnion);
            socket.Off("mail", OnMail);
            socket.Off("friend", OnFriend);
            socket.Off("user_not_online", OnUserNotOnLine);
            socket.Off("payment", OnPayment);
            socket.Off("sendGift", OnSendGift);

            // Clearing the queue here drops messages queued before the close, including an unsent
            // login.
            m_state_check_tick = -1;
            m_send_msg_que.Clear();
        }

    }
    /// <summary>
    /// for test
    /// </summary>
    public void Test()
    {
        // Reads socket.IsConnected first, so this throws if the socket was never initialized.
        Debug.LogError("socket.IsConnected:" + socket.IsConnected);
    	Close();
        StartConnect();
    }

    //非正常断开情况检测
    private bool checkNetReachable()
    {
        // Returns false only for NotReachable; TryConnect repeats the same check inline.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

    public void StartConnect()
    {
        string[] conn_param = Single<SelectServerState>.Instance.CurServer.socket.Split(':');
        // EIO=4 selects Engine.IO protocol version 4 and the websocket transport directly.
        string _url = "ws://" + conn_param[0] + ":" + conn_param[1] + "/socket.io/?EIO=4&transport=websocket";
        Init(_url);//初始化连接
        TryConnect();
        m_state_check_tick = -1;
    }

    private void TryConnect()
    {
        // With no network it returns silently; nothing in this method schedules a retry.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        // Connect is skipped when the socket already reports a connection.
        if (socket.IsConnected == false)
        { 
        	socket.Connect();
        }
    }
}

//竞技场结算信息
public class JjcResultInfo
{
    public List<ArenaOverLineInfo> left_hero_list;
    public List<ArenaOverLineInfo> right_hero_list;
    public int score;
    public int change;
    /// <summary>
    /// Starts true for every new instance.
    /// </summary>
    public bool self_team = true;
}

//血祭结算信息
public class ClubPointResultInfo
{
    public List<ArenaOverLineInfo> left_hero_list;
    public List<ArenaOverLineInfo> right_hero_list;
    public int score;
    public int change;
    public List<object> item_list;
    public bool self_team = true;
    /// <summary>
    /// Both flags start true for every new instance.
    /// </summary>
    public bool has_box = true;
}

//战车结算信息
public class ZcResultInfo
{
    public ZcResultTeamInfo left_team;
    public ZcResultTeamInfo right_team;
    public List<object> item;
}

public class FightSyncInfo
{
    public bool IsKey;
    public bool IsFinal;
    public int gid;
    public IDriveMsg drive_msg;
}
