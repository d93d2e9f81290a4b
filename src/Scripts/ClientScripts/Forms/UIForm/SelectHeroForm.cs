/*
 * Shows the hero selection screen one hero at a time, using index m_CurIndex and hero id
 * m_CurIndex + 1. Enabling slides the buttons and currency boxes in and calls InitData, which
 * starts at the hero in use. The left and right buttons move the index, pass that hero to
 * AddHeroInUse and rebuild the view through UpdateAllView. The view shows a purchase price or an
 * upgrade cost depending on ownership, greys unowned heroes, and sets three stat bars that Update
 * animates toward their new widths. The next button sends unowned heroes to a pay form and owned
 * ones on to scene or item selection, opening and closing tutorial guides along the way.
 */
using UnityEngine;

public class SelectHeroForm : MonoBehaviour
{

    private Transform m_Tran;

    public UIButton btn_left;
    public UIButton btn_right;
    public UIButton btn_back;
    public UIButton btn_next;
    public UIButton btn_strenghEquip;
    public UIButton btn_pet;
    public UIButton btn_lvUp;
    public UIButton btn_gift1;
    public UIButton btn_gift2;

    public Transform go_gold;
    public Transform go_diamond;
    public Transform go_btnEffect;

    public UILabel Label_gold;
    public UILabel Label_diamond;
    public UILabel Label_cost;
    public UILabel Label_btnType;

    public UILabel Label_atk;
    public UILabel Label_hp;
    public UILabel Label_speed;
    public UILabel Label_heroName;
    public UILabel Label_level;
    public UILabel Label_introduction;
    public UISprite SPrite_Type;
    public UISprite Sprite_PetPic;
    public UISprite sprite_newPetTag;

    public UITexture UI_heroPic;
    public UISprite[] Sprite_ScrollBarList;

    RUserData m_CurUserData;
    RHeroData m_CurHeroData;
    ushort m_CurHeroId;//1开始
    int m_CurIndex;//0开始
    bool m_IsOwn;
    /// <summary>
    /// Set when new bar targets are written; Update animates the three bars only while it is true.
    /// </summary>
    bool m_IsOpenUpdateBar;

    /// <summary>
    /// The three per-bar arrays are indexed 0 for attack, 1 for HP and 2 for speed. They hold the
    /// width a bar animates from, the width it animates to, and its progress from 0 toward 1.
    /// </summary>
    private int[] m_BeforeValues = new int[3];
    private int[] m_TargetValues = new int[3];
    private float[] curPercent = new float[3];

    void Awake()
    {
        //当前窗口的Tran 优化查找效率
        m_Tran = transform;
    }

    void Start()
    {



    }

    void OnEnable()
    {

        Global.GUIMgr.UIAddLRInEffect(btn_back.gameObject, 170, 0.3f, 0.2f, true, null);
        Global.GUIMgr.UIAddLRInEffect(btn_next.gameObject, -170, 0.3f, 0.2f, false, new EventDelegate(OnUIInFinished));
        Global.GUIMgr.UIAddLRInEffect(go_gold.gameObject, 530, 0.3f, 0.1f, true, null);
        Global.GUIMgr.UIAddLRInEffect(go_diamond.gameObject, -440, 0.3f, 0.1f, false, null);

        InitData();
    }


    /// <summary>
    /// Runs on each enabling. The hero in use becomes the current index, UpdateLeftRightBtnShow
    /// clamps that index into range and sets the arrows, and only then is the view built. A stored
    /// id outside the range is therefore shown as the nearest valid hero.
    /// </summary>
    void InitData()
    {
        m_CurUserData = Global.DataMgr.UserData;
        // Without user data the form is left as it was.
        if (m_CurUserData == null)
        {
            return;
        }

        //1.获取当前英雄ID index和 ID数字上差1  0开始
        m_CurIndex = m_CurUserData.InUseHeroID - 1;

        //2.更新左右按钮显示状况
        UpdateLeftRightBtnShow();

        //3.更新页面
        UpdateAllView((ushort)(m_CurIndex + 1));
    }

    /// <summary>
    /// These guides are offered once btn_next's slide ends, so they point at buttons already in
    /// place.
    /// </summary>
    void OnUIInFinished()
    {
        Global.GuideMgr.OpenGuide(GuideState.HeroForm_BtnNext, btn_next.transform);
        Global.GuideMgr.OpenGuide(GuideState.HeroForm_BtnLvUp, btn_lvUp.transform);
        Global.GuideMgr.OpenGuide(GuideState.HeroForm_BtnNext2, btn_next.transform);
    }
    void OnDisable()
    {
        btn_back.transform.localPosition = new Vector3(-400, btn_back.transform.localPosition.y, 0);
        btn_next.transform.localPosition = new Vector3(400, btn_next.transform.localPosition.y, 0);
        go_gold.localPosition = new Vector3(-500, go_gold.localPosition.y, 0);
        go_diamond.localPosition = new Vector3(500, go_diamond.localPosition.y, 0);
    }

    void UpdateAllView(ushort curHeroId)
    {
        //3.1 更新右下角购买升级按钮
        m_CurHeroId = curHeroId;
        m_CurHeroData = Global.DataMgr.GetHeroDataByID(m_CurHeroId);
        // m_CurHeroData is loaded first because the cost display reads it. UpdateBuyOrLvUpHero
        // sets m_IsOwn, which the later picture update uses to choose the colour.
        UpdateBuyOrLvUpHero(m_CurHeroId);

        //3.2 更新人物图片
        UpdateHeroPic(m_CurHeroId);

        //3.31 更新宠物
        UpdatePetShow();

        //3.4 更新顶部
        UpdateTopShow();

        //3.5更新礼包按钮
        UpdateGiftBtnShow();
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

    public void UpdatePetShow()
    {

        // An id of -1 means no pet is in use and hides the pet picture.
        if (Global.DataMgr.UserData._InUsePetID == -1)
        {
            Sprite_PetPic.gameObject.SetActive(false);
        }
        else
        {
            // D3 pads the pet id, so pet 5 uses sprite UI_Pet005.
            Sprite_PetPic.spriteName = string.Format("UI_Pet{0:D3}", Global.DataMgr.UserData._InUsePetID);
            Sprite_PetPic.MakePixelPerfect();
            Sprite_PetPic.gameObject.SetActive(true);
        }

        UpdateNewPetTag();
    }

    private void UpdateHeroPic(ushort id)
    {
        string path = string.Format("Textures/P{0:D4}", id);
        Texture tex = Resources.Load(path, typeof(Texture)) as Texture;
        if (!tex)
            return;
        // Heroes 1 and 2 are always drawn white. Higher ids are grey unless owned, so the colour
        // set earlier by UpdateBuyOrLvUpHero is overridden here.
        UI_heroPic.mainTexture = tex;
        //主角色和默认的灰色
        UpdateHeroPicColor((id > 2) ? m_IsOwn : true);
        UI_heroPic.MakePixelPerfect();

        // The clip id is 900 plus the hero id, e.g. 903 for hero 3. It only plays when the texture
        // loaded, because a missing texture returns early.
        Global.AudioMgr.PlayEOM((ushort)(900 + id), true , false);
    }


    void UpdateHeroPicColor(bool IsOwn)
    {
        if (UI_heroPic != null)
        {
            UI_heroPic.color = (IsOwn) ? Color.white : Color.grey;
        }
    }

    void UpdateNewPetTag()
    {
        bool IsHasNewPet = m_CurUserData.CheckNewPetGet();
        sprite_newPetTag.gameObject.SetActive(IsHasNewPet);
    }

    public void UpdateTopShow()
    {
        if (Label_gold != null)
        {
            Label_gold.text = m_CurUserData.Gold.ToString();
        }
        if (Label_diamond != null)
        {
            Label_diamond.text = m_CurUserData.Diamond.ToString();
        }

        // The pet-button guide is offered only while Tips_StrenghForm is not showing.
        if (!Global.GUIMgr.IsFormVisible("Tips_StrenghForm"))
        {
            Global.GuideMgr.OpenGuide(GuideState.HeroForm_BtnPet, btn_pet.transform);
        }
    }

    public void UpdateBuyOrLvUpHero(ushort id)
    {
        m_CurHeroId = id;
        m_IsOwn = m_CurUserData.IsHeroOwner(id);
        UpdateHeroPicColor(m_IsOwn);

        UpdateHeroCostShow(m_IsOwn);
    }

    /// <summary>
    /// The level data for the stored level feeds both the owned-hero cost and the stat bars. When
    /// it is null, the stat code falls back to the max-level data.
    /// </summary>
    private void UpdateHeroCostShow(bool tIsOwn)
    {
        int level = m_CurUserData.GetHeroLevel(m_CurHeroId);
        RLvUpData levelData = Global.DataMgr.GetHeroLvUpData(m_CurHeroId, level);


        if (tIsOwn)
        {

            // The stored level is displayed one higher, so stored 0 reads Lv.1.
            Label_level.text = string.Format("Lv.{0}", level + 1);
            SPrite_Type.spriteName = ConstString.TAG_UI_MONEY[levelData._MoneyType];
            go_btnEffect.gameObject.SetActive(false);

            //升级已到最高等级时显示满级图标
            if (level + 1 == (ConstPreference.MAX_HERO_POWERLV))
            {
                // When the displayed level equals MAX_HERO_POWERLV, the cost and money sprite are
                // hidden, the label is centred and the button is disabled.
                SPrite_Type.gameObject.SetActive(false);
                Label_cost.gameObject.SetActive(false);
                Label_btnType.text = "满级";
                Label_btnType.transform.localPosition = Vector3.zero;
                btn_lvUp.isEnabled = false;
            }
            else
            {
                SPrite_Type.gameObject.SetActive(true);
                Label_cost.gameObject.SetActive(true);
                Label_btnType.text = "升级";
                // The label sits left of centre while the money sprite and cost are visible beside
                // it.
                Label_btnType.transform.localPosition = new Vector3(-60, 0, 0);
                btn_lvUp.isEnabled = true;
                Label_cost.text = levelData._Cost.ToString();
            }

        }
        else
        {
            SPrite_Type.gameObject.SetActive(true);
            Label_cost.gameObject.SetActive(true);
            go_btnEffect.gameObject.SetActive(true);
            if (m_CurHeroData != null)
            {
                SPrite_Type.spriteName = ConstString.TAG_UI_MONEY[m_CurHeroData._PurchaseType];
                // For unowned heroes the price comes from the hero data with the 元 suffix, and the
                // level reads Lv.0.
                Label_cost.text = string.Format("{0}元", m_CurHeroData._Cost);
            }

            Label_btnType.text = "购买";
            btn_lvUp.isEnabled = true;
            Label_level.text = string.Format("Lv.{0}", 0);

        }


        // Equipment strengthening is clickable only for owned heroes.
        btn_strenghEquip.isEnabled = tIsOwn;
        Label_heroName.text = m_CurHeroData._Name;
        Label_introduction.text = m_CurHeroData._Introduction;

        UpdateHeroTotalDataShow(levelData);
    }

    void UpdateHeroTotalDataShow(RLvUpData heroData)
    {
        string tString = null;
        if (heroData == null)
        {
            heroData = Global.DataMgr.GetHeroLvUpData(m_CurHeroId, ConstPreference.MAX_HERO_POWERLV);
        }

        //计算装备的加成值
        Equipment eData = m_CurUserData.GetAllEquipAdditionalData(m_CurHeroId);

        //攻击力计算加成
        tString = string.Format("{0}", heroData._AdditionAtk);
        // The red bonus uses NGUI colour markup and is added only for a positive bonus, but the
        // bar always gets the sum. For example, attack 120 with +30 shows "120  [ff0000]+30" and a
        // bar value of 150.
        if (eData._CurAtkAddition > 0)
        {
            tString += string.Format("  [ff0000]+{0}", eData._CurAtkAddition);
        }
        UpdateScrollBar(0, heroData._AdditionAtk + eData._CurAtkAddition);//进度条for攻击
        Label_atk.text = tString;

        //生命值计算加成
        tString = string.Format("{0}", heroData._AdditionHP);
        if (eData._CurHpAddition > 0)
        {
            tString += string.Format("  [ff0000]+{0}", eData._CurHpAddition);
        }
        UpdateScrollBar(1, heroData._AdditionHP + eData._CurHpAddition);//进度条for生命
        Label_hp.text = tString;

        //移动速度计算
        tString = string.Format("{0}", heroData._AdditionSpeed);
        if (eData._CurSpeedAddition > 0)
        {
            tString += string.Format("  [ff0000]+{0}", eData._CurSpeedAddition);
        }
        UpdateScrollBar(2, heroData._AdditionSpeed + eData._CurSpeedAddition);//进度条for速度
        Label_speed.text = tString;

        // The flag is set after all three targets are written, so Update starts animating them on
        // the next frame.
        m_IsOpenUpdateBar = true;
    }

    void UpdateScrollBar(int index, int value)
    {
        // Multiplying before the integer division keeps precision; any fraction of the target
        // width is truncated.
        m_TargetValues[index] = value * ConstPreference.MAX_HERO_POINT_VALUE / ConstPreference.MAX_BAR_VALUE[index];
        // Progress restarts, so each bar animates from its last settled width to the new one.
        curPercent[index] = 0;
    }

    void UpdateBar(int index)
    {
        // Progress grows by 2 per second before Lerp uses it, so a bar reaches its target in about
        // half a second; at 60 frames per second that is about 30 frames.
        Sprite_ScrollBarList[index].width = (int)Mathf.Lerp(m_BeforeValues[index], m_TargetValues[index], curPercent[index] += 2.0f * Time.deltaTime);
        if (curPercent[index] >= 1)
        {
            Sprite_ScrollBarList[index].width = m_TargetValues[index];
            m_BeforeValues[index] = m_TargetValues[index];
            // All three bars are reset together and advance by the same step, so they finish in
            // the same frame. Update checks the flag only once, so the other two calls of this
            // frame still complete.
            m_IsOpenUpdateBar = false;
        }
    }

    void Update()
    {
        if (m_IsOpenUpdateBar)
        {
            UpdateBar(0);
            UpdateBar(1);
            UpdateBar(2);
        }
    }

    #region click



    public void OnBtnLvUpClick()
    {
        Global.GuideMgr.CloseGuide(GuideState.HeroForm_BtnLvUp, btn_lvUp.transform);
        Global.GuideMgr.OpenGuide(GuideState.HeroForm_BtnEquip, btn_strenghEquip.transform);

        // Levels up the hero at the current index, whose id is m_CurIndex + 1, and moves the guide
        // from the level-up button to the equipment button.
        Global.DataMgr.UserData.HeroLvChange((ushort)(m_CurIndex + 1));
    }

    public void OnBtnPetClick()
    {
        Global.GuideMgr.CloseGuide(GuideState.HeroForm_BtnPet, btn_pet.transform);
        Global.GUIMgr.OpenPanelView("PetSelectForm", string.Empty);
    }

    public void OnBtnEquipStrenghClick()
    {
        Global.GuideMgr.CloseGuide(GuideState.HeroForm_BtnEquip, btn_strenghEquip.transform);
        // Opens strengthening for the hero at the current index.
        Global.GUIMgr.OpenEquipStrengh((ushort)(m_CurIndex + 1));
    }

    public void OnGoldAddClick()
    {
        Global.GUIMgr.OpenShop();
    }

    public void OnDiamondAddClick()
    {
        Global.GUIMgr.OpenShop();
    }

    public void OnBtnBackClick()
    {
        Global.GUIMgr.OpenPanelView("MainForm", string.Empty);
    }

    public void OnBtnGiftClick()
    {
        string name = UIButton.current.name;
        if (name == "btn_gift1")
        {
            Global.GUIMgr.UpdatePayForm(1);
        }
        else if (name == "btn_gift2")
        {
            Global.GUIMgr.UpdatePayForm(3);
        }
    }


    public void OnBtnNextClick()
    {
        //选中英雄
        if (Global.DataMgr.UserData._InUseHeroID > 0)
        {
            if (!m_IsOwn)
            {
                // Unowned heroes open the pay form numbered hero id plus 10, e.g. hero 4 opens
                // form 14.
                Global.GUIMgr.UpdatePayForm(m_CurHeroId + 10);
            }
            else
            {
                Global.GuideMgr.CloseGuide(GuideState.HeroForm_BtnNext, btn_next.transform);
                Global.GuideMgr.CloseGuide(GuideState.HeroForm_BtnNext2, btn_next.transform);
                // Mode 2, set by the main menu's challenge button, goes to item selection; other
                // modes go to scene selection.
                if (Global.CharacterMgr.CurMode != 2)
                {
                    Global.GUIMgr.OpenPanelView("SelectSceneLvForm", string.Empty);
                }
                else
                {
                    Global.GUIMgr.OpenPanelView("ItemSelectForm", string.Empty);
                }


            }
        }
        // The state is set on every click, including when no hero is in use or a pay form was
        // opened.
        Global.CurState = GameState.GameClearData;
    }

    public void OnBtnLeftClick()
    {
        // Moving left always leaves a hero to the right, so the right arrow is shown first;
        // UpdateNextHero then clamps the index and sets the left arrow.
        btn_right.gameObject.SetActive(true);
        m_CurIndex--;
        UpdateNextHero();
    }

    public void OnBtnRightClick()
    {
        // Moving right always leaves a hero to the left, so the left arrow is shown before the
        // index changes.
        btn_left.gameObject.SetActive(true);
        m_CurIndex++;
        UpdateNextHero();
    }

    private void UpdateNextHero()
    {
        UpdateLeftRightBtnShow();

        Global.GUIMgr.AddEffect2UITop(3163, new Point(0, 0));

        //根据当前index更新对应的英雄
        ushort id = (ushort)(m_CurIndex + 1);
        // The newly shown hero is passed to AddHeroInUse before the whole view is rebuilt for it.
        Global.DataMgr.UserData.AddHeroInUse(id);
        UpdateAllView(id);
    }
    #endregion

    /// <summary>
    ///  选择图标更新左右按钮的显示状况
    /// </summary>
    void UpdateLeftRightBtnShow()
    {
        bool UseLeftBtn;
        bool UseRightBtn = false;

        // Clamps m_CurIndex into 0 to MAX_HERO_NUM - 1 and hides the arrow at each end. With five
        // heroes, for example, index 0 shows only right, index 4 only left, and indexes 1 to 3
        // show both.
        if (m_CurIndex <= 0)
        {
            m_CurIndex = 0;
            UseLeftBtn = false;
            UseRightBtn = true;
        }
        else if (m_CurIndex >= (ConstPreference.MAX_HERO_NUM - 1))
        {
            m_CurIndex = ConstPreference.MAX_HERO_NUM - 1;
            UseLeftBtn = true;
            UseRightBtn = false;
        }
        else
        {
            UseLeftBtn = true;
            UseRightBtn = true;
        }

        btn_left.gameObject.SetActive(UseLeftBtn);
        btn_right.gameObject.SetActive(UseRightBtn);
    }
}
