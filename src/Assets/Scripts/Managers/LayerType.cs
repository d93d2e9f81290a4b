/// <summary>
/// 层类型：值为 LayerManager 层列表的索引（0-9 场景层，10-13 UI 层）
/// </summary>
public enum LayerType
{
    NULL_LAYER = 0,
    NPC_LAYER = 2,
    CHARACTER_LAYER = 3,
    NPC_BULLET_LAYER = 4,
    CHARACTER_BULLET_LAYER = 5,
    EFFECT_LAYER = 6,
    UI_LAYER = 11,
    UITIPS_LAYER = 12,
    UI_TOP_LAYER = 13
}
