/// <summary>
/// 支付管理：订单交给计费SDK，支付成功后发放订单内容
/// 订单号：1..7 = ConstPreference.ItemNumInPayForm 的第 订单号-1 行（列：0 炸弹 1 魂石 2 龙果 3 钻石；1 为新手礼包），
/// 12..15 = 英雄(订单号-10)，20 = 复活
/// </summary>
public class PurchaseManager
{
    /// <summary>
    /// Revive order: paid or not, its result decides between reviving and the result screen.
    /// </summary>
    private const int ORDER_RELIVE = 20;

    public void Purchase_Order(int orderId)
    {
        // Nothing is granted here; the SDK reports back later through OnOrderResult with the same
        // order id.
        Billing.BillingSdk.Order(orderId, OnOrderResult);
    }

    private void OnOrderResult(int orderId, bool isPaid)
    {
        // Revive is handled before the paid test, so a failed or cancelled revive still moves on
        // to the result form.
        if (orderId == ORDER_RELIVE)
        {
            if (isPaid)
            {
                Global.MainPlayerMgr.ReliveMainPlayer();
            }
            else
            {
                Global.GUIMgr.OpenResultForm();
            }
            return;
        }
        if (!isPaid)
        {
            return;
        }
        RUserData user = Global.DataMgr.UserData;
        // Ids above 11 are hero orders, owned at level 0: order 12 gives hero 2, order 15 gives
        // hero 5.
        if (orderId > 11)
        {
            user.AddOwnHero((ushort)(orderId - 10), 0);
        }
        else
        {
            // Lower ids read table row id-1 (order 3 reads row 2), add each column to its own
            // balance and refresh the item, pet and bomb displays.
            int row = orderId - 1;
            user.RealBoomNum += ConstPreference.ItemNumInPayForm[row, 0];
            user.Gold += ConstPreference.ItemNumInPayForm[row, 1];
            user._AppleNum += ConstPreference.ItemNumInPayForm[row, 2];
            user.Diamond += ConstPreference.ItemNumInPayForm[row, 3];
            Global.GUIMgr.UpdateItemFormStateShow();
            Global.GUIMgr.UpdatePetAppleShow();
            Global.GUIMgr.UpdateFightFormBoomNum(user.BoomNum);
            // Order 1 also marks the newbie gift as bought, so open gift buttons switch.
            if (orderId == 1)
            {
                user.IsGetNewGuyReward = true;
                UpdateGiftBtnShow();
            }
        }
        Global.GUIMgr.UpdateAllTopShow();
    }

    /// <summary>
    /// 新手礼包买过后，打开着的界面改显示普通礼包按钮
    /// </summary>
    private void UpdateGiftBtnShow()
    {
        if (Global.GUIMgr.IsFormVisible("MainForm"))
        {
            Global.GUIMgr.UpdateMainFormGiftBtnShow();
        }
        if (Global.GUIMgr.IsFormVisible("SelectSceneLvForm"))
        {
            Global.GUIMgr.UpdateSceneFormGiftBtnShow();
        }
        Global.GUIMgr.UpdateHeroFormGiftBtnShow();
        Global.GUIMgr.UpdateFightResultFormGiftBtnShow();
    }

    public void DXSDK_MoreGame()
    {
        Billing.BillingSdk.MoreGames();
    }
}
