/*
 * Runs the pre-battle item shop screen. Awake caches per-slot widgets from the grid children named
 * "item0", "item1" and so on. Start and OnEnable load the belong-type-1 item list from
 * Global.DataMgr and fill the slots, and OnDisable parks every panel off-screen so the slide-ins
 * replay on the next enable. Slot k+1 shows list entry k, so slot 0 is never filled from data, and
 * the buy handler reads the slot index back from the last character of the clicked button's name.
 * Button states, the owned-effect tip and the gold, diamond and bomb counts are recomputed from
 * UserData on each refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectItemForm : MonoBehaviour
{
	public UILabel Label_Gold;
	public UILabel Label_Diamond;
	public UILabel Label_State;
	public UISprite Sprite_TipsBg;

	public UIButton btn_back;
	public UIButton btn_next;
	public UIButton btn_gift1;
	public UIButton btn_gift2;
	public UIButton btn_buy;


	/// <summary>
	/// Cost labels use the same slot numbers as the other per-slot arrays; OnItemPurchaseClick
	/// parses these texts back into integer prices.
	/// </summary>
	public UILabel[] Labels_Cost;

    public Transform go_itemList;
    public Transform go_title;
    public Transform go_gold;
    public Transform go_diamond;
    public Transform grid_Trans;

	private Transform m_Tran;


	private Transform[] ItemChildren;

	private UIScrollView m_ScrollView;
	private UICenterOnChild centerControl;

	private UIGrid grid;
	private UILabel[] Labels_name;
	private UILabel[] Labels_Introduction;
	private UILabel[] Labels_nums;
	private UIButton[] Btns_Purchase;
	private UISprite[] Sprites_ItemPic;

    //使用itemlist里面的道具
	private ArrayList m_ItemList;

    void Awake()
    {
        m_Tran = transform;
        //初始化list
        if (go_itemList != null)
        {
            m_ScrollView = go_itemList.GetComponentInChildren<UIScrollView>();//获取子孙节点包括自己，如果没有则返回null

            grid = m_ScrollView.GetComponentInChildren<UIGrid>();

            grid_Trans = grid.transform;
            // Every per-slot array below is sized to the grid's child count, so slot indices run
            // from 0 to childCount-1.
            ItemChildren = new Transform[grid_Trans.childCount];
            Labels_name = new UILabel[grid_Trans.childCount];
            Btns_Purchase = new UIButton[grid_Trans.childCount];
            Labels_nums = new UILabel[grid_Trans.childCount];
            Labels_Introduction = new UILabel[grid_Trans.childCount];

            Sprites_ItemPic = new UISprite[grid_Trans.childCount];


            // Each slot i is found by the child name "item"+i rather than by sibling order, so the
            // child names define the slot mapping.
            for (int i = 0; i < grid_Trans.childCount; i++)
            {
                ItemChildren[i] = grid_Trans.FindChild("item" + i);
                if (ItemChildren[i] != null)
                {
                    Btns_Purchase[i] = ItemChildren[i].GetComponentInChildren<UIButton>();
                    Labels_name[i] = ItemChildren[i].FindChild("Label_name").GetComponent<UILabel>();
                    Labels_nums[i] = ItemChildren[i].FindChild("Label_num").GetComponent<UILabel>();
                    Labels_Introduction[i] = ItemChildren[i].FindChild("Label_Introduction").GetComponent<UILabel>();
                    Sprites_ItemPic[i] = ItemChildren[i].FindChild("item_pic").GetComponent<UISprite>();
                }
                // Every slot starts at x = 800, the same position OnDisable restores, and keeps
                // its y.
                ItemChildren[i].localPosition = new Vector3(800f, ItemChildren[i].localPosition.y, 0);
            }
        }
    }

	// Use this for initialization
	void Start()
	{
		if (m_ScrollView != null)
		{
			centerControl = m_ScrollView.GetComponentInChildren<UICenterOnChild>();
			if (centerControl.enabled)
			{
				// The scroll view centers on slot 2 when centering is enabled, which needs at
				// least three grid children.
				centerControl.CenterOn(ItemChildren[2]);
			}
		}

		// Unity runs Awake, then OnEnable, then Start, so this first fill comes after OnEnable has
		// already loaded the list and set the button states.
		m_ItemList = Global.DataMgr.GetItemDataByBelongType(1);
		UpdateDataShow();
	}

	void OnEnable()
	{
		// These are entrance slides for the top bar, the back and next buttons, the title and the
		// list; the numeric arguments go straight to GUIMgr.UIAddLRInEffect.
		Global.GUIMgr.UIAddLRInEffect(go_gold.gameObject, 530f, 0.3f, 0.1f, true);
		Global.GUIMgr.UIAddLRInEffect(btn_back.gameObject, 150f, 0.3f, 0.2f, true);
		Global.GUIMgr.UIAddLRInEffect(go_diamond.gameObject, -440f, 0.3f, 0.1f, false);
		Global.GUIMgr.UIAddLRInEffect(btn_next.gameObject, -170f, 0.3f, 0.2f, false);

		Global.GUIMgr.UIAddLRInEffect(go_title.gameObject, -800f, 0.3f, 0.1f, false);
		Global.GUIMgr.UIAddLRInEffect(go_itemList.gameObject, -800f, 0.3f, 0.1f, false);
		for (int i = 0; i < grid_Trans.childCount; i++)
		{
			// Only the last slot gets the OnUIFinished callback, so the buy guides open when its
			// tween ends. Its delay is 0.05 above the pattern: with four slots the delays are 0.1,
			// 0.15, 0.2 and 0.3.
			if (i == grid_Trans.childCount - 1)
			{
				Global.GUIMgr.UIAddLRInEffect(ItemChildren[i].gameObject, -800f, 0.3f, 0.15f + 0.05f * i, false, new EventDelegate(OnUIFinished));
			}
			else
			{
				Global.GUIMgr.UIAddLRInEffect(ItemChildren[i].gameObject, -800f, 0.3f, 0.1f + 0.05f * i, false);
			}
		}

		UpdateCurGetState();
		// The list is reloaded on every enable so button states match current ownership; i+1 keeps
		// the slot offset used by UpdateDataShow.
		m_ItemList = Global.DataMgr.GetItemDataByBelongType(1);
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			UpdateBtnState(i + 1, ((RItemData)m_ItemList[i])._ID);
		}

		UpdateTopShow();
	}


	void OnUIFinished()
	{ 
		//引导用
		Global.GuideMgr.OpenGuide(GuideState.ItemForm_BtnBuy, btn_buy.transform);
		Global.GuideMgr.OpenGuide(GuideState.ItemForm_BtnBuy2, btn_buy.transform);
	}

	void OnDisable()
	{
		// Each element is parked at a fixed x with its y kept, so every enable starts the
		// slide-ins from the same layout.
		btn_back.transform.localPosition = new Vector3(-400f, btn_back.transform.localPosition.y, 0);
		btn_next.transform.localPosition = new Vector3(400f, btn_next.transform.localPosition.y, 0);

		go_gold.localPosition = new Vector3(-500f, go_gold.localPosition.y, 0);
		go_diamond.localPosition = new Vector3(500f, go_diamond.localPosition.y, 0);

		go_title.localPosition = new Vector3(800f, go_title.localPosition.y, 0);
		go_itemList.localPosition = new Vector3(800f, go_itemList.localPosition.y, 0);
		for (int i = 0; i < grid_Trans.childCount; i++)
		{
			ItemChildren[i].localPosition = new Vector3(800f, ItemChildren[i].localPosition.y, 0);
		}
	}

	/// <summary>
	/// 显示游戏中道具列表的数据
	/// </summary>
	private void UpdateDataShow()
	{
		UpdateCurGetState();

		RItemData itemData;
		// The loop starts at slot 1 because entry i-1 goes to slot i. Slots past the end of the
		// list are hidden and skipped.
		for (int i = 1; i < ItemChildren.Length; i++)
		{
			if (i - 1 < m_ItemList.Count)
			{
				ItemChildren[i].gameObject.SetActive(true);
				itemData = m_ItemList[i - 1] as RItemData;
			}
			else
			{
				itemData = null;
				ItemChildren[i].gameObject.SetActive(false);
				continue;
			}
			if (itemData == null) continue;			
			Labels_name[i].text = itemData._Name;
			UpdateBtnState(i, itemData._ID);
			// The count label is hidden for every slot here; UpdateTopShow at the end re-shows
			// slot 2's label with the bomb count.
			Labels_nums[i].gameObject.SetActive(false);
			Global.GUIMgr.DepartStringPerLine(Labels_Introduction[i], itemData._Introduction, 8);

			// Slot 2 shows a money price with the 元 suffix. Every other slot shows its gold cost
			// as a plain integer, which the buy handler later parses.
			if (i == 2)
			{
				Labels_Cost[i].text = string.Format("{0}元", itemData._RMBCost);
			}
			else
			{
				Labels_Cost[i].text = itemData._GoldCost.ToString();
			}
			Sprites_ItemPic[i].atlas = Global.GUIMgr.CommonAtlas;
			// The sprite name pads the picture ID to four digits, so _PicID 7 gives
			// "UI_Item_0007".
			Sprites_ItemPic[i].spriteName = string.Format("UI_Item_{0:D4}",itemData._PicID);
			Sprites_ItemPic[i].MakePixelPerfect();			
		}


		UpdateTopShow();
	}

	/// <summary>
	/// 更新购买道具时的炸弹数量
	/// </summary>
	public void UpdateBoomNumShow(int num)
	{
        //再次购买炸弹时候，所以在炸弹个数显示加上
        Labels_nums[2].gameObject.SetActive(true);
        // This always writes slot 2's count label, whatever item sits in that slot.
        Labels_nums[2].text = num.ToString();
	}

	/// <summary>
	/// 更新当前获得的buff效果状态
	/// </summary>
	public void UpdateCurGetState()
	{
        List<ushort> itemlist = Global.DataMgr.UserData._OwnItemIDList;

        // There is nothing to report when the owned list is null, empty or holds only item 2001,
        // so the tip and its background are hidden.
        if (itemlist == null || itemlist.Count == 0 || (itemlist.Count == 1 && itemlist[0] == 2001))
        {
            Label_State.gameObject.SetActive(false);
            Sprite_TipsBg.gameObject.SetActive(false);
            return;
        }
        Label_State.gameObject.SetActive(true);
        Sprite_TipsBg.gameObject.SetActive(true);

        int coinMaxNum = 0;
        int coinNum = 0;


        string str = string.Empty;

        // Item 2004 adds the second effect text. Each cap ID maps to a fixed coin cap and the
        // largest one found wins, so owning 2013 and 2102 gives coinNum 200.
        for (int i = 0; i < itemlist.Count; i++)
        {
            if (itemlist[i] == 2004)
            {
                str = ConstString.TIPS_ITEM_EFFECT[1];
                continue;
            }

            // coinMaxNum is not reset per item, so a non-cap ID re-applies the previous cap, and
            // that can never lower the maximum.
            if (itemlist[i] == 2013) coinMaxNum = 50;
            else if (itemlist[i] == 2100) coinMaxNum = 100;
            else if (itemlist[i] == 2101) coinMaxNum = 150;
            else if (itemlist[i] == 2102) coinMaxNum = 200;
            else if (itemlist[i] == 2103) coinMaxNum = 250;
            else if (itemlist[i] == 2104) coinMaxNum = 300;
            else if (itemlist[i] == 2105) coinMaxNum = 350;
            else if (itemlist[i] == 2106) coinMaxNum = 400;
            
            if (coinNum < coinMaxNum)
            {
                coinNum = coinMaxNum;
            }
        }

        // When neither effect applies, a lone newline is added so the final-character trim below
        // leaves an empty string instead of throwing on length zero.
        if (coinNum > 0)
        {
            str += string.Format(ConstString.TIPS_ITEM_EFFECT[0], coinNum);
        }
        else if(str == string.Empty )
        {
            str += "\n";
        }

        // This drops the last character of the assembled text before it is laid out.
        str = str.Substring(0, str.Length - 1);
        int lines =  Global.GUIMgr.DepartStringPerLine(Label_State, str);
        // The background grows 40 units per laid-out line, so 3 lines give height 120.
        Sprite_TipsBg.height = lines * 40;
	}

	public void UpdateTopShow()
	{
		int goldNum = Global.DataMgr.UserData.Gold;
		int diaNum = Global.DataMgr.UserData.Diamond;
		Label_Gold.text = goldNum.ToString();
		Label_Diamond.text = diaNum.ToString();

		// This also refreshes the bomb count, so every top-bar refresh re-shows slot 2's count
		// label.
		UpdateBoomNumShow(Global.DataMgr.UserData.RealBoomNum);

	}

	public void UpdateGiftBtnShow()
	{
		// Exactly one gift button is visible: gift1 only when UserData exists and reports the
		// new-player reward as available, otherwise gift2.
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
	/// 更新商城道具按钮状态
	/// </summary>
	public void UpdateBtnState(int btnIdx, ushort itemId)
	{
		// Item 2001 stays purchasable whether or not it is owned. Any other item's button is
		// disabled once its ID is in the owned list.
		if (itemId == 2001)//炸弹
		{
			Btns_Purchase[btnIdx].isEnabled = true;
			return;
		}
        if (Global.DataMgr.UserData._OwnItemIDList.Contains(itemId))
        {
            Btns_Purchase[btnIdx].isEnabled = false;
        }
        else
        {
            Btns_Purchase[btnIdx].isEnabled = true;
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
		Debug.Log(UIButton.current.name + ":Click");
		// Mode 2 returns to hero selection; any other mode returns to level selection.
		if (Global.CharacterMgr.CurMode != 2)
		{
			Global.GUIMgr.OpenPanelView("SelectSceneLvForm",string.Empty);
		}
		else
		{
			Global.GUIMgr.OpenPanelView("HeroSelectForm", string.Empty);
		}
	}

    /// <summary>
    /// 继续游戏（检查是否有引导的情况）
    /// </summary>
	public void OnBtnNextClick()
	{
        //引导用
		Global.GuideMgr.CloseGuide(GuideState.ItemForm_BtnNext, btn_next.transform);
        Global.GuideMgr.CloseGuide(GuideState.ItemForm_BtnNext2, btn_next.transform);
		Main.Instance.EnterFightGame();
	}

	public void OnItemPurchaseClick()
	{
		string name = UIButton.current.name;
		// The slot index is the last character of the button name, so "Btn_Purchase3" gives 3;
		// only single-digit slots can be addressed.
		int index = int.Parse(name.Substring(name.Length - 1));
        // Slot 2 goes through Global.PurchaseMgr order 7 instead of the gold check. Its cost label
        // holds the 元 text, which int.Parse would not accept.
        if (index == 2)
        {
            Global.PurchaseMgr.Purchase_Order(7);
        }
        else
        {
            // Any other slot moves the guide from the buy button to the next button before the
            // money check, so the guide advances even when the purchase is refused.
            Global.GuideMgr.CloseGuide(GuideState.ItemForm_BtnBuy, btn_buy.transform);
            Global.GuideMgr.CloseGuide(GuideState.ItemForm_BtnBuy2, btn_buy.transform);
            Global.GuideMgr.OpenGuide(GuideState.ItemForm_BtnNext, btn_next.transform);
            Global.GuideMgr.OpenGuide(GuideState.ItemForm_BtnNext2, btn_next.transform);

        // The price comes from the cost label text written by UpdateDataShow, so that label must
        // hold a plain integer.
        if (Global.DataMgr.UserData.IsEnougyMoney(0, int.Parse(Labels_Cost[index].text)))
			{
				Global.DataMgr.UserData.OnPurchaseItem(index);
			}
		}       
	}

	public void OnBtnFreeClick()
	{
		Global.PurchaseMgr.Purchase_Order(3);
	}

}
