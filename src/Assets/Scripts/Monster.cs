/*
 * Runs one enemy's life cycle: it builds the enemy from its data row, moves it along a looping
 * list of path points, keeps it inside a rectangle once it has fully entered it, and applies
 * bullet damage and timed status effects. Construction spawns a pooled display object, reads HP,
 * speeds, area, kill data, emitters and path from the data, then hooks movement-complete handlers.
 * Each frame Update ticks the status state machine and then the area check or clamp. Collisions
 * arrive through TriggerEnter and TriggerStay. DamageCount and SpecialBulletEffect turn a bullet
 * into HP loss and a state change. Death is handled in DeadCallback (drops, effects, score), and
 * DestoryThisOnly unhooks the handlers and returns the object to the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class Monster : Character
{
    /// <summary>
    /// Drop group looked up in CreateDrapItem when the monster dies.
    /// </summary>
    protected ushort m_DropGroupID;
    /// <summary>
    /// Drives UpdateCharacterState; only one status (stand, frozen, burning, poison, thunder) is
    /// active at a time.
    /// </summary>
    protected MonsterState m_CharacterState;
    protected RMonsterData m_CurData;

    /// <summary>
    /// Corners of the movement area; the y of m_leftTop is the top and the larger value, as
    /// CheckIsInArea and MoveAreaLimit compare it.
    /// </summary>
    protected Point m_leftTop;
    protected Point m_rightDown;
    /// <summary>
    /// Set once the whole collider box lies inside the area; from then on Update clamps instead of
    /// checking.
    /// </summary>
    protected bool m_IsInArea;
    /// <summary>
    /// When set, hitting the left or right edge reverses horizontal speed; m_MoveBackY does the
    /// same vertically.
    /// </summary>
    protected bool m_MoveBackX;
    protected bool m_MoveBackY;
    protected bool m_IsEmitterDestory;
    /// <summary>
    /// When set, leaving any status recomputes horizontal speed to head toward the main player.
    /// </summary>
    protected bool m_IsMove2Target;

    protected float m_TimeNow;
    /// <summary>
    /// Each pair below holds the start time of a status and its length in seconds; the status ends
    /// once Time.time exceeds start plus length.
    /// </summary>
    protected float m_lastStayTime;
    protected float m_stayTime;
    protected float m_lastFrozenTime;
    protected float m_FrozenTime;
    protected float m_lastBurnTime;
    protected float m_BurnTime;
    protected float m_lastThunderTime;
    protected float m_ThunderTime;
    //持续伤害不足1点的部分, 攒够再扣
    protected float m_DotDamage;

    /// <summary>
    /// Effect object of the current status; only one is tracked, so a new special bullet destroys
    /// the previous one first.
    /// </summary>
    protected GameObject m_CurBufObj;
    protected Animator m_Animator;
    protected BoxCollider2D m_BoxCollider;

    //Kill effect data;
    protected MonsterKillData m_CurKillData;
    /// <summary>
    /// Seconds to wait at the point just reached before heading to the next; taken from that path
    /// point in MoveByPath.
    /// </summary>
    protected float m_CurWaitTime = 1;

    //碰撞子弹获取属性;
    protected BulletInfo m_bInfo;
    //移动路径
    protected List<PathPoint> m_PathList;
    /// <summary>
    /// Handshake flag between the two movement-complete handlers: true while a path move is under
    /// way, false during the entry move and the wait between points.
    /// </summary>
    protected bool m_IsPathMoveComplete;
    /// <summary>
    /// Index of the next path point to send the monster to; wraps to 0 after the last one.
    /// </summary>
    protected int m_CurPathIndex = 0;
    protected SpriteRenderer[] m_MonsterRenderList;

    //碰撞停留计时;
    private float m_CurTriggerTime;
    /// <summary>
    /// Time of the last damage tick from a lingering beam; TriggerStay only applies damage after
    /// 0.2 seconds have passed since it.
    /// </summary>
    private float m_StartTriggerTime;
    //等待走下一个路径点的协程
    private IEnumerator m_MoveNextPathRoutine;

    /// <summary>
    /// Parameterless constructor leaves the monster uninitialised; only the id constructor loads
    /// data and spawns the display object.
    /// </summary>
    public Monster() { }

    public Monster(int id)
    {
        // The id must be set before InitMonster, which uses it to look up the data row.
        m_ID = (ushort)id;
        m_Type = SpriteType.Monster;
        m_BelongLayer = LayerType.NPC_LAYER;
        InitMonster();
    }

    /// <summary>
    /// Setting a colour tints every sprite under the animator; the renderer list is fetched again
    /// on each set, so sprites added later are covered too.
    /// </summary>
    protected override Color CurColor
    {
        get { return m_CurColor; }
        set
        {
            m_CurColor = value;
            if (m_Animator != null)
            {
                m_MonsterRenderList = m_Animator.GetComponentsInChildren<SpriteRenderer>();
                if (m_MonsterRenderList == null) return;
                for (int i = 0; i < m_MonsterRenderList.Length; i++)
                {
                    m_MonsterRenderList[i].color = value;
                }
                // Records when the tint was applied; m_LastTime is compared elsewhere against
                // Time.time.
                m_LastTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Builds the monster from its data row: prefab, tag, animator, collider, stats, kill data,
    /// emitters and path. InitObj runs last so the handlers are attached only after all of this
    /// exists.
    /// </summary>
    protected void InitMonster()
    {
        m_CurData = Global.DataMgr.GetMonsterDataById(m_ID);
        // Prefab names are the picture id padded to four digits, e.g. _PicID 35 gives "N0035".
        m_Name = string.Format("N{0:D4}", m_CurData._PicID);
        Transform prefab = Resources.Load(PER_DIR + "Monster/" + m_Name, typeof(Transform)) as Transform;
        m_DisplayObject = PoolManager.Pools["Monster"].Spawn(prefab).gameObject;
        m_DisplayObject.transform.localPosition = Vector3.zero;

        // This picture id is tagged as a missile and is not counted toward the scene's monster
        // total; every other id takes the type tag and increments the count.
        if (m_CurData._PicID == 8002)
        {
            m_DisplayObject.tag = ConstString.TAG_TYPE_Missile;
        }
        else
        {
            m_DisplayObject.tag = m_Type.ToString();
            Global.CharacterMgr.CurSceneMaxMonsterNum++;
        }

        m_Animator = m_DisplayObject.GetComponentInChildren<Animator>();
        if (m_Animator != null)
        {
            m_Animator.GetCurrentAnimationClipState(0);
            m_Animator.enabled = true;
        }
        m_BoxCollider = m_DisplayObject.GetComponentInChildren<BoxCollider2D>();
        if (m_BoxCollider != null)
        {
            m_BoxCollider.enabled = true;
            // Collider width and height are taken as the box size minus its centre offset.
            ColliderWH = new Point(m_BoxCollider.size - m_BoxCollider.center);
        }

        m_CharacterState = MonsterState.Normal;

        CurColor = Color.white;
        IsAlwaysShow = true;
        m_IsCanShoot = true;
        m_IsOpenShoot = true;

        if (m_CurData == null) return;
        m_MaxHP = m_CurData._HP;
        HP = m_MaxHP;
        m_DropGroupID = m_CurData._DropGroupID;
        // Stay time is stored in hundredths of a second, e.g. 150 becomes 1.5 seconds of standing.
        m_stayTime = m_CurData._StayTime * 0.01f;
        m_MoveBackX = m_CurData._TurnBackEnableX;
        m_MoveBackY = m_CurData._TurnBackEnableY;
        m_IsMove2Target = m_CurData._TargetPlayer;

        MoveSpeed = new Point(m_CurData._MonsterMoveSpeedX, m_CurData._MonsterMoveSpeedY);
        AcceSpeed = new Point(m_CurData._MonsterAcceSpeedX, m_CurData._MonsterAcceSpeedY);
        SetAreaSide(new Point(m_CurData._MonsterLTPosX, m_CurData._MonsterLTPosY),
            new Point(m_CurData._MonsterRDPosX, m_CurData._MonsterRDPosY));

        m_CurKillData = new MonsterKillData();
        // Kill rating thresholds are also stored in hundredths, e.g. 80 becomes 0.8.
        m_CurKillData.SS = m_CurData._SS * 0.01f;
        m_CurKillData.S = m_CurData._S * 0.01f;
        m_CurKillData.A = m_CurData._A * 0.01f;
        m_CurKillData.B = m_CurData._B * 0.01f;

        BulletEmitterInit(m_CurData._GroupIDs);
        MovePathInit(m_CurData._MovePathIDs);
        
        InitObj();
    }

    /// <summary>
    /// Adds both movement handlers to the same MoveComplete event, in this order;
    /// m_IsPathMoveComplete decides which of them acts.
    /// </summary>
    protected override void InitObj()
    {
        base.InitObj();
        if (dispatcher != null)
        {
            dispatcher.MoveComplete += OnItweenComplete;
            dispatcher.MoveComplete += OnPathMoveComplete;
        }
    }

    /// <summary> 移除角色 </summary> 
    public override void DestoryObject()
    {
        DestoryThisOnly(); 
    }

    /// <summary>
    /// Unhooks the handlers before despawning, so the pooled object's dispatcher no longer calls
    /// into this monster, then resets the object under the pool's transform at zero.
    /// </summary>
    public override void DestoryThisOnly()
    {
        if (dispatcher != null)
        {
            dispatcher.MoveComplete -= OnItweenComplete;
            dispatcher.MoveComplete -= OnPathMoveComplete;
        }
        BulletEmitterClean();
        Global.AudioMgr.CleanAudio(DisplayObject);
        PoolManager.Pools["Monster"].Despawn(m_DisplayObject.transform);
        m_DisplayObject.transform.parent = PoolManager.Pools["Monster"].transform;
        m_DisplayObject.transform.localPosition = Vector3.zero;
        base.DestoryThisOnly();
    }

    /// <summary>
    /// Creates one bullet emitter per non-zero group id, reading up to Max_MonsterEmitter_Num
    /// entries, so gIds must be at least that long. The emitter group stays hidden until the first
    /// movement completes in OnItweenComplete.
    /// </summary>
    protected virtual void BulletEmitterInit(ushort[] gIds)
    {
        BulletEmitterClean();
        REmitterGroupData redata = new REmitterGroupData();

        for (int i = 0; i < ConstPreference.Max_MonsterEmitter_Num; i++)
        {
            // The ids are unsigned, so this skips only the zero entries.
            if (gIds[i] <= 0) continue;
            redata = Global.DataMgr.GetEmitterGroupByID(gIds[i]);
            AddBulletEmitter(redata._BEGroupID, 1.0f, 1.0f, 0, SpriteType.MonsterBullet, 0);
        }
        if (m_EmitterGroupObj != null) m_EmitterGroupObj.SetActive(false);
    }

    /// <summary>
    /// Writes the animator flag only when it differs from the current value, so the same request
    /// repeated each frame does not reset the parameter.
    /// </summary>
    private void UpdateAnimState(bool isChangeAnim)
    {
        if (m_Animator == null) return;
        m_Animator.GetCurrentAnimationClipState(0);
        if (isChangeAnim == m_Animator.GetBool("isChangeAnim")) return;
        m_Animator.SetBool("isChangeAnim", isChangeAnim);
    }

    /// <summary>
    /// The base death handling runs first, then effects and drops, then score and kill count.
    /// </summary>
    override protected void DeadCallback()
    {
        base.DeadCallback();
        MonsterKillHandle();
        MonsterKillDataHandle();
    }

    protected virtual void MonsterKillHandle()
    {
        Main.Instance.StartCoroutine(CreateDrapItem());
        Global.EffectMgr.AddEffect(3137, m_ScreenPos);
        Global.GUIMgr.AddCombEffect2FightForm();
        Global.EffectMgr.RemoveAllEffects(DisplayObject);
        Global.AchieveMgr.AddAchievement(AchievementType.MonsterKilledNum, 1);
    }

    protected virtual void MonsterKillDataHandle()
    {
        // Score per kill grows with the scene level, e.g. a level parameter of 3 gives 30 points.
        int scoreAdd = 10 * Global.CharacterMgr.GetSceneLevelParam();
        Global.GUIMgr.AddSorceEffect(m_ScreenPos, scoreAdd);//temp add score
        Global.DataMgr.UserData.CurScore += scoreAdd; //temp add score
        Global.DataMgr.UserData.KilledNum++;
    }

    /// <summary>
    /// Rolls 1 to 100 inclusive, so a percent of 30 succeeds on rolls 1 to 30, a 30% chance; 0
    /// never succeeds and 100 always does.
    /// </summary>
    private bool IsDrap(int percent)
    {
        int tPlayerLucky = UnityEngine.Random.Range(1, 101);
        if (tPlayerLucky <= percent)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// One roll picks at most one drop entry by walking cumulative percentages: with entries of 30
    /// and 50, a roll of 45 falls past 30 but within 80 and picks the second. If no entry covers
    /// the roll, nothing drops.
    /// </summary>
    public IEnumerator CreateDrapItem()
    {
        int curPercent = 0;
        int tPlayerLucky = UnityEngine.Random.Range(1, 101);
        ArrayList drapDataList = Global.DataMgr.GetDropListByGroupID(m_DropGroupID);
        if (drapDataList == null || drapDataList.Count == 0)
        {
            yield break;
        }
        foreach (RDropData data in drapDataList)
        {
            curPercent += data._Percent;
            if (tPlayerLucky <= curPercent)
            {
                for (int i = 0; i < ConstPreference.Max_DropItem_Num; i++)
                {
                    ushort num = data._itemsNum[i];
                    while(num > 0)
                    {
                        // Waits one frame before each item, so several items appear one per frame
                        // rather than all at once.
                        yield return 1;
                        Item tItem = new Item(data._itemsID[i]);
                        tItem.ScreenPos = m_ScreenPos;
                        Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).Add<Item>(ref tItem);
                        --num;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Contact with a character, the player or a shield kills an ordinary monster outright; a boss
    /// instead loses 5% of max HP per contact, e.g. 50 of 1000.
    /// </summary>
    protected override void TriggerEnter(Collider2D c)
    {
        if (c != null && IsLive)
        {
            //玩家角色;
            if (c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_Character) == 0)
            {
                if (m_Type == SpriteType.Monster)
                {
                    HP = 0;
                }
            }//玩家;
            else if (c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_MainPlayer) == 0 ||
                c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_Shield) == 0)
            {
                if (m_Type == SpriteType.Monster)
                {
                    HP = 0;
                }
                else if (m_Type == SpriteType.Boss)
                {
                    HP -= Mathf.FloorToInt(m_MaxHP * 0.05f);
                    CurColor = ConstPreference.MONSTER_HIT_COLOR;
                    // A shield that touches a boss is destroyed, so it can damage the boss only
                    // once.
                    if (c.gameObject.tag == ConstString.TAG_TYPE_Shield) Object.Destroy(c.gameObject);
                }
            }//玩家普通子弹;
            else if (c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_PlayerBullet) == 0 ||
                c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_PetBullet) == 0)
            {
                // Missiles ignore ordinary player and pet bullets.
                if (m_Type == SpriteType.Missile) return;

                CurColor = ConstPreference.MONSTER_HIT_COLOR;
                // GetComponent may give null here; DamageCount then applies a flat 20 damage.
                DamageCount(c.gameObject.GetComponent<BulletInfo>());

                //temp item drop in victory
                if (m_CurData != null && m_CurData._PicID == 1035)
                {
                    Item tCoin = new Item(1003);
                    tCoin.ScreenPos = new Point(c.transform.position.x, c.transform.position.y);
                    Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).Add<Item>(ref tCoin);
                }

                // Every ordinary bullet hit adds 10 score, whether or not it kills.
                Global.DataMgr.UserData.CurScore += 10; //temp add score
            }//玩家类型道具子弹;
            else if (c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_PlayerLineBullet) == 0 ||
                c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_BOOM) == 0)
            {
                BulletInfo bInfo = c.gameObject.GetComponent<BulletInfo>();
                // Unlike ordinary bullets, a beam or blast without a BulletInfo does no damage.
                if (bInfo == null) return;
                DamageCount(bInfo);
                Global.EffectMgr.AddEffect2Target(2008, m_DisplayObject, 0.8f);
            }
        }
    }

    /// <summary>
    /// A beam that stays in contact deals 40% damage at most once every 0.2 seconds. The timer is
    /// shared by all colliders, so two beams do not tick twice as fast.
    /// </summary>
    protected override void TriggerStay(Collider2D c)
    {
        if (c != null && IsLive)
        {
            m_CurTriggerTime = Time.time;
            if (m_CurTriggerTime - m_StartTriggerTime > 0.2f)
            {
                if (c.gameObject.tag.CompareTo(ConstString.TAG_TYPE_PlayerLineBullet) == 0)
                {
                    m_StartTriggerTime = Time.time;
                    BulletInfo bInfo = c.gameObject.GetComponent<BulletInfo>();
                    if (bInfo == null) return;
                    DamageCount(bInfo, 0.4F);
                    Global.EffectMgr.AddEffect2Target(2008, m_DisplayObject, 0.8f);
                }
            }
        }
    }

    /// <summary>
    /// Crits double the bullet's attack before the factor, e.g. attack 50 crit with factor 0.4
    /// gives 40. Bullets with data go through SpecialBulletEffect; those without use their attack,
    /// or 20 if it is not positive.
    /// </summary>
    private void DamageCount(BulletInfo bInfo, float percentFacter = 1)
    {
        if (bInfo != null)
        {
            int dmg = 0;
            if (bInfo.Data != null)
            {
                dmg = (int)((bInfo.IsCritHit ? 2 : 1) * bInfo.BulletAtk * percentFacter);
                SpecialBulletEffect(bInfo.Data._ID, dmg);
            }
            else
            {
                int bAtk = 20;
                if (bInfo.BulletAtk > 0) bAtk = bInfo.BulletAtk;
                dmg = bInfo.IsCritHit ? bAtk * 2 : bAtk;
                if (bInfo.IsSpecialBullet)
                    FitFactorCut(1F, 0.01F, dmg);
                else
                    HP -= dmg;
            }
        }
        else
        {
            HP -= 20;
        }
    }

    /// <summary>
    /// Applies the status and extra damage tied to a bullet id. The two factors give a share of max
    /// HP added to the hit for ordinary monsters and for bosses; a zero factor leaves only the hit.
    /// </summary>
    private void SpecialBulletEffect(ushort bulletID, int atk)
    {
        float tCutFacter = 0;
        float tSpecialBossFacter = 0;
        iTween tween = null;

        // Ids in this range first clear the previous status effect and resume animation, movement
        // and emitters, so the new status replaces the old one rather than stacking.
        if (bulletID > 2000 && bulletID < 4000)
            CleanLastStateEffect();

        switch (bulletID)
        {
            case 2001://雪狼哮天炮; UseBullet_Frozen;;
                if (m_Animator != null) m_Animator.enabled = false;
                tween = DisplayObject.GetComponent<iTween>();
                // Pausing the running tween halts the monster mid-move; ChangeCState2Normal
                // resumes it when the freeze ends.
                if (tween != null) tween.isRunning = false;
                m_FrozenTime = ConstPreference.MONSTER_BUF_TIMES[1];
                m_CurBufObj = Global.EffectMgr.AddEffect2Target(ConstPreference.MONSTER_BUF_IDS[0], m_DisplayObject, m_FrozenTime);
                m_CharacterState = MonsterState.Frozen;
                m_lastFrozenTime = Time.time;
                break;
            case 2002://烈火战斧; UseBullet_Burning;
                m_BurnTime = ConstPreference.MONSTER_BUF_TIMES[2];
                m_CurBufObj = Global.EffectMgr.AddEffect2Target(ConstPreference.MONSTER_BUF_IDS[1], m_DisplayObject, m_BurnTime);
                float fireSizeFacter = m_Type == SpriteType.Boss ? 2F : 1F;
                // The fire effect's particles are twice as large on a boss.
                m_CurBufObj.GetComponent<ParticleSystem>().startSize *= fireSizeFacter;
                m_CharacterState = MonsterState.Burning;
                m_lastBurnTime = Time.time;
                break;
            case 2003://雷霆之缚
                if (m_Animator != null) m_Animator.enabled = false;
                m_ThunderTime = ConstPreference.MONSTER_BUF_TIMES[3];
                m_CharacterState = MonsterState.Thunder;
                m_lastThunderTime = Time.time;
                tCutFacter = 0.5f;
                tSpecialBossFacter = 0.1f;
                break;
            case 2004://魔方魔法;
                tCutFacter = 1F;
                tSpecialBossFacter = 0.05f;
                break;
            case 3001://凛飞镖; UseBullet_SingleBase;
                break;
            case 3002://逐金泡泡; UseBullet_Frozen;
                EmitterSwitch(false);
                tween = DisplayObject.GetComponent<iTween>();
                if (tween != null) tween.isRunning = false;
                m_FrozenTime = ConstPreference.MONSTER_BUF_TIMES[5];
                m_CurBufObj = Global.EffectMgr.AddEffect2Target(ConstPreference.MONSTER_BUF_IDS[5], m_DisplayObject, m_FrozenTime);
                m_CharacterState = MonsterState.Frozen;
                m_lastFrozenTime = Time.time;
                break;
            case 3003://五月雨; UseBullet_FanBase
                tCutFacter = 0.3f;
                tSpecialBossFacter = 0.01f;
                break;
            case 3004://魔芋彩弹; UseBullet_PoisonAndCombHurt;
            // Both ids share the poison handling, which ticks through the same path as burning.
            case 3010://酸橙炮; UseBullet_HurtAndBuf
                m_BurnTime = ConstPreference.MONSTER_BUF_TIMES[4];
                m_CurBufObj = Global.EffectMgr.AddEffect2Target(ConstPreference.MONSTER_BUF_IDS[3], m_DisplayObject, m_BurnTime);
                m_CharacterState = MonsterState.Poison;
                m_lastBurnTime = Time.time;
                break;
            case 3005://幻影刀; UseBullet_FrozenAndRandomHurt
                EmitterSwitch(false);
                tween = DisplayObject.GetComponent<iTween>();
                if (tween != null) tween.isRunning = false;
                m_FrozenTime = ConstPreference.MONSTER_BUF_TIMES[5];
                m_CurBufObj = Global.EffectMgr.AddEffect2Target(ConstPreference.MONSTER_BUF_IDS[4], m_DisplayObject, m_FrozenTime);
                m_CharacterState = MonsterState.Frozen;
                m_lastFrozenTime = Time.time;
                tCutFacter = 0.3f;
                tSpecialBossFacter = 0.07f;
                break;
            case 3006://时光沙; UseBullet_SpeedHurt
                tCutFacter = 0.02f;
                tSpecialBossFacter = 0.01f;
                break;
            case 3007://宝石飞弹; UseBullet_ThunderAndRepel;
                m_ThunderTime = ConstPreference.MONSTER_BUF_TIMES[3];
                m_CurBufObj = Global.EffectMgr.AddEffect2Target(ConstPreference.MONSTER_BUF_IDS[6], m_DisplayObject, m_ThunderTime);
                tCutFacter = 0.3f;
                // A zero boss factor means a boss takes only the hit damage from this bullet.
                tSpecialBossFacter = 0;
                m_CharacterState = MonsterState.Thunder;
                m_lastThunderTime = Time.time;
                break;
            case 3008://蝶恋花之影; UseBullet_DecomposeAndFossil
                tCutFacter = 1f;
                tSpecialBossFacter = 0.08f;
                break;
            case 3009://炮芯封印; UseBullet_DecomposeAndFossil
                break;
        }
        // Damage is applied after the state is set, so a kill still leaves the new state and
        // effect recorded.
        FitFactorCut(tCutFacter, tSpecialBossFacter, atk);
        FitEffectSize();
    }

    /// <summary>
    /// Damage is floor(factor × max HP + attack) when the chosen factor is positive, otherwise just
    /// the attack. With max HP 1000 and attack 50, a normal factor of 0.3 gives 350 and a boss
    /// factor of 0.01 gives 60.
    /// </summary>
    private void FitFactorCut(float normalFactor = 0, float bossFactor = 0, int normalAtk = 0)
    {
        float tFitFactor = m_Type == SpriteType.Boss ? bossFactor : normalFactor;
        int dmg = tFitFactor > 0 ? Mathf.FloorToInt(tFitFactor * m_MaxHP + normalAtk) : normalAtk;
        HP -= dmg;
    }

    /// <summary>
    /// Status effects are drawn 1.5 times larger on bosses.
    /// </summary>
    private void FitEffectSize()
    {
        float sizeFacter = m_Type == SpriteType.Boss ? 1.5F : 1F;
        if (m_CurBufObj != null) m_CurBufObj.transform.localScale = Vector3.one * sizeFacter;
    }

    /// <summary>
    /// Reverses what a status may have switched off, so the next status starts from a moving,
    /// animated, firing monster.
    /// </summary>
    private void CleanLastStateEffect()
    {
        Object.Destroy(m_CurBufObj);
        EmitterSwitch(true);
        if (m_Animator != null) m_Animator.enabled = true;
        iTween tween = DisplayObject.GetComponent<iTween>();
        if (tween != null) tween.isRunning = true;
    }

    /// <summary>
    /// Sets the area to the whole screen centred on the origin, with y up.
    /// </summary>
    public void BorderHitBack()
    {
        SetAreaSide(new Point(-ConstPreference.GAME_SCREEN_WIDTH / 2, ConstPreference.GAME_SCREEN_HEIGHT / 2), new Point(ConstPreference.GAME_SCREEN_WIDTH / 2, -ConstPreference.GAME_SCREEN_HEIGHT / 2));
    }

    public void ShakeSelf(float tShakeX, float tShakeTime)
    {
        // Skips a shake whose amplitude is effectively zero.
        if (tShakeX > -float.Epsilon && tShakeX < float.Epsilon)
            return;
        MoveShake(m_DisplayObject, tShakeX, tShakeTime);
    }

    /// <summary>
    /// Moves the target sideways by the radius and back, forever, because of the ping-pong loop
    /// type.
    /// </summary>
    public void MoveShake(GameObject target, float radius = 50F, float sTime = 0.5f)
    {
        iTween.MoveAdd(target, iTween.Hash("x", radius, "time", sTime, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutSine));
    }

    /// <summary>
    /// X Y 方向单个行动结束 
    /// </summary>
    public void OnItweenComplete()
    {
        // Acts only when no path move is under way: after the entry move, the monster turns on its
        // emitters, starts its stand timer and, unless it is a boss, begins following its path.
        if (!m_IsPathMoveComplete)
        {
            if (m_EmitterGroupObj != null) m_EmitterGroupObj.SetActive(true);
            m_lastStayTime = Time.time;
            m_CharacterState = MonsterState.Stand;
            IsAlwaysShow = false;
            if (m_Type != SpriteType.Boss)
                MoveByPath();
        }
    }

    /// <summary>
    /// Raises the flag before the tween starts so the completion handlers can tell a path move from
    /// the entry move.
    /// </summary>
    public void PathMoveTo(PathPoint pos)
    {
        m_IsPathMoveComplete = true;
        iTween.MoveTo(DisplayObject, iTween.Hash("x", pos.x, "y", pos.y, "speed", pos.moveSpeed,
            "easetype", iTween.EaseType.easeOutSine, "oncompletetarget", DisplayObject, "oncomplete", "OnItweenComplete"));
    }

    public void OnPathMoveComplete()
    {
        Debug.Log("OnPathMoveComplete:" + Movable);
        // After a path move, stops the monster, turns emitters on and waits m_CurWaitTime before
        // the next point. The coroutine is kept so MoveByPath can stop it.
        if (m_IsPathMoveComplete)
        {
            Movable = false;
            EmitterSwitch(true);
            Main.Instance.StartCoroutine(m_MoveNextPathRoutine = MoveNextPathPoint());
            m_IsPathMoveComplete = false;
        }
    }

    /// <summary>
    /// 设置运动路径
    /// </summary>
    /// <param name="mpIDs"></param>
    public void MovePathInit(ushort[] mpIDs)
    {
        // Builds the path from the non-zero ids in order; a missing path row stops building,
        // keeping only the points read so far.
        RMonsterMovePathData mpData = new RMonsterMovePathData();
        m_PathList = new List<PathPoint>();

        PathPoint path;
        path = new PathPoint();

        for (int i = 0; i < mpIDs.Length; i++)
        {
            if (mpIDs[i] <= 0) continue;
            mpData = Global.DataMgr.GetMovePathDataByID(mpIDs[i]);
            if (mpData == null) return;
            path.x = mpData._PosX;
            path.y = mpData._PosY;
            path.moveSpeed = mpData._MoveSpeed;
            path.waitTime = mpData._WaitTime;
            m_PathList.Add(path);
        }
    }

    /// <summary>
    /// Sends the monster to the current point and advances the index with wraparound: with three
    /// points the order is 0, 1, 2, 0, and so on. A frozen monster does not start a new move.
    /// </summary>
    private void MoveByPath()
    {
        if (m_CharacterState == MonsterState.Frozen) return;
        Movable = true;
        // Stops any pending wait so a move started from elsewhere does not get a second, late move
        // from the old coroutine.
        if (m_MoveNextPathRoutine != null) Main.Instance.StopCoroutine(m_MoveNextPathRoutine);
        if (m_PathList == null || m_PathList.Count == 0)
        {
            return;
        }
        PathMoveTo(m_PathList[m_CurPathIndex]);

        m_CurWaitTime = m_PathList[m_CurPathIndex].waitTime;
        if (m_CurPathIndex >= m_PathList.Count-1)
        {
            m_CurPathIndex = 0;
        }
        else
        {
            m_CurPathIndex++;
        }
    }

    private IEnumerator MoveNextPathPoint()
    {
        yield return new WaitForSeconds(m_CurWaitTime);
        MoveByPath();
    }

    public void SetAreaSide(Point lt,Point rd)
    {
        m_leftTop = lt;
        m_rightDown = rd;
    }

    /// <summary>
    /// Sets only the horizontal limits and uses the screen's full height for the vertical ones.
    /// </summary>
    public void SetAreaXBorder(float lx, float rx)
    {
        m_leftTop = new Point(lx, ConstPreference.Screen_LeftTop.y);
        m_rightDown = new Point(rx, ConstPreference.Screen_RightDown.y);
    }

    public void SetAreaYBorder(float ty, float dy)
    {
        m_leftTop = new Point(ConstPreference.Screen_LeftTop.x, ty);
        m_rightDown = new Point(ConstPreference.Screen_RightDown.x, dy);
    }

    /// <summary>
    /// The whole box must fit, so each edge is inset by half the monster's size: with the area from
    /// -320 to 320 and a width of 100, the centre must lie between -270 and 270. The flag is never
    /// cleared here.
    /// </summary>
    public void CheckIsInArea()
    {
        if (m_DisplayObject == null || m_leftTop == null || m_rightDown == null) return;
        Vector3 dPos = m_DisplayObject.transform.position;
        if (dPos.x >= m_leftTop.x + m_WH.x / 2 && dPos.x <= m_rightDown.x - m_WH.x / 2
            && dPos.y <= m_leftTop.y - m_WH.y / 2 && dPos.y >= m_rightDown.y + m_WH.y / 2)
        {
            m_IsInArea = true;
        }
    }

    /// <summary>
    /// Once inside, the centre is clamped to the area's edges on the axes that allow turning back,
    /// and the speed on that axis is reversed.
    /// </summary>
    public void MoveAreaLimit()
    {
        if (m_DisplayObject == null || m_leftTop == null || m_rightDown == null) return;
        Vector3 dPos = m_DisplayObject.transform.position;

        if (m_MoveBackX)
        {
            float tMinX = m_leftTop.x;
            float tMaxX = m_rightDown.x;

            if (dPos.x < tMinX)
            {
                UpdateLimitPos(tMinX, dPos.y, dPos.z);
            }
            if (dPos.x > tMaxX)
            {
                UpdateLimitPos(tMaxX, dPos.y, dPos.z);
            }
        }

        if (m_MoveBackY)
        {
            float tMaxY = m_leftTop.y;
            float tMinY = m_rightDown.y;

            if (dPos.y < tMinY)
            {
                UpdateLimitPos(dPos.x, tMinY, dPos.z, true);
            }
            if (dPos.y > tMaxY)
            {
                UpdateLimitPos(dPos.x, tMaxY, dPos.z, true);
            }
        }
    }

    /// <summary>
    /// Reverses only the axis that was clamped, so a monster clamped on both axes in one frame
    /// reverses both.
    /// </summary>
    private void UpdateLimitPos(float x, float y, float z = 0, bool isVerticalChange = false)
    {
        m_DisplayObject.transform.position = new Vector3(x, y, z);
        if (isVerticalChange)
        {
            m_MoveSpeed.y = -m_MoveSpeed.y;
        }
        else
        {
            m_MoveSpeed.x = -m_MoveSpeed.x;
        }
    }

    /// <summary>
    /// Runs every frame and advances the current status, ending it after its duration by returning
    /// to normal.
    /// </summary>
    public void UpdateCharacterState()
    {
        if (m_EmitterDestoryTime > 0 && !m_IsEmitterDestory)
        {
            if (m_Animator != null && m_Animator.GetBool("isChangeAnim"))
            {
                m_TimeNow = Time.time;
                // The emitter timer is in hundredths of a second and counts from the start of the
                // last stand, only while the animator's change flag is set.
                if (m_TimeNow - m_lastStayTime > m_EmitterDestoryTime * 0.01f)
                {
                    m_IsEmitterDestory = true;
                }
            }
        }
        switch (m_CharacterState)
        {
            case MonsterState.Normal: break;
            case MonsterState.Stand:
                m_IsMovable = false;
                m_TimeNow = Time.time;
                if (m_TimeNow - m_lastStayTime > m_stayTime)
                {
                    ChangeCState2Normal();
                }
                break;
            case MonsterState.Frozen:
            case MonsterState.Stun:
                m_IsMovable = false;
                EmitterSwitch(false);
                m_TimeNow = Time.time;
                if (m_TimeNow - m_lastFrozenTime > m_FrozenTime)
                {
                    ChangeCState2Normal();
                }
                break;
            case MonsterState.Burning:
            case MonsterState.Poison:
                m_IsMovable=true;
                float bossUpdateFacter = 0.07f;
                float normalUpdateFacter = 0.25f;
                float updateFacter = m_Type == SpriteType.Boss ? bossUpdateFacter : normalUpdateFacter;
                // Damage over time builds up in m_DotDamage and only whole points are taken. With
                // 200 max HP, a factor of 0.25 and a 0.016 second frame, 0.8 accrues, so HP drops
                // by 1 every other frame or so. This is 25% of max HP per second for ordinary
                // monsters and 7% for bosses.
                m_DotDamage += m_MaxHP * updateFacter * Time.deltaTime;
                HP -= Mathf.FloorToInt(m_DotDamage);
                m_DotDamage -= Mathf.FloorToInt(m_DotDamage);
                m_TimeNow = Time.time;
                if (m_TimeNow - m_lastBurnTime > m_BurnTime)
                {
                    ChangeCState2Normal();
                }
                break;
            case MonsterState.Thunder:
                m_IsMovable = false;
                EmitterSwitch(false);
                float tbossFacter = 0.1F;
                float tFacter = m_Type == SpriteType.Boss ? tbossFacter : 1;
                // Thunder drains 100% of max HP per second on ordinary monsters, which kills them
                // within a second if it lasts that long, and 10% per second on bosses.
                m_DotDamage += m_MaxHP * tFacter * Time.deltaTime;
                HP -= Mathf.FloorToInt(m_DotDamage);
                m_DotDamage -= Mathf.FloorToInt(m_DotDamage);
                m_TimeNow = Time.time;
                if (m_TimeNow - m_lastThunderTime > m_ThunderTime)
                {
                    ChangeCState2Normal();
                }
                break;
        }
    }

    /// <summary>
    /// Sets horizontal speed from vertical speed so the monster heads straight at the player. dy is
    /// made negative or zero, e.g. a horizontal gap of 100, a dy of -300 and a vertical speed of -6
    /// give a horizontal speed of 2.
    /// </summary>
    private void Move2MainPlayer()
    {
        //先取斜率然后计算速度
        Vector3 curMainPlayerPos = Global.MainPlayerMgr.CurMainPlayerObj.transform.localPosition;
        float dy = curMainPlayerPos.y - m_DisplayObject.transform.localPosition.y;
        dy = dy > 0 ? -dy : dy;
        m_MoveSpeed.x = (curMainPlayerPos.x - m_DisplayObject.transform.localPosition.x) * m_MoveSpeed.y/ dy;
    }

    /// <summary>
    /// Undoes all status effects: resumes the tween and animator, turns emitters on and allows
    /// movement. A targeting monster also aims at the player again.
    /// </summary>
    private void ChangeCState2Normal()
    {
        if (m_IsMove2Target) Move2MainPlayer();
        iTween tween = DisplayObject.GetComponent<iTween>();
        if (tween != null) tween.isRunning = true;
        if (m_Animator != null) m_Animator.enabled = true;
        EmitterSwitch(true);
        m_IsMovable = true;
        m_CharacterState = MonsterState.Normal;
    }

    /// <summary>
    /// The status is updated before the area check, so a frozen or standing monster is still
    /// clamped against the area.
    /// </summary>
    override public void Update()
    {
        base.Update();
        UpdateCharacterState();
        if (m_MoveBackX || m_MoveBackY)
        {
            if (!m_IsInArea)
            {
                CheckIsInArea();
            }
            else
            {
                MoveAreaLimit();
            }
        }
    }
}
