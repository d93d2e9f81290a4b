/*
 * Groups live objects under one parent GameObject and drives them each frame. Add registers an
 * object once and reparents it. Update calls Update on live objects and destroys dead ones.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 层容器：显示对象挂在层对象下，每帧更新层内存活的对象，移除死亡的对象
/// </summary>
public class Layer : MGObject
{
    public List<ILivable> ObjectList = new List<ILivable>();
    private float m_Width;

    public Layer(int index, float z, float width, Layer parent)
    {
        m_Width = width;
        // Must exist before the parent call below, because AddAsChild skips objects whose display
        // object is null.
        m_DisplayObject = new GameObject("Layer" + index);
        if (parent != null)
        {
            parent.AddAsChild(this);
        }
        // Set after reparenting, so z is relative to the parent layer when there is one.
        m_DisplayObject.transform.localPosition = new Vector3(0, 0, z);
    }

    public float Width
    {
        get { return m_Width; }
    }

    /// <summary> 把显示对象挂到本层下(保持世界坐标) </summary>
    public void AddAsChild(MGObject obj)
    {
        if (obj.DisplayObject != null)
            obj.DisplayObject.transform.parent = m_DisplayObject.transform;
    }

    public void Add<T>(ref T obj) where T : SpriteObject
    {
        if (!ObjectList.Contains(obj))
        {
            ObjectList.Add(obj);
        }
        AddAsChild(obj);
    }

    public void Remove(SpriteObject obj)
    {
        ObjectList.Remove(obj);
        obj.DestoryObject();
    }

    public void RemoveAll()
    {
        ILivable[] list = ObjectList.ToArray();
        ObjectList.Clear();
        foreach (ILivable each in list)
        {
            each.DestoryObject();
        }
    }

    public void Update()
    {
        // Walks a copy because entries can be removed during the loop, even by other objects'
        // Update calls; the Contains check skips entries already taken out this frame.
        foreach (ILivable each in ObjectList.ToArray())
        {
            if (!ObjectList.Contains(each))
                continue;
            if (each.IsLive)
            {
                each.Update();
            }
            else
            {
                ObjectList.Remove(each);
                each.DestoryObject();
            }
        }
    }
}
