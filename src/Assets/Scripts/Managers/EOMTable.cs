/// <summary>
/// 音效 id
/// </summary>
public enum EOMTable
{
    Countdown = 9
}
