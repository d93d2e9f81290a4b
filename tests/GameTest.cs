// The tests boot the game through the Player's own boot code (GameHost), one fresh PlayerPrefs folder a test.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new instance is built for each test and disposed after it; tests run one at a time because
/// they share the static Global and EngineHost state.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        // A fresh GUID folder per test keeps saved data from leaking between tests.
        EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Billing.BillingSdk.PaidForTests = false;
    }

    public void Dispose()
    {
        // Also reset here, so a paid test cannot leave payment on for the next one.
        Billing.BillingSdk.PaidForTests = false;
    }

    /// <summary>
    /// Read at each access, so it follows the data loaded by the latest boot.
    /// </summary>
    protected static RUserData User
    {
        get { return Global.DataMgr.UserData; }
    }

    protected static void Boot()
    {
        GameHost.Boot();
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// 依次点击当前打开界面中的按钮，并确认没有异常
    /// </summary>
    protected static void Click(params string[] buttonNames)
    {
        foreach (string buttonName in buttonNames)
        {
            // GameHost.Click returns false when no active button has that name; clicks stop at the
            // first failure.
            Assert.True(GameHost.Click(buttonName), "no active button " + buttonName);
            Assert.Empty(EngineHost.Exceptions);
        }
    }

    /// <summary>
    /// 启动, 开始, 领第一天的每日奖励, 回到主界面
    /// </summary>
    protected static void ToMainMenu()
    {
        Boot();
        Click("btn_start");
        EngineHost.Run(1);
        Click("btn_getReward");
        EngineHost.Run(6);
    }

    protected static bool IsOpen(string formName)
    {
        // True only when the form is visible, not merely loaded.
        return Global.GUIMgr.IsFormVisible(formName);
    }

    protected static T Form<T>(string formName) where T : Component
    {
        return Global.GUIMgr.UIFormList[formName].DisplayObject.GetComponent<T>();
    }
}
