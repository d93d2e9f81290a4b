/// <summary>
/// 怪物移动路径点 (MonsterMovePath.bytes)
/// </summary>
public class RMonsterMovePathData
{
    /// <summary>
    /// A plain record; the coordinates are signed short, and speed and wait are int.
    /// </summary>
    public ushort _ID;
    public short _PosX;
    public short _PosY;
    public int _MoveSpeed;
    public int _WaitTime;
}
