/*
 * Keeps room chat lines in arrival order on one shared instance, storing them without logging.
 */
using System.Collections.Generic;
using GameDataField;

public class RoomHandler
{
    public static RoomHandler instance = new RoomHandler();
    public List<ChatInfo> chats = new List<ChatInfo>();

    public void OnSocketNewChat(ChatInfo chat)
    {
        chats.Add(chat);
    }
}
