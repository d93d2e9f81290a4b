/*
 * Holds one achievement's table fields and its progress state. The state is loaded from and saved
 * to PlayerPrefs under a key built from _ID. A state of 2 marks the achievement as claimed, and
 * moving into that state through UpdateAchieveState pays the reward into the shared user data and
 * reports it to analytics.
 */
using UnityEngine;
using System;

/// <summary>
/// 成就数据
/// </summary>
public class AchievementData
{
    //Attr
    public ushort _ID;
    public ushort _Type;
    public ushort _Index;
    public string _AchieveName;
    public ushort _RewardType;
    public int _RewardNum;
    public string _Details;
    public int _State;

    public AchievementType Type
    {
        get
        {
            return (AchievementType)_Type;
        }
    }

    /// <summary>
    /// 当最终成就获得时会忽略该成就
    /// </summary>
    /// <returns></returns>
    public bool IsAlreadyGet()
    {
        if (_State == 2)
        {
            return true;
        }
        return false;
    }

    public void UpdateAchieveState(int state)
    {
        _State = state;
        // Each call with state 2 pays out, whatever _State held before.
        if (state == 2)
        {
            GetReward();
        }
    }

    private void GetReward()
    {
        // _RewardType picks the currency: 0 is gold, 1 is diamonds, 3 is _AppleNum and 4 is
        // RealBoomNum; any other value, including 2, pays nothing.
        if (_RewardType == 0)
        {
            Global.DataMgr.UserData.Gold += _RewardNum;
            Umeng.GA.Bonus(_RewardNum, Umeng.GA.BonusSource.Source3);
            TDGAVirtualCurrency.OnReward(_RewardNum, ConstString.REWARD_REASONS[1]);
        }
        else if (_RewardType == 1)
        {
            Global.DataMgr.UserData.Diamond += _RewardNum;
            Umeng.GA.Bonus("钻石", _RewardNum, 0, Umeng.GA.BonusSource.Source3);
        }
        else if (_RewardType == 3)
        {
            Global.DataMgr.UserData._AppleNum += _RewardNum;
            Umeng.GA.Bonus("龙果", _RewardNum, 0, Umeng.GA.BonusSource.Source3);
        }
        else if (_RewardType == 4)
        {
            Global.DataMgr.UserData.RealBoomNum += _RewardNum;
            Umeng.GA.Bonus("召唤神龙", _RewardNum, 0, Umeng.GA.BonusSource.Source3);
        }
    }

    public void GetData()
    {
        // The key is, for example, "Achievement12.State" for _ID 12, and a key that was never
        // saved reads as 0.
        _State = PlayerPrefs.GetInt(string.Format("Achievement{0}.State", _ID));
    }
    public void SetData()
    {
        PlayerPrefs.SetInt(string.Format("Achievement{0}.State", _ID), _State);
    }
}
