/*
 * Start screen: the start button records one analytics event with two libraries, then opens the
 * main panel.
 */
using UnityEngine;

public class StartForm : MonoBehaviour 
{
	void Start () 
    {
	    
	}
	
    void OnEnable()
    {
      
    }

    public void OnBtnStartClick()
    {
        Umeng.Analytics.Event("event_btnStart");
        TalkingDataGA.OnEvent("event_btnStart", null);

        Global.GUIMgr.OpenPanelView("MainForm", string.Empty);
    }
}
