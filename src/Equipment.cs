/*
 * Models one upgradable equipment slot of a hero, identified by hero ID and slot number, whose
 * stat bonuses come from level-up table rows looked up by hero, slot and level. GetData,
 * GetFromData and LvUp change _Level and then call UpdateData to refresh the bonuses and the
 * upgrade cost. SaveData writes only the level back to PlayerPrefs. LvUp also reports upgrade and
 * max-level achievements, and Introduction turns the current bonuses into display text.
 */
using UnityEngine;
using System;
/// <summary>
/// 装备类
/// </summary>
public class Equipment
{
    //Attr
    public int _ID;
    public string _Name;
    public int _Level;
    public int _CurMoneyType;
    public int _CurCost;
    // Addition
    public int _CurAtkAddition;
    public int _CurSpeedAddition;
    public int _CurMagicAddition;
    public int _CurHpAddition;
    private string _Introduction;

    public ushort _BelongHeroID = 1;
    /// <summary>
    /// 1攻击；2攻速；3血量
    /// </summary>
    public int _EquidId = 1;

    public Equipment() { }

    /// <summary>
    /// 1攻击；2攻速；3血量
    /// </summary>
    /// <param name="heroId"></param>
    /// <param name="equipId">1攻击；2攻速；3血量</param>
    public Equipment(ushort heroId, int equipId = 1)
    {
        _BelongHeroID = heroId;
        _EquidId = equipId;
        // The combined ID for hero 2 slot 3 is 23; the name table is indexed from zero, so heroId
        // and equipId must both be at least 1.
        _ID = heroId * 10 + equipId;
        _Name = ConstString.EQUIP_NAME_LIST[heroId - 1, equipId - 1];
    }

    public string Introduction
    {
        get
        {
            _Introduction = string.Empty;
            //Initial.
            if (_Level == 0)
            {
                if (1 == _EquidId)
                {
                    _Introduction = "攻击 +0";
                }
                if (2 == _EquidId)
                {
                    _Introduction = "攻速 +0";
                }
                if (3 == _EquidId)
                {
                    _Introduction = "血量 +0";
                }

                if (4 == _EquidId)
                {
                    _Introduction = "攻击 +0,攻速 +0";
                }
                if (5 == _EquidId)
                {
                    _Introduction = "攻击 +0,血量 +0";
                }
            }
            // Only positive bonuses are appended, each followed by a comma, and the trailing comma
            // is cut below, so attack 10 and HP 50 give "攻击 +10,血量 +50".
            if (_CurAtkAddition > 0) { _Introduction += string.Format("攻击 +{0},", _CurAtkAddition); }
            if (_CurSpeedAddition > 0) { _Introduction += string.Format("攻速 +{0},", _CurSpeedAddition);  }
            if (_CurHpAddition > 0) { _Introduction += string.Format("血量 +{0},", _CurHpAddition); }
            if (_Introduction.EndsWith(",")) _Introduction = _Introduction.Substring(0, _Introduction.Length - 1);
            return _Introduction;
        }
    }

    public void LvUp()
    {
        _Level++;
        // 最高级装备数成就
        if (_Level >= ConstPreference.Max_Equip_Lv)
        {
            // Every upgrade that lands at or past ConstPreference.Max_Equip_Lv counts toward the
            // max-level achievement, and a hero whose CheckHeroEquipLvMaxNum reaches 5 also adds
            // to the all-max count.
            Global.AchieveMgr.AddAchievement(AchievementType.MaxLvEquipNum, 1, true);

            if (Global.DataMgr.UserData.CheckHeroEquipLvMaxNum(_BelongHeroID) >= 5)
            {
                Global.AchieveMgr.AddAchievement(AchievementType.AllEquipMaxLvHeroNum, 1, true);
            }
        }

        UpdateData();
        Global.AchieveMgr.AddAchievement(AchievementType.EquipLvUpTimes, 1, true);
        // Reading Introduction rebuilds the cached text from the bonuses that UpdateData just
        // refreshed.
        _Introduction = Introduction;
    }

    public void GetData()
    {
        // The key is, for example, "Equipment2-3.Level", and a missing key gives level 0.
        _Level= PlayerPrefs.GetInt(string.Format("Equipment{0}-{1}.Level", _BelongHeroID, _EquidId), 0);
        UpdateData();
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt(string.Format("Equipment{0}-{1}.Level", _BelongHeroID, _EquidId), _Level);
    }

    private void UpdateData()
    {
        if (_Level > -1)
        {
            RLvUpData lvUpData = Global.DataMgr.GetEquipLvUpData(_BelongHeroID, _EquidId, _Level);
            // A zero field in the row keeps the previous value instead of resetting it, so bonuses
            // carry over from a lower level; the money type is always taken from the row.
            _CurAtkAddition = lvUpData._AdditionAtk == 0 ? _CurAtkAddition : lvUpData._AdditionAtk;
            _CurSpeedAddition = lvUpData._AdditionSpeed == 0 ? _CurSpeedAddition : lvUpData._AdditionSpeed;
            _CurMagicAddition = lvUpData._AdditionMagic == 0 ? _CurMagicAddition : lvUpData._AdditionMagic;
            _CurHpAddition = lvUpData._AdditionHP == 0 ? _CurHpAddition : lvUpData._AdditionHP;
            _CurMoneyType = lvUpData._MoneyType;
            _CurCost = lvUpData._Cost == 0 ? _CurCost : lvUpData._Cost;
        }
    }

    public void GetFromData(GameServer.Pack.RspEquipmentPack data)
    {
        _Level = data._Level;
        UpdateData();
    }
}
