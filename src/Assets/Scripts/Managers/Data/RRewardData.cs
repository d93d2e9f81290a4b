/// <summary>
/// 奖励数据 (Reward.bytes)
/// </summary>
public class RRewardData
{
    /// <summary>
    /// A plain record; gold is an int, while the diamond, apple and item counts are ushort, capped
    /// at 65535.
    /// </summary>
    public ushort _ID;
    public ushort _RewardType;
    public ushort _ItemID;
    public ushort _ItemNum;
    public int _GoldNum;
    public ushort _DiamondNum;
    public ushort _AppleNum;
    public ushort _HeroID;
}
