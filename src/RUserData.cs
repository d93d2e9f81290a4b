/*
 * Holds the player's currencies, heroes, pets, equipment, items, level progress and daily reward
 * state, loads them from PlayerPrefs in the constructor and writes them back through SaveData,
 * which each currency setter calls after every change. Spending goes through DealMoney, which
 * checks funds with IsEnougyMoney and opens a matching pay form when short. A fight begins with
 * UseOwnItem, which resets fight counters and spends owned items. It ends with
 * UpdateFightResultData, which scales score and gold, grades and saves the level, unlocks the next
 * levels and adds the gold. Ranking and notice requests answer one frame later through a
 * coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 玩家数据(PlayerPrefs保存)
/// </summary>
public class RUserData
{
    /// <summary>
    /// 炸弹道具ID
    /// </summary>
    private const ushort BOOM_ITEM_ID = 2001;
    /// <summary>
    /// Each hero has equipment ids 1 to this value, built on first request in GetEquipListByHeroID.
    /// </summary>
    private const int EQUIP_NUM = 5;
    /// <summary>
    /// 钱不足时打开的礼包, 按金钱类型: 0金币(魂石) 1钻石 2人民币 3龙果 4炸弹
    /// </summary>
    private static readonly int[] PAY_FORM_STATES = { 4, 5, 0, 6, 7 };

    //Attr
    public ushort _InUseHeroID;
    public List<SPetData> _PetList = new List<SPetData>();
    public List<ushort> _OwnItemIDList = new List<ushort>();

    private int m_Gold;
    private int m_Diamond;
    private int m_AppleNum;
    private int m_BoomNum;
    private int m_InUsePetID;
    private int m_CurScore;
    private int m_CurFightGold;
    private int m_MaxScore;
    private int m_RewardDay;
    private int m_RewardIndex;
    private int m_DailyIndex;
    private int m_NewbieGuideID;
    private bool m_IsGetNewGuyReward;
    /// <summary>
    /// 英雄等级, -1未拥有
    /// </summary>
    private int[] m_HeroLevels = new int[ConstPreference.MAX_HERO_NUM + 1];
    /// <summary>
    /// One list per mode, 0 normal and 1 hard, with one SceneLevel per scene data entry. Hero
    /// levels above are indexed directly by hero id from 1, and slot 0 is never loaded.
    /// </summary>
    private List<SceneLevel>[] m_SceneLevelLists = new List<SceneLevel>[2];
    /// <summary>
    /// Per-hero equipment lists, created on first request and then reused.
    /// </summary>
    private Dictionary<ushort, List<Equipment>> m_EquipDict = new Dictionary<ushort, List<Equipment>>();

    public RUserData()
    {
        m_Gold = PlayerPrefs.GetInt("User.Gold");
        m_Diamond = PlayerPrefs.GetInt("User.Diamond");
        m_AppleNum = PlayerPrefs.GetInt("User.AppleNum");
        m_BoomNum = PlayerPrefs.GetInt("User.BoomNum");
        // Missing keys give a new player hero 1 in use, no pet (-1), no reward day (-1), and
        // current levels 1001 and 2001.
        _InUseHeroID = (ushort)PlayerPrefs.GetInt("User.InUseHeroID", 1);
        m_InUsePetID = PlayerPrefs.GetInt("User.InUsePetID", -1);
        m_MaxScore = PlayerPrefs.GetInt("User.MaxScore");
        m_RewardDay = PlayerPrefs.GetInt("User.RewardDay", -1);
        m_RewardIndex = PlayerPrefs.GetInt("User.RewardIndex");
        CurSceneLevelID = PlayerPrefs.GetInt("User.CurSceneLevelID", 1001);
        CurHardSceneLevelID = PlayerPrefs.GetInt("User.CurHardSceneLevelID", 2001);
        m_NewbieGuideID = PlayerPrefs.GetInt("User.NewbieGuideID");
        // Stored as 1 or 0, since PlayerPrefs has no bool.
        m_IsGetNewGuyReward = PlayerPrefs.GetInt("User.NewGuyReward") == 1;
        // Owned item ids are one comma-separated string; "5,7" loads 5 and 7, and empty pieces are
        // skipped.
        foreach (string id in PlayerPrefs.GetString("User.OwnItems", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            _OwnItemIDList.Add(ushort.Parse(id));
        }
        //英雄1默认拥有
        for (int id = 1; id < m_HeroLevels.Length; id++)
        {
            // A missing key gives level 0 (owned) for hero 1 and -1 (not owned) for every other
            // hero.
            m_HeroLevels[id] = PlayerPrefs.GetInt(string.Format("Hero{0}.Level", id), id == 1 ? 0 : -1);
        }
        //宠物1默认拥有
        foreach (RPetData petData in Global.DataMgr.PetDataList)
        {
            SPetData pet = new SPetData(petData._ID);
            pet.GetData();
            if (pet._ID == 1)
            {
                // Pet 1 is set owned after GetData, whatever was saved.
                pet._IsOwn = 1;
            }
            _PetList.Add(pet);
        }
        for (int mode = 0; mode < 2; mode++)
        {
            m_SceneLevelLists[mode] = new List<SceneLevel>();
            for (int i = 0; i < Global.DataMgr.SceneDataList.Count; i++)
            {
                SceneLevel level = new SceneLevel(i, mode);
                level.GetData();
                //SceneLevel不保存最高分
                level._MaxScore = PlayerPrefs.GetInt(string.Format("SceneLv{0}{1}.MaxScore", mode, i));
                m_SceneLevelLists[mode].Add(level);
            }
        }
    }

    #region 金钱
    public int Gold
    {
        get { return m_Gold; }
        set { m_Gold = value; SaveData(); }
    }

    public int Diamond
    {
        get { return m_Diamond; }
        set { m_Diamond = value; SaveData(); }
    }

    /// <summary>
    /// 龙果数
    /// </summary>
    public int _AppleNum
    {
        get { return m_AppleNum; }
        set { m_AppleNum = value; SaveData(); }
    }

    /// <summary>
    /// 拥有的炸弹数
    /// </summary>
    public int RealBoomNum
    {
        get { return m_BoomNum; }
        set { m_BoomNum = value; SaveData(); }
    }

    /// <summary>
    /// 战斗中可用的炸弹数
    /// </summary>
    public int BoomNum
    {
        get { return m_BoomNum; }
    }

    /// <summary>
    /// Money type 2 has no balance here and reads as 0.
    /// </summary>
    private int GetMoney(int moneyType)
    {
        switch (moneyType)
        {
            case 0: return Gold;
            case 1: return Diamond;
            case 3: return _AppleNum;
            case 4: return RealBoomNum;
        }
        return 0;
    }

    /// <summary>
    /// 钱是否足够, 不足时打开对应礼包
    /// </summary>
    public bool IsEnougyMoney(int moneyType, int cost)
    {
        // With enough funds nothing is shown; a shortfall opens the pay form listed for that type,
        // if any.
        if (GetMoney(moneyType) >= cost)
        {
            return true;
        }
        if (moneyType < PAY_FORM_STATES.Length && PAY_FORM_STATES[moneyType] > 0)
        {
            Global.GUIMgr.UpdatePayForm(PAY_FORM_STATES[moneyType]);
        }
        return false;
    }

    /// <summary>
    /// 扣钱, 钱不足返回false
    /// </summary>
    public bool DealMoney(int moneyType, int cost)
    {
        // Funds are checked first, so a failed purchase changes no balance; each subtraction goes
        // through a setter that saves.
        if (!IsEnougyMoney(moneyType, cost))
        {
            return false;
        }
        // Type 2 passes the check only for a cost of 0 or less, and then deducts nothing.
        switch (moneyType)
        {
            case 0: Gold -= cost; break;
            case 1: Diamond -= cost; break;
            case 3: _AppleNum -= cost; break;
            case 4: RealBoomNum -= cost; break;
        }
        Global.GUIMgr.UpdateAllTopShow();
        return true;
    }
    #endregion

    #region 英雄
    public ushort InUseHeroID
    {
        get { return _InUseHeroID; }
    }

    public bool IsHeroOwner(ushort heroId)
    {
        // Level 0 or more means owned; -1 means not owned.
        return m_HeroLevels[heroId] >= 0;
    }

    public int GetHeroLevel(ushort heroId)
    {
        // An unowned hero reads as level 0.
        return Mathf.Max(m_HeroLevels[heroId], 0);
    }

    public void AddOwnHero(ushort heroId, int level)
    {
        // Also used for buying: level 0 marks the hero owned, and the level is saved at once under
        // its own key, apart from SaveData.
        m_HeroLevels[heroId] = level;
        PlayerPrefs.SetInt(string.Format("Hero{0}.Level", heroId), level);
        Global.GUIMgr.UpdateBuyOrLvUpHero(heroId);
    }

    /// <summary>
    /// 英雄升级(付升级费用), 未拥有时打开购买
    /// </summary>
    public void HeroLvChange(ushort heroId)
    {
        if (!IsHeroOwner(heroId))
        {
            // An unowned hero opens the pay form numbered hero id plus 10, so hero 3 opens form
            // 13.
            Global.GUIMgr.UpdatePayForm(heroId + 10);
            return;
        }
        int level = GetHeroLevel(heroId);
        // The cost is read for the current level; the cap test comes before DealMoney, so a capped
        // hero is never charged.
        RLvUpData lvData = Global.DataMgr.GetHeroLvUpData(heroId, level);
        if (level + 1 < ConstPreference.MAX_HERO_POWERLV && DealMoney(lvData._MoneyType, lvData._Cost))
        {
            AddOwnHero(heroId, level + 1);
        }
    }

    public void AddHeroInUse(ushort heroId)
    {
        _InUseHeroID = heroId;
        SaveData();
    }
    #endregion

    #region 宠物
    /// <summary>
    /// 出战宠物, -1无
    /// </summary>
    public int _InUsePetID
    {
        get { return m_InUsePetID; }
        set { m_InUsePetID = value; SaveData(); }
    }

    public SPetData GetPetDataByID(ushort petId)
    {
        // Returns null when no pet has this id.
        return _PetList.Find(pet => pet._ID == petId);
    }

    /// <summary>
    /// 是否有可领取的新宠物
    /// </summary>
    public bool CheckNewPetGet()
    {
        return _PetList.Exists(pet => pet._IsOwn == -1);
    }
    #endregion

    #region 装备
    public List<Equipment> GetEquipListByHeroID(ushort heroId)
    {
        List<Equipment> list;
        // The first request builds and caches equipment 1 to EQUIP_NUM; later calls return the
        // same list, so changes made to it last.
        if (!m_EquipDict.TryGetValue(heroId, out list))
        {
            list = new List<Equipment>();
            for (int equipId = 1; equipId <= EQUIP_NUM; equipId++)
            {
                Equipment equip = new Equipment(heroId, equipId);
                equip.GetData();
                list.Add(equip);
            }
            m_EquipDict[heroId] = list;
        }
        return list;
    }

    public void OnStrenghEquip(ushort heroId, int equipId)
    {
        // Equipment ids start at 1, so id 1 is list slot 0.
        Equipment equip = GetEquipListByHeroID(heroId)[equipId - 1];
        // The level cap is tested before DealMoney, so a maxed item costs nothing; on success the
        // item is saved and both hero screens refresh.
        if (equip._Level < ConstPreference.Max_Equip_Lv && DealMoney(equip._CurMoneyType, equip._CurCost))
        {
            equip.LvUp();
            equip.SaveData();
            Global.GUIMgr.UpdateStrenghForm(heroId);
            Global.GUIMgr.UpdateBuyOrLvUpHero(heroId);
        }
    }

    /// <summary>
    /// 英雄所有装备加成之和
    /// </summary>
    public Equipment GetAllEquipAdditionalData(ushort heroId)
    {
        // A fresh Equipment only holds the sum: each of its four bonuses adds up that bonus across
        // all of the hero's equipment.
        Equipment sum = new Equipment();
        foreach (Equipment equip in GetEquipListByHeroID(heroId))
        {
            sum._CurAtkAddition += equip._CurAtkAddition;
            sum._CurSpeedAddition += equip._CurSpeedAddition;
            sum._CurMagicAddition += equip._CurMagicAddition;
            sum._CurHpAddition += equip._CurHpAddition;
        }
        return sum;
    }

    /// <summary>
    /// 英雄满级装备数
    /// </summary>
    public int CheckHeroEquipLvMaxNum(ushort heroId)
    {
        return GetEquipListByHeroID(heroId).FindAll(equip => equip._Level >= ConstPreference.Max_Equip_Lv).Count;
    }
    #endregion

    #region 道具
    /// <summary>
    /// 道具界面购买第index个道具(已拥有的不再购买)
    /// </summary>
    public void OnPurchaseItem(int index)
    {
        // The index counts from 1 over shop items of belong type 1, and each is paid in gold
        // (money type 0).
        RItemData item = (RItemData)Global.DataMgr.GetItemDataByBelongType(1)[index - 1];
        if (!_OwnItemIDList.Contains(item._ID) && DealMoney(0, item._GoldCost))
        {
            _OwnItemIDList.Add(item._ID);
            SaveData();
            Global.GUIMgr.UpdateItemFormStateShow();
        }
    }

    /// <summary>
    /// 战斗开始: 清零战斗数据, 使用拥有的道具(用完即无)
    /// </summary>
    public void UseOwnItem()
    {
        // Fight counters reset; the score bonus starts at 1 and the gold bonus at 1 plus the pet's
        // gold percent, so 20 gives 1.2.
        CurScore = 0;
        CurFightGold = 0;
        KilledNum = 0;
        HeroHurtTimes = 0;
        PowerLvlAddition = 0;
        ScoreAddition = 1f;
        // With no matching pet, the gold bonus stays at 1.
        SPetData pet = GetPetDataByID((ushort)_InUsePetID);
        GoldAddition = 1f + (pet == null ? 0 : pet._CurGoldAddition * 0.01f);

        // Items are copied and the list cleared before use, so each owned item works for this
        // fight only; the bomb item becomes one bomb in stock instead of an effect.
        List<ushort> items = new List<ushort>(_OwnItemIDList);
        _OwnItemIDList.Clear();
        foreach (ushort id in items)
        {
            if (id == BOOM_ITEM_ID)
            {
                RealBoomNum++;
            }
            else
            {
                Global.EffectMgr.AddItemEffectByID(id);
            }
        }
        // Saves the emptied item list and the new bomb count.
        SaveData();
        Global.GUIMgr.UpdateFightFormBoomNum(BoomNum);
    }

    /// <summary>
    /// 战斗中使用炸弹
    /// </summary>
    public void UseBoomItem()
    {
        // Each use takes one bomb from stock, saved by the setter, and plays the bomb item's
        // effect.
        RealBoomNum--;
        Global.EffectMgr.AddItemEffectByID(BOOM_ITEM_ID);
    }
    #endregion

    #region 战斗数据
    public int CurScore
    {
        get { return m_CurScore; }
        set
        {
            m_CurScore = value;
            // 挑战模式：分数超过最高纪录即为新纪录（结算界面打开时显示）
            if (Global.CharacterMgr.CurMode == 2 && value * ScoreAddition > m_MaxScore)
            {
                // The bonus-scaled score is compared: 1000 points at bonus 1.5 against a best of
                // 1400 sets the flag.
                IsNewRecord = true;
            }
            Global.GUIMgr.UpdateFightFormTopShow();
        }
    }

    public int CurFightGold
    {
        get { return m_CurFightGold; }
        set { m_CurFightGold = value; Global.GUIMgr.UpdateFightFormTopShow(); }
    }

    /// <summary>
    /// These fight values live only in memory; SaveData writes none of them.
    /// </summary>
    public float GoldAddition { get; set; }
    public float ScoreAddition { get; set; }
    public int KilledNum { get; set; }
    public int HeroHurtTimes { get; set; }
    public int PowerLvlAddition { get; set; }
    public int FinalScore { get; set; }
    public int FinalGold { get; set; }
    /// <summary>
    /// 关卡评价 0-3星
    /// </summary>
    public int CurLevelAssess { get; set; }
    public bool IsNewRecord { get; set; }

    /// <summary>
    /// 战斗结算. mode: 0关卡模式, 1挑战模式
    /// </summary>
    public void UpdateFightResultData(int mode, bool isWin)
    {
        // Totals are scaled and truncated: 333 gold at 1.5 gives 499.
        FinalScore = (int)(CurScore * ScoreAddition);
        FinalGold = (int)(CurFightGold * GoldAddition);
        CurLevelAssess = 0;
        // Mode 1 only raises the stored best score; it reaches PlayerPrefs through the Gold
        // setter's SaveData at the end.
        if (mode == 1)
        {
            IsNewRecord = FinalScore > m_MaxScore;
            m_MaxScore = Mathf.Max(m_MaxScore, FinalScore);
        }
        else
        {
            // Hard mode comes from the character manager, not from mode; the current id becomes a
            // list index, so 1003 gives 2 and 2001 gives 0.
            int hard = Global.CharacterMgr.CurMode == 1 ? 1 : 0;
            int index = hard == 0 ? CurSceneLevelID - 1001 : CurHardSceneLevelID - 2001;
            SceneLevel level = m_SceneLevelLists[hard][index];
            // Compared against the level's best before this score is stored on the level.
            IsNewRecord = FinalScore > level._MaxScore;
            level.CurScore = FinalScore;
            if (isWin)
            {
                // Stars are 3 for no hits, 2 for one or two hits and 1 for more; they are added
                // straight to the fruit count, saved later by the Gold setter, and the level keeps
                // its best star count.
                CurLevelAssess = HeroHurtTimes == 0 ? 3 : (HeroHurtTimes <= 2 ? 2 : 1);
                m_AppleNum += CurLevelAssess;
                level.LevelAssess = Mathf.Max(level.LevelAssess, CurLevelAssess);
                level._KilledNum = KilledNum;
                level.HeroHurtTimes = HeroHurtTimes;
                level.State = 2;
                OpenNextSceneLevel(hard, index);
            }
            level.SaveData();
            // Written separately, under the same key the constructor reads.
            PlayerPrefs.SetInt(string.Format("SceneLv{0}{1}.MaxScore", hard, index), level._MaxScore);
        }
        // Runs in both modes, win or lose; the setter's SaveData stores the other balances changed
        // above.
        Gold += FinalGold;
    }

    /// <summary>
    /// 通关后开启下一关. 地狱模式一关需要普通模式同关和地狱模式上一关都通过
    /// </summary>
    private void OpenNextSceneLevel(int hard, int index)
    {
        List<SceneLevel> normals = m_SceneLevelLists[0];
        List<SceneLevel> hards = m_SceneLevelLists[1];
        if (hard == 0)
        {
            // Beating normal level i opens level i+1 and advances the current id, unless i is the
            // last level.
            if (index + 1 < normals.Count)
            {
                if (normals[index + 1]._State < 1)
                {
                    normals[index + 1].State = 1;
                    normals[index + 1].SaveData();
                }
                CurSceneLevelID++;
            }
            // Hard level i is set to 1 when i is 0 and to -1 otherwise, and only while its state
            // is below 1, so an opened hard level is never reset.
            if (hards[index]._State < 1)
            {
                hards[index].State = index == 0 ? 1 : -1;
                hards[index].SaveData();
            }
        }
        else if (index + 1 < hards.Count)
        {
            // Beating hard level i marks the level before i+1 as done and opens i+1 if it is not
            // yet open; it is saved either way.
            SceneLevel next = hards[index + 1];
            next._IsBeforeLevelOpen = true;
            CurHardSceneLevelID++;
            if (next._State < 1)
            {
                next.State = 1;
            }
            next.SaveData();
        }
    }
    #endregion

    #region 关卡
    public int CurSceneLevelID { get; set; }
    public int CurHardSceneLevelID { get; set; }

    public int CurNormalMaxSceneLevelID
    {
        get { return GetMaxSceneLevelID(0); }
    }

    public int CurHardMaxSceneLevelID
    {
        get { return GetMaxSceneLevelID(1); }
    }

    /// <summary>
    /// 已开启的最大关卡ID
    /// </summary>
    private int GetMaxSceneLevelID(int mode)
    {
        // Starts at 1000 or 2000 when nothing is open, then takes the id of the last level, in
        // list order, whose state is 1 or more.
        int id = 1000 * (mode + 1);
        foreach (SceneLevel level in m_SceneLevelLists[mode])
        {
            if (level._State >= 1)
            {
                id = level._ID;
            }
        }
        return id;
    }

    public List<SceneLevel> GetSceneLevelByMode(int mode)
    {
        return m_SceneLevelLists[mode];
    }
    #endregion

    #region 每日奖励, 新手礼包, 新手引导
    /// <summary>
    /// Not saved, so it lasts only for this session.
    /// </summary>
    public bool IsGetTodayReward { get; set; }
    /// <summary>
    /// 新手礼包已购买
    /// </summary>
    public bool IsGetNewGuyReward
    {
        get { return m_IsGetNewGuyReward; }
        set { m_IsGetNewGuyReward = value; SaveData(); }
    }

    /// <summary>
    /// 新手引导步骤
    /// </summary>
    public int CurNewbieGuideID
    {
        get { return m_NewbieGuideID; }
        set { m_NewbieGuideID = value; SaveData(); }
    }

    private static int Today()
    {
        // Whole days since the DateTime epoch, so consecutive dates differ by 1.
        return (int)(DateTime.Now.Date.Ticks / TimeSpan.TicksPerDay);
    }

    /// <summary>
    /// 每天第一次打开每日奖励, 连续登录的第几天(0-6)
    /// </summary>
    public void OpenDailyForm()
    {
        int today = Today();
        // If today's reward was already claimed, the form is not opened.
        if (m_RewardDay == today)
        {
            return;
        }
        // A claim made yesterday moves the streak up, capped at 6 (index 4 gives 5, and 6 stays
        // 6); any gap resets it to 0.
        m_DailyIndex = m_RewardDay == today - 1 ? Mathf.Min(m_RewardIndex + 1, 6) : 0;
        Global.GUIMgr.UpdateDailyRewardForm(m_DailyIndex);
    }

    public void UpdateGetReward(bool isGet)
    {
        if (isGet)
        {
            // Only a claim stores the day and index; declining still saves and refreshes, and the
            // streak stays as it was.
            m_RewardDay = Today();
            m_RewardIndex = m_DailyIndex;
        }
        SaveData();
        Global.GUIMgr.UpdateAllTopShow();
    }

    public bool IsCanShowNewGuyReward()
    {
        return !m_IsGetNewGuyReward;
    }
    #endregion

    #region 服务器
    public void Send_GetRankingList()
    {
        // The local ranking uses the saved UserName, or Player if none is saved, together with the
        // best score.
        Main.Instance.StartCoroutine(Recv(() => Global.GUIMgr.UpdateRankingForm(
            GameServer.LocalServer.GetRankingList(PlayerPrefs.GetString("UserName", "Player"), m_MaxScore))));
    }

    public void Send_GetNoticeList()
    {
        Main.Instance.StartCoroutine(Recv(() => Global.GUIMgr.UpdateMailForm(GameServer.LocalServer.GetNoticeList())));
    }

    /// <summary>
    /// 下一帧收到服务器回复(打开界面时发送, 不能在界面创建中回调)
    /// </summary>
    private IEnumerator Recv(Action onRecv)
    {
        // Waits one frame, so the reply arrives after the calling form is built.
        yield return null;
        onRecv();
    }
    #endregion

    /// <summary>
    /// 保存数据
    /// </summary>
    public void SaveData()
    {
        // Writes back the values the constructor reads, except hero levels and scene level data,
        // which are saved where they change.
        PlayerPrefs.SetInt("User.Gold", m_Gold);
        PlayerPrefs.SetInt("User.Diamond", m_Diamond);
        PlayerPrefs.SetInt("User.AppleNum", m_AppleNum);
        PlayerPrefs.SetInt("User.BoomNum", m_BoomNum);
        PlayerPrefs.SetInt("User.InUseHeroID", _InUseHeroID);
        PlayerPrefs.SetInt("User.InUsePetID", m_InUsePetID);
        PlayerPrefs.SetInt("User.MaxScore", m_MaxScore);
        PlayerPrefs.SetInt("User.RewardDay", m_RewardDay);
        PlayerPrefs.SetInt("User.RewardIndex", m_RewardIndex);
        PlayerPrefs.SetInt("User.CurSceneLevelID", CurSceneLevelID);
        PlayerPrefs.SetInt("User.CurHardSceneLevelID", CurHardSceneLevelID);
        PlayerPrefs.SetInt("User.NewbieGuideID", m_NewbieGuideID);
        PlayerPrefs.SetInt("User.NewGuyReward", m_IsGetNewGuyReward ? 1 : 0);
        // Items are joined with commas, matching the split in the constructor.
        PlayerPrefs.SetString("User.OwnItems", string.Join(",", _OwnItemIDList));
        foreach (SPetData pet in _PetList)
        {
            pet.SaveData();
        }
    }
}
