/// <summary>
/// 怪物发射器 (MonsterEmitter.bytes)
/// </summary>
public class RMonsterEmitterData
{
    /// <summary>
    /// A plain record; positions, speed and targets are signed short, and the four time-named
    /// fields are int.
    /// </summary>
    public ushort _ID;
    public ushort _GroupID;
    public ushort _MonsterID;
    public bool _IsMissile;
    public bool _IsMissileFollow;
    public ushort _InnerCount;
    public short _PosX;
    public short _PosY;
    public short _IntoSpeed;
    public short _TargetPosX;
    public short _TargetPosY;
    public int _DestoryTime;
    public int _InGroupDelayTime;
    public int _InGroupIntervalTime;
    public int _OutGroupIntervalTime;
}
