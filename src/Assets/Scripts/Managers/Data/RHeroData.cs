/// <summary>
/// 英雄数据 (Hero.bytes)
/// </summary>
public class RHeroData
{
    /// <summary>
    /// A plain record whose only logic converts the two cooldowns; cost and cooldowns are int, and
    /// the stats are ushort.
    /// </summary>
    public ushort _ID;
    public string _Name;
    public ushort _PurchaseType;
    public int _Cost;
    public ushort _BEID;
    public short _PosX;
    public short _PoxY;
    public ushort _PicID;
    public int _SkillCD;
    public int _SuperSkillCD;
    public ushort _Atk;
    public ushort _Speed;
    public ushort _Magic;
    public ushort _HP;
    public string _Introduction;
    public string _GiftInfo;

    /// <summary>
    /// 技能冷却(秒), 表中为百分之一秒
    /// </summary>
    public float SkillCD
    {
        // Example: a stored 150 becomes 1.5 seconds, recomputed on each read.
        get { return _SkillCD * 0.01f; }
    }

    /// <summary>
    /// 大招冷却(秒), 表中为百分之一秒
    /// </summary>
    public float SuperSkillCD
    {
        get { return _SuperSkillCD * 0.01f; }
    }
}
