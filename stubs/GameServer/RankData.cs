// Stand-in for the game server's protocol: RankData, one line of the ranking (player name and best score).
namespace GameServer.Pack
{
    public class RankData
    {
        public string UserName;
        public int Score;
    }
}
