/*
 * Plays a plot conversation one line at a time, alternating the right and left dialogs and
 * starting with the right. Each line slides in, and when the slide ends a five-second timer shows
 * the next order; tapping skips the wait. When no plot exists for the current order, the manager
 * is told the plot is over one frame later. Disabling resets the order to 1 and parks both dialogs
 * off screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tips_PlotDialogForm : MonoBehaviour
{
	public UILabel Label_Left_Speak;
	public UILabel Label_Right_Speak;
    public UILabel Label_Left_Speaker;
    public UILabel Label_Right_Speaker;
    public UITexture Texture_Left_Head;
	public UITexture Texture_Right_Head;
	public Transform go_left_Dialog;
	public Transform go_right_Dialog;
	private Transform m_Tran;
	private bool m_IsLeft = false;
	private List<RPlotData> plotList;

	private int m_CurOrder = 1;

	// Use this for initialization
	void Awake () 
	{
		m_Tran = transform;
	}

	void Start()
	{

	}

	void OnEnable()
	{
        m_IsLeft = false;
        // Clears any timer left from a previous showing before restarting at m_CurOrder.
        StopAllCoroutines();
		UpdatePlotShow(m_CurOrder);
	}

	void OnDisable()
	{
		go_left_Dialog.transform.localPosition = new Vector3(-800, go_left_Dialog.transform.localPosition.y, 0);
		go_right_Dialog.transform.localPosition = new Vector3(800, go_right_Dialog.transform.localPosition.y, 0);
		m_CurOrder = 1;
	}

	#region 首页对话框处理

	public void UpdatePlotShow(int order)
	{
		RPlotData curPlotData = Global.PlotMgr.GetPlotByOrder(order);
		if (curPlotData == null)
		{
			StartCoroutine("WaitPlotOver");
			return;
		}
		if (m_IsLeft)
		{
			UpdateLeftDialog(curPlotData);
		}
		else
		{
			UpdateRightDialog(curPlotData);
		}
		// Side and order advance only when a line was found, so after the null case m_CurOrder
		// stays at the missing order.
		m_IsLeft = !m_IsLeft;
		m_CurOrder++;
	}

	private void UpdateLeftDialog(RPlotData curPlotData)
	{
		// Snaps the dialog back to x -800 so each line slides in from the same place.
		go_left_Dialog.transform.localPosition = new Vector3(-800, go_left_Dialog.transform.localPosition.y, 0);

		Texture_Left_Head.mainTexture = Global.PlotMgr.GetPlotHeadTextureByID(curPlotData._SpeakerID);
		Label_Left_Speak.text = curPlotData._SpeakContent;
		Global.GUIMgr.UIAddLRInEffect(go_left_Dialog.gameObject, 800f, 0.3f, 0.1f, true, new EventDelegate(OnFinished));
	}

	private void UpdateRightDialog(RPlotData curPlotData)
	{
		go_right_Dialog.transform.localPosition = new Vector3(800, go_right_Dialog.transform.localPosition.y, 0);

		Texture_Right_Head.mainTexture = Global.PlotMgr.GetPlotHeadTextureByID(curPlotData._SpeakerID);
		Label_Right_Speak.text = curPlotData._SpeakContent;
		Global.GUIMgr.UIAddLRInEffect(go_right_Dialog.gameObject, -800f, 0.3f, 0.1f, false, new EventDelegate(OnFinished));
	}

	private void OnFinished()
	{
		StartCoroutine(NextDialog());
	}

	private IEnumerator NextDialog()
	{
		yield return new WaitForSeconds(5f);
		UpdatePlotShow(m_CurOrder);
	}

    public void OnNextPlotDialog()
    {
        // Cancels the pending five-second timer so the line isn't advanced twice.
        StopAllCoroutines();
        TypewriterEffect speakerTypeWrite = null;
        // m_IsLeft was already flipped after the last line, so true means the right dialog is the
        // one typing; raising its speed to 300 characters a second finishes it quickly.
        if (m_IsLeft)
        {
            speakerTypeWrite = Label_Right_Speak.GetComponent<TypewriterEffect>();
        }
        else
        {
            speakerTypeWrite = Label_Left_Speak.GetComponent<TypewriterEffect>();
        }
        if (speakerTypeWrite != null)
        {
            speakerTypeWrite.charsPerSecond = 300;
        }
		UpdatePlotShow(m_CurOrder);
    }

    public void OnBtnPassClick()
    {
        OnNextPlotDialog();
    }

    private IEnumerator WaitPlotOver()
    {
        // Waits one frame before flagging the plot as over.
        yield return 1;

        Global.PlotMgr.IsCurPlotOver = true;
    }
    #endregion
}
