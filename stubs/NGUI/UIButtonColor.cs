// Stand-in for NGUI: UIButtonColor, colours the button's widget by its state.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    private Color m_DefaultColor = Color.white;

    public Color defaultColor
    {
        get { return m_DefaultColor; }
        set { m_DefaultColor = value; UpdateColor(IsUsable(), true); }
    }

    protected virtual bool IsUsable()
    {
        return enabled;
    }

    /// <summary>
    /// 可用时显示默认颜色，不可用时显示灰色
    /// </summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        UIWidget widget = GetComponentInChildren<UIWidget>();
        if (widget != null)
            widget.color = shouldBeEnabled ? m_DefaultColor : Color.gray;
    }
}
