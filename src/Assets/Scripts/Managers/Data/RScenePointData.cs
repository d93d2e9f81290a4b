/// <summary>
/// 关卡刷怪点 (ScenePoint.bytes)
/// </summary>
public class RScenePointData
{
    /// <summary>
    /// A plain record; _InitDist and _BGSceneSpeed are int, and _IsOpenCount is a flag.
    /// </summary>
    public ushort _ID;
    public ushort _RoundID;
    public int _InitDist;
    public ushort _MEID;
    public bool _IsOpenCount;
    public int _BGSceneSpeed;
}
