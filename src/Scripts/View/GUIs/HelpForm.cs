/*
 * Shows a help panel that slides in from the side on enable and slides out when closed, then the
 * GUI manager closes it.
 */
using UnityEngine;

public class Tips_HelpForm : MonoBehaviour
{

    private Transform m_Tran;

    void Awake()
    {
        m_Tran = transform;
    }

    void Start()
    {

    }

    /// <summary>
    /// 添加UI进场效果
    /// </summary>
    void OnEnable()
    {
        Global.GUIMgr.UIAddLRInEffect(gameObject, -800f, 0.3f, 0.1f);
    }

    /// <summary>
    /// 设置UI初始位置，避免切换场景或重新进入场景时，UI错位
    /// </summary>
    void OnDisable()
    {
        m_Tran.localPosition = new Vector3(800, m_Tran.localPosition.y, 0);
    }

    public void OnBtnCloseClick()
    {
        // The panel is closed only in OnCloseFinished, once the out effect ends.
        Global.GUIMgr.UIAddLROutEffect(gameObject, 800f, 0.3f, 0.1f, new EventDelegate(OnCloseFinished));
    }

    private void OnCloseFinished()
    {
        Global.GUIMgr.ClosePanelView("Tips_HelpForm");
    }
}
