/*
 * Tracks achievement counters per type, caching them in memory and saving them to PlayerPrefs
 * under keys built from the type's integer value. The first read of AchievementList creates the
 * cache and calls GetData on every achievement record. AddAchievement, CheckNewAchieveGet and
 * UpdateAchievementState go through that property first; SaveAll instead returns early if it was
 * never read. AddAchievement unlocks matching records whose threshold is reached.
 * UpdateAchievementState accepts a claim only for a record that is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 成就管理：按成就类型累计次数（存于 PlayerPrefs "AchievementCount{type}"），
/// 次数达到成就的 _Index 时该成就变为可领取(_State 1)并提示，领取(_State 2)时发放奖励
/// </summary>
public class AchievementManager
{
    private Dictionary<AchievementType, int> m_Counts;

    private List<AchievementData> AchievementList
    {
        get
        {
            if (m_Counts == null)
            {
                m_Counts = new Dictionary<AchievementType, int>();
                foreach (AchievementData data in Global.DataMgr.AchievementList)
                {
                    data.GetData();
                }
            }
            return Global.DataMgr.AchievementList;
        }
    }

    private int GetCount(AchievementType type)
    {
        int count;
        // A type not yet cached falls back to its saved value, or 0 if never saved; only
        // AddAchievement writes the result into the cache.
        if (!m_Counts.TryGetValue(type, out count))
        {
            count = PlayerPrefs.GetInt(string.Format("AchievementCount{0}", (int)type), 0);
        }
        return count;
    }

    /// <summary>
    /// 累计成就次数；isSet 为true时立即存档（战斗中的计数在清场时存档）
    /// </summary>
    public void AddAchievement(AchievementType type, int num, bool isSet = false)
    {
        // Read before GetCount so the cache dictionary exists when GetCount uses it.
        List<AchievementData> list = AchievementList;
        int count = GetCount(type) + num;
        m_Counts[type] = count;
        foreach (AchievementData data in list)
        {
            // Example: a saved count of 8 plus num 3 gives 11, so a locked record with _Index 10
            // unlocks and forces the counter to be saved.
            if (data.Type == type && data._State == 0 && count >= data._Index)
            {
                data.UpdateAchieveState(1);
                data.SetData();
                isSet = true;
                Global.GUIMgr.ShowAchievementTip(string.Format("达成成就：{0}", data._AchieveName));
            }
        }
        if (isSet)
        {
            PlayerPrefs.SetInt(string.Format("AchievementCount{0}", (int)type), count);
        }
    }

    /// <summary>
    /// 存下所有累计次数
    /// </summary>
    public void SaveAll()
    {
        if (m_Counts == null)
        {
            return;
        }
        foreach (KeyValuePair<AchievementType, int> pair in m_Counts)
        {
            PlayerPrefs.SetInt(string.Format("AchievementCount{0}", (int)pair.Key), pair.Value);
        }
    }

    /// <summary>
    /// 是否有可领取的成就
    /// </summary>
    public bool CheckNewAchieveGet()
    {
        return AchievementList.Exists(data => data._State == 1);
    }

    /// <summary>
    /// 更新成就状态，state 为2时领取奖励
    /// </summary>
    public void UpdateAchievementState(AchievementType type, ushort index, int state)
    {
        AchievementData data = AchievementList.Find(d => d.Type == type && d._Index == index);
        // A claim (state 2) is ignored unless the record is currently in state 1, so this method
        // cannot claim the same record twice.
        if (data == null || (state == 2 && data._State != 1))
        {
            return;
        }
        data.UpdateAchieveState(state);
        data.SetData();
        Global.GUIMgr.UpdateAchievementItem(data._ID);
        Global.GUIMgr.UpdateAllTopShow();
    }
}
