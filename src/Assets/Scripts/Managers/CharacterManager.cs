/*
 * Runs a level by distance travelled. StartScene picks the round and StartRound loads its spawn
 * points; then each frame, while running and not paused or plot-locked, Update moves a distance
 * counter on at the current speed and fires the next point once its trigger distance is reached,
 * building monster emitters for it. A point that waits for its boss holds the counter until the
 * wave is clear. After the last point, a clear wave either starts the next challenge round or ends
 * the level through CleanAll. Score scale, nearest target and bullet turn angle are helpers read
 * by other code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 关卡角色管理：按刷怪点推进关卡、生成怪物发射器，处理通关与清除怪物
/// 刷怪点(ScenePoint)：_RoundID 轮次(普通关=关卡ID 1001..，困难关=2001..；挑战模式依次循环普通关的刷怪点)，
/// _InitDist 触发距离，_MEID 怪物发射器组，_BGSceneSpeed 此后每秒推进的距离，_IsOpenCount 本波首领被消灭后才继续推进
/// </summary>
public class CharacterManager
{
    /// <summary>
    /// Spawn points of the current round, fired in list order; m_PointIndex is the next one not yet
    /// fired.
    /// </summary>
    private ArrayList m_PointList;
    private int m_PointIndex;
    private float m_CurDist;
    private float m_CurSpeed;
    private bool m_IsWaitClear;
    private bool m_IsRunning;
    /// <summary>
    /// Emitters still alive from fired points; an empty list is one of the two conditions of a
    /// clear wave.
    /// </summary>
    private List<GameObject> m_EmitterList = new List<GameObject>();

    /// <summary> 0 普通 1 困难 2 挑战 </summary>
    public int CurMode { get; set; }
    public bool CurModePass { get; set; }
    /// <summary> 当前轮次：普通/困难为关卡ID，挑战模式为已到达的轮数(从1起) </summary>
    public ushort LoopRound { get; set; }
    public int CurSceneMaxMonsterNum { get; set; }
    public int CurSceneReliveTime { get; set; }
    public bool IsPlotLock { get; set; }
    public int BulletTargetColorIdx { get; set; }

    /// <summary>
    /// 进入战斗时由 Main.EnterFightGame 调用：按模式选定轮次并开始推进
    /// </summary>
    public void StartScene()
    {
        CurModePass = false;
        CurSceneMaxMonsterNum = 0;
        CurSceneReliveTime = ConstPreference.MAX_RELIVE_TIMES;
        RUserData user = Global.DataMgr.UserData;
        // Example: normal mode with CurSceneLevelID 1003 gives 1003, and challenge mode always
        // starts at 1; every mode other than 0 and 2, including the guide mode 3, takes the hard
        // level ID.
        LoopRound = (ushort)(CurMode == 2 ? 1 : (CurMode == GameMode.STANDARD_MODE ? user.CurSceneLevelID : user.CurHardSceneLevelID));
        StartRound();
        // Set after StartRound has filled the point list, since Update reads it as soon as this
        // flag is true.
        m_IsRunning = true;
    }

    private void StartRound()
    {
        ushort roundId = LoopRound;
        if (CurMode == 2)
        {
            // Challenge rounds cycle through the normal rounds. Example: with 5 scenes, LoopRound
            // 7 gives 1001 + 6 % 5 = 1002. This assumes the normal round IDs run on without gaps
            // from 1001.
            roundId = (ushort)(1001 + (LoopRound - 1) % Global.DataMgr.SceneDataList.Count);
        }
        m_PointList = Global.DataMgr.GetScenePointGroup(roundId);
        m_PointIndex = 0;
        m_CurDist = 0;
        // Before the first point fires, the distance advances at that point's own speed. An empty
        // group leaves the speed at 0, so Update goes straight to the wave check and ends the
        // round.
        m_CurSpeed = m_PointList.Count > 0 ? ((RScenePointData)m_PointList[0])._BGSceneSpeed : 0;
        m_IsWaitClear = false;
    }

    /// <summary>
    /// 每帧由 Main 调用
    /// </summary>
    public void Update()
    {
        if (!m_IsRunning)
        {
            return;
        }
        GameState state = Global.CurState;
        Hero hero = Global.MainPlayerMgr.CurHero;
        // Distance does not advance while paused, during a plot, or while the hero cannot move.
        if ((state != GameState.Gaming && state != GameState.GameSlowDown) || IsPlotLock || hero == null || !hero.Movable)
        {
            return;
        }
        // A destroyed GameObject compares equal to null in Unity, so emitters that removed
        // themselves drop out here.
        m_EmitterList.RemoveAll(obj => obj == null);
        if (m_IsWaitClear)
        {
            if (!IsWaveClear())
            {
                return;
            }
            m_IsWaitClear = false;
        }
        if (m_PointIndex < m_PointList.Count)
        {
            // Scaled time is used, so GameSlowDown also slows the advance. Example: speed 100 at
            // 0.02 s per frame adds 2. At most one point fires per frame, even if the distance
            // passes several triggers.
            m_CurDist += m_CurSpeed * Time.deltaTime;
            RScenePointData point = (RScenePointData)m_PointList[m_PointIndex];
            if (m_CurDist >= point._InitDist)
            {
                m_PointIndex++;
                RunPoint(point);
            }
        }
        else if (IsWaveClear())
        {
            OnRoundOver();
        }
    }

    /// <summary>
    /// 到达刷怪点：按发射器组生成怪物发射器
    /// </summary>
    private void RunPoint(RScenePointData point)
    {
        // The new speed takes effect from the next frame. Setting the wait flag after the emitters
        // exist keeps the next Update waiting until they are gone.
        m_CurSpeed = point._BGSceneSpeed;
        m_IsWaitClear = point._IsOpenCount;
        foreach (RMonsterEmitterData data in Global.DataMgr.GetMonsterEmitterGroup(point._MEID))
        {
            GameObject obj = new GameObject("MonsterEmitter" + data._ID);
            obj.transform.position = new Vector3(data._PosX, data._PosY, 0);
            MonsterEmitter emitter = obj.AddComponent<MonsterEmitter>();
            // AddComponent runs OnEnable at once; disabling and re-enabling makes it run again
            // after the fields below are set.
            emitter.enabled = false;
            emitter.m_MonsterID = data._MonsterID;
            emitter.m_IsMissile = data._IsMissile;
            emitter.m_IsMissileFollow = data._IsMissileFollow;
            emitter.m_InnerCount = data._InnerCount;
            emitter.m_IntoSpeed = data._IntoSpeed;
            emitter.m_TargetPoint = new Vector2(data._TargetPosX, data._TargetPosY);
            emitter.m_DestoryTime = data._DestoryTime;
            emitter.m_InGroupDelayTime = data._InGroupDelayTime;
            emitter.m_InGroupIntervalTime = data._InGroupIntervalTime;
            emitter.m_OutGroupIntervalTime = data._OutGroupIntervalTime;
            emitter.enabled = true;
            m_EmitterList.Add(obj);
        }
        // 新手战斗引导：先超级技能，再炸弹
        if (Global.GuideMgr.IsCanOpen(GuideState.FightForm_BtnSkill))
        {
            Global.GUIMgr.UpdateFightFormGuideState(1);
        }
        else if (Global.GuideMgr.IsCanOpen(GuideState.FightForm_BtnBoom))
        {
            Global.GUIMgr.UpdateFightFormGuideState(2);
        }
    }

    /// <summary>
    /// 本波结束：发射器都已销毁且没有存活的首领
    /// </summary>
    private bool IsWaveClear()
    {
        // Ordinary monsters left on screen do not block the wave; only live emitters or a live
        // Boss do.
        if (m_EmitterList.Count > 0)
        {
            return false;
        }
        foreach (ILivable obj in Global.LayerMgr.GetLayer(LayerType.NPC_LAYER).ObjectList)
        {
            if (obj is Boss && obj.IsLive)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 一轮结束：挑战模式进入下一轮，其余模式通关（清除怪物与弹幕，主角飞出屏幕后结算）
    /// </summary>
    private void OnRoundOver()
    {
        if (CurMode == 2)
        {
            // Challenge mode moves to the next round without clearing; monsters still alive stay
            // in play.
            LoopRound++;
            StartRound();
            return;
        }
        // CleanAll stops Update by clearing m_IsRunning, so this branch runs only once.
        CleanAll();
        Global.LayerMgr.KillAllBullet();
        CurModePass = true;
        Global.MainPlayerMgr.HeroEmitterSwitch(false);
        Global.MainPlayerMgr.CurHero.Movable = false;
        // The hero cannot be steered and is moved to the top edge of the screen at speed 500.
        Global.MainPlayerMgr.MainPlayer.MoveTo(new Point(0, ConstPreference.GAME_SCREEN_HEIGHT), 500f);
    }

    /// <summary>
    /// 清除怪物与怪物发射器，停止推进
    /// </summary>
    public void CleanAll()
    {
        foreach (GameObject obj in m_EmitterList)
        {
            if (obj != null)
            {
                Object.Destroy(obj);
            }
        }
        m_EmitterList.Clear();
        Global.LayerMgr.GetLayer(LayerType.NPC_LAYER).RemoveAll();
        Global.GUIMgr.UpdateFightFormBossHP(0);
        // Achievements are saved here, so any caller that ends a level also persists them.
        Global.AchieveMgr.SaveAll();
        m_IsRunning = false;
        IsPlotLock = false;
    }

    /// <summary>
    /// 击杀得分系数：关卡序号（困难加倍），挑战模式为波数
    /// </summary>
    public int GetSceneLevelParam()
    {
        if (CurMode == 2)
        {
            return LoopRound;
        }
        // Example: hard round 2003 gives 3 * 2 = 6; normal round 1003 gives 3 * 1 = 3.
        return LoopRound % 1000 * (CurMode + 1);
    }

    /// <summary>
    /// 离主角最近的存活怪物
    /// </summary>
    public GameObject GetNearestMonsterObj()
    {
        GameObject nearest = null;
        float minDist = float.MaxValue;
        Vector3 heroPos = Global.MainPlayerMgr.CurMainPlayerObj.transform.position;
        foreach (ILivable obj in Global.LayerMgr.GetLayer(LayerType.NPC_LAYER).ObjectList)
        {
            Monster monster = obj as Monster;
            // Missiles are skipped by tag; returns null when no monster qualifies.
            if (monster == null || !monster.IsLive || monster.DisplayObject == null || monster.DisplayObject.tag == ConstString.TAG_TYPE_Missile)
            {
                continue;
            }
            // Conversion to Vector2 drops z, so only the screen-plane distance counts.
            float dist = Vector2.Distance(monster.DisplayObject.transform.position, heroPos);
            if (dist < minDist)
            {
                minDist = dist;
                nearest = monster.DisplayObject;
            }
        }
        return nearest;
    }

    /// <summary>
    /// 子弹转向目标的角度（度，逆时针为正）：把子弹的速度方向转到指向目标所需的旋转
    /// </summary>
    public float GetTurnAngle(Bullet bullet, GameObject target)
    {
        if (target == null)
        {
            return 0;
        }
        Vector3 from = bullet.DisplayObject.transform.position;
        Vector3 to = target.transform.position;
        float dx = to.x - from.x;
        float dy = to.y - from.y;
        float vx = bullet.MoveSpeed.x;
        float vy = bullet.MoveSpeed.y;
        // atan2 of the cross and dot products gives the signed angle in the range (-180, 180].
        // Example: velocity (0,1) with the target straight to the right (dx 1, dy 0) gives
        // atan2(-1, 0) = -90, a clockwise turn.
        return (float)(System.Math.Atan2(vx * dy - vy * dx, vx * dx + vy * dy) * 180 / System.Math.PI);
    }
}
