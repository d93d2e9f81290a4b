/*
 * Runs a pick-a-card reward panel. On enable it draws one random reward for each of six reward
 * types and turns every card face down. Clicking a card flips it and fills in all card faces. The
 * cheapest reward is then moved onto the clicked card, so the gold credited is the lowest cost
 * among the cards. The credit goes through Recv_OnGetFightReward with a locally built success
 * result, then a delayed dialog whose confirm button turns all cards face up and shows the get-all
 * button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tips_FightRewardForm : MonoBehaviour
{

    private Transform m_Tran;
    private Transform m_bgTrans;

    public Transform go_GetAllReward;
    public UILabel Label_TxtShow;

    private int m_CurDayIndex;
    private int m_CurMinIndex;
    private int m_TotalCost;

    private Transform[] go_List;
    private GameObject[] go_BtnCardBack;
    private UILabel[] Labels_count;
    private UISprite[] Sprites_ItemPic;

    void Awake()
    {
        m_Tran = transform;

        m_bgTrans = m_Tran.FindChild("bg");

        Transform tempTran = null;
        tempTran = m_Tran.FindChild("go_List");
        if (tempTran != null)
        {
            // Arrays are sized by the child count of go_List, and each slot is filled from a child
            // named card1, card2 and so on; a slot with no matching child stays null.
            go_List = new Transform[tempTran.childCount];

            go_BtnCardBack = new GameObject[tempTran.childCount];
            Labels_count = new UILabel[tempTran.childCount];
            Sprites_ItemPic = new UISprite[tempTran.childCount];

            for (int card = 0; card < tempTran.childCount; card++)
            {
                go_List[card] = tempTran.FindChild("card" + (card + 1));
                if (go_List[card] != null)
                {
                    go_BtnCardBack[card] = go_List[card].FindChild("btn_cardback").gameObject;
                    go_BtnCardBack[card].GetComponent<BoxCollider>().enabled = true;
                    Labels_count[card] = go_List[card].FindChild("Label_count").GetComponent<UILabel>();
                    Sprites_ItemPic[card] = go_List[card].FindChild("item_pic").GetComponent<UISprite>();
                }
            }
        }
    }

    /// <summary>
    /// 添加UI进场效果
    /// </summary>
    void OnEnable()
    {
        Global.GUIMgr.UIAddUDInEffect(gameObject, -1000f, 0.3f, 0.1f, true);

        if (m_bgTrans != null)
        {
            m_bgTrans.gameObject.SetActive(true);
        }

        UpdateBtnVisiable(false);

        Label_TxtShow.text = "请选择一张卡片点击！";
        // m_TotalCost must be zeroed before ChooseShowData, which adds each drawn cost to it.
        m_TotalCost = 0;

        ChooseShowData();

        InitCard();
    }

    void Start()
    {

    }

    void OnDisable()
    {
        // Parks the panel at y 1000 while inactive, so a later enable starts its slide from the
        // same place.
        m_Tran.localPosition = new Vector3(m_Tran.localPosition.x, 1000, 0);
    }

    private void InitCard()
    {
        for (int i = 0; i < go_List.Length; i++)
        {
            // A 180 degree turn about Y shows the card back; RotateCard turns it to 0 to show the
            // face.
            go_List[i].transform.localEulerAngles = new Vector3(0, 180, 0);
        
            go_BtnCardBack[i].SetActive(true);
            go_BtnCardBack[i].GetComponent<UIButton>().defaultColor = Color.white;
            UpdateAllCardBoxCollider(true);
        }
    }

    private ArrayList m_ItemList;
    private List<FightRewardData> m_RewardDataList;

    /// <summary>
    /// Draws rewards for types 11 through 16 in order, one random entry per type, so list entry i
    /// belongs to card i; there can be at most six cards, and each type must return at least one
    /// entry.
    /// </summary>
    private void ChooseShowData()
    {
        m_RewardDataList = new List<FightRewardData>();

        for (int i = 0; i < 6; i++)
        {
            m_ItemList = Global.DataMgr.GetRewardDataByType((ushort)(11 + i));
            int index = Random.Range(0, m_ItemList.Count);

            RRewardData data = m_ItemList[index] as RRewardData;
            FightRewardData dataTmp = new FightRewardData();
            dataTmp.id = data._ID;
            dataTmp.cost = data._GoldNum;
            dataTmp.picID = data._ItemID;
            m_TotalCost += data._GoldNum;
            m_RewardDataList.Add(dataTmp);
        }
    }

    /// <summary>
    /// Fills every face while tracking, in m_CurMinIndex, the cheapest positive cost below 1000; if
    /// none qualifies the index keeps its earlier value. Example: costs 50, 20, 80 with card 0
    /// clicked give m_CurMinIndex 1, and cards 0 and 1 swap faces so card 0 shows 20.
    /// </summary>
    private void UpdateDataShow(int index)
    {
        int curMinNum = 1000;
        for (int i = 0; i < go_List.Length; i++)
        {
            FightRewardData data = m_RewardDataList[i];
            if (data == null)
            {
                continue;
            }

            if (data.picID > 0)
            {
                Sprites_ItemPic[i].atlas = Global.GUIMgr.ItemAtlas;
                Sprites_ItemPic[i].spriteName = string.Format("Item{0:D4}", data.picID);
                Sprites_ItemPic[i].MakePixelPerfect();
            }

            if (data.cost > 0)
            {
                if (curMinNum > data.cost)
                {
                    curMinNum = data.cost;
                    m_CurMinIndex = i;
                }
                Labels_count[i].text = data.cost.ToString();
            }
        }
        // Only the shown sprites and counts swap; m_RewardDataList keeps its order, and the credit
        // reads m_CurMinIndex.
        if (m_CurMinIndex != index)
        {   
            if (m_RewardDataList[m_CurMinIndex].picID > 0)
            {
                Sprites_ItemPic[index].spriteName = string.Format("Item{0:D4}", m_RewardDataList[m_CurMinIndex].picID);
                Sprites_ItemPic[index].MakePixelPerfect();
            }

            if (m_RewardDataList[index].picID > 0)
            {
                Sprites_ItemPic[m_CurMinIndex].spriteName = string.Format("Item{0:D4}", m_RewardDataList[index].picID);
                Sprites_ItemPic[m_CurMinIndex].MakePixelPerfect();
            }
            Labels_count[index].text = m_RewardDataList[m_CurMinIndex].cost.ToString();
            Labels_count[m_CurMinIndex].text = m_RewardDataList[index].cost.ToString();
        }
        // The result is built here and passed straight to the receive handler, so no request
        // leaves this panel.
        ActionResult result = new ActionResult();
        result["resultStatus"] = ConstPreference.ActionData_CorrectCode.ToString();
        Recv_OnGetFightReward(result);
    }

    public void OnGetRewardClick()
    {
        Debug.Log(UIButton.current.name + ":Click");
        Global.PurchaseMgr.Purchase_Order(12);
    }

    public void OnBtnCloseClick()
    {
        if (gameObject.activeInHierarchy == true)
        {
            Global.GUIMgr.UIAddUDOutEffect(gameObject, 1000f, 0.3f, 0.1f, new EventDelegate(OnCloseFinished));
        }
    }

    private void Recv_OnGetFightReward(ActionResult result)
    {
        // A status other than the correct code is only logged; the gold is added either way.
        int returnResult = int.Parse(result["resultStatus"]);
        if (returnResult != ConstPreference.ActionData_CorrectCode)
        {
            Debug.Log(result["resultStatus"] + ":" + result["errorInfo"]);
        }

        string content = null;
        Global.DataMgr.UserData.Gold += m_RewardDataList[m_CurMinIndex].cost;
        content = string.Format("获得{0}+{1}", "魂石", m_RewardDataList[m_CurMinIndex].cost);
        // The dialog appears after half a second, the same length as the card flip tween.
        StartCoroutine("DelayShowDialog", content);
    }

    private IEnumerator DelayShowDialog(string content)
    {
        yield return new WaitForSeconds(0.5f);
        Global.ShowOkDialog(content, "领取成功", true, "确认", new Tips_ComfirmForm.FunctionCallback(OnBtnComform));
    }

    public void OnCloseFinished()
    {
        Global.GUIMgr.ClosePanelView("Tips_FightRewardForm");
    }

    #region 翻牌相关

    public void OnCardClick()
    {
        string name = UIButton.current.transform.parent.name;
        // The card index comes from the last character of the parent's name, so "card3" gives 2;
        // this covers only names ending in one digit.
        int cardIndex = int.Parse(name.Substring(name.Length - 1, 1)) - 1;

        // RotateCard runs first so all colliders are off before the reward is credited, which
        // stops a second card being picked.
        RotateCard(cardIndex);
        UpdateDataShow(cardIndex);
    }

    private void UpdateBtnVisiable(bool isShow)
    {
        go_GetAllReward.gameObject.SetActive(isShow);
    }

    private void RotateCard(int index, bool is2Front = true)
    {
        float HALF_TIME = 0.5f;
        TweenRotation tweenRotation = TweenRotation.Begin(go_List[index].gameObject, HALF_TIME, Quaternion.Euler(new Vector3(0, (is2Front == true ? 0 : 180), 0)));
        // At 0.25 s, halfway through the 0.5 s tween, the card is edge-on, so OnRotationHalf hides
        // the back button then. Turning to the face disables every collider; turning to the back
        // enables them.
        StartCoroutine("OnRotationHalf", index);

        UpdateAllCardBoxCollider(!is2Front);
    }

    private IEnumerator OnRotationHalf(int index)
    {
        yield return new WaitForSeconds(0.25f);
        go_BtnCardBack[index].SetActive(false);
    }

    private void OnBtnComform()
    {
        UpdateBtnVisiable(true);

        // Turns every card face up, including the one already flipped, and leaves all colliders
        // disabled.
        for (int i = 0; i < go_List.Length; i++)
        {
            RotateCard(i, true);
        }
    }

    private void UpdateAllCardBoxCollider(bool isEnable)
    {
        for (int i = 0; i < go_BtnCardBack.Length; i++)
        {
            go_BtnCardBack[i].GetComponent<BoxCollider>().enabled = isEnable;
        }
    }
    #endregion
}
