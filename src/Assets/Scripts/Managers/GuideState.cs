/// <summary>
/// 新手引导步骤（值为引导 id，ConstString.NEWBIE_GUIDE_CONTENTS 的索引）
/// </summary>
public enum GuideState
{
    /// <summary>
    /// Declaration order gives these members the values 0 to 16, and ShowGuide passes that value to
    /// the dialog. Reordering members therefore changes which text each step shows.
    /// </summary>
    HeroForm_BtnNext,
    HeroForm_BtnLvUp,
    HeroForm_BtnNext2,
    HeroForm_BtnPet,
    HeroForm_BtnEquip,
    EquipForm_BtnStrengh,
    PetForm_BtnFeedPet,
    PetForm_BtnBack,
    SeceneForm_BtnSelect,
    SceneForm_BtnOpen,
    SceneForm_BtnOpen2,
    ItemForm_BtnBuy,
    ItemForm_BtnBuy2,
    ItemForm_BtnNext,
    ItemForm_BtnNext2,
    FightForm_BtnSkill,
    FightForm_BtnBoom
}
