/*
 * Runs the newbie guide as a fixed sequence of steps: a step may show only when its position in
 * GUIDE_STEPS equals the saved progress counter. OpenGuide shows the mask one frame later through
 * a coroutine on Main. CloseGuide hides the mask and advances the counter. As a result each step
 * shows once, and steps complete in list order.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 新手引导：按 GUIDE_STEPS 的顺序逐步显示 Tips_MaskGuide，每步只显示一次；
/// 已完成的步数存于 RUserData.CurNewbieGuideID（前7步完成前战斗按钮由引导开启）
/// </summary>
public class GuideManager
{
    /// <summary>
    /// The order of this list, not the GuideState values, decides the sequence; for example,
    /// progress 3 allows only ItemForm_BtnBuy.
    /// </summary>
    private static GuideState[] GUIDE_STEPS = {
        GuideState.HeroForm_BtnNext, GuideState.SeceneForm_BtnSelect, GuideState.SceneForm_BtnOpen,
        GuideState.ItemForm_BtnBuy, GuideState.ItemForm_BtnNext, GuideState.FightForm_BtnSkill, GuideState.FightForm_BtnBoom,
        GuideState.HeroForm_BtnLvUp, GuideState.HeroForm_BtnEquip, GuideState.EquipForm_BtnStrengh, GuideState.HeroForm_BtnPet,
        GuideState.PetForm_BtnFeedPet, GuideState.PetForm_BtnBack, GuideState.HeroForm_BtnNext2, GuideState.SceneForm_BtnOpen2,
        GuideState.ItemForm_BtnBuy2, GuideState.ItemForm_BtnNext2 };

    /// <summary>
    /// 轮到该步引导时为true
    /// </summary>
    public bool IsCanOpen(GuideState state)
    {
        // A state missing from the list yields -1. Once the counter passes the last index, 16, no
        // step matches.
        return System.Array.IndexOf(GUIDE_STEPS, state) == Global.DataMgr.UserData.CurNewbieGuideID;
    }

    public void OpenGuide(GuideState state, Transform target)
    {
        if (IsCanOpen(state))
        {
            Main.Instance.StartCoroutine(ShowGuide(state, target));
        }
    }

    /// <summary>
    /// 下一帧显示引导遮罩（打开界面时会关闭其他界面）：亮框对准目标，说明取 NEWBIE_GUIDE_CONTENTS[(int)state]
    /// </summary>
    private IEnumerator ShowGuide(GuideState state, Transform target)
    {
        yield return null;
        // Checked again after the wait because the step may have been closed during that frame.
        if (!IsCanOpen(state))
        {
            yield break;
        }
        Global.GUIMgr.OpenPanelView("Tips_MaskGuide");
        Tips_MaskGuide guide = Global.GUIMgr.UIFormList["Tips_MaskGuide"].DisplayObject.GetComponent<Tips_MaskGuide>();
        guide.go_LightRect.position = target.position;
        guide.UpdateGuideDialog((int)state);
    }

    /// <summary>
    /// 完成当前步：关闭遮罩，进入下一步
    /// </summary>
    public void CloseGuide(GuideState state, Transform target)
    {
        if (!IsCanOpen(state))
        {
            return;
        }
        Global.GUIMgr.ClosePanelView("Tips_MaskGuide");
        Global.DataMgr.UserData.CurNewbieGuideID++;
    }
}
