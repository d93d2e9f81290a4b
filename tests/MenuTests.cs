// The menu jobs through the booted game's forms, then the rules they rest on.
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static string Tip
    {
        get { return Form<Tips_AchievementTip>("Tips_AchievementTip").Label_Center.text; }
    }

    static string PayTitle
    {
        get { return Form<Tips_PayForm>("Tips_PayForm").Label_Title.text; }
    }

    static void ToHeroForm()
    {
        ToMainMenu();
        Click("btn_start_normal");
        EngineHost.Run(1);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirFormsAndQuitAsksFirst()
    {
        ToMainMenu();
        Click("btn_start_challange");
        // Challenge mode stays locked until the third level is passed.
        Assert.Equal("通过第三关后开启", Tip);
        Assert.False(IsOpen("HeroSelectForm"));
        // Each triple names the button that opens a form, the form, and its close button. After
        // closing, the main form must be showing again.
        foreach (string[] pair in new[] { new[] { "btn_setting", "Tips_SettingForm", "btn_close" }, new[] { "btn_achievement", "AchievementForm", "btn_back" },
            new[] { "btn_shop", "Tips_ShopForm", "btn_back" }, new[] { "btn_rank", "Tips_RankForm", "btn_close" }, new[] { "btn_gift1", "Tips_PayForm", "btn_close" } })
        {
            Click(pair[0]);
            Assert.True(IsOpen(pair[1]), pair[1]);
            Click(pair[2]);
            Assert.False(IsOpen(pair[1]), pair[1]);
            Assert.True(IsOpen("MainForm"));
        }
        Click("btn_quit");
        Assert.Equal("是否确定退出游戏?", Form<Tips_ComfirmForm>("Tips_ComfirmForm").Label_Center.text);
        Click("Btn_Cancel");
        // Cancel does not request a quit; only confirm does.
        Assert.False(EngineHost.QuitRequested);
        Click("btn_quit");
        Click("Btn_Confirm");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void DailyRewardSettingsAndGuideStepAreReadBackAtNextStart()
    {
        // Ticks over TicksPerDay is the day count from year 1, so minus one stores yesterday and
        // makes today's reward due.
        PlayerPrefs.SetInt("User.RewardDay", (int)(System.DateTime.Now.Date.Ticks / System.TimeSpan.TicksPerDay) - 1);
        ToMainMenu();
        Assert.Equal("已领取", Form<Tips_DailyRewardForm>("Tips_DailyRewardForm").Labels_DayList[0].text);
        // The daily reward gives 5 diamonds.
        Assert.Equal(5, User.Diamond);
        Assert.False(IsOpen("Tips_DailyRewardForm"));
        AudioSource music = Main.Instance.GetComponents<AudioSource>()[0];
        Assert.True(music.isPlaying && music.loop && !music.mute);
        Click("btn_start_normal");
        EngineHost.Run(1);
        Click("btn_next", "btn_back", "btn_back", "btn_setting");
        EngineHost.Run(1);
        Click("checkbox_BGM", "btn_plot");
        Assert.True(music.mute);
        Assert.True(GameHost.Execute("slide slider_volume 0.3", System.Console.Out));
        Assert.Equal(0.3f, music.volume);
        // Execute returns true for a command it ran and false for quit.
        Assert.False(GameHost.Execute("quit", System.Console.Out));

        Boot();
        Click("btn_start");
        EngineHost.Run(1);
        Assert.False(IsOpen("Tips_DailyRewardForm"));
        // On the next start the same day, the reward form stays shut and no diamonds are added.
        Assert.Equal(5, User.Diamond);
        Assert.Equal(1, User.CurNewbieGuideID);
        Click("btn_setting");
        Assert.Equal(0, Global.DataMgr.SettingData.IsOpenBGM);
        Assert.Equal(1, Global.DataMgr.SettingData.IsPlotClose);
        Assert.Equal(0.3f, Global.DataMgr.SettingData.Volume);
        Assert.Contains("已关闭", GameHost.Show());
        music = Main.Instance.GetComponents<AudioSource>()[0];
        Assert.True(music.mute);
        Click("checkbox_BGM");
        Assert.False(music.mute);
        Click("btn_about");
        Assert.True(IsOpen("Tips_AboutForm"));
        Click("btn_close");
        Click("btn_setting");
        Click("btn_help");
        Assert.True(IsOpen("Tips_HelpForm"));
        Click("btn_close");
        Assert.False(IsOpen("Tips_HelpForm"));
    }

    [Fact]
    public void HeroSelectLevelsUpWithItsCostBuysHeroesAndGoesOn()
    {
        ToHeroForm();
        SelectHeroForm form = Form<SelectHeroForm>("HeroSelectForm");
        Assert.Equal("Lv.1", form.Label_level.text);
        int cost = int.Parse(form.Label_cost.text);
        Click("btn_lvUp");
        Assert.Equal("魂石礼包", PayTitle);
        Assert.Equal("Lv.1", form.Label_level.text);
        Click("btn_close");
        // Exactly the shown cost, so the level-up must leave 0 gold.
        User.Gold = cost;
        Click("btn_lvUp");
        Assert.Equal("Lv.2", form.Label_level.text);
        Assert.Equal(0, User.Gold);

        Click("btn_right");
        Assert.Equal("冰霜", form.Label_heroName.text);
        Assert.Equal("购买", form.Label_btnType.text);
        Click("btn_next");
        Assert.Equal("英雄购买", PayTitle);
        Assert.Equal("6元", Form<Tips_PayForm>("Tips_PayForm").Label_RMBCost.text);
        Click("btn_get");
        // Without payment, get does not grant the hero.
        Assert.False(User.IsHeroOwner(2));
        Billing.BillingSdk.PaidForTests = true;
        Click("btn_next");
        Click("btn_get");
        Assert.True(User.IsHeroOwner(2));
        Assert.Equal("升级", form.Label_btnType.text);

        Click("btn_pet");
        Assert.True(IsOpen("PetSelectForm"));
        Click("btn_back");
        EngineHost.Run(1);
        Click("btn_next");
        Assert.True(IsOpen("SelectSceneLvForm"));
        Click("btn_back");
        Global.CharacterMgr.CurMode = 2;
        Click("btn_next");
        Assert.True(IsOpen("ItemSelectForm"));
    }

    [Fact]
    public void EquipmentIsStrengthenedWithItsCostUpToTheMaxLevel()
    {
        ToHeroForm();
        User.Gold = 100000;
        Click("btn_strenghEquip");
        EngineHost.Run(1);
        Equipment sword = User.GetEquipListByHeroID(1)[0];
        // One click more than the maximum, so the last click comes at max level and must charge
        // nothing.
        for (int i = 0; i < ConstPreference.Max_Equip_Lv + 1; i++)
        {
            int gold = User.Gold, cost = sword._CurCost, level = sword._Level;
            Click("btn_strengh0");
            Assert.Equal(level < ConstPreference.Max_Equip_Lv ? gold - cost : gold, User.Gold);
        }
        Assert.Equal(ConstPreference.Max_Equip_Lv, sword._Level);
        Assert.Contains("满级", GameHost.Show());
        Assert.Contains("达成成就：满级装备1", Tip);

        // 第五件装备升到满级时也拿到满级加成
        for (int i = 0; i < ConstPreference.Max_Equip_Lv; i++)
        {
            // The other four pieces are raised to max as well.
            Click("btn_strengh1", "btn_strengh2", "btn_strengh3", "btn_strengh4");
        }
        Assert.Equal(Global.DataMgr.GetEquipLvUpData(1, 5, ConstPreference.Max_Equip_Lv)._AdditionHP, User.GetEquipListByHeroID(1)[4]._CurHpAddition);

        // 关闭后列表留在自己的高度
        Transform list = Global.GUIMgr.UIFormList["Tips_StrenghForm"].DisplayObject.transform.FindChild("go_itemList");
        float y = list.localPosition.y;
        Click("btn_close");
        // Closing the form must not move its list.
        Assert.Equal(y, list.localPosition.y);
    }

    [Fact]
    public void PetsAreBoughtWithTheirMoneyFedGotAndChosen()
    {
        ToHeroForm();
        // Pet 3 at -1 is handed over by btn_get further down.
        User.GetPetDataByID(3)._IsOwn = -1;
        Click("btn_pet");
        EngineHost.Run(1);
        SelectPetForm form = Form<SelectPetForm>("PetSelectForm");
        Click("btn_pet1");
        Assert.Equal("雪球", form.Label_pet_name.text);
        Assert.Equal("2000", form.Label_price.text);
        Click("btn_buy");
        Assert.Equal("魂石礼包", PayTitle);
        Assert.Equal(0, User.GetPetDataByID(2)._IsOwn);
        Click("btn_close");
        User.Gold = 2000;
        // Exactly the price, leaving 0 gold; buying also puts the pet in use.
        Click("btn_buy");
        Assert.Equal(1, User.GetPetDataByID(2)._IsOwn);
        Assert.Equal(0, User.Gold);
        Assert.Equal(2, User._InUsePetID);
        User.Diamond = 100;
        Click("btn_pet4");
        Click("btn_buy");
        Assert.Equal(1, User.GetPetDataByID(5)._IsOwn);
        Assert.Equal(0, User.Diamond);

        Click("btn_pet2");
        Click("btn_get");
        Assert.Equal(1, User.GetPetDataByID(3)._IsOwn);

        Click("btn_pet0");
        Click("btn_feed");
        Assert.Equal("龙果礼包", PayTitle);
        Click("btn_close");
        // Two apples: the first feed gives Lv.2, and the second shows growth 1/2.
        User._AppleNum = 2;
        Click("btn_feed");
        Assert.Equal("Lv.2", form.Label_pet_level.text);
        Assert.Equal(1, User._AppleNum);
        Click("btn_feed");
        Assert.Equal("1/2", form.Label_pet_growup.text);

        // The button toggles: the first click puts pet 1 out, the second leaves no pet in use
        // (-1).
        Click("btn_outfight");
        Assert.Equal(1, User._InUsePetID);
        Click("btn_outfight");
        Assert.Equal(-1, User._InUsePetID);

        float y = form.go_petList.localPosition.y;
        Click("btn_back");
        Assert.Equal(y, form.go_petList.localPosition.y);
    }

    [Fact]
    public void SceneSelectShowsSceneInfoEntersOpenScenesAndRefusesLockedOnes()
    {
        ToHeroForm();
        Click("btn_next");
        SelectSceneLvForm form = Form<SelectSceneLvForm>("SelectSceneLvForm");
        Click("btn_hard");
        Assert.Equal("通过普通难度第一关卡可解锁", Tip);
        Assert.Equal("普通模式", form.Label_MainTitle.text);
        // On a fresh save the second scene is locked, so no dialog opens.
        Click("btn_Scene02");
        Assert.False(form.go_Dialog.gameObject.activeSelf);
        Click("btn_Scene01");
        Assert.Equal("幽暗森林", form.Label_Title.text);

        // Opening the second normal level unlocks hard mode, but the first hard level still needs
        // its earlier levels.
        User.GetSceneLevelByMode(0)[1].State = 1;
        Click("btn_hard");
        Assert.Equal("地狱模式", form.Label_MainTitle.text);
        Click("btn_open");
        Assert.Equal("通关前置关卡可解锁", Form<Tips_ComfirmForm>("Tips_ComfirmForm").Label_Center.text);
        Assert.False(IsOpen("ItemSelectForm"));
        Click("Btn_Confirm", "btn_normal", "btn_Scene02", "btn_open");
        Assert.True(IsOpen("ItemSelectForm"));
        Assert.Equal(1002, User.CurSceneLevelID);
        Click("btn_back", "btn_back");
        Assert.True(IsOpen("HeroSelectForm"));
    }

    [Fact]
    public void ItemsAreBoughtOnceWithGoldAndBombsThroughThePayForm()
    {
        ToHeroForm();
        Click("btn_next", "btn_Scene01", "btn_open");
        EngineHost.Run(1);
        // Item 0 has no active buy button here.
        Assert.False(GameHost.Click("btn_buy0"));
        User.Gold = 2000;
        Click("btn_buy1");
        // The item costs 500 gold.
        Assert.Equal(1500, User.Gold);
        Assert.Single(User._OwnItemIDList);
        Assert.True(Form<SelectItemForm>("ItemSelectForm").Label_State.gameObject.activeSelf);
        // A second buy neither charges nor adds the item.
        Click("btn_buy1");
        Assert.Equal(1500, User.Gold);
        Assert.Single(User._OwnItemIDList);

        Click("btn_buy2");
        // An unpaid bomb order adds no bombs.
        Assert.Equal(0, User.RealBoomNum);
        Billing.BillingSdk.PaidForTests = true;
        Click("btn_buy2");
        Assert.Equal(ConstPreference.ItemNumInPayForm[6, 0], User.RealBoomNum);
        Transform itemList = Form<SelectItemForm>("ItemSelectForm").go_itemList;
        float y = itemList.localPosition.y;
        Click("btn_next");
        Assert.True(IsOpen("FightForm"));
        Assert.Equal(y, itemList.localPosition.y);
    }

    [Fact]
    public void PayOrdersGrantTheirRowOnlyWhenPaid()
    {
        ToMainMenu();
        Click("btn_shop");
        string[] shopButtons = { "btn_gift1", "btn_gift2", "btn_giftSoul", "btn_giftDiamond", "btn_giftApple" };
        foreach (bool paid in new[] { false, true })
        {
            Billing.BillingSdk.PaidForTests = paid;
            // Orders 2 to 6 go with the shop buttons in list order and with row order - 1 of
            // ItemNumInPayForm. The columns are bombs, gold, apples and diamonds.
            for (int order = 2; order <= 6; order++)
            {
                int[] before = { User.RealBoomNum, User.Gold, User._AppleNum, User.Diamond };
                Click(shopButtons[order - 2]);
                int[] after = { User.RealBoomNum, User.Gold, User._AppleNum, User.Diamond };
                for (int k = 0; k < 4; k++)
                {
                    Assert.Equal(before[k] + (paid ? ConstPreference.ItemNumInPayForm[order - 1, k] : 0), after[k]);
                }
            }
        }
        Click("btn_back");
        Click("btn_gift1");
        Assert.Equal("超值礼包", PayTitle);
        Click("btn_get");
        // The first gift is taken once, then replaced by the second gift button.
        Assert.False(User.IsCanShowNewGuyReward());
        Assert.True(Form<MainForm>("MainForm").btn_gift2.gameObject.activeSelf);
        Assert.False(Form<MainForm>("MainForm").btn_gift1.gameObject.activeSelf);
    }

    [Fact]
    public void AchievementsAreCountedReachedAndTakenOnceWithTheirReward()
    {
        ToMainMenu();
        AchievementData kill10 = Global.DataMgr.AchievementList.Find(a => a.Type == AchievementType.MonsterKilledNum && a._Index == 10);
        Global.AchieveMgr.AddAchievement(AchievementType.MonsterKilledNum, 9, true);
        Assert.Equal(0, kill10._State);
        // 9 kills leave the 10-kill achievement unreached; the 10th reaches it (state 1).
        Global.AchieveMgr.AddAchievement(AchievementType.MonsterKilledNum, 1, true);
        Assert.Equal(1, kill10._State);
        Assert.Equal("达成成就：杀敌10", Tip);
        Global.AchieveMgr.UpdateAchievementState(AchievementType.MonsterKilledNum, 100, 2);
        // Changing the state does not pay gold; only taking the reward does.
        Assert.Equal(200, User.Gold);

        Click("btn_start_normal");
        EngineHost.Run(1);
        Click("btn_back");
        EngineHost.Run(1);
        Assert.True(Form<MainForm>("MainForm").sprite_newAchieveTag.gameObject.activeSelf);
        Click("btn_achievement");
        Click("Btn_getReward");
        Assert.Equal(2, kill10._State);
        Assert.Equal(200 + kill10._RewardNum, User.Gold);
        // After the reward is taken, its button is no longer active.
        Assert.False(GameHost.Click("Btn_getReward"));

        Boot();
        Click("btn_start");
        Assert.Equal(2, Global.DataMgr.AchievementList.Find(a => a._ID == kill10._ID)._State);
        // The count of 10 is kept across the boot, so 90 more reach the 100-kill achievement.
        Global.AchieveMgr.AddAchievement(AchievementType.MonsterKilledNum, 90, true);
        AchievementData kill100 = Global.DataMgr.AchievementList.Find(a => a.Type == AchievementType.MonsterKilledNum && a._Index == 100);
        Assert.Equal(1, kill100._State);
        Click("btn_achievement");
        Click("Btn_getReward");
        Assert.Equal(kill100._RewardNum, User._AppleNum);
    }

    [Fact]
    public void NewbieGuideShowsItsStepsInOrderEachOnce()
    {
        ToHeroForm();
        Tips_MaskGuide guide = Form<Tips_MaskGuide>("Tips_MaskGuide");
        Assert.Equal(ConstString.NEWBIE_GUIDE_CONTENTS[(int)GuideState.HeroForm_BtnNext], guide.Label_intro.text);
        Assert.False(Global.GuideMgr.IsCanOpen(GuideState.HeroForm_BtnLvUp));
        Click("btn_lvUp");
        // During the guide the level-up click is held back, so the guide step stays 0.
        Assert.Equal(0, User.CurNewbieGuideID);
        Click("btn_next");
        Assert.Equal(ConstString.NEWBIE_GUIDE_CONTENTS[(int)GuideState.SeceneForm_BtnSelect], guide.Label_intro.text);
        Click("btn_Scene01");
        Assert.Equal(ConstString.NEWBIE_GUIDE_CONTENTS[(int)GuideState.SceneForm_BtnOpen], guide.Label_intro.text);
        Click("btn_open");
        EngineHost.Run(1);
        Assert.Equal(ConstString.NEWBIE_GUIDE_CONTENTS[(int)GuideState.ItemForm_BtnBuy], guide.Label_intro.text);
        Assert.Equal(3, User.CurNewbieGuideID);
        Click("btn_back");
        Click("btn_back");
        EngineHost.Run(1);
        Assert.False(IsOpen("Tips_MaskGuide"));
        // Going back neither moves the guide past step 3 nor shows the mask again.
        Assert.Equal(3, User.CurNewbieGuideID);
    }

    [Fact]
    public void MailShowsTheNoticesAndOpensTheClickedOneUntilItIsClickedAgain()
    {
        ToMainMenu();
        Global.GUIMgr.OpenPanelView("Tips_MailForm");
        EngineHost.Run(1);
        Tips_MailForm form = Form<Tips_MailForm>("Tips_MailForm");
        Assert.Equal("开服公告", form.Labels_Title[0].text);
        Click("btn_mail0");
        Assert.True(form.Go_Body[0].gameObject.activeSelf);
        Click("btn_mail1");
        Assert.True(form.Go_Body[1].gameObject.activeSelf);
        Assert.False(form.Go_Body[0].gameObject.activeSelf);
        // Clicking the open mail again closes it.
        Click("btn_mail1");
        Assert.False(form.Go_Body[1].gameObject.activeSelf);
    }

    [Fact]
    public void RankShowsTheServersRankingWithThePlayersOwnRankAndScore()
    {
        PlayerPrefs.SetString("UserName", "Ann");
        PlayerPrefs.SetInt("User.MaxScore", 900);
        ToMainMenu();
        Click("btn_rank");
        PlayerPrefs.SetString("UserName", "Bob");
        PlayerPrefs.SetInt("User.MaxScore", 500);
        // Ann's 900 went on the rank list at the first boot. Bob, with 500 on this save, ranks
        // second below her.
        Boot();
        Click("btn_start");
        EngineHost.Run(1);
        Click("btn_rank");
        Tips_RankForm form = Form<Tips_RankForm>("Tips_RankForm");
        Assert.Equal("2", form.Label_MyRank.text);
        Assert.Equal("500", form.Label_MyScore.text);
        Assert.Equal(new[] { "Ann", "Bob" }, new[] { form.Labels_UserName[0].text, form.Labels_UserName[1].text });
        Assert.Equal("900", form.Labels_Score[0].text);
    }
}
