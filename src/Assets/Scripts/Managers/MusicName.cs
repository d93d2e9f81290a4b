/// <summary>
/// 背景音乐 id
/// </summary>
public enum MusicName
{
    SELECTSCENE = 1
}
