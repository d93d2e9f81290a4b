/// <summary>
/// 怪物移动路径点
/// </summary>
public struct PathPoint
{
    public float x;
    public float y;
    public float moveSpeed;
    public float waitTime;
}
