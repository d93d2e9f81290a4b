/*
 * Loading panel that shows a random hero picture and a random tip, and spins a loading icon every
 * frame. It closes itself when the fight finishes initialising, which also enables player movement
 * and opens plot dialog 1.
 */
using UnityEngine;
using System.Collections;

public class Tips_LoadingForm : MonoBehaviour
{
	public Transform go_loading;
	public UISprite Sprite_hero;
	public UISprite Sprite_TipsBg;
	public UILabel Label_tips;
	public float Rotate_Speed = 10f;

    private ArrayList m_ItemList;
	private int m_curPageNum;

    void Awake()
    {
        Main.Instance.OnFightInitFinished += OnClose;
    }

    void OnEnable()
    {
        UpdateAll();
    }

    void OnDisable()
    {
    }

    private void UpdateHero()
    {
		// Random.Range with ints excludes the upper bound, so the +1 lets the draw reach
		// MAX_HERO_NUM, with names from ui_hero001 upward.
		string heroName = string.Format("ui_hero{0:D3}", Random.Range(1, ConstPreference.MAX_HERO_NUM + 1));
		Sprite_hero.spriteName = heroName;
		Sprite_hero.MakePixelPerfect();
	}

    private void UpdateTips()
    {
		int tipsNum = Global.GUIMgr.DepartStringPerLine(Label_tips, ConstString.TIPS[Random.Range(0, ConstString.TIPS.Length)], 20);
		// The tip background grows 40 units for each line returned by the split.
		Sprite_TipsBg.height = tipsNum * 40;
	}

    private void UpdateAll()
	{
		UpdateTips();
		UpdateHero();
	}

    void OnClick()
    {
		UpdateAll();
	}

    void OnClose()
    {
        Global.GUIMgr.ClosePanelView("Tips_LoadingForm");
        Global.MainPlayerMgr.IsOpenMove = true;
        Global.PlotMgr.OpenPlotDialog(1);
    }

	void Update()
	{
		if (go_loading != null)
		{
			// The turn is in degrees per frame, so its speed follows the frame rate.
			go_loading.transform.Rotate(Vector3.back, Rotate_Speed);
		}
	}
}
