/// <summary>
/// 游戏模式（CharacterManager.CurMode 的取值：0 普通，1 困难，2 挑战）
/// </summary>
public static class GameMode
{
    public const int STANDARD_MODE = 0;
    public const int NewerGuideMode = 3;
}
