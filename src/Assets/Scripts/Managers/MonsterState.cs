/// <summary>
/// 怪物状态
/// </summary>
public enum MonsterState
{
    Normal,
    Stand,
    Frozen,
    Stun,
    Burning,
    Poison,
    Thunder
}
