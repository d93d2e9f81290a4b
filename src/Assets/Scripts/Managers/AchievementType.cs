/// <summary>
/// 成就类型 (值 = Achievement 表的 _Type)
/// </summary>
public enum AchievementType
{
    MonsterKilledNum = 1,
    SkillUsedTimes = 2,
    ReliveTimes = 3,
    PetFeedTimes = 4,
    MaxLvPetNum = 5,
    GetPetNum = 6,
    MaxLvEquipNum = 7,
    AllEquipMaxLvHeroNum = 8,
    EquipLvUpTimes = 9,
}
