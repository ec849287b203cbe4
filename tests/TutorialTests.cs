// A new save plays the tutorial from the title; passing it opens the map with stage 1 at 3 stars.
using UnityEngine;
using Xunit;

public class TutorialTests
{
    // The first press after a wind lesson only starts the draw (Player.Ani_X), so it is let go and drawn again.
    static void Shoot(float aim = 0f)
    {
        for (int i = 0; i < 2 && Player._inst.CurPlayerState != PlayerState.Aim; i++)
        {
            if (i > 0) { EngineHost.Release(); EngineHost.Run(1f); }
            EngineHost.Press();
            EngineHost.Run(3f);
        }
        // Aims against the wind (it blows toward -x).
        EngineHost.Move(aim, 0f);
        EngineHost.Run(0.2f);
        EngineHost.Move(0f, 0f);
        EngineHost.Release();
        EngineHost.Run(6f);
    }

    static void Tap()
    {
        EngineHost.Press();
        EngineHost.Run(0.05f);
        EngineHost.Release();
        EngineHost.Run(2f);
    }

    [Fact]
    public void NewSavePlaysTutorialThenMap()
    {
        string save = GameRun.NewSave();
        GameRun.Start(save);
        int money = SaveManager._inst.playerData.PlayerMoney + CoinC.mCoins[1].gold;
        GameRun.Click("GaGameTitle", 5f);
        Assert.Contains("Ga_Top/Txt_TopMessage: \"Hi there!", EngineHost.Show());
        Shoot();
        Assert.Contains("pkUITutorialPanel(Clone)/GaWind/Txt_WindForce: \"1.5\"", EngineHost.Show());
        Tap();
        Shoot(2f);
        Assert.Contains("pkUITutorialPanel(Clone)/GaWind/Txt_WindForce: \"3.0\"", EngineHost.Show());
        Tap();
        Shoot(2f);
        Assert.Contains("ImgPass/mT3: \"Tap to continue\"", EngineHost.Show());
        Tap();
        EngineHost.Run(2f);
        string map = EngineHost.Show();
        Assert.DoesNotContain("pkUITutorialPanel", map);
        Assert.Contains("BtnMissionParent/1/ImgStar: [star_3]", map);
        Assert.Contains("SMD_TxtTitle: \"LEVEL2\"", map);
        Assert.Contains("Txt_PlayerMoney: \"" + money + "\"", map);

        GameRun.Start(save);
        GameRun.Click("GaGameTitle", 3f);
        map = EngineHost.Show();
        Assert.DoesNotContain("pkUITutorialPanel", map);
        Assert.Contains("BtnMissionParent/1/ImgStar: [star_3]", map);
        Assert.Contains("Txt_PlayerMoney: \"" + money + "\"", map);
    }
}
