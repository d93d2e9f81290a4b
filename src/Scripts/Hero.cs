/*
 * Player hero character: the constructor loads hero data, builds HP, attack and attack-speed
 * bonuses from level-up and equipment data, instantiates the hero prefab and attaches its bullet
 * emitter. Collisions reduce HP through the HP setter, which plays hit effects, clears bullets,
 * clamps to max HP and calls the death callback at zero. UseNormalSkill and UseSuperSkill record a
 * start time and run a coroutine that switches skill state and adds hero-specific emitters and
 * effects. updateSkillState, UpdateSkillCD and UpdateEmitterCrazyState only compare Time.time with
 * those stored start times, so an outside loop must call them repeatedly to end skills, refill
 * cooldowns and leave the powered-up emitter state.
 */
using UnityEngine;
using System.Collections;
using System;
using GameServer.Pack;

public class Hero:Character
{
    protected RHeroData m_CurData;
    protected float m_CurSkillCDPercent = 1f;
    protected bool m_IsSkillCDing = false;
    protected float m_LastSkillTime = 4f;
    protected CharacterSkillState m_CurSkillState;
    protected float m_CurSuperSkillCDPercent = 1f;
    protected bool m_IsSuperSkillCDing = false;
    protected float m_LastSuperSkillTime = 0f;

    protected bool m_IsBecomeCrazy = false;
    protected float m_CrazyTime = 5f;
    protected float m_StartCrzyTime = 0f;
    protected float m_TimeNow = 0f;

    private int m_PowerLevel = 0;
    private BulletInfo m_bInfo;
    private float m_MagicAddition;

    /// <summary>
    /// An id of 0 returns at once and leaves the hero without data or a display object. The name
    /// becomes the prefab name, for example id 3 gives "P0003".
    /// </summary>
    public Hero(ushort id, int powerLv = 0)
    {
        if (id <= 0)
        {
            return;
        }
        m_ID = id;
        m_PowerLevel = powerLv;

        m_BelongLayer = LayerType.CHARACTER_LAYER;
        m_CurData = Global.DataMgr.GetHeroDataByID(id);
        m_Type = SpriteType.Hero;
        m_Name = String.Format("P{0:D4}", id);
        InitHeroObject();
    }

    public bool IsSkillCDing
    {
        set
        {
            m_IsSkillCDing = value;
        }
        get
        {
            return m_IsSkillCDing;
        }
    }
    public float CurSkillCDPercent
    {
        get
        {
            return m_CurSkillCDPercent;
        }
    }

    public bool IsSuperSkillCDing
    {
        set
        {
            m_IsSuperSkillCDing = value;
        }
        get
        {
            return m_IsSuperSkillCDing;
        }
    }
    public float CurSuperSkillCDPercent
    {
        get
        {
            return m_CurSuperSkillCDPercent;
        }
    }

    public CharacterSkillState CurSkillState
    {
        get
        {
            return m_CurSkillState;
        }
        set
        {
            m_CurSkillState = value;
        }
    }
    

    public int PowerLevel
    {
        set
        {

            // Levels above the maximum wrap back to 0 instead of being clamped.
            if (value > ConstPreference.MAX_HERO_POWERLV)
            {
                m_PowerLevel = 0;
            }
            else
            {
                m_PowerLevel = value;
            }
            // Rebuilds the emitter for the new level and clears the powered-up (crazy) flag.
            ChangeBulletEmitter(m_PowerLevel);
        }
        get
        {
            return m_PowerLevel;
        }
    }

    public float AtkAddition 
    {
        get
        {
            return m_AtkAddition;
        }
    }
    public float MagicAddition 
    {
        get
        {
            return m_MagicAddition;
        }
    }
    /// <summary>
    /// Only a drop in HP triggers the hit feedback; healing just updates the value and the HP bar.
    /// </summary>
    public override int HP
    {
        get
        {
            return m_HP;
        }
        set
        {
            // Changes after death are ignored, so DeadCallback runs at most once per life.
            if (IsLive == false)
                return;
            if (m_HP > value)
            {
                Global.GUIMgr.AddEffect2FightForm(9003);
                Global.LayerMgr.KillAllBullet();
                Global.AudioMgr.PlayEOM((ushort)(100+ID));
                Global.CameraEffectMgr.StartShakeEffect(1f,40f, 0.5f);
                Global.EffectMgr.AddEffect(3198, Global.MainPlayerMgr.MainPlayer.ScreenPos);

                Global.DataMgr.UserData.HeroHurtTimes ++;


            }
            // Values above max are clamped: with max 100, setting 150 stores 100. Setting -10
            // stores 0 below and calls DeadCallback.
            m_HP = value > m_MaxHP ? m_MaxHP : value;
            Global.GUIMgr.UpdateFightFormHeroHP(HPpercent);            
            if (m_HP <= 0)
            {
                m_HP = 0;
                DeadCallback();
            }

        }
    }

    private void InitHeroObject()
    {

        // Stats are read at the power level given to the constructor; changing PowerLevel later
        // swaps only the emitter.
        RLvUpData lvData = Global.DataMgr.GetHeroLvUpData(m_ID, m_PowerLevel);

        Equipment equip = Global.DataMgr.UserData.GetAllEquipAdditionalData(m_ID);
        m_MaxHP = lvData._AdditionHP + equip._CurHpAddition;
        m_HP = m_MaxHP;

        m_MagicAddition = lvData._AdditionMagic;



        // Percent values become fractions: 20 from the level plus 30 from equipment gives an
        // attack addition of 0.5.
        m_AtkAddition = (lvData._AdditionAtk + equip._CurAtkAddition) * 0.01f;
        // Speed is a multiplier around 1: 10 plus 5 gives 1.15.
        m_AtkSpeedAddition = 1 + (lvData._AdditionSpeed + equip._CurSpeedAddition) * 0.01f;

        m_DisplayObject = Instantiate(Resources.Load(PER_DIR + "Role/" + m_Name, typeof(GameObject)))
                                as GameObject;
        // The emitter needs the bonuses computed above, so this must follow them.
        AddBulletEmitter(m_ID, m_AtkAddition, m_AtkSpeedAddition, m_PowerLevel, SpriteType.PlayerBullet);

        base.InitObj();
    }

    public override void DestoryObject()
    {
        m_CurData = null;
        m_bInfo = null;
        base.DestoryObject();
    }

    /// <summary>
    /// Passing isCrazyState true stamps the start time that UpdateEmitterCrazyState later checks.
    /// </summary>
    public void ChangeBulletEmitter(int tPower,bool isCrazyState = false)
    {
        m_IsBecomeCrazy = isCrazyState;
        if (isCrazyState)
        {
            m_StartCrzyTime = Time.time;
        }
        base.ChangeBulletEmitter(m_ID,tPower);
    }

    protected override void TriggerEnter(Collider2D c)
    {
        if (c != null )
        {
            if (c.gameObject.tag == ConstString.TAG_TYPE_Monster)
            {
                // Damage is a per-hero share of max HP, floored: hero 8 with max HP 100 loses 20.
                float cutHp = GetCutHpPercent();
                this.HP -= Mathf.FloorToInt(m_MaxHP * cutHp);
            }
            else if (c.gameObject.tag == ConstString.TAG_TYPE_Missile)
            {
                // A missile takes 80 percent, for example 80 of 100.
                this.HP -= Mathf.FloorToInt(m_MaxHP * 0.8f);
            }
            else if (c.gameObject.tag == ConstString.TAG_TYPE_Boss)
            {
                // A boss contact always removes all of max HP.
                this.HP -= m_MaxHP;
            }
            else if (c.gameObject.tag == ConstString.TAG_TYPE_MonsterBullet)
            {
                m_bInfo = c.gameObject.GetComponent<BulletInfo>();
                if (m_bInfo != null && m_bInfo.Data != null)
                {
                    // Bullet attack is scaled by 0.01 and truncated, so an attack of 2500 deals
                    // 25; a bullet without data deals a flat 20.
                    this.HP -= (int)(m_bInfo.Data._Atk * 0.01f);
                }
                else
                {
                    this.HP -= 20;
                }
            }
        }
    }

    protected override void DeadCallback()
    {
        base.DeadCallback();
        Global.MainPlayerMgr.Deadcallback();
	}

    /// <summary>
    /// Heroes 1 to 3 lose all HP to a monster contact, and any ID not listed also falls back to 1.
    /// </summary>
    float GetCutHpPercent()
    {
        float heroMissLooseHp = 1.0f;
        switch (m_ID)
        { 
            case 1: heroMissLooseHp = 1f; break;
            case 2: heroMissLooseHp = 1f; break;
            case 3: heroMissLooseHp = 1f; break;
            case 4: heroMissLooseHp = 0.5f; break;
            case 5: heroMissLooseHp = 0.5f; break;
            case 6: heroMissLooseHp = 0.4f; break;
            case 7: heroMissLooseHp = 0.5f; break;
            case 8: heroMissLooseHp = 0.2f; break;
            case 9: heroMissLooseHp = 0.1f; break;

        }

        return heroMissLooseHp;
    }


    /// <summary>
    /// The recorded time drives both the 2 second skill duration in updateSkillState and the
    /// cooldown fill.
    /// </summary>
    public void UseNormalSkill()
    {
        m_LastSkillTime = Time.time;
        // Runs on Main.Instance; the coroutine finishes its work before its only yield, on the
        // first step.
        Main.Instance.StartCoroutine(UseSelfSkill());
    }

    public void UseSuperSkill()
    {
        m_LastSuperSkillTime = Time.time;
        Main.Instance.StartCoroutine(UseSelfSuperSkill());
    }

    /// <summary>
    /// Heroes 1 to 5 get extra emitters or effects; other IDs only change state, play sounds, count
    /// the achievement and start cooldown.
    /// </summary>
    IEnumerator UseSelfSkill()
    {
        m_CurSkillState = CharacterSkillState.Advanced;
        Global.AchieveMgr.AddAchievement(AchievementType.SkillUsedTimes, 1);
        Global.AudioMgr.PlayEOM(4);
        m_IsSkillCDing = true;
         switch (m_ID)
        {
            case 1:
                AddSpecialBulletEmitter(2011,SpriteType.PlayerBullet);
                break;
            case 2:
                AddLineBulletEmitter(2021, true);
                Global.EffectMgr.AddShieldEffect2Hero(2);
                break;          
            case 3:
                Global.EffectMgr.AddEffect(3126);
                AddSpecialBulletEmitter(2031,SpriteType.PlayerBullet);
                break;
            case 4:
                AddSpecialBulletEmitter(2041, SpriteType.PlayerBullet);
                break;
            case 5:
                AddSpecialBulletEmitter(2051, SpriteType.PlayerBullet);
                break;

        }
        Global.AudioMgr.PlayEOM((ushort)(200 + m_ID));
        yield return null;
    }    

    /// <summary>
    /// Sets the Hardcore state, which updateSkillState ends 4 seconds after m_LastSuperSkillTime.
    /// </summary>
    IEnumerator UseSelfSuperSkill()
    {
        m_CurSkillState = CharacterSkillState.Hardcore;
        Global.AchieveMgr.AddAchievement(AchievementType.SkillUsedTimes, 1);
        m_IsSuperSkillCDing = true;     

        switch (m_ID)
        {
            case 1:
                AddLineBulletEmitter(2012, true);
                Global.EffectMgr.AddShieldEffect2Hero(4);
                Global.CameraEffectMgr.StartShakeEffect(20f,0f, 5f);
                break;
            case 2:
                Global.EffectMgr.AddEffect(102);
                AddSpecialBulletEmitter(2022, SpriteType.PlayerBullet);
                break;
            case 3:
                Global.EffectMgr.AddEffect(103);
                AddSpecialBulletEmitter(2032,SpriteType.PlayerBullet);
                Global.CameraEffectMgr.StartShakeEffect(20f, 20f, 0.5f);
                break;
            case 4:
                Global.EffectMgr.AddEffect(104,Global.MainPlayerMgr.MainPlayer.ScreenPos);
                Global.CameraEffectMgr.StartShakeEffect(20f, 0f, 0.5f);
                break;
            case 5:
                Global.EffectMgr.AddEffect(105,new Point(0,-480));
                AddSpecialBulletEmitter(2052, SpriteType.PlayerBullet);
                Global.CameraEffectMgr.StartShakeEffect(0f, 20f, 0.5f);
                break;
        }
        Global.AudioMgr.PlayEOM((ushort)(200 + m_ID));
        yield return null;
    }


    private void OneShakeEffect()
    {
        Global.CameraEffectMgr.StartShakeEffect(20f, 0f, 0.5f);
    }
    #region  技能状态

    public void updateSkillState()
    {
        switch (m_CurSkillState)
        {
            case CharacterSkillState.Normal:
                break;
            case CharacterSkillState.Advanced:
                m_TimeNow = Time.time;
                // When 2 seconds have passed, the line emitters are closed and the global state
                // goes back to Gaming.
                if (m_TimeNow - m_LastSkillTime > 2.0f)
                {
                    CLoseLineBulletEmitter();
                    Global.CurState = GameState.Gaming;
                    m_CurSkillState = CharacterSkillState.Normal;
                }
                break;
            case CharacterSkillState.Hardcore:
                m_TimeNow = Time.time;
                if (m_TimeNow - m_LastSuperSkillTime > 4.0f)
                {
                    CLoseLineBulletEmitter();
                    //全局游戏逻辑状态改回   
                    Global.CurState = GameState.Gaming;
                    m_CurSkillState = CharacterSkillState.Normal;

                }
                break;
            case CharacterSkillState.TimeFrozen:
                //设置游戏的时间流速比例减慢
                Time.timeScale = 0.2f;
                m_TimeNow = Time.time;
                // The 0.2 time scale is set again on every call. Because Time.time is scaled, the
                // 5 second limit is about 25 seconds of real time; the normal skill start time is
                // used as the reference.
                if (m_TimeNow - m_LastSkillTime > 5.0f)
                {
                    Time.timeScale = 1f;
                    m_CurSkillState = CharacterSkillState.Normal;
                }
                break;
        }
    }

    //更新技能CD百分比
    public void UpdateSkillCD()
    {
       UpdateNormalSkillCD();
       UpdateSuperSkillCD();
    }

    public void UpdateNormalSkillCD()
    {
        if (m_IsSkillCDing)
        {
            m_TimeNow = Time.time;
            float tdValue = m_TimeNow - m_LastSkillTime;
            //根据英雄ID得到技能时间
            m_CurSkillCDPercent = tdValue / m_CurData.SkillCD;
            // The percent fills linearly: with a 10 second cooldown, 4 seconds gives 0.4, and past
            // 10 it is pinned to 1 and cooling stops.
            if (tdValue > m_CurData.SkillCD)
            {
                m_CurSkillCDPercent = 1f;
                m_IsSkillCDing = false;
            }          
        }
    }

    public void UpdateSuperSkillCD()
    {
        if (m_IsSuperSkillCDing)
        {
            m_TimeNow = Time.time;
            float tdValue = m_TimeNow - m_LastSuperSkillTime;
            //根据英雄ID得到技能时间
            m_CurSuperSkillCDPercent = tdValue / m_CurData.SuperSkillCD;
            // Same fill as the normal skill, using the super skill cooldown and start time.
            if (tdValue > m_CurData.SuperSkillCD)
            {
                m_CurSuperSkillCDPercent = 1f;
                m_IsSuperSkillCDing = false;
            }
        }
    }

    public void UpdateEmitterCrazyState()
    {
        if (m_IsBecomeCrazy)
        {
            float now = Time.time;
            // After m_CrazyTime seconds (5 by default) the emitter is rebuilt for the current
            // power level without the crazy flag, which ends this check.
            if (now - m_StartCrzyTime > m_CrazyTime)
            {
                ChangeBulletEmitter(m_PowerLevel);
            }
        }
    }
    #endregion
}
