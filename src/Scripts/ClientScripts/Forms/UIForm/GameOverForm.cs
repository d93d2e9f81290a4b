/*
 * Runs the game-over screen. Enabling it sets the game state and slides four parts of the panel
 * in. The last slide's callback records the fight result, shows or hides the new-record mark,
 * starts music and a short burst of random screen effects, then clears the scene, the characters
 * and the player. Disabling puts the slid elements back at fixed start coordinates, so the next
 * enabling animates from the same layout. The home and play-again buttons each open another form
 * and set the state to GameClearData.
 */
using UnityEngine;

public class GameOverForm : MonoBehaviour
{
    public UILabel Label_FinalScore;
    public UILabel Label_FinalGold;
    public UILabel Label_FinalKilled;
    public UILabel Label_FinalKilledBoss;
    public UILabel[] Labels_KilledLevel;
    public Transform go_newRecord;
    public Transform go_headPic;
    public Transform go_panel;
    public Transform go_right;
    public UIButton btn_home;
    private Transform m_Tran;
    private int m_EffectCount;
    private int m_NumRollingState;
    private float curScore;
    private float curGold;
    private float curKilled;
    private float curKilledBoss;
    private float rollingSpeed = 0.0f;

    void Awake()
    {
        m_Tran = transform;
    }

    void Start()
    {



    }
    void OnStartEffect()
    {
        // Effect positions are multiples of 20 horizontally and 40 vertically, picked through
        // Global.RandomRange.
        int x = Global.RandomRange(-10, 10) * 20;
        int y = Global.RandomRange(5, 10) * 40;
        Global.GUIMgr.AddEffect2UITop(3102, new Point(x, y));
        // The post-increment compares the old count, so calls see 0, 1, 2, 3 and 4. The fifth call
        // (4 > 3) stops the repeat, which spawns five effects and resets the counter for the next
        // game over.
        if (m_EffectCount++ > 3)
        {
            CancelInvoke("OnStartEffect");
            m_EffectCount = 0;
        }
    }

    void OnEnable()
    {
        Global.CurState = GameState.GameRestart;
        Global.GUIMgr.UIAddUDInEffect(go_panel.gameObject, -800, 0.3f, 0.1f, true, null);
        Global.GUIMgr.UIAddUDInEffect(go_headPic.gameObject, -540, 0.2f, 0.3f, true, null);
        Global.GUIMgr.UIAddLRInEffect(btn_home.gameObject, 170, 0.3f, 0.3f, true, null);
        // Only this slide passes a callback, so OnUIComeFinished runs once the right-hand part is
        // in place.
        Global.GUIMgr.UIAddLRInEffect(go_right.gameObject, -600, 0.3f, 0.3f, false, new EventDelegate(OnUIComeFinished));
    }

    void OnUIComeFinished()
    {
        InvokeRepeating("OnStartEffect", 0.4f, 0.8f);
        Global.AudioMgr.PlayEOM(15, true, false);

        // The fight result is recorded before UpdateInitShow reads IsNewRecord.
        UpdateUserData();
        UpdateInitShow();

        Global.SceneMgr.CleanScene();
        Global.CharacterMgr.CleanAll();
        Global.MainPlayerMgr.CleanAll();
    }


    /// <summary>
    ///  覆盖掉之前的数据
    /// </summary>
    void UpdateUserData()
    {
        Global.DataMgr.UserData.UpdateFightResultData(1,false);
    }

    public void UpdateInitShow()
    {
        m_NumRollingState = 1;
        if (Global.DataMgr.UserData.IsNewRecord)
        {
            //增加新记录出现特效
            go_newRecord.gameObject.SetActive(true);
        }
        else
        {
            go_newRecord.gameObject.SetActive(false);
        }
    }

    public void OnGoHomeClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
        Global.GUIMgr.OpenPanelView("MainForm", string.Empty);
        Global.CurState = GameState.GameClearData;
    }

    public void OnGameAgainClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
        Global.GUIMgr.OpenPanelView("HeroSelectForm", string.Empty);
        Global.CurState = GameState.GameClearData;
    }

    public void OnShareWeiBoClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
    }

    public void OnShareWeiXinClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
    }

    void OnDisable()
    {
        btn_home.transform.localPosition = new Vector3(-400, btn_home.transform.localPosition.y, 0);
        go_right.transform.localPosition = new Vector3(600, go_right.transform.localPosition.y, 0);
        go_headPic.transform.localPosition = new Vector3(go_headPic.transform.localPosition.x, 800, 0);
        go_panel.transform.localPosition = new Vector3(go_panel.transform.localPosition.x, 800, 0);
    }


}
