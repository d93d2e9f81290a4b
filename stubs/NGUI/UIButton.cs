// Stand-in for NGUI: UIButton, runs its onClick delegates when clicked (the "OnClick" message) and colours its widget by its state.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    private bool m_IsEnabled = true;
    private Color m_DefaultColor = Color.white;

    public bool isEnabled
    {
        get { return m_IsEnabled && enabled; }
        set { m_IsEnabled = value; UpdateColor(value, true); }
    }

    public Color defaultColor
    {
        get { return m_DefaultColor; }
        set { m_DefaultColor = value; UpdateColor(isEnabled, true); }
    }

    /// <summary>
    /// 可用时显示默认颜色，不可用时显示灰色
    /// </summary>
    public void UpdateColor(bool shouldBeEnabled, bool immediate)
    {
        // The immediate argument is ignored here; NGUI tweens the colour unless it is true.
        UIWidget widget = GetComponentInChildren<UIWidget>();
        if (widget != null)
            widget.color = shouldBeEnabled ? m_DefaultColor : Color.gray;
    }

    void OnClick()
    {
        if (!isEnabled)
            return;
        UIButton before = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = before;
    }
}
