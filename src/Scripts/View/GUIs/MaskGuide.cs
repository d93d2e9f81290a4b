/*
 * Positions and fills a newbie-guide dialog: the id picks its height and text from two tables, and
 * the dialog slides in from x -800 on every update.
 */
using UnityEngine;

public class Tips_MaskGuide : MonoBehaviour {
	
	public UILabel Label_intro;
	public Transform go_Dialog;
	public Transform go_LightRect;
	private Transform m_Tran;

	private int m_curId = 1;

	// Use this for initialization
	void Awake () {
		m_Tran = transform;
	}
	
	void Start()
	{

	}
	
	void OnEnable()
	{

	}
	
	void OnDisable()
	{
		go_Dialog.transform.localPosition = new Vector3(-800, 0, 0);
	}

	public void UpdateGuideDialog(int id, bool isShow = true)
	{
		m_curId = id;
		// id must be a valid index into both GUIDE_DIALOG_POSY and NEWBIE_GUIDE_CONTENTS.
		int posY = ConstPreference.GUIDE_DIALOG_POSY[id];
		go_Dialog.transform.localPosition = new Vector3(-800, posY, 0);
		go_Dialog.gameObject.SetActive(isShow);
		Label_intro.text = ConstString.NEWBIE_GUIDE_CONTENTS[id];
		Global.GUIMgr.UIAddLRInEffect(go_Dialog.gameObject, 800f, 0.3f, 0.1f, true);
	}
}
