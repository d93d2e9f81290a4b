/*
 * OpenPlotDialog loads the current round's lines for one group, sorts them by speaking order,
 * locks level progress through IsPlotLock and opens the dialog panel. Lines are then fetched by
 * 1-based order. Setting IsCurPlotOver to true closes the panel, lifts the lock and raises
 * OnPlotOver.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 剧情管理：进入关卡时按关卡显示剧情对话，结束后通知主角入场
/// </summary>
public class PlotManager
{
    public delegate void PlotOverHandler();
    public event PlotOverHandler OnPlotOver;

    private List<RPlotData> m_PlotList = new List<RPlotData>();

    /// <summary>
    /// 对话框播放完毕时设置：关闭对话框，解除操作锁定并通知
    /// </summary>
    public bool IsCurPlotOver
    {
        set
        {
            // Setting false does nothing; nothing reopens or relocks.
            if (!value)
            {
                return;
            }
            Global.GUIMgr.ClosePanelView("Tips_PlotDialogForm");
            Global.CharacterMgr.IsPlotLock = false;
            if (OnPlotOver != null)
            {
                OnPlotOver();
            }
        }
    }

    /// <summary>
    /// 打开当前关卡的第 groupId 组剧情（设置中关闭剧情或新手引导模式时不打开）
    /// </summary>
    public void OpenPlotDialog(int groupId)
    {
        if (Global.DataMgr.SettingData.IsPlotClose == 1 || Global.CharacterMgr.CurMode == GameMode.NewerGuideMode)
        {
            return;
        }
        // Keyed by LoopRound, which in challenge mode is the wave count rather than a level ID.
        m_PlotList = Global.DataMgr.GetPlotGroupBySceneId(Global.CharacterMgr.LoopRound, (ushort)groupId);
        m_PlotList.Sort((a, b) => a._SpeakOrder.CompareTo(b._SpeakOrder));
        // While locked, CharacterManager.Update returns early, so no spawn points fire during the
        // dialog.
        Global.CharacterMgr.IsPlotLock = true;
        Global.GUIMgr.OpenPanelView("Tips_PlotDialogForm");
    }

    /// <summary>
    /// 第 order 句（从1开始），没有时返回null
    /// </summary>
    public RPlotData GetPlotByOrder(int order)
    {
        if (order < 1 || order > m_PlotList.Count)
        {
            return null;
        }
        return m_PlotList[order - 1];
    }

    public Texture GetPlotHeadTextureByID(ushort speakerId)
    {
        // Resources.Load gives null when no texture exists for that speaker ID.
        return Resources.Load(string.Format("Textures/UI_Plot_NPC{0}", speakerId), typeof(Texture)) as Texture;
    }
}
