/*
 * Mail panel that slides in on enable and requests the notice list. UpdateNoticeData later fills
 * one slot per received notice. Clicking a mail expands it by pushing the following slots down,
 * and clicking the same open mail again collapses the list.
 */
using UnityEngine;
using GameServer.Pack;

public class Tips_MailForm : MonoBehaviour {

	private Transform m_Tran;
	public UILabel[] Labels_Title;
	public UILabel[] Labels_Content;
	public Transform[] Go_MailParent;
	public Transform[] Go_Body;
	public Transform[] Go_SpriteNewTag;
	private bool m_IsOpenContent = false;
	private int m_CurIndex = -1;

	// Use this for initialization
	void Awake () {
		m_Tran = transform;
	}

	void Start()
	{
		
	}

	void OnEnable()
	{
		Global.GUIMgr.UIAddLRInEffect(m_Tran.gameObject, -800f, 0.3f, 0.1f, false, new EventDelegate(OnUIInFinished));
		
		Global.DataMgr.UserData.Send_GetNoticeList();
	}

	void OnUIInFinished()
	{
		
	}

	void OnDisable()
	{
		m_Tran.localPosition = new Vector3(800, m_Tran.localPosition.y, 0);
	}

	public void UpdateNoticeData(RspNoticePack rspNoticePack)
	{
		for (int i = 0; i < rspNoticePack.NoticeDataList.Count; i++)
		{
			UpdateOneNoticeData(i, rspNoticePack.NoticeDataList[i]);
		}
		
		// With fewer than five notices, the unused slots up to index 5 are hidden, so
		// Go_MailParent needs six entries.
		if (rspNoticePack.NoticeDataList.Count < 5)
		{
			for (int i = rspNoticePack.NoticeDataList.Count; i < 6; i++)
			{
				Go_MailParent[i].gameObject.SetActive(false);
			}	
		}
	}

	private void UpdateOneNoticeData(int index, NoticeData data)
	{
		Go_MailParent[index].gameObject.SetActive(true);
		Labels_Title[index].text = data.Title;
		Global.GUIMgr.DepartStringPerLine(Labels_Content[index], data.Content, 10);

		UpdateNoticeStatus(index);
	}

	private void UpdateNoticeStatus(int index)
	{
		Go_SpriteNewTag[index].gameObject.SetActive(true);
	}

	private void UpdateNoticeContent(int index, bool isOpen)
	{
		Go_Body[index].gameObject.SetActive(isOpen);
		Go_SpriteNewTag[index].gameObject.SetActive(false);

		//更新下一条信息的禁显隐
		for (int i = 0; i < Go_Body.Length; i++)
		{
			if (i == index)
			{
				continue;
			}

			Go_Body[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// index is one past the clicked mail. Every slot is first laid out at y = 70 - i*80 (70, -10,
	/// -90, -170, -250). To expand, slots from index on drop 160 more; clicking mail 1 moves slots
	/// 2 to 4 to -250, -330 and -410.
	/// </summary>
	void UpdateItemPosition(int index)
	{
		Vector3 tempPos = Vector3.zero;
		// The list collapses only when the clicked mail is the one opened last and it is still
		// open.
		if (index-1 == m_CurIndex && m_IsOpenContent == true)
		{
			for (int i = 0; i < 5; i++)
			{
				tempPos = Go_MailParent[i].localPosition;
				Go_MailParent[i].localPosition = new Vector3(tempPos.x, 70 - i * 80, tempPos.z);
			}
			m_IsOpenContent = false;
		}
		else
		{
			for (int i = 0; i < 5; i++)
			{
				tempPos = Go_MailParent[i].localPosition;
				Go_MailParent[i].localPosition = new Vector3(tempPos.x, 70 - i * 80, tempPos.z);
			}

			for (int i = index; i < 5; i++)
			{
				tempPos = Go_MailParent[i].localPosition;
				Go_MailParent[i].localPosition = new Vector3(tempPos.x, tempPos.y - 160, tempPos.z);
			}
			m_IsOpenContent = true;
		}
		UpdateNoticeContent(index-1, m_IsOpenContent);
	}


	public void OnBtnCloseClick()
	{
		Global.GUIMgr.ClosePanelView("Tips_MailForm");
	}

	public void OnBtnMailClick()
	{
		string name = UIButton.current.name;
		// The mail index is the last character of the button name, so names must end in a single
		// digit.
		int index = int.Parse(name.Substring(name.Length - 1, 1));
		Debug.Log( index + ":Click");
		UpdateItemPosition(index+1);
		// Recorded after the layout so UpdateItemPosition compares against the previous click.
		m_CurIndex = index;
	}

	
}
