/*
 * Holds one pet's ownership, level and growth progress, persisted in PlayerPrefs, and derives its
 * attack and gold bonus from its ID and level. Feeding spends one _AppleNum from the shared user
 * data, raises growth, and levels the pet up when growth reaches NeedGrowupValue. Buying the pet
 * or being granted it goes through UpdatePetOwnstate, which also makes it the pet in use.
 */
using UnityEngine;
/// <summary>
/// 宠物数据类
/// </summary>
public class SPetData
{
    //Attr
    public int _ID;
    public int _IsOwn;
    public int _Level;
    public int _GrowupValue;
    public int _CurAtk;
    public int _CurGoldAddition;

    public SPetData(int id)
    {
        _ID = id; 
    }

    public void GetData()
    {
        // A pet that was never saved loads at level 1 with zero growth and _IsOwn 0.
        _Level = PlayerPrefs.GetInt(string.Format("Pet{0}.Level", _ID), 1);
        _GrowupValue = PlayerPrefs.GetInt(string.Format("Pet{0}.Growup", _ID));
        _IsOwn = PlayerPrefs.GetInt(string.Format("Pet{0}.IsOwn", _ID));
        UpdateData();
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt(string.Format("Pet{0}.Level", _ID), _Level);
        PlayerPrefs.SetInt(string.Format("Pet{0}.Growup", _ID), _GrowupValue);
        PlayerPrefs.SetInt(string.Format("Pet{0}.IsOwn", _ID), _IsOwn);
    }

    public void Feed()
    {
        if (Global.DataMgr.UserData._AppleNum <= 0)
        {
            Debug.Log("苹果不足");
            return;
        }
        Global.AudioMgr.PlayEOM("eom_effect_feed", true, false);

        _GrowupValue++;

        // Growth resets to 0 on level-up instead of keeping any excess.
        if (_GrowupValue >= NeedGrowupValue(_Level))
        {
            _GrowupValue = 0;
            _Level++;

            RPetData petData = Global.DataMgr.GetPetDataByID((ushort)_ID);

            Umeng.GA.Buy(petData._Name + _Level, 1, 0);
            TDGAItem.OnPurchase(petData._Name + _Level, 1, 0);

            if (_Level >= ConstPreference.MAX_PET_LEVEL)
            {
                Debug.Log("达到最大等级");
                Global.AchieveMgr.AddAchievement(AchievementType.MaxLvPetNum, 1, true);
            }
            UpdateData();
            Global.GUIMgr.AddEffect2UITop(3123, new Point(0, 120));
        }

        //data
        Umeng.GA.Use("龙果", 1, 0.0d);
        TDGAItem.OnUse("龙果", 1);

        Global.AchieveMgr.AddAchievement(AchievementType.PetFeedTimes, 1, true);
        // The apple is deducted after the level check, so feeding the last apple can still trigger
        // a level-up.
        Global.DataMgr.UserData._AppleNum--;

        Global.GUIMgr.UpdatePetForm(false);
    }

    public void GetPet()
    {
        // Only a pet marked -1 is granted here; every other state is left alone.
        if (_IsOwn == -1)
        {
            UpdatePetOwnstate(1);
        }
    }

    public void UpdatePetOwnstate(int state) 
    {
        // Pet 1 is always stored as owned, but the in-use pet and the achievement below still
        // follow the state passed in.
        if (_ID == 1)
        {
            _IsOwn = 1;
        }
        else
        {
            _IsOwn = state;
        }
        if (state == 1)
        {
            Global.DataMgr.UserData._InUsePetID = _ID;
            Global.AchieveMgr.AddAchievement(AchievementType.GetPetNum, 1, true);
        }
        Global.GUIMgr.UpdatePetForm(true);
    }

    public void BuyPet()
    {
        RPetData petData = Global.DataMgr.GetPetDataByID((ushort)_ID);
        // Ownership changes only when DealMoney returns true for the table's money type and cost.
        if (Global.DataMgr.UserData.DealMoney(petData._MoneyType, petData._Cost))
        {
            UpdatePetOwnstate(1);

            Umeng.GA.Buy(petData._Name, 1, 0);
            TDGAItem.OnPurchase(petData._Name, 1, 0);
        }
        else
        {
            Debug.Log("金钱不足");
        }
    }

    public int NeedGrowupValue(int level = 1)
    {
        if (level == ConstPreference.MAX_PET_LEVEL)
        {
            return 0;
        }
        // Pet 2 at level 3 needs ceil(1 + 1.5) = 3 feedings; at exactly MAX_PET_LEVEL the need is
        // 0.
        return Mathf.CeilToInt(_ID * 0.5f + level * 0.5f);
    }

    public void UpdateData()
    {
        if (_ID > 0)
        {
            // For pet 2 at level 5, attack is 2*40 + 5*2 = 90 and the gold bonus is 2*8 + 5*3 =
            // 31.
            _CurAtk = (int)(_ID * 40f + _Level * 2f);

            _CurGoldAddition = (int)(_ID * 8f + 
                _Level * 3f);
        }
    }
}
