/*
 * Sets the sorting layer on every child renderer and, when a destroy time is given, fades child
 * sprites' alpha linearly to zero and destroys the object at that time.
 */
using UnityEngine;

/// <summary>
/// 特效组件：设置渲染排序层，到时自动销毁(可渐隐)
/// </summary>
public class Effect : MonoBehaviour
{
    /// <summary> 销毁时间(秒)，不大于 0 时不销毁 </summary>
    public float m_DestoryTime;
    public bool m_IsOpenAlphaChange = true;
    private float m_StartTime;

    public string SortingLayerName
    {
        set
        {
            foreach (Renderer each in GetComponentsInChildren<Renderer>())
            {
                each.sortingLayerName = value;
            }
        }
    }

    public float DestoryTime
    {
        get { return m_DestoryTime; }
        set
        {
            m_DestoryTime = value;
            // Setting the time restarts the countdown from now, so a value set after Start still
            // runs its full length.
            m_StartTime = Time.time;
        }
    }

    public bool IsOpenAlphaChange
    {
        set { m_IsOpenAlphaChange = value; }
    }

    void Start()
    {
        m_StartTime = Time.time;
    }

    void Update()
    {
        if (m_DestoryTime <= 0)
            return;
        float passTime = Time.time - m_StartTime;
        if (passTime >= m_DestoryTime)
        {
            Destroy(gameObject);
            return;
        }
        if (m_IsOpenAlphaChange)
        {
            foreach (SpriteRenderer each in GetComponentsInChildren<SpriteRenderer>())
            {
                Color c = each.color;
                // Alpha falls linearly: with a 2 s lifetime, 0.5 s in gives 0.75.
                c.a = 1 - passTime / m_DestoryTime;
                each.color = c;
            }
        }
    }
}
