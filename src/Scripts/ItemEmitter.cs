/*
 * Drops items from a drop group at targetPoint when Draping is called, and destroys itself
 * m_DestoryTime hundredths of a second after it is enabled (20 gives 0.2 s). CreateDrapItem rolls
 * once from 1 to 100 and walks the group's entries, adding up their percentages. It picks the
 * first entry whose running total reaches the roll, then spawns each listed item ID its listed
 * number of times.
 */
using UnityEngine;
using System.Collections;
using System;
//发射道具
public class ItemEmitter : MonoBehaviour
{
    public ushort dropGroupID;
    public Point targetPoint;

    //道具存在时间
    public int m_DestoryTime = 20;

    // Use this for initialization
    void Awake()
    {

    }

    void OnEnable()
    {
        Invoke("DestorySelf", m_DestoryTime * 0.01f);
    }



    void OnDisable()
    {
        CancelInvoke();
    }

    public void DestorySelf()
    {
        Destroy(gameObject);
    }

    //按照掉落组掉落道具
    public void Draping()
    {
        StartCoroutine(CreateDrapItem(dropGroupID, targetPoint));
    }

    //按百分比概率掉落
    private bool IsDrap(int percent)
    {
        int random = UnityEngine.Random.Range(1, 101);
        if (random <= percent)
            return true;
        return false;
    }

    private IEnumerator CreateDrapItem(ushort dropGroupID, Point target)
    {
        int curPercent = 0;
        // A total below the roll at the end of the list drops nothing.
        int random = UnityEngine.Random.Range(1, 101);
        ArrayList drapDataList = Global.DataMgr.GetDropListByGroupID(dropGroupID);
        if (drapDataList == null || drapDataList.Count == 0)
            yield break;
        foreach (RDropData data in drapDataList)
        {
            curPercent += data._Percent;
            // With percents 30 and 50, a roll of 65 passes the first total of 30 and lands on the
            // second total of 80.
            if (random <= curPercent)
            {
                for (int i = 0; i < ConstPreference.Max_DropItem_Num; i++)
                {
                    ushort num = data._itemsNum[i];
                    while (num > 0)
                    {
                        Item item = new Item(data._itemsID[i]);
                        // Waits a frame before placing and registering each item.
                        yield return 1;
                        item.ScreenPos = target;
                        Global.LayerMgr.GetLayer(LayerType.CHARACTER_BULLET_LAYER).Add(ref item);
                        num--;
                    }
                }
                break;
            }
        }
    }

}
