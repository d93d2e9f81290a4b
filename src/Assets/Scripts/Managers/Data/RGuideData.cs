/// <summary>
/// 新手引导数据 (无数据文件)
/// </summary>
public class RGuideData
{
    public ushort _ID;
}
