/*
 * Shows queued tip messages one at a time. The message on show stays at the head of the queue; it
 * slides in, slides out after five seconds, and the finish callback then dequeues it. The next
 * message is then shown, or the panel closes when none is left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tips_AchievementTip : MonoBehaviour 
{
    public UILabel Label_Center;

    private Transform m_Tran;

    private Queue<string> TipsInfoQueue;

    void Awake()
    {
        m_Tran = transform;
        TipsInfoQueue = new Queue<string>();
    }
	
    void OnEnable()
    {
    }
    void OnDisable()
    {
        m_Tran.localPosition = new Vector3(m_Tran.localPosition.x, 10*60, 0);
        // Drops a pending UIMoveOut if the panel is disabled while a tip is on show.
        CancelInvoke();
    }

    void UIMoveOut()
    {
        Global.GUIMgr.UIAddUDOutEffect(this.gameObject, 120, 0.2f, 0.1f, new EventDelegate(OnMoveOutFinished));
    }

    void OnMoveOutFinished()
    {
        TipsInfoQueue.Dequeue();
        if(TipsInfoQueue.Count >= 1)
        {
            ShowAchievementTip();
        }
        else
        {
            Global.GUIMgr.ClosePanelView("Tips_AchievementTip");
        }
    }

    public void Add2AchievementTip(string Info)
    {
        TipsInfoQueue.Enqueue(Info);
        // A count of 1 means nothing was on show, so display starts now; otherwise the message
        // waits for OnMoveOutFinished.
        if (TipsInfoQueue.Count == 1)
        {
            ShowAchievementTip();
        }
    }

    public void ShowAchievementTip()
    {
        string info = TipsInfoQueue.Peek();
        m_Tran.localPosition = new Vector3(m_Tran.localPosition.x, 10*60, 0);

        Global.GUIMgr.UIAddUDInEffect(this.gameObject, -10*12, 0.3f, 0.1f, true, null);
        Invoke("UIMoveOut", 5.0f);
        
        if (Label_Center && info != null)
        {
            Debug.Log(info);
            Label_Center.text = info;
        }
    }
}
