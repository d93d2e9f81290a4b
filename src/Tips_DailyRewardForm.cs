/*
 * Daily login reward panel. UpdateRewardIndex sets the current day, moves the highlight to it and
 * labels all seven days. The claim button slides the panel out and marks today's reward as taken.
 * It then passes a locally built success result to Recv_OnGetDailyReward, which grants that day's
 * reward from the type-1 reward list loaded in Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class Tips_DailyRewardForm : MonoBehaviour 
{
    public Transform go_selectEffect;
    public UILabel[] Labels_DayList;

    private int m_CurDayIndex;
    private Transform m_Tran;
    private ArrayList m_ItemList;
    private int[] m_RewardTags=new int[7];

    void Awake()
    {
        m_Tran = transform;
    }

    void Start () 
    {
        // The list is filled in Start, so a claim needs Start to have run; it must hold an entry
        // for each day index up to 6.
        m_ItemList = Global.DataMgr.GetRewardDataByType(1);
    }
	
    void OnEnable()
    {
        Global.GUIMgr.UIAddUDInEffect(this.gameObject, -1000, 0.3f, 0.1f, true, null);
    }

    void OnDisable()
    {
        m_Tran.localPosition = new Vector3(m_Tran.localPosition.x, 1000, 0);
    }

    /// <summary>
    /// Index is zero-based and must be under 7, the size the loop assumes for Labels_DayList. For
    /// example, index 2 marks days 1 and 2 as claimed and labels the rest with their day number.
    /// </summary>
    public void UpdateRewardIndex(int index)
    {
        m_CurDayIndex = index;
        go_selectEffect.position = Labels_DayList[m_CurDayIndex].transform.parent.position;
        go_selectEffect.gameObject.SetActive(true);

        for (int i = 0; i < 7; i++)
        {
            if (i < m_CurDayIndex)
            {
                Labels_DayList[i].text = "已领取";
            }
            else if (i > m_CurDayIndex)
            {
                Labels_DayList[i].text = string.Format("第{0}天", (i + 1));
            }
            else
            {
                Labels_DayList[i].text = string.Format("第{0}天", (i + 1));
            }
        }
    }

    public void OnGetRewardClick()
    {
        Debug.Log(UIButton.current.name + ":Click");

        go_selectEffect.gameObject.SetActive(false);
        Global.GUIMgr.UIAddUDOutEffect(this.gameObject, 1000, 0.3f, 0.1f, new EventDelegate(this.OnCloseFinished));

        ActionResult data = new ActionResult();
        // Builds the result locally in the same shape as a server reply; the day index travels
        // under the "userId" key.
        data["resultStatus"] = ConstPreference.ActionData_CorrectCode.ToString();
        Global.DataMgr.UserData.IsGetTodayReward = true;

        data["userId"] = m_CurDayIndex.ToString();
        Recv_OnGetDailyReward(data);
    }

    void Recv_OnGetDailyReward(ActionResult result)
    {
        // A status other than ActionData_CorrectCode logs the status and error fields and grants
        // nothing.
        int code = int.Parse(result["resultStatus"]);
        if (code != ConstPreference.ActionData_CorrectCode)
        {
            Debug.Log(result["resultStatus"]+":"+result["errorInfo"]);
            return;
        }

        m_CurDayIndex =  int.Parse(result["userId"]) ;
        // Days past the seventh keep getting the seventh day's reward.
        if (m_CurDayIndex > 6)
        {
            m_CurDayIndex = 6;
        }
        int curRewardNum = 0;

        RRewardData data = m_ItemList[m_CurDayIndex] as RRewardData;

        Global.GUIMgr.ShowAchievementTip(ConstString.TXT_GET_REWARD_SUCC[m_CurDayIndex]);
        // Only the first positive field is granted, checked in order: gold, diamonds, apples,
        // item, hero. The gold and diamond branches also report the bonus to analytics.
        if(data._GoldNum>0)
        {
            curRewardNum = data._GoldNum;
            Global.DataMgr.UserData.Gold += curRewardNum;
            Umeng.GA.Bonus(curRewardNum, Umeng.GA.BonusSource.Source2);
            TDGAVirtualCurrency.OnReward(curRewardNum, ConstString.REWARD_REASONS[0]);
        }
        else if(data._DiamondNum > 0)
        {
            curRewardNum = data._DiamondNum;
            Umeng.GA.Bonus("钻石", curRewardNum, 0f, Umeng.GA.BonusSource.Source2);
            Global.DataMgr.UserData.Diamond += curRewardNum;
        }
        else if (data._AppleNum > 0)
        {
            curRewardNum = data._AppleNum;
            Umeng.GA.Bonus("龙果", curRewardNum, 0.00f, Umeng.GA.BonusSource.Source2);
            Global.DataMgr.UserData._AppleNum += curRewardNum;
        }
        else if (data._ItemID > 0)
        {
            RItemData itemdata = Global.DataMgr.GetItemDataById(data._ItemID);
           Global.DataMgr.UserData._OwnItemIDList.Add(itemdata._ID);
        }
        else if (data._HeroID > 0 )
        {
            Global.DataMgr.UserData.AddOwnHero(data._HeroID, 0);
        }
        // Reports the claim through UpdateGetReward whichever branch ran, including when no field
        // was positive.
        Global.DataMgr.UserData.UpdateGetReward(true);
    }

    public void OnCloseFinished()
    {
        Global.GUIMgr.ClosePanelView("Tips_DailyRewardForm");
    }
}

/// <summary>
/// Plain data holder with an ID, a cost and a picture ID.
/// </summary>
class FightRewardData
{
    public UInt16 id;
    public int cost;
    public int picID;
}
