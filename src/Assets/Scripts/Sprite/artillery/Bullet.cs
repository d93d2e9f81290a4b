/*
 * Spawns a pooled bullet and sets it up from the bullet data row for its ID: sprite, optional
 * colored background, collider, motion, rotation, flicker and particle effect. The constructor
 * picks the layer from the source type and then runs InitBullet, which ends with the base InitObj.
 * Each Update runs the base movement and then a short real-time delay that reveals the particle
 * effect. TriggerEnter uses the collider's tag to decide whether the bullet dies and which hit
 * effect plays. DestoryThisOnly returns the object to the "Bullet" pool instead of destroying it.
 */
using UnityEngine;

public class Bullet : FlyingObject
{
    /// <summary>
    /// Component on the spawned object that carries the data row, attack value and crit flag; if
    /// the prefab lacks it, attack and crit are never set.
    /// </summary>
    protected BulletInfo m_BulletInfo;
    protected RBulletData m_CurData;
    /// <summary>
    /// When true, a player or pet bullet keeps flying after it hits a monster or boss.
    /// </summary>
    protected bool m_IsThrought = false;
    protected Transform m_innerTran;
    protected Transform m_EffectTran;

    /// <summary>
    /// Copied from the data row; TurnTo only re-aims the bullet when it is set.
    /// </summary>
    bool m_IsTurnToTarget;

    //特效系统
    ParticleSystem m_EffectSystem;
    //延时显示特效对象
    private bool m_IsTimeWait;
    /// <summary>
    /// Real-time stamp taken when an effect material is assigned; UpdateTime measures the reveal
    /// delay from it.
    /// </summary>
    private float m_StartTime;

    public Bullet(ushort id, SpriteType sourceType = SpriteType.Bullet)
    {
        m_ID = id;
        IsLive = true;
        m_Type = sourceType;

        // Both branches respect the time scale; only the layer differs, and its name later becomes
        // the sorting layer of the sprite and background.
        if (m_Type == SpriteType.MonsterBullet)
        {
            m_IgnoreTimeScale = false;
            m_BelongLayer = LayerType.NPC_BULLET_LAYER;
        }
        else
        {
            m_IgnoreTimeScale = false;
            m_BelongLayer = LayerType.CHARACTER_BULLET_LAYER;
        }

        // Full setup runs during construction, so the data row must be loadable at that point.
        InitBullet();
    }

    protected virtual void InitBullet()
    {
        m_CurData = Global.DataMgr.GetBulletDataByID(m_ID);
        // An unknown ID leaves the bullet without a display object or motion data.
        if (m_CurData == null)
            return;

        string pname = "Prefabs/Bullet/defaultBullet" ;
        Transform bulletObj = (Transform)Resources.Load(pname, typeof(Transform));

        // Every bullet shares the defaultBullet prefab from the Bullet pool; its look comes from
        // the data row below.
        m_DisplayObject = PathologicalGames.PoolManager.Pools["Bullet"].Spawn(bulletObj).gameObject;

        m_DisplayObject.tag = m_Type.ToString();
        if (m_DisplayObject == null)
            return;
        m_Name = "defaultBullet";
        m_innerTran = m_DisplayObject.transform.FindChild("defaultBullet");
        m_EffectTran = m_DisplayObject.transform.FindChild("defaultEffect");
        // Hidden until UpdateTime turns it on; the particle system is not cached yet, so nothing
        // plays here.
        EnableEffectObj(false);

        // Monster bullet sprites are turned 180 degrees and flicker when _FlickerColorIndex is
        // positive, and that index goes into BULLET_COLORS as it stands.
        if (m_Type == SpriteType.MonsterBullet)
        {
            m_innerTran.rotation = Quaternion.Euler(0, 0, 180);
            UpdateBulletFlicker(m_CurData._FlickerColorIndex > 0, m_CurData._FlickerColorIndex);
        }
        else
        {
            m_innerTran.rotation = Quaternion.Euler(0, 0, 0);
            UpdateBulletFlicker(false,-1);
            m_EffectSystem = m_EffectTran.GetComponent<ParticleSystem>();
            InitBulletEffectMat(m_CurData._EffID);
        }

        //init displayObject sprite
        SpriteRenderer curSprite = m_innerTran.GetComponent<SpriteRenderer>();
        if (curSprite != null)
        {
            curSprite.sprite = Global.DataMgr.GetBulletSpriteByID(m_CurData._PicID);
            curSprite.sortingLayerName = m_BelongLayer.ToString();
            // Sorting order equals the picture ID, so higher IDs draw over lower ones within the
            // layer.
            curSprite.sortingOrder = m_CurData._PicID;
        }

        //init displayobject bg
        SpriteRenderer curBgSprite = m_DisplayObject.transform.FindChild("bg").GetComponent<SpriteRenderer>();
        if (curBgSprite != null)
        {
            // The background index is 1-based: 0 or less hides it, and n selects BULLET_COLORS[n -
            // 1].
            if (m_CurData._BgColorIndex <= 0)
                curBgSprite.gameObject.SetActive(false);
            else
            {
                curBgSprite.gameObject.SetActive(true);
                curBgSprite.color = ConstPreference.BULLET_COLORS[m_CurData._BgColorIndex - 1];
                curBgSprite.sortingLayerName = m_BelongLayer.ToString();

                Rect spriteRect = new Rect();
                if (curSprite != null)
                    spriteRect = curSprite.sprite.rect;
                // The background is scaled from the sprite's pixel size: 0.02 times the longer
                // side gives the base, and the shorter axis shrinks by its aspect ratio. A 64x32
                // sprite gives base 1.28, xScale 1 and yScale 0.5, so the scale is (1.28, 0.64,
                // 1).
                float baseScale = 0.02f * Mathf.Max(spriteRect.width, spriteRect.height);
                //调整
                float xScale = 1f, yScale = 1f;
                float xyscale = spriteRect.width / spriteRect.height;
                float yxScale = spriteRect.height / spriteRect.width;
                xScale = xyscale < 1f ? xyscale : 1f;
                yScale = yxScale < 1f ? yxScale : 1f;
                curBgSprite.transform.localScale = new Vector3(xScale * baseScale, yScale * baseScale, 1);
            }
        }

        //init displayObject box2d
        BoxCollider2D boxComponent = m_DisplayObject.GetComponent<BoxCollider2D>();
        if (boxComponent != null)
        {
            boxComponent.size = new Vector2(m_CurData._ColliderX, m_CurData._ColliderY);
            // Trigger collider, so hits come in as trigger events rather than physical collisions.
            boxComponent.isTrigger = true;
            boxComponent.enabled = true;
        }
        m_BulletInfo = m_DisplayObject.GetComponent<BulletInfo>();
        if (m_BulletInfo != null)
        {
            m_BulletInfo.Data = m_CurData;

            // Crit roll: Range(0, 100) yields 0 to 99, and the threshold is 5 plus a tenth of the
            // hero's MagicAddition. With MagicAddition 150 the threshold is 20, so 20 of the 100
            // values crit.
            int percent = UnityEngine.Random.Range(0, 100);
            if (percent < Global.MainPlayerMgr.CurHero.MagicAddition * 0.1f + 5)
            {
                m_BulletInfo.IsCritHit = true;
            }
            else
            {
                m_BulletInfo.IsCritHit = false;
            }
        }
        m_MoveSpeed = new Point(m_CurData._BulletMoveSpeedX, m_CurData._BulletMoveSpeedY);
        m_AcceSpeed = new Point(m_CurData._BulletAcceSpeedX, m_CurData._BulletAcceSpeedY);
        // Data size is in percent: 100 gives a Size of 1.
        Size = m_CurData._BulletSize * 0.01f;

        m_IsAlwaysFollowing = m_CurData._IsAlwaysFollowing;
        m_IsTurnToTarget = m_CurData._IsTurnToTarget;

        // Shakes only when the radius is nonzero; the looping tween runs until DestoryThisOnly
        // removes it.
        if(m_CurData._ShakeRadius >= float.Epsilon || m_CurData._ShakeRadius <= -float.Epsilon)
            MoveShake(m_DisplayObject, m_CurData._ShakeRadius);

        m_IsThrought = m_CurData._IsThrough;
        m_RotateSelfSpeed = m_CurData._BulletRotateSpeed;
        m_RotateSelf = m_CurData._IsRotateOnDirect;

        // Base initialisation runs after all the data-driven fields above are set.
        base.InitObj();
    }

    //init bullet's effect material
    void InitBulletEffectMat(ushort effID = 0)
    {
        // ID 0 means no effect: the material is not set and the reveal timer never starts, so the
        // effect object stays hidden.
        if (effID == 0)
            return;

        m_EffectSystem.renderer.sharedMaterial = Global.DataMgr.GetBulletEffMatByEFFID(effID);

        // Real time is used so the reveal delay does not depend on Time.timeScale.
        m_StartTime = Time.realtimeSinceStartup;
        m_IsTimeWait = true;//使能计时器
    }

    void EnableEffectObj(bool isEnable = false)
    {
        if (m_EffectTran == null)
            return;
        m_EffectTran.gameObject.SetActive(isEnable);
        if (isEnable && m_EffectSystem != null)
        {
            m_EffectSystem.Play();
        }
    }
    public void ChangeStartDirection(int direct)
    {
        // A bullet with no horizontal speed keeps going straight. Otherwise the x speed is
        // replaced by direct itself, so that value sets both sign and magnitude.
        if (m_MoveSpeed.x == 0)
            return;
        m_MoveSpeed.x = direct;
    }
    public void TurnTo(GameObject target)
    {
        // GetTurnAngle computes the new direction; bullets whose data disables turning keep their
        // heading.
        if (m_IsTurnToTarget)
            m_MoveDirect = Global.CharacterMgr.GetTurnAngle(this, target);
    }
    public void MoveShake(GameObject target, float radius = 50, float sTime = 0.5f)
    {
        // Moves the object back and forth along local x by radius over sTime seconds, ping-pong
        // and eased, with no end; the iTween component it adds is destroyed on despawn.
        iTween.MoveAdd(target, iTween.Hash(
           "x", radius, "time", sTime, "islocal", true,
           "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine));
    }

    public void UpdateAddition(float atkAddition)
    {
        if (m_BulletInfo != null)
        {
            // atkAddition is a percentage: _Atk 120 with atkAddition 150 gives floor(0.01 * 120 *
            // 150) = 180.
            m_BulletInfo.BulletAtk = Mathf.FloorToInt(0.01f * m_CurData._Atk * atkAddition);
        }
    }

    protected override void TriggerEnter(Collider2D c)
    {
        if (c == null || !IsLive)
            return;

        // Monster bullets die on the main player, a boom or a character. On a shield they also die
        // and destroy the shield, unless it carries an Effect with a positive DestoryTime.
        if (m_Type == SpriteType.MonsterBullet)
        {
            if (c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_MainPlayer) == 0 ||
                c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_BOOM) == 0 ||
                c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_Character) == 0)
            {
                IsLive = false;
                Global.EffectMgr.AddEffect(3106, m_ScreenPos);
            }
            else if (c.gameObject.tag == ConstString.TAG_TYPE_Shield)
            {
                IsLive = false;
                Global.EffectMgr.AddEffect(3106, m_ScreenPos);
                Effect shieldInfo = c.gameObject.GetComponent<Effect>();
                if (shieldInfo != null && shieldInfo.DestoryTime > 0)
                {
                }
                else
                    GameObject.Destroy(c.gameObject);
            }
        }
        else if (m_Type == SpriteType.PlayerBullet || m_Type == SpriteType.PetBullet)
        {
            // Player and pet bullets react only to monsters and bosses and pick the crit effect
            // 3136 or the normal 3106 from the roll made at spawn.
            if (c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_Monster) == 0
            || c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_Boss) == 0)
            {
                if (m_BulletInfo.IsCritHit)
                {
                    Global.EffectMgr.AddEffect(3136, m_ScreenPos);
                }
                else
                {
                    Global.EffectMgr.AddEffect(3106, m_ScreenPos);
                }

                // Piercing bullets stay alive and can hit more targets.
                if (!m_IsThrought)
                    IsLive = false;
            }

        }
    }
    /// <summary>
    /// Destroying a bullet affects only the bullet itself, which is despawned.
    /// </summary>
    public override void DestoryObject()
    {
        DestoryThisOnly();
    }

    public override void DestoryThisOnly()
    {
        if (m_EffectSystem != null)
        {
            // Clears leftover particles so a reused pooled object does not show them.
            m_EffectSystem.Clear();
        }

        if (m_DisplayObject == null)
            return;
        // The shake tween is removed so it does not keep running on the pooled object or carry
        // over into its next use.
        iTween tween = m_DisplayObject.GetComponent<iTween>();
        if (tween != null)
            GameObject.Destroy(tween);

        Global.AudioMgr.CleanAudio(DisplayObject);

        PathologicalGames.PoolManager.Pools["Bullet"].Despawn(m_DisplayObject.transform);
        // After despawning, the object is reparented under the pool's transform, away from the
        // layer that held it.
        m_DisplayObject.transform.parent = PathologicalGames.PoolManager.Pools["Bullet"].transform;
        base.DestoryThisOnly();
    }

    public override void Update()
    {
        base.Update();
        // Runs after the base update each frame to reveal the delayed effect.
        UpdateTime();
    }

    void UpdateBulletFlicker(bool isOpen = false,int index = -1)
    {
        if(!isOpen)
        {
            CloseSpriteRenderColor();
        }
        else
        {
            // -1 falls back to the manager's current BulletTargetColorIdx.
            if(index == -1)
                index = Global.CharacterMgr.BulletTargetColorIdx;
            UpdateSpriteRenderColor(true,Color.white,ConstPreference.BULLET_COLORS[index]);
        }
    }

    void CloseSpriteRenderColor()
    {
        UpdateSpriteRenderColor(false, Color.white, Color.white);
    }

    void UpdateSpriteRenderColor(bool isOpenFlicker,Color from,Color to,float intervialTime = 0.1f)
    {
        BulletSpriteColorFlicker curFlicker = m_innerTran.GetComponent<BulletSpriteColorFlicker>();
        // The flicker component is added only when flicker is turned on; closing flicker on an
        // object without one does nothing.
        if (curFlicker == null)
        {
            if (!isOpenFlicker)
                return;
            curFlicker = m_innerTran.gameObject.AddComponent<BulletSpriteColorFlicker>();
            curFlicker.TargetRender = m_innerTran.GetComponent<SpriteRenderer>();
        }
        curFlicker.OpenFlick(isOpenFlicker,from:from,to:to,intervialTime:intervialTime);
    }

    void UpdateTime()
    {
        if(m_IsTimeWait)
        {
            float curtime = Time.realtimeSinceStartup;
            // After more than 0.05 seconds of real time, the effect object is enabled and started
            // once.
            if (curtime - m_StartTime > 0.05f)
            {
                m_IsTimeWait = false;
                EnableEffectObj(true);
            }
        }
    }
}

public class BulletInfo : MonoBehaviour
{
    public RBulletData Data;
    public int BulletAtk;
    public int BulletSpeed;
    public bool IsCritHit;
    public bool IsSpecialBullet;
}
