/*
 * Unity component that spawns monsters, a boss or missiles at a fixed point on timers, then
 * destroys itself after m_DestoryTime. All times are in hundredths of a second and are multiplied
 * by 0.01 before scheduling. OnEnable schedules either repeated single spawns or repeated groups
 * of m_InnerCount spawns, and each spawn goes through InitOneMonster, which adds the sprite to the
 * NPC layer. For missiles a warning effect appears first, and while following is on, Update slides
 * the effect and the spawn point along the player's x.
 */
using UnityEngine;
/// <summary>
/// 怪物发射器：喷怪型
/// </summary>
public class MonsterEmitter : MonoBehaviour
{
    private Transform m_Trans;
    public Vector2 m_Position = Vector2.zero; //发射器的局部坐标
    public int m_DestoryTime = 2000; //发射器销毁时间
    private float m_ParentAngle = 0;
    // Groups
    public int m_InGroupDelayTime = 0; //每组间初始延时时间
    public int m_InGroupIntervalTime; //组内间隔时间
    public int m_OutGroupIntervalTime; //组间间隔时间
    public int m_InnerCount = 3; //内循环次数
    //Monster
    public int m_MonsterID = 1001; //怪物ID
    public Vector2 m_MonsterMoveSpeed = Vector2.zero; //初始速度
    public Vector2 m_MonsterAcceSpeed = Vector2.zero; //加速度
    public Vector2 m_TargetPoint = Vector2.zero; //目标点
    public float m_IntoSpeed = 100; //入场速度
    public bool m_MoveBackOpenX; //X移动范围控制
    public bool m_MoveBackOpenY; //Y移动范围控制
    public Vector2 m_AreaLeftTop = Vector2.zero;
    public Vector2 m_AreaRightDown = Vector2.zero;


    public bool m_IsMissile;
    public bool m_IsMissileFollow;
    private GameObject m_WarnningEffectObj;

    void Awake()
    {
        // Vector fields are zeroed here, so OnEnable falls back to the transform position unless
        // m_Position is set after Awake.
        m_Trans = transform;
        m_Position = Vector2.zero;
        m_MonsterMoveSpeed = Vector2.zero;
        m_MonsterAcceSpeed = Vector2.zero;
        m_TargetPoint = Vector2.zero;
        m_AreaLeftTop = Vector2.zero;
        m_AreaRightDown = Vector2.zero;
    }

    void OnEnable()
    {
        // With the default of 2000 the emitter destroys itself after 20 seconds.
        Invoke("DestorySelf", m_DestoryTime * 0.01f);
        if (m_Position == Vector2.zero)
        {
            m_Position = new Vector2(m_Trans.position.x, m_Trans.position.y);
        }
        if (m_IsMissile)
        {
            // The warning effect is created once per enable at the spawn point and removed after 2
            // seconds; following stops after 1 second.
            m_WarnningEffectObj = Global.EffectMgr.AddEffect(3, new Point(m_Position));
            if (m_IsMissileFollow)
            {
                Invoke("CancelFollow", 1);
            }
            Invoke("DestoryEffectObj", 2f);
        }

        // A non-zero group interval selects grouped spawning; otherwise single spawns repeat every
        // m_InGroupIntervalTime.
        if (m_OutGroupIntervalTime != 0)
        {
            InvokeRepeating("SendOutGroup", m_InGroupDelayTime * 0.01f, m_OutGroupIntervalTime * 0.01f);
        }
        else
        {
            InvokeRepeating("SendOut", m_InGroupDelayTime * 0.01f, m_InGroupIntervalTime * 0.01f);
        }
    }

    void OnDisable()
    {
        // Cancels every pending Invoke on this component, including the self-destruct and any
        // queued in-group spawns.
        CancelInvoke();
    }

    private void CancelFollow()
    {
        m_IsMissileFollow = false;
    }

    private void DestoryEffectObj()
    {
        Destroy(m_WarnningEffectObj);
    }
    //Method.方法区
    #region 通用方法区
    /// <summary>
    /// 毁掉发射器
    /// </summary>
    public void DestorySelf()
    {
        Destroy(gameObject);
    }
    #endregion

    #region 定制方法区
    public float ParentAngle
    {
        get
        {
            return m_ParentAngle;
        }

        set
        {
            m_ParentAngle = value;
        }
    }

    /// <summary>
    /// 发射每组子弹
    /// </summary>
    private void SendOutGroup()
    {
        if (m_Trans.parent != null)
        {
            // Records the parent's current z rotation whenever it differs from the stored value.
            float angle = m_Trans.parent.eulerAngles.z - m_ParentAngle;
            if (angle != 0)
            {
                m_ParentAngle = m_Trans.parent.eulerAngles.z;
            }
        }
        for (int i = 0; i < m_InnerCount; i++)
        {
            // Spawns within a group are spaced by the in-group interval, so a count of 3 and an
            // interval of 50 fire at 0, 0.5 and 1.0 seconds after the group starts.
            Invoke("SendOut", m_InGroupIntervalTime / 100.0f * i);
        }
    }

    private void SendOut()
    {
        InitOneMonster(m_MonsterID);
    }

    private void InitOneMonster(int id)
    {
        // IDs above 9000 are bosses. Missiles get no move target and no HP bar. Plain monsters
        // move to m_TargetPoint only when it is non-zero.
        if (id > 9000)
        {
            Boss boss = new Boss(id, SpriteType.Boss);
            Global.LayerMgr.GetLayer(LayerType.NPC_LAYER).Add<Boss>(ref boss);
            boss.SetLocalPoint(m_Position);
            //target
            if (m_TargetPoint != Vector2.zero)
            {
                boss.MoveTo(new Point(m_TargetPoint), m_IntoSpeed);
            }
        }
        else if (m_IsMissile)
        {
            Monster monster = new Monster(id);
            monster.SpriteType = SpriteType.Missile;
            Global.LayerMgr.GetLayer(LayerType.NPC_LAYER).Add<Monster>(ref monster);
            monster.SetLocalPoint(m_Position);
        }
        else
        {
            Monster monster = new Monster(id);
            Global.LayerMgr.GetLayer(LayerType.NPC_LAYER).Add<Monster>(ref monster);
            monster.SetLocalPoint(m_Position);
            //target
            if (m_TargetPoint != Vector2.zero)
            {
                monster.MoveTo(new Point(m_TargetPoint), m_IntoSpeed);
            }
            Global.GUIMgr.AddMonsterHPBar2Target(monster);
        }
    }

    void Update()
    {
        if (m_IsMissileFollow)
        {
            Vector3 player = Global.MainPlayerMgr.CurMainPlayerObj.transform.position;
            Vector3 target = m_WarnningEffectObj.transform.position;
            m_WarnningEffectObj.transform.position = new Vector3(player.x, target.y, target.z);
            // Later spawns use the player's current x with the emitter's own y, until CancelFollow
            // clears the flag.
            m_Position = new Vector2(player.x, m_Trans.position.y);
        }
    }

    #endregion 
}
