/// <summary>
/// 宠物数据 (Pet.bytes)
/// </summary>
public class RPetData
{
    /// <summary>
    /// A plain record; _Cost is an int and _StarValue an unsigned ushort.
    /// </summary>
    public ushort _ID;
    public string _Name;
    public ushort _MoneyType;
    public int _Cost;
    public ushort _StarValue;
    public string _Details;
    public string _GetCondition;
}
