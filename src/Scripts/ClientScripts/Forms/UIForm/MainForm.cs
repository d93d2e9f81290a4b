/*
 * Drives the main menu. On enabling it loads the selected hero's picture, slides the buttons,
 * picture and name in with staggered delays, and refreshes which gift button is visible. The menu
 * buttons stay disabled until the name slide ends; OnUIInFinished then enables them, updates the
 * new-achievement tag and asks UserData to open the daily form. OnBtnClick dispatches each button
 * by its object name. The two start buttons set the game mode and call UIMoveOut, whose final
 * slide opens HeroSelectForm. OnDisable resets every animated element to its start position and
 * disables the buttons again.
 */
using UnityEngine;

public class MainForm : MonoBehaviour
{

    private Transform m_Tran;

    public UILabel TimeLabel;
    public Transform go_name;
    public Transform go_pic;
    public UIButton btn_start_challange;
    public UIButton btn_start_normal;
    public UIButton btn_shop;
    public UIButton btn_quit;
    public UIButton btn_other;
    public UIButton btn_setting;
    public UIButton btn_achievement;
    public UIButton btn_gift1;
    public UIButton btn_gift2;
    public UISprite sprite_newAchieveTag;

    void Awake()
    {
        m_Tran = transform;
    }

    void Start()
    {

    }

    void OnEnable()
    {
        //更新英雄图
        UpdateHeroPic(Global.DataMgr.UserData.InUseHeroID);

        Global.GUIMgr.UIAddLRInEffect(btn_start_normal.gameObject, -400, 0.3f, 0.1f, false, null);
        Global.GUIMgr.UIAddLRInEffect(btn_start_challange.gameObject, -400, 0.3f, 0.15f, false, null);
        Global.GUIMgr.UIAddLRInEffect(btn_achievement.gameObject, -400, 0.3f, 0.20f, false, null);
        Global.GUIMgr.UIAddLRInEffect(btn_setting.gameObject, -400, 0.3f, 0.25f, false, null);

        Global.GUIMgr.UIAddLRInEffect(btn_shop.gameObject, 400, 0.3f, 0.1f, true, null);
        Global.GUIMgr.UIAddLRInEffect(btn_quit.gameObject, 400, 0.3f, 0.1f, true, null);

        Global.GUIMgr.UIAddLRInEffect(go_pic.gameObject, 800, 0.3f, 0.1f, true, null);
        // The name slide has the longest delay (0.30) and is the only one that carries a callback,
        // so the buttons are enabled only after it ends.
        Global.GUIMgr.UIAddUDInEffect(go_name.gameObject, -300, 0.3f, 0.30f, true, new EventDelegate(OnUIInFinished));

        //更新升级礼包新手礼包等显示
        UpdateGiftBtnShow();
    }

    void OnDisable()
    {
        btn_start_normal.transform.localPosition = new Vector3(600, btn_start_normal.transform.localPosition.y, 0);
        btn_start_challange.transform.localPosition = new Vector3(630, btn_start_challange.transform.localPosition.y, 0);
        btn_achievement.transform.localPosition = new Vector3(500, btn_achievement.transform.localPosition.y, 0);
        btn_setting.transform.localPosition = new Vector3(450, btn_setting.transform.localPosition.y, 0);
        btn_shop.transform.localPosition = new Vector3(-650, btn_shop.transform.localPosition.y, 0);
        btn_quit.transform.localPosition = new Vector3(-650, btn_quit.transform.localPosition.y, 0);
        // The buttons are switched off here, so nothing can be clicked while the next OnEnable
        // slides them in.
        EnabledBtns(false);

        go_pic.transform.localPosition = new Vector3(-1000, go_pic.transform.localPosition.y, 0);
        go_name.transform.localPosition = new Vector3(go_name.transform.localPosition.x, 650, 0);
    }

    void UIMoveOut()
    {
        Global.GUIMgr.UIAddLROutEffect(btn_start_normal.gameObject, 400, 0.2f, 0.1f, null);
        Global.GUIMgr.UIAddLROutEffect(btn_start_challange.gameObject, 400, 0.2f, 0.15f, null);
        Global.GUIMgr.UIAddLROutEffect(btn_achievement.gameObject, 400, 0.3f, 0.20f, null);
        Global.GUIMgr.UIAddLROutEffect(btn_setting.gameObject, 400, 0.3f, 0.25f, null);

        Global.GUIMgr.UIAddLROutEffect(btn_shop.gameObject, -400, 0.3f, 0.1f, null);
        Global.GUIMgr.UIAddLROutEffect(btn_quit.gameObject, -400, 0.3f, 0.1f, null);
        
        Global.GUIMgr.UIAddLROutEffect(go_pic.gameObject, -800, 0.3f, 0.1f, null);
        // Only the name slide carries a callback; HeroSelectForm opens when it ends.
        Global.GUIMgr.UIAddUDOutEffect(go_name.gameObject, 300, 0.3f, 0.25f, new EventDelegate(OnUIOutFinished));
    }


    //==显示内容更改==
    void UpdateHeroPic(ushort id)
    {
        UITexture curHero = go_pic.GetComponent<UITexture>();
        // D4 zero-pads the id, so hero 7 loads Textures/P0007. If no texture is found, the picture
        // keeps its previous texture.
        string path = string.Format("Textures/P{0:D4}", id);
        Texture tex = Resources.Load(path, typeof(Texture)) as Texture;
        if (!tex)
            return;
        curHero.mainTexture = tex;
        curHero.MakePixelPerfect();
    }

  

    void OnUIInFinished()
    {
        EnabledBtns(true);
        UpdateNewAchievementTag();
        Global.DataMgr.UserData.OpenDailyForm();
    }

    /// <summary>
    /// Toggles the UIButton component of the seven menu buttons, not their visibility. The two gift
    /// buttons are not included and keep their state.
    /// </summary>
    void EnabledBtns(bool isOpen)
    {
        btn_start_normal.enabled = isOpen;
        btn_start_challange.enabled = isOpen;
        btn_setting.enabled = isOpen;
        btn_achievement.enabled = isOpen;
        btn_shop.enabled = isOpen;
        btn_quit.enabled = isOpen;
        btn_other.enabled = isOpen;
    }

    public void UpdateGiftBtnShow()
    {
        // Exactly one gift button is shown. It is gift1 while the new-player reward can be shown,
        // and gift2 otherwise, including when UserData is null.
        if (Global.DataMgr.UserData != null && Global.DataMgr.UserData.IsCanShowNewGuyReward())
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
    /// 更新是否有新的成就被领取了
    /// </summary>
    public void UpdateNewAchievementTag()
    {
        bool isHasNewAchieve = Global.AchieveMgr.CheckNewAchieveGet();
        sprite_newAchieveTag.gameObject.SetActive(isHasNewAchieve);
    }


    #region
    public void OnBtnClick()
    {
        // Handlers are chosen by the clicked object's name, so a button whose scene name matches
        // no branch, or an empty branch, does nothing.
        string name = UIButton.current.name;
        Debug.Log(name + ":Click");
        if (name == "btn_start_challange")
        {
            OnBtnStartChallangeClick();
        }
        else if (name == "btn_start_normal")
        {
            OnBtnStartNormalClick();
        }
        else if (name == "btn_rank")
        {
            Global.GUIMgr.OpenPanelView("Tips_RankForm", string.Empty);
        }
        else if (name == "btn_setting")
        {
            Global.GUIMgr.OpenPanelView("Tips_SettingForm", string.Empty);
        }
        else if (name == "btn_mail")
        {
            Global.PurchaseMgr.DXSDK_MoreGame();
        }
        else if (name == "btn_shop")
        {
            Global.GUIMgr.OpenShop();
        }
        else if (name == "btn_quit")
        {
            OnBtnQuitClick();
        }
        else if (name == "btn_other")
        {
        }
        else if (name == "btn_share")
        {
        }
        else if (name == "btn_teamInfo")
        {
        }
        else if (name == "btn_achievement")
        {
            Global.GUIMgr.OpenPanelView("AchievementForm", string.Empty);
        }
        else if (name == "btn_gift1")
        {
            Global.GUIMgr.UpdatePayForm(1);
        }
        else if (name == "btn_gift2")
        {
            Global.GUIMgr.UpdatePayForm(3);
        }
    }

    void OnBtnQuitClick()
    {
        // OnQuit is passed as the confirm callback, so the application quits only after the player
        // accepts the dialog.
        Global.ShowOkRoNoDialog("是否确定退出游戏?", "退出游戏", false, "确认", "取消", OnQuit, null);
    }

    void OnQuit()
    {
        Application.Quit();
    }

    void OnBtnStartChallangeClick()
    {
        // Challenge needs the highest normal scene id to be above 1002. For example, 1003 passes,
        // while 1002 shows the tip instead.
        if (Global.DataMgr.UserData.CurNormalMaxSceneLevelID > 1002)
        {
            Global.CharacterMgr.CurMode = 2;
            // Mode 2 is set before the slide-out; SelectHeroForm's next button later reads it to
            // choose item selection.
            UIMoveOut();
        }
        else
        {
            Global.GUIMgr.ShowAchievementTip("通过第三关后开启");
        }
    }

    void OnBtnStartNormalClick()
    {
        //挑战模式退出变为经典模式
        if (Global.CharacterMgr.CurMode == 2)
        {
            // Only mode 2 is switched back to standard here; any other mode is kept.
            Global.CharacterMgr.CurMode = GameMode.STANDARD_MODE;
        }
        UIMoveOut();
    }
    #endregion

    public void OnUIOutFinished()
    {
        Global.GUIMgr.OpenPanelView("HeroSelectForm", string.Empty);
    }


}
