/*
 * Offers a paid revive after death. On enable it stops the camera shake, slides the panel down,
 * shows the revives used out of 3 and enables a number tween. A countdown driven by tween-finish
 * callbacks steps a sprite down, and at zero ClosePanel slides the panel out and opens the result
 * form. Clicking revive instead closes the panel and places purchase order 20.
 */
using UnityEngine;

public class Tips_ReliveForm : MonoBehaviour
{
    public UILabel Label_ReliveTime;
    public UIButton Btn_Relive;
    public TweenScale TweenScale_Num;
    private Transform m_Tran;
    private Transform m_bgTrans;
    /// <summary>
    /// Counter for the countdown sprite; OnDisable and OnReliveClick set it back to 5.
    /// </summary>
    private int m_TimeCount = 4;
    private UISprite ui_TimeCount;
    private void Awake()
    {
        this.m_Tran = base.transform;
        this.m_bgTrans = this.m_Tran.FindChild("bg");
        Transform timeCount = this.m_Tran.FindChild("ui_TimeCount");
        if (timeCount != null)
        {
            this.ui_TimeCount = timeCount.GetComponent<UISprite>();
        }
    }

    public void ClosePanel()
    {
        if (this.m_bgTrans != null)
        {
            this.m_bgTrans.gameObject.SetActive(false);
        }
        if (this.Btn_Relive != null)
        {
            this.Btn_Relive.enabled = false;
        }
        Global.GUIMgr.UIAddUDOutEffect(base.gameObject, 800f, 0.3f, 0.1f, new EventDelegate(this.OnCloseFinished));
    }

    public void OnCloseFinished()
    {
        Global.GUIMgr.OpenResultForm();
    }

    private void OnDisable()
    {
        this.m_Tran.localPosition = new Vector3(this.m_Tran.localPosition.x, 800f, 0f);
        base.CancelInvoke();
        // Reset so the next countdown starts at count_5 again, and the sprite shows that value in
        // the meantime.
        this.m_TimeCount = 5;
        this.ui_TimeCount.spriteName = string.Format("count_{0:D1}", this.m_TimeCount);
    }

    private void OnEnable()
    {
        Global.CameraEffectMgr.StopShakeEffect();
        Global.GUIMgr.UIAddUDInEffect(base.gameObject, -800f, 0.3f, 0.1f, true, null);
        if (this.m_bgTrans != null)
        {
            this.m_bgTrans.gameObject.SetActive(true);
        }
        this.Label_ReliveTime.text = string.Format("[ff0000]{0}/3[-]", Global.CharacterMgr.CurSceneReliveTime);
        this.Btn_Relive.enabled = true;
        this.TweenScale_Num.enabled = true;
    }

    public void OnReliveClick()
    {
        this.m_TimeCount = 5;
        Debug.Log(UIButton.current.name + ":Click");
        Global.GUIMgr.ClosePanelView("Tips_ReliveForm");
        Global.PurchaseMgr.Purchase_Order(20);
    }

    private void Start()
    {
    }

    public void TimeCount()
    {
        // Trace from 5: successive calls show count_5 through count_1, each time scaling the
        // sprite from 2x down to 1x over one second and decrementing. The call after count_1 sees
        // 0 and closes the panel.
        if (this.m_TimeCount < 1)
        {
            this.m_TimeCount = 0;
            this.ClosePanel();
        }
        else
        {
            this.ui_TimeCount.spriteName = string.Format("count_{0:D1}", this.m_TimeCount);
            this.ui_TimeCount.transform.localScale = Vector3.one * 2f;
            TweenScale.Begin(this.ui_TimeCount.gameObject, 1f, Vector3.one);
            this.m_TimeCount--;
            Global.AudioMgr.PlayEOM((ushort)EOMTable.Countdown, true, false);
            // Re-registers this method on the callback list of the tweener now finishing, which
            // chains each step to the next.
            EventDelegate.Add(UITweener.current.onFinished, new EventDelegate(this.TimeCount));
        }

    }

    private void Update()
    {
    }
}
