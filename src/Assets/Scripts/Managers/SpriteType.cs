/// <summary>
/// 精灵类型（名字同时用作 GameObject 的 tag）
/// </summary>
public enum SpriteType
{
    /// <summary>
    /// Renaming a member changes the tag string that Monster assigns through ToString().
    /// </summary>
    Character,
    Hero,
    Pet,
    Monster,
    Boss,
    Missile,
    Bullet,
    PlayerBullet,
    PetBullet,
    MonsterBullet,
    PlayerLineBullet,
    Item
}
