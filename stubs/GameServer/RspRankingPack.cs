// Stand-in for the game server's protocol: RspRankingPack, the ranking answer (own rank and best score, the ranking from the highest score down).
using System.Collections.Generic;

namespace GameServer.Pack
{
    public class RspRankingPack
    {
        public int MySelfRank;
        public int MySelfScore;
        public List<RankData> RankDataList = new List<RankData>();
    }
}
