/*
 * Holds the chat board's rows on one shared instance; a chat arriving as ChatInfo is cut down to
 * type, uid and text, then stored and logged like a board row.
 */
using System.Collections.Generic;
using GameDataField;
using UnityEngine;

/// <summary>
/// The rows of the chat board.
/// </summary>
public class ChatManager
{
    public static ChatManager instance = new ChatManager();
    public List<ChatRow> rows = new List<ChatRow>();

    public void OnSocketNewChatRow(ChatRow row)
    {
        rows.Add(row);
        Debug.Log("[Board] " + (NBoardMessageType)row.type + " " + row.uid + " " + row.msg);
    }

    public void OnSocketNewChat(ChatInfo chat)
    {
        ChatRow row = new ChatRow();
        row.type = chat.type;
        row.uid = chat.uid;
        row.msg = chat.msg;
        OnSocketNewChatRow(row);
    }
}
