/*
 * A sprite whose speed vector is rotated by a direction angle before it moves. After a delay it
 * can switch once to a preset acceleration, and it can turn toward or home in on a live target.
 * Each frame it either spins or faces its heading. Always-show is off, so leaving the screen marks
 * it dead.
 */
using UnityEngine;

/// <summary>
/// 飞行物(子弹、道具)：按方向、速度、加速度飞行，可跟踪目标、自转，飞出屏幕即死亡
/// </summary>
public class FlyingObject : SpriteObject
{
    protected bool m_IgnoreTimeScale;
    protected bool m_IsAlwaysFollowing;
    protected bool m_IsAlwaysTurnToTarget;
    protected bool m_RotateSelf;
    protected float m_RotateSelfSpeed;
    /// <summary> 飞行方向：速度绕 z 轴逆时针旋转的角度 </summary>
    protected float m_MoveDirect;
    /// <summary> 上次改变加速度的时间(初始化时为创建时间) </summary>
    protected float m_LastTime;
    protected bool m_IsOpenChangeAcc;
    protected float m_ChangeIntervalTime;
    protected Point m_TargetAcceSpeed;
    protected GameObject m_FollowTarget;

    public FlyingObject()
    {
        m_IsAlwaysShow = false;
    }

    public float MoveDirect
    {
        set { m_MoveDirect = value; }
    }

    public float Size
    {
        set { m_DisplayObject.transform.localScale = Vector3.one * value; }
    }

    public bool IsOpenChangeAcc
    {
        set { m_IsOpenChangeAcc = value; }
    }

    public float ChangeIntervalTime
    {
        set { m_ChangeIntervalTime = value; }
    }

    public Point TargetAcceSpeed
    {
        set { m_TargetAcceSpeed = value; }
    }

    public bool IsAlwaysFollowing
    {
        get { return m_IsAlwaysFollowing; }
    }

    public bool IsAlwaysTurnToTarget
    {
        set { m_IsAlwaysTurnToTarget = value; }
    }

    public GameObject FollowTarget
    {
        set { m_FollowTarget = value; }
    }

    public void SetScreenPoint(Point point)
    {
        ScreenPos = point;
    }

    public void FollowingTarget(GameObject target)
    {
        m_FollowTarget = target;
    }

    protected override void InitObj()
    {
        base.InitObj();
        m_LastTime = Time.time;
    }

    protected override void Move()
    {
        float dt = Time.deltaTime;
        // One-shot: once the interval since creation passes, the target acceleration replaces the
        // current one and the switch turns off.
        if (m_IsOpenChangeAcc && Time.time - m_LastTime > m_ChangeIntervalTime)
        {
            m_IsOpenChangeAcc = false;
            m_AcceSpeed = new Point(m_TargetAcceSpeed.x, m_TargetAcceSpeed.y);
            m_LastTime = Time.time;
        }
        m_MoveSpeed.point += m_AcceSpeed.point * dt;

        Transform trans = m_DisplayObject.transform;
        float rad = m_MoveDirect * Mathf.Deg2Rad;
        // Speed is in the object's own frame and rotated by the direction: speed (0,5) at 90°
        // gives velocity (-5,0).
        Vector2 v = new Vector2(m_MoveSpeed.x * Mathf.Cos(rad) - m_MoveSpeed.y * Mathf.Sin(rad),
            m_MoveSpeed.x * Mathf.Sin(rad) + m_MoveSpeed.y * Mathf.Cos(rad));
        if (m_FollowTarget != null && m_FollowTarget.activeInHierarchy && (m_IsAlwaysFollowing || m_IsAlwaysTurnToTarget))
        {
            Vector2 d = m_FollowTarget.transform.position - trans.position;
            if (m_IsAlwaysTurnToTarget)
                m_MoveDirect = (float)System.Math.Atan2(-d.x, d.y) * Mathf.Rad2Deg;
            if (m_IsAlwaysFollowing && d.magnitude > 0)
                v = d * (v.magnitude / d.magnitude);
        }
        trans.localPosition += (Vector3)(v * dt);
        // Self-rotation adds a fixed step per frame, not per second; without it the sprite faces
        // its direction.
        trans.localEulerAngles = new Vector3(0, 0, m_RotateSelf ? trans.localEulerAngles.z + m_RotateSelfSpeed : m_MoveDirect);
    }
}
