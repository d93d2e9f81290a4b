/// <summary>
/// 子弹发射器 (BulletEmitter.bytes)
/// </summary>
public class RBulletEmitterData
{
    /// <summary>
    /// A plain record without logic; its time fields are int, while positions and angles are signed
    /// short, so offsets can be negative.
    /// </summary>
    public ushort _ID;
    public ushort _GroupID;
    public ushort _BulletID;
    public short _PosX;
    public short _PosY;
    public short _RotateAngle;
    public int _InGroupDelayTime;
    public int _InGroupIntervalTime;
    /// <summary>
    /// An unsigned count, so it cannot be negative.
    /// </summary>
    public ushort _InnerCount;
    public int _OutGroupIntervalTime;
    public short _RotateSelfSpeed;
    public bool _IsOpenChangeAcc;
    public int _ChangeAccIntervalTime;
    public short _TargetAccX;
    public short _TargetAccY;
    public short _ShakeRadius;
    public int _ShakeTime;
    public int _DestoryTime;
}
