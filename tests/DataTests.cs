using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void ShippedTablesLoadAndWhatTheJobsLookUpResolves()
    {
        Boot();
        DataManager data = Global.DataMgr;
        ICollection[] tables = { data.ScenePointList, data.BulletEmitterList, data.BulletDataList, data.ItemDataList,
            data.RewardDataList, data.HeroDataList, data.DropDataList, data.MonsterDataList, data.MonsterEmitterList,
            data.HeroLvUpDataList, data.PlotDataList, data.MonsterMovePathList, data.EmitterGroupList, data.PetDataList,
            data.SceneDataList, data.AchievementList };
        string[] names = { "ScenePoint", "BulletEmitter", "Bullet", "Item", "Reward", "Hero", "Drop", "Monster",
            "MonsterEmitter", "LevelUp", "Plot", "MonsterMovePath", "EmitterGroup", "Pet", "Scene", "Achievement" };
        for (int i = 0; i < tables.Length; i++)
        {
            Assert.True(tables[i].Count > 0, names[i] + " has no rows");
        }

        // 每关(普通和地狱)的刷怪点 -> 怪物发射器 -> 怪物 -> 子弹/路径/掉落, 最后一波是首领
        for (int i = 0; i < data.SceneDataList.Count; i++)
        {
            Assert.NotNull(data.GetSceneDataByIndex(i));
            Assert.NotEmpty(data.GetPlotGroupBySceneId((ushort)(1001 + i)));
            foreach (int round in new[] { 1001 + i, 2001 + i })
            {
                ArrayList points = data.GetScenePointGroup((ushort)round);
                Assert.NotEmpty(points);
                bool bossLast = false;
                foreach (RScenePointData point in points)
                {
                    ArrayList emitters = data.GetMonsterEmitterGroup(point._MEID);
                    Assert.NotEmpty(emitters);
                    foreach (RMonsterEmitterData emitter in emitters)
                    {
                        RMonsterData monster = data.GetMonsterDataById(emitter._MonsterID);
                        AssertMonsterResolves(data, monster);
                        bossLast = monster._ID > 9000;
                    }
                }
                Assert.True(bossLast, "level " + round + " ends without a boss");
            }
        }

        // 每个英雄每一级的升级数据和子弹, 每件装备每一级的强化数据
        for (ushort hero = 1; hero <= ConstPreference.MAX_HERO_NUM; hero++)
        {
            Assert.NotNull(data.GetHeroDataByID(hero));
            for (int level = 0; level <= ConstPreference.MAX_HERO_POWERLV; level++)
            {
                AssertBulletGroup(data, data.GetHeroLvUpData(hero, level)._BEGroupID);
            }
            for (int equip = 1; equip <= 5; equip++)
            {
                for (int level = 0; level <= ConstPreference.Max_Equip_Lv; level++)
                {
                    Assert.NotNull(data.GetEquipLvUpData(hero, equip, level));
                }
            }
        }
        for (ushort pet = 1; pet <= ConstPreference.MAX_PET_NUM; pet++)
        {
            Assert.NotNull(data.GetPetDataByID(pet));
        }

        // 7天每日奖励, 6种翻牌奖励, 道具界面的道具, 每种成就
        Assert.Equal(7, data.GetRewardDataByType(1).Count);
        for (ushort type = 11; type <= 16; type++)
        {
            Assert.NotEmpty(data.GetRewardDataByType(type));
        }
        foreach (RRewardData reward in data.RewardDataList)
        {
            Assert.True(reward._ItemID == 0 || data.GetItemDataById(reward._ItemID) != null);
        }
        Assert.NotEmpty(data.GetItemDataByBelongType(1));
        foreach (AchievementType type in System.Enum.GetValues(typeof(AchievementType)))
        {
            Assert.Contains(data.AchievementList, a => a.Type == type);
        }
    }

    static void AssertMonsterResolves(DataManager data, RMonsterData monster)
    {
        Assert.NotNull(monster);
        foreach (ushort group in monster._GroupIDs)
        {
            if (group > 0)
            {
                AssertBulletGroup(data, data.GetEmitterGroupByID(group)._BEGroupID);
            }
        }
        foreach (ushort path in monster._MovePathIDs)
        {
            Assert.True(path == 0 || data.GetMovePathDataByID(path) != null);
        }
        foreach (RDropData drop in data.GetDropListByGroupID(monster._DropGroupID))
        {
            Assert.All(drop._itemsID, id => Assert.NotNull(data.GetItemDataById(id)));
        }
        Assert.NotEmpty(data.GetDropListByGroupID(monster._DropGroupID));
    }

    static void AssertBulletGroup(DataManager data, ushort group)
    {
        ArrayList emitters = data.GetEmitterGroup(group);
        Assert.NotEmpty(emitters);
        foreach (RBulletEmitterData emitter in emitters)
        {
            Assert.NotNull(data.GetBulletDataByID(emitter._BulletID));
        }
    }

    [Fact]
    public void WhatThePlayerBuysAndLevelsUpIsStillThereAfterTheGameStartsAgain()
    {
        ToMainMenu();
        Assert.Equal(200, User.Gold);
        User.Gold = 2000;
        User.Diamond = 100;

        Click("btn_start_normal");
        Click("btn_lvUp");                  // 英雄1升级 500
        Click("btn_strenghEquip");
        Click("btn_strengh0");              // 装备1强化 200
        Click("btn_pet", "btn_pet4", "btn_buy");                                // 宠物5 钻石100
        Click("btn_back", "btn_next", "btn_Scene01", "btn_open", "btn_buy1");   // 金币磁铁 500
        Assert.Equal(800, User.Gold);

        Boot();
        Assert.Equal(800, User.Gold);
        Assert.Equal(0, User.Diamond);
        Assert.Equal(1, User.GetHeroLevel(1));
        Assert.Equal(1, User.GetEquipListByHeroID(1)[0]._Level);
        Assert.Equal(1, User.GetPetDataByID(5)._IsOwn);
        Assert.Equal(5, User._InUsePetID);
        Assert.Equal(new List<ushort> { 2013 }, User._OwnItemIDList);
    }

    [Fact]
    public void NotEnoughMoneyOpensItsGiftAndPaysNothing()
    {
        Boot();
        // 金钱类型 -> 钱不足时打开的礼包
        int[,] cases = { { 0, 4 }, { 1, 5 }, { 3, 6 }, { 4, 7 } };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            int type = cases[i, 0];
            Assert.False(User.DealMoney(type, 10));
            Assert.True(IsOpen("Tips_PayForm"));
            Assert.Equal(ConstString.TXT_PACKAGE_TITLE_NAMES[cases[i, 1] - 1], Form<Tips_PayForm>("Tips_PayForm").Label_Title.text);
            Global.GUIMgr.ClosePayForm();
            Assert.False(IsOpen("Tips_PayForm"));

            User.Gold = User.Diamond = User._AppleNum = User.RealBoomNum = 15;
            Assert.True(User.DealMoney(type, 10));
            Assert.Equal(5, new[] { User.Gold, User.Diamond, 0, User._AppleNum, User.RealBoomNum }[type]);
            Assert.Equal(50, User.Gold + User.Diamond + User._AppleNum + User.RealBoomNum);
            User.Gold = User.Diamond = User._AppleNum = User.RealBoomNum = 0;
        }
        Assert.False(IsOpen("Tips_PayForm"));
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// 结算: 一场战斗(开局清零)后按模式、胜负、受伤次数结算
    /// </summary>
    static void Finish(int mode, int levelId, bool isWin, int score, int hurtTimes)
    {
        Global.CharacterMgr.CurMode = mode;
        if (mode == 0)
        {
            User.CurSceneLevelID = levelId;
        }
        else
        {
            User.CurHardSceneLevelID = levelId;
        }
        User.UseOwnItem();
        User.CurScore = score;
        User.CurFightGold = 50;
        User.HeroHurtTimes = hurtTimes;
        User.UpdateFightResultData(0, isWin);
    }

    [Fact]
    public void FightResultGivesStarsRecordsAndUnlocksTheNextLevels()
    {
        Boot();
        List<SceneLevel> normal = User.GetSceneLevelByMode(0);
        List<SceneLevel> hard = User.GetSceneLevelByMode(1);
        Assert.Equal(new[] { 1, 0, 0 }, normal.ConvertAll(l => l._State));
        Assert.True(hard.TrueForAll(l => l._State < 1));

        Finish(0, 1001, true, 1000, 0);
        Assert.Equal(3, User.CurLevelAssess);
        Assert.True(User.IsNewRecord);
        Assert.Equal(50, User.Gold);
        Assert.Equal(3, User._AppleNum);
        Assert.Equal(1002, User.CurSceneLevelID);
        Assert.Equal(1002, User.CurNormalMaxSceneLevelID);
        Assert.Equal(2001, User.CurHardMaxSceneLevelID);

        // 地狱第2关需要普通第2关和地狱第1关都通过, 先后不限
        Finish(1, 2001, true, 500, 2);
        Assert.Equal(2, User.CurLevelAssess);
        Assert.Equal(2001, User.CurHardMaxSceneLevelID);
        Finish(0, 1002, true, 800, 3);
        Assert.Equal(1, User.CurLevelAssess);
        Assert.Equal(1003, User.CurNormalMaxSceneLevelID);
        Assert.Equal(2002, User.CurHardMaxSceneLevelID);

        Finish(0, 1001, false, 300, 0);
        Assert.Equal(0, User.CurLevelAssess);
        Assert.False(User.IsNewRecord);
        Assert.Equal(200, User.Gold);
        Assert.Equal(6, User._AppleNum);

        Boot();
        normal = User.GetSceneLevelByMode(0);
        Assert.Equal(new[] { 2, 2, 1 }, normal.ConvertAll(l => l._State));
        Assert.Equal(1000, normal[0]._MaxScore);
        Assert.Equal(3, normal[0]._MaxLevelAssess);
        Assert.Equal(new[] { 2, 1, 0 }, User.GetSceneLevelByMode(1).ConvertAll(l => l._State));
    }
}
