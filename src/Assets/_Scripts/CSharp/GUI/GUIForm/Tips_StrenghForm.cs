/*
 * Equipment upgrade panel for one hero. Awake builds parallel label and sprite arrays from grid
 * children named item0, item1 and so on; each child holds a button named btn_strengh plus the same
 * index. UpdateDataShow then fills slot i from the hero's i-th equipment. On enable the header,
 * the list and the items slide in with a stagger, and the last item's finish opens the guide on
 * the first button. A centering rule on drag keeps the first two and last two items out of the
 * center.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tips_StrenghForm : MonoBehaviour
{
    public UIButton btn_close;
    private Transform m_Tran;
    private ushort m_CurHeroId;
    private Transform go_panel;
    private Transform go_scrollView;
    private Transform grid_Trans;
    /// <summary>
    /// One entry per grid child, indexed by the number in the child's name; the label and sprite
    /// arrays below share this index.
    /// </summary>
    private Transform[] ItemChildren;
    private UIScrollView m_ScrollView;
    private UICenterOnChild centerControl;
    private UIGrid grid;
    private UILabel[] Labels_name;
    private UILabel[] Labels_Introduction;
    private UILabel[] Labels_Cost;
    private UILabel[] Labels_Btn;
    private UISprite[] Sprites_ItemPic;
    private UISprite[] Sprite_MoenyPic;
    private ArrayList m_ItemList;

    private void Awake()
    {
        this.m_Tran = base.transform;
        Transform child = this.m_Tran.FindChild("go_panel");
        if (child != null)
        {
            this.go_panel = child;
        }
        child = this.m_Tran.FindChild("go_itemList");
        if (child != null)
        {
            this.go_scrollView = child;
            this.m_ScrollView = child.GetComponentInChildren<UIScrollView>();
            this.grid = this.m_ScrollView.GetComponentInChildren<UIGrid>();
            this.grid_Trans = this.grid.transform;
            this.ItemChildren = new Transform[this.grid_Trans.childCount];
            this.Labels_name = new UILabel[this.grid_Trans.childCount];
            this.Labels_Introduction = new UILabel[this.grid_Trans.childCount];
            this.Labels_Cost = new UILabel[this.grid_Trans.childCount];
            this.Labels_Btn = new UILabel[this.grid_Trans.childCount];
            this.Sprite_MoenyPic = new UISprite[this.grid_Trans.childCount];
            this.Sprites_ItemPic = new UISprite[this.grid_Trans.childCount];
            for (int i = 0; i < this.grid_Trans.childCount; i++)
            {
                // Children are found by name, not by order, so the grid must hold item0 up to one
                // less than its child count.
                this.ItemChildren[i] = this.grid_Trans.FindChild("item" + i);
                if (this.ItemChildren[i] != null)
                {
                    this.Labels_name[i] = this.ItemChildren[i].FindChild("Label_name").GetComponent<UILabel>();
                    this.Labels_Introduction[i] = this.ItemChildren[i].FindChild("Label_Introduction").GetComponent<UILabel>();
                    this.Sprites_ItemPic[i] = this.ItemChildren[i].FindChild("item_pic").GetComponent<UISprite>();
                    Transform btnStrengh = this.ItemChildren[i].FindChild("btn_strengh" + i);
                    this.Sprite_MoenyPic[i] = btnStrengh.FindChild("money_pic").GetComponent<UISprite>();
                    this.Labels_Cost[i] = btnStrengh.FindChild("Label_cost").GetComponent<UILabel>();
                    this.Labels_Btn[i] = btnStrengh.FindChild("Label").GetComponent<UILabel>();
                }
                // Puts every item at x=800 so the staggered slide-in in OnEnable starts off to the
                // side.
                this.ItemChildren[i].localPosition = new Vector3(800f, this.ItemChildren[i].localPosition.y, 0f);
            }
        }
    }

    public void OnBtnCloseClick()
    {
        Global.GUIMgr.ClosePanelView("Tips_StrenghForm");
        // Also refreshes the hero form's top bar after this panel closes.
        Global.GUIMgr.UpdateHeroFormTopShow();
    }

    public void OnEquipStrenghClick()
    {
        string name = UIButton.current.name;
        // Only the last character is read, so only single-digit suffixes are told apart.
        // btn_strengh3 gives index 3 and sends 4 to OnStrenghEquip.
        int index = int.Parse(name.Substring(name.Length - 1));
        Debug.Log(name + ":Click" + index);
        Global.DataMgr.UserData.OnStrenghEquip(this.m_CurHeroId, index + 1);
        // Closes the strengthen guide step that OnUIFinished opened on button 0.
        Global.GuideMgr.CloseGuide(GuideState.EquipForm_BtnStrengh, this.ItemChildren[0].FindChild("btn_strengh0"));
    }

    private void OnDisable()
    {
        this.go_panel.localPosition = new Vector3(800f, this.go_panel.localPosition.y, 0f);
        this.go_scrollView.localPosition = new Vector3(800f, this.go_scrollView.localPosition.y, 0f);
        for (int i = 0; i < this.grid_Trans.childCount; i++)
        {
            this.ItemChildren[i].localPosition = new Vector3(800f, this.ItemChildren[i].localPosition.y, 0f);
        }
    }

    private void OnEnable()
    {
        Global.GUIMgr.UIAddLRInEffect(this.go_panel.gameObject, -800f, 0.3f, 0.1f, false, null);
        Global.GUIMgr.UIAddLRInEffect(this.go_scrollView.gameObject, -800f, 0.3f, 0.1f, false, null);
        for (int i = 0; i < this.grid_Trans.childCount; i++)
        {
            if (i == this.grid_Trans.childCount - 1)
            {
                // Item i starts after 0.15 + 0.05·i seconds, so item 3 starts at 0.30 s. All items
                // share the 0.3 s duration, so the last item finishes last, and only it carries
                // OnUIFinished.
                Global.GUIMgr.UIAddLRInEffect(this.ItemChildren[i].gameObject, -800f, 0.3f, 0.15f + 0.05f * i, false, new EventDelegate(this.OnUIFinished));
            }
            else
            {
                Global.GUIMgr.UIAddLRInEffect(this.ItemChildren[i].gameObject, -800f, 0.3f, 0.15f + 0.05f * i, false, null);
            }
        }
    }

    private void OnScrollDragFinished()
    {
        if (this.centerControl == null || !this.centerControl.enabled)
        {
            return;
        }
        string name = this.centerControl.centeredObject.name;
        // Parses the number after the four-letter "item" prefix: item1 gives 1, which pulls the
        // center back to item2.
        int itemIndex = int.Parse(name.Substring(4, name.Length - 4));
        if (itemIndex == 0 || itemIndex == 1)
        {
            this.centerControl.CenterOn(this.ItemChildren[2]);
        }
        // With six items, item4 or item5 is recentered on item3, so neither end item stays in the
        // middle.
        if (itemIndex == this.ItemChildren.Length - 1 || itemIndex == this.ItemChildren.Length - 2)
        {
            this.centerControl.CenterOn(this.ItemChildren[this.ItemChildren.Length - 3]);
        }
    }

    private void OnUIFinished()
    {
        Global.GuideMgr.OpenGuide(GuideState.EquipForm_BtnStrengh, this.ItemChildren[0].FindChild("btn_strengh0"));
    }

    private void Start()
    {
        if (this.m_ScrollView != null)
        {
            this.m_ScrollView.onDragFinished += new UIScrollView.OnDragFinished(this.OnScrollDragFinished);
            this.centerControl = this.m_ScrollView.GetComponentInChildren<UICenterOnChild>();
            // Starts centered on item2, the first position the drag rule allows.
            if (this.centerControl.enabled)
            {
                this.centerControl.CenterOn(this.ItemChildren[2]);
            }
        }
    }

    public void UpdateDataShow(ushort heroId)
    {
        this.m_CurHeroId = heroId;
        List<Equipment> equipListByHeroID = Global.DataMgr.UserData.GetEquipListByHeroID(heroId);
        for (int i = 0; i < this.ItemChildren.Length; i++)
        {
            UIButton btnStrengh = this.ItemChildren[i].FindChild("btn_strengh" + i).GetComponent<UIButton>();
            // The equipment list must have at least as many entries as there are slots; slot i
            // shows equipment i.
            if (equipListByHeroID[i]._Level >= ConstPreference.Max_Equip_Lv)
            {
                btnStrengh.isEnabled = false;
                this.Labels_Cost[i].gameObject.SetActive(false);
                this.Sprite_MoenyPic[i].gameObject.SetActive(false);
                this.Labels_Cost[i].text = "Max";
                this.Labels_Btn[i].text = "满级";
                // At max level the cost and money icon are hidden and the button text moves to the
                // center. Below max level the text sits 15 units higher, above the cost.
                this.Labels_Btn[i].transform.localPosition = Vector3.zero;
            }
            else
            {
                btnStrengh.isEnabled = true;
                this.Labels_Cost[i].gameObject.SetActive(true);
                this.Sprite_MoenyPic[i].gameObject.SetActive(true);
                this.Labels_Cost[i].text = equipListByHeroID[i]._CurCost.ToString();
                this.Labels_Btn[i].text = "强化";
                this.Labels_Btn[i].transform.localPosition = new Vector3(0f, 15f, 0f);
            }
            string levelText = string.Empty;
            if (equipListByHeroID[i]._Level >= 0)
            {
                // The level is shown 1-based in green, so _Level 0 reads Lv1; a negative level
                // shows the name alone.
                levelText = string.Format("[00ff00] Lv{0}", equipListByHeroID[i]._Level + 1);
            }
            this.Labels_name[i].text = equipListByHeroID[i]._Name + levelText;
            this.Labels_Introduction[i].text = equipListByHeroID[i].Introduction;
            this.Labels_Introduction[i].height = 28;
            this.Sprite_MoenyPic[i].spriteName = ConstString.TAG_UI_MONEY[equipListByHeroID[i]._CurMoneyType];
            this.Sprites_ItemPic[i].atlas = Global.GUIMgr.ItemAtlas;
            // Item icons are named from the hero id: for hero 2, slot 0 uses sprite 21 and slot 1
            // uses 22.
            this.Sprites_ItemPic[i].spriteName = string.Format("{0}", (heroId * 10) + i + 1);
            this.Sprites_ItemPic[i].MakePixelPerfect();
        }
    }
}
