// The PVP match: opened by the main menu's BtnFriend, played against the AI, back to the menu.
using UnityEngine;
using Xunit;

public class PvpTests
{
    static void OpenMatch()
    {
        GameRun.StartToMenu(GameRun.PassedSave());
        GameRun.Click("BtnFriend", 2f);
        Assert.Equal(GameType.PVP, _GameManager._inst.gameType);
        Assert.True(UIPVPFightPanel._inst.gameObject.activeInHierarchy);
    }

    static void AssertBackInMenu()
    {
        Assert.False(UIPVPFightPanel._inst.gameObject.activeSelf);
        Assert.True(UIMainMenuPanel._inst.gameObject.activeSelf);
        Assert.Equal(EGameStateType.Game, Singleton<GameMain>.Instance.StateType);
    }

    [Fact]
    public void BothSidesShootUntilOutOfArrowsAndTheNextMatchStartsClean()
    {
        OpenMatch();
        FighterData me = _GameManager._inst.FighterDataPlayer1, ai = _GameManager._inst.FighterDataPlayer2;
        for (int i = 0; i < 5; i++)
        {
            EngineHost.Press();
            EngineHost.Run(2f);
            EngineHost.Release();
            EngineHost.Run(2.5f);
        }
        Assert.Equal(0, me.Arrow);
        Assert.Equal(0, ai.Arrow);
        // An unmoved aim hits the bullseye of the middle target; the AI hits its rings by its accuracy.
        Assert.Equal(50, me.AllScore);
        Assert.InRange(ai.AllScore, 10, 50);
        string screen = EngineHost.Show();
        Assert.Contains("Player1_Score: \"50\"", screen);
        Assert.Contains("Player2_Score: \"" + ai.AllScore + "\"", screen);
        EngineHost.Run(4f);
        AssertBackInMenu();

        // The next match starts with none of these arrows in its targets.
        GameRun.Click("BtnFriend", 2f);
        Assert.Equal(3, _GameManager._inst.TargetList.Count);
        Assert.Empty(_GameManager._inst.TargetParent.GetComponentsInChildren<Arrow>(true));
    }

    [Fact]
    public void TimeUpEndsTheMatch()
    {
        OpenMatch();
        EngineHost.Run(30f);
        Assert.Equal(0, _GameManager._inst.FighterDataPlayer2.Arrow);
        Assert.Equal(5, _GameManager._inst.FighterDataPlayer1.Arrow);
        EngineHost.Run(33f);
        AssertBackInMenu();
    }
}
