// The start: title, then the main menu with its top bar and the challenge map.
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TitleThenMenuShowsTheSaveAndTheMap()
    {
        string save = GameRun.PassedSave();
        // The same save is started twice; the second run must show the same menu as the first.
        for (int run = 0; run < 2; run++)
        {
            GameRun.Start(save);
            Assert.Contains("GGT_Txt: \"Loading……\"", EngineHost.Show());
            // Clicking the title screen moves on to the menu.
            GameRun.Click("GaGameTitle", 1f);
            string ui = EngineHost.Show();
            Assert.DoesNotContain("GGT_Txt", ui);
            Assert.Contains("Txt_PlayerMoney: \"2000\"", ui);
            Assert.Contains("Txt_PlayerDiamond: \"0\"", ui);
            Assert.Contains("Txt_PlayerHP: \"3/3\"", ui);
            // Stage 1 is the current stage and stage 2 is still locked.
            Assert.Contains("BtnMissionParent/1: [point_now_normal]", ui);
            Assert.Contains("BtnMissionParent/2/ImgLock: [lock]", ui);
        }
    }
}
