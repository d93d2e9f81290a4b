// Stand-in for NGUI: UIToggle, a check box holding its state.
public class UIToggle : UIWidgetContainer
{
    public bool value { get; set; }
}
