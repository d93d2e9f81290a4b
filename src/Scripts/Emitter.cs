/*
 * Spawns bullets from the emitter's own position on timers, either one shot per interval or bursts
 * of m_InnerCount shots per group interval, and can spin and shake itself while it does so.
 * OnEnable schedules the timers, the optional self-destruct and the saved start angle. Each shot
 * starts InitOneBullet, which builds a Bullet, scales its speed and attack and hands it to the
 * player or monster bullet layer. Update writes m_RotateAngle into the z Euler angle every frame
 * and advances it when self-rotation is set. OnDisable restores the saved angle and cancels all
 * pending invokes, so re-enabling starts the schedule afresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Emitter : MonoBehaviour
{
    public int m_InGroupDelayTime = 100;			//发射组延迟时间
    /// <summary>
    /// Gap between shots, in hundredths of a second: in single-shot mode it is the repeat rate, and
    /// in group mode it spaces the shots inside one burst.
    /// </summary>
    public int m_InGroupIntervalTime = 100;

	private Transform m_Trans;
    public ushort m_EmitterID;
    /// <summary>
    /// Lifetime in hundredths of a second; 0 or less means the emitter is never destroyed by timer.
    /// </summary>
    public float m_DestoryTime = 0.0f;
    public float m_RotateAngle = 0.0f;
    /// <summary>
    /// Non-zero selects burst mode in OnEnable; its period is divided by m_SpeedAddition.
    /// </summary>
    public int m_OutGroupIntervalTime = 0;
    public int m_RotateSelfSpeed = 0;                                      //此物体自转速度   
    public float m_ShakeRadius = 0f;
    public int m_ShakeTime = 0;                    
    public ushort m_BulletID;                       //子弹ID
    public int BulletID = 0;
    public ushort m_BulletPicID;

    public int m_InnerCount = 3;  

    public int m_BulletAtk = 0;                     //子弹攻击力
    public float m_BulletShake = 0f;
    public int m_BulletShakeTime = 0;
    public int m_BulletMoveDirection = 0;

    public SpriteType m_BulletSourceType = SpriteType.PlayerBullet;
    public bool m_IsOpenChangeAcc = false;
    public int m_ChangeAccIntervalTime = 0;
    public Point m_TargetAccSpeed;

    public GameObject m_FollowTarget;

    public float m_AtkAddition = 0f;
    public float m_SpeedAddition = 0f;

    private float m_ParentAngle = 0f;
    /// <summary>
    /// Angle captured at enable time so OnDisable can undo the drift added by self-rotation.
    /// </summary>
    private float beforeAngle = 0f;
    private float m_delta = 0f;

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
    
	// Use this for initialization
	void Awake () 
    {
        m_Trans = transform;
	}

    void OnEnable()
    {
        // For example, 300 schedules DestorySelf after 3 seconds.
        if (m_DestoryTime> 0)
        {
            Invoke("DestorySelf", m_DestoryTime * 0.01f);
        }
        if (Mathf.Approximately(m_OutGroupIntervalTime, 0) == false)
        {
            // Burst period is m_OutGroupIntervalTime / (m_SpeedAddition * 100): 200 with an
            // addition of 1 fires a burst every 2 s, and with an addition of 2 every 1 s. The
            // first burst waits m_InGroupDelayTime hundredths of a second.
            InvokeRepeating("ShootGroup", m_InGroupDelayTime * 0.01f, m_OutGroupIntervalTime / (m_SpeedAddition * 100f));
        }
        else
        {
            // For example, a delay of 100 and an interval of 100 fire the first shot after 1 s and
            // then one every second.
            InvokeRepeating("Shoot", m_InGroupDelayTime * 0.01f, m_InGroupIntervalTime * 0.01f);
        }
        beforeAngle = m_RotateAngle;
    }

    void OnDisable()
    {
        m_RotateAngle = beforeAngle;
        CancelInvoke();
    }

    /// <summary>
    /// Destroys the parent object too, so an emitter nested under a holder takes the holder with
    /// it.
    /// </summary>
    public void DestorySelf()
    {
        if (gameObject.transform.parent != null)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
        Destroy(gameObject);
    }

    void ShootGroup()
    {
        for (int i = 0; i < m_InnerCount; i++)
        {
            // Shot i is delayed by i intervals: with 3 shots and an interval of 100 they fire at
            // 0, 1 and 2 seconds after the burst starts.
            Invoke("Shoot", m_InGroupIntervalTime * 0.01f * i);
        }
    }

    void Shoot()
    {
        // The position is read when the shot fires, so bullets follow wherever the emitter has
        // moved.
        StartCoroutine(InitOneBullet(new Point(m_Trans.position.x,m_Trans.position.y)));
    }

    IEnumerator InitOneBullet(Point startPoint)
    {
        if (Mathf.Approximately(m_ShakeRadius, 0) == false)
        {
            // Starts another ping-pong iTween shake on every shot.
            MoveShake(gameObject, m_ShakeRadius, m_ShakeTime * 0.01f);
        }
        if (m_Trans == null)
        {
            yield break;
        }
        // The bullet is parented to the emitter and aimed along the current m_RotateAngle, so a
        // spinning emitter sprays bullets in a fan.
        Bullet mBullet = new Bullet(m_BulletID, m_BulletSourceType);
        mBullet.DisplayObject.transform.parent = m_Trans;
        mBullet.MoveDirect = m_RotateAngle;
        // The data speed is multiplied, so a m_SpeedAddition of 0 gives a bullet that does not
        // move.
        mBullet.MoveSpeed = new Point(mBullet.MoveSpeed.x * m_SpeedAddition, mBullet.MoveSpeed.y * m_SpeedAddition);
        mBullet.UpdateAddition(m_AtkAddition);
        mBullet.SetScreenPoint(startPoint);
        
        if (m_IsOpenChangeAcc)
        {
            mBullet.IsOpenChangeAcc = m_IsOpenChangeAcc;
            mBullet.ChangeIntervalTime = m_ChangeAccIntervalTime * 0.01f;
            mBullet.TargetAcceSpeed = m_TargetAccSpeed;
        }
        // Player bullets can take on the hero's current speed and either chase the nearest monster
        // or the configured m_FollowTarget; monster bullets are instead aimed at the main player.
        if (m_BulletSourceType != SpriteType.MonsterBullet)
        {
            if (Global.MainPlayerMgr.IsOpenAddHeroSpeed == true)
            {
                mBullet.MoveSpeed = new Point(mBullet.MoveSpeed.x + Global.MainPlayerMgr.CurHeroSpeed.x, mBullet.MoveSpeed.y + Global.MainPlayerMgr.CurHeroSpeed.y);
            }

            if (mBullet.IsAlwaysFollowing)
            {
                mBullet.IsAlwaysTurnToTarget = true;
                mBullet.FollowTarget = Global.CharacterMgr.GetNearestMonsterObj();
            }
            else
            {
                mBullet.FollowTarget = m_FollowTarget;
            }
            
            Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).Add(ref mBullet);
        }
        else
        {
            mBullet.TurnTo(Global.MainPlayerMgr.CurMainPlayerObj);
            Global.LayerMgr.GetLayer(LayerType.NPC_BULLET_LAYER).Add(ref mBullet);
        }
        yield break;
    }

    /// <summary>
    /// Adds a looping local x offset of radius that eases back and forth over sTime seconds.
    /// </summary>
    public void MoveShake(GameObject target, float radius = 50, float sTime = 0.5f)
    {
        iTween.MoveAdd(target,
			iTween.Hash("x", radius,
			            "time", sTime, 
			            "islocal", true,
                        "looptype", iTween.LoopType.pingPong,
                        "easetype", iTween.EaseType.easeInOutCirc));
    }
	// Update is called once per frame
	void Update () 
    {
        // Uses unscaled time when Global.IgnoreTimeScale is set, so rotation keeps going during
        // slow motion.
        m_delta = Global.IgnoreTimeScale == true ? RealTime.deltaTime : Time.deltaTime;
        //emitter旋转
        if (Mathf.Approximately(m_RotateAngle, 0.0f) == false)
        {
            Vector3 mAngle = new Vector3(m_Trans.eulerAngles.x, m_Trans.eulerAngles.y, m_RotateAngle);
            m_Trans.eulerAngles = mAngle;
        }
        //emitter自转
        if (Mathf.Approximately(m_RotateSelfSpeed, 0.0f) == false)
        {
            // The angle grows by speed * 0.2 degrees per second: a speed of 50 turns the emitter
            // 10 degrees per second.
            m_RotateAngle += m_delta * m_RotateSelfSpeed*0.2f;
        }
	}
}
