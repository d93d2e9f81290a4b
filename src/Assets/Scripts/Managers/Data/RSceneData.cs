/// <summary>
/// 关卡数据 (Scene.bytes)
/// </summary>
public class RSceneData
{
    /// <summary>
    /// A plain record; _ColorType and the positions are signed short, and _BodyLen and _Weight are
    /// int.
    /// </summary>
    public ushort _ID;
    public ushort _ScenePicID;
    public short _ColorType;
    public string _Name;
    public ushort _BossPicId;
    public short _PosX;
    public short _PosY;
    public int _BodyLen;
    public int _Weight;
    public ushort _DangerFactor;
    public ushort _HardFactor;
    public string _Details;
}
