// Stand-in for the game server: an in-process local server answering the client's requests from what it holds (the scores it was sent, the notices in notices.txt); it is no copy of any real server.
using System;
using System.Collections.Generic;
using System.IO;
using GameServer.Pack;
using UnityEngine;

namespace GameServer
{
    public static class LocalServer
    {
        private static string RankingFile
        {
            get { return Path.Combine(EngineHost.PersistentDataPath, "LocalServerRanking.txt"); }
        }

        /// <summary>
        /// 记下玩家的最高分, 返回按分数从高到低的排名 (每行: 玩家名 TAB 分数)
        /// </summary>
        public static RspRankingPack GetRankingList(string userName, int score)
        {
            Dictionary<string, int> best = new Dictionary<string, int>();
            if (File.Exists(RankingFile))
            {
                foreach (string line in File.ReadAllLines(RankingFile))
                {
                    int tab = line.LastIndexOf('\t');
                    if (tab >= 0)
                        best[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                }
            }
            int old;
            if (!best.TryGetValue(userName, out old) || score > old)
                best[userName] = score;

            RspRankingPack pack = new RspRankingPack();
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in best)
            {
                pack.RankDataList.Add(new RankData { UserName = kv.Key, Score = kv.Value });
                lines.Add(kv.Key + "\t" + kv.Value);
            }
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            File.WriteAllLines(RankingFile, lines);

            pack.RankDataList.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : string.CompareOrdinal(a.UserName, b.UserName));
            pack.MySelfRank = pack.RankDataList.FindIndex(r => r.UserName == userName) + 1;
            pack.MySelfScore = best[userName];
            return pack;
        }

        /// <summary>
        /// 返回 notices.txt 里的公告 (每行: 标题 TAB 内容)
        /// </summary>
        public static RspNoticePack GetNoticeList()
        {
            RspNoticePack pack = new RspNoticePack();
            string file = Path.Combine(AppContext.BaseDirectory, "GameServer", "notices.txt");
            foreach (string line in File.ReadAllLines(file))
            {
                int tab = line.IndexOf('\t');
                if (tab >= 0)
                    pack.NoticeDataList.Add(new NoticeData { Title = line.Substring(0, tab), Content = line.Substring(tab + 1) });
            }
            return pack;
        }
    }
}
