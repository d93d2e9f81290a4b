// Stand-in for NGUI: UIGrid, lays out its children in a grid (the layouts place them).
public class UIGrid : UIWidgetContainer
{
}
