// Each stage mode plays to its result; the fight panel's pause, continue, double money, next and retry.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ModesTests
{
    /// <summary>
    /// Read anew on each use, so after a retry or a new stage it is whatever panel _inst holds at
    /// that moment.
    /// </summary>
    static UIPVEFightPanel Panel { get { return UIPVEFightPanel._inst; } }
    /// <summary>
    /// A TargetPrefab kept by a test stays the same object, even if TargetList changes later.
    /// </summary>
    static TargetPrefab Target(int i) { return _GameManager._inst.TargetList[i]; }

    // At the map with the stages before it cleared: the stage's panel, PLAY, then past "go".
    static void Play(int stage)
    {
        // The save has every stage before this one cleared, so the stage is open on the map; stage
        // 1 asks for ClearedSave(0).
        GameRun.StartToMenu(GameRun.ClearedSave(stage - 1));
        GameRun.PlayStage(stage.ToString());
    }

    // Stage 1 played (F11) from its data file holding this line.
    static void PlayLine(string line)
    {
        // The stage data folder sits beside the save file.
        string save = GameRun.PassedSave();
        string dir = Path.Combine(Path.GetDirectoryName(save), "Data", "StageData");
        Directory.CreateDirectory(dir);
        // The file must be written before the game starts and F11 is pressed, or stage 1 keeps its
        // usual data.
        File.WriteAllText(Path.Combine(dir, "1.txt"), line);
        GameRun.StartToMenu(save);
        EngineHost.Key(KeyCode.F11);
        // Gives the F11 key half a second to take effect before the stage is chosen.
        EngineHost.Run(0.5f);
        GameRun.PlayStage("1");
    }

    // Draws, aims the straight shot at a world point, waits for ready, lets go and waits.
    static void Shoot(Vector3 at, float wait = 4f, Func<bool> ready = null)
    {
        Player p = Player._inst;
        // Three seconds of holding is the draw; the next assert fails here if the player never
        // reached Aim.
        EngineHost.Press();
        EngineHost.Run(3f);
        Assert.Equal(PlayerState.Aim, p.CurPlayerState);
        // The scope shift moves the aim linearly in x/z and y/z; a shift of 0.1 measures the slopes.
        p.shift = new Vector2(0.1f, 0.1f);
        EngineHost.Run(0.1f);
        // c is the direction from the arrow's origin to the Cube under the probe shift, and d is
        // the direction to the wanted point.
        Vector3 c = p.Cube.transform.position - p.Ga_ArrowBorn.transform.position;
        Vector3 d = at - p.Ga_ArrowBorn.transform.position;
        // Each probe value is scaled by the slope wanted over the slope measured. For example, if
        // the probe gives c.x/c.z = 0.05 and the point needs d.x/d.z = 0.1, then shift.x = 0.1 *
        // 0.1 / 0.05 = 0.2. This relies on a zero shift aiming straight ahead.
        p.shift = new Vector2(0.1f * d.x / d.z / (c.x / c.z), 0.1f * d.y / d.z / (c.y / c.z));
        EngineHost.Run(0.1f);
        // Waits at most 300 steps of 1/30 s, which is 10 s, for ready. With no ready the shot goes
        // at once.
        for (int i = 0; i < 300 && ready != null && !ready(); i++) EngineHost.Step(1f / 30f);
        EngineHost.Release();
        // The wait after letting go, 4 s by default, lets the arrow land and the score update
        // before the caller checks it.
        EngineHost.Run(wait);
    }

    /// <summary>
    /// Aims high above the targets, which spends an arrow without scoring.
    /// </summary>
    static void Miss() { Shoot(new Vector3(0, 30, 30)); }

    // Runs until the text shows (at most the given seconds), then returns the screen.
    static string RunUntil(string text, float seconds)
    {
        // Polls every 0.1 s. If the text never shows, the Contains below fails the test.
        for (float t = 0; t < seconds && !EngineHost.Show().Contains(text); t += 0.1f) EngineHost.Run(0.1f);
        // Returns this one screen, so later checks all look at the same moment.
        string s = EngineHost.Show();
        Assert.Contains(text, s);
        return s;
    }

    /// <summary>
    /// DeltaAngle folds angles around 0, so an x of 359.5 counts as up (0.5 degrees off). A fallen
    /// target sits at 90.
    /// </summary>
    static bool Up(TargetPrefab t) { return Mathf.Abs(Mathf.DeltaAngle(t.transform.localEulerAngles.x, 0)) < 1f; }

    [Fact]
    public void ZombiesAdvanceWarnAndKill()
    {
        Play(9);
        TargetPrefab z = Target(1);
        float z0 = z.transform.position.z;
        EngineHost.Run(1f);
        // The zombie walks toward the player, along −z.
        Assert.True(z.transform.position.z < z0);
        Assert.True(Panel.RedPanel.color.a > 0);
        Shoot(z.transform.position + new Vector3(0, 1.7f, -0.5f));
        Assert.Equal(10, Panel.NowPoint);
        Assert.Equal(90f, z.transform.localEulerAngles.x, 1);
        // Leaves up to 40 s for the rest of the wave to reach the player.
        RunUntil("pkEffect_youareDead", 40f);
        RunUntil("FailedPanel/FP_BG/TxtFP_Score: \"10\"", 5f);
        Assert.Equal(GameZombieState.Dead, _GameManager._inst._GameZombieState);
    }

    [Fact]
    public void TimedEndsOnTimeUpAndScoreSetsStars()
    {
        Play(3);
        TargetPrefab moving = Target(1);
        // Two hits at the same spot score 20, which is only enough for one star.
        Shoot(new Vector3(-3, 2, 26.5f));
        Shoot(new Vector3(-3, 2, 26.5f));
        Assert.Equal(1, Panel.ResultStar);
        // The looping mover goes on after the shots paused it.
        float x = moving.transform.position.x;
        EngineHost.Run(0.5f);
        Assert.NotEqual(x, moving.transform.position.x);
        // Time up below 3 stars: the supply panel offers 15 s; closing it ends the stage.
        string s = RunUntil("Txt_Number: \"+15S\"", Panel.GameTime + 1f);
        Assert.Contains("Txt_Title: \"NO MORE TIMES\"", s);
        // Closing the offer turns down the extra time.
        GameRun.Click("BtnClose", 0.2f);
        RunUntil("pkEffect_time_up", 1f);
        s = RunUntil("ImgSP_Star: [result_star_1]", 5f);
        Assert.Contains("TxtSP_Score: \"20\"", s);
        // A one-star finish pays the bronze coin value of stage 3.
        Assert.Contains("TxtSP_Money: \"" + CoinC.mCoins[3].bronze + "\"", s);
    }

    [Fact]
    public void AnimalScoresHitPartAndFalls()
    {
        Play(5);
        TargetPrefab rabbit = Target(1);
        Shoot(new Vector3(4.2f, 0.4f, 22.5f));
        Assert.Equal(10, Panel.NowPoint);
        Assert.Equal(90f, rabbit.transform.localEulerAngles.x, 1);
        // These misses spend the remaining arrows, so the stage ends on the single hit.
        for (int i = 0; i < 4; i++) Miss();
        string s = RunUntil("ImgSP_Star: [result_star_1]", 6f);
        Assert.Contains("TxtSP_Score: \"10\"", s);
    }

    [Fact]
    public void HostageBanditScoresHostageKilledFails()
    {
        Play(7);
        TargetPrefab both = Target(0), bandit = Target(1);
        // Holds the shot until the bandit has stood up, so the arrow meets it upright.
        Shoot(new Vector3(-4, 0.9f, 33.5f), 4f, () => Up(bandit));
        Assert.Equal(10, Panel.NowPoint);
        // The short wait is enough to read the hostage message before the screen changes.
        Shoot(new Vector3(-0.6f, 0.9f, 28.5f), 1f, () => Up(both));
        Assert.Contains("Txt_GetScore1: \"OH MY GOD YOU KILLED BENNY\"", EngineHost.Show());
        RunUntil("FailedPanel/FP_BG/TxtFP_Score: \"10\"", 6f);
        Assert.Equal(0, Panel.ResultStar);
        // Retry: the stage's new targets replace the old ones, whose lie-wait timers are stopped.
        Assert.DoesNotContain(GameRun.Logs(() => GameRun.Click("BtnFP_Retry", 8f)), l => l.StartsWith("Exception"));
        Assert.True(_GameManager._inst.OnceGameStart);
    }

    [Fact]
    public void BeehiveRewardStagesUnlockDailyAndEachPaysItsOwn()
    {
        // Stage 77 (10002's second stage) cleared with 77 gold medals, 45 needed.
        GameRun.StartToMenu(GameRun.ClearedSave(77));
        GameRun.Click("10001", 1f);
        Assert.Contains("RewardStage_Txt_BtnDes: \"UNLOCK\"", EngineHost.Show());
        GameRun.Click("RewardStage_BtnSure", 1f);
        Assert.Contains("RewardStage_Txt_Reward: \"2000\"", EngineHost.Show());
        GameRun.Click("RewardStage_BtnSure", 5f);
        // The state is read once the confirm click has started the stage.
        Assert.Equal(2, SaveManager._inst.GetRewardStageState(10001));
        int money = SaveManager._inst.playerData.PlayerMoney;
        // Each rope cut drops its honeycomb: CommonParameterA 500 coins each.
        for (int i = 0; i < 4; i++) Shoot(new Vector3(-6 + 4 * i, 4, 40));
        Miss();
        string s = RunUntil("BP_Txt_Des: \"YOU GET 4 HONEYCOMBS\"", 6f);
        Assert.Contains("BP_Txt_Reward: \"2000\"", s);
        // The balance rises once by the stage's Reward_Coin, matching the 4 × 500 shown.
        Assert.Equal(money + ConfigureManager._inst.Dic_RewardStageData[10001].Reward_Coin, SaveManager._inst.playerData.PlayerMoney);
        // Clearing the events first means only the click below can add the checked event.
        AppsFlyer.ClearEvents();
        GameRun.Click("BP_BtnMenu", 1f);
        Assert.Contains(AppsFlyer.Events, e => e.Name == "click MENU in success screen");

        // In the same session, 10002's hives are new: one rope cut pays its own 1 diamond.
        int diamonds = SaveManager._inst.playerData.PlayerDiamond;
        GameRun.Click("10002", 1f);
        GameRun.Click("RewardStage_BtnSure", 1f);
        GameRun.Click("RewardStage_BtnSure", 5f);
        Shoot(new Vector3(-6, 4, 40));
        for (int i = 0; i < 4; i++) Miss();
        s = RunUntil("BP_Txt_Des: \"YOU GET 1 HONEYCOMBS\"", 6f);
        Assert.Contains("BP_Txt_Reward: \"1\"", s);
        Assert.Equal(diamonds + 1, SaveManager._inst.playerData.PlayerDiamond);
    }

    [Fact]
    public void PauseResumesOrLeavesThenRetry()
    {
        Play(1);
        // The life count starts at 2 here.
        Assert.Equal(2, SaveManager._inst.playerData.NowHP);
        GameRun.Click("BtnReturnMenu", 0.2f);
        // A time scale of 0 is the paused game.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("WV_Txt_Pause: \"YOU WILL LOSE 1 LIFE IF YOU LEAVE\"", EngineHost.Show());
        GameRun.Click("WV_Btn_Resume", 0.2f);
        Assert.Equal(1f, Time.timeScale);
        Shoot(new Vector3(0, 2, 30));
        GameRun.Click("BtnReturnMenu", 0.2f);
        GameRun.Click("WV_Btn_Leave", 0.2f);
        RunUntil("FailedPanel/FP_BG/TxtFP_Score: \"10\"", 6f);
        // Leaving with Leave still takes no life; the retry is what takes one.
        Assert.Equal(2, SaveManager._inst.playerData.NowHP);
        GameRun.Click("BtnFP_Retry", 5f);
        Assert.Equal(1, SaveManager._inst.playerData.NowHP);
        Assert.True(_GameManager._inst.OnceGameStart);
        Assert.Equal(3, Panel.NowArrows);
        Assert.Equal(0, Panel.NowPoint);
    }

    [Fact]
    public void ContinueByVideoGivesArrowsThenWinDoublesMoneyByVideoAndNext()
    {
        Play(1);
        // Three misses use up all the arrows and bring the continue offer.
        for (int i = 0; i < 3; i++) Miss();
        string s = RunUntil("Txt_Number: \"+3\"", 2f);
        Assert.Contains("Txt_Title: \"NO MORE ARROWS\"", s);
        // The video restores the arrow count to 3.
        GameRun.Click("BtnWV", 5f);
        Assert.Equal(3, Panel.NowArrows);
        for (int i = 0; i < 3; i++) Shoot(new Vector3(0, 2, 30));
        s = RunUntil("ImgSP_Star: [result_star_3]", 6f);
        // The coin amount and balance are read after the win but before the video doubles the
        // shown reward.
        int coin = CoinC.mCoins[1].gold, money = SaveManager._inst.playerData.PlayerMoney;
        Assert.Contains("TxtSP_Money: \"" + coin + "\"", s);
        GameRun.Click("BtnSP_Video", 5f);
        Assert.Contains("TxtSP_Money: \"" + 2 * coin + "\"", EngineHost.Show());
        // The shown amount doubles, but the balance gains only one more coin amount.
        Assert.Equal(money + coin, SaveManager._inst.playerData.PlayerMoney);
        GameRun.Click("BtnSP_Next", 2f);
        Assert.Contains("SMD_TxtTitle: \"LEVEL2\"", EngineHost.Show());
    }

    [Fact]
    public void AStepWhoseSwingOrLieWaitRunsBesideItsMoveGoesOnToTheNextStep()
    {
        // First steps: move 2 on x while swinging; wait 0.5 s while lying down for 1.5 s. Second steps: move 2 on x.
        PlayLine("StageID_1,StageType_1,StageMap_1,ArrowNumber_3,Star1_8,Star2_16,Star3_24,WindForce_0,WindDirection_0,TimeLimit_-1,TargetContect_"
            + "Target_6_-3_2_30_1_1_1_0_0_[AnimationNumber:2] [AnimationListMove0:1] [AnimationListRotate0:9] [AnimationListMove1:1] [AnimationListRotate1:0] [MoveDistance:2] [MoveTime:1] [RockAngle:10] [RockTime:0.125],"
            + "Target_6_3_2_30_1_1_1_0_0_[AnimationNumber:2] [AnimationListMove0:5] [AnimationListRotate0:6] [AnimationListMove1:1] [AnimationListRotate1:0] [MoveDistance:2] [MoveTime:1] [StandWaitTime:0.5] [LieTime:0.25] [LieWaitTime:1]");
        EngineHost.Run(1f);
        // After 1 s, both targets are on their second step (index 1). Neither is held back by the
        // swing or lie wait that ran beside its move.
        Assert.Equal(1, Target(0).GetComponent<TargetAnimation>().NowAnimationNumber);
        Assert.Equal(1f, Target(0).transform.localPosition.x, 1);
        Assert.Equal(1, Target(1).GetComponent<TargetAnimation>().NowAnimationNumber);
        Assert.Equal(5f, Target(1).transform.localPosition.x, 1);
    }

    [Fact]
    public void AnAnimalOnATrackRunsItAgainAfterTheContinueVideo()
    {
        PlayLine("StageID_1,StageType_4,StageMap_1,ArrowNumber_1,Star1_10,Star2_20,Star3_30,WindForce_0,WindDirection_0,TimeLimit_-1,TargetContect_"
            + "Track_1_0_0_25_1_1_1_0_5_[AnimationNumber:0],Target_23_0_0_25_1_1_1_0_5_[AnimationNumber:1] [AnimationListMove0:6] [AnimationListRotate0:0]");
        TargetPrefab rabbit = Target(1);
        // The line gives ArrowNumber_1, so this single miss leaves no arrows.
        Miss();
        RunUntil("Txt_Number: \"+3\"", 2f);
        // The video relives the animals: stopped, they play their steps again from the start.
        GameRun.Click("BtnWV", 5f);
        Vector3 at = rabbit.transform.position;
        EngineHost.Run(0.5f);
        // Any change in position after the video shows the rabbit's track step is running again.
        Assert.NotEqual(at, rabbit.transform.position);
    }
}
