/*
 * Unity component that boots the game and ticks the managers. Awake publishes the instance. Start
 * copies the scene's cameras and UI root into Global and runs Init as a coroutine. Init waits for
 * data loading, builds the layers, opens the GUI and only then sets IsReady. Until then Update
 * does nothing. Afterwards it reacts to game state changes, then updates the layer, player,
 * effect, character, camera shake and audio managers in that fixed order. EnterFightGame starts a
 * fight and raises OnFightInitFinished after the loading delay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏入口：加载数据、创建层与界面、驱动各管理器、进入战斗
/// </summary>
public class Main : MonoBehaviour
{
    public delegate void FightInitFinishedHandler();
    /// <summary>
    /// 战斗准备完毕（关闭加载界面）
    /// </summary>
    public event FightInitFinishedHandler OnFightInitFinished;

    public static Main Instance { get; private set; }

    public Camera MainCamera;
    public Camera UICamera;
    public GameObject UIRoot;

    /// <summary>
    /// 加载界面显示的时间（秒）
    /// </summary>
    private const float LOADING_TIME = 1f;
    /// <summary>
    /// 慢动作时的时间流速
    /// </summary>
    private const float SLOWDOWN_TIME_SCALE = 0.3f;

    private GameState m_LastState;

    /// <summary>
    /// 数据已加载、界面已打开
    /// </summary>
    public bool IsReady { get; private set; }

    void Awake()
    {
        // Set in Awake so other components' Start methods can already use Main.Instance;
        // AudioManager also adds its sources to this object.
        Instance = this;
    }

    void Start()
    {
        Global.MainCamera = MainCamera;
        Global.UICamera = UICamera;
        Global.UIRoot = UIRoot;
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return StartCoroutine(Global.DataMgr.Init());
        LayerManager.Instance.CreateDefaultLayers();
        LayerManager.UILayerInstance.CreateDefaultUILayers();
        // Seeding from the current state means a state set before loading finished is not handled
        // as a change.
        m_LastState = Global.CurState;
        Global.GUIMgr.InitGUI();
        IsReady = true;
    }

    void Update()
    {
        if (!IsReady)
        {
            return;
        }
        UpdateGameState();
        Global.LayerMgr.Update();
        Global.MainPlayerMgr.Update();
        Global.EffectMgr.Update();
        Global.CharacterMgr.Update();
        Global.CameraEffectMgr.Update();
        Global.AudioMgr.Update();
    }

    /// <summary>
    /// 响应 Global.CurState 的变化
    /// </summary>
    void UpdateGameState()
    {
        if (Global.CurState == m_LastState)
        {
            return;
        }
        m_LastState = Global.CurState;
        // Example: switching to GameSlowDown sets timeScale to 0.3; a later switch to Gaming falls
        // to default and restores 1.
        switch (m_LastState)
        {
            case GameState.GamePause:
                Time.timeScale = 0f;
                break;
            case GameState.GameSlowDown:
                Time.timeScale = SLOWDOWN_TIME_SCALE;
                break;
            case GameState.GameOver:
                Time.timeScale = 1f;
                if (Global.CharacterMgr.CurSceneReliveTime > 0)
                {
                    Global.GUIMgr.OpenPanelView("Tips_ReliveForm");
                }
                else
                {
                    Global.GUIMgr.OpenResultForm();
                }
                break;
            case GameState.GameRestart:
            case GameState.GameClearData:
                Time.timeScale = 1f;
                CleanFight();
                break;
            default:
                Time.timeScale = 1f;
                break;
        }
    }

    /// <summary>
    /// 战斗结束（结算、退出）时清除场景、怪物与主角
    /// </summary>
    void CleanFight()
    {
        Global.SceneMgr.CleanScene();
        Global.CharacterMgr.CleanAll();
        Global.MainPlayerMgr.CleanAll();
    }

    /// <summary>
    /// 进入战斗：创建主角（加载界面关闭前不能移动），打开战斗与加载界面，开始关卡
    /// </summary>
    public void EnterFightGame()
    {
        Global.CurState = GameState.Gaming;
        Global.MainPlayerMgr.CreateMainPlayer();
        Global.MainPlayerMgr.IsOpenMove = false;
        Global.GUIMgr.OpenPanelView("FightForm");
        Global.GUIMgr.OpenPanelView("Tips_LoadingForm");
        Global.CharacterMgr.StartScene();
        StartCoroutine(WaitFightInit());
    }

    IEnumerator WaitFightInit()
    {
        // WaitForSeconds uses scaled time, so a pause (timeScale 0) during loading holds this
        // event back until time runs again.
        yield return new WaitForSeconds(LOADING_TIME);
        if (OnFightInitFinished != null)
        {
            OnFightInitFinished();
        }
    }
}
