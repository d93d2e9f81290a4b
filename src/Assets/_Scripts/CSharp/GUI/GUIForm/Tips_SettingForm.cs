/*
 * Settings panel that edits the setting data in place. The BGM and plot switches flip 0/1 flags,
 * the slider writes the volume, and UpdateDataShow mirrors the values into the widgets. The
 * settings are written out through SetPlayerPrefs when the panel is disabled. Help and About close
 * the panel at once, without the slide-out, and open their own panels.
 */
using System;
using UnityEngine;

public class Tips_SettingForm : MonoBehaviour
{
    private Transform m_Tran;
    private Transform m_bgTrans;
    /// <summary>
    /// Taken from DataMgr.SettingData in Awake; all edits from this panel go to it.
    /// </summary>
    private RSettingData curSettingData;
    private UILabel Label_Plot;
    private UILabel Label_BGM;
    private UILabel Label_Version;
    private UIToggle Toggle_BGM;
    private UISlider Slider_Volume;

    private void Awake()
    {
        this.curSettingData = Global.DataMgr.SettingData;
        this.m_Tran = base.transform;
        this.m_bgTrans = this.m_Tran.FindChild("bg");
        Transform settingData = this.m_Tran.FindChild("settingData");
        if (settingData != null)
        {
            Transform child = settingData.FindChild("checkbox_BGM");
            if (child != null)
            {
                this.Toggle_BGM = child.GetComponent<UIToggle>();
            }
            // The BGM label is searched for under the toggle, so this line needs checkbox_BGM to
            // have been found.
            child = this.Toggle_BGM.transform.FindChild("Label_BGM");
            if (child != null)
            {
                this.Label_BGM = child.GetComponent<UILabel>();
            }
            child = settingData.FindChild("slider_volume");
            if (child != null)
            {
                this.Slider_Volume = child.GetComponent<UISlider>();
            }
            child = settingData.FindChild("Label_Plot");
            if (child != null)
            {
                this.Label_Plot = child.GetComponent<UILabel>();
            }
            child = settingData.FindChild("Label_Version");
            if (child != null)
            {
                this.Label_Version = child.GetComponent<UILabel>();
            }
        }
    }

    public void OnBGMSwitchClick()
    {
        // Any nonzero value turns into 0, so after the first click the flag only holds 0 or 1.
        curSettingData.IsOpenBGM = ((curSettingData.IsOpenBGM == 0) ? 1 : 0);
        this.UpdateDataShow();
    }

    public void OnBtnAboutClick()
    {
        this.OnCloseFinished();
        Global.GUIMgr.OpenPanelView("Tips_AboutForm", string.Empty);
    }

    public void OnBtnHelpClick()
    {
        this.OnCloseFinished();
        Global.GUIMgr.OpenPanelView("Tips_HelpForm", string.Empty);
    }

    public void OnCloseClick()
    {
        if (this.m_bgTrans != null)
        {
            this.m_bgTrans.gameObject.SetActive(false);
        }
        Global.GUIMgr.UIAddUDOutEffect(base.gameObject, 800f, 0.3f, 0.1f, new EventDelegate(this.OnCloseFinished));
    }

    private void OnCloseFinished()
    {
        Global.GUIMgr.ClosePanelView("Tips_SettingForm");
    }

    private void OnDisable()
    {
        this.m_Tran.localPosition = new Vector3(this.m_Tran.localPosition.x, 800f, 0f);
        // Settings are saved only here, when the panel is disabled, not on each change.
        Global.DataMgr.SetPlayerPrefs(this.curSettingData);
    }

    private void OnEnable()
    {
        Global.GUIMgr.UIAddUDInEffect(base.gameObject, -800f, 0.3f, 0.1f, true, null);
        if (this.m_bgTrans != null)
        {
            this.m_bgTrans.gameObject.SetActive(true);
        }
    }

    public void OnPlotCloseClick()
    {
        curSettingData.IsPlotClose = ((curSettingData.IsPlotClose == 0) ? 1 : 0);
        this.UpdateDataShow();
    }

    private void Start()
    {
        // Runs after Awake has found the widgets; in UpdateDataShow each widget is skipped when
        // its lookup failed.
        this.UpdateDataShow();
    }

    private void UpdateDataShow()
    {
        if (this.Label_BGM != null)
        {
            if (this.curSettingData.IsOpenBGM == 1)
            {
                this.Toggle_BGM.value = true;
                this.Label_BGM.text = "已开启";
            }
            else
            {
                this.Toggle_BGM.value = false;
                this.Label_BGM.text = "已关闭";
            }
        }
        if (this.Label_Plot != null)
        {
            if (this.curSettingData.IsPlotClose == 1)
            {
                this.Label_Plot.text = "关";
            }
            else
            {
                this.Label_Plot.text = "开";
            }
        }
        if (this.Label_Version != null)
        {
            this.Label_Version.text = this.curSettingData.Version;
        }
        if (this.Slider_Volume != null)
        {
            // The slider is set from the stored data here; OnVolumeChange writes the slider's
            // value back into the data.
            this.Slider_Volume.value = this.curSettingData.Volume;
        }
    }

    public void OnVolumeChange()
    {
        // NGUI sets UIProgressBar.current only while a slider's change callback runs, so a call
        // from anywhere else changes nothing.
        if (UIProgressBar.current != null)
        {
            this.curSettingData.Volume = UIProgressBar.current.value;
        }
    }
}
