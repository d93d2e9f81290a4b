/*
 * Shop panel that, on each enable, shows the player's gold and diamond and fills the gift labels
 * from the ConstPreference.ItemNumInPayForm table. Each buy button passes a fixed order number to
 * PurchaseMgr.Purchase_Order. The table row selects the gift: 1 and 2 for the bundles, 3 to 5 for
 * the single-item gifts. Column 4 holds the price, shown with a 元 suffix. Back closes at once with
 * no exit effect.
 */
using UnityEngine;

public class Tips_ShopForm : MonoBehaviour
{
    public UILabel Label_Gold;
    public UILabel Label_Diamond;
    public UILabel Label_gift1_tag;
    public UILabel Label_gift2_tag;
    public UILabel Label_gift1_soul;
    public UILabel Label_gift2_soul;
    public UILabel Label_gift1_boom;
    public UILabel Label_gift2_boom;
    public UILabel Label_gift1_apple;
    public UILabel Label_gift2_apple;
    public UILabel Label_gift1_rmb;
    public UILabel Label_gift2_rmb;
    public UILabel Label_soulGift_rmb;
    public UILabel Label_diamondGift_rmb;
    public UILabel Label_appleGift_rmb;
    public UILabel Label_soulGift_get;
    public UILabel Label_diamondGift_get;
    public UILabel Label_appleGift_get;
    public UIButton btn_back;
    public Transform go_gold;
    public Transform go_diamond;
    public Transform go_panel;
    public Transform go_npc;
    public Transform[] go_inners;
    private Transform m_Tran;

    private void Awake()
    {
        this.m_Tran = base.transform;
    }

    private string GetFormatTextByTypeIndex(int type, int index)
    {
        // Prefixes the table count with x, so a cell holding 10 shows as "x10".
        return string.Format("x{0}", ConstPreference.ItemNumInPayForm[type, index]);
    }

    public void OnBtnBackClick()
    {
        this.OnShopUIOutFinished();
    }

    public void OnBtnGift1Click()
    {
        // Order numbers 2 to 6 go to PurchaseMgr unchanged; what each one grants is decided there.
        Global.PurchaseMgr.Purchase_Order(2);
    }

    public void OnBtnGift2Click()
    {
        Global.PurchaseMgr.Purchase_Order(3);
    }

    public void OnBtnGiftAppleClick()
    {
        Global.PurchaseMgr.Purchase_Order(6);
    }

    public void OnBtnGiftDiamondClick()
    {
        Global.PurchaseMgr.Purchase_Order(5);
    }

    public void OnBtnGiftSoulClick()
    {
        Global.PurchaseMgr.Purchase_Order(4);
    }

    private void OnDisable()
    {
    }

    public void OnDiamondAddClick()
    {
    }

    /// <summary>
    /// Both refreshes run every time the panel opens, so amounts changed elsewhere show up without
    /// extra calls.
    /// </summary>
    private void OnEnable()
    {
        this.UpdateTopShow();
        this.UpdateViewShow();
    }

    public void OnGoldAddClick()
    {
    }

    private void OnShopUIOutFinished()
    {
        Global.GUIMgr.ClosePanelView("Tips_ShopForm");
    }

    private void Start()
    {
    }

    public void UpdateTopShow()
    {
        int gold = Global.DataMgr.UserData.Gold;
        int diamond = Global.DataMgr.UserData.Diamond;
        this.Label_Gold.text = gold.ToString();
        this.Label_Diamond.text = diamond.ToString();
    }

    /// <summary>
    /// Labels are filled only from the static table and fixed text; nothing here reads player data.
    /// </summary>
    public void UpdateViewShow()
    {
        this.Label_gift1_tag.text = "超值折扣";
        this.Label_gift2_tag.text = "贵族体验";
        this.Label_gift1_boom.text = this.GetFormatTextByTypeIndex(1, 0);
        this.Label_gift1_soul.text = this.GetFormatTextByTypeIndex(1, 1);
        this.Label_gift1_apple.text = this.GetFormatTextByTypeIndex(1, 2);
        // Column 4 of each row is the price, so a cell of 6 shows as 6元.
        this.Label_gift1_rmb.text = string.Format("{0}元", ConstPreference.ItemNumInPayForm[1, 4]);
        this.Label_gift2_boom.text = this.GetFormatTextByTypeIndex(2, 0);
        this.Label_gift2_soul.text = this.GetFormatTextByTypeIndex(2, 1);
        this.Label_gift2_apple.text = this.GetFormatTextByTypeIndex(2, 3);
        this.Label_gift2_rmb.text = string.Format("{0}元", ConstPreference.ItemNumInPayForm[2, 4]);
        // Single-item gifts each read one column: 1 for soul, 3 for diamond, 2 for apple.
        this.Label_soulGift_get.text = this.GetFormatTextByTypeIndex(3, 1);
        this.Label_soulGift_rmb.text = string.Format("{0}元", ConstPreference.ItemNumInPayForm[3, 4]);
        this.Label_diamondGift_get.text = this.GetFormatTextByTypeIndex(4, 3);
        this.Label_diamondGift_rmb.text = string.Format("{0}元", ConstPreference.ItemNumInPayForm[4, 4]);
        this.Label_appleGift_get.text = this.GetFormatTextByTypeIndex(5, 2);
        this.Label_appleGift_rmb.text = string.Format("{0}元", ConstPreference.ItemNumInPayForm[5, 4]);
    }
}
