/*
 * A scene sprite wrapping a GameObject: each Update moves it by speed and acceleration, and its
 * position is read and written in its owning layer's coordinates. Collisions reach overridable
 * handlers through an EventDispatcher. Subclasses set up fields, then call InitObj to hook events.
 * DestoryThisOnly unhooks them and marks the sprite dead, and DestoryObject also destroys the
 * GameObject. With always-show off, leaving the screen bounds sets IsLive false, and removal is
 * left to whoever checks it.
 */
using UnityEngine;

/// <summary>
/// 场景中的精灵对象：显示对象、屏幕坐标(所属层中的坐标)、速度、碰撞事件、存活状态
/// </summary>
public class SpriteObject : MGObject, ILivable
{
    protected ushort m_ID;
    protected SpriteType m_Type;
    protected string m_Name;
    protected LayerType m_BelongLayer;
    protected Point m_ScreenPos;
    protected Point m_WH = new Point(0, 0);
    protected Point m_MoveSpeed = new Point(0, 0);
    protected Point m_AcceSpeed = new Point(0, 0);
    protected bool m_IsMovable = true;
    protected bool m_IsLive = true;
    /// <summary> 为 false 时移出屏幕即死亡 </summary>
    protected bool m_IsAlwaysShow = true;
    protected EventDispatcher dispatcher;

    public ushort ID
    {
        get { return m_ID; }
    }

    public SpriteType SpriteType
    {
        set
        {
            m_Type = value;
            // The tag becomes the enum name, so each SpriteType name must exist as a tag in the
            // project.
            m_DisplayObject.tag = value.ToString();
        }
    }

    public bool IsLive
    {
        get { return m_IsLive; }
        set { m_IsLive = value; }
    }

    public bool Visible
    {
        set { m_DisplayObject.SetActive(value); }
    }

    public bool Movable
    {
        get { return m_IsMovable; }
        set { m_IsMovable = value; }
    }

    public bool ColliderEnable
    {
        set
        {
            BoxCollider2D box = m_DisplayObject.GetComponent<BoxCollider2D>();
            if (box != null)
                box.enabled = value;
        }
    }

    public bool IsAlwaysShow
    {
        set { m_IsAlwaysShow = value; }
    }

    /// <summary> 屏幕坐标：显示对象在所属层(挂在摄像机下)中的坐标，无论它当前挂在哪里 </summary>
    public Point ScreenPos
    {
        get
        {
            // Recomputed from the transform on each read, so it follows reparenting; with no
            // display object the last stored value is returned.
            if (m_DisplayObject != null)
            {
                Vector3 pos = LayerPoint(m_DisplayObject.transform.position);
                m_ScreenPos = new Point(pos.x, pos.y);
            }
            return m_ScreenPos;
        }
        set
        {
            // A copy is stored, so later changes to the caller's Point do not affect it.
            m_ScreenPos = new Point(value.x, value.y);
            if (m_DisplayObject == null)
                return;
            Transform trans = m_DisplayObject.transform;
            // The current layer-space z is kept, so setting x and y does not change z.
            Vector3 pos = new Vector3(value.x, value.y, LayerPoint(trans.position).z);
            Layer layer = Global.LayerMgr.GetLayer(m_BelongLayer);
            // With no layer, the value is used as a world position.
            trans.position = layer != null ? layer.DisplayObject.transform.TransformPoint(pos) : pos;
        }
    }

    /// <summary> 世界坐标转为所属层中的坐标 </summary>
    private Vector3 LayerPoint(Vector3 worldPos)
    {
        Layer layer = Global.LayerMgr.GetLayer(m_BelongLayer);
        return layer != null ? layer.DisplayObject.transform.InverseTransformPoint(worldPos) : worldPos;
    }

    public Point ColliderWH
    {
        get { return m_WH; }
        set { m_WH = value; }
    }

    public Point MoveSpeed
    {
        get { return m_MoveSpeed; }
        set { m_MoveSpeed = value; }
    }

    public Point AcceSpeed
    {
        set { m_AcceSpeed = value; }
    }

    public static Object Instantiate(Object original)
    {
        return Object.Instantiate(original);
    }

    /// <summary> 绑定显示对象上的碰撞事件 </summary>
    protected virtual void InitObj()
    {
        // The guard keeps repeated calls from adding the handlers twice.
        if (dispatcher != null)
            return;
        dispatcher = m_DisplayObject.GetComponent<EventDispatcher>();
        if (dispatcher == null)
            dispatcher = m_DisplayObject.AddComponent<EventDispatcher>();
        dispatcher.TriggerEnter += TriggerEnter;
        dispatcher.TriggerStay += TriggerStay;
        dispatcher.TriggerExit += TriggerExit;
    }

    /// <summary> 移除对象并销毁显示对象 </summary>
    public virtual void DestoryObject()
    {
        // Events are unhooked first, then the GameObject is destroyed if it still exists.
        DestoryThisOnly();
        if (m_DisplayObject != null)
            Object.Destroy(m_DisplayObject);
    }

    /// <summary> 只清理对象本身(解除事件)，显示对象由子类回收 </summary>
    public virtual void DestoryThisOnly()
    {
        IsLive = false;
        if (dispatcher != null)
        {
            dispatcher.TriggerEnter -= TriggerEnter;
            dispatcher.TriggerStay -= TriggerStay;
            dispatcher.TriggerExit -= TriggerExit;
        }
    }

    public virtual void Update()
    {
        if (m_DisplayObject == null)
            return;
        // Moving before the bounds check means the check sees this frame's position.
        if (m_IsMovable)
            Move();
        //IsOutScreen 同时刷新 m_ScreenPos
        if (IsOutScreen() && !m_IsAlwaysShow)
            IsLive = false;
    }

    /// <summary> 按速度和加速度移动一帧 </summary>
    protected virtual void Move()
    {
        float dt = Time.deltaTime;
        m_MoveSpeed.point += m_AcceSpeed.point * dt;
        // Acceleration is applied before the move: speed 2, acceleration 1 and a 0.1 s frame move
        // 0.21 units.
        m_DisplayObject.transform.localPosition += (Vector3)(m_MoveSpeed.point * dt);
    }

    protected virtual void TriggerEnter(Collider2D c) { }

    protected virtual void TriggerExit(Collider2D c) { }

    protected virtual void TriggerStay(Collider2D c) { }

    public bool IsOutScreen()
    {
        Point pos = ScreenPos;
        // Y grows upward: top-left holds the largest y and bottom-right the smallest; points on
        // the border count as inside.
        return pos.x < ConstPreference.Screen_LeftTop.x || pos.x > ConstPreference.Screen_RightDown.x
            || pos.y > ConstPreference.Screen_LeftTop.y || pos.y < ConstPreference.Screen_RightDown.y;
    }

    public void SetLocalPoint(Vector2 point)
    {
        Transform trans = m_DisplayObject.transform;
        // The current local z is kept.
        trans.localPosition = new Vector3(point.x, point.y, trans.localPosition.z);
    }
}
