/*
 * Purchase panel whose content is picked by a numeric state. States 1 to 7 show packages and
 * single items with amounts from ConstPreference.ItemNumInPayForm, and 12 to 15 show a hero
 * picture and name. The same state is stored and passed as the purchase order when the get button
 * is pressed. State 7 pauses the game, and closing sets the state back to Gaming once the
 * slide-out ends.
 */
using UnityEngine;

public class Tips_PayForm : MonoBehaviour
{

    public UILabel Label_Item_Show;
    public UILabel Label_Title;
    public UILabel Label_GoldNum;
    public UILabel Label_AppleNum;
    public UILabel Label_BoomNum;
    public UILabel Label_RMBCost;
    public UILabel Label_Name;
    public UISprite Sprite_Center_Item;
    public UISprite Sprite3;
    public UITexture Texture_Hero;
    public Transform go_List;
    private Transform m_Tran;
    private int m_FormState;

    void Awake()
    {
        m_Tran = transform;
    }

    void Start()
    {

    }

    /// <summary>
    /// 添加UI进场效果
    /// </summary>
    void OnEnable()
    {
        Global.GUIMgr.UIAddUDInEffect(gameObject, -800f, 0.3f, 0.1f, true);
    }

    /// <summary>
    /// 设置UI初始位置，避免切换场景或重新进入场景时，UI错位
    /// </summary>
    void OnDisable()
    {
        m_Tran.localPosition = new Vector3(m_Tran.localPosition.x, 800, 0);
    }

    /// <summary>
    /// (false,false) shows the item label and the centre sprite, and (true,false) shows only the
    /// list. (false,true) shows the hero texture and hides both the item label, since !false ^ true
    /// is false, and the centre sprite.
    /// </summary>
    private void UpdatePayTypeVisible(bool isShowList = false, bool isShowHero = false)
    {
        go_List.gameObject.SetActive(isShowList);
        Texture_Hero.gameObject.SetActive(isShowHero);
        Label_Item_Show.gameObject.SetActive(!isShowList ^ isShowHero);
        Sprite_Center_Item.gameObject.SetActive(!isShowList && !isShowHero);

    }

    public void UpdatePayFormShow(int state)
    {
        m_FormState = state;
        
        // Hero states read HERO_RMB_COST at state - 11, so state 12 reads entry 1. Other states
        // read title entry state - 1 and price column 4 of row state - 1. States 8 to 11 set a
        // title and price but match no case below.
        if (state > 11)
        {
            Label_Title.text = "英雄购买";
            Label_RMBCost.text = string.Format("{0}元", ConstPreference.HERO_RMB_COST[state - 11]);
        }
        else
        {
            Label_Title.text = ConstString.TXT_PACKAGE_TITLE_NAMES[state-1];
            Label_RMBCost.text = string.Format("{0}元", ConstPreference.ItemNumInPayForm[state - 1, 4]);
        }
        switch (state)
        {
            case 1: 
                UpdatePayTypeVisible(true);
				// Columns 0, 1 and 2 of the row feed the boom, gold and apple labels; state 3 uses
				// column 3 for the third label instead.
				Label_BoomNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 0]);
				Label_GoldNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 1]);
				Label_AppleNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 2]);
                Label_Name.text = "龙果";
				Sprite3.spriteName = ConstString.TAG_UI_MONEY[3];
				Sprite3.MakePixelPerfect();
				break;
			case 2: 
				UpdatePayTypeVisible(true);
				Label_BoomNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 0]);
				Label_GoldNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 1]);
				Label_AppleNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 2]);
                Label_Name.text = "龙果";
				Sprite3.spriteName = ConstString.TAG_UI_MONEY[3];
				Sprite3.MakePixelPerfect();
				break;
			case 3: 
				UpdatePayTypeVisible(true);
				Label_BoomNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 0]);
				Label_GoldNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 1]);
				Label_AppleNum.text = string.Format("x{0}", ConstPreference.ItemNumInPayForm[state-1, 3]);
                Label_Name.text = "钻石";
				Sprite3.spriteName = ConstString.TAG_UI_MONEY[1];
				Sprite3.MakePixelPerfect();
				break;
			case 4: 
				UpdatePayTypeVisible(false);
				Label_Item_Show.text = string.Format("{0}x{1}", "魂石", ConstPreference.ItemNumInPayForm[state-1, 1]);
				Sprite_Center_Item.spriteName = ConstString.TAG_UI_MONEYS[0];
				break;
			case 5: 
				UpdatePayTypeVisible(false);
				Label_Item_Show.text = string.Format("{0}x{1}", "钻石", ConstPreference.ItemNumInPayForm[state-1, 3]);
				Sprite_Center_Item.spriteName = ConstString.TAG_UI_MONEYS[1];
				break;
			case 6: 
				UpdatePayTypeVisible(false);
				Label_Item_Show.text = string.Format("{0}x{1}", "龙果", ConstPreference.ItemNumInPayForm[state-1, 2]);
				Sprite_Center_Item.spriteName = ConstString.TAG_UI_MONEYS[2];
				break;
			case 7: 
				Global.CurState = GameState.GamePause;
				UpdatePayTypeVisible(false);
                Label_Item_Show.gameObject.SetActive(true);
				Label_Item_Show.text = string.Format("{0}x{1}", "召唤神龙", ConstPreference.ItemNumInPayForm[state-1, 0]);
				Sprite_Center_Item.spriteName = ConstString.TAG_UI_MONEY[4];
				break;
			case 12: 
				UpdatePayTypeVisible(false, true);
                // Hero names start at index 0 for state 12, while the picture id is state - 10, so
                // state 12 loads UI_Plot_NPC2.
                Label_Item_Show.text = ConstString.TXT_HERO_NAME[state - 12];
				UpdateHeroPic(state - 10);
				break;
			case 13: 
				UpdatePayTypeVisible(false, true);
                Label_Item_Show.text = ConstString.TXT_HERO_NAME[state - 12];
				UpdateHeroPic(state - 10);
				break;
			case 14: 
				UpdatePayTypeVisible(false, true);
                Label_Item_Show.text = ConstString.TXT_HERO_NAME[state - 12];
				UpdateHeroPic(state - 10);
				break;
			case 15: 
				UpdatePayTypeVisible(false, true);
                Label_Item_Show.text = ConstString.TXT_HERO_NAME[state - 12];
				UpdateHeroPic(state - 10);
				break;
			default:break;
		}
		// Runs for every state, including those that hide the centre sprite.
		Sprite_Center_Item.MakePixelPerfect();
    }

    public void UpdateHeroPic(int id)
	{
		string path = string.Format("Textures/UI_Plot_NPC{0}", id);
		Texture texture = Resources.Load(path, typeof(Texture)) as Texture;
		// If no texture loads, the previous hero texture stays in place.
		if (texture == null)
		{
			return;
		}
		Texture_Hero.mainTexture = texture;
        Texture_Hero.MakePixelPerfect();
	}

    public void OnBtnCloseClick()
    {
		if (gameObject.activeInHierarchy == true)
		{
			Global.GUIMgr.UIAddUDOutEffect(gameObject, 800f, 0.3f, 0.1f, new EventDelegate(OnCloseFinished));
		}
    }

    public void OnBtnGetClick()
    {
        // The close slide starts before the order is placed, and the panel closes only in
        // OnCloseFinished.
        OnBtnCloseClick();

        Global.PurchaseMgr.Purchase_Order(m_FormState);
    }

    public void OnCloseFinished()
    {
        Global.GUIMgr.ClosePanelView("Tips_PayForm");
        Global.CurState = GameState.Gaming;
    }

}
