/*
 * Runs the game's menu screens from one lazily created shared manager. InitGUI builds the
 * name-to-form dictionary, fetches the UI and tips layers and opens the start screen, and every
 * later call looks forms up by name in UIFormList. OpenPanelView creates a form on first use and
 * shows it on later calls: it is pooled from the "GUI" pool, or instantiated if its name starts
 * with "Tips". Opening any non-Tips form hides every other registered form. Per-form helpers cache
 * the form's component on first lookup and forward data updates, several of them only while that
 * form is active. The rest are NGUI tween helpers for slide-in and slide-out animations, plus
 * utilities for line-breaking label text and moving objects onto GUI render layers.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using GameServer.Pack;


public class GUIManager
{
    /// <summary>
    /// The one shared instance. It is created on first read of Instance and dropped by DeleteMgr,
    /// after which the next read builds a fresh manager whose UIFormList is null until InitGUI runs
    /// again.
    /// </summary>
    private static GUIManager m_Instance;
    public static GUIManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new GUIManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Private so that Instance is the only way to get a manager. It sets nothing, so UIFormList
    /// stays null until InitGUI runs.
    /// </summary>
    private GUIManager()
    {
    }

    /// <summary>
    /// Each asset property below loads its resource from a Resources path on first read and keeps
    /// it. If the load fails the field stays null and the next read tries again.
    /// </summary>
    private UIFont m_DynamicFont;
    public UIFont DynamicFont
    {
        get
        {
            if (m_DynamicFont == null)
            {
                m_DynamicFont = Resources.Load("Font/DynamicFont", typeof(UIFont)) as UIFont;
            }
            return m_DynamicFont;
        }
    }

    private UIAtlas m_CommonAtlas;
    public UIAtlas CommonAtlas
    {
        get
        {
            if (m_CommonAtlas == null)
            {
                m_CommonAtlas = Resources.Load("Atlas/UICommonAtlas", typeof(UIAtlas)) as UIAtlas;
            }
            return m_CommonAtlas;
        }
    }

    private UIAtlas m_HeroPicAtlas;
    public UIAtlas HeroPicAtlas
    {
        get
        {
            if (m_HeroPicAtlas == null)
            {
                m_HeroPicAtlas = Resources.Load("Atlas/UIHeroPicAtlas", typeof(UIAtlas)) as UIAtlas;
            }
            return m_HeroPicAtlas;
        }
    }

    private UIAtlas m_FightAtlas;
    public UIAtlas FightAtlas
    {
        get
        {
            if (m_FightAtlas == null)
            {
                m_FightAtlas = Resources.Load("Atlas/UIFightAtlas", typeof(UIAtlas)) as UIAtlas;
            }
            return m_FightAtlas;
        }
    }

    private UIAtlas m_ItemAtlas;
    public UIAtlas ItemAtlas
    {
        get
        {
            if (m_ItemAtlas == null)
            {
                m_ItemAtlas = Resources.Load("Atlas/UIItemAtlas", typeof(UIAtlas)) as UIAtlas;
            }
            return m_ItemAtlas;
        }
    }
    /// <summary>
    /// Empties the form dictionary, then releases the instance. The form GameObjects are not
    /// destroyed here, only forgotten, and the cached form components and atlases go away with the
    /// old instance.
    /// </summary>
    public static void DeleteMgr()
    {
        if (m_Instance != null)
        {
            m_Instance.ClearMgr();
            m_Instance = null;
        }
    }
    /// <summary>
    /// Empties the name-to-form map without touching the forms' GameObjects or cached component
    /// fields such as m_FightForm. InitGUI must have run first, since UIFormList is null until
    /// then.
    /// </summary>
    public void ClearMgr()
    {
        UIFormList.Clear();
    }

    /// <summary>
    /// Every created form, keyed by the name passed to OpenPanelView. The "Tips" prefix of the key
    /// also decides the layer and whether the form is pooled.
    /// </summary>
    public Dictionary<string, MGObject> UIFormList;
    public Layer m_UILayer;
    public Layer m_UITipsLayer;
    /// <summary>
    /// Forms that PreLoadGUI creates up front. Names opened elsewhere, such as "FightResultForm" or
    /// "Tips_RankForm", are not listed here and are created on their first OpenPanelView call
    /// instead.
    /// </summary>
    public string[] FormNameList = new string[]{
        "StartForm", "MainForm", "FightForm", "HeroSelectForm", "PetSelectForm", 
        "SelectSceneLvForm", "ItemSelectForm",  "Tips_ComfirmForm", "Tips_DailyRewardForm",
        "Tips_PauseForm", "Tips_ReliveForm", "Tips_SettingForm","Tips_ShopForm", "Tips_PayForm"};

    /// <summary>
    /// Returned by PreLoadGUI. No method in this class writes it, so it holds its default of 0.
    /// </summary>
    private float m_loadingPercent;

    /// <summary>
    /// Registers a newly created form under its name. It goes under the tips layer when the name
    /// starts with "Tips", and under the main UI layer otherwise. A null object is ignored, and so
    /// is a name already present, so a second object for the same name is neither parented nor
    /// tracked.
    /// </summary>
    private void AddObjToUIMgr(string name, GameObject obj)
    {
        if (!UIFormList.ContainsKey(name))
        {
            if (obj == null)
            {
                return;
            }
            MGObject uiItem = new MGObject();
            uiItem.DisplayObject = obj;
            if (name.StartsWith("Tips"))
            {
                m_UITipsLayer.AddAsChild(uiItem);
            }
            else
            {
                m_UILayer.AddAsChild(uiItem);
            }
            
            UIFormList.Add(name, uiItem);
        }
    }

    #region MainInitGUI
    /// <summary>
    /// Must run before any other form call, because it creates UIFormList and fetches both layers
    /// that AddObjToUIMgr parents into. Running it again replaces the dictionary and leaves earlier
    /// forms untracked. It then opens the start form and starts the select-scene music.
    /// </summary>
    public void InitGUI()
    {
        UIFormList = new Dictionary<string, MGObject>();

        m_UILayer = Global.LayerMgr.GetLayer(LayerType.UI_LAYER);
        m_UITipsLayer = Global.LayerMgr.GetLayer(LayerType.UITIPS_LAYER);

        OpenPanelView("StartForm");
        Global.AudioMgr.PlayBGM((byte)MusicName.SELECTSCENE, 1.0f);
    }



    /// <summary>
    /// Assigning each atlas property to its own backing field forces all four atlases to load. It
    /// then opens every listed form from the last entry to the first. Each non-Tips open hides all
    /// other registered forms, so the Tips forms opened first are hidden when ItemSelectForm opens
    /// at index 6. With StartForm at index 0, the loop ends with only StartForm showing. Requires
    /// InitGUI first.
    /// </summary>
    public float PreLoadGUI()
    {
        m_ItemAtlas = ItemAtlas;
        m_CommonAtlas = CommonAtlas;
        m_HeroPicAtlas = HeroPicAtlas;
        m_FightAtlas = FightAtlas;
        for (int i = FormNameList.Length - 1; i >= 0; i--)
        {
            OpenPanelView(FormNameList[i]);
        }
        return m_loadingPercent;
    }
    #endregion

    #region UIMethod-Create
    /// <summary>
    /// Builds the resource path as "Prefabs/GUI/" + path + formName, so a non-empty path needs its
    /// own trailing slash: path "Sub/" with "MainForm" gives "Prefabs/GUI/Sub/MainForm". Non-Tips
    /// forms are spawned from the PoolManager pool named "GUI", which must already exist. The new
    /// object is registered before it is returned.
    /// </summary>
    private GameObject CreateForm(string formName, string path = "")
    {
        GameObject form = null;
        string name = "Prefabs/GUI/" + path + formName;
        // Only the pooled branch below uses this Transform asset.
        Transform trans = Resources.Load(name, typeof(Transform)) as Transform;
        if (formName.StartsWith("Tips"))
        {
            //Instantiate from prefab because tips are not pooled.
            form = UnityEngine.Object.Instantiate(Resources.Load(name, typeof(GameObject))) as GameObject;
        }
        else
        {
            form = PoolManager.Pools["GUI"].Spawn(trans).gameObject;
        }

        AddObjToUIMgr(formName, form);

        return form;
    }

    /// <summary>
    /// Shows a form and creates it on first use. Opening a non-Tips form then hides every other
    /// registered form, Tips forms included. Opening a Tips form leaves the current screen visible
    /// underneath.
    /// </summary>
    public void OpenPanelView(string formName, string path = "")
    {
        if (!UIFormList.ContainsKey(formName))
        {
            CreateForm(formName, path);
        }
        else
        {
            MakeFormVisiable(formName);
        }
        if (!formName.StartsWith("Tips"))
        {
            CloseAllButThis(formName);
        }
        
    }
    #endregion

    #region UIMethod-hide&show
    /// <summary>
    /// Unknown names are ignored. MakeFormHidden does the actual hiding and holds its exceptions.
    /// </summary>
    public void ClosePanelView(string formName)
    {
        if (UIFormList.ContainsKey(formName))
        {
            MakeFormHidden(formName);
        }
    }

    /// <summary>
    /// Hides every registered form except formName. The loop only calls SetActive, so the key
    /// collection does not change while it is enumerated.
    /// </summary>
    public void CloseAllButThis(string formName)
    {
        foreach (string name in UIFormList.Keys)
        {
            if (name == formName)
            {
                continue;
            }
            ClosePanelView(name);
        }
    }

    /// <summary>
    /// Keeps every form whose name appears in formNameList and hides the rest. isFind is reset
    /// after each kept key so the next key starts unmatched. Example: keys MainForm, FightForm and
    /// Tips_PayForm with the list ["FightForm", "Tips_PayForm"] hide only MainForm.
    /// </summary>
    public void CloseAllButThis(string[] formNameList)
    {
        bool isFind = false;
        foreach (string name in UIFormList.Keys)
        {
            for (int i = 0; i < formNameList.Length; i++)
            {
                if (name == formNameList[i])
                {
                    isFind = true;
                    break;
                }
            }
            if (isFind == true)
            {
                isFind = false;
                continue;
            }
            ClosePanelView(name);
        }
    }

    /// <summary>
    /// Deactivates the form's GameObject unless its name ends with "Tip", as "Tips_AchievementTip"
    /// does, so such forms stay active through ClosePanelView and both CloseAllButThis overloads.
    /// Names like "Tips_PayForm" end in "Form" and are hidden normally. Missing or destroyed
    /// display objects are skipped.
    /// </summary>
    public void MakeFormHidden(string formName)
    {
        MGObject form = null;
        if (!UIFormList.TryGetValue(formName, out form))
        {
            return;
        }
        if (form.DisplayObject == null)
        {
            return;
        }
        if (!formName.EndsWith("Tip"))
        {
            form.DisplayObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only reactivates a form that already exists. It never creates one, which is why
    /// OpenPanelView handles first use.
    /// </summary>
    public void MakeFormVisiable(string formName)
    {
        MGObject form = null;
        if (!UIFormList.TryGetValue(formName, out form))
        {
            return;
        }
        if (form.DisplayObject == null)
        {
            return;
        }
        form.DisplayObject.SetActive(true);
    }
    #endregion

    #region Common
    /// <summary>
    /// Inserts a newline after every departNum characters, sets the label's text and a height of 25
    /// per line, and returns the line count. Each inserted newline shifts later text by one, hence
    /// the "+ i - 1" offset. For example, length 25 with departNum 10 gives 3 lines, with newlines
    /// at 10 and 21, leaving lines of 10, 10 and 5 characters. With departNum 0 no newlines are
    /// added and the count assumes 35 characters per line. sourceStr must not be null despite its
    /// default.
    /// </summary>
    public int DepartStringPerLine(UILabel targetLabel = null, string sourceStr = null, int departNum = 10)
    {
        int lineNum = 0;
        if (departNum == 0)
        {
            lineNum = Mathf.CeilToInt(sourceStr.Length * 1.0f / 35.0f);
        }
        else
        {
            lineNum = Mathf.CeilToInt(sourceStr.Length * 1.0f / departNum);
            // The loop stops before the last line, so text whose length is an exact multiple gets
            // no trailing newline: length 20 with departNum 10 gives 2 lines and one newline at
            // index 10.
            for (int i = 1; i < lineNum; i++)
            {
                sourceStr = sourceStr.Insert(departNum * i + i - 1, "\n");
            }
        }

        if (targetLabel != null)
        {
            targetLabel.height = lineNum * 25;
            targetLabel.text = sourceStr;
        }
        
        return lineNum;
    }

    /// <summary>
    /// Uses activeInHierarchy, so a form that is active itself but sits under an inactive layer
    /// reports false. Unregistered names also give false.
    /// </summary>
    public bool IsFormVisible(string formName)
    {
        bool isVisible = false;
        if (UIFormList.ContainsKey(formName))
        {
            isVisible = UIFormList[formName].DisplayObject.activeInHierarchy;
        }
        return isVisible;
    }
    #endregion

    #region MainForm
    /// <summary>
    /// Indexes the dictionary directly, so this throws if MainForm was never created. The refresh
    /// only happens while the form is active in the hierarchy.
    /// </summary>
    public void UpdateMainFormGiftBtnShow()
    {
        MGObject curForm = UIFormList["MainForm"];
        MainForm currentScript = curForm.DisplayObject.GetComponent<MainForm>();
        if (currentScript != null && currentScript.gameObject.activeInHierarchy)
        {
            currentScript.UpdateGiftBtnShow();
        }
    }
    
    /// <summary>
    /// SelectSceneLvForm must likewise already be registered, or the lookup throws.
    /// </summary>
    public void UpdateSceneFormGiftBtnShow()
    {
        MGObject curForm = UIFormList["SelectSceneLvForm"];
        SelectSceneLvForm currentScript = curForm.DisplayObject.GetComponent<SelectSceneLvForm>();
        if (currentScript != null && currentScript.gameObject.activeInHierarchy)
        {
            currentScript.UpdateGiftBtnShow();
        }
    }

    /// <summary>
    /// Opening first guarantees the form is registered before the lookup. As a Tips form it shows
    /// over the current screen without hiding it.
    /// </summary>
    public void UpdateDailyRewardForm(int rIndex)
    {
        OpenPanelView("Tips_DailyRewardForm");
        MGObject curForm = UIFormList["Tips_DailyRewardForm"];
        Tips_DailyRewardForm form = curForm.DisplayObject.GetComponent<Tips_DailyRewardForm>();
        form.UpdateRewardIndex(rIndex);
    }

    /// <summary>
    /// Uses the same open-then-update order as the daily reward form, passing stateIndex to the pay
    /// form.
    /// </summary>
    public void UpdatePayForm(int stateIndex)
    {
        OpenPanelView("Tips_PayForm");
        MGObject curForm = UIFormList["Tips_PayForm"];
        Tips_PayForm form = curForm.DisplayObject.GetComponent<Tips_PayForm>();
        form.UpdatePayFormShow(stateIndex);
    }

    /// <summary>
    /// Does nothing if the pay form was never created. Otherwise it leaves the closing to the
    /// form's own OnCloseFinished instead of hiding it here.
    /// </summary>
    public void ClosePayForm()
    {
        if (!UIFormList.ContainsKey("Tips_PayForm"))
        {
            return;
        }
        MGObject curForm = UIFormList["Tips_PayForm"];
        if (curForm != null)
        {
            Tips_PayForm payForm = curForm.DisplayObject.GetComponent<Tips_PayForm>();
            payForm.OnCloseFinished();
        }
    }

    /// <summary>
    /// Tips_MailForm is not in FormNameList, so the first call creates it here.
    /// </summary>
    public void UpdateMailForm(RspNoticePack rspNoticePack)
    {
        OpenPanelView("Tips_MailForm");
        MGObject curForm = UIFormList["Tips_MailForm"];
        Tips_MailForm form = curForm.DisplayObject.GetComponent<Tips_MailForm>();
        form.UpdateNoticeData(rspNoticePack);
    }
    #endregion

    #region SelectPetForm

    /// <summary>
    /// Cached on the first read that finds PetSelectForm registered, and null before that. Unity
    /// compares a destroyed component equal to null, so a destroyed form is looked up again.
    /// </summary>
    private SelectPetForm m_SelectPetForm;
    private SelectPetForm SelectPetForm
    {
        get
        {
            if (m_SelectPetForm == null && UIFormList.ContainsKey("PetSelectForm"))
            {
                m_SelectPetForm = UIFormList["PetSelectForm"].DisplayObject.GetComponent<SelectPetForm>();
            }
            return m_SelectPetForm;
        }
    }

    /// <summary>
    /// Like the other pet helpers, this skips the refresh when the form is missing or inactive, so
    /// an inactive form keeps what it last displayed.
    /// </summary>
    public void UpdatePetForm(bool isUpdateAll = false)
    {
        if (this.SelectPetForm != null && this.SelectPetForm.gameObject.activeInHierarchy)
        {
            this.SelectPetForm.UpdateAllView(isUpdateAll);
        }
    }

    public void UpdatePetAppleShow()
    {
        if (this.SelectPetForm != null && this.SelectPetForm.gameObject.activeInHierarchy)
        {
            this.SelectPetForm.UpdateAppleNumShow();
        }
    }

    public void UpdatePetFormTopShow()
    {
        if (this.SelectPetForm != null && this.SelectPetForm.gameObject.activeInHierarchy)
        {
            this.SelectPetForm.UpdateTopShow();
        }
    }
    #endregion

    #region Tips_RankFormForm
    /// <summary>
    /// Opens the ranking tip, creating it on first use, then hands it the server's ranking pack.
    /// </summary>
    public void UpdateRankingForm(RspRankingPack rankingData)
    {
        OpenPanelView("Tips_RankForm");
        MGObject curForm = UIFormList["Tips_RankForm"];
        Tips_RankForm form = curForm.DisplayObject.GetComponent<Tips_RankForm>();
        form.UpdateAllData(rankingData);
    }
    #endregion
    #region Tips_FightResult
    /// <summary>
    /// FightResultForm has no "Tips" prefix, so opening it hides every other form, the fight screen
    /// included, before the result is set.
    /// </summary>
    public void OpenFightResult(bool isWin)
    {
        OpenPanelView("FightResultForm");
        MGObject curForm = UIFormList["FightResultForm"];
        FightResultForm form = curForm.DisplayObject.GetComponent<FightResultForm>();
        form.UpdateInitShow(isWin);
    }

    /// <summary>
    /// Unlike the main and scene variants, this checks registration first, so it does nothing
    /// before the first fight result exists.
    /// </summary>
    public void UpdateFightResultFormGiftBtnShow()
    {
        if (!UIFormList.ContainsKey("FightResultForm"))
        {
            return;
        }
        MGObject curForm = UIFormList["FightResultForm"];
        FightResultForm currentScript = curForm.DisplayObject.GetComponent<FightResultForm>();
        if (currentScript != null && currentScript.gameObject.activeInHierarchy)
        {
            currentScript.UpdateGiftBtnShow();
        }
    }
    
    /// <summary>
    /// Each helper called here returns early when its form is missing or inactive, so this only
    /// refreshes screens that are currently showing.
    /// </summary>
    public void UpdateAllTopShow()
    {
        UpdateHeroFormTopShow();
        UpdatePetFormTopShow();
        UpdateItemFormTopShow();
        UpdateShopFormTopShow();
    }
    
    /// <summary>
    /// The main and scene helpers index the dictionary directly, so MainForm and SelectSceneLvForm
    /// must exist before this is called.
    /// </summary>
    public void UpdateAllGiftBtnShow() {
        UpdateMainFormGiftBtnShow();
        UpdateHeroFormGiftBtnShow();
        UpdateSceneFormGiftBtnShow();
        UpdateFightResultFormGiftBtnShow();
    }

    /// <summary>
    /// Turns off the player's slow-down, then hides the skill marker by passing false and
    /// Vector3.zero. It switches back to the select-scene music and opens the result form as a
    /// loss. The skill marker is updated before OpenFightResult hides the fight form.
    /// </summary>
    public void OpenResultForm()
    {
        Global.MainPlayerMgr.IsSlowDownEnable = false;
        UpdateFightFormSkillShow(false, Vector3.zero);
        Global.AudioMgr.PlayBGM((byte)MusicName.SELECTSCENE, 1.0f);
        OpenFightResult(false);
    }
    #endregion
    #region StrengthForm
    /// <summary>
    /// Cached like the other form getters, and null until Tips_StrenghForm has been opened once.
    /// </summary>
    private Tips_StrenghForm m_StrenghForm;
    private Tips_StrenghForm StrenghForm
    {
        get
        {
            if (m_StrenghForm == null && UIFormList.ContainsKey("Tips_StrenghForm"))
            {
                m_StrenghForm = UIFormList["Tips_StrenghForm"].DisplayObject.GetComponent<Tips_StrenghForm>();
            }
            return m_StrenghForm;
        }
    }

    /// <summary>
    /// Opening first registers the form so the getter can find it. Hero data is pushed every time
    /// the form opens.
    /// </summary>
    public void OpenEquipStrengh(ushort heroId)
    {
        OpenPanelView("Tips_StrenghForm");
        StrenghForm.UpdateDataShow(heroId);
    }

    /// <summary>
    /// Refreshes the form whenever it exists, visible or not. Before the first OpenEquipStrengh it
    /// does nothing.
    /// </summary>
    public void UpdateStrenghForm(ushort heroId)
    {
        if (StrenghForm == null)
        {
            return;
        }
        StrenghForm.UpdateDataShow(heroId);
    }
    #endregion

    #region ShopForm
    private Tips_ShopForm m_ShopForm;
    private Tips_ShopForm ShopForm
    {
        get
        {
            if (m_ShopForm == null && UIFormList.ContainsKey("Tips_ShopForm"))
            {
                m_ShopForm = UIFormList["Tips_ShopForm"].DisplayObject.GetComponent<Tips_ShopForm>();
            }
            return m_ShopForm;
        }
    }

    /// <summary>
    /// A Tips form, so it opens over the current screen.
    /// </summary>
    public void OpenShop()
    {
        OpenPanelView("Tips_ShopForm");
    }

    public void UpdateShopFormTopShow()
    {
        if (this.ShopForm != null && this.ShopForm.gameObject.activeInHierarchy)
        {
            this.ShopForm.UpdateTopShow();
        }
    }
    #endregion

    #region SelectItemForm
    private SelectItemForm m_SelectItemForm;
    private SelectItemForm SelectItemForm
    {
        get
        {
            if (m_SelectItemForm == null && UIFormList.ContainsKey("ItemSelectForm"))
            {
                m_SelectItemForm = UIFormList["ItemSelectForm"].DisplayObject.GetComponent<SelectItemForm>();
            }
            return m_SelectItemForm;
        }
    }

    public void UpdateItemFormTopShow()
    {
        if (this.SelectItemForm != null && this.SelectItemForm.gameObject.activeInHierarchy)
        {
            this.SelectItemForm.UpdateTopShow();
        }
    }
    
    /// <summary>
    /// Refreshes the item form's state and its bomb count from the user data's RealBoomNum, but
    /// only while the form is showing.
    /// </summary>
    public void UpdateItemFormStateShow()
    {
        if (this.SelectItemForm != null && this.SelectItemForm.gameObject.activeInHierarchy)
        {
            this.SelectItemForm.UpdateCurGetState();
            this.SelectItemForm.UpdateBoomNumShow(Global.DataMgr.UserData.RealBoomNum);
        }
    }
    #endregion

    #region SelectHeroForm
    private SelectHeroForm m_SelectHeroForm;
    private SelectHeroForm SelectHeroForm
    {
        get
        {
            if (m_SelectHeroForm == null && UIFormList.ContainsKey("HeroSelectForm"))
            {
                m_SelectHeroForm = UIFormList["HeroSelectForm"].DisplayObject.GetComponent<SelectHeroForm>();
            }
            return m_SelectHeroForm;
        }
    }

    public void UpdateHeroFormTopShow()
    {
        if (this.SelectHeroForm != null && this.SelectHeroForm.gameObject.activeInHierarchy)
        {
            this.SelectHeroForm.UpdateTopShow();
        }
    }

    public void UpdateHeroFormGiftBtnShow()
    {
        if (this.SelectHeroForm != null && this.SelectHeroForm.gameObject.activeInHierarchy)
        {
            this.SelectHeroForm.UpdateGiftBtnShow();
        }
    }

    public void UpdateHeroFormPetShow()
    {
        if (this.SelectHeroForm != null && this.SelectHeroForm.gameObject.activeInHierarchy)
        {
            this.SelectHeroForm.UpdatePetShow();
        }
    }
    
    /// <summary>
    /// Pushes the hero change whenever the form exists, even while it is hidden, unlike the top and
    /// gift refreshes.
    /// </summary>
    public void UpdateBuyOrLvUpHero(ushort id)
    {
        if (SelectHeroForm == null)
        {
            return;
        }
        SelectHeroForm.UpdateBuyOrLvUpHero(id);
    }
    #endregion

    #region AchievementForm
    /// <summary>
    /// Nothing in this class opens "AchievementForm", so this stays null until a caller opens a
    /// form by that name.
    /// </summary>
    private AchievementForm m_AchievementForm;
    private AchievementForm AchievementForm
    {
        get
        {
            if (m_AchievementForm == null && UIFormList.ContainsKey("AchievementForm"))
            {
                m_AchievementForm = UIFormList["AchievementForm"].DisplayObject.GetComponent<AchievementForm>();
            }
            return m_AchievementForm;
        }
    }
    /// <summary>
    /// There is no null check, so the achievement form must be registered before this or
    /// UpdateAchievementItem is called.
    /// </summary>
    public void UpdateAchievementForm()
    {
        this.AchievementForm.UpdateAllView();
    }

    public void UpdateAchievementItem(ushort id)
    {
        this.AchievementForm.UpdateOneItemData(id);
    }


    #endregion

    #region FightForm
    /// <summary>
    /// Every fight helper below checks only that the fight form exists, not that it is showing, so
    /// updates also reach it while it is hidden.
    /// </summary>
    private FightForm m_FightForm;
    private FightForm FightForm
    {
        get
        {
            if (m_FightForm == null && UIFormList.ContainsKey("FightForm"))
            {
                m_FightForm = UIFormList["FightForm"].DisplayObject.GetComponent<FightForm>();
            }
            return m_FightForm;
        }
    }

    public void UpdateFightFormSkillShow(bool isShow, Vector3 pos)
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.UpdateSkillTrans(isShow, pos);
    }

    /// <summary>
    /// True only while the fight form exists and is active in the hierarchy.
    /// </summary>
    public bool IsFightingState()
    {
        if (this.FightForm == null)
        {
            return false;
        }
        return this.FightForm.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Reads the current score and fight gold from the user data at call time, so call it after
    /// those values change.
    /// </summary>
    public void UpdateFightFormTopShow()
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.UpdateScore(Global.DataMgr.UserData.CurScore);
        this.FightForm.UpdateGold(Global.DataMgr.UserData.CurFightGold);
    }

    public void UpdateFightFormBtnEnable(bool isEnable)
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.UpdateBtnsEnable(isEnable);
    }

    public void UpdateFightFormBoomNum(int num)
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.UpdateBoomNum(num);
    }

    public void UpdateFightFormGuideState(int index)
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.OnFightGuideStart(index);
    }

    public void UpdateFightFormHeroHP(float hpPercent) 
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.UpdateHeroHP(hpPercent);
    }

    /// <summary>
    /// Sets the hero bar back to full by passing 1.0.
    /// </summary>
    public void InitFightFormAllHeroHP() 
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.UpdateHeroHP(1.0f);
    }

    public void UpdateFightFormBossHP(float hpPercent) 
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.UpdateBossHP(hpPercent);
    }

    public void UpdateFightFormSkillPercent(float cdPercent) 
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.UpdateBtnSkillCDPercent(cdPercent);
    }
    public void AddMonsterHPBar2Target(Monster monster)
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.AddMonsterHPBar2Target(monster);
    }

    public void AddSorceEffect(Point monsterScreenPos, int scoreValue)
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.AddSorceEffect(monsterScreenPos, scoreValue);
    }

    /// <summary>
    /// Skips the effect unless the character manager is in standard mode.
    /// </summary>
    public void AddBossKillEffect(Point bossScreenPos, int level) {
        if (this.FightForm == null)
        {
            return;
        }

        if (Global.CharacterMgr.CurMode != GameMode.STANDARD_MODE)
        {
            return;
        }

        this.FightForm.AddBossKillEffect(bossScreenPos, level);
    }

    /// <summary>
    /// DestoryTime defaults to 0 and is passed to the form unchanged.
    /// </summary>
    public void AddEffect2FightForm(ushort id, float DestoryTime = 0.0f)
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.AddUIEffect(id, DestoryTime);
    }

    public void CleanEffectsInFightForm() {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.CleanUIEffect();
    }

    public void AddUseItemEffect2FightForm(ushort effID)
    {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.AddUseItemUIEffect(effID);
    }

    public void AddCombEffect2FightForm() {
        if (this.FightForm == null)
        {
            return;
        }
        this.FightForm.AddUICOMBEffect(2.0f);
    }
    #endregion

    #region Tips_AchievementTip
    /// <summary>
    /// Cached once Tips_AchievementTip has been registered.
    /// </summary>
    private Tips_AchievementTip m_AchievementTip;
    private Tips_AchievementTip  AchievementTip
    {
        get
        {
            if (m_AchievementTip == null && UIFormList.ContainsKey("Tips_AchievementTip"))
            {
                m_AchievementTip = UIFormList["Tips_AchievementTip"].DisplayObject.GetComponent<Tips_AchievementTip>();
            }
            return m_AchievementTip;
        }
    }

    /// <summary>
    /// Opening before the getter guarantees the tip exists. Its name ends with "Tip", so
    /// MakeFormHidden never deactivates it, and later non-Tips opens leave it showing.
    /// </summary>
    public void ShowAchievementTip(string ShowInfo)
    {
        OpenPanelView("Tips_AchievementTip");
        AchievementTip.Add2AchievementTip(ShowInfo);
    }

    #endregion

    #region UIEffect
    /// <summary>
    /// Creates a new effect instance on each call and does not track it in UIFormList, so nothing
    /// here removes it. The prefab name pads the id to at least four digits: id 7 loads
    /// "Prefabs/GUI/E0007" and id 12345 loads "Prefabs/GUI/E12345". An Effect component, if
    /// present, gets its sorting layer set to the name of UI_TOP_LAYER.
    /// </summary>
    public void AddEffect2UITop(ushort id, Point screenPoint)
    {
        GameObject effObj = null;
        string name = string.Format("E{0:D4}", id);
        effObj = Object.Instantiate(Resources.Load("Prefabs/GUI/" + name)) as GameObject;
        SpriteObject sprite = new SpriteObject();
        sprite.DisplayObject = effObj;
        Effect currentScript = effObj.GetComponent<Effect>();
        if (currentScript != null) {
            currentScript.SortingLayerName = LayerType.UI_TOP_LAYER.ToString();
        }
        Global.LayerMgr.GetLayer(LayerType.UI_TOP_LAYER).AddAsChild(sprite);

        // The screen point becomes the local x and y, with z at 0, set after the sprite is added
        // to the top layer.
        sprite.DisplayObject.transform.localPosition = new Vector3(screenPoint.x, screenPoint.y, 0.0f);
    }

    #region Tween


    /// <summary>
    /// Reuses an existing TweenPosition on the target instead of adding another and overwrites its
    /// settings, so repeated calls drive one tween. If either point is null, the component stays
    /// attached and the method returns null.
    /// </summary>
    public TweenPosition AddTweenPostionCoverBefore(GameObject target, Point pFrom = null, Point pTo = null, float fDuration = 0.5f, float fDelay = 0.1f, UITweener.Style fStyle = UITweener.Style.Once)
    {
        TweenPosition currentScript = null;

        TweenPosition preExitScript = target.GetComponent<TweenPosition>();
        if (preExitScript)
        {
            currentScript  = preExitScript;
        }
        else
        {
            currentScript = target.AddComponent<TweenPosition>();
        }
        if (pFrom == null || pTo == null)
        {
            return null;
        }
        currentScript.from = new Vector3(pFrom.x, pFrom.y, 0.0f);
        currentScript.to = new Vector3(pTo.x, pTo.y, 0.0f);
        currentScript.duration = fDuration;
        currentScript.delay = fDelay;
        currentScript.style = fStyle;
        // EaseInOut(0,0,1,1) eases from 0 to 1 over normalized time. The next line smooths the
        // tangent at key 0 with weight 0.
        currentScript.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
        currentScript.animationCurve.SmoothTangents(0, 0.0f);

        return currentScript;
    }

    /// <summary>
    /// Always adds a fresh TweenPosition, so several can sit on one object. The slide effects below
    /// rely on this to chain an overshoot tween and a settle tween. Style is left at the
    /// component's default.
    /// </summary>
    public TweenPosition AddTweenPostion(GameObject target, Point pFrom = null, Point pTo = null, float fDuration = 0.5f, float fDelay = 0.1f)
    {

        TweenPosition currentScript = null;
        currentScript = target.AddComponent<TweenPosition>();
        if (pFrom == null || pTo == null)
        {
            return null;
        }
        currentScript.from = new Vector3(pFrom.x, pFrom.y, 0.0f);
        currentScript.to = new Vector3(pTo.x, pTo.y, 0.0f);
        currentScript.duration = fDuration;
        currentScript.delay = fDelay;
        currentScript.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

        return currentScript;
    }

    /// <summary>
    /// Reuses an existing TweenAlpha, rewinding and re-enabling it so a finished fade plays again.
    /// Otherwise a new component is added.
    /// </summary>
    public TweenAlpha AddTweenAlpha(GameObject target, float pFrom = 0, float pTo = 1, float fDuration = 0.5f, float fDelay = 0.1f, UITweener.Style style = UITweener.Style.Once)
    {
        TweenAlpha currentScript = null;
        TweenAlpha preExitScript = target.GetComponent<TweenAlpha>();
        if (preExitScript)
        {
            currentScript = preExitScript;
            currentScript.ResetToBeginning();
            currentScript.enabled = true;
        }
        else
        {
            currentScript = target.AddComponent<TweenAlpha>();
        }
        
        currentScript.from = pFrom;
        currentScript.to = pTo;
        currentScript.duration = fDuration;
        currentScript.delay = fDelay;
        currentScript.style = style;
        currentScript.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
        return currentScript;
    }

    /// <summary>
    /// Reuses an existing TweenColor without rewinding it. The default style is PingPong, and
    /// setting ignoreTimeScale to false makes the tween follow Time.timeScale.
    /// </summary>
    public TweenColor AddTweenColor(GameObject target, Color pFrom, Color pTo, float fDuration = 0.1f, float fDelay = 0.1f, UITweener.Style style = UITweener.Style.PingPong)
    {
        TweenColor currentScript = null;
        TweenColor preExitScript = target.GetComponent<TweenColor>();
        if (preExitScript)
        {
            currentScript = preExitScript;
        }
        else
        {
            currentScript = target.AddComponent<TweenColor>();
        }
        
        currentScript.from = pFrom;
        currentScript.to = pTo;
        currentScript.duration = fDuration;
        currentScript.delay = fDelay;
        currentScript.style = style;
        currentScript.ignoreTimeScale = false;
        return currentScript;
    }

    /// <summary>
    /// Always ends with a new TweenScale. An existing one is passed to Destroy, which Unity defers
    /// to the end of the frame, so both exist until then. Both ends use z 0, since points carry
    /// only x and y. If either point is null, the new component stays attached and the method
    /// returns null.
    /// </summary>
    public TweenScale AddTweenScale(GameObject target, Point pFrom = null, Point pTo = null, float fDuration = 0.5f, float fDelay = 0.1f, UITweener.Style style = UITweener.Style.Once)
    {
        TweenScale currentScript = null;
        TweenScale preExitScript = target.GetComponent<TweenScale>();
        if (preExitScript)
        {
            UnityEngine.Object.Destroy(preExitScript);
        }

        currentScript = target.AddComponent<TweenScale>();
        if (pFrom == null || pTo == null)
        {
            return null;
        }
        currentScript.from = new Vector3(pFrom.x, pFrom.y, 0.0f);
        currentScript.to = new Vector3(pTo.x, pTo.y, 0.0f);
        currentScript.duration = fDuration;
        currentScript.delay = fDelay;
        currentScript.style = style;
        currentScript.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
        currentScript.enabled = true;
        return currentScript;
    }

    #region Animtion

    /// <summary>
    /// Slides the target by targetY with a 50-unit overshoot, using two chained TweenPosition
    /// components. With y = 100, targetY = 0 and isDropIn true, the first tween moves from 100 to
    /// 50 over fDuration after fDelay. The second moves from 50 to 100 over 0.1, starting at fDelay
    /// + fDuration. With isDropIn false the overshoot goes to 150 instead. Only the second tween
    /// carries callbacks.
    /// </summary>
    public void UIAddUDInEffect(GameObject target, float targetY = 0.0f, float fDuration = 0.3f, float fDelay = 0.1f, bool isDropIn = true, EventDelegate OnFinished = null)
    {
        if (!target)
        {
            return;
        }
        int s = isDropIn ? 1 : -1;
        float xVal = target.transform.localPosition.x;
        float yVal = target.transform.localPosition.y;
        AddTweenPostion(target, new Point(xVal, yVal), new Point(xVal, yVal + targetY - s * 50), fDuration, fDelay);
        TweenPosition lastAnim = AddTweenPostion(target, new Point(xVal, yVal + targetY - s * 50), new Point(xVal, yVal + targetY), 0.1f, fDelay + fDuration);
        // FinishedCallback is registered before OnFinished, so the tween components are already
        // marked for destruction when the caller's callback runs.
        EventDelegate.Add(lastAnim.onFinished, FinishedCallback);
        
        if (OnFinished == null)
        {
            return;
        }

        EventDelegate.Add(lastAnim.onFinished, OnFinished);
    }

    /// <summary>
    /// Runs a single tween from the current position to targetY higher, 600 by default, with no
    /// overshoot. On finish it removes the object's TweenPosition components before OnFinished
    /// runs.
    /// </summary>
    public void UIAddUDOutEffect(GameObject target, float targetY = 600.0f, float fDuration = 0.3f, float fDelay = 0.1f, EventDelegate OnFinished = null)
    {
        if (target == null)
        {
            return;
        }
        float xVal = target.transform.localPosition.x;
        float yVal = target.transform.localPosition.y;
        TweenPosition fristAnim = AddTweenPostion(target, new Point(xVal, yVal), new Point(xVal, yVal + targetY), fDuration, fDelay);
        EventDelegate.Add(fristAnim.onFinished, FinishedCallback);
        
        if (OnFinished == null)
        {
            return;
        }
        EventDelegate.Add(fristAnim.onFinished, OnFinished);
    }

    /// <summary>
    /// Horizontal version of UIAddUDInEffect, but the overshoot goes the other way. With x = 0,
    /// targetX = 0 and isLeftIn true, the target moves from 0 to 50 and then back to 0.
    /// </summary>
    public void UIAddLRInEffect(GameObject target, float targetX = 0.0f, float fDuration = 0.3f, float fDelay = 0.1f, bool isLeftIn = true, EventDelegate OnFinished = null)
    {
        if (target == null)
        {
            return;
        }
        int s = isLeftIn ? 1 : -1;
        float xVal = target.transform.localPosition.x;
        float yVal = target.transform.localPosition.y;
        AddTweenPostion(target, new Point(xVal, yVal), new Point(xVal + targetX + s * 50, yVal), fDuration, fDelay);
        TweenPosition lastAnim = AddTweenPostion(target, new Point(xVal + targetX + s * 50, yVal), new Point(xVal + targetX, yVal), 0.1f, fDelay + fDuration);
        EventDelegate.Add(lastAnim.onFinished, FinishedCallback);

        if (OnFinished == null)
        {
            return;
        }
        EventDelegate.Add(lastAnim.onFinished, OnFinished);
    }

    /// <summary>
    /// Horizontal counterpart of UIAddUDOutEffect, moving right by targetX, which defaults to 600.
    /// </summary>
    public void UIAddLROutEffect(GameObject target, float targetX = 600.0f, float fDuration = 0.3f, float fDelay = 0.1f, EventDelegate OnFinished = null)
    {
        if (target == null)
        {
            return;
        }
        float xVal = target.transform.localPosition.x;
        float yVal = target.transform.localPosition.y;
        TweenPosition fristAnim = AddTweenPostion(target, new Point(xVal, yVal), new Point(xVal + targetX, yVal), fDuration, fDelay);
        EventDelegate.Add(fristAnim.onFinished, FinishedCallback);

        if (OnFinished == null)
        {
            return;
        }
        EventDelegate.Add(fristAnim.onFinished, OnFinished);
    }
    /// <summary>
    /// Runs from a tween's onFinished, where NGUI's UITweener.current is the tween that just
    /// finished. It destroys every TweenPosition on that object, including those from
    /// AddTweenPostionCoverBefore, so a slide effect leaves no tween components behind.
    /// </summary>
    void FinishedCallback()
    {
        TweenPosition[] TweenPositionList = UITweener.current.gameObject.GetComponents<TweenPosition>();
        for (int i = 0; i < TweenPositionList.Length; i++)
        {
            Object.Destroy(TweenPositionList[i]);
        }

    }
    #endregion
    #endregion

    /// <summary>
    /// Moves the object and all its descendants, inactive ones included, onto the "GUI" layer,
    /// which must exist in the project's layer settings. GetComponentsInChildren also returns the
    /// root, so the root is set twice.
    /// </summary>
    public void UpdateTargetLayerMask2GUI(Transform objTrans) 
    {
        int guiLayerIndex = LayerMask.NameToLayer("GUI");
        objTrans.gameObject.layer = guiLayerIndex;
        Transform[] transform2GUILayer = objTrans.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < transform2GUILayer.Length; i++)
        {
            transform2GUILayer[i].gameObject.layer = guiLayerIndex;
        }
    }

    /// <summary>
    /// Sets the sorting layer of each SpriteRenderer on an active object in the target and its
    /// children to the name of UI_LAYER. Renderers on inactive objects are skipped because
    /// includeInactive is not passed.
    /// </summary>
    public void UpdateSortingLayer2GUI(Transform target) 
    {
        SpriteRenderer[] spriteRenderers = target.GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; spriteRenderers != null && i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sortingLayerName = LayerType.UI_LAYER.ToString();
        }
    }
    #endregion
}
