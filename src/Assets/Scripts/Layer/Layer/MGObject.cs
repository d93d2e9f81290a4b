/*
 * Wraps one GameObject; subclasses such as Layer create it, and the setter can replace it.
 */
using UnityEngine;

/// <summary>
/// 持有一个显示对象(GameObject)的基类
/// </summary>
public class MGObject
{
    protected GameObject m_DisplayObject;

    public GameObject DisplayObject
    {
        get { return m_DisplayObject; }
        set { m_DisplayObject = value; }
    }
}
