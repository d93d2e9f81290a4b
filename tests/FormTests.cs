using System.Linq;
using UnityEngine;
using Xunit;

public class FormTests : GameTest
{
    /// <summary>
    /// 界面名, 然后打开时(OnEnable及Awake/Start)由代码填写的标签
    /// </summary>
    static readonly string[][] MenuForms =
    {
        new[] { "StartForm" },
        new[] { "MainForm" },
        new[] { "HeroSelectForm", "Label_gold", "Label_heroName", "Label_level", "Label_atk", "Label_cost" },
        new[] { "PetSelectForm", "Label_gold", "Label_pet_name", "Label_pet_level", "Label_apple_num" },
        new[] { "SelectSceneLvForm", "Label_MainTitle", "Label_name" },
        new[] { "ItemSelectForm", "Label_Gold", "Label_name", "Label_cost" },
        new[] { "AchievementForm", "Label_name", "Label_details", "Label_rewardNum" },
        new[] { "Tips_ComfirmForm" },
        new[] { "Tips_DailyRewardForm", "Label_day" },
        new[] { "Tips_SettingForm", "Label_BGM", "Label_Plot", "Label_Version" },
        new[] { "Tips_ShopForm", "Label_Gold", "Label_gift1_soul", "Label_soulGift_get" },
        new[] { "Tips_PayForm" },
        new[] { "Tips_MailForm", "Label_title" },
        new[] { "Tips_RankForm", "Label_MyRank", "Label_MyScore", "Label_name" },
        new[] { "Tips_StrenghForm" },
        new[] { "Tips_AchievementTip" },
        new[] { "Tips_AboutForm" },
        new[] { "Tips_HelpForm" },
        new[] { "Tips_LoadingForm", "Label_tips" },
        new[] { "Tips_MaskGuide" },
    };

    static readonly string[][] FightForms =
    {
        new[] { "FightForm", "Label_Score", "Label_Gold" },
        new[] { "Tips_PlotDialogForm", "Label_Right_Speak" },
        new[] { "Tips_PauseForm" },
        new[] { "Tips_ReliveForm", "Label_ReliveTime" },
        new[] { "Tips_FightRewardForm", "Label_TxtShow" },
        new[] { "FightResultForm", "Label_FinalScore", "Label_FinalGold" },
    };

    static void OpenEach(string[][] forms)
    {
        foreach (string[] form in forms)
        {
            Global.GUIMgr.OpenPanelView(form[0]);
            EngineHost.Run(GameHost.ClickSeconds);
            Assert.True(EngineHost.Exceptions.Count == 0, form[0] + ": " + string.Join("\n", EngineHost.Exceptions));
            Assert.True(IsOpen(form[0]), form[0] + " is not open");
            UILabel[] labels = Global.GUIMgr.UIFormList[form[0]].DisplayObject.GetComponentsInChildren<UILabel>();
            foreach (string label in form.Skip(1))
            {
                Assert.True(labels.Any(l => l.name == label && !string.IsNullOrEmpty(l.text)), form[0] + "/" + label + " is empty");
            }
            if (form[0].StartsWith("Tips"))
            {
                Global.GUIMgr.ClosePanelView(form[0]);
            }
        }
    }

    [Fact]
    public void EveryFormOpensAndFillsItsLabels()
    {
        Boot();
        Click("btn_start");
        OpenEach(MenuForms);

        Global.GUIMgr.OpenPanelView("MainForm");
        EngineHost.Run(GameHost.ClickSeconds);
        Click("btn_start_normal", "btn_next", "btn_Scene01", "btn_open", "btn_next");
        Assert.True(IsOpen("FightForm"));
        OpenEach(FightForms);
    }
}
