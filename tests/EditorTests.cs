// Stage editor: F12 Load/Save of Data/StageData/<id>.txt, F11 playing from it, F7 track editor.
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test writes a stage's record into the save's Data/StageData folder, then drives the editor
/// against that file.
/// </summary>
public class EditorTests
{
    [Fact]
    public void AStageTypedLoadedChangedAndSavedInTheEditorPlaysWithF11InTheNextRun()
    {
        // A save with stages 1..2 won whose data folder holds StageData/3.txt with stage 3's line.
        string save = GameRun.ClearedSave(2);
        // GameRun.Start points EngineHost.DataPath at the save's folder plus "Data", so this is
        // the folder the game reads and writes.
        string dir = Path.Combine(Path.GetDirectoryName(save), "Data", "StageData");
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "3.txt");
        // The file starts as the built-in prefab's record for stage 3, so a Load shows that
        // stage's own values.
        File.WriteAllText(file, ((GameObject)Resources.Load("Prefabs/StageData/pkStage_3")).GetComponent<StageDataPrefab>().DataContent);
        GameRun.StartToMenu(save);
        EngineHost.Key(KeyCode.F12);
        EngineHost.Run(1f);

        Assert.True(EngineHost.Type("InputID", "3"));
        GameRun.Click("BtnLoad");
        // The prefab's record has 99 arrows. Seeing that value confirms Load read the file before
        // the count is edited to 7.
        Assert.Contains("InputArrows/Text: \"99\"", EngineHost.Show());
        Assert.True(EngineHost.Type("InputArrows", "7"));
        GameRun.Click("BtnSave");
        string saved = File.ReadAllText(file);
        // Save rewrites the file with the new arrow count in the header.
        Assert.StartsWith("StageID_3,StageType_3,StageMap_1,ArrowNumber_7,", saved);
        // Fields that were not edited, such as this target, must come through the save unchanged.
        Assert.Contains("TargetContect_Target_6_-3_2_26.5_1_1_1_0_0_[AnimationNumber:0]", saved);

        // A new run on the same save shows that the edited file, and not the prefab, drives play
        // under F11.
        GameRun.StartToMenu(save);
        EngineHost.Key(KeyCode.F11);
        EngineHost.Run(0.5f);
        GameRun.PlayStage("BtnMissionParent/3");
        Assert.Equal(7, _GameManager._inst.NowStageData.ArrowNumber);
    }

    [Fact]
    public void AStageLoadedInTheEditorShowsItsMapAndASaveUnderACommaCultureKeepsTheRecordsNumbers()
    {
        // Stage 9's line (zombies walking at MoveSpeed 2.075) on map 2, in StageData/9.txt.
        string save = GameRun.PassedSave();
        string dir = Path.Combine(Path.GetDirectoryName(save), "Data", "StageData");
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "9.txt");
        File.WriteAllText(file, ((GameObject)Resources.Load("Prefabs/StageData/pkStage_9")).GetComponent<StageDataPrefab>().DataContent.Replace("StageMap_1", "StageMap_2"));
        GameRun.StartToMenu(save);
        EngineHost.Key(KeyCode.F12);
        EngineHost.Run(1f);
        // The culture is restored in finally so that later tests don't run under de-DE.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // de-DE uses a comma as its decimal separator.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.True(EngineHost.Type("InputID", "9"));
            GameRun.Click("BtnLoad");
            Assert.Equal(2, WorldManager._inst.NowWorldMapID);
            Assert.Equal("pkSWorld2", WorldManager._inst.NowWorldMap.name);
            Assert.Equal(9, _GameManager._inst.NowStageData.StageID);

            Assert.True(EngineHost.Type("InputWindForce", "0,5"));
            GameRun.Click("BtnSave");
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        string saved = File.ReadAllText(file);
        Assert.Contains(",WindForce_0.5,WindDirection_0,", saved);
        // The 2.075 copied from the prefab must not come back as "2,075".
        Assert.Contains(" [MoveSpeed:2.075] ", saved);
    }

    [Fact]
    public void F7TrackEditorDrawsATrackRemovesItsLastPointAndPlaysIt()
    {
        GameRun.StartToMenu(GameRun.PassedSave());
        EngineHost.Key(KeyCode.F7);
        EngineHost.Run(0.5f);
        TrackEditManager editor = Object.FindObjectOfType<TrackEditManager>();

        EngineHost.Press();
        for (int i = 0; i < 5; i++)
        {
            // Five points at x = 300, 400, 500, 600 and 700, all at y = 700, are drawn while the
            // button is held.
            EngineHost.MouseAt(300 + i * 100, 700);
            EngineHost.Run(0.1f);
        }
        EngineHost.Release();
        EngineHost.Run(0.1f);
        Assert.Equal(5, editor.MB_LineRenderer.positionCount);
        // The last point is kept as text so the check below can confirm it is gone from the screen
        // dump.
        string last = editor.MB_LineRenderer.GetPosition(4).ToString();
        // A press and release of button 1 removes only the last point, leaving 4.
        EngineHost.Press(1);
        EngineHost.Release(1);
        EngineHost.Run(0.1f);
        string screen = EngineHost.Show();
        Assert.Contains("pkTrackEdit/Track/TrueTrack: line 4 (", screen);
        Assert.DoesNotContain(last, screen);

        EngineHost.Key(KeyCode.P);
        EngineHost.Run(0.5f);
        Vector3 moving = editor.Target.transform.localPosition;
        // After P, the target has moved past the first point's x.
        Assert.True(moving.x > editor.MB_LineRenderer.GetPosition(0).x);
        EngineHost.Key(KeyCode.O);
        EngineHost.Run(0.1f);
        moving = editor.Target.transform.localPosition;
        EngineHost.Run(0.5f);
        // O stops the target, so its position is unchanged after a further half second.
        Assert.Equal(moving, editor.Target.transform.localPosition);

        // Esc while it plays lets the line go: the target stops and the next press starts a new line.
        EngineHost.Key(KeyCode.P);
        EngineHost.Run(0.2f);
        LineRenderer first = editor.MB_LineRenderer;
        Assert.DoesNotContain(GameRun.Logs(() => { EngineHost.Key(KeyCode.Escape); EngineHost.Run(1f); }), l => l.StartsWith("Exception"));
        EngineHost.Press();
        EngineHost.MouseAt(300, 900);
        EngineHost.Run(0.1f);
        EngineHost.Release();
        EngineHost.Run(0.1f);
        // The next press starts a new renderer with one point, and the released line keeps its 4
        // points.
        Assert.NotSame(first, editor.MB_LineRenderer);
        Assert.Equal(1, editor.MB_LineRenderer.positionCount);
        Assert.Equal(4, first.positionCount);
    }
}
