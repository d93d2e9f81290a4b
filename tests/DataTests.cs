using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void WhatThePlayerBuysAndLevelsUpIsStillThereAfterTheGameStartsAgain()
    {
        ToMainMenu();
        // ToMainMenu leaves 200 gold; the purchases below are paid from the 2000 gold and 100
        // diamonds set next.
        Assert.Equal(200, User.Gold);
        User.Gold = 2000;
        User.Diamond = 100;

        Click("btn_start_normal");
        Click("btn_lvUp");                  // 英雄1升级 500
        Click("btn_strenghEquip");
        Click("btn_strengh0");              // 装备1强化 200
        Click("btn_pet", "btn_pet4", "btn_buy");                                // 宠物5 钻石100
        Click("btn_back", "btn_next", "btn_Scene01", "btn_open", "btn_buy1");   // 金币磁铁 500
        // 2000 gold less 500 for the hero level, 200 for the equipment and 500 for the magnet
        // leaves 800; the pet takes all 100 diamonds.
        Assert.Equal(800, User.Gold);

        // A second boot reads the save back, so every value below must have been written out, not
        // just held in memory.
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
    public void NotEnoughDiamondsOpenTheDiamondGiftAndBuyNothing()
    {
        ToMainMenu();
        User.Diamond = 99;
        Click("btn_start_normal", "btn_pet", "btn_pet4", "btn_buy");    // 宠物5 钻石100
        Assert.True(IsOpen("Tips_PayForm"));
        Assert.Equal(ConstString.TXT_PACKAGE_TITLE_NAMES[4], Form<Tips_PayForm>("Tips_PayForm").Label_Title.text);
        Assert.Equal(99, User.Diamond);
        Assert.Equal(0, User.GetPetDataByID(5)._IsOwn);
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
        // Each fight adds 50 gold, so four fights on a fresh save come to 200.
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
        // On a fresh save only the first normal level is open (1); the others are 0.
        Assert.Equal(new[] { 1, 0, 0 }, normal.ConvertAll(l => l._State));
        Assert.True(hard.TrueForAll(l => l._State < 1));

        Finish(0, 1001, true, 1000, 0);
        // No hurts gives 3 stars; further down 2 hurts give 2 and 3 hurts give 1.
        Assert.Equal(3, User.CurLevelAssess);
        Assert.True(User.IsNewRecord);
        Assert.Equal(50, User.Gold);
        Assert.Equal(3, User._AppleNum);
        Assert.Equal(1002, User.CurSceneLevelID);
        Assert.Equal(1002, User.CurNormalMaxSceneLevelID);
        // The first normal win also opens the first hard level.
        Assert.Equal(2001, User.CurHardMaxSceneLevelID);

        // 地狱第2关需要普通第2关和地狱第1关都通过, 先后不限
        Finish(1, 2001, true, 500, 2);
        Assert.Equal(2, User.CurLevelAssess);
        Assert.Equal(2001, User.CurHardMaxSceneLevelID);
        Finish(0, 1002, true, 800, 3);
        Assert.Equal(1, User.CurLevelAssess);
        Assert.Equal(1003, User.CurNormalMaxSceneLevelID);
        Assert.Equal(2002, User.CurHardMaxSceneLevelID);

        // A loss gives 0 stars, and 300 does not beat the stored 1000, so there is no record.
        Finish(0, 1001, false, 300, 0);
        Assert.Equal(0, User.CurLevelAssess);
        Assert.False(User.IsNewRecord);
        Assert.Equal(200, User.Gold);
        Assert.Equal(6, User._AppleNum);

        Boot();
        normal = User.GetSceneLevelByMode(0);
        // Passed levels read 2, the next open one 1, locked ones 0.
        Assert.Equal(new[] { 2, 2, 1 }, normal.ConvertAll(l => l._State));
        Assert.Equal(1000, normal[0]._MaxScore);
        Assert.Equal(3, normal[0]._MaxLevelAssess);
        Assert.Equal(new[] { 2, 1, 0 }, User.GetSceneLevelByMode(1).ConvertAll(l => l._State));
    }
}
