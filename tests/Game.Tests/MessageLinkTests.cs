/*
 * Runs MessageCenter over a real socket against the node message server that the class fixture
 * starts once for all these tests. The socket and center are static, so one connection lives
 * across tests. Frame pumps both Update methods; the waits pass it to Until so that events and
 * queued sends move. Reconnect starts the link on first use and calls Test after that, then waits
 * for a new login line carrying cookie c1 and uid u1.
 */
using System.Threading;
using BaseNetworkFrame;
using GameCore;
using SocketIO;
using UnityEngine;
using Xunit;

public class MessageLinkTests : IClassFixture<MessageServer>
{
    static SocketIOComponent socket = new GameObject("SocketIO").AddComponent<SocketIOComponent>();
    static MessageCenter center = new GameObject("MessageCenter").AddComponent<MessageCenter>();
    static bool started;
    MessageServer server;

    public MessageLinkTests(MessageServer server)
    {
        this.server = server;
        // The fixture's port differs per run, so the address is set before each test; reachability
        // is reset because one test turns it off.
        Single<SelectServerState>.Instance.CurServer.socket = "127.0.0.1:" + server.Port;
        GameInfo.UserInfo.UID = "u1";
        GameInfo.Cookie = "c1";
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    void Frame()
    {
        socket.Update();
        center.Update();
    }

    void Reconnect()
    {
        // Counting logins before the call lets the wait tell a new login from earlier ones.
        int logins = server.Count("login");
        if (started) center.Test();
        else center.StartConnect();
        started = true;
        Assert.True(Helpers.Until(() => server.Count("login {\"token\":\"c1\",\"uid\":\"u1\"") > logins, Frame));
    }

    [Fact]
    public void LogsInAndServerEventsReachTheirHandlers()
    {
        Reconnect();
        Assert.DoesNotContain("NetStateControl", Single<UIHandler>.Instance.controls);
        server.Send("chat {\"cid\":0,\"uid\":\"u9\",\"msg\":\"over the wire\"}");
        Assert.True(Helpers.Until(() => RoomHandler.instance.chats.Exists(c => c.msg == "over the wire"), Frame));

        // drop has the server close the link; NetStateControl then shows until the next login.
        server.Send("drop");
        Assert.True(Helpers.Until(() => Single<UIHandler>.Instance.controls.Contains("NetStateControl"), Frame));
        Reconnect();
        Assert.True(Helpers.Until(() => !Single<UIHandler>.Instance.controls.Contains("NetStateControl"), Frame));
    }

    [Fact]
    public void GiftNoticeBecomesAGiftRowOnTheBoard()
    {
        Reconnect();
        server.Send("sendGift {\"uid\":\"u9\",\"msg\":\"rose\",\"type\":1}");
        Assert.True(Helpers.Until(() => ChatManager.instance.rows.Exists(r => r.msg == "rose"), Frame));
        Assert.Equal((int)NBoardMessageType.E_BMT_SENDGIFT, ChatManager.instance.rows.Find(r => r.msg == "rose").type);
    }

    [Fact]
    public void QueuedMessagesGoOneAFrame()
    {
        Reconnect();
        center.SendMsg("first", new GameDataField.MailRowData());
        center.SendMsg("second", new GameDataField.MailRowData());
        // A single Update sends only the first message, and 300 ms later the second is still
        // unsent.
        center.Update();
        Thread.Sleep(300);
        Assert.Equal(1, server.Count("first"));
        Assert.Equal(0, server.Count("second"));
        Assert.True(Helpers.Until(() => server.Count("second") == 1, Frame));
    }

    [Fact]
    public void CloseDropsTheQueueAndEveryHandler()
    {
        Reconnect();
        int payments = 0;
        Single<EventManager>.Instance.Register("MCMSGPAYMENT", o => payments++);
        int rows = ChatManager.instance.rows.Count;
        // Queued just before reconnecting; the reconnect discards it, so the server never sees it.
        center.SendMsg("dropped", new GameDataField.MailRowData());
        Reconnect();
        server.Send("payment {\"orderid\":\"link-1\"}");
        server.Send("sendGift {\"uid\":\"u9\"}");
        Assert.True(Helpers.Until(() => payments > 0 && ChatManager.instance.rows.Count > rows, Frame));
        // Pumps frames for another 300 ms so that a second delivery of either event would be
        // counted before the exact checks.
        Helpers.Until(() => false, Frame, 300);
        Assert.Equal(1, payments);
        Assert.Equal(rows + 1, ChatManager.instance.rows.Count);
        Assert.Equal(0, server.Count("dropped"));
    }

    [Fact]
    public void NoConnectWhileTheNetworkIsUnreachable()
    {
        center.Close();
        Application.internetReachability = NetworkReachability.NotReachable;
        center.StartConnect();
        Helpers.Until(() => false, Frame, 500);
        Assert.False(socket.IsConnected);
    }

    [Fact]
    public void DisconnectShowsNetStateExceptInFight()
    {
        Single<FightState>.Instance.InFight = true;
        // During a fight a disconnect shows no NetStateControl; outside one it appears, and
        // OnConnect removes it again.
        center.OnDisConnect(new SocketIOEvent("disconnect"));
        Assert.DoesNotContain("NetStateControl", Single<UIHandler>.Instance.controls);
        Single<FightState>.Instance.InFight = false;
        center.OnDisConnect(new SocketIOEvent("disconnect"));
        Assert.Contains("NetStateControl", Single<UIHandler>.Instance.controls);
        center.OnConnect(new SocketIOEvent("connect"));
        Assert.DoesNotContain("NetStateControl", Single<UIHandler>.Instance.controls);
    }
}
