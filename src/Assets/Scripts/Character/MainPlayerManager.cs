/*
 * Creates on first use and holds the player's root Character, its one Hero child and its Pets, and
 * runs spawn, relive, death and short invulnerability windows. CreateMainPlayer builds the
 * character from saved user data. It then starts the entry at once, or waits for the plot
 * manager's OnPlotOver event. InitMainPlayerPos locks firing, movement and slow-down and moves the
 * root to (0, -300). OnMvoeComplete releases those locks, adds pets and unsubscribes the plot
 * handler. Update must run every frame: it ticks hero skills and, while IsOpenMove is true, closes
 * the super collider once the time set by OpenSuperCollider has passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 主角管理类
/// </summary>
public class MainPlayerManager
{
    /// <summary>
    /// Set on the first read of Instance; the private constructor stops other code from making a
    /// second manager.
    /// </summary>
    private static MainPlayerManager m_Instance;
    private MainPlayerController m_Controller;
    private Character m_MainPlayer;
    /// <summary>
    /// Pets in the order they were added. AddPet removes index 0 first, so the list holds at most
    /// two. It is null until CreateMainPlayer runs.
    /// </summary>
    private List<Pet> m_PetList;
    /// <summary>
    /// Power level stepped by PowerUp; it wraps back to 0 after MAX_HERO_POWERLV.
    /// </summary>
    private int m_Power;
    public bool IsOpenAddHeroSpeed = false;

    private MainPlayerManager()
    {

    }
    public static MainPlayerManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new MainPlayerManager();
            }
            return m_Instance;
        }
    }
    public MainPlayerController MainPlayerController
    {
        get
        {
            return m_Controller;
        }
        set
        {
            m_Controller = value;
        }
    }
    public Character MainPlayer
    {
        get
        {
            return m_MainPlayer;
        }
    }

    /// <summary>
    /// Smoothed velocity written every frame by MainPlayerController.ChangeSpeed; it stays zero
    /// until the controller first changes it.
    /// </summary>
    public Vector2 CurHeroSpeed = Vector2.zero;

    private Hero m_Hero;
    public Hero CurHero
    {
        get
        {
            return m_Hero;
        }
    }

    /// <summary>
    /// False during the entry move and true after OnMvoeComplete. The controller reads it to decide
    /// whether releasing input enters slow-down.
    /// </summary>
    public bool IsSlowDownEnable { get; set; }

    /// <summary>
    /// Valid only after CreateMainPlayer has set m_MainPlayer.
    /// </summary>
    public GameObject CurMainPlayerObj
    {
        get
        {
            return m_MainPlayer.DisplayObject;
        }
    }
    /// <summary>
    /// 创建主角
    /// </summary>
    /// <returns>创建成功返回true</returns>
    public bool CreateMainPlayer()
    {
        // A fresh list per run, made before AddHero or any AddPet can use it.
        m_PetList = new List<Pet>();
        m_MainPlayer = new Character(0, "Role/");
        RUserData data = Global.DataMgr.UserData;
        // The hero's level is the saved level for the hero ID the user has in use.
        m_Hero = new Hero(data._InUseHeroID, data.GetHeroLevel(data._InUseHeroID));
        // AddHero parents the hero under the root and hides it; InitMainPlayerPos makes it
        // visible.
        AddHero(ref m_Hero);
        Global.LayerMgr.GetLayer(LayerType.CHARACTER_LAYER).Add(ref m_MainPlayer);

        // Newbie-guide mode and the plot-off setting skip the plot. In every other case the entry
        // waits for OnPlotOver, which OnMvoeComplete later unsubscribes.
        if (Global.CharacterMgr.CurMode == GameMode.NewerGuideMode)
        {
            OnPlotOver();
        }
        else
        {
            if (Global.DataMgr.SettingData.IsPlotClose == 1)
            {
                OnPlotOver();
            }
            else
            {
                Global.PlotMgr.OnPlotOver += OnPlotOver;
            }
        }
        return true;
    }
    /// <summary>
    /// 删除主角，子弹，宠物全部东西
    /// </summary>
    public void  CleanAll()
    {
        if (m_MainPlayer != null)
        {
            m_MainPlayer.DestoryObject();
        }
        if (m_PetList != null)
        {
            m_PetList.Clear();
        }
        Global.DataMgr.UserData.IsNewRecord = false;
        // The Clear above only drops this manager's references; RemoveAll empties the layer where
        // AddPet placed each pet.
        Global.LayerMgr.GetLayer(LayerType.CHARACTER_LAYER).RemoveAll();
    }

    /// <summary>
    /// 剧情结束，显示主角
    /// </summary>
    void OnPlotOver()
    {
        // The entry move starts before owned items are applied.
        InitMainPlayerPos();
        Global.DataMgr.UserData.UseOwnItem();
    }

    /// <summary>
    /// 复活主角
    /// </summary>
    public void ReliveMainPlayer()
    {
        Global.CurState = GameState.Gaming;
        // 复活次数
        Global.AchieveMgr.AddAchievement(AchievementType.ReliveTimes, 1, true);
        m_Hero.IsLive = true;
        m_Hero.HP = m_Hero.MaxHP;
        m_MainPlayer.Visible = true;
        // Uses up one relive for this scene; OnMvoeComplete compares the count with
        // MAX_RELIVE_TIMES.
        Global.CharacterMgr.CurSceneReliveTime--;
        Global.GUIMgr.InitFightFormAllHeroHP();
        // The root collider takes hits for 1.5 seconds with the hero's collider off; Update closes
        // it afterwards.
        OpenSuperCollider(true, 1.5f);
        Global.EffectMgr.AddShieldEffect2Hero(2.0f);
        Global.EffectMgr.AddEffect(106, null);
        // The revived player enters at speed 200 instead of the default 100.
        InitMainPlayerPos(200);
    }

    /// <summary>
    /// 初始化自机的位置
    /// </summary>
    void InitMainPlayerPos(float moveSpeed = 100)
    {
        // Starts 200 units below the target point; MoveTo below brings it to (0, -300).
        m_MainPlayer.DisplayObject.transform.localPosition = new Vector3(0, -500f, 0);
        CurHero.Visible = true;
        // Weapons, movement, slow-down and fight buttons are all off during the entry;
        // OnMvoeComplete turns each back on.
        CurHero.EmitterSwitch(false);
        CurHero.Movable = false;
        IsSlowDownEnable = false;
        Global.GUIMgr.UpdateFightFormBtnEnable(false);
        Global.EffectMgr.AddEffect2Target(3105, CurHero.DisplayObject, 3.0f, LayerType.EFFECT_LAYER);
        Global.EffectMgr.AddEffect2Target(3117, CurHero.DisplayObject, 3.0f, LayerType.EFFECT_LAYER);
        m_MainPlayer.MoveTo(new Point(0, -300), moveSpeed);
    }

    /// <summary>
    /// 加入小怪物
    /// </summary>
    public void OnMvoeComplete()
    {
        // The first branch is empty, so effect 3132 plays only when CurSceneReliveTime is at or
        // above MAX_RELIVE_TIMES.
        if (ConstPreference.MAX_RELIVE_TIMES > Global.CharacterMgr.CurSceneReliveTime)
        {

        }
        else
        {
            Global.EffectMgr.AddEffect(3132, null);
        }
        Global.AudioMgr.PlayEOM(14, true);
        // -1 means no pet is in use; otherwise two copies of that pet are added.
        if (Global.DataMgr.UserData._InUsePetID != -1)
        {
            AddDoublePet((ushort)Global.DataMgr.UserData._InUsePetID);
        }
        CurHero.EmitterSwitch(true);
        CurHero.Movable = true;
        IsSlowDownEnable = true;
        // Fight buttons stay disabled until newbie guide step 7.
        if (Global.DataMgr.UserData.CurNewbieGuideID < 7)
        {
            Global.GUIMgr.UpdateFightFormBtnEnable(false);
        }
        else
        {
            Global.GUIMgr.UpdateFightFormBtnEnable(true);
        }

        // Removing the handler stops a later plot end from re-running the entry; if it was never
        // added, -= does nothing.
        Global.PlotMgr.OnPlotOver -= OnPlotOver;
    }
    /// <summary>
    /// Counts every AddPet call for the life of the manager; its parity picks the side a pet
    /// follows on.
    /// </summary>
    private int m_addPetTimes;
    public bool AddPet(ushort id)
    {
        m_addPetTimes++;
        // Once two pets exist, the oldest is removed before the new one is added.
        if (m_PetList == null || m_PetList.Count >= 2)
        {
            RemovePet();
        }
        Pet pet = new Pet(id);
        Global.LayerMgr.GetLayer(LayerType.CHARACTER_LAYER).Add(ref pet);
        pet.DisplayObject.transform.position = CurHero.DisplayObject.transform.position;
        // Example: the first call makes the count 1 (odd), giving offset (130, -60); the second
        // makes it 2, giving (-130, -60).
        pet.SetFollowingParam(CurHero.DisplayObject, new Point(130 * (m_addPetTimes % 2 == 0 ? -1 : 1), -60));
        m_PetList.Add(pet);
        return true;
    }

    /// <summary>
    /// The two calls in a row get opposite parities, so the pair sits on both sides of the hero.
    /// </summary>
    public void AddDoublePet(ushort id)
    {
        AddPet(id);
        AddPet(id);
    }

    public void RemovePet()
    {
        if (m_PetList == null || m_PetList.Count == 0)
        {
            return;
        }
        Global.LayerMgr.GetLayer(LayerType.CHARACTER_LAYER).Remove(m_PetList[0]);
        m_PetList.RemoveAt(0);
    }
    public void RemoveAllPets()
    {
        if (m_PetList == null || m_PetList.Count == 0)
        {
            return;
        }
        for (int i = m_PetList.Count - 1; i >= 0; i--)
        {
            Global.LayerMgr.GetLayer(LayerType.CHARACTER_LAYER).Remove(m_PetList[i]);
        }
        m_PetList.Clear();
    }
    public void PetEmitterSwitch(bool isOpen)
    {
        if (m_PetList == null)
        {
            return;
        }
        for (int i = 0; i < m_PetList.Count; i++)
        {
            m_PetList[i].EmitterSwitch(isOpen);
        }
    }
    /// <summary>
    /// Also enables or disables the fight-form buttons along with every emitter.
    /// </summary>
    public void HeroEmitterSwitch(bool isOpen)
    {
        CurHero.EmitterSwitch(isOpen);
        PetEmitterSwitch(isOpen);
        Global.GUIMgr.UpdateFightFormBtnEnable(isOpen);
    }
    public bool AddHero(ref Hero pRole)
    {
        // As a child of the root, the hero moves with every MoveTo of the root.
        pRole.DisplayObject.transform.parent = m_MainPlayer.DisplayObject.transform;
        pRole.DisplayObject.transform.localPosition = Vector3.zero;

        // The attached effect is lifted to a per-hero height; HERO_CORE_POSY is indexed by ID
        // minus 1, so ID 1 reads the first entry.
        Transform tTran = Global.EffectMgr.AddEffect2Target(1, pRole.DisplayObject, 0, LayerType.EFFECT_LAYER).transform;
        Vector3 temp = tTran.localPosition;
        temp.y = ConstPreference.HERO_CORE_POSY[pRole.ID - 1];
        tTran.localPosition = temp;
        pRole.Visible = false;

        return true;
    }
    public void ChangeBulletEmitter(int tPower, bool isCrazyState = false)
    {
        m_Hero.ChangeBulletEmitter(tPower, isCrazyState);

    }
    public void AddSpecialBulletEmitter(ushort BEID)
    {
        CurHero.AddSpecialBulletEmitter(BEID, SpriteType.PlayerBullet);
    }
    public void AddLineBulletEmitter(ushort BEID, bool isShow = true)
    {
        CurHero.AddLineBulletEmitter(BEID, isShow);
    }

    public void UpdatePowerLvlAddition(int addition)
    {
        Global.DataMgr.UserData.PowerLvlAddition = addition;
        // Rebuilding the emitter at the current level makes the new addition take effect at once.
        CurHero.ChangeBulletEmitter(CurHero.PowerLevel);
    }
    /// <summary>
    /// 提升火力
    /// </summary>
    public void PowerUp()
    {
        m_Power++;
        // Example: at MAX_HERO_POWERLV the next call goes one past it and wraps to 0.
        if (m_Power > ConstPreference.MAX_HERO_POWERLV)
        {
            m_Power = 0;
        }
        ChangeBulletEmitter(m_Power);
    }
    /// <summary>
    /// Death order: pets removed, death effect and slow-down state now, GameOver 0.5 seconds later.
    /// </summary>
    public void Deadcallback()
    {
        RemoveAllPets();
        ADDHeroDeadEffect();
        // Runs on Main's coroutine runner because this class is not a MonoBehaviour.
        Main.Instance.StartCoroutine(ChangeGameState2Dead());
    }

    IEnumerator ChangeGameState2Dead()
    {
        yield return new WaitForSeconds(0.5f);
        Global.CameraEffectMgr.StopShakeEffect();
        Global.CurState = GameState.GameOver;
    }
    public void ADDHeroDeadEffect()
    {
        m_MainPlayer.Visible = false;
        Global.GUIMgr.UpdateFightFormSkillShow(false, Vector3.zero);
        // Enemy bullets on screen turn into coin items when the hero dies.
        Global.LayerMgr.KillAllBullet2Money();
        Global.EffectMgr.AddEffect(3157, m_MainPlayer.ScreenPos);
        Global.CurState = GameState.GameSlowDown;
    }
    /// <summary>
    /// While open, the root's collider is on and the hero's is off, and the reverse when closed.
    /// </summary>
    public void OpenSuperCollider(bool isOpen, float destoryTime = 1.5f)
    {
        IsOpenSuperCollider = isOpen;
        m_MainPlayer.ColliderEnable = isOpen;
        CurHero.ColliderEnable = !isOpen;
        // With 0 or less the timer fields are kept, so Update goes on using the previous start
        // time and interval.
        if (destoryTime <= 0)
        {
            return;
        }
        // Real time, so the timer runs at full pace even if time scale changes.
        m_LastSuperColTime = Time.realtimeSinceStartup;
        m_IntervalTime = destoryTime;
    }


    private bool m_IsOpenPowerUp = false;

    public bool IsOpenPowerUp
    {
        get
        {
            return m_IsOpenPowerUp;
        }
        set
        {
            // Acts only on a change: true applies a power addition of 2 and false resets it to 0.
            if (m_IsOpenPowerUp != value)
            {
                UpdatePowerLvlAddition(value ? 2 : 0);
                m_IsOpenPowerUp = value;
            }

        }
    }

    public bool IsCDing { get; set; }

    private bool m_IsOpenMove = false;
    public bool IsOpenMove
    {
        get
        {
            return m_IsOpenMove;
        }
        set
        {
            // Also gates Update's collider expiry. Enabling or disabling the root's iTween
            // component resumes or pauses a running MoveTo.
            m_IsOpenMove = value;
            iTween tIt = null;
            if (CurMainPlayerObj != null)
            {
                tIt = CurMainPlayerObj.transform.GetComponent<iTween>();
            }
            if (tIt == null)
            {
                return;
            }
            tIt.enabled = value;
        }
    }

    private bool IsOpenSuperCollider = false;
    float m_TimeNow;
    float m_LastSuperColTime = 0f;
    float m_IntervalTime = 0f;
    public void Update()
    {
        if (m_Hero != null)
        {
            // Skill cooldowns tick every frame, even while movement is closed.
            m_Hero.UpdateSkillCD();
            m_Hero.UpdateEmitterCrazyState();
        }

        if (!m_IsOpenMove)
        {
            return;
        }
        if (IsOpenSuperCollider)
        {
            m_TimeNow = Time.realtimeSinceStartup;
            // Example: opened at 10.0 s for 1.5 s, it closes on the first Update after 11.5 s.
            if (m_TimeNow - m_LastSuperColTime > m_IntervalTime)
            {
                OpenSuperCollider(false);
            }
        }
    }
}
