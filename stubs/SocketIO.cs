// Replacement for the Unity socket.io client that the game uses; hands on to SocketIOClient.
// What arrives is queued and handed to the handlers from Update, as on Unity's main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using SocketIOClient;
using UnityEngine;

namespace SocketIO
{
    public class SocketIOEvent
    {
        public string name;
        public JSONObject data;

        public SocketIOEvent(string name, JSONObject data = null)
        {
            this.name = name;
            this.data = data;
        }
    }

    public class SocketIOComponent : MonoBehaviour
    {
        Uri uri;
        SocketIOClient.SocketIO client;
        Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        ConcurrentQueue<SocketIOEvent> arrived = new ConcurrentQueue<SocketIOEvent>();

        public bool IsConnected { get { return client != null && client.Connected; } }

        public void Init(string url)
        {
            uri = new Uri(url);
        }

        public void Connect()
        {
            SocketIOClient.SocketIO c = new SocketIOClient.SocketIO("http://" + uri.Host + ":" + uri.Port, new SocketIOOptions
            {
                Path = uri.AbsolutePath.TrimEnd('/'),
                EIO = uri.Query.Contains("EIO=3") ? 3 : 4,
                Transport = uri.Query.Contains("transport=polling") ? SocketIOClient.Transport.TransportProtocol.Polling : SocketIOClient.Transport.TransportProtocol.WebSocket,
            });
            // Only the current client's news is queued, so a closed link stays quiet.
            Action<SocketIOEvent> queue = e => { if (client == c) arrived.Enqueue(e); };
            c.OnConnected += (s, a) => { queue(new SocketIOEvent("open")); queue(new SocketIOEvent("connect")); };
            c.OnDisconnected += (s, reason) => { queue(new SocketIOEvent("disconnect")); queue(new SocketIOEvent("close")); };
            c.OnError += (s, error) => queue(new SocketIOEvent("error", new JSONObject(JsonSerializer.Serialize(error))));
            c.OnAny((name, response) => queue(new SocketIOEvent(name, response.Count > 0 ? new JSONObject(response.GetValue(0).GetRawText()) : null)));
            client = c;
            c.ConnectAsync().ContinueWith(t => { if (t.IsFaulted) queue(new SocketIOEvent("error", new JSONObject(JsonSerializer.Serialize(t.Exception.GetBaseException().Message)))); });
        }

        public void Close()
        {
            SocketIOClient.SocketIO c = client;
            client = null;
            if (c != null) c.DisconnectAsync().ContinueWith(t => c.Dispose());
        }

        public void On(string name, Action<SocketIOEvent> handler)
        {
            if (!handlers.ContainsKey(name)) handlers[name] = new List<Action<SocketIOEvent>>();
            handlers[name].Add(handler);
        }

        public void Off(string name, Action<SocketIOEvent> handler)
        {
            if (handlers.ContainsKey(name)) handlers[name].Remove(handler);
        }

        public void Emit(string name, JSONObject data)
        {
            client.EmitAsync(name, JsonDocument.Parse(data.ToString()).RootElement);
        }

        public void Update()
        {
            while (arrived.TryDequeue(out SocketIOEvent e))
            {
                if (!handlers.ContainsKey(e.name)) continue;
                foreach (Action<SocketIOEvent> handler in handlers[e.name].ToArray()) handler(e);
            }
        }
    }
}

public class JSONObject
{
    string text;

    /// <summary>
    /// This stub only keeps the given text and ToString returns it unchanged, with no parsing,
    /// unlike the JSONObject library, which parses the text into fields and prints them back.
    /// </summary>
    public JSONObject(string json)
    {
        text = json;
    }

    public override string ToString()
    {
        return text;
    }
}
