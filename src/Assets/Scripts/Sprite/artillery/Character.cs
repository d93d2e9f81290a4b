/*
 * Builds a character from a Resources prefab, tracks its HP with clamping and a death hook, and
 * attaches bullet emitters as children of its display object. Emitter groups come from emitter
 * group data, and each Emitter is configured while disabled and then enabled. The normal group is
 * kept so EmitterSwitch and ChangeBulletEmitter can toggle or replace it, and the special group is
 * kept separately. Line and big-skill bullets sit under lgroup_ children that are found by name
 * and reused. Each Update sets the main character's Z depth and fades its hit tint.
 */
using UnityEngine;
using System.Collections;

public class Character : SpriteObject
{
    protected static string PER_DIR = "Prefabs/";
    /// <summary>
    /// HP and its cap both start at 100; the HP setter keeps m_HP between 0 and m_MaxHP.
    /// </summary>
    protected int m_HP = 100;
    protected int m_MaxHP = 100;

    protected GameObject m_EmitterGroupObj;
    protected GameObject m_SpeEmitterGroupObj;
    protected Emitter[] m_EmitterList;
    /// <summary>
    /// Holds the _DestoryTime of the last row read by AddBulletEmitter.
    /// </summary>
    protected int m_EmitterDestoryTime = 0;
    protected bool m_IsOpenShoot = false;

    /// <summary>
    /// Multipliers copied into every emitter that AddBulletEmitter and AddSpecialBulletEmitter
    /// create.
    /// </summary>
    protected float m_AtkAddition = 1;
    protected float m_AtkSpeedAddition = 1;
    protected float m_specialAddition = 1;

    protected bool m_IsCanShoot = true;
    protected float m_LastTime;
    protected Color m_CurColor;
    /// <summary>
    /// Cached Z depth, where 0 means not computed yet; see LocalPosZ.
    /// </summary>
    private float m_LocalPosZ = 0;

    /// <summary>
    /// BEID of the latest line emitter, which CLoseLineBulletEmitter uses to find its group; 0
    /// means none.
    /// </summary>
    private ushort m_LineBEID = 0;

    public Character()
    {

    }

    public Character(ushort id, string tPath = "Role/")
    {
        m_ID = id;
        m_BelongLayer = LayerType.CHARACTER_LAYER;
        // ID 0 is the main player and loads Prefabs/Role/MainPlayer by default; the loaded prefab
        // is instantiated and tagged with the sprite type name.
        if (id == 0)
        {
            m_Type = SpriteType.Character;
            m_Name = "MainPlayer";
        }
        m_DisplayObject = Resources.Load(PER_DIR + tPath + m_Name, typeof(GameObject)) as GameObject;
        m_DisplayObject = GameObject.Instantiate(m_DisplayObject) as GameObject;

        m_DisplayObject.tag = m_Type.ToString();
        InitCharacter();
    }

    public virtual int HP
    {
        get { return m_HP; }
        set
        {
            // Writes after death are ignored. Values above the cap are clamped, so with a max of
            // 100, setting 130 stores 100. Any value at or below 0 stores 0 and calls
            // DeadCallback, whose base version clears IsLive so the call happens once.
            if (!IsLive) return;

            m_HP = value > m_MaxHP ? m_MaxHP : value;
            if (m_HP <= 0)
            {
                m_HP = 0;
                DeadCallback();
            }
        }
    }

    public bool IsCanShoot
    {
        get { return m_IsCanShoot; }
        set
        {
            m_IsCanShoot = value;
        }
    }
    public float HPpercent
    {
        // Fraction of max HP, e.g. 30 of 100 gives 0.3; the float factor avoids integer division.
        get { return (1.0f * m_HP) / m_MaxHP; }
    }

    protected virtual Color CurColor
    {
        get { return m_CurColor; }
        set { m_CurColor = value; }
    }

    private float LocalPosZ
    {
        get
        {
            // Computed on first use as layer width times screen y over 960: width 640 at y 480
            // gives 320. It returns 0 without caching when the layer is NULL_LAYER or there is no
            // screen position, and a computed 0 is recomputed on the next read.
            if (m_LocalPosZ == 0)
            {
                Layer refLayer = null;
                if (m_BelongLayer == LayerType.NULL_LAYER || m_ScreenPos == null)
                {
                    return 0;
                }
                if (refLayer == null)
                {
                    refLayer = Global.LayerMgr.GetLayer(m_BelongLayer);
                }
                return m_LocalPosZ = refLayer.Width * m_ScreenPos.y / 960f;
            }

            return m_LocalPosZ;
        }
    }

    private void InitCharacter()
    {
        // Base init runs first; then the shoot flag is set from whether the character is on
        // screen, before any emitter group exists.
        base.InitObj();

        CheckOpenShootByScreen();
        MainPlayerController playerController = m_DisplayObject.GetComponent<MainPlayerController>();
        if (playerController != null)
        {
            // Completion of the controller's move tween is routed to OnItweenComplete.
            playerController.MoveComplete += new MainPlayerController.ItweenHandler(OnItweenComplete);
        }
    }

    public override void DestoryThisOnly()
    {
        // Only the references are dropped here; this method does not destroy the group objects.
        m_EmitterGroupObj = null;
        m_SpeEmitterGroupObj = null;
        base.DestoryThisOnly();
    }

    protected virtual void DeadCallback()
    {
        IsLive = false;
    }

    public int MaxHP
    {
        get { return m_MaxHP; }
    }

    protected virtual GameObject AddBulletEmitter(ushort ID, float atkAddition = 1, float speedAddition = 1, int power = 0, SpriteType sourceType = SpriteType.PlayerBullet, int startMoveDirection = 0)
    {
        Emitter emitter = null;
        ushort groupID = 0;
        int tPower = 0;
        // Heroes choose a group by level: power plus the user's PowerLvlAddition, capped at
        // MAX_HERO_POWERLV, then (ID + 9) * 10 + level. ID 1 at level 3 gives group 103. Other
        // types use ID directly.
        if (m_Type == SpriteType.Hero)
        {
            tPower = power + Global.DataMgr.UserData.PowerLvlAddition;
            if (tPower > ConstPreference.MAX_HERO_POWERLV)
                tPower = ConstPreference.MAX_HERO_POWERLV;
            groupID = (ushort)((ID + 9) * 10 + tPower);
        }
        else
            groupID = ID;
        GameObject groupObject = new GameObject("group_" + groupID.ToString());

        // ID 0 yields an empty group object that is still attached and stored.
        if (ID != 0)
        {
            ArrayList groupData = Global.DataMgr.GetEmitterGroup(groupID);
            foreach (RBulletEmitterData each in groupData)
            {
                GameObject emitObject = new GameObject("Emitter" + each._ID.ToString());
                emitter = emitObject.AddComponent<Emitter>();
                // Kept disabled while its fields are filled, then enabled once configured.
                emitter.enabled = false;
                emitter.m_EmitterID = each._ID;
                emitter.m_RotateAngle = each._RotateAngle;
                // Emitters at (0, 0) keep the default local position.
                if (each._PosX != 0 || each._PosY != 0)
                {
                    emitter.transform.localPosition = new Vector3(each._PosX, each._PosY, 0);
                }
                emitter.m_InGroupDelayTime = each._InGroupDelayTime;
                emitter.m_InGroupIntervalTime = each._InGroupIntervalTime;
                emitter.m_InnerCount = each._InnerCount;
                emitter.m_OutGroupIntervalTime = each._OutGroupIntervalTime;
                emitter.m_RotateSelfSpeed = each._RotateSelfSpeed;
                emitter.m_ShakeRadius = each._ShakeRadius;
                emitter.m_ShakeTime = each._ShakeTime;
                emitter.m_BulletID = each._BulletID;
                emitter.m_BulletSourceType = sourceType;
                emitter.m_DestoryTime = each._DestoryTime;

                emitter.m_BulletMoveDirection = startMoveDirection;

                m_EmitterDestoryTime = each._DestoryTime;

                if (each._IsOpenChangeAcc)
                {
                    emitter.m_IsOpenChangeAcc = each._IsOpenChangeAcc;
                    emitter.m_ChangeAccIntervalTime = each._ChangeAccIntervalTime;
                    emitter.m_TargetAccSpeed = new Point(each._TargetAccX, each._TargetAccY);
                }
                // Each emitter takes the character's current attack and speed multipliers.
                emitter.m_AtkAddition = m_AtkAddition;
                emitter.m_SpeedAddition = m_AtkSpeedAddition;
                emitObject.transform.parent = groupObject.transform;
                emitter.enabled = true;
            }
        }

        // The group is attached at the character's origin and replaces the stored reference; the
        // previous group is not destroyed here.
        groupObject.transform.parent = m_DisplayObject.transform;
        groupObject.transform.localPosition = Vector3.zero;
        m_EmitterGroupObj = groupObject;
        return groupObject;
    }


    protected virtual void BulletEmitterClean()
    {
        // Destroy takes effect at the end of the frame, and the stored reference stays in place.
        if (m_EmitterGroupObj != null)
            GameObject.Destroy(m_EmitterGroupObj);
    }

    public virtual void SpecialBulletEmitterClean()
    {
        if (m_SpeEmitterGroupObj != null)
            GameObject.Destroy(m_SpeEmitterGroupObj);
    }



    public GameObject AddSpecialBulletEmitter(ushort BEID, SpriteType sourceType = SpriteType.PlayerBullet)
    {
        Emitter emitter = null;
        string curName = string.Format("sgroup_{0}", BEID);
        GameObject groupObject = new GameObject(curName);

        if (BEID != 0)
        {
            ArrayList groupData = Global.DataMgr.GetEmitterGroup(BEID);
            foreach (RBulletEmitterData each in groupData)
            {
                GameObject emitObject = new GameObject("Emitter" + each._ID.ToString());
                emitter = emitObject.AddComponent<Emitter>();
                emitter.enabled = false;
                // Lifetime comes from the row as interval minus delay plus inner count, e.g.
                // interval 2, delay 1 and count 4 give 5.
                emitter.m_DestoryTime = each._InGroupIntervalTime - each._InGroupDelayTime + each._InnerCount;
                emitter.m_RotateAngle = each._RotateAngle;
                if (each._PosX != 0 || each._PosY != 0)
                {
                    emitter.transform.localPosition = new Vector3(each._PosX, each._PosY, 0);
                }
                emitter.m_InGroupDelayTime = each._InGroupDelayTime;
                emitter.m_InGroupIntervalTime = each._InGroupIntervalTime;
                // Special emitters always fire 3 per group, whatever the row says.
                emitter.m_InnerCount = 3;
                emitter.m_OutGroupIntervalTime = each._OutGroupIntervalTime;
                emitter.m_RotateSelfSpeed = each._RotateSelfSpeed;
                emitter.m_ShakeRadius = each._ShakeRadius;
                emitter.m_ShakeTime = each._ShakeTime;
                emitter.m_BulletID = each._BulletID;
                emitter.m_BulletSourceType = sourceType;
                if (each._IsOpenChangeAcc)
                {
                    emitter.m_IsOpenChangeAcc = each._IsOpenChangeAcc;
                    emitter.m_ChangeAccIntervalTime = each._ChangeAccIntervalTime;
                    emitter.m_TargetAccSpeed = new Point(each._TargetAccX, each._TargetAccY);
                }

                emitter.m_AtkAddition = m_AtkAddition;
                emitter.m_SpeedAddition = m_AtkSpeedAddition;
                emitObject.transform.parent = groupObject.transform;
                emitter.enabled = true;
            }
        }

        groupObject.transform.parent = m_DisplayObject.transform;
        groupObject.transform.localPosition = Vector3.zero;
        m_SpeEmitterGroupObj = groupObject;
        return groupObject;
    }

    public void AddLineBulletEmitter(ushort BEID, bool isShow = true, float addtionAtk = 100f)
    {
        m_LineBEID = BEID;
        string curName = string.Format("lgroup_{0}", BEID);
        GameObject groupObject = null;
        // An existing lgroup_ child for this BEID is reused and only shown or hidden, so no second
        // LineBullet is created.
        if (m_DisplayObject.transform.FindChild(curName) != null)
        {
            groupObject = m_DisplayObject.transform.FindChild(curName).gameObject;
            groupObject.SetActive(isShow);
        }
        else
        {
            groupObject = new GameObject(curName);
            if (BEID != 0)
            {
                // The LineBullet is registered in the character bullet layer and then parented
                // under the group, so it moves with the character.
                LineBullet tLineBullet = new LineBullet(BEID, SpriteType.PlayerLineBullet);
                tLineBullet.UpdateAddition(addtionAtk);
                Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).Add<LineBullet>(ref tLineBullet);
                tLineBullet.DisplayObject.transform.parent = groupObject.transform;
                tLineBullet.DisplayObject.transform.localPosition = Vector3.zero;
            }

            groupObject.transform.parent = m_DisplayObject.transform;
            groupObject.transform.localPosition = Vector3.zero;

            // A new group can also start hidden when isShow is false.
            groupObject.SetActive(isShow);
        }
    }

    public void CLoseLineBulletEmitter()
    {
        // There is nothing to close before a line emitter has been added.
        if (m_LineBEID == 0)
            return;
        string curName = string.Format("lgroup_{0}", m_LineBEID);
        GameObject groupObject = null;
        if (m_DisplayObject.transform.FindChild(curName) != null)
        {
            groupObject = m_DisplayObject.transform.FindChild(curName).gameObject;
            // Stops the camera shake and hides the group; the LineBullet stays for reuse by
            // AddLineBulletEmitter.
            Global.CameraEffectMgr.StopShakeEffect();
            groupObject.SetActive(false);
        }
    }

    public void AddBigSkillBullet(ushort BEID)
    {
        // Shares the lgroup_ name with line emitters, so an existing line group with the same BEID
        // is found and no big-skill prefab is added.
        string curName = string.Format("lgroup_{0}", BEID);
        GameObject groupObject = null;
        if (m_DisplayObject.transform.FindChild(curName) != null)
        {
            groupObject = m_DisplayObject.transform.FindChild(curName).gameObject;
        }
        else
        {
            groupObject = new GameObject(curName);

            if (BEID != 0)
            {
                string pName = "Prefabs/Bullet/bigSpecialBullet";
                GameObject effectObj1 = Resources.Load(pName, typeof(GameObject)) as GameObject;
                effectObj1 = GameObject.Instantiate(effectObj1) as GameObject;

                effectObj1.transform.parent = groupObject.transform;
                effectObj1.transform.localPosition = Vector3.zero;
            }

            groupObject.transform.parent = m_DisplayObject.transform;
            groupObject.transform.localPosition = Vector3.zero;
        }
    }

    protected virtual void ChangeBulletEmitter(ushort ID, int tPower)
    {
        // Detached first because Destroy only takes effect at the end of the frame; until then the
        // old group would still be a child of the display object.
        m_EmitterGroupObj.transform.parent = null;
        GameObject.Destroy(m_EmitterGroupObj);
        // The new group is built with the default PlayerBullet source type and start direction 0.
        AddBulletEmitter(ID, m_AtkAddition, m_AtkSpeedAddition, tPower);
    }

    public virtual void EmitterSwitch(bool isOpen)
    {
        // When shooting is locked, neither the flag nor the emitters change.
        if (!m_IsCanShoot) return;

        // The flag is recorded even when there is no group yet.
        m_IsOpenShoot = isOpen;
        if (m_EmitterGroupObj == null)
            return;

        // Every Emitter under the group is enabled or disabled.
        m_EmitterList = m_EmitterGroupObj.GetComponentsInChildren<Emitter>();
        if (m_EmitterList == null || m_EmitterList.Length <= 0)
        {
            return;

        }
        foreach (Emitter each in m_EmitterList)
        {
            each.enabled = isOpen;
        }
    }

    protected void UpdatePosZ()
    {
        // Only the main character's depth is adjusted, and x and y are kept.
        if (m_Type != SpriteType.Character)
            return;
        if (m_DisplayObject == null)
            return;
        var localPos = m_DisplayObject.transform.localPosition;
        m_DisplayObject.transform.localPosition = new Vector3(
            localPos.x,
            localPos.y,
            LocalPosZ
        );
    }

    protected void UpdateViewState()
    {

        // The hit tint goes back to white once more than 0.1 seconds of scaled time have passed
        // since m_LastTime.
        if (CurColor == ConstPreference.MONSTER_HIT_COLOR)
        {
            float time = Time.time;
            if (time - m_LastTime > 0.1f)
            {
                CurColor = Color.white;
                m_LastTime = Time.time;
            }
        }
    }

    void CheckOpenShootByScreen()
    {
        if (m_Type == SpriteType.Character)
        {
            // Characters start shooting only when on screen.
            if (IsOutScreen())
            {
                m_IsOpenShoot = false;
            }
            else
            {
                m_IsOpenShoot = true;
            }

            EmitterSwitch(m_IsOpenShoot);
        }
    }

    public override void Update()
    {
        base.Update();
        UpdatePosZ();
        UpdateViewState();
    }

    public void MoveTo(Point point, float speed = 300f)
    {
        // The completion message is sent to DisplayObject, so it reaches components there; this
        // class's handler is hooked up through MainPlayerController.MoveComplete.
        iTween.MoveTo(DisplayObject, iTween.Hash(
           "x", point.x, "y", point.y, "islocal", true, "speed", speed, "easetype", iTween.EaseType.easeOutSine,
           "oncompletetarget", DisplayObject,
           "oncomplete", "OnItweenComplete"));
    }

    void OnItweenComplete()
    {
        //将移动方式规定为，进入屏幕下方或者死亡下方后判断是否通关；
        if (Global.CharacterMgr.CurModePass)
        {
            // Clears the pass flag, calls CleanAll and opens the win result; otherwise the main
            // player manager is told the move has finished.
            Global.CharacterMgr.CurModePass = false;
            Global.CharacterMgr.CleanAll();
            Global.GUIMgr.OpenFightResult(true);
        }
        else
        {
            Global.MainPlayerMgr.OnMvoeComplete();
        }


    }
}
