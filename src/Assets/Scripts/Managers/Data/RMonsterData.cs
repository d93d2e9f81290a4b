/// <summary>
/// 怪物数据 (Monster.bytes)
/// </summary>
public class RMonsterData
{
    /// <summary>
    /// A plain record with public fields and no logic.
    /// </summary>
    public ushort _ID;
    public ushort _PicID;
    public ushort _AnimCount;
    public bool _TargetPlayer;
    /// <summary>
    /// _HP is an int, so values above 65535 fit.
    /// </summary>
    public int _HP;
    public short _MonsterMoveSpeedX;
    public short _MonsterMoveSpeedY;
    public short _MonsterAcceSpeedX;
    public short _MonsterAcceSpeedY;
    public bool _TurnBackEnableX;
    public bool _TurnBackEnableY;
    public short _MonsterLTPosX;
    public short _MonsterLTPosY;
    public short _MonsterRDPosX;
    public short _MonsterRDPosY;
    public ushort _DropGroupID;
    public int _StayTime;
    /// <summary>
    /// Sized from ConstPreference: each new record holds 3 emitter group ids here and 5 move path
    /// ids below, all starting at 0.
    /// </summary>
    public ushort[] _GroupIDs = new ushort[ConstPreference.Max_MonsterEmitter_Num];
    public int _SS;
    public int _S;
    public int _A;
    public int _B;
    public ushort[] _MovePathIDs = new ushort[ConstPreference.Max_MovePathPoint_Num];
}
