/// <summary>
/// 怪物击杀评级时间（秒）
/// </summary>
public class MonsterKillData
{
    public float SS;
    public float S;
    public float A;
    public float B;
}
