/// <summary>
/// 剧情对话数据 (Plot.bytes)
/// </summary>
public class RPlotData
{
    /// <summary>
    /// A plain record holding one line of dialogue text with its ids and order value.
    /// </summary>
    public ushort _ID;
    public ushort _belongSceneLvID;
    public ushort _groupId;
    public ushort _SpeakOrder;
    public ushort _SpeakerID;
    public string _SpeakContent;
}
