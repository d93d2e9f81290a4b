// Stand-in for the carrier billing SDK behind PurchaseManager: every order answers "not paid" unless a test sets PaidForTests; "more games" writes to the log.
using System;
using UnityEngine;

namespace Billing
{
    public static class BillingSdk
    {
        /// <summary>
        /// 只由测试设置: 为 true 时订单回答已支付
        /// </summary>
        public static bool PaidForTests;

        public static void Order(int orderId, Action<int, bool> onResult)
        {
            Debug.Log("[Billing] Order " + orderId + (PaidForTests ? ": paid" : ": not paid"));
            onResult(orderId, PaidForTests);
        }

        public static void MoreGames()
        {
            Debug.Log("[Billing] MoreGames");
        }
    }
}
