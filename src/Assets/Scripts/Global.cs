/*
 * Gives the whole game one static place to reach the managers, the shared cameras and the current
 * game state. The five singleton managers are read through each type's Instance on every access.
 * The other eight are created once, when this class is first touched. Main fills the camera and UI
 * root fields in its Start, so they are null before then. The dialog helpers open the confirm form
 * through the GUI manager and then call into its component.
 */
using UnityEngine;

/// <summary>
/// 全局入口：各管理器、游戏状态、相机与通用对话框
/// </summary>
public static class Global
{
    public static DataManager DataMgr { get { return DataManager.Instance; } }
    public static LayerManager LayerMgr { get { return LayerManager.Instance; } }
    public static GUIManager GUIMgr { get { return GUIManager.Instance; } }
    public static MainPlayerManager MainPlayerMgr { get { return MainPlayerManager.Instance; } }
    public static EffectManager EffectMgr { get { return EffectManager.Instance; } }

    public static AudioManager AudioMgr = new AudioManager();
    public static CharacterManager CharacterMgr = new CharacterManager();
    public static AchievementManager AchieveMgr = new AchievementManager();
    public static GuideManager GuideMgr = new GuideManager();
    public static PlotManager PlotMgr = new PlotManager();
    public static PurchaseManager PurchaseMgr = new PurchaseManager();
    public static SceneManager SceneMgr = new SceneManager();
    public static CameraEffectManager CameraEffectMgr = new CameraEffectManager();

    /// <summary>
    /// Main compares this with its last seen value every frame once ready, and changes timeScale or
    /// clears the fight when the value differs.
    /// </summary>
    public static GameState CurState { get; set; }
    /// <summary>
    /// 为真时发射器与主角移动按真实时间计算（不受 timeScale 影响）
    /// </summary>
    public static bool IgnoreTimeScale = false;

    public static Camera UICamera;
    public static Camera MainCamera;
    public static GameObject UIRoot;

    /// <summary>
    /// [min, max) 内的随机整数
    /// </summary>
    public static int RandomRange(int min, int max)
    {
        // Unity's int Random.Range excludes max, so RandomRange(0, 3) yields 0, 1 or 2; equal
        // bounds return min.
        return Random.Range(min, max);
    }

    public static void ShowOkDialog(string info, string title, bool isShowItem, string okText, Tips_ComfirmForm.FunctionCallback okCallback)
    {
        OpenComfirmForm().ShowOkDialog(info, title, isShowItem, okText, okCallback);
    }

    public static void ShowOkRoNoDialog(string info, string title, bool isShowItem, string okText, string cancelText,
        Tips_ComfirmForm.FunctionCallback okCallback, Tips_ComfirmForm.FunctionCallback cancelCallback)
    {
        OpenComfirmForm().ShowOkAndCancelDialog(info, title, isShowItem, okText, cancelText, okCallback, cancelCallback);
    }

    private static Tips_ComfirmForm OpenComfirmForm()
    {
        GUIMgr.OpenPanelView("Tips_ComfirmForm");
        // The lookup relies on OpenPanelView having put the form into UIFormList under the same
        // name.
        return GUIMgr.UIFormList["Tips_ComfirmForm"].DisplayObject.GetComponent<Tips_ComfirmForm>();
    }
}
