/*
 * Checks that booting shows the start form first and that btn_start replaces it with the main
 * menu.
 */
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootOpensTheStartFormAndItsButtonLeadsToTheMainMenu()
    {
        Boot();
        Assert.True(IsOpen("StartForm"));
        Assert.StartsWith("StartForm", GameHost.Show());

        Click("btn_start");
        Assert.True(IsOpen("MainForm"));
        Assert.False(IsOpen("StartForm"));
    }
}
