/*
 * Calls MessageCenter's notice handlers directly with SocketIOEvents built from JSON, so no socket
 * is involved. Each test checks where a notice lands: rows on the ChatManager board, per-channel
 * lines in UserChatMsgData, RoomHandler and arbiter lists, EventManager events and the UI
 * singleton. Some effects show only as log lines such as "[UI] pop …" or "refresh <page>", which
 * Helpers.Logs captures. Singletons keep their contents across tests, so assertions look at last
 * entries, counts taken before the call or ids used by one test alone.
 */
using System.Collections.Generic;
using GameCore;
using GameDataField;
using GameLogic;
using SocketIO;
using UnityEngine;
using Xunit;

// Each server notice through its MessageCenter handler, with the JSON the socket delivers.
public class NoticeTests
{
    /// <summary>
    /// Has its own GameObject; the handlers are called directly, so it never connects.
    /// </summary>
    static MessageCenter center = new GameObject("Notices").AddComponent<MessageCenter>();
    UIHandler ui = Single<UIHandler>.Instance;
    UserChatMsgData chat = Single<UserChatMsgData>.Instance;

    static SocketIOEvent Event(string name, string json)
    {
        return new SocketIOEvent(name, new JSONObject(json));
    }

    /// <summary>
    /// Registers a fresh list on the EventManager under one event name and returns it, collecting
    /// each payload raised afterwards.
    /// </summary>
    List<object> Listen(string name)
    {
        List<object> got = new List<object>();
        Single<EventManager>.Instance.Register(name, got.Add);
        return got;
    }

    /// <summary>
    /// Gives the newest line of a channel; it throws if the channel has no list or the list is
    /// empty.
    /// </summary>
    ChatInfo LastLine(CHANNEL channel)
    {
        return chat.chats[channel][chat.chats[channel].Count - 1];
    }

    [Fact]
    public void WorldChatReachesTheBoardAndItsChannel()
    {
        center.OnChat(Event("chat", "{\"cid\":0,\"uid\":\"u5\",\"msg\":\"hi all\",\"type\":1}"));
        Assert.Equal("hi all", ChatManager.instance.rows[ChatManager.instance.rows.Count - 1].msg);
        Assert.Equal("hi all", LastLine(CHANNEL.WORLD).msg);
        Assert.Equal("hi all", RoomHandler.instance.chats[RoomHandler.instance.chats.Count - 1].msg);
    }

    [Fact]
    public void EachChannelTakesItsRoute()
    {
        List<object> team = Listen("CombatChatNewMsg"), broadcast = Listen("NEW_BROADCAST");
        int rows = ChatManager.instance.rows.Count, room = RoomHandler.instance.chats.Count;
        // An invite: msg "12" becomes fb 12, args "raid7@Ann" splits at @ into key and name, uid
        // and lv are copied, and the same RaidReq goes to both arbiters.
        center.OnChat(Event("chat", "{\"cid\":3,\"uid\":\"u6\",\"lv\":9,\"msg\":\"12\",\"args\":\"raid7@Ann\"}"));
        RaidReq invite = InviteArbiter.instance.invites[InviteArbiter.instance.invites.Count - 1];
        Assert.Equal(new object[] { "raid7", "Ann", 12, "u6", 9 }, new object[] { invite.key, invite.name, invite.fb, invite.uid, invite.lv });
        Assert.Same(invite, AdhocArbiter.instance.invites[AdhocArbiter.instance.invites.Count - 1]);
        Assert.Equal("12", LastLine(CHANNEL.INVIT).msg);

        // cid 2 raises CombatChatNewMsg with true and keeps a TEAM line.
        center.OnChat(Event("chat", "{\"cid\":2,\"msg\":\"team\"}"));
        Assert.Equal(new object[] { true }, team);
        Assert.Equal("team", LastLine(CHANNEL.TEAM).msg);

        // A broadcast (cid 4) goes out as NEW_BROADCAST carrying its ChatInfo and gets no channel
        // list.
        center.OnChat(Event("chat", "{\"cid\":4,\"msg\":\"news\"}"));
        Assert.Equal("news", ((ChatInfo)Assert.Single(broadcast)).msg);
        Assert.False(chat.chats.ContainsKey(CHANNEL.BROADCAST));

        center.OnChat(Event("chat", "{\"cid\":5,\"msg\":\"adhoc\"}"));
        Assert.Equal("adhoc", AdhocArbiter.instance.chats[AdhocArbiter.instance.chats.Count - 1].msg);
        Assert.False(chat.chats.ContainsKey(CHANNEL.ADHOC));

        // None of cid 3, 2, 4 or 5 adds a board row, yet each adds one RoomHandler line.
        Assert.Equal(rows, ChatManager.instance.rows.Count);
        Assert.Equal(room + 4, RoomHandler.instance.chats.Count);
    }

    [Fact]
    public void PaymentNoticeFetchesItsOrderOnce()
    {
        List<object> sent = Listen("MCMSGPAYMENT");
        string log = Helpers.Logs(() =>
        {
            // The same order id twice: both calls raise MCMSGPAYMENT, but the order is looked up
            // once and logged as unpaid.
            center.OnPayment(Event("payment", "{\"orderid\":\"o-1\"}"));
            center.OnPayment(Event("payment", "{\"orderid\":\"o-1\"}"));
        });
        Assert.Equal(new object[] { "o-1", "o-1" }, sent);
        Assert.Single(log.Split("\n"), l => l.StartsWith("[Order] o-1"));
        Assert.Contains("[Order] o-1 unpaid", log);

        // Once BillingServer marks o-2 paid, its lookup logs it as paid.
        BillingServer.MarkPaid("o-2");
        Assert.Contains("[Order] o-2 paid", Helpers.Logs(() => center.OnPayment(Event("payment", "{\"orderid\":\"o-2\"}"))));
    }

    [Fact]
    public void Error203AsksToLogInAgain()
    {
        ui.ShowPage("MainPage");
        // Code 203 shows the AccountLogout dialog whatever msg says; the page becomes LoginPage
        // only when the dialog is confirmed.
        center.OnUserError(Event("usrError", "{\"code\":203,\"msg\":\"gold_not_enough\"}"));
        Assert.Equal(Localization.Get("AccountLogout"), ui.dialogText);
        Assert.Equal("MainPage", ui.CurrentPageName);
        ui.ConfirmDialog();
        Assert.Equal("LoginPage", ui.CurrentPageName);
    }

    [Fact]
    public void ErrorsShowByTheirShowType()
    {
        // With code 1 the msg is a text key whose show type picks the output: gold_not_enough
        // pops, bag_full opens the dialog, chat_too_fast writes into the active chat channel, and
        // an unknown key pops the key itself.
        Assert.Contains("[UI] pop Not enough gold.", Helpers.Logs(() => center.OnUserError(Event("usrError", "{\"code\":1,\"msg\":\"gold_not_enough\"}"))));
        center.OnUserError(Event("usrError", "{\"code\":1,\"msg\":\"bag_full\"}"));
        Assert.Equal("Your bag is full.", ui.dialogText);
        chat.ActiveChatChannel = CHANNEL.CLUB;
        center.OnUserError(Event("usrError", "{\"code\":1,\"msg\":\"chat_too_fast\"}"));
        Assert.Equal("You are sending messages too fast.", LastLine(CHANNEL.CLUB).msg);
        Assert.Contains("[UI] pop no such key", Helpers.Logs(() => center.OnUserError(Event("usrError", "{\"code\":1,\"msg\":\"no such key\"}"))));
    }

    [Fact]
    public void NewMailIsKeptAndRefreshesMailPage()
    {
        ui.ShowPage("MailPage");
        Assert.Contains("refresh MailPage", Helpers.Logs(() => center.OnMail(Event("mail", "{\"id\":\"mail-1\",\"title\":\"t\"}"))));
        // A second notice with the same id neither refreshes the page nor adds a second mail.
        Assert.DoesNotContain("refresh MailPage", Helpers.Logs(() => center.OnMail(Event("mail", "{\"id\":\"mail-1\"}"))));
        Assert.Single(Single<MailPageData>.Instance.mails, m => m.id == "mail-1");
    }

    [Fact]
    public void FriendRequestAcceptAndRemoval()
    {
        FriendDataHandler friends = Single<FriendDataHandler>.Instance;
        ui.ShowPage("FriendPage");
        // favor 0 is a request: it sets the page's notification flag and keeps the sender's data
        // without making them a friend.
        string log = Helpers.Logs(() => center.OnFriend(Event("friend", "{\"favor\":0,\"uid\":\"fr1\"}")));
        Assert.True(FriendPage.notification);
        Assert.True(friends.datas.ContainsKey("fr1"));
        Assert.DoesNotContain("fr1", friends.FriendList);

        long count = Single<AchievementData>.Instance.GetNumByAchieveType(1107);
        // favor 1 accepts: fr1 joins FriendList, achievement type 1107 rises by one with 110701
        // reached, and text 4882 pops.
        log += Helpers.Logs(() => center.OnFriend(Event("friend", "{\"favor\":1,\"uid\":\"fr1\"}")));
        Assert.Contains("fr1", friends.FriendList);
        Assert.Equal(count + 1, Single<AchievementData>.Instance.GetNumByAchieveType(1107));
        Assert.Contains("110701", Single<AchievementData>.Instance.reached);
        Assert.Contains("[UI] pop " + Localization.Get(4882), log);

        // favor 2 removes fr1 from both the list and the data; each of the three notices refreshed
        // the open FriendPage.
        log += Helpers.Logs(() => center.OnFriend(Event("friend", "{\"favor\":2,\"uid\":\"fr1\"}")));
        Assert.DoesNotContain("fr1", friends.FriendList);
        Assert.False(friends.datas.ContainsKey("fr1"));
        Assert.Equal(3, log.Split("refresh FriendPage").Length - 1);
    }

    [Fact]
    public void UserNotOnlineMarksTheFriendOffline()
    {
        Single<FriendDataHandler>.Instance.RoleDtailInfoDic["fr2"] = new RoleDetailInfo { online = 99 };
        // The notice sets the known friend's online value to 0.
        center.OnUserNotOnLine(Event("user_not_online", "{\"uid\":\"fr2\"}"));
        Assert.Equal(0, Single<FriendDataHandler>.Instance.RoleDtailInfoDic["fr2"].online);
    }

    [Fact]
    public void OnlineAndLogoutOfClubMembersAndFriends()
    {
        GameInfo.UserInfo.UID = "me";
        GameInfo.UserInfo.club = new UnionData { id = 8 };
        UnionMember member = new UnionMember { _id = "cm1" };
        Single<UnionInfo>.Instance.members.Add(member);
        Single<FriendDataHandler>.Instance.FriendList.Add("fr3");
        Single<FriendDataHandler>.Instance.RoleDtailInfoDic["fr3"] = new RoleDetailInfo();

        // A member of the player's club (club 8) is marked online with text 4951 in CLUB; a friend
        // is marked online with text 4950 in WORLD and refreshes PrivateChatPage.
        center.OnLine(Event("online", "{\"uid\":\"cm1\",\"club\":8,\"name\":\"Cy\"}"));
        Assert.True(member.online > 0);
        Assert.Equal(Localization.Get(4951, Utility.OrangeColor("Cy")), LastLine(CHANNEL.CLUB).msg);
        ui.ShowPage("PrivateChatPage");
        Assert.Contains("refresh PrivateChatPage", Helpers.Logs(() => center.OnLine(Event("online", "{\"uid\":\"fr3\",\"name\":\"Fi\"}"))));
        Assert.True(Single<FriendDataHandler>.Instance.RoleDtailInfoDic["fr3"].online > 0);
        Assert.Equal(Localization.Get(4950, Utility.OrangeColor("Fi")), LastLine(CHANNEL.WORLD).msg);

        // Logout sets online back to 0, writing 4953 for the club member and 4952 for the friend.
        center.OnLogout(Event("logout", "{\"uid\":\"cm1\",\"club\":8,\"name\":\"Cy\"}"));
        center.OnLogout(Event("logout", "{\"uid\":\"fr3\",\"name\":\"Fi\"}"));
        Assert.Equal(0, member.online);
        Assert.Equal(0, Single<FriendDataHandler>.Instance.RoleDtailInfoDic["fr3"].online);
        Assert.Equal(Localization.Get(4953, Utility.OrangeColor("Cy")), LastLine(CHANNEL.CLUB).msg);
        Assert.Equal(Localization.Get(4952, Utility.OrangeColor("Fi")), LastLine(CHANNEL.WORLD).msg);

        int lines = chat.chats[CHANNEL.CLUB].Count;
        // The player's own online and logout notices add no CLUB line.
        center.OnLine(Event("online", "{\"uid\":\"me\",\"club\":8,\"name\":\"Me\"}"));
        center.OnLogout(Event("logout", "{\"uid\":\"me\",\"club\":8,\"name\":\"Me\"}"));
        Assert.Equal(lines, chat.chats[CHANNEL.CLUB].Count);
    }

    [Fact]
    public void JoiningAClubSetsThePlayersClub()
    {
        GameInfo.UserInfo.UID = "me";
        long count = Single<AchievementData>.Instance.GetNumByAchieveType(5101);
        // A join for the player's own uid copies id, clubName and val into the club's id, name and
        // level, counts achievement type 5101 once and writes text 4850.
        center.OnUnion(Event("club", "{\"act\":\"join\",\"uid\":\"me\",\"id\":4,\"clubName\":\"Owls\",\"val\":2,\"name\":\"Me\"}"));
        Assert.Equal(new object[] { 4, "Owls", 2 }, new object[] { GameInfo.UserInfo.club.id, GameInfo.UserInfo.club.name, GameInfo.UserInfo.club.level });
        Assert.Equal(count + 1, Single<AchievementData>.Instance.GetNumByAchieveType(5101));
        Assert.Equal(Localization.Get(4850, Utility.OrangeColor("Me")), LastLine(CHANNEL.CLUB).msg);
    }

    [Fact]
    public void ClubLevelAndLeave()
    {
        GameInfo.UserInfo.UID = "me";
        GameInfo.UserInfo.club = new UnionData { id = 4, level = 2 };
        Single<UnionInfo>.Instance.dirty = false;
        ui.ShowPage("UnionMainPage");
        // A level notice equal to the current level 2 changes nothing: there is no refresh and
        // dirty stays false.
        Assert.DoesNotContain("refresh", Helpers.Logs(() => center.OnUnion(Event("club", "{\"act\":\"level\",\"uid\":\"me\",\"val\":2,\"name\":\"Me\"}"))));
        Assert.False(Single<UnionInfo>.Instance.dirty);
        // A higher level is stored, marks UnionInfo dirty, refreshes UnionMainPage and writes 4851
        // with the new title.
        Assert.Contains("refresh UnionMainPage", Helpers.Logs(() => center.OnUnion(Event("club", "{\"act\":\"level\",\"uid\":\"me\",\"val\":3,\"name\":\"Me\"}"))));
        Assert.Equal(3, GameInfo.UserInfo.club.level);
        Assert.True(Single<UnionInfo>.Instance.dirty);
        Assert.Equal(Localization.Get(4851, Utility.OrangeColor("Me"), Single<UnionInfo>.Instance.GetTitleWithColor(3)), LastLine(CHANNEL.CLUB).msg);

        // The leave is tested with a God, a FightCenter and a fight in progress, and it ends the
        // fight.
        new GameObject("God").AddComponent<God>();
        new GameObject("Fight").AddComponent<FightCenter>();
        Single<FightState>.Instance.InFight = true;
        Single<UnionInfo>.Instance.members.Add(new UnionMember());
        center.OnUnion(Event("club", "{\"act\":\"leave\",\"uid\":\"me\",\"name\":\"Me\"}"));
        // Leaving zeroes the club id, records a time, empties the member list and returns to
        // MainPage.
        Assert.Equal(0, GameInfo.UserInfo.club.id);
        Assert.True(GameInfo.UserInfo.club.time > 0);
        Assert.Empty(Single<UnionInfo>.Instance.members);
        Assert.False(Single<FightState>.Instance.InFight);
        Assert.Equal("MainPage", ui.CurrentPageName);
        Assert.Equal(Localization.Get(4849, Utility.OrangeColor("Me")), LastLine(CHANNEL.CLUB).msg);
    }
}
