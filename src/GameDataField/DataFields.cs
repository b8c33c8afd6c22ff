/*
 * Plain field records for chat lines, board rows, team invites, friends and mails, read by the
 * chat, invite, friend and mail handlers.
 */
namespace GameDataField
{
    public class ChatInfo
    {
        public int cid;
        public string uid;
        public int lv;
        public string msg;
        public string args;
        /// <summary>
        /// Read as an NBoardMessageType number when copied onto a board row; cid, not type, picks
        /// the CHANNEL.
        /// </summary>
        public int type;
        public string time;
        public string id;
    }

    // A row of the chat board.
    public class ChatRow
    {
        public int type;
        public string uid;
        public string msg;
    }

    // A team invite.
    public class RaidReq
    {
        public string key;
        public int fb;
        public string uid;
        public int lv;
        public string name;
    }

    public class FriendData
    {
        public int favor;
        public string uid;
    }

    public class MailRowData
    {
        public string id;
    }
}
