using System;
using UnityEngine;

public class Tips_SettingForm : MonoBehaviour
{
    private Transform m_Tran;
    private Transform m_bgTrans;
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
        Transform transform = null;
        transform = this.m_Tran.FindChild("settingData");
        if (transform != null)
        {
            Transform transform2 = null;
            transform2 = transform.FindChild("checkbox_BGM");
            if (transform2 != null)
            {
                this.Toggle_BGM = transform2.GetComponent<UIToggle>();
            }
            transform2 = this.Toggle_BGM.transform.FindChild("Label_BGM");
            if (transform2 != null)
            {
                this.Label_BGM = transform2.GetComponent<UILabel>();
            }
            transform2 = transform.FindChild("slider_volume");
            if (transform2 != null)
            {
                this.Slider_Volume = transform2.GetComponent<UISlider>();
            }
            transform2 = transform.FindChild("Label_Plot");
            if (transform2 != null)
            {
                this.Label_Plot = transform2.GetComponent<UILabel>();
            }
            transform2 = transform.FindChild("Label_Version");
            if (transform2 != null)
            {
                this.Label_Version = transform2.GetComponent<UILabel>();
            }
        }
    }

    public void OnBGMSwitchClick()
    {
        curSettingData.IsOpenBGM = ((curSettingData.IsOpenBGM != 0) ? 0 : 1);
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
        Global.GUIMgr.UIAddUDOutEffect(base.gameObject, 800f, 0.3f, 0.1f, new EventDelegate(new EventDelegate.Callback(this.OnCloseFinished)));
    }

    private void OnCloseFinished()
    {
        Global.GUIMgr.ClosePanelView("Tips_SettingForm");
    }

    private void OnDisable()
    {
        this.m_Tran.localPosition = new Vector3(this.m_Tran.localPosition.x, 800f, 0f);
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
        curSettingData.IsPlotClose = ((curSettingData.IsPlotClose != 0) ? 0 : 1);
        this.UpdateDataShow();
    }

    private void Start()
    {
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
            this.Slider_Volume.value = this.curSettingData.Volume;
        }
    }

    public void OnVolumeChange()
    {
        if (UIProgressBar.current != null)
        {
            float value = UIProgressBar.current.value;
            this.curSettingData.Volume = value;
        }
    }
}
