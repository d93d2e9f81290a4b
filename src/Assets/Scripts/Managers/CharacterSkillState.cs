/// <summary>
/// 英雄技能状态
/// </summary>
public enum CharacterSkillState
{
    Normal,
    Advanced,
    Hardcore,
    TimeFrozen
}
