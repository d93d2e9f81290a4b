/// <summary>
/// 怪物的子弹发射器组 (EmitterGroup.bytes)
/// </summary>
public class REmitterGroupData
{
    /// <summary>
    /// A plain record; _PosX and _PosY are signed, so offsets may be negative.
    /// </summary>
    public ushort _ID;
    public ushort _BEGroupID;
    public short _PosX;
    public short _PosY;
    public int _EnableHP;
    public int _DisableHP;
}
