/// <summary>
/// 设置数据
/// </summary>
public class RSettingData
{
    public int IsOpenBGM = 1;
    public float Volume = 1.0f;
    public int IsPlotClose = 0;
    public string Version = "Ver1.0.0";

    public RSettingData() { }
}
