/*
 * Swaps a sprite renderer's colour between two values at a fixed interval once OpenFlick turns it
 * on.
 */
using UnityEngine;

/// <summary>
/// 子弹精灵在两种颜色间闪烁
/// </summary>
public class BulletSpriteColorFlicker : MonoBehaviour
{
    public SpriteRenderer TargetRender;
    private bool m_IsOpen;
    private bool m_IsToColor;
    private Color m_From;
    private Color m_To;
    private float m_IntervalTime;
    private float m_LastTime;

    public void OpenFlick(bool isOpen, Color from, Color to, float intervialTime)
    {
        m_IsOpen = isOpen;
        m_From = from;
        m_To = to;
        m_IntervalTime = intervialTime;
        // Timer and phase reset, so each call starts on the from colour for a full interval.
        m_LastTime = Time.time;
        m_IsToColor = false;
        if (TargetRender != null)
            TargetRender.color = from;
    }

    void Update()
    {
        if (!m_IsOpen || TargetRender == null || Time.time - m_LastTime < m_IntervalTime)
            return;
        // Checked each frame; with a 0.2 s interval the colour flips once at least 0.2 s has
        // passed.
        m_IsToColor = !m_IsToColor;
        TargetRender.color = m_IsToColor ? m_To : m_From;
        m_LastTime = Time.time;
    }
}
