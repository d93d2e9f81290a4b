/// <summary>
/// 全局游戏状态
/// </summary>
public enum GameState
{
    Gaming,
    GamePause,
    GameSlowDown,
    GameOver,
    GameRestart,
    GameClearData
}
