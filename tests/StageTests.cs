// Playing a stage: stage 1 from the challenge map, three arrows (hit, miss, hit), the result,
// the coins and lives, the saved stars and the map afterwards.
using System.Globalization;
using UnityEngine;
using Xunit;

public class StageTests
{
    /// <summary>
    /// Full hierarchy path of the stage buttons. Map checks append a stage number and a child name
    /// to it.
    /// </summary>
    private const string MapButtons = "UIManager/pkUIMainMenuPanel/ImgContent/pkUIChallengePanel/ChallengeMap/MapContent/BtnMissionParent/";

    [Fact]
    public void Stage1_HitMissHit_TwoStars_CoinsLifeAndStarsSaved()
    {
        GameRun.StartToMenu(GameRun.PassedSave());
        Assert.Equal(3, SaveManager._inst.playerData.NowHP);

        GameRun.Click(MapButtons + "1", 1f);
        Assert.Contains("SMD_TxtTitle: \"LEVEL1\"", EngineHost.Show());
        GameRun.Click("SMD_BtnPlay", 0.5f);
        // Play takes one life up front: 3 becomes 2.
        Assert.Equal(2, SaveManager._inst.playerData.NowHP);
        Assert.Contains("Txt_PlayerHP: \"2/3\"", EngineHost.Show());
        // The 5.5-second run lets the stage finish loading before its state is checked.
        EngineHost.Run(5.5f);

        Assert.Equal(GameType.PVE, _GameManager._inst.gameType);
        Assert.Equal(1, _GameManager._inst.NowStageData.StageID);
        Assert.Single(_GameManager._inst.TargetList);
        Assert.Equal(3, UIPVEFightPanel._inst.NowArrows);
        Assert.True(Player._inst.enabled);

        GameRun.Shoot(4f);
        Assert.Equal(10, UIPVEFightPanel._inst.NowPoint);
        Assert.Equal(2, UIPVEFightPanel._inst.NowArrows);
        // The shot camera is gone and the world and scope cameras are back.
        Assert.True(_GameManager._inst.MainCamera.gameObject.activeSelf);
        Assert.True(_GameManager._inst.AimCamera.gameObject.activeSelf);

        // The aim moves 5 to the right over 2 seconds, so this arrow misses and the score stays
        // 10.
        GameRun.Shoot(6f, (5, 0, 2f));
        Assert.Equal(10, UIPVEFightPanel._inst.NowPoint);
        Assert.Equal(1, UIPVEFightPanel._inst.NowArrows);

        GameRun.Shoot(10f);
        Assert.Equal(20, UIPVEFightPanel._inst.NowPoint);
        // 20 points give two stars.
        Assert.Equal(2, UIPVEFightPanel._inst.ResultStar);
        string result = EngineHost.Show();
        Assert.Contains("TxtSP_Score: \"20\"", result);
        Assert.Contains("ImgSP_Star: [result_star_2]", result);
        // The stage pays 100 coins: 2000 + 100 = 2100.
        Assert.Contains("TxtSP_Money: \"100\"", result);

        Assert.Equal(2100, SaveManager._inst.playerData.PlayerMoney);
        // Winning gives back the life spent on Play: 2 becomes 3.
        Assert.Equal(3, SaveManager._inst.playerData.NowHP);
        Assert.Equal(2, SaveManager._inst.playerData.ChallengeMissionData[1]);
        // The saved mission data holds stage 1's two stars as the text 2.
        Assert.Equal("2", PlayerPrefs.GetString("ChallengeMissionData"));

        GameRun.Click("BtnSP_Menu", 3f);
        string map = EngineHost.Show();
        Assert.Contains(MapButtons + "1/ImgStar: [star_2]", map);
        Assert.Contains(MapButtons + "2: [point_now_normal]", map);
        Assert.Contains("Txt_PlayerHP: \"3/3\"", map);
        Assert.DoesNotContain("pkUIPVEFightPanel", map);
        // Going back to the menu clears the fight state.
        Assert.False(_GameManager._inst.OnceGameStart);
        Assert.Empty(_GameManager._inst.TargetList);
    }

    [Fact]
    public void Stage3_OnADeviceWithADecimalComma_TargetsStandAtTheirDataPositions()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so this passes only if stage data is read
        // the same way under any culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            GameRun.StartToMenu(GameRun.ClearedSave(2));
            GameRun.PlayStage(MapButtons + "3");
            // Stage 3's line places its targets at z 26.5 and 36.5.
            Assert.Equal(26.5f, _GameManager._inst.TargetList[0].transform.localPosition.z);
            Assert.Equal(36.5f, _GameManager._inst.TargetList[1].transform.localPosition.z);
        }
        finally
        {
            // Restored so other tests run under the original culture.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
