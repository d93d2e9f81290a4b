// Stand-in for NGUI: UITweener, the base of the tweens: run in Update over delay + duration, once or ping-pong.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After the delay, the factor runs from 0 over duration. Once stops at 1 and runs onFinished,
/// while PingPong folds the factor back and forth. This stub lacks NGUI's Loop style.
/// </summary>
public class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        PingPong,
    }

    public static UITweener current;
    public AnimationCurve animationCurve;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private bool m_Started;
    private float m_StartTime;

    void Update()
    {
        float now = ignoreTimeScale ? RealTime.time : Time.time;
        if (!m_Started)
        {
            m_Started = true;
            m_StartTime = now + delay;
        }
        if (now < m_StartTime)
            return;
        float factor = duration > 0f ? (now - m_StartTime) / duration : 1f;
        if (style == Style.Once && factor >= 1f)
        {
            Sample(1f);
            enabled = false;
            UITweener before = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = before;
            return;
        }
        if (style == Style.PingPong)
        {
            factor -= 2f * (float)System.Math.Floor(factor / 2f);
            if (factor > 1f)
                factor = 2f - factor;
        }
        Sample(factor);
    }

    /// <summary>
    /// 回到起点，重新计算延迟
    /// </summary>
    public void ResetToBeginning()
    {
        m_Started = false;
        Sample(0f);
    }

    private void Sample(float factor)
    {
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor);
    }

    protected virtual void OnUpdate(float factor)
    {
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.m_Started = false;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.animationCurve = null;
        comp.enabled = true;
        return comp;
    }
}
