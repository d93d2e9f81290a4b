// Stand-in for the TalkingData game analytics SDK: TDGAVirtualCurrency, writes each currency reward to the log.
using UnityEngine;

public class TDGAVirtualCurrency
{
    public static void OnReward(double amount, string reason)
    {
        Debug.Log(string.Format("[TalkingData] Reward {0} for {1}", amount, reason));
    }
}
