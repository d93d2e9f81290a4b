/*
 * Row view for one achievement. UpdateItemView stores the data and shows the name, details and
 * reward. The claim button hands the stored entry to AchieveMgr with state 2, then asks GUIMgr to
 * redraw the row by id.
 */
using System;
using UnityEngine;

public class _AchievementItem : MonoBehaviour
{
    public UILabel Label_name;
    public UILabel Label_details;
    public UILabel Label_rewardNum;
    public Transform Go_alreadyGet;
    public UIButton Btn_getReward;
    public UISprite Sprite_RewardType;
    private AchievementData tempData;

    public void OnBtnGetRewardClick()
    {
        Global.AchieveMgr.UpdateAchievementState(this.tempData.Type, this.tempData._Index, 2);
        Global.GUIMgr.UpdateAchievementItem(this.tempData._ID);
    }

    public void UpdateItemView(AchievementData data)
    {
        this.tempData = data;
        this.Label_name.text = data._AchieveName;
        this.Label_details.text = data._Details;
        this.Label_rewardNum.text = data._RewardNum.ToString();
        this.Sprite_RewardType.spriteName = ConstString.TAG_UI_MONEY[data._RewardType];
        // State 0 shows neither the claim button nor the collected mark, state 1 shows the claim
        // button, and state 2 shows the collected mark. For states 1 and 2 the reward count moves
        // up to y=30.
        this.Go_alreadyGet.gameObject.SetActive(data._State == 2);
        this.Btn_getReward.gameObject.SetActive(data._State == 1);
        if (data._State != 0)
        {
            this.Label_rewardNum.transform.localPosition = new Vector3(190f, 30f, 0f);
        }
        else
        {
            this.Label_rewardNum.transform.localPosition = new Vector3(190f, 0f, 0f);
        }
    }
}
