// Stand-in for the game server's protocol: NoticeData, one notice (title and content).
namespace GameServer.Pack
{
    public class NoticeData
    {
        public string Title;
        public string Content;
    }
}
