// Settings, avatar choice, the GM panel and the rate-us prompt, played through the menus.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsGmRateTests
{
    private static string Screen()
    {
        return EngineHost.Show();
    }

    private static AudioSource Playing(string clip)
    {
        // Returns the last playing source with that clip name, or null if none is playing. With
        // null, the .volume reads below throw and fail the test.
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().LastOrDefault(a => a.clip != null && a.clip.name == clip && a.isPlaying);
    }

    [Fact]
    public void MusicOffStaysOffAfterARestartAndTheStageResultMusicIsSilentAndSoundOffMutesEffects()
    {
        string save = GameRun.PassedSave();
        GameRun.StartToMenu(save);
        GameRun.Click("BtnSetting");
        GameRun.Click("BtnMusic");
        GameRun.Click("BtnSound", 1.5f);
        string screen = Screen();
        // The missing Open images show that both toggles are now off.
        Assert.DoesNotContain("BtnMusicOpen", screen);
        Assert.DoesNotContain("BtnSoundOpen", screen);
        GameRun.Click("BtnSettingClose", 0.1f);
        // Closing the panel plays the fanhui clip. With Sound off it plays, but at volume 0.
        Assert.Equal(0f, Playing("fanhui").volume);
        GameRun.Click("BtnSetting");
        // Sound is switched back on before the restart, so only Music stays off; the check after
        // the restart expects the Sound toggle on.
        GameRun.Click("BtnSound");
        GameRun.Click("BtnSettingClose");

        GameRun.StartToMenu(save);
        GameRun.Click("BtnSetting");
        screen = Screen();
        Assert.DoesNotContain("BtnMusicOpen", screen);
        Assert.Contains("BtnSound/BtnSoundOpen: [setting_on]", screen);
        GameRun.Click("BtnSettingClose");

        // Stage 1 to its result, where the menu music starts: muted with Music off (Sound is on).
        GameRun.PlayStage("BtnMissionParent/1");
        // While the stage is being played, no BGM object exists yet.
        Assert.Null(AudioManager._inst.BGM);
        // These three shots spend stage 1's three arrows, which ends the stage.
        GameRun.Shoot(6f);
        GameRun.Shoot(6f);
        GameRun.Shoot(6f);
        EngineHost.Run(8f);
        Assert.Contains("SuccessPanel", Screen());
        AudioSource music = AudioManager._inst.BGM.GetComponent<AudioSource>();
        Assert.Equal("BGM_LOBBY", music.clip.name);
        Assert.True(music.isPlaying);
        // With Music off, the lobby music still starts but plays at volume 0.
        Assert.Equal(0f, music.volume);
    }

    [Fact]
    public void AChosenFaceIsSavedAndShownOnTheTopBarAfterARestart()
    {
        string save = GameRun.PassedSave();
        GameRun.StartToMenu(save);
        // Face 1 is the starting face.
        Assert.Contains("ImgTop/BtnChooseFace/ImgPlayerFace: [1(Clone)]", Screen());
        GameRun.Click("BtnChooseFace");
        GameRun.Click("FaceGrid/7");
        Assert.Contains("ImgTop/BtnChooseFace/ImgPlayerFace: [7(Clone)]", Screen());
        GameRun.Click("BtnFaceClose");

        GameRun.StartToMenu(save);
        string screen = Screen();
        Assert.Contains("ImgTop/BtnChooseFace/ImgPlayerFace: [7(Clone)]", screen);
        Assert.Contains("PlayerFace/PlayerFaceBG/Image: [7(Clone)]", screen);
        // After the restart the face panel is closed.
        Assert.DoesNotContain("pkUIFacePanel", screen);
    }

    [Fact]
    public void TheGmPanelDoublesCoinsDiamondsAndLivesUnlocksToATypedStageAndWipesTheSave()
    {
        string save = GameRun.PassedSave();
        GameRun.StartToMenu(save);
        // Without GAME_GM the menu has no GM button. The menu is started again after the variable
        // is set so that the button appears.
        Assert.DoesNotContain("BtnGM", Screen());
        Environment.SetEnvironmentVariable("GAME_GM", "1");
        try
        {
            GameRun.StartToMenu(save);
            GameRun.Click("BtnGM");
            GameRun.Click("BtnDoubleCoin");
            GameRun.Click("BtnDoubleDiamond");
            GameRun.Click("BtnDoubleLive");
            GameRun.Click("BtnNoWind");
            string screen = Screen();
            // Doubling takes coins from 2000 to 4000 and lives from 3 to 6, shown above the
            // maximum of 3.
            Assert.Contains("Txt_PlayerMoney: \"4000\"", screen);
            Assert.Contains("Txt_PlayerDiamond: \"1\"", screen);
            Assert.Contains("Txt_PlayerHP: \"6/3\"", screen);
            Assert.Contains("BtnNoWind/ChooseNoWind: [gm_on]", screen);
            Assert.True(UIManager._inst.GM_NoWind);
            Assert.True(EngineHost.Type("InputUnlockStage", "12"));
            // Unlocking to 12 marks stages 1 to 11 as won with three stars and makes 12 the
            // current stage, as the map shows after the restart.
            GameRun.Click("BtnUnlockStage");
            GameRun.Click("BtnGMClose");

            GameRun.StartToMenu(save);
            screen = Screen();
            Assert.Contains("Txt_PlayerMoney: \"4000\"", screen);
            Assert.Contains("BtnMissionParent/11/ImgStar: [star_3]", screen);
            Assert.Contains("BtnMissionParent/12: [point_now_normal]", screen);
            Assert.Contains("BtnMissionParent/13/ImgLock: [lock]", screen);

            GameRun.Click("BtnGM");
            GameRun.Click("BtnRestart");
            // Restart removes the saved keys themselves, not only the values on screen.
            Assert.False(PlayerPrefs.HasKey("PlayerMoney"));
            Assert.False(PlayerPrefs.HasKey("ChallengeMissionData"));
        }
        finally
        {
            // Cleared in finally so later tests start without the GM button.
            Environment.SetEnvironmentVariable("GAME_GM", null);
        }
    }

    [Fact]
    public void TheRateUsPromptComesOnceAfterClearingStage25AndAt50WhereOkOpensTheStore()
    {
        // ClearedSave(24) leaves stages 1 to 24 won, so stage 25 is open.
        GameRun.StartToMenu(GameRun.ClearedSave(24));
        // Stage 25 won with 10 points: the rabbit (right, down), then the deer as it passes.
        GameRun.PlayStage("BtnMissionParent/25");
        GameRun.Shoot(6f, (300f, 0f, 1.8f), (0f, -300f, 0.5f));
        EngineHost.Run(0.5f);
        GameRun.Shoot(6f, (0f, -300f, 0.2f));
        GameRun.Shoot(6f);
        GameRun.Shoot(6f);
        GameRun.Shoot(6f);
        EngineHost.Run(6f);
        Assert.Contains("SuccessPanel/SP_BG/TxtSP_Score: \"10\"", Screen());
        // The result screen itself does not show the prompt.
        Assert.DoesNotContain("This_Ga: [rateus_bg]", Screen());

        // Next opens stage 26's panel, which asks; Close only hides the prompt.
        GameRun.Click("BtnSP_Next", 2f);
        Assert.Contains("pkUIRateUsPanel/This_Ga: [rateus_bg]", Screen());
        GameRun.Click("BtnClose");
        Assert.DoesNotContain("This_Ga: [rateus_bg]", Screen());
        // Close opens no URL.
        Assert.Empty(Application.OpenedURLs);

        // Once: with stage 25 the last stage loaded again, the next panel does not ask.
        GameRun.Click("SMD_BtnClose");
        GameRun.Click("BtnMissionParent/25");
        GameRun.Click("SMD_BtnClose");
        GameRun.Click("BtnMissionParent/26");
        // The prompt must stay hidden even though this panel is the one that asked before.
        Assert.DoesNotContain("This_Ga: [rateus_bg]", Screen());

        // Stages 26..50 saved as won (not played here); after stage 50 OK opens the store page.
        GameRun.Click("SMD_BtnClose");
        for (int i = 26; i <= 50; i++)
        {
            // Marks each stage won with three stars directly in the save, without playing it.
            SaveManager._inst.ChallengeMissionDataChange(i, 3);
        }
        // Opening stage 50's panel and then stage 51's does what Next did after stage 25: stage 50
        // is the last one loaded when the next panel opens.
        GameRun.Click("BtnMissionParent/50");
        GameRun.Click("SMD_BtnClose");
        GameRun.Click("BtnMissionParent/51");
        Assert.Contains("pkUIRateUsPanel/This_Ga: [rateus_bg]", Screen());
        GameRun.Click("BtnOK");
        // OK opens exactly one URL, the store page, and closes the prompt.
        Assert.Equal("https://play.google.com/store/apps/details?id=YOUR_APP_ID", Application.OpenedURLs.Single());
        Assert.DoesNotContain("This_Ga: [rateus_bg]", Screen());
    }
}
