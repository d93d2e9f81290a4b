// Stand-in for the TalkingData game analytics SDK: TDGAItem, writes each item purchase and use to the log.
using UnityEngine;

public class TDGAItem
{
    public static void OnPurchase(string item, int number, double price)
    {
        Debug.Log(string.Format("[TalkingData] Item purchase {0} x{1} price {2}", item, number, price));
    }

    public static void OnUse(string item, int number)
    {
        Debug.Log(string.Format("[TalkingData] Item use {0} x{1}", item, number));
    }
}
