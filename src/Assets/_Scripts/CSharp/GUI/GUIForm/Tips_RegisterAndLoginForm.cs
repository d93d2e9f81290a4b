/*
 * Login and registration panel that holds user id and password inputs and slides in when enabled;
 * closing goes through the GUI manager by the panel's name.
 */
using UnityEngine;

public class Tips_RegisterAndLoginForm : MonoBehaviour
{
    public UIInput Input_UserId;
    public UIInput Input_Pwd;
    private Transform m_Tran;

    private void Awake()
    {
        this.m_Tran = base.transform;
    }

    private void OnDisable()
    {
        // Puts the panel back at x=800 on disable, so each enable starts the slide-in from that
        // offset.
        base.transform.localPosition = new Vector3(800f, base.transform.localPosition.y, 0f);
    }

    private void OnEnable()
    {
        Global.GUIMgr.UIAddUDInEffect(base.gameObject, -800f, 0.3f, 0.1f, false, null);
    }

    public void OnBtnCancelClick()
    {
    }

    public void OnBtnCloseClick()
    {
        Global.GUIMgr.ClosePanelView("Tips_RegisterAndLoginForm");
    }

    public void OnBtnLoginClick()
    {
    }

    public void OnBtnRegisterClick()
    {
    }

    private void Start()
    {
    }
}
