/*
 * Drives the pet screen. The upper panel shows the pet at m_CurIndex, the lower grid shows level
 * or lock state for each pet in UserData._PetList, and a selection tag and an in-use tag sit on
 * that grid. A pet's ID is m_CurIndex + 1, and a UserData._InUsePetID of -1 means no pet is
 * fighting. Each pet's _IsOwn picks the layout: 1 shows feed and fight controls, -1 shows a get
 * button and a pulsing grid cell, and any other value shows a buy button with price and condition.
 * OnEnable animates the panels in and resyncs from UserData; OnDisable parks them off-screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectPetForm : MonoBehaviour
{
    public Transform go_gold;
    public Transform go_diamond;
    public Transform go_petInfo;
    public Transform go_petList;
    /// <summary>
    /// Marks the grid cell of the fighting pet; its visibility is read back to decide _InUsePetID.
    /// </summary>
    public Transform tag_InUsed;

    public UILabel Label_gold;
    public UILabel Label_diamond;
    public UILabel Label_apple_num;
    public UILabel Label_pet_name;
    public UILabel Label_pet_level;
    public UILabel Label_pet_details;
    public UILabel Label_pet_condition;
    public UILabel Label_pet_atk;
    public UILabel Label_pet_growup;
    public UILabel Label_pet_addpc;
    public UILabel Label_btn_outfight;
    public UILabel Label_price;
    /// <summary>
    /// Marks the grid cell whose pet is shown in the upper panel.
    /// </summary>
    public UISprite tag_CurSelect;
    public UISprite Sprite_pet_Pic;
    public UISprite Sprite_moneyType;
    public UISprite Sprite_atkpc;
    public UISprite Sprite_growValue;
    /// <summary>
    /// There are five star sprites; UpdateStar indexes 0 to 4.
    /// </summary>
    public UISprite[] sprite_stars;
    /// <summary>
    /// The grid's level labels are indexed like UserData._PetList, and each label's parent carries
    /// that cell's UIButton.
    /// </summary>
    public UILabel[] Label_petLevels;


    public UIButton btn_buy;
    public UIButton btn_get;
    public UIButton btn_feed;
    public UIButton btn_back;

    private Transform m_Tran;

    /// <summary>
    /// This is a zero-based grid index; the pet ID is this value plus one.
    /// </summary>
    private int m_CurIndex;//当前选中宠物

    void Awake()
    {
        m_Tran = transform;
    }

    // Use this for initialization
    void Start()
    {
 
    }

    void OnEnable()
    {
        Global.GUIMgr.UIAddLRInEffect(btn_back.gameObject, 170f, 0.3f, 0.1f, true);
        Global.GUIMgr.UIAddLRInEffect(go_petInfo.gameObject, -800f, 0.3f, 0.1f, false);
        // Only the pet list slide gets the OnUIFinished callback, so the feed guide opens when
        // that tween ends.
        Global.GUIMgr.UIAddLRInEffect(go_petList.gameObject, -800f, 0.3f, 0.2f, false, new EventDelegate(OnUIFinished));
        Global.GUIMgr.UIAddLRInEffect(go_gold.gameObject, 530f, 0.3f, 0.1f, true);
        Global.GUIMgr.UIAddLRInEffect(go_diamond.gameObject, -440f, 0.3f, 0.1f, false);

        // The current pet and tags are resynced from UserData each time the form is shown.
        UpdateAllView();
    }

    void OnUIFinished()
    {
        //引导专用
        Global.GuideMgr.OpenGuide(GuideState.PetForm_BtnFeedPet, btn_feed.transform);
    }

    void OnDisable()
    {
        // Off-screen x positions are restored with y kept, so OnEnable's slide-ins replay from the
        // same layout.
        btn_back.transform.localPosition = new Vector3(-400f, btn_back.transform.localPosition.y, 0);

        go_petInfo.transform.localPosition = new Vector3(800f, go_petInfo.transform.localPosition.y, 0);
        go_petList.transform.localPosition = new Vector3(800f, go_petList.transform.localPosition.y, 0);

        go_gold.localPosition = new Vector3(-500f, go_gold.localPosition.y, 0);
        go_diamond.localPosition = new Vector3(500f, go_diamond.localPosition.y, 0);
    }

    /// <summary>
    /// 更新钻石/金币显示
    /// </summary>
    public void UpdateTopShow()
    {
        if (Label_gold != null)
        {
            Label_gold.text = Global.DataMgr.UserData.Gold.ToString();
        }
        if (Label_diamond != null)
        {
            Label_diamond.text = Global.DataMgr.UserData.Diamond.ToString();
        }
    }

    /// <summary>
    /// 更新所有显示数据（外部调用）
    /// </summary>
    public void UpdateAllView(bool isUpdateByUseData = true)
    {
        // With the default true, the current pet and in-use tag are reset from _InUsePetID, so ID
        // 4 selects index 3. With false, the current index and tag stay as they are and only the
        // panels are redrawn.
        if (isUpdateByUseData)
        {
            if (Global.DataMgr.UserData._InUsePetID == -1)
            {
                m_CurIndex = 0;
                // Passing -1 hides the tag without writing _InUsePetID.
                UpdateTagInUsedPos(-1);
            }
            else
            {
                m_CurIndex = Global.DataMgr.UserData._InUsePetID - 1;
                UpdateTagInUsedPos(m_CurIndex);
            }
        }

        UpdateUpView(m_CurIndex);//点击按钮所在的列表index
        UpdateTagSelectPos(m_CurIndex);//点击按钮所在的列表index
        UpdateDownView();
    }

    /// <summary>
    /// 更新苹果个数显示
    /// </summary>
    public void UpdateAppleNumShow()
    {
        Label_apple_num.text = Global.DataMgr.UserData._AppleNum.ToString();
    }


    /// <summary>
    /// 上部分宠物
    /// </summary>
    /// <param name="index">点击的宠物index，默认0</param>
    private void UpdateUpView(int index = 0)
    {
        bool isBtnSelect = false;
        // This is computed before index -1 is mapped to 0, so it compares against the pet ID the
        // caller asked for.
        if (index + 1 == Global.DataMgr.UserData._InUsePetID) isBtnSelect = true;
        UpdateAppleNumShow();
        if (index == -1) index = 0;
        RPetData petdata = Global.DataMgr.GetPetDataByID((ushort)(index + 1));
        // shuju is the player's own record for the pet, and it is only looked up when the static
        // data exists.
        SPetData shuju = petdata == null ? null : Global.DataMgr.UserData.GetPetDataByID(petdata._ID);
        // Without static data, placeholder texts and three stars are shown, and the buttons and
        // tags are left as they were.
        if (petdata == null)
        {
            Label_pet_name.text = "petName";
            Label_pet_level.text = "Lv.3";
            Label_pet_details.text = "details";
            Label_pet_atk.text = "11";
            Label_pet_growup.text = "1/5";
            Label_pet_addpc.text = "10%";
            UpdateStar(3);
        }
        else
        {
            if (shuju._IsOwn == 1)
            {
                btn_buy.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(false);
                btn_feed.gameObject.SetActive(true);
                // At or above ConstPreference.MAX_PET_LEVEL the level reads 满级 and feeding is
                // disabled.
                if (shuju._Level >= ConstPreference.MAX_PET_LEVEL)
                {
                    Label_pet_level.text = "满级";
                    btn_feed.isEnabled = false;
                }
                else
                {
                    Label_pet_level.text = string.Format("Lv.{0}", shuju._Level);
                    btn_feed.isEnabled = true;
                }
                Label_pet_condition.gameObject.SetActive(false);
            }
            else if (shuju._IsOwn == -1)
            {
                btn_buy.gameObject.SetActive(false);
                btn_get.gameObject.SetActive(true);
                btn_feed.gameObject.SetActive(false);
                Label_pet_level.text = "未拥有";
                Label_pet_condition.gameObject.SetActive(false);
            }
            else
            {
                Label_pet_condition.gameObject.SetActive(true);
                Label_pet_condition.text = petdata._GetCondition;
                Label_pet_level.text = "未拥有";
                btn_buy.gameObject.SetActive(true);
                btn_get.gameObject.SetActive(false);
                btn_feed.gameObject.SetActive(false);
                // The money icon is chosen by using _MoneyType as an index into
                // ConstString.TAG_UI_MONEY.
                Sprite_moneyType.spriteName = ConstString.TAG_UI_MONEY[petdata._MoneyType];
                Label_price.text = petdata._Cost.ToString();
            }
            Label_pet_name.text = petdata._Name;
            Label_pet_details.text = petdata._Details;
            // The picture name pads the pet ID to three digits, so ID 5 gives "UI_Pet005".
            Sprite_pet_Pic.spriteName = string.Format("UI_Pet{0:D3}", petdata._ID);
            Sprite_pet_Pic.MakePixelPerfect();
            Label_pet_atk.text = shuju._CurAtk.ToString();
            // The attack bar is 0.3 units wide per attack point, floored, so attack 55 gives width
            // 16.
            Sprite_atkpc.width = Mathf.FloorToInt(shuju._CurAtk * 0.3f);

            int needGrow = shuju.NeedGrowupValue(shuju._Level);
            Label_pet_growup.text = string.Format("{0}/{1}", shuju._GrowupValue, needGrow);
            // Zero growth hides the bar instead of sizing it to zero. Otherwise the width is the
            // growth fraction of 200 units, so 3 of 5 gives 120.
            if (shuju._GrowupValue == 0)
            {
                Sprite_growValue.gameObject.SetActive(false);
            }
            else
            {
                Sprite_growValue.gameObject.SetActive(true);
                Sprite_growValue.width = Mathf.FloorToInt(shuju._GrowupValue * 200f / needGrow);
            }
            Label_pet_addpc.text = string.Format("{0}%", shuju._CurGoldAddition);
            // The fight button shows only for owned pets and reads 休息 when this pet is the one in
            // use.
            UpdateLabelFightOut(shuju._IsOwn == 1, isBtnSelect);
            UpdateStar(petdata._StarValue);
            UpdateTopShow();
        }
    }

    /// <summary>
    /// 宠物出战按钮和文字
    /// </summary>
    private void UpdateLabelFightOut(bool isBtnVisible, bool isSelect)
    {
        // The label's parent is the fight button, so hiding the parent hides the button and its
        // text together.
        Label_btn_outfight.transform.parent.gameObject.SetActive(isBtnVisible);
        Label_btn_outfight.text = isSelect ? "休息" : "出战";
    }

    /// <summary>
    /// 重置星星
    /// </summary>
    private void UpdateStar(int starNum)
    {
        // This shows the first starNum of the five stars, so 3 lights stars 0 to 2; values of 5 or
        // more show all five.
        for (int i = 0; i < 5; i++)
        {
            if (i < starNum)
            {
                sprite_stars[i].gameObject.SetActive(true);
            }
            else
            {
                sprite_stars[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 下部分显示更新。
    /// </summary>
    private void UpdateDownView()
    {
        UpdatePetLevel();
    }

    private void UpdatePetLevel()
    {
        // Grid cell i reflects _PetList[i], so Label_petLevels needs at least as many entries as
        // the list.
        List<SPetData> ps = Global.DataMgr.UserData._PetList;
        Transform goTrans = null;
        UIButton uiBtn = null;
        for (int i = 0; i < ps.Count; i++)
        {
            goTrans = Label_petLevels[i].transform.parent;
            uiBtn = goTrans.GetComponent<UIButton>();

            // The default color is reset to white on each pass and then set to gray only for pets
            // that are neither owned nor in state -1.
            uiBtn.defaultColor = Color.white;

			//更新按钮显示（拥有-1）,更新TweenAlpha脚本（-1，1）
            if (ps[i]._IsOwn == 1)
            {
                uiBtn.UpdateColor(true, true);
                // Owning a pet removes any pulse tween added while it was in state -1, so its cell
                // stops blinking.
                TweenAlpha ta = goTrans.GetComponent<TweenAlpha>();
                if (ta) Destroy(ta);
                Label_petLevels[i].gameObject.SetActive(true);
                if (ps[i]._Level >= ConstPreference.MAX_PET_LEVEL)
                {
                    Label_petLevels[i].text = "满级";
                }
                else
                {
                    Label_petLevels[i].text = string.Format("Lv.{0}", ps[i]._Level);
                }
            }
            else if (ps[i]._IsOwn == -1)
            {
                // A ping-pong alpha pulse is added to the cell of a pet in state -1, and its level
                // label is hidden.
                Global.GUIMgr.AddTweenAlpha(goTrans.gameObject, 1f, 0.5f, 1f, 0.1f, UITweener.Style.PingPong);
                Label_petLevels[i].gameObject.SetActive(false);
            }
            else
            {
                uiBtn.defaultColor = Color.gray;
                Label_petLevels[i].gameObject.SetActive(false);
            }
        }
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
        // This closes the back-button guide that OnBtnFeedClick opened.
        Global.GuideMgr.CloseGuide(GuideState.PetForm_BtnBack, btn_back.transform);
        Global.GUIMgr.OpenPanelView("HeroSelectForm", string.Empty);
    }


    //付钱购买宠物
    public void OnBtnBuyClick()
    {
        Debug.Log(UIButton.current.name);
        // This buys the pet shown in the upper panel; nothing on the screen is redrawn in this
        // method.
        Global.DataMgr.UserData.GetPetDataByID((ushort)(m_CurIndex + 1)).BuyPet();
    }


    /// <summary>
    /// 获得宠物
    /// </summary>
    public void OnBtnGetClick()
    {
        Debug.Log(UIButton.current.name);
        Global.DataMgr.UserData.GetPetDataByID((ushort)(m_CurIndex + 1)).GetPet();
    }

    public void OnBtnFeedClick()
    {
        Global.GuideMgr.CloseGuide(GuideState.PetForm_BtnFeedPet, btn_feed.transform);

        Global.GuideMgr.OpenGuide(GuideState.PetForm_BtnBack, btn_back.transform);//引导

        // With no apples, pay form 6 opens instead of feeding. In both cases the guide first moves
        // from the feed button to the back button.
        if (Global.DataMgr.UserData._AppleNum <= 0)
        {
            Global.GUIMgr.UpdatePayForm(6);
        }
        else
        {
            //商店数据发生变化--剩余苹果变化
            Global.DataMgr.UserData.GetPetDataByID((ushort)(m_CurIndex + 1)).Feed();
            Global.GUIMgr.AddEffect2UITop(3172, new Point(-150, 150));
        }
    }

    public void OnBtnSelectFightClick()
    {
        int curPetId = m_CurIndex + 1;

        // Only owned pets can be sent out. isSelect is true when no pet is in use or this pet is
        // the one in use, and that toggles the tag; otherwise the tag moves to this pet and is
        // shown.
        if (Global.DataMgr.UserData.GetPetDataByID((ushort)curPetId)._IsOwn == 1)
        {
            bool isSelect = Global.DataMgr.UserData._InUsePetID == -1 || curPetId == Global.DataMgr.UserData._InUsePetID;
            // Suppose pet 2 is in use. Pressing fight on pet 2 hides the tag and sets _InUsePetID
            // to -1. Pressing it on pet 3 shows the tag at index 2 and sets _InUsePetID to 3.
            UpdateTagInUsedPos(m_CurIndex, isSelect);
        }

    }


    /// <summary>
    /// 点击宠物按钮-1.更新按钮的tagSelect.2.显示上面的信息
    /// </summary>
    public void OnBtnPetsClick()
    {
        Debug.Log(UIButton.current.name);
        // The grid index is the last character of the button name, so only indices 0 to 9 work.
        // The in-use tag is not touched here.
        int index = int.Parse(UIButton.current.name.Substring(UIButton.current.name.Length - 1));
        m_CurIndex = index;
        UpdateUpView(index);
        UpdateTagSelectPos(index);
    }


    /// <summary>
    /// 按钮全部初始化以后在进行操作
    /// </summary>
    private void UpdateTagSelectPos(int index)
    {
        if (index == -1) index = 0;
        // Cells are laid out three per row: x is -150, 0 or 150 by column, and y drops 140 per row
        // from -110. Index 4 gives (0, -250).
        tag_CurSelect.transform.localPosition = new Vector3(index % 3 * 150 - 150, -Mathf.FloorToInt(index / 3) * 140 - 110, 0);
    }
    /// <summary>
    /// 出战框位置
    /// </summary>
    private void UpdateTagInUsedPos(int index, bool isUpdateCurPet = false)
    {
        // With isUpdateCurPet the tag's visibility is flipped; otherwise the tag is shown for any
        // index except -1.
        if (isUpdateCurPet)
        {
            tag_InUsed.gameObject.SetActive(!tag_InUsed.gameObject.activeInHierarchy);
        }
        else
        {
            if (index == -1)
            {
                tag_InUsed.gameObject.SetActive(false);
            }
            else
            {
                tag_InUsed.gameObject.SetActive(true);
            }
        }
        // The fight button text follows the tag's new visibility.
        UpdateLabelFightOut(true, tag_InUsed.gameObject.activeInHierarchy);
        if (index != -1)
        {
            // This uses the same three-column grid as the select tag, but rows are 150 apart
            // starting at -100. Index 4 gives (0, -250).
            tag_InUsed.transform.localPosition = new Vector3(index % 3 * 150 - 150, -Mathf.FloorToInt(index / 3) * 150 - 100, 0);
            // The in-use ID is written from m_CurIndex, not from index, so callers keep the two
            // equal; the hero form's pet display is refreshed afterwards.
            Global.DataMgr.UserData._InUsePetID = tag_InUsed.gameObject.activeInHierarchy ? m_CurIndex + 1 : -1;
            Global.GUIMgr.UpdateHeroFormPetShow();
        }
    }



    //不处理引导，引导直接从petForm中走
    public void OnBtnNextClick()
    {
    }

    public void OnBtnGoldAddClick()
    {
        Global.GUIMgr.OpenShop();
    }

    public void OnBtnDiamondAddClick()
    {
        Global.GUIMgr.OpenShop();
    }

    public void OnBtnAppleAddClick()
    {
        // This opens the same pay form 6 that feeding uses when no apples are left.
        Global.GUIMgr.UpdatePayForm(6);
    }
}
