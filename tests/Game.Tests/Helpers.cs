/*
 * Shared test support. Logs captures what goes to Console.Out (where the stub's Debug.Log writes)
 * while an action runs. Until polls a condition with an optional frame step. MessageServer starts
 * the node message-server script on a free loopback port, records its stdout lines and sends
 * commands on its stdin.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The game keeps its state in singletons and one scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
    // What the game logged while the action ran.
    public static string Logs(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter log = new StringWriter();
        // Output is restored in finally, so a throwing action does not leave later tests writing
        // into this buffer.
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(old); }
        return log.ToString();
    }

    /// <summary>
    /// The condition is checked before each frame, so one already true returns at once; after ms
    /// milliseconds it gives false, polling about every 10 ms.
    /// </summary>
    public static bool Until(Func<bool> done, Action frame = null, int ms = 10000)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            if (watch.ElapsedMilliseconds > ms) return false;
            if (frame != null) frame();
            Thread.Sleep(10);
        }
        return true;
    }
}

// The message-server stand-in, run as the README runs it.
public class MessageServer : IDisposable
{
    Process process;
    List<string> lines = new List<string>();
    public int Port;

    public MessageServer()
    {
        // Port 0 lets the OS pick a free port, which is released before node binds it.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "stubs/message-server/server.js"))) dir = Path.GetDirectoryName(dir);
        ProcessStartInfo info = new ProcessStartInfo("node", "stubs/message-server/server.js " + Port);
        info.WorkingDirectory = dir;
        info.RedirectStandardInput = info.RedirectStandardOutput = true;
        process = Process.Start(info);
        // Output arrives on another thread, so lines is locked here and in Count.
        process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
        process.BeginOutputReadLine();
        Assert.True(Helpers.Until(() => Count("listening") > 0));
    }

    public int Count(string start)
    {
        lock (lines) return lines.FindAll(l => l.StartsWith(start)).Count;
    }

    public void Send(string line)
    {
        process.StandardInput.WriteLine(line);
        process.StandardInput.Flush();
    }

    public void Dispose()
    {
        process.Kill();
    }
}
