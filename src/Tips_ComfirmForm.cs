/*
 * Reusable dialog with a confirm button and an optional cancel button. Each Show call lays out the
 * buttons, labels and optional item picture, then stores the callbacks. UpdateCenterLabel sizes
 * the text box and background from the message length. A click slides the dialog out, and the
 * tween's finish handler runs the stored callback and closes the panel.
 */
using UnityEngine;

public class Tips_ComfirmForm : MonoBehaviour 
{
    public UILabel Label_Title;
    public UILabel Label_Center;
    public UILabel BtnLabel_Comfirm;
    public UILabel BtnLabel_Cancel;
    public UISprite Sprites_ItemPic;
    public UISprite Sprite_BGBottom;
    public UISprite Sprite_BGCenter;
    public GameObject Btn_Confirm;
    public GameObject Btn_Cancel;
    public GameObject go_bg;

    private Transform m_Tran;

    private FunctionCallback ComfirmCallback;
    private FunctionCallback CancelCallback;

    void Awake()
    {
        m_Tran = transform;
    }

    void Start()
    {
    }

    void OnEnable()
    {
        Global.GUIMgr.UIAddUDInEffect(this.gameObject, -10*80, 0.3f, 0.1f, true, null);
        go_bg.SetActive(true);
    }

    void OnDisable()
    {
        m_Tran.localPosition = new Vector3(m_Tran.localPosition.x, 10 * 80, 0);
    }

    /// <summary>
    /// One-button form: the confirm button is centred and cancel is hidden; Comfirmcb runs only
    /// after the slide-out finishes. Always returns true.
    /// </summary>
    public bool ShowOkDialog(string ShowInfo,string TitleInfo = "",bool isShowItem = false,string OKInfo = "确认",FunctionCallback Comfirmcb = null)
    {
        m_Tran.gameObject.SetActive(true);

        Btn_Confirm.transform.localPosition = new Vector3(0,Btn_Confirm.transform.localPosition.y,0);
        Btn_Confirm.gameObject.SetActive(true);
        Btn_Cancel.transform.localPosition = new Vector3(0, Btn_Cancel.transform.localPosition.y, 0); ;
        Btn_Cancel.gameObject.SetActive(false);

        Label_Title.text = TitleInfo;
        BtnLabel_Comfirm.text = OKInfo;
        Sprites_ItemPic.gameObject.SetActive(isShowItem);
        UpdateCenterLabel(ShowInfo,isShowItem);


        // Stored callbacks stay set until the next Show call replaces them.
        ComfirmCallback = Comfirmcb;

        return true;
    }

    /// <summary>
    /// Two-button form: confirm sits at x -80 and cancel at x +80.
    /// </summary>
    public bool ShowOkAndCancelDialog(string ShowInfo, string TitleInfo = "", bool isShowItem = false, string OKInfo = "确认",string CancelInfo = "取消", FunctionCallback Comfirmcb = null,FunctionCallback Cancelcb = null)
    {
        m_Tran.gameObject.SetActive(true);
  
        Btn_Confirm.transform.localPosition = new Vector3(-10*8, Btn_Confirm.transform.localPosition.y, 0);
        Btn_Confirm.gameObject.SetActive(true);
        Btn_Cancel.transform.localPosition = new Vector3(10 * 8, Btn_Cancel.transform.localPosition.y, 0);
        Btn_Cancel.gameObject.SetActive(true);

        Label_Title.text = TitleInfo;
        BtnLabel_Comfirm.text = OKInfo;
        BtnLabel_Cancel.text = CancelInfo;
        Sprites_ItemPic.gameObject.SetActive(isShowItem);
        UpdateCenterLabel(ShowInfo,isShowItem);

        ComfirmCallback = Comfirmcb;
        CancelCallback = Cancelcb;

        return true;
    }

    void UpdateCenterLabel(string ShowInfo,bool isShowItem)
    {
        // Estimates line count at ten characters per line, rounded up. For example, 35 characters
        // give 4 lines and a label height of 100, or 150 with the item picture, which adds two
        // blank lines above the text.
        int count = Mathf.CeilToInt(ShowInfo.Length * 0.1f);
        if (isShowItem)
        {
            ShowInfo = "\n\n" + ShowInfo;
            Label_Center.height = 25*(count+2);
        }
        else
        {
        	Label_Center.height = 25*count;
        }
        Label_Center.text = ShowInfo;
        // Beyond four lines, each extra line grows the backgrounds by 25 and moves the buttons
        // down and the title up by 15. For example, 6 lines give heights of 310 and 250, buttons
        // at y -95 and the title at y 125.
        if(count > 4)
        {
            Sprite_BGBottom.height = 260+25*(count-4);
            Sprite_BGCenter.height = 200+25*(count-4);
            Btn_Confirm.transform.localPosition = new Vector3(Btn_Confirm.transform.localPosition.x,-65-15*(count-4),0);


            Btn_Cancel.transform.localPosition = new Vector3(Btn_Cancel.transform.localPosition.x,-65-15*(count-4), 0);

            Label_Title.transform.localPosition = new Vector3(Label_Title.transform.localPosition.x,95+15*(count-4),0);
        }
        else
        {
            Sprite_BGBottom.height = 260;
            Sprite_BGCenter.height = 200;
            Btn_Confirm.transform.localPosition = new Vector3(Btn_Confirm.transform.localPosition.x,-65, 0);
            Btn_Cancel.transform.localPosition = new Vector3(Btn_Cancel.transform.localPosition.x,-65, 0);
            Label_Title.transform.localPosition = new Vector3(Label_Title.transform.localPosition.x,95,0);
        }
    }

    public void OnComfirmClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
        go_bg.SetActive(false);
        Global.GUIMgr.UIAddUDOutEffect(this.gameObject, 80 * 10, 0.3f, 0.1f, new EventDelegate(OnComfirmFinished));
    }

    public void OnCancelClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
        // Hides the backdrop at once, before the slide-out tween.
        go_bg.SetActive(false);
        Global.GUIMgr.UIAddUDOutEffect(this.gameObject, 80 * 10, 0.3f, 0.1f, new EventDelegate(OnCancelFinished));
    }

    public void OnComfirmFinished()
    {
        if (ComfirmCallback != null)
        {
            ComfirmCallback();
        }
        Global.GUIMgr.ClosePanelView("Tips_ComfirmForm");
    }

    public void OnCancelFinished()
    {
        // Cancelling from a paused game resumes play before the callback runs.
        if (Global.CurState == GameState.GamePause)
        {
            Global.CurState = GameState.Gaming;
        }

        if (CancelCallback != null)
        {
            CancelCallback();
        }

        Global.GUIMgr.ClosePanelView("Tips_ComfirmForm");
    }

    /// <summary>
    /// Parameterless callback type used by both Show methods.
    /// </summary>
    public delegate void FunctionCallback();
}
