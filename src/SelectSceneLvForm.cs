/*
 * Drives the level-select map screen. On first enable it places one node per scene record, joins
 * each node to the previous one with a dotted line, and may start the select guide. Each enable,
 * and each mode button, stores the mode in Global.CharacterMgr.CurMode and restyles the view. It
 * also reloads the per-mode level list, which sets which nodes are enabled, their size, their
 * stars and their lines. Picking a node stores the chosen level ID, moves the marker and
 * background, and fills the info dialog with scene data and a boss model. The enter button then
 * checks the level against the mode's highest unlocked ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectSceneLvForm : MonoBehaviour 
{
    public UIButton btn_back;
    public UIButton btn_normal;
    public UIButton btn_hard;
    public UIButton btn_gift1;
    public UIButton btn_gift2;
    public UIButton btn_open;
    public UIButton btn_Scene1;

    public UITexture Texture_BG;
    public Transform go_tagSelect;
    public Transform go_Dialog;
    public Transform go_ModelParentObj;
    public Transform go_LinePointParent;

    /// <summary>
    /// All four arrays are indexed by scene position and must hold at least as many entries as
    /// Global.DataMgr.SceneDataList; each label's parent object is the clickable node.
    /// </summary>
    public UILabel[] Label_SceneNameList;
    public UISprite[] Sprite_Star1List;
    public UISprite[] Sprite_Star2List;
    public UISprite[] Sprite_Star3List;

    public UILabel Label_Title;
    public UILabel Label_SceneInfo;
    public UILabel Label_BodyLen;
    public UILabel Label_Weight;
    public UILabel Label_hardFactor;
    public UILabel Label_MainTitle;
    public UISprite[] Sprite_DangerFactor;
    public UISprite[] Sprite_HardFactor;

    private Transform m_Tran;

    private Transform go_BossModel;

    /// <summary>
    /// Slot i-1 holds the dots drawn between scene i and scene i-1, so lines are shown or hidden
    /// with the later of the two scenes.
    /// </summary>
    private GameObject[] go_LinePointList;

    private List<SceneLevel> SceneLvList;
    /// <summary>
    /// One-based scene number last chosen in the dialog; OnBtnEnterClick adds it to 1000 or 2000 to
    /// get a level ID.
    /// </summary>
    private int m_CurBtnIndex = 0;

    /// <summary>
    /// Guards AwakeInit so the map and its line objects are built only once, whichever of Awake or
    /// OnEnable reaches it first.
    /// </summary>
    private bool isAwaked = false;

    void Awake()
    {
        if (!isAwaked)
        {
            AwakeInit();
        }
    }

    void AwakeInit()
    {
        m_Tran = transform;
        InitSceneListData();
        isAwaked = true;
    }

    void Start()
    {
    }

    void OnEnable()
    {
        if (!isAwaked)
        {
            AwakeInit();
        }
        // Runs on every enable; OnDisable puts the back button at x -400 so this effect starts
        // from the same place each time.
        Global.GUIMgr.UIAddLRInEffect(btn_back.gameObject, 170, 0.3f, 0.1f, true, null);

        // The map is rebuilt from the stored mode each time the screen is shown, so a mode chosen
        // before leaving is restored.
        UpdateViewByMode(Global.CharacterMgr.CurMode);
    }

    void InitSceneListData()
    {
        List<RSceneData> SceneDataList = Global.DataMgr.SceneDataList;
        go_LinePointList = new GameObject[SceneDataList.Count];
        for (int i = 0; i < SceneDataList.Count; i++)
        {
            Label_SceneNameList[i].text = SceneDataList[i]._Name;
            // Scene coordinates from the data move the node itself, not the label, so the star
            // sprites and line points share the same space.
            Label_SceneNameList[i].transform.parent.localPosition = new Vector3(SceneDataList[i]._PosX, SceneDataList[i]._PosY,0);

            if (i > 0)
            {
                go_LinePointList[i-1] = new GameObject("LinePointParent"+i);

                // Dots run from the current scene toward the previous one.
                CreateLinePointPos(new Point(SceneDataList[i]._PosX, SceneDataList[i]._PosY),
                                    new Point(SceneDataList[i-1]._PosX, SceneDataList[i-1]._PosY),
                                    go_LinePointList[i-1]);
                go_LinePointList[i-1].transform.parent = go_LinePointParent;
            }
        }
        if (Global.CharacterMgr.CurMode == GameMode.STANDARD_MODE)
        {
            Global.GuideMgr.OpenGuide(GuideState.SeceneForm_BtnSelect, btn_Scene1.transform);
        }
    }

    void CreateLinePointPos(Point startPoint,Point endPoint,GameObject parent)
    {
        float dis = (Vector2.Distance(startPoint.point, endPoint.point));
        // One dot per 40 units of distance, rounded up; for example a distance of 100 gives
        // ceil(2.5) = 3 dots at t = 0, 1/3 and 2/3. The end point itself gets no dot because the
        // previous scene's node sits there. A zero distance gives 0 dots and the loop does not
        // run.
        int count = Mathf.CeilToInt(dis * 0.025f);
        float pDis = 1.0f / count;

        for (int i = 0; i < count; i++)
        {
            GameObject go = new GameObject("LinePoint" + i);
            UISprite sp = go.AddComponent<UISprite>();
            sp.atlas = Global.GUIMgr.CommonAtlas;
            sp.spriteName = "ui_thumb";
            sp.MakePixelPerfect();
            go.transform.parent = parent.transform;
            Vector2 pos = Vector2.Lerp(startPoint.point, endPoint.point, i * pDis);
            go.transform.localPosition = new Vector3(pos.x, pos.y, 0);
        }
    }

    void OnDisable()
    {
        btn_back.transform.localPosition = new Vector3(-400f, btn_back.transform.localPosition.y, 0);
    }

    public void UpdateSceneListData(int mode = 0)
    {
        // The list is assumed to be no longer than the node label array.
        SceneLvList = Global.DataMgr.UserData.GetSceneLevelByMode(mode);

        for (int i = 0; i < SceneLvList.Count; i++)
        {
            GameObject go = Label_SceneNameList[i].transform.parent.gameObject;
            UISprite sprite1 = go.GetComponent<UISprite>();
            // A state of zero or less counts as locked: the button is disabled, the node shrinks
            // to 60x60, and its stars and incoming line are hidden.
            if (SceneLvList[i]._State <= 0)
            {
                go.GetComponent<UIButton>().isEnabled = false;
                sprite1.width = 60;
                sprite1.height = 60;
                UpdateStarVisiable(i, false);
                //line
                if(i > 0)
                {
                    go_LinePointList[i-1].SetActive(false);
                }
            }
            else
            {
                go.GetComponent<UIButton>().isEnabled = true;
                // The furthest unlocked level of either mode is drawn at 90x90 without stars,
                // since it has no rating yet.
                if (SceneLvList[i]._ID == Global.DataMgr.UserData.CurNormalMaxSceneLevelID
                    || SceneLvList[i]._ID == Global.DataMgr.UserData.CurHardMaxSceneLevelID)
                {
                    sprite1.width = 90;
                    sprite1.height = 90;
                    UpdateStarVisiable(i, false);
                }
                else
                {
                    // Cleared levels keep their sprite's native size and show their rating stars.
                    sprite1.MakePixelPerfect();
                    UpdateStarVisiable(i, true);
                    UpdateStarShow(i, SceneLvList[i].LevelAssess);
                }

                if(i > 0)
                {
                    go_LinePointList[i-1].SetActive(true);
                }
            }
        }

        // Level IDs start at 1001 for normal and 2001 for hard, so this gives a zero-based node
        // index; for example 1003 gives 2. Any mode other than STANDARD_MODE uses the hard ID.
        int curSceneIndex = mode == GameMode.STANDARD_MODE ? (Global.DataMgr.UserData.CurSceneLevelID - 1001) : (Global.DataMgr.UserData.CurHardSceneLevelID - 2001);
        UpdateTagPos(curSceneIndex);
        if (go_Dialog.gameObject.activeInHierarchy)
        {
            // The dialog takes one-based scene numbers, hence the +1.
            UpdateSceneInfoDialog(curSceneIndex+1);
        }
    }
    
    /// <summary>
    /// Index is zero-based into Label_SceneNameList.
    /// </summary>
    void UpdateTagPos(int Index)
    {
        Vector3 pos = Label_SceneNameList[Index].transform.parent.localPosition;

        go_tagSelect.localPosition = pos;
        UpdateBigBGPos(pos);

        // Restarts a ping-pong bob on the marker's first child at each move.
        Global.GUIMgr.AddTweenPostionCoverBefore(go_tagSelect.GetChild(0).gameObject, new Point(0, 30), new Point(0, 50), 1, 0.1f, UITweener.Style.PingPong);
    }

    void UpdateStarShow(int index,int value)
    {
        // Stars fill left to right; for example a value of 2 makes stars 1 and 2 white and star 3
        // gray.
        Sprite_Star1List[index].color = value >= 1 ? Color.white : Color.gray;
        Sprite_Star2List[index].color = value >= 2 ? Color.white : Color.gray;
        Sprite_Star3List[index].color = value >= 3 ? Color.white : Color.gray;
    }

    void UpdateStarVisiable(int index,bool isVisible)
    {
        Sprite_Star1List[index].gameObject.SetActive(isVisible);
        Sprite_Star2List[index].gameObject.SetActive(isVisible);
        Sprite_Star3List[index].gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// CurMode is stored before the view and list are refreshed; the dialog and enter handlers read
    /// it later to decide which ID range to use.
    /// </summary>
    public void UpdateViewByMode(int curMode = 0)
    {
        UpdateGiftBtnShow();
        Global.CharacterMgr.CurMode = curMode;
        UpdateViewChangesByMode(curMode);
        UpdateSceneListData(curMode);
    }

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

    void UpdateViewChangesByMode(int curMode = 1)
    {
        bool isNormal = curMode == GameMode.STANDARD_MODE;

        btn_normal.gameObject.SetActive(!isNormal);
        btn_hard.gameObject.SetActive(isNormal);

        Texture_BG.color = isNormal ? Color.white : ConstPreference.UI_BLUE;
        // Title text is picked by mode.
        Label_MainTitle.text = isNormal ? "普通模式" : "地狱模式";
    }

    /// <summary>
    /// Converts a node's map position into a vertical offset for the background's parent; x and z
    /// are zeroed.
    /// </summary>
    void UpdateBigBGPos(Vector3 pos)
    {
        pos.x = 0;
        pos.z = 0;
        // For example, a node at y 200 gives -250 and a node at y -80 gives -50. Any y above 1000
        // gives -1000.
        if (pos.y < -50)
        {
            pos.y = -50;
        }
        else if (pos.y > 1000)
        {
            pos.y = -1000;
        }
        else
        {
            pos.y = -pos.y-50;
        }
        Texture_BG.transform.parent.localPosition = pos;
    }

    public void OnBtnBackClick()
    {
        Global.GUIMgr.OpenPanelView("HeroSelectForm", string.Empty);

    }

    public void OnBtnNormalClick()
    {
        UpdateViewByMode(GameMode.STANDARD_MODE);
    }

    public void OnBtnHardClick()
    {
        // Hard mode opens only once the highest normal ID is past 1001; otherwise a tip is shown
        // and the mode stays unchanged.
        if (Global.DataMgr.UserData.CurNormalMaxSceneLevelID > 1001)
        {
            UpdateViewByMode(1);
        }
        else
        {
            Global.GUIMgr.ShowAchievementTip("通过普通难度第一关卡可解锁");
        }
    }

    /// <summary>
    /// Index is one-based, so the scene record comes from index-1; it also becomes m_CurBtnIndex.
    /// </summary>
    void UpdateSceneInfoDialog(int index)
    {
        Global.GuideMgr.OpenGuide(GuideState.SceneForm_BtnOpen2, btn_open.transform);
        m_CurBtnIndex = index;
        go_Dialog.gameObject.SetActive(true);

        RSceneData data = Global.DataMgr.GetSceneDataByIndex(index-1);
        Label_Title.text = data._Name;
        Label_SceneInfo.text = data._Details;
        // Stored values are scaled by 0.01 for display; for example a body length of 1250 shows as
        // "12.5M".
        Label_BodyLen.text = data._BodyLen * 0.01f + "M";
        Label_Weight.text = data._Weight * 0.01f + "T";
        UpdateFactorStar(Sprite_DangerFactor, data._DangerFactor);
        Label_hardFactor.text = data._HardFactor+"";
        UpdateBossPic(data._BossPicId);
    }

    void UpdateFactorStar(UISprite[] targetSprites,int starNum)
    {
        // The first starNum sprites turn white and the rest black; a starNum at or above the array
        // length lights every sprite.
        for (int i = 0; i < targetSprites.Length; i++)
        {
            if (i < starNum)
            {
                targetSprites[i].color = Color.white;
            }
            else
            {
                targetSprites[i].color = Color.black;
            }
        }
    }

    void UpdateBossPic(ushort picId)
    {
        // Instantiate names copies "<prefab>(Clone)", so this name tells whether the cached model
        // already shows this boss; for example picId 7 matches "N0007(Clone)".
        if (go_BossModel && go_BossModel.name == string.Format("N{0:D4}(Clone)", picId))
        {
            go_BossModel.gameObject.SetActive(true);
        }
        else
        {
            if (go_BossModel)
            {
                go_BossModel.gameObject.SetActive(false);
            }
            // Models loaded earlier stay under the parent while hidden, so a later visit reuses
            // them instead of loading again.
            Transform temp = go_ModelParentObj.FindChild(string.Format("N{0:D4}(Clone)", picId));
            if (temp)
            {
                go_BossModel = temp;
                go_BossModel.gameObject.SetActive(true);
            }
            else
            {
                string prefabName = string.Format("N{0:D4}", picId);
                // The new model is moved onto the GUI layer and sorting layer, halved in x and y,
                // and placed at the parent's origin.
                go_BossModel = Instantiate(Resources.Load("Prefabs/Monster/" + prefabName, typeof(Transform))) as Transform;

                Global.GUIMgr.UpdateTargetLayerMask2GUI(go_BossModel.transform);
                Global.GUIMgr.UpdateSortingLayer2GUI(go_BossModel.transform);
                go_BossModel.localScale = new Vector3(0.5f, 0.5f, 1f);
                go_BossModel.transform.parent = go_ModelParentObj;
                go_BossModel.localPosition = Vector3.zero;
            }
        }
    }

    public void OnBtnOpenSceneDialogClick()
    {
        string tempName = UIButton.current.name;
        // The node button's name must end in two digits giving its one-based scene number; for
        // example a name ending "03" gives 3, normal level ID 1003 and marker index 2.
        int tempIndex = int.Parse(tempName.Substring(tempName.Length - 2));
        m_CurBtnIndex = tempIndex;
        Debug.Log(tempIndex);
        if (Global.CharacterMgr.CurMode == GameMode.STANDARD_MODE)
        {
            Global.DataMgr.UserData.CurSceneLevelID = tempIndex + 1000;
        }
        else
        {
            Global.DataMgr.UserData.CurHardSceneLevelID = tempIndex + 2000;
        }
        UpdateTagPos(tempIndex-1);
        Global.GuideMgr.CloseGuide(GuideState.SeceneForm_BtnSelect, btn_Scene1.transform);
        Global.GuideMgr.OpenGuide(GuideState.SceneForm_BtnOpen, btn_open.transform);
        UpdateSceneInfoDialog(tempIndex);
    }

    public void OnBtnGiftClick()
    {
        // Closes the info dialog before opening the pay form; the two gift buttons map to pay
        // forms 1 and 3.
        OnBtnCloseClick();
        string tempName = UIButton.current.name;
        if (tempName == "btn_gift1")
        {
            Global.GUIMgr.UpdatePayForm(1);
        }
        else if (tempName == "btn_gift2")
        {
            Global.GUIMgr.UpdatePayForm(3);
        }
    }

    public void OnBtnCloseClick()
    {
        go_Dialog.gameObject.SetActive(false);
    }

    public void OnBtnEnterClick()
    {
        if (Global.CharacterMgr.CurMode == GameMode.STANDARD_MODE)
        {
            Debug.Log(m_CurBtnIndex + "_____________" + Global.DataMgr.UserData.CurNormalMaxSceneLevelID);
            // A level is rejected when its ID is past the mode's highest unlocked ID; for example
            // scene 4 with a maximum of 1003 gives 1004 > 1003, so the dialog is shown and nothing
            // else changes.
            if ((1000 + m_CurBtnIndex) > Global.DataMgr.UserData.CurNormalMaxSceneLevelID)
            {
                Debug.Log("暂未开启");
                Global.ShowOkDialog("通关前置关卡可解锁", "暂未开启", false, "确认", null);
                return;
            }
            // The chosen level is stored before the next panel opens.
            Global.DataMgr.UserData.CurSceneLevelID = 1000 + m_CurBtnIndex;
            Global.GuideMgr.CloseGuide(GuideState.SceneForm_BtnOpen, btn_open.transform);
            Global.GuideMgr.CloseGuide(GuideState.SceneForm_BtnOpen2, btn_open.transform);
            Global.GUIMgr.OpenPanelView("ItemSelectForm", string.Empty);
        }
        else
        {
            Debug.Log(m_CurBtnIndex + "_____________" + Global.DataMgr.UserData.CurHardMaxSceneLevelID);
            if ((2000 + m_CurBtnIndex) > Global.DataMgr.UserData.CurHardMaxSceneLevelID)
            {
                Debug.Log("暂未开启");
                Global.ShowOkDialog("通关前置关卡可解锁", "暂未开启", false, "确认", null);
                return;
            }
            Global.DataMgr.UserData.CurHardSceneLevelID = 2000 + m_CurBtnIndex;
            Global.GUIMgr.OpenPanelView("ItemSelectForm", string.Empty);
        }
    }
}
