/// <summary>
/// 掉落数据 (Drop.bytes)
/// </summary>
public class RDropData
{
    public ushort _ID;
    public ushort _GroupID;
    public ushort _Percent;
    /// <summary>
    /// 第i列掉落 _itemsID[i] 的个数
    /// </summary>
    public ushort[] _itemsNum = new ushort[ConstPreference.Max_DropItem_Num];
    /// <summary>
    /// 每列对应的道具: 1001 火力, 1002 血瓶, 1003 金币 (表中无此列)
    /// </summary>
    public ushort[] _itemsID = { 1001, 1002, 1003 };
}
