// The start: what Unity does for the scene and no more. Creates the scene's objects, sets the
// player and the chosen server, starts the message link and runs frames until standard input closes.
// Lines typed in: "test" reconnects (MessageCenter.Test), "fight" starts or ends a fight,
// "confirm" presses the open dialog's confirm, "page NAME" shows a page.
using System;
using System.Collections.Concurrent;
using System.Threading;
using BaseNetworkFrame;
using GameCore;
using SocketIO;
using UnityEngine;

class Program
{
    static void Main(string[] args)
    {
        SocketIOComponent socket = new GameObject("SocketIO").AddComponent<SocketIOComponent>();
        MessageCenter center = new GameObject("MessageCenter").AddComponent<MessageCenter>();
        new GameObject("God").AddComponent<God>();
        Single<SelectServerState>.Instance.CurServer.socket = args.Length > 0 ? args[0] : "127.0.0.1:3000";
        GameInfo.UserInfo.UID = args.Length > 1 ? args[1] : "10001";
        GameInfo.Cookie = args.Length > 2 ? args[2] : "cookie-10001";
        Single<UIHandler>.Instance.ShowPage("MainPage");

        Config.CommonSet();
        MessageCenter.GetSingle().StartConnect();

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool open = true;
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line.Trim());
            open = false;
        }) { IsBackground = true }.Start();

        while (open || !lines.IsEmpty)
        {
            string line;
            while (lines.TryDequeue(out line))
            {
                if (line == "test") center.Test();
                else if (line == "fight") Single<FightState>.Instance.InFight = !Single<FightState>.Instance.InFight;
                else if (line == "confirm") Single<UIHandler>.Instance.ConfirmDialog();
                else if (line.StartsWith("page ")) Single<UIHandler>.Instance.ShowPage(line.Substring(5));
            }
            socket.Update();
            center.Update();
            Thread.Sleep(16);
        }
        center.Close();
    }
}
