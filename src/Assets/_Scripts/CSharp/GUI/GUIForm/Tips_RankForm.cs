/*
 * Shows a ranking panel that slides in from the side and asks the server for the ranking list each
 * time it is enabled. The reply is expected back through UpdateAllData, which fills one row per
 * item slot and then the player's own rank and score.
 */
using GameServer.Pack;
using System;
using UnityEngine;

public class Tips_RankForm : MonoBehaviour
{
    public UILabel Label_MyScore;
    public UILabel Label_MyRank;
    public UILabel[] Labels_UserName;
    public UILabel[] Labels_Score;
    public Transform[] ItemChildren;

    private Transform m_Tran;

    private void Awake()
    {
        this.m_Tran = base.transform;
    }

    private void OnDisable()
    {
        // Puts the panel back at the x offset of 800 before the next slide-in on enable.
        this.m_Tran.localPosition = new Vector3(800f, this.m_Tran.localPosition.y, 0f);
    }

    private void OnEnable()
    {
        Global.GUIMgr.UIAddLRInEffect(this.m_Tran.gameObject, -800f, 0.3f, 0.1f, false, new EventDelegate(this.OnUIInFinished));
        Global.DataMgr.UserData.Send_GetRankingList();
    }

    public void OnBtnCloseClick()
    {
        Global.GUIMgr.ClosePanelView("Tips_RankForm");
    }

    private void OnUIInFinished()
    {
    }

    private void Start()
    {
    }

    public void UpdateAllData(RspRankingPack rankData)
    {
        this.UpdateRankingList(rankData);
        this.UpdateMySelfRanking(rankData);
    }

    public void UpdateMySelfRanking(RspRankingPack rankData)
    {
        this.Label_MyRank.text = rankData.MySelfRank.ToString();
        this.Label_MyScore.text = rankData.MySelfScore.ToString();
    }

    public void UpdateRankingList(RspRankingPack rankData)
    {
        // The reply and the slot count both cap the rows filled. With 7 entries and 20 slots, rows
        // 0–6 are filled and rows 7–19 are blanked below, so names from an earlier list do not
        // remain.
        int num = Mathf.Min(rankData.RankDataList.Count, this.ItemChildren.Length);
        for (int i = 0; i < num; i++)
        {
            this.Labels_UserName[i].text = rankData.RankDataList[i].UserName;
            this.Labels_Score[i].text = rankData.RankDataList[i].Score.ToString();
        }
        if (num <= 20)
        {
            for (int j = num; j < 20; j++)
            {
                this.Labels_UserName[j].text = string.Empty;
                this.Labels_Score[j].text = string.Empty;
            }
        }
    }
}
