/// <summary>
/// 道具数据 (Item.bytes)
/// </summary>
public class RItemData
{
    /// <summary>
    /// A plain record; prices are kept in separate fields per currency, gold as int and the others
    /// as ushort.
    /// </summary>
    public ushort _ID;
    public string _Name;
    public string _Introduction;
    public ushort _EffectID;
    public int _EffectNum;
    public ushort _PicID;
    public ushort _BelongType;
    public int _GoldCost;
    public ushort _DiamondCost;
    public ushort _RMBCost;
}
