/*
 * Drives the in-fight HUD: score and gold labels, hero portrait and HP bar, boss HP slider, skill
 * and bomb buttons with their cooldown covers, and transient effects parented under
 * EffectListParent. Score and gold changes animate through coroutines started on Main.Instance,
 * and each coroutine stores the new value as the baseline only when it finishes. Every frame,
 * Update mirrors the current hero's skill cooldowns onto the cover sprites and advances the bomb
 * cooldown. The bomb cooldown is timed by this form from the click time, and the displayed bomb
 * count is seeded from UserData and then decremented locally. Guide and pause handlers switch
 * Global.CurState, sometimes one frame later through small coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tools/Forms/FightForm
/// 战斗界面
/// </summary>
public class FightForm : MonoBehaviour
{
    public UILabel Label_Score;
    public UILabel Label_Gold;
    /// <summary>
    /// Hidden by UpdateBoomNum when no bombs are left, because Sprite_BoomCover takes its place
    /// then.
    /// </summary>
    public UILabel Label_BoomNum;
    public UISprite Sprite_Hp;
    public UISprite Sprite_HeroHead;
    public UISlider Slider_BossHP;
    public UIButton Btn_SuperSkill;
    public UIButton Btn_Skill;
    public UIButton Btn_Boom;
    public UIButton Btn_gift;
    public UISprite Sprite_SuperSkillCover;
    /// <summary>
    /// Shared by two displays: it covers the button when the bomb count is zero, and
    /// UpdateBtnBoomCDPercent uses its fillAmount for the cooldown.
    /// </summary>
    public UISprite Sprite_BoomCover;
    public UISprite Sprite_SkillCover;
    public UISprite Sprite_SkillPic;
    public UISprite Sprite_SuperSkillPic;
    public UISprite Sprite_Bossname;
    /// <summary>
    /// Parent for every spawned effect, HP bar and combo counter; CleanUIEffect destroys all of its
    /// children.
    /// </summary>
    public Transform EffectListParent;

    /// <summary>
    /// Shown and hidden together with m_bgObj by UpdateSkillTrans.
    /// </summary>
    public Transform SkillsParent;
    public Transform m_bgObj;

    /// <summary>
    /// Baselines that the score and gold animations count up from; each one changes only when its
    /// animation coroutine completes.
    /// </summary>
    private int m_lastScore = 0;
    private int m_lastGold = 0;
    /// <summary>
    /// Bomb count as displayed and as checked by OnBtnBoomClick; seeded from UserData.BoomNum in
    /// UpdateInitShow and decremented locally on each use.
    /// </summary>
    private int m_CurShowBoomNum = 0;
    /// <summary>
    /// Combo count shown by AddUICOMBEffect; it resets to 1 whenever no combo effect object is
    /// alive.
    /// </summary>
    private int m_CurCombNum = 1;
    /// <summary>
    /// Bomb cooldown state: it is set with m_LastBoomTime on a bomb click and cleared by
    /// UpdateBoomCD once DRAGONBOOM_CD seconds have passed.
    /// </summary>
    private bool m_IsBoomCDing = false;

    private float m_TimeNow = 0f;
    private float m_LastBoomTime = 0f;
    private float m_CurBoomCDPercent;

    void Start()
    {
    }

    /// <summary>
    /// 界面窗口启动
    /// </summary>
    void OnEnable()
    {
        // Resets the baselines and labels so each time the form is shown, the count-up starts from
        // 0 and not from the previous fight's totals.
        m_lastScore = 0;
        m_lastGold = 0;
        UpdateLabelScore(0);
        UpdateLabelGold(0);

        UpdateInitShow();
    }

    /// <summary>
    /// 更新战斗界面初始化表现
    /// </summary>
    public void UpdateInitShow()
    {
        UpdateHeroShow();

        // 2 is outside the (0, 1] range that UpdateBossHPShow accepts, so this hides the boss
        // slider at the start of a fight.
        UpdateBossHP(2f);
        // Seeds the locally tracked count from saved user data; after this, OnBtnBoomClick
        // decrements only the local copy.
        m_CurShowBoomNum = Global.DataMgr.UserData.BoomNum;
        UpdateBoomNum(m_CurShowBoomNum);

        //根据主角选择的英雄来显示 SuperSkill的 图素
        if (Global.MainPlayerMgr.CurHero != null)
        {
            UpdateSkillPic(Global.MainPlayerMgr.CurHero.ID);
        }
    }

    /// <summary>
    /// 更新战斗新手向导Index 
    /// 1》开始显示SuperSkill介绍
    /// 2》开始显示BoomUse介绍 
    /// </summary>
    public void OnFightGuideStart(int index)
    {
        // Runs only when one of the two fight guides may still open. It enables the buttons, shows
        // the skill list at the player and pauses the game. Any index other than 1 or 2 still
        // pauses but opens no guide.
        if (Global.GuideMgr.IsCanOpen(GuideState.FightForm_BtnSkill) || Global.GuideMgr.IsCanOpen(GuideState.FightForm_BtnBoom))
        {
            UpdateBtnsEnable(true);
            UpdateSkillTrans(true, Global.MainPlayerMgr.CurMainPlayerObj.transform.position);
            Global.CurState = GameState.GamePause;

            if (index == 1)
            {
                Global.GuideMgr.OpenGuide(GuideState.FightForm_BtnSkill, Btn_SuperSkill.transform);
            }
            else if (index == 2)
            {
                Global.GuideMgr.OpenGuide(GuideState.FightForm_BtnBoom, Btn_Boom.transform);
            }
        }
    }

    /// <summary>
    /// 更新SkillList平移
    /// </summary>
    public void UpdateSkillTrans(bool isShow, Vector3 pos)
    {
        //当主角移动到指定区域再平移SkillList
        Vector3 tempTargetPos = pos;
        // Clamps only x between the two border constants; y is taken unchanged from pos.
        if (pos.x < ConstPreference.FIGHTFORM_LEFT_BORDER)
        {
            tempTargetPos.x = ConstPreference.FIGHTFORM_LEFT_BORDER;
        }
        else if (pos.x > ConstPreference.FIGHTFORM_RIGHT_BORDER)
        {
            tempTargetPos.x = ConstPreference.FIGHTFORM_RIGHT_BORDER;
        }

        // No work is done if the list is already in the requested state, so repeated calls do not
        // restart the background fade.
        if (SkillsParent.gameObject.activeInHierarchy == isShow)
        {
            return;
        }

        SkillsParent.gameObject.SetActive(isShow);
        m_bgObj.gameObject.SetActive(isShow);

        if (isShow)
        {
            //添加页面打开效果
            Global.GUIMgr.AddTweenAlpha(m_bgObj.gameObject, 0f, 1f, 0.5f, 0.1f, UITweener.Style.Once);
            // Keeps the list's own z and moves it to the clamped position. The position is applied
            // only when showing.
            SkillsParent.transform.localPosition = new Vector3(tempTargetPos.x, tempTargetPos.y, SkillsParent.transform.localPosition.z);
        }
    }

    private IEnumerator CloseBGLater()
    {
        // Waits 0.2 seconds, then hides the background.
        yield return new WaitForSeconds(0.2f);
        m_bgObj.gameObject.SetActive(false);
    }

    #region 得分更新

    /// <summary>
    /// 得分更新
    /// </summary>
    public void UpdateScore(int curScore)
    {
        // Skips equal values, so no coroutine starts for a zero difference, and the division below
        // never divides by zero.
        if (curScore == m_lastScore)
        {
            return;
        }

        // Runs on Main.Instance rather than on this component, so the animation does not depend on
        // this form's coroutine host.
        Main.Instance.StartCoroutine(UpdateScoreShow(curScore));
    }

    private IEnumerator UpdateScoreShow(int curScore)
    {
        // Integer division: a gain of 30 gives 2, while any gain above 60 gives 0, and then the
        // loop never yields and finishes within one frame.
        int splitFrame = 60 / (curScore - m_lastScore);
        // Steps by 10. For 0→30 it shows 0, 10, 20 and 30. For 0→25 it shows 0, 10 and 20, and the
        // line after the loop writes the exact 25.
        for (int i = m_lastScore; i <= curScore; i += 10)
        {
            UpdateLabelScore(i);

            if (splitFrame > 0)
            {
                // Unity resumes a coroutine that yields an int on the next frame, so each pass
                // waits one frame, whatever the value is.
                yield return splitFrame;
            }
        }
        UpdateLabelScore(curScore);

        // The baseline moves only here, so an UpdateScore call made during the animation still
        // compares against the old value.
        m_lastScore = curScore;
        yield return null;
    }

    private void UpdateLabelScore(int num)
    {
        Label_Score.text = num.ToString();
    }
    #endregion

    #region Gold更新

    /// <summary>
    /// Gold更新
    /// </summary>
    public void UpdateGold(int curGold)
    {
        if (curGold == m_lastGold)
        {
            return;
        }

        Main.Instance.StartCoroutine(UpdateGoldShow(curGold));
    }

    private IEnumerator UpdateGoldShow(int curGold)
    {
        // Same scheme as the score, but here the loop steps by 1. For a gain of 20 the factor is
        // 3, which means one label update per frame. For a gain of 100 it is 0 and the count
        // finishes in one frame.
        int splitFrame = 60 / (curGold - m_lastGold);
        for (int i = m_lastGold; i <= curGold; i++)
        {
            UpdateLabelGold(i);

            if (splitFrame > 0)
            {
                yield return splitFrame;
            }
        }
        UpdateLabelGold(curGold);

        m_lastGold = curGold;
        yield return null;
    }

    private void UpdateLabelGold(int num)
    {
        Label_Gold.text = num.ToString();
    }
    #endregion

    /// <summary>
    /// 更新Skill按钮的可用性
    /// </summary>
    public void UpdateBtnsEnable(bool isEnable)
    {
        // The flag applies to all three action buttons together; the gift button is not touched.
        Btn_Boom.isEnabled = isEnable;
        Btn_SuperSkill.isEnabled = isEnable;
        Btn_Skill.isEnabled = isEnable;
    }

    /// <summary>
    /// 更新Boom道具次数
    /// </summary>
    /// <param name="num"></param>
    public void UpdateBoomNum(int num)
    {
        m_CurShowBoomNum = num;
        // Zero or a negative count shows the cover in place of the number label.
        if (num <= 0)
        {
            Sprite_BoomCover.gameObject.SetActive(true);
            Label_BoomNum.gameObject.SetActive(false);
        }
        else
        {
            Sprite_BoomCover.gameObject.SetActive(false);
            Label_BoomNum.gameObject.SetActive(true);
            Label_BoomNum.text = num.ToString();
        }
    }

    #region Hero相关表现

    /// <summary>
    /// 更新英雄状态显示
    /// </summary>
    public void UpdateHeroShow()
    {
        UpdateHeroHeadIcon();
        UpdateHeroHP(1f);
    }

    /// <summary>
    /// 更新英雄头像显示
    /// </summary>
    public void UpdateHeroHeadIcon()
    {
        // The atlas is set before the sprite name so that the name resolves in FightAtlas.
        Sprite_HeroHead.atlas = Global.GUIMgr.FightAtlas;

        // The ID is zero-padded to three digits: hero 7 gives "ui_head_007".
        string headName = string.Format("ui_head_{0:D3}", Global.MainPlayerMgr.CurHero.ID);
        Sprite_HeroHead.spriteName =headName;
        // Resizes the sprite to the chosen image's native pixel size.
        Sprite_HeroHead.MakePixelPerfect();
    }

    /// <summary>
    /// 更新生命条显示
    /// </summary>
    public void UpdateHeroHP(float HPpercent)
    {
        // The bar is 320 pixels at full health: a value of 0.5 gives a width of 160 and 0 gives 0.
        Sprite_Hp.width = (int)(320f * HPpercent);
    }

    /// <summary>
    /// 更新 Super技能头像显示
    /// </summary>
    public void UpdateSkillPic(ushort heroID=1)
    {
        if (Sprite_SkillPic != null)
        {
            // Hero 3 gives "skill31" for the normal skill and "skill32" for the super skill.
            Sprite_SkillPic.spriteName = string.Format("skill{0}1", heroID);
        }

        if (Sprite_SuperSkillPic != null)
        {
            Sprite_SuperSkillPic.spriteName = string.Format("skill{0}2", heroID);
        }
    }

    /// <summary>
    /// 更新BOSS 血量 显示状态
    /// </summary>
    public void UpdateBossHPShow(float HPpercent)
    {
        if (Slider_BossHP == null)
        {
            return;
        }

        bool isShow = false;

        // The slider is shown only for values in (0, 1]: a dead boss (0) and the sentinel 2 used
        // at fight start both hide it.
        if (HPpercent <= 0f || HPpercent > 1f)
        {
            isShow = false;
        }
        else
        {
            isShow = true;
        }

        Slider_BossHP.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 更新BOSS 血量显示
    /// </summary>
    public void UpdateBossHP(float HPpercent)
    {
        if (Slider_BossHP == null)
        {
            return;
        }

        // Visibility is decided first; the value is then written even when the slider is hidden.
        UpdateBossHPShow(HPpercent);

        Slider_BossHP.value = HPpercent;
    }
    #endregion

    #region 血量条相关表现
    /// <summary>
    /// 显示目标怪物上的血量条
    /// </summary>
    public void AddMonsterHPBar2Target(Monster target)
    {
        // Creates an HP bar from prefab E9001 and points its HPBarFollow at the monster; parenting
        // it under EffectListParent lets CleanUIEffect remove it.
        GameObject monsterHPBar = Instantiate(Resources.Load("Prefabs/GUI/E9001", typeof(GameObject))) as GameObject;
        //将生成的 HPBar 摆放到 EffectListParent 的 ChildList 里面
        HPBarFollow target_HPBarFollow = monsterHPBar.GetComponent<HPBarFollow>();
        target_HPBarFollow.targetMonster = target;
        monsterHPBar.transform.parent = EffectListParent;
    }
    #endregion

    #region  特效相关表现

    /// <summary>
    /// 做连击数显示
    /// </summary>
    public void AddUICOMBEffect(float destoryTime = 2f)
    {
        GameObject tempEffectObj = null;
        // Unity names instances "<prefab>(Clone)", so this finds an E9004 combo counter that is
        // still alive. Finding one continues the combo, and not finding one starts a new one at 1.
        Transform tempEffectTran = EffectListParent.FindChild("E9004(Clone)");
        if (tempEffectTran != null)
        {
            tempEffectObj = tempEffectTran.gameObject;
            m_CurCombNum++;
        }
        else
        {
            m_CurCombNum = 1;
            tempEffectObj = Instantiate(Resources.Load("Prefabs/GUI/E9004", typeof(GameObject))) as GameObject;
            //将生成的物体添加到EffectListParent的 ChildList 里面
            tempEffectObj.transform.parent = EffectListParent;
            // A new counter is placed at a fixed local offset of (-200, 300).
            tempEffectObj.transform.localPosition = new Vector3(-200f, 300f, 0f);
        }

        // The first hit of a combo stays hidden, and the counter appears from the second
        // consecutive hit, showing "2".
        if (m_CurCombNum > 1)
        {
            tempEffectObj.SetActive(true);
        }
        else
        {
            tempEffectObj.SetActive(false);
        }

        Effect target_Effect = tempEffectObj.GetComponent<Effect>();
        // The existing Effect is replaced with a fresh one on every hit, so the object always
        // carries an Effect with this call's DestoryTime and alpha change off.
        Destroy(target_Effect);

        target_Effect = tempEffectObj.AddComponent<Effect>();
        target_Effect.IsOpenAlphaChange = false;
        target_Effect.DestoryTime = destoryTime;

        // Each hit pops the counter from half size to full size over 0.2 seconds, after a
        // 0.1-second delay.
        Global.GUIMgr.AddTweenScale(tempEffectObj, new Point(0.5f * Vector2.one), new Point(Vector2.one), 0.2f, 0.1f, UITweener.Style.Once);

        UILabel target_UILabel = tempEffectObj.GetComponentInChildren<UILabel>();
        if (target_UILabel == null)
        {
            return;
        }

        target_UILabel.text = m_CurCombNum.ToString();
    }

    /// <summary>
    /// 游戏得分表现
    /// </summary>
    public void AddSorceEffect(Point targetScreenPos, int scoreValue = 0)
    {
        // Spawns a "+value" label from E9002, so a value of 50 shows "+50".
        GameObject tempEffectObj = Instantiate(Resources.Load("Prefabs/GUI/E9002", typeof(GameObject))) as GameObject;
        UILabel tempEffect_Label = tempEffectObj.GetComponent<UILabel>();
        tempEffect_Label.text = string.Format("+{0}", scoreValue);
        //将生成的物体添加到EffectListParent的ChildList里面
        tempEffectObj.transform.parent = EffectListParent;

        // Without a position, the label keeps its prefab local position under EffectListParent.
        if (targetScreenPos == null)
        {
            return;
        }

        Vector3 tempTargetPos = new Vector3(targetScreenPos.x, targetScreenPos.y, 0f);
        // Lifts the label 40 units above the given screen point.
        tempTargetPos.y += 40f;
        tempEffectObj.transform.localPosition = tempTargetPos;
    }

    /// <summary>
    /// 添加战斗结算的表现
    /// </summary>
    public void AddBossKillEffect(Point targetScreenPos, int levelValue = 0)
    {
        GameObject tempEffectObj = Instantiate(Resources.Load("Prefabs/GUI/E9005", typeof(GameObject))) as GameObject;

        UISprite main_Sprite = tempEffectObj.transform.FindChild("word1").GetComponent<UISprite>();
        UISprite secondary_Sprite = tempEffectObj.transform.FindChild("word2").GetComponent<UISprite>();
        UISprite thirdary_Sprite = tempEffectObj.transform.FindChild("word3").GetComponent<UISprite>();

        // Grades map to 3 → "perfect" S S, 2 → "cool" S, 1 → "great" A, and any other value →
        // "good" B. Only grade 3 shows the third letter sprite.
        if (levelValue == 3)
        {
            main_Sprite.spriteName = "ui_perfect";
            main_Sprite.MakePixelPerfect();
            secondary_Sprite.spriteName = "ui_S";
            thirdary_Sprite.spriteName = "ui_S";
            thirdary_Sprite.enabled = true;
        }
        else if (levelValue == 2)
        {
            main_Sprite.spriteName = "ui_cool";
            main_Sprite.MakePixelPerfect();
            secondary_Sprite.spriteName = "ui_S";
            thirdary_Sprite.enabled = false;
        }
        else if (levelValue == 1)
        {
            main_Sprite.spriteName = "ui_great";
            main_Sprite.MakePixelPerfect();
            secondary_Sprite.spriteName = "ui_A";
            thirdary_Sprite.enabled = false;
        }
        else
        {
            main_Sprite.spriteName = "ui_good";
            main_Sprite.MakePixelPerfect();
            secondary_Sprite.spriteName = "ui_B";
            thirdary_Sprite.enabled = false;
        }
        //将生成的物体添加到EffectListParent的 ChildList 里面
        tempEffectObj.transform.parent = EffectListParent;

        if (targetScreenPos == null)
        {
            return;
        }

        Vector3 tempTargetPos = new Vector3(targetScreenPos.x, targetScreenPos.y, 0f);
        // Places the banner 80 units above the point; the iTween call then floats it a further 100
        // units up over 3 seconds after a 0.5-second delay, in local space.
        tempTargetPos.y += 80f;
        tempEffectObj.transform.localPosition = tempTargetPos;

        //添加延迟效果表现
        iTween.MoveAdd(tempEffectObj, iTween.Hash("y", 100F, "time", 3F, "delay", 0.5f, "islocal", true));
    }

    /// <summary>
    /// 添加UI表现特效
    /// </summary>
    public void AddUIEffect(ushort id, float DestoryTime = 0)
    {
        // The ID is formatted as a four-digit prefab name: 9004 gives "E9004" and 12 gives
        // "E0012".
        string tempName = string.Format("E{0:D4}", id);

        GameObject tempEffectObj = Instantiate(Resources.Load("Prefabs/GUI/" + tempName, typeof(GameObject))) as GameObject;
        //将生成的物体添加到EffectListParent的ChildList里面
        tempEffectObj.transform.parent = EffectListParent;
        tempEffectObj.transform.localPosition = Vector3.zero;

        Effect tempEffect = tempEffectObj.GetComponent<Effect>();

        // A DestoryTime of 0, or a prefab without an Effect component, leaves the prefab's own
        // settings in place.
        if (tempEffect == null || DestoryTime == 0)
        {
            return;
        }

        tempEffect.DestoryTime = DestoryTime;
    }

    /// <summary>
    /// 清除界面的表现特效
    /// </summary>
    public void CleanUIEffect()
    {
        Transform _temp_Tran = null;
        // Unity's Destroy is deferred to the end of the frame, so childCount stays the same during
        // the loop and every index still points to a child.
        for (int i = 0; i < EffectListParent.childCount;i++ )
        {
            _temp_Tran = EffectListParent.GetChild(i);
            Destroy(_temp_Tran.gameObject);
        }
    }


    /// <summary>
    /// 道具使用提示
    /// </summary>
    public void AddUseItemUIEffect(int effID)
    {
        GameObject tempEffectObj = Instantiate(Resources.Load("Prefabs/GUI/E9008", typeof(GameObject))) as GameObject;
        tempEffectObj.transform.parent = EffectListParent;

        Vector3 tempEffPos = tempEffectObj.transform.localPosition;
        // The hint is placed 100 units above the main player's screen position, keeping the
        // prefab's z.
        tempEffectObj.transform.localPosition = new Vector3(Global.MainPlayerMgr.MainPlayer.ScreenPos.x, Global.MainPlayerMgr.MainPlayer.ScreenPos.y + 100f, tempEffPos.z);

        UILabel word_left = tempEffectObj.transform.FindChild("word").GetComponent<UILabel>();
        UILabel word_right = tempEffectObj.GetComponentInChildren<UILabel>();
        UISprite BGKuang = tempEffectObj.GetComponentInChildren<UISprite>();

        string temp_Name = null;

        // IDs 2, 4, 7, 8 and 9 select entries 0 to 4 of ItemEffectNameList, each with its own
        // colour. Any other ID leaves the text null and the prefab colours unchanged.
        if (effID == 2)
        {
            temp_Name = ConstString.ItemEffectNameList[0];
            word_right.effectColor = ConstPreference.UI_YELLOW;
            word_left.effectColor = ConstPreference.UI_YELLOW;
            BGKuang.color = ConstPreference.UI_YELLOW;
        }
        else if (effID == 4)
        {
            temp_Name = ConstString.ItemEffectNameList[1];
            word_right.effectColor = ConstPreference.UI_GREEN;
            word_left.effectColor = ConstPreference.UI_GREEN;
            BGKuang.color = ConstPreference.UI_GREEN;
        }
        else if (effID == 7)
        {
            temp_Name = ConstString.ItemEffectNameList[2];
            word_right.effectColor = ConstPreference.UI_ICEBOOM_COLOR;
            word_left.effectColor = ConstPreference.UI_ICEBOOM_COLOR;
            BGKuang.color = ConstPreference.UI_ICEBOOM_COLOR;
        }
        else if (effID == 8)
        {
            temp_Name = ConstString.ItemEffectNameList[3];
            word_right.effectColor = ConstPreference.UI_THUNDERBOOM_COLOR;
            word_left.effectColor = ConstPreference.UI_THUNDERBOOM_COLOR;
            BGKuang.color = ConstPreference.UI_THUNDERBOOM_COLOR;
        }
        else if (effID == 9)
        {
            temp_Name = ConstString.ItemEffectNameList[4];
            word_right.effectColor = ConstPreference.UI_FIREBOOM_COLOR;
            word_left.effectColor = ConstPreference.UI_FIREBOOM_COLOR;
            BGKuang.color = ConstPreference.UI_FIREBOOM_COLOR;
        }

        // Both labels get the same text; only the outline colour and the background frame colour
        // differ by item.
        word_right.text = temp_Name;
        word_left.text = temp_Name;
    }
    #endregion

    #region 按钮技能CD冷却表现
    /// <summary>
    /// 更新技能炸弹按钮遮罩的百分比
    /// </summary>
    /// <param name="percent"></param>
    private void UpdateBtnBoomCDPercent(float percent)
    {
        if (Sprite_BoomCover != null)
        {
            Sprite_BoomCover.gameObject.SetActive(true);
            // The cover shrinks as the cooldown progresses: 0.25 complete leaves 0.75 of the
            // button covered. Unlike the skill cover, this one stays visible at 1.
            Sprite_BoomCover.fillAmount = 1f - percent;
        }
    }

    private void UpdateBtnSuperSkillCDPercent(float percent)
    {
        if (Sprite_SuperSkillCover != null)
        {
            Sprite_SuperSkillCover.gameObject.SetActive(true);
            Sprite_SuperSkillCover.fillAmount = 1f - percent;
        }
    }

    public void UpdateBtnSkillCDPercent(float percent)
    {
        if (Sprite_SkillCover != null)
        {
            // A value of 1 or more means the cooldown is complete, so the cover is hidden instead
            // of being drawn at zero fill.
            if (percent >= 1f)
            {
                Sprite_SkillCover.gameObject.SetActive(false);
            }
            else
            {
                Sprite_SkillCover.gameObject.SetActive(true);
                Sprite_SkillCover.fillAmount = 1f - percent;
            }
        }
    }
    #endregion

    void Update()
    {
        // Paused frames skip every HUD update, including the bomb cooldown sweep.
        if (Global.CurState == GameState.GamePause)
        {
            //游戏暂停中 血量增加等效果不再显示避免UI 显示和逻辑不同步
            return;
        }

        #region SkillCD

        // Reads CurHero each frame with no null check, so a current hero must exist while this
        // form runs.
        if (Global.MainPlayerMgr.CurHero.IsSkillCDing)
        {
            UpdateBtnSkillCDPercent(Global.MainPlayerMgr.CurHero.CurSkillCDPercent);
        }
        else
        {
            // Outside a cooldown the covers are forced off, which clears any cover left from the
            // previous cooldown.
            Sprite_SkillCover.gameObject.SetActive(false);
        }

        if (Global.MainPlayerMgr.CurHero.IsSuperSkillCDing)
        {
            UpdateBtnSuperSkillCDPercent(Global.MainPlayerMgr.CurHero.CurSuperSkillCDPercent);
        }
        else
        {
            Sprite_SuperSkillCover.gameObject.SetActive(false);
        }

        #endregion

        UpdateBoomCD();
    }

    #region DragonBoom相关CD逻辑表现

    /// <summary>
    /// 更新炸弹冷却CD
    /// </summary>
    public void UpdateBoomCD()
    {
        if (m_IsBoomCDing)
        {
            m_TimeNow = Time.time;
            float timeSpan = m_TimeNow - m_LastBoomTime;
            // DRAGONBOOM_CD is in seconds: with a 10-second cooldown and 4 seconds elapsed, the
            // percent is 0.4 and 0.6 of the button stays covered.
            m_CurBoomCDPercent = timeSpan / ConstPreference.DRAGONBOOM_CD;
            UpdateBtnBoomCDPercent(m_CurBoomCDPercent);

            if (timeSpan > ConstPreference.DRAGONBOOM_CD)
            {
                m_CurBoomCDPercent = 1f;
                m_IsBoomCDing = false;
                // Once the cooldown ends, the cover stays on only when no bombs are left, as
                // UpdateBoomNum would show it, and it is reset to full fill for that case.
                Sprite_BoomCover.gameObject.SetActive(m_CurShowBoomNum <= 0);
                Sprite_BoomCover.fillAmount = 1f;
            }
        }
    }

    #endregion

    #region 按钮回调逻辑区域
    /// <summary>
    /// 暂停按钮点击事件
    /// </summary>
    public void OnBtnPauseClick()
    {
        if (Global.CurState == GameState.GamePause)
        {
            // Clicking while paused resumes at once; the pause branch below turns slow motion off
            // and pauses only on the next frame.
            Global.CurState = GameState.Gaming;
        }
        else
        {
            //暂停前 先关掉慢动作(下一帧打开慢动作)
            Global.MainPlayerMgr.IsSlowDownEnable = false;
            // Started by name, which needs this component active; the pause takes effect one frame
            // after slow motion is turned off.
            StartCoroutine("WaitOneFlamePause");
            Global.GUIMgr.OpenPanelView("Tips_PauseForm", string.Empty);
        }
    }

    /// <summary>
    /// 技能按钮点击
    /// </summary>
    public void OnBtnSkillClick()
    {
        Hero curHero = Global.MainPlayerMgr.CurHero;

        // The click is ignored while the normal skill is cooling down.
        if (!curHero.IsSkillCDing)
        {
            curHero.UseNormalSkill();
        }
    }

    /// <summary>
    /// super技能按钮点击
    /// </summary>
    public void OnBtnSuperSkillClick()
    {
        // On the first super skill press during the guide, the guide closes, the buttons are
        // disabled and play resumes one frame later. The skill below is still used in the same
        // click.
        if (Global.GuideMgr.IsCanOpen(GuideState.FightForm_BtnSkill))
        {
            //如果首次触发点击Super释放技能  关闭前引导框
            Global.GuideMgr.CloseGuide(GuideState.FightForm_BtnSkill, Btn_SuperSkill.transform);
            UpdateBtnsEnable(false);
            StartCoroutine("WaitOneFlame");
        }

        Hero curHero = Global.MainPlayerMgr.CurHero;

        if (!curHero.IsSuperSkillCDing)
        {
            curHero.UseSuperSkill();
        }
    }

    /// <summary>
    /// bomb按钮点击
    /// </summary>
    public void OnBtnBoomClick()
    {
        // The bomb guide closes and play resumes the same way as for the super skill, but here the
        // buttons stay enabled.
        if (Global.GuideMgr.IsCanOpen(GuideState.FightForm_BtnBoom))
        {
            //如果首次触发点击Boom释放技能 关闭前引导框
            Global.GuideMgr.CloseGuide(GuideState.FightForm_BtnBoom, Btn_Boom.transform);
            StartCoroutine("WaitOneFlame");
        }

        // Order matters: a click during the cooldown does nothing, an empty stock opens pay form
        // 7, and only then is a bomb consumed.
        if (m_IsBoomCDing == true)
        {
            return;
        }

        if (m_CurShowBoomNum <= 0)
        {
            Global.GUIMgr.UpdatePayForm(7);
            return;
        }

        // The saved stock and the displayed count are decremented separately, and the cooldown
        // timer starts at this click's time.
        Global.DataMgr.UserData.UseBoomItem();

        UpdateBoomNum(--m_CurShowBoomNum);
        m_IsBoomCDing = true;
        m_LastBoomTime = Time.time;
    }

    /// <summary>
    /// 延迟一针解决状态异常
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitOneFlame()
    {
        // Waits one frame before returning to Gaming; the value 1 has no effect on the length.
        yield return 1;
        Global.CurState = GameState.Gaming;
    }

    private IEnumerator WaitOneFlamePause()
    {
        yield return 1;
        Global.CurState = GameState.GamePause;
    }
    #endregion
}
