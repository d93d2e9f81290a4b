/*
 * Shows one row per achievement entry by cloning a template row and keeping the clones for reuse;
 * every row is refreshed when the form is enabled, a single row can be refreshed by achievement
 * id, and the back button opens the main form.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 成就界面：每条成就数据一个 _AchievementItem（由模板 item 复制）
/// </summary>
public class AchievementForm : MonoBehaviour
{
    public _AchievementItem item;
    private List<_AchievementItem> m_Items = new List<_AchievementItem>();

    void OnEnable()
    {
        UpdateAllView();
    }

    public void UpdateAllView()
    {
        List<AchievementData> list = Global.DataMgr.AchievementList;
        for (int i = 0; i < list.Count; i++)
        {
            // A row is cloned only when the data outgrows the rows made so far; each clone sits
            // 100 units below the one before, so index 3 goes to y = -300.
            if (i == m_Items.Count)
            {
                GameObject obj = (GameObject)Instantiate(item.gameObject);
                obj.transform.parent = item.transform.parent;
                obj.transform.localPosition = new Vector3(0f, -100f * i, 0f);
                obj.SetActive(true);
                m_Items.Add(obj.GetComponent<_AchievementItem>());
            }
            m_Items[i].UpdateItemView(list[i]);
        }
    }

    public void UpdateOneItemData(ushort id)
    {
        List<AchievementData> list = Global.DataMgr.AchievementList;
        int index = list.FindIndex(data => data._ID == id);
        m_Items[index].UpdateItemView(list[index]);
    }

    public void OnBtnBackClick()
    {
        Global.GUIMgr.OpenPanelView("MainForm");
    }
}
