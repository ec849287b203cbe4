// Stage editor: F12 Load/Save of Data/StageData/<id>.txt, F11 playing from it, F7 track editor.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
    /// <summary>A passed save whose data folder holds StageData/1.txt with stage 1's line (from replaced by to).</summary>
    private static string SaveWithStage1(out string file, string from = null, string to = null)
    {
        string save = GameRun.PassedSave();
        string dir = Path.Combine(Path.GetDirectoryName(save), "Data", "StageData");
        Directory.CreateDirectory(dir);
        file = Path.Combine(dir, "1.txt");
        string line = ((GameObject)Resources.Load("Prefabs/StageData/pkStage_1")).GetComponent<StageDataPrefab>().DataContent;
        File.WriteAllText(file, from == null ? line : line.Replace(from, to));
        return save;
    }

    private static InputField Field(int i)
    {
        return StageEditManager._inst.Input_Text[i].transform.parent.GetComponent<InputField>();
    }

    [Fact]
    public void EditorLoadsSavesAndReloadsAStageFile()
    {
        string file;
        GameRun.StartToMenu(SaveWithStage1(out file));
        EngineHost.Key(KeyCode.F12);
        EngineHost.Run(1f);

        GameRun.Click("BtnLoad");
        Assert.Equal("3", Field(2).text);
        Assert.Equal("-1", Field(8).text);
        Transform parent = WorldManager._inst.TargetParent.transform;
        Assert.Equal("Target_6", parent.GetChild(parent.childCount - 1).name);

        Field(2).text = "7";
        GameRun.Click("BtnSave");
        string saved = File.ReadAllText(file);
        Assert.StartsWith("StageID_1,StageType_1,StageMap_1,ArrowNumber_7,", saved);
        Assert.Contains("TargetContect_Target_6_0_2_30_1_1_1_0_0_[AnimationNumber:0]", saved);

        Field(2).text = "9";
        GameRun.Click("BtnLoad");
        Assert.Equal("7", Field(2).text);
        Assert.Contains("Txt_Title: \"读取成功\"", EngineHost.Show());
    }

    [Fact]
    public void F11PlaysTheStageFromItsFile()
    {
        string file;
        GameRun.StartToMenu(SaveWithStage1(out file, "ArrowNumber_3", "ArrowNumber_5"));
        EngineHost.Key(KeyCode.F11);
        EngineHost.Run(0.5f);

        GameRun.PlayStage("BtnMissionParent/1");
        Assert.Equal(5, _GameManager._inst.NowStageData.ArrowNumber);
        Assert.Contains("Txt_ArrowNumber: \"5/5\"", EngineHost.Show());
    }

    [Fact]
    public void F7TrackEditorDrawsATrackAndPlaysIt()
    {
        GameRun.StartToMenu(GameRun.PassedSave());
        EngineHost.Key(KeyCode.F7);
        EngineHost.Run(0.5f);
        TrackEditManager editor = Object.FindObjectOfType<TrackEditManager>();

        EngineHost.Press();
        for (int i = 0; i < 5; i++)
        {
            EngineHost.MouseAt(300 + i * 100, 700);
            EngineHost.Run(0.1f);
        }
        EngineHost.Release();
        EngineHost.Run(0.1f);
        Assert.Equal(5, editor.MB_LineRenderer.positionCount);

        EngineHost.Key(KeyCode.P);
        EngineHost.Run(0.5f);
        Vector3 moving = editor.Target.transform.localPosition;
        Assert.True(moving.x > editor.MB_LineRenderer.GetPosition(0).x);
        EngineHost.Key(KeyCode.O);
        EngineHost.Run(0.1f);
        moving = editor.Target.transform.localPosition;
        EngineHost.Run(0.5f);
        Assert.Equal(moving, editor.Target.transform.localPosition);
    }
}
