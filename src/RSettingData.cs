/// <summary>
/// 设置数据
/// </summary>
public class RSettingData
{
    /// <summary>
    /// Int flag, like IsPlotClose below, not a bool.
    /// </summary>
    public int IsOpenBGM;
    public float Volume;
    public int IsPlotClose;
    public string Version;
}
