/// <summary>
/// 子弹数据 (Bullet.bytes)
/// </summary>
public class RBulletData
{
    /// <summary>
    /// A plain record with public fields and no logic or validation, so any value ranges come from
    /// whatever fills it.
    /// </summary>
    public ushort _ID;
    public ushort _PicID;
    public ushort _EffID;
    public ushort _FlickerColorIndex;
    public ushort _BgColorIndex;
    public int _Atk;
    public int _BulletSize;
    public short _ShakeRadius;
    public int _ShakeTime;
    /// <summary>
    /// Speed, acceleration and rotation fields are signed short and can hold -32768 to 32767.
    /// </summary>
    public short _BulletMoveSpeedX;
    public short _BulletMoveSpeedY;
    public short _BulletAcceSpeedX;
    public short _BulletAcceSpeedY;
    public short _BulletRotateSpeed;
    public bool _IsRotateOnDirect;
    public bool _IsTurnToTarget;
    public bool _IsAlwaysFollowing;
    public ushort _BulletType;
    public ushort _ColliderX;
    public ushort _ColliderY;
    public bool _IsThrough;
}
