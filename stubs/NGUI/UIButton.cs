// Stand-in for NGUI: UIButton, runs its onClick delegates when clicked (the "OnClick" message).
using System.Collections.Generic;

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    private bool m_IsEnabled = true;

    public bool isEnabled
    {
        get { return m_IsEnabled && enabled; }
        set { m_IsEnabled = value; UpdateColor(value, true); }
    }

    protected override bool IsUsable()
    {
        return isEnabled;
    }

    void OnClick()
    {
        if (!isEnabled || !gameObject.activeInHierarchy)
            return;
        UIButton before = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = before;
    }
}
