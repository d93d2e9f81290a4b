/*
 * Drives the post-fight result panel. OnEnable slides the buttons and the panel in, and when the
 * panel's tween finishes, OnUIComeFinished writes the fight result to user data, reports
 * analytics, animates stars and effects, and sets m_NumRollingState to 1. Update then rolls the
 * gold, kill and score labels in that order, each state advancing the counter by one once its
 * label reaches the target. Mode 2 skips stars and win or loss handling. Otherwise UpdateInitShow
 * must set m_IsWin before the slide-in tween finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tools/Forms/FightResultForm
/// 战斗结算界面
/// </summary>
public class FightResultForm : MonoBehaviour
{
    #region 属性

    /// <summary>
    /// 最终得分
    /// </summary>
    public UILabel Label_FinalScore;

    /// <summary>
    /// 最终代币
    /// </summary>
    public UILabel Label_FinalGold;

    /// <summary>
    /// 额外魂获益
    /// </summary>
    public UILabel Label_SoulAddPercent;

    /// <summary>
    /// 击杀数
    /// </summary>
    public UILabel Label_FinalKilled;

    /// <summary>
    /// The label's parent is hidden in mode 2, and in other modes the label shows the star grade as
    /// "xN".
    /// </summary>
    public UILabel Label_AppleNum;
    public UILabel Label_FightResultWord;

    /// <summary>
    /// 点击回主界面按钮
    /// </summary>
    public UIButton btn_home;

    /// <summary>
    /// 再来一次按钮
    /// </summary>
    public UIButton btn_again;

    public UIButton btn_gift1;
    public UIButton btn_gift2;

    /// <summary>
    /// Panel that slides in from above; its tween's finish callback starts the result flow.
    /// </summary>
    public Transform go_UpDown;
    public Transform go_bgRotate;
    public Transform go_newRecord;

    /// <summary>
    /// 星星列表
    /// </summary>
    public UISprite[] Sprite_StarList;

    /// <summary>
    /// 位置组件
    /// </summary>
    private Transform m_Tran;

    /// <summary>
    /// 数字滚动状态
    /// </summary>
    private int m_NumRollingState = 0;

    /// <summary>
    /// 当前分数
    /// </summary>
    private float curScore = 0;

    /// <summary>
    /// 当前宝石数量
    /// </summary>
    private float curGold = 0;

    /// <summary>
    /// 当前击杀数
    /// </summary>
    private float curKilled = 0;

    /// <summary>
    /// 数字滚动速度
    /// </summary>
    private float rollingSpeed = 0;

    /// <summary>
    /// 本场战斗是否赢了
    /// </summary>
    private bool m_IsWin = false;

    /// <summary>
    /// 玩家最新数据
    /// </summary>
    private RUserData curUserData;

    /// <summary>
    /// 特效出现次数
    /// </summary>
    private int m_EffectCount = 0;

    /// <summary>
    /// 显示星星index
    /// </summary>
    private int m_StarNumIndex = 0;
    #endregion

    void Awake()
    {
        m_Tran = transform;
    }

    void Start()
    {
    }

    void OnStartEffect()
    {
        // Offsets are multiples of 20 horizontally and 40 vertically; a roll of -3 gives x = -60.
        int offsetX = Global.RandomRange(-10, 10) * 20;
        int offsetY = Global.RandomRange(5, 10) * 40;

        Global.GUIMgr.AddEffect2UITop(3102, new Point(offsetX, offsetY));

        // Post-increment: calls with counts 0 to 3 pass and the fifth call (count 4) cancels, so
        // each InvokeRepeating spawns five effects before the count resets for the next run.
        if (m_EffectCount++ > 3)
        {
            CancelInvoke("OnStartEffect");
            m_EffectCount = 0;
        }
    }

    /// <summary>
    /// 窗口启动时的计算方法
    /// </summary>
    void OnEnable()
    {
        curUserData = Global.DataMgr.UserData;
        // The game enters GameRestart as soon as the panel appears.
        Global.CurState = GameState.GameRestart;

        //添加页面打开效果纯表现
        Global.GUIMgr.UIAddLRInEffect(btn_home.gameObject, 170f, 0.3f, 0.1f, true, null);
        Global.GUIMgr.UIAddLRInEffect(btn_again.gameObject, -400f, 0.3f, 0.1f, false, null);
        // Only this tween carries a callback, so OnUIComeFinished runs after the panel has
        // finished sliding in.
        Global.GUIMgr.UIAddUDInEffect(go_UpDown.gameObject, -600f, 0.3f, 0.2f, true, new EventDelegate(OnUIComeFinished));
        //设置星星初始灰色显示
        for (int i = 0; i < Sprite_StarList.Length; i++)
        {
            Sprite_StarList[i].color = Color.gray;
        }
    }

    #region 状态表现函数

    /// <summary>
    /// 战斗结算界面 界面弹出框 移动完毕后调用
    /// </summary>
    private void OnUIComeFinished()
    {
        string levelName = Global.CharacterMgr.LoopRound.ToString();
        // Mode 2 records the result with (1, false), shows no stars, plays the effects and starts
        // rolling immediately.
        if (Global.CharacterMgr.CurMode == 2)
        {
            Umeng.GA.FinishLevel( levelName);
            TDGAMission.OnCompleted(levelName);

            Global.DataMgr.UserData.UpdateFightResultData(1, false);
            Label_AppleNum.gameObject.SetActive(false);
            InvokeRepeating("OnStartEffect", 0.4f, 0.8f);
            m_NumRollingState = 1;
            return;
        }

        //额外说明：战斗失败情况下没有星级评定，所有这里只处理胜利的情况      
        Global.DataMgr.UserData.UpdateFightResultData(0, m_IsWin);

        if (m_IsWin)
        {
            if (Global.CharacterMgr.LoopRound == 1001)
            {
                Umeng.Analytics.Event("event_endLevel1");
                TalkingDataGA.OnEvent("event_endLevel1", null);
            }
            else if (Global.CharacterMgr.LoopRound == 1002)
            {
                Umeng.Analytics.Event("event_endLevel2");
                TalkingDataGA.OnEvent("event_endLevel2", null);
            }
            Umeng.GA.FinishLevel(levelName);
            TDGAMission.OnCompleted(levelName);

            //开始胜利的星级表现
            StartCoroutine("UpdateStarShow", curUserData.CurLevelAssess);
            // A grade of 2 shows "x2" and starts the count at 2 for the star callbacks to count
            // down.
            m_StarNumIndex = curUserData.CurLevelAssess;
            Label_AppleNum.gameObject.SetActive(true);
            Label_AppleNum.text = string.Format("x{0}", m_StarNumIndex);

            InvokeRepeating("OnStartEffect", 0.4f, 0.8f);

            Global.AudioMgr.PlayEOM(15, true, false);
        }
        else
        {
            Umeng.GA.FailLevel(levelName);
            TDGAMission.OnFailed(levelName, "fightfail");
            // A loss opens pay form 2 and plays sound 17, and then it still rolls the totals.
            Global.GUIMgr.UpdatePayForm(2);
            Global.AudioMgr.PlayEOM(17, true, false);
        }

        m_NumRollingState = 1;
    }

    /// <summary>
    /// 窗口退出时清空数据
    /// </summary>
    void OnDisable()
    {
        // Moves the buttons and the panel back to their off-screen start positions so the next
        // OnEnable slides them in again; CancelInvoke stops any effect spawning still running.
        btn_home.transform.localPosition = new Vector3(-400f, btn_home.transform.localPosition.y, 0f);
        btn_again.transform.localPosition = new Vector3(600f, btn_again.transform.localPosition.y, 0f);
        go_UpDown.transform.localPosition = new Vector3(go_UpDown.transform.localPosition.x, 600f, 0f);
        CancelInvoke();
    }

    /// <summary>
    /// 更新界面初始表现
    /// </summary>
    public void UpdateInitShow(bool isWin = false)
    {
        if (Global.CharacterMgr.CurMode == 2)
        {
            //经典模式
            for (int i = 0; i < Sprite_StarList.Length; i++)
            {
                Sprite_StarList[i].gameObject.SetActive(false);
            }
            go_bgRotate.gameObject.SetActive(true);
            // Mode 2 always shows this text unless UpdateNewRecordShow replaces it with the record
            // text.
            Label_FightResultWord.text = "再接再厉";
            Label_AppleNum.transform.parent.gameObject.SetActive(false);
            UpdateNewRecordShow();
        }
        else
        {
            m_IsWin = isWin;

            if (isWin)
            {
                Label_FightResultWord.text = "战斗胜利";
            }
            else
            {
                Label_FightResultWord.text = "战斗失败";
            }

            go_bgRotate.gameObject.SetActive(isWin);
            Label_AppleNum.transform.parent.gameObject.SetActive(true);

            for (int i = 0; i < Sprite_StarList.Length; i++)
            {
                Sprite_StarList[i].gameObject.SetActive(true);
                Sprite_StarList[i].color = Color.gray;
            }
        }

        Label_FinalScore.text = "0";
        Label_FinalGold.text = "0";
        Label_FinalKilled.text = "0";

        // Shows the gold bonus above 1× as a whole percent: a GoldAddition of 1.25 shows 25%.
        Label_SoulAddPercent.text = string.Format("{0:P0}", Global.DataMgr.UserData.GoldAddition - 1);
        UpdateGiftBtnShow();
    }

    /// <summary>
    /// 更新显示新纪录
    /// </summary>
    public void UpdateNewRecordShow()
    {
        if (Global.DataMgr.UserData.IsNewRecord)
        {
            Label_FightResultWord.text = "突破记录";
            go_newRecord.gameObject.SetActive(true);
        }
        else
        {
            go_newRecord.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 更新礼包显示
    /// </summary>
    public void UpdateGiftBtnShow()
    {
        if (Global.DataMgr.UserData.IsCanShowNewGuyReward())
        {
            btn_gift1.gameObject.SetActive(true);
            btn_gift2.gameObject.SetActive(false);
        }
        else
        {
            btn_gift1.gameObject.SetActive(false);
            btn_gift2.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 更新星星显示
    /// </summary>
    private IEnumerator UpdateStarShow(int assess)
    {
        if (assess == 0)
        {
            yield break;
        }

        // A grade of 2 pops stars 0 and 1 from scale 20 down to 1 and turns them white, and star 2
        // stays gray, with 0.5 seconds between stars.
        for (int i = 0; i < 3; i++)
        {
            if (assess >= i + 1)
            {
                TweenScale tScale = Global.GUIMgr.AddTweenScale(Sprite_StarList[i].gameObject, new Point(20, 20), new Point(1, 1), 0.3f, 0.1f, UITweener.Style.Once);
                tScale.enabled = true;
                EventDelegate.Add(tScale.onFinished, new EventDelegate(OnScaleFinished));
                Sprite_StarList[i].color = Color.white;
            }
            else
            {
                Sprite_StarList[i].color = Color.gray;
            }

            yield return new WaitForSeconds(0.5f);
        }

        yield break;
    }

    /// <summary>
    /// 一个星星显示完毕后调用
    /// </summary>
    private void OnScaleFinished()
    {
        Global.AudioMgr.PlayEOM(21, false, false);
        Global.CameraEffectMgr.StartUICameraShakeEffect(20f, 20f, 0.1f);
        // Removes itself from the tween that just finished, found through UITweener.current, so a
        // reused tween does not fire this again.
        EventDelegate.Remove(UITweener.current.onFinished, OnScaleFinished);
        --m_StarNumIndex;
    }
    #endregion

    #region 滚动数字截止

    /// <summary>
    /// 设置最终分数
    /// </summary>
    private void SetScoreLabel()
    {
        // The step is proportional to the target, so each counter takes about one second of
        // unscaled time: a target of 500 at 0.02 seconds per frame adds 10 per frame.
        rollingSpeed = curUserData.FinalScore * RealTime.deltaTime;
        curScore += rollingSpeed;
        // A target of 0 fails this test on the first frame, so the label shows 0 and the state
        // advances at once.
        if (curScore < curUserData.FinalScore)
        {
            Label_FinalScore.text = curScore.ToString("f0");
        }
        else
        {
            Label_FinalScore.text = curUserData.FinalScore.ToString();
            // Advancing from 3 to 4 ends the rolling; the counter is reset to 0 for the next time
            // the panel is shown.
            m_NumRollingState++;
            curScore = 0;
        }
    }

    /// <summary>
    /// 设置最终的代币数
    /// </summary>
    private void SetGoldLabel()
    {
        rollingSpeed = curUserData.FinalGold * RealTime.deltaTime;
        curGold += rollingSpeed;
        if (curGold < curUserData.FinalGold)
        {
            Label_FinalGold.text = curGold.ToString("f0");
        }
        else
        {
            Label_FinalGold.text = curUserData.FinalGold.ToString();
            m_NumRollingState++;
            curGold = 0;
        }
    }

    /// <summary>
    /// 设置最终击杀数
    /// </summary>
    private void SetKilledLabel()
    {
        rollingSpeed = curUserData.KilledNum * RealTime.deltaTime;
        curKilled += rollingSpeed;
        if (curKilled < curUserData.KilledNum)
        {
            Label_FinalKilled.text = curKilled.ToString("f0");
        }
        else
        {
            Label_FinalKilled.text = curUserData.KilledNum.ToString();
            m_NumRollingState++;
            curKilled = 0;
        }
    }


    void Update()
    {
        switch (m_NumRollingState)
        {
            case 1:
                {
                    //显示最终得到的Gold
                    SetGoldLabel();
                    break;
                }
            case 2:
                {
                    SetKilledLabel();
                    break;
                }
            case 3:
                {
                    //模拟得分的滚动表现
                    SetScoreLabel();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
    #endregion

    #region 按钮回调逻辑区域
    /// <summary>
    /// 回到主界面按钮点击
    /// </summary>
    public void OnGoHomeClick()
    {
        UnityEngine.Debug.Log(UIButton.current.name + ":Click");
        Global.GUIMgr.OpenPanelView("MainForm", string.Empty);
        Global.CurState = GameState.GameClearData;
    }

    /// <summary>
    /// 回到选择人物界面
    /// </summary>
    public void OnReturnSelectSceneClick()
    {
        UnityEngine.Debug.Log(UIButton.current.name + ":Click");
        Global.GUIMgr.OpenPanelView("HeroSelectForm", string.Empty);
        Global.CurState = GameState.GameClearData;
    }

    /// <summary>
    /// 再来一次
    /// </summary>
    public void OnGameAgainClick()
    {
        UnityEngine.Debug.Log(UIButton.current.name + ":Click");
        // The state is set to GameClearData first, and the fight restarts in a later frame.
        Global.CurState = GameState.GameClearData;
        StartCoroutine(PreStartFight());
    }

    private IEnumerator PreStartFight()
    {
        // Unity resumes after one frame for any integer yield, so this delays by a single frame.
        yield return 10;
        //游戏开始函数
        Main.Instance.EnterFightGame();
    }

    /// <summary>
    /// 礼包 Btn点击
    /// </summary>
    public void OnGiftClick()
    {
        string objName = UIButton.current.name;
        // One handler serves both gift buttons: btn_gift1 opens pay form 1 and btn_gift2 opens pay
        // form 3. UpdateGiftBtnShow shows only one of the two buttons at a time.
        if (objName == "btn_gift1")
        {
            Global.GUIMgr.UpdatePayForm(1);
        }
        else if(objName == "btn_gift2")
        {
            Global.GUIMgr.UpdatePayForm(3);
        }
    }
    #endregion
}
