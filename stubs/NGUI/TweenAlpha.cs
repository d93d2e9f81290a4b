// Stand-in for NGUI: TweenAlpha, tweens the alpha of the object's widget.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponentInChildren<UIWidget>();
        if (widget == null)
            return;
        Color c = widget.color;
        c.a = from + (to - from) * factor;
        widget.color = c;
    }
}
