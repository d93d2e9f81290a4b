/*
 * Drives the booted game through its menus and fights by clicking buttons, holding keys and
 * stepping engine frames, then checks forms, labels and user data. The helpers read live state
 * from the global managers on each call, so they follow restarts and relives. RunUntil is the
 * usual wait: it steps frames until a condition holds and fails on any engine exception or on
 * timeout. Some hits are delivered by sending OnTriggerEnter2D with a collider straight to a
 * display object, without moving anything.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The fight jobs, as the booted game joins them: menus -> fight -> win/lose -> result; then the rules.
/// </summary>
public class FightTests : GameTest
{
    /// <summary>
    /// Read on each access, not cached, so after a relive or btn_again it returns whatever hero the
    /// manager holds then.
    /// </summary>
    static Hero Hero
    {
        get { return Global.MainPlayerMgr.CurHero; }
    }

    /// <summary>
    /// Returns a snapshot array taken at call time, so later spawns and deaths need a fresh call;
    /// Npcs&lt;Boss&gt;() keeps only the Boss objects in the NPC layer.
    /// </summary>
    static T[] Npcs<T>()
    {
        return Global.LayerMgr.GetLayer(LayerType.NPC_LAYER).ObjectList.OfType<T>().ToArray();
    }

    static void RunUntil(Func<bool> done, float seconds)
    {
        // Steps at most seconds × 60 frames (5 s gives 300) and checks the condition before each
        // frame, so it stops as soon as the condition holds.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            EngineHost.Frame();
        }
        // Checked before the final condition so that an engine exception is reported, with every
        // message joined, instead of a bare timeout.
        Assert.Equal("", string.Join("\n", EngineHost.Exceptions));
        Assert.True(done());
    }

    static void Key(string key, float seconds)
    {
        Input.SetKey(key, true);
        EngineHost.Run(seconds);
        // The key is released only after the run, so it stays held for the whole duration.
        Input.SetKey(key, false);
    }

    /// <summary>
    /// 从开始界面点到第一关，跳过剧情，等主角入场
    /// </summary>
    static void EnterFirstLevel()
    {
        Boot();
        Click("btn_start", "btn_start_normal", "btn_next", "btn_Scene01", "btn_open", "btn_next");
        PassPlot();
    }

    static void PassPlot()
    {
        // A dialog can need several btn_pass clicks; the first test needs two.
        while (IsOpen("Tips_PlotDialogForm"))
        {
            Click("btn_pass");
        }
        RunUntil(() => Hero.Movable, 5);
    }

    static Boss WaitForBoss()
    {
        RunUntil(() => Npcs<Boss>().Length > 0, 40);
        // Gives the newly spawned boss one more frame of updates before the caller acts on it.
        EngineHost.Frame();
        return Npcs<Boss>()[0];
    }

    /// <summary>
    /// 主角特殊子弹 (按子弹ID起效) 打中怪物
    /// </summary>
    static void HitWithSpecialBullet(Monster monster, ushort bulletId)
    {
        GameObject bullet = new GameObject("bullet");
        bullet.tag = ConstString.TAG_TYPE_PlayerBullet;
        bullet.AddComponent<BulletInfo>().Data = new RBulletData { _ID = bulletId };
        // The tag and the BulletInfo must be set before this message, because the handler receives
        // only the collider; the bullet itself never moves.
        monster.DisplayObject.SendMessage("OnTriggerEnter2D", bullet.AddComponent<BoxCollider2D>());
    }

    static string Shown(string form)
    {
        // Labels come in hierarchy order and inactive ones are skipped, so the StartsWith checks
        // below depend on that order.
        return string.Join("|", Global.GUIMgr.UIFormList[form].DisplayObject.GetComponentsInChildren<UILabel>().Select(l => l.text));
    }

    [Fact]
    public void EnteringAFightLoadsThenPlaysThePlotThenTheHeroComesIn()
    {
        Boot();
        Click("btn_start", "btn_start_normal", "btn_next", "btn_Scene01", "btn_open");
        // Instead of the final btn_next that EnterFirstLevel clicks, EnterFightGame is called
        // directly, so both forms can be checked before a single frame has run.
        Main.Instance.EnterFightGame();
        Assert.True(IsOpen("Tips_LoadingForm") && IsOpen("FightForm"));
        EngineHost.Run(1.2f);
        Assert.False(IsOpen("Tips_LoadingForm"));
        Assert.Contains("前方有怪物出没!", Shown("Tips_PlotDialogForm"));
        Assert.True(Global.CharacterMgr.IsPlotLock);
        // No monster spawns while the plot dialog stays open.
        EngineHost.Run(3);
        Assert.Empty(Npcs<Monster>());
        Click("btn_pass", "btn_pass");
        Assert.False(IsOpen("Tips_PlotDialogForm"));
        RunUntil(() => Hero.Movable, 5);
        // The entrance ends with local y at about -300.
        Assert.InRange(Global.MainPlayerMgr.CurMainPlayerObj.transform.localPosition.y, -301f, -299f);

        // 设置中关闭剧情：没有对话，主角直接入场
        Global.CurState = GameState.GameClearData;
        // The flag is changed only after this state change and wait, so only the second
        // EnterFightGame sees it.
        EngineHost.Run(0.5f);
        Global.DataMgr.SettingData.IsPlotClose = 1;
        Main.Instance.EnterFightGame();
        EngineHost.Run(1.2f);
        Assert.False(IsOpen("Tips_PlotDialogForm"));
        RunUntil(() => Hero.Movable, 5);
    }

    [Fact]
    public void AHeroThatShootsAndDodgesALittleWinsTheFirstLevel()
    {
        EnterFirstLevel();
        // The comparison is exact, so only a monster whose world x is exactly 0 qualifies.
        RunUntil(() => Npcs<Monster>().Any(m => m.DisplayObject.transform.position.x == 0), 5);
        Monster target = Npcs<Monster>().First(m => m.DisplayObject.transform.position.x == 0);
        Assert.Contains(Form<FightForm>("FightForm").EffectListParent.GetComponentsInChildren<HPBarFollow>(), b => b.targetMonster == target);
        int score = User.CurScore;
        RunUntil(() => target.HP < 30, 5);
        Assert.True(User.CurScore >= score + 10);
        RunUntil(() => !target.IsLive, 5);
        // Exactly 1, so no other monster may die before the target.
        Assert.Equal(1, User.KilledNum);
        EngineHost.Run(1);
        Assert.Equal(User.CurScore.ToString(), Form<FightForm>("FightForm").Label_Score.text);

        // Alternates 0.3 s taps of a and d with 3 s waits until the hero stops being movable at
        // the level's end; the run fails on death or after 100 rounds (about 330 s).
        for (int i = 0; Hero.Movable; i++)
        {
            Key(i % 2 == 0 ? "a" : "d", 0.3f);
            EngineHost.Run(3);
            Assert.True(i < 100 && Hero.IsLive);
        }
        RunUntil(() => IsOpen("FightResultForm"), 10);
        EngineHost.Run(4);
        string result = Shown("FightResultForm");
        // The result labels read title, final score, final gold and kill count, in that order.
        Assert.StartsWith("战斗胜利|" + User.FinalScore + "|" + User.FinalGold + "|" + User.KilledNum, result);
        Assert.Contains("|x" + User.CurLevelAssess, result);
        Assert.True(User.CurLevelAssess > 0 && User.KilledNum > 5);
        // The win moves the scene level from 1001 to 1002; the loss test expects it to stay at
        // 1001.
        Assert.Equal(1002, User.CurSceneLevelID);

        Click("btn_home", "btn_start_normal", "btn_next", "btn_Scene02");
        Assert.Contains("熔岩峡谷", GameHost.Show());
    }

    [Fact]
    public void KeysMoveTheHeroAndTheSkillsAndTheBombKeepTheirCooldowns()
    {
        Boot();
        User.CurNewbieGuideID = 7;
        User.RealBoomNum = 1;
        // EnterFirstLevel boots again, so the two values set above must survive that second boot
        // for the bomb checks below.
        EnterFirstLevel();
        float x = Global.MainPlayerMgr.CurMainPlayerObj.transform.position.x;
        Key("a", 0.3f);
        EngineHost.Frame();
        Assert.True(Global.MainPlayerMgr.CurMainPlayerObj.transform.position.x < x - 50);
        Assert.Equal(GameState.GameSlowDown, Global.CurState);

        Click("Btn_Skill");
        Assert.True(Hero.IsSkillCDing);
        Key("d", 0.1f);
        EngineHost.Frame();
        Click("Btn_SuperSkill");
        Assert.True(Hero.IsSuperSkillCDing);
        RunUntil(() => !Hero.IsSkillCDing && !Hero.IsSuperSkillCDing, 120);

        Key("d", 0.1f);
        EngineHost.Frame();
        Click("Btn_Boom");
        // One bomb takes the count from 1 to 0.
        Assert.Equal(0, User.BoomNum);
        Click("Btn_Boom");
        // A click during the cooldown must not open the pay form.
        Assert.False(IsOpen("Tips_PayForm"));
        UISprite cover = Form<FightForm>("FightForm").Sprite_BoomCover;
        // Waits up to four bomb cooldowns for the cover to fill.
        RunUntil(() => cover.fillAmount == 1f, ConstPreference.DRAGONBOOM_CD * 4);
        Assert.True(cover.gameObject.activeSelf);   // 冷却完了, 没有炸弹: 仍盖着
        Click("Btn_Boom");
        Assert.True(IsOpen("Tips_PayForm"));
    }

    [Fact]
    public void PauseStopsTheWorldGoOnCountsDownAndExitGoesHome()
    {
        EnterFirstLevel();
        RunUntil(() => Npcs<Monster>().Length > 0, 5);
        Click("btn_pause");
        Assert.Equal(GameState.GamePause, Global.CurState);
        Vector3 pos = Npcs<Monster>()[0].DisplayObject.transform.position;
        float time = Time.time;
        EngineHost.Run(2);
        Assert.Equal(pos, Npcs<Monster>()[0].DisplayObject.transform.position);
        // Both the monster and Time.time stay frozen across 2 s of frames.
        Assert.Equal(time, Time.time);
        Global.EffectMgr.AddItemEffectByID(1002);     // 道具加的分不是10的倍数
        EngineHost.Run(1);
        // Even while paused, the label must match CurScore exactly.
        Assert.Equal(User.CurScore.ToString(), Form<FightForm>("FightForm").Label_Score.text);

        Click("btn_goon");
        // Go on keeps the pause form open for its countdown, and the form closes within 5 s.
        Assert.True(IsOpen("Tips_PauseForm"));
        RunUntil(() => !IsOpen("Tips_PauseForm"), 5);
        Assert.Equal(GameState.Gaming, Global.CurState);
        EngineHost.Run(0.5f);
        Assert.True(Time.time > time);

        Click("btn_pause");
        Click("btn_exit");
        Assert.True(IsOpen("MainForm"));
        Assert.False(IsOpen("FightForm"));
        Assert.Empty(Npcs<Monster>());
    }

    [Fact]
    public void TheHerosDeathOpensReliveAndTheUnpaidReliveEndsLost()
    {
        EnterFirstLevel();
        // Setting HP to 0 directly is enough to start the death handling.
        Hero.HP = 0;
        RunUntil(() => IsOpen("Tips_ReliveForm"), 2);
        // The first number is the remaining relive count: the paid test shows 2/3 once
        // CurSceneReliveTime is 2.
        Assert.Contains("3/3", Shown("Tips_ReliveForm"));
        // With no payment (the base constructor clears PaidForTests), relive ends the fight as a
        // loss.
        Click("Btn_Relive");
        RunUntil(() => IsOpen("FightResultForm"), 2);
        EngineHost.Run(3);
        Assert.StartsWith("战斗失败", Shown("FightResultForm"));
        Assert.Equal(1001, User.CurSceneLevelID);

        // 倒计时结束不复活也是失败
        Click("btn_again");
        PassPlot();
        Hero.HP = 0;
        // No click this time: the relive countdown runs out and the result still opens.
        RunUntil(() => IsOpen("FightResultForm"), 10);
        Click("btn_home");
        Assert.True(IsOpen("MainForm"));
    }

    [Fact]
    public void APaidReliveBringsTheHeroBackUntilTheRelivesAreSpent()
    {
        EnterFirstLevel();
        // Cleared again by GameTest's Dispose, so later tests run unpaid.
        Billing.BillingSdk.PaidForTests = true;
        Hero.HP = 0;
        RunUntil(() => IsOpen("Tips_ReliveForm"), 2);
        Click("Btn_Relive");
        Assert.True(Hero.IsLive);
        Assert.Equal(Hero.MaxHP, Hero.HP);
        Assert.Equal(2, Global.CharacterMgr.CurSceneReliveTime);
        RunUntil(() => Hero.Movable, 5);
        Hero.HP = 0;
        RunUntil(() => IsOpen("Tips_ReliveForm"), 2);
        Assert.Contains("2/3", Shown("Tips_ReliveForm"));

        // 复活次数用完：死亡直接结算
        Click("Btn_Relive");
        RunUntil(() => Hero.Movable, 5);
        // A count of 0 makes the next death skip the relive form.
        Global.CharacterMgr.CurSceneReliveTime = 0;
        Hero.HP = 0;
        RunUntil(() => IsOpen("FightResultForm"), 2);
        Assert.False(IsOpen("Tips_ReliveForm"));
    }

    [Fact]
    public void ChallengeRoundsLoopUntilTheHeroFalls()
    {
        Boot();
        // Three recorded fight results are written before the clicks that reach challenge mode.
        for (int i = 0; i < 3; i++)
        {
            User.UpdateFightResultData(0, true);
        }
        Click("btn_start", "btn_start_challange", "btn_next", "btn_next");
        Assert.Equal(2, Global.CharacterMgr.CurMode);
        // Killing the boss starts round 2 while the hero lives.
        WaitForBoss().HP = 0;
        RunUntil(() => Global.CharacterMgr.LoopRound == 2, 5);
        Assert.True(Hero.IsLive);
        RunUntil(() => Npcs<Monster>().Length > 0, 5);
        Hero.HP = 0;
        RunUntil(() => IsOpen("FightResultForm"), 10);
        EngineHost.Run(4);
        Assert.StartsWith("突破记录|" + User.FinalScore, Shown("FightResultForm"));
        Assert.True(User.IsNewRecord);
    }

    [Fact]
    public void DamageCritsAndTouchesFollowTheirRules()
    {
        EnterFirstLevel();
        RunUntil(() => Npcs<Monster>().Length > 0, 5);
        Monster monster = Npcs<Monster>()[0];
        RunUntil(() => Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).ObjectList.OfType<Bullet>().Any(), 1);
        // The hero's real bullet is reused, so its own BulletInfo and collider drive the hits
        // below.
        GameObject bullet = Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).ObjectList.OfType<Bullet>().First().DisplayObject;
        BulletInfo info = bullet.GetComponent<BulletInfo>();
        Collider2D collider = bullet.GetComponent<Collider2D>();
        Assert.True(info.Data != null && info.BulletAtk > 0);
        int hp = monster.HP;
        info.IsCritHit = false;
        monster.DisplayObject.SendMessage("OnTriggerEnter2D", collider);
        Assert.Equal(hp - info.BulletAtk, monster.HP);
        info.IsCritHit = true;
        monster.DisplayObject.SendMessage("OnTriggerEnter2D", collider);
        // A crit takes 2 × BulletAtk: with BulletAtk 10, HP goes 100 → 90 → 70.
        Assert.Equal(hp - 3 * info.BulletAtk, monster.HP);

        // 烈火战斧 (2002): 火线外的小怪每秒烧掉最大血量的 25%, 30 血的也烧得动
        Func<Monster, bool> aside = m => m.IsLive && Math.Abs(m.DisplayObject.transform.position.x) > 100;
        RunUntil(() => Npcs<Monster>().Any(aside), 5);
        Monster burning = Npcs<Monster>().First(aside);
        HitWithSpecialBullet(burning, 2002);
        // Needs only a 5 HP drop, less than a single 25% tick on a 30 HP monster (7.5).
        RunUntil(() => burning.HP <= burning.MaxHP - 5, 5);

        // 怪物子弹按 Atk/100 扣血，撞上小怪扣光（英雄1）
        bullet = new GameObject("bullet");
        bullet.tag = ConstString.TAG_TYPE_MonsterBullet;
        info = bullet.AddComponent<BulletInfo>();
        collider = bullet.AddComponent<BoxCollider2D>();
        info.Data = Global.DataMgr.GetBulletDataByID(5001);
        Hero.DisplayObject.SendMessage("OnTriggerEnter2D", collider);
        // A loss of exactly 10; HeroHurtTimes also counts the hit, and the boss test resets it
        // before the three-star check.
        Assert.Equal(Hero.MaxHP - 10, Hero.HP);
        Assert.Equal(1, User.HeroHurtTimes);
        // The monster's own collider kills the hero outright.
        Hero.DisplayObject.SendMessage("OnTriggerEnter2D", monster.DisplayObject.GetComponent<Collider2D>());
        Assert.False(Hero.IsLive);
    }

    [Fact]
    public void TheBossDropsItsGroupItsBarFollowsItsHPAndAQuickUnhurtWinGetsThreeStars()
    {
        EnterFirstLevel();
        RunUntil(() => Npcs<Monster>().Length > 0, 5);
        Monster small = Npcs<Monster>()[0];
        // The small monster is captured before waiting for the boss, for the drop rolls below.
        Boss boss = WaitForBoss();

        // 雷霆之缚 (2003): 定住, 定身时间 (2 秒) 一到动画恢复
        HitWithSpecialBullet(boss, 2003);
        Animator animator = boss.DisplayObject.GetComponentInChildren<Animator>();
        Assert.False(animator.enabled);
        RunUntil(() => animator.enabled, ConstPreference.MONSTER_BUF_TIMES[3] + 0.5f);

        // Draining the coroutine by hand runs every step at once without frames, so the drops
        // appear immediately.
        IEnumerator drop = boss.CreateDrapItem();
        while (drop.MoveNext())
        {
        }
        Layer layer = Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER);
        // Dropped items live in the character bullet layer, and the boss drops 12.
        Assert.Equal(12, layer.ObjectList.OfType<Item>().Count());
        Hero.HP = 50;
        int gold = User.CurFightGold;
        foreach (ushort id in new ushort[] { 1002, 1003 })
        {
            Item item = new Item(id);
            layer.Add(ref item);
            // Each item is placed on the hero and given 0.1 s to be picked up; together the two
            // add 30 HP (50 → 80) and 10 gold.
            item.ScreenPos = Global.MainPlayerMgr.MainPlayer.ScreenPos;
            EngineHost.Run(0.1f);
        }
        Assert.Equal(80, Hero.HP);
        Assert.Equal(gold + 10, User.CurFightGold);

        FightForm form = Form<FightForm>("FightForm");
        Assert.True(form.Slider_BossHP.gameObject.activeSelf);
        boss.HP = boss.MaxHP / 2;
        // The bar shows HP / MaxHP, so half HP reads 0.5.
        Assert.Equal(0.5f, form.Slider_BossHP.value);
        // Unhurt is judged when the boss dies, so the count is reset just before the kill.
        User.HeroHurtTimes = 0;
        boss.HP = 0;
        Assert.False(form.Slider_BossHP.gameObject.activeSelf);
        Assert.Equal("ui_perfect", form.EffectListParent.FindChild("E9005(Clone)").FindChild("word1").GetComponent<UISprite>().spriteName);

        // 小怪掉落组1 (50%, 10%, 5%) 每次只掷一次骰子: 血瓶那一项约占一成
        int potions = layer.ObjectList.OfType<Item>().Count(item => item.ID == 1002);
        // 300 single rolls at about 10% give about 30 potions; the range 16 to 45 allows for
        // chance.
        for (int i = 0; i < 300; i++)
        {
            drop = small.CreateDrapItem();
            while (drop.MoveNext())
            {
            }
        }
        Assert.InRange(layer.ObjectList.OfType<Item>().Count(item => item.ID == 1002) - potions, 16, 45);
        RunUntil(() => IsOpen("FightResultForm"), 10);
        EngineHost.Run(4);
        // x3 is the three-star rating.
        Assert.Contains("|x3", Shown("FightResultForm"));
    }
}
