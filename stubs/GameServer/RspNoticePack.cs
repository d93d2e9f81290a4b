// Stand-in for the game server's protocol: RspNoticePack, the notice answer.
using System.Collections.Generic;

namespace GameServer.Pack
{
    public class RspNoticePack
    {
        public List<NoticeData> NoticeDataList = new List<NoticeData>();
    }
}
