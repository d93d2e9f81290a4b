/// <summary>
/// 英雄升级/装备强化数据 (LevelUp.bytes)
/// </summary>
public class RLvUpData
{
    /// <summary>
    /// A plain record; _Cost is an int, while every addition is an unsigned ushort and so cannot be
    /// negative.
    /// </summary>
    public ushort _ID;
    public ushort _BEGroupID;
    public ushort _MoneyType;
    public int _Cost;
    public ushort _AdditionAtk;
    public ushort _AdditionSpeed;
    public ushort _AdditionMagic;
    public ushort _AdditionHP;
}
