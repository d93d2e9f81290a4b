/*
 * Pause panel with continue and exit buttons that slide in on enable. Continue moves both buttons
 * off to x 500 and starts a countdown. Each finished one-second scale tween calls TimeCount again,
 * and once the count drops below CountID_1 the gaming state is restored and the panel closes. Exit
 * opens MainForm and sets the restart state.
 */
using UnityEngine;

public class Tips_PauseForm : MonoBehaviour
{
    public UISprite ui_TimeCount;

    private Transform m_Tran;

    private UIButton btn_goon;
    private UIButton btn_exit;

    private int m_TimeCount = 2;

    void Awake()
    {
        m_Tran = transform;

        Transform tempTran = null;

        tempTran = m_Tran.FindChild("btn_goon");
        if (tempTran != null)
        {
            btn_goon = tempTran.GetComponent<UIButton>();
        }

        tempTran = m_Tran.FindChild("btn_exit");
        if (tempTran != null)
        {
            btn_exit = tempTran.GetComponent<UIButton>();
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// 添加UI进场效果
    /// </summary>
    void OnEnable()
    {
        // The countdown sprite stays hidden until continue is pressed.
        ui_TimeCount.gameObject.SetActive(false);
        Global.GUIMgr.UIAddLRInEffect(btn_goon.gameObject, -500f, 0.3f, 0.1f);
        Global.GUIMgr.UIAddLRInEffect(btn_exit.gameObject, -500f, 0.3f, 0.15f);
    }

    /// <summary>
    /// 设置UI初始位置，避免切换场景或重新进入场景时，UI错位
    /// </summary>
    void OnDisable()
    {
        btn_goon.transform.localPosition = new Vector3(500, btn_goon.transform.localPosition.y, 0);
        btn_exit.transform.localPosition = new Vector3(500, btn_exit.transform.localPosition.y, 0);

        // Resets the count for the next pause; the field's initial value applies only before the
        // first disable.
        m_TimeCount = (int)CountID.CountID_3;
        ui_TimeCount.spriteName = string.Format("count_{0:D1}",m_TimeCount);
    }

    public void TimeCount()
    {
        ui_TimeCount.gameObject.SetActive(true);
        ui_TimeCount.spriteName = string.Format("count_{0:D1}", m_TimeCount);
        // Each number pops from double size back to normal over one second, and the tween's finish
        // callback is TimeCount, which runs the next step.
        ui_TimeCount.transform.localScale = Vector3.one * 2;
        TweenScale.Begin(ui_TimeCount.gameObject, 1f, Vector3.one);
        EventDelegate.Add(ui_TimeCount.GetComponent<TweenScale>().onFinished, TimeCount);

        // The sprite shows the value before this step's decrement, and the close path runs once
        // the count has fallen below CountID_1.
        if (m_TimeCount < (int)CountID.CountID_1)
        {
            m_TimeCount = (int)CountID.CountID_1;
            ClosePanel();
        }
        else
        {
            m_TimeCount--;
            Global.AudioMgr.PlayEOM((ushort)EOMTable.Countdown, true, false);
        }
    }

    public void ClosePanel()
    {
        Global.CurState = GameState.Gaming;
        Global.MainPlayerMgr.IsSlowDownEnable = true;
        Global.GUIMgr.ClosePanelView("Tips_PauseForm");
    }

    public void OnGoonClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
        btn_goon.transform.localPosition = new Vector3(500, btn_goon.transform.localPosition.y, 0);
        btn_exit.transform.localPosition = new Vector3(500, btn_exit.transform.localPosition.y, 0);
        m_TimeCount = (int)CountID.CountID_3;
        TimeCount();
    }

    public void OnExitClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
        Global.GUIMgr.OpenPanelView("MainForm");
        Global.MainPlayerMgr.IsSlowDownEnable = false;
        Global.CurState = GameState.GameRestart;
    }
}
