/*
 * Runs an in-scene stage editor: ten input fields hold a stage's settings, and three buttons load,
 * save or bulk-create stage data. Saving builds a StageData from the fields plus the scene's
 * targets from DataManager and writes it as one text line under Application.dataPath/StageData.
 * Loading reads that line back, or a pooled stage prefab, then fills the fields and rebuilds the
 * targets and map. Start spawns the world manager and returns the main menu panel to the pool, and
 * ShowMessage flashes status text in the title.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class StageEditManager : MonoBehaviour
{
    public static StageEditManager _inst;

    /// <summary>
    /// When true, ReadTxt reads text files; when false, it asks the pool for a stage prefab.
    /// </summary>
    public bool ReadFormTxt;

    public Text Txt_Title;
    public GameObject BtnLoad;
    public GameObject BtnSave;
    public GameObject BtnCreate;

    /// <summary>
    /// Indexed by position: 0 ID, 1 type, 2 arrow count, 3 to 5 star thresholds, 6 wind force, 7
    /// wind direction, 8 time limit, 9 map. The save, load and prefab paths all use this order.
    /// </summary>
    public List<Text> Input_Text = new List<Text>();

    private string mPrefabSavePath = "Assets/Resources/Prefabs/StageData/pkStage_";

    private StreamWriter writer;
    private StreamReader reader;

    private void Awake()
    {
        // The second assignment wins, so the editor starts in text-file mode.
        ReadFormTxt = false;  //默认为：预设体模式
        ReadFormTxt = true;
        _inst = this;
    }


    // Use this for initialization
    void Start()
    {
        // All three buttons share BtnClick, which tells them apart by the clicked object.
        EventTriggerListener.Get(BtnLoad.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnSave.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnCreate.gameObject).onClick = BtnClick;

        PoolManager.Instance.GetPrefab("pkWorldManager", Singleton<GameMain>.Instance.gameObject, PrefabType.Item, CreateWorldCall);
        PoolManager.Instance.RetrunPrefab(UIMainMenuPanel._inst.gameObject);
    }

    /// <summary>
    /// Pool callback once pkWorldManager is created; WorldManager._inst must already be set when it
    /// runs.
    /// </summary>
    private void CreateWorldCall(GameObject ga, params object[] numStack)
    {
        WorldManager._inst.Ga_Plane.GetComponent<MeshRenderer>().enabled = true;
        PoolManager.Instance.GetPrefab("pkSWorld1", WorldManager._inst.gameObject, PrefabType.Scene);
    }

    private void BtnClick(GameObject ga)
    {
        if (ga == BtnLoad.gameObject)
        {
            if (string.IsNullOrEmpty(Input_Text[0].text))
            {
                ShowMessage("未输入关卡ID");
            }
            else
            {
                ReadTxt(Input_Text[0].text);
            }
        }
        else if (ga == BtnSave.gameObject)
        {
            Debug.Log("pos:" + transform.position);

            StageData stageData = new StageData();

            // int.Parse and float.Parse throw on an empty or non-numeric field, which stops the
            // save before any file is written.
            stageData.StageID = int.Parse(Input_Text[0].text);
            stageData.StageType = (StageType)int.Parse(Input_Text[1].text);
            stageData.StageMap = int.Parse(Input_Text[9].text);
            stageData.ArrowNumber = int.Parse(Input_Text[2].text);
            stageData.Star1 = int.Parse(Input_Text[3].text);
            stageData.Star2 = int.Parse(Input_Text[4].text);
            stageData.Star3 = int.Parse(Input_Text[5].text);
            stageData.WindForce = float.Parse(Input_Text[6].text);
            stageData.WindDirection = int.Parse(Input_Text[7].text);
            stageData.TimeLimit = int.Parse(Input_Text[8].text);
            // The scene's current targets are turned into text and stored with the settings.
            stageData.TargetContect = DataManager._inst.GameObjectToData();

            WriteIntoTxt(stageData.StageID.ToString(), stageData);
        }
        else if (ga == BtnCreate.gameObject)
        {
            Debug.Log("开始构建模板");

            // Writes stages 1 to 100 with the same default settings and the current scene's
            // targets, replacing any existing files with those ids.
            for (int i = 0; i < 100; i++)
            {
                StageData stageData = new StageData();

                stageData.StageID = i + 1;
                stageData.StageType = StageType.普通模式_1;
                stageData.StageMap = 1;
                stageData.ArrowNumber = 5;
                stageData.Star1 = 30;
                stageData.Star2 = 40;
                stageData.Star3 = 50;
                stageData.WindForce = 0.5f;
                stageData.WindDirection = 90;
                stageData.TimeLimit = 0;
                stageData.TargetContect = DataManager._inst.GameObjectToData();
                stageData.StageMap = 1;

                WriteIntoTxt(stageData.StageID.ToString(), stageData);
            }

            Debug.Log("模板构建完成");
        }
    }

    /// <summary>
    /// Writes stageData as one line to MissionName.txt in the StageData folder, replacing any
    /// earlier content.
    /// </summary>
    public void WriteIntoTxt(string MissionName, StageData stageData)
    {
        string content = string.Empty;
        // Comma-separated "Name_value" pairs. TargetContect comes last so its own content is not
        // cut by the earlier separators. The wind force is written with a "." whatever the culture,
        // as the stage lines are.
        content += "StageID_" + stageData.StageID + ",";
        content += "StageType_" + (int)stageData.StageType + ",";
        content += "StageMap_" + stageData.StageMap + ",";
        content += "ArrowNumber_" + stageData.ArrowNumber + ",";
        content += "Star1_" + stageData.Star1 + ",";
        content += "Star2_" + stageData.Star2 + ",";
        content += "Star3_" + stageData.Star3 + ",";
        content += "WindForce_" + stageData.WindForce.ToString(CultureInfo.InvariantCulture) + ",";
        content += "WindDirection_" + stageData.WindDirection + ",";
        content += "TimeLimit_" + stageData.TimeLimit + ",";
        content += "TargetContect_" + stageData.TargetContect;

        // Both branches call CreateText, which creates the file or empties an existing one, so a
        // saved stage is overwritten.
        FileInfo theSourceFile = new FileInfo(Application.dataPath + "/StageData/" + MissionName + ".txt");
        if (!theSourceFile.Exists)
        {
            writer = theSourceFile.CreateText();
        }
        else
            writer = theSourceFile.CreateText();

        writer.WriteLine(content);

        // Flushed before disposing so the line reaches the file.
        writer.Flush();
        writer.Dispose();
        writer.Close();
    }

    /// <summary>
    /// Pool callback for the prefab path: ga is null when no prefab exists for the id. Otherwise it
    /// fills the fields and rebuilds targets and map the same way ReadTxt does.
    /// </summary>
    private void GetStageData(GameObject ga, params object[] numStack)
    {
        if (ga != null)
        {
            ShowMessage("读取成功");

            StageData stageData = DataManager._inst.StrToStageData(ga.GetComponent<StageDataPrefab>().DataContent);
            _GameManager._inst.NowStageData = stageData;

            Input_Text[0].transform.parent.GetComponent<InputField>().text = stageData.StageID.ToString();
            Input_Text[1].transform.parent.GetComponent<InputField>().text = stageData.StageType.ToString();
            Input_Text[2].transform.parent.GetComponent<InputField>().text = stageData.ArrowNumber.ToString();
            Input_Text[3].transform.parent.GetComponent<InputField>().text = stageData.Star1.ToString();
            Input_Text[4].transform.parent.GetComponent<InputField>().text = stageData.Star2.ToString();
            Input_Text[5].transform.parent.GetComponent<InputField>().text = stageData.Star3.ToString();
            Input_Text[6].transform.parent.GetComponent<InputField>().text = stageData.WindForce.ToString();
            Input_Text[7].transform.parent.GetComponent<InputField>().text = stageData.WindDirection.ToString();
            Input_Text[8].transform.parent.GetComponent<InputField>().text = stageData.TimeLimit.ToString();
            Input_Text[9].transform.parent.GetComponent<InputField>().text = stageData.StageMap.ToString();
            DataManager._inst.DataToGameObject(stageData.TargetContect);
            WorldManager._inst.SetWorldMap(stageData.StageMap);
        }
        else
        {
            ShowMessage("不存在对应关卡数据预设体");
        }
    }

    /// <summary>
    /// Loads a stage by id from a text file or from the pool; a missing file only shows a message.
    /// </summary>
    public void ReadTxt(string MissionName)
    {
        if (ReadFormTxt)
        {
            string path = Application.dataPath + "/StageData/" + MissionName + ".txt";

            if (!File.Exists(path))
            {
                ShowMessage("不存在对应关卡数据");
                return;
            }

            reader = new StreamReader(path, Encoding.UTF8);
            string content;
            // Each line is read as one stage. If a file has several lines, the fields show the
            // last one. The reader is closed even when a line fails to parse.
            try
            {
                while ((content = reader.ReadLine()) != null)
                {
                    ShowMessage("读取成功");

                    StageData stageData = DataManager._inst.StrToStageData(content);
                    _GameManager._inst.NowStageData = stageData;

                    Input_Text[0].transform.parent.GetComponent<InputField>().text = stageData.StageID.ToString();
                    // Shows the type as its number, so a later Save can read it back with
                    // int.Parse.
                    Input_Text[1].transform.parent.GetComponent<InputField>().text = ((int)stageData.StageType).ToString();
                    Input_Text[2].transform.parent.GetComponent<InputField>().text = stageData.ArrowNumber.ToString();
                    Input_Text[3].transform.parent.GetComponent<InputField>().text = stageData.Star1.ToString();
                    Input_Text[4].transform.parent.GetComponent<InputField>().text = stageData.Star2.ToString();
                    Input_Text[5].transform.parent.GetComponent<InputField>().text = stageData.Star3.ToString();
                    Input_Text[6].transform.parent.GetComponent<InputField>().text = stageData.WindForce.ToString();
                    Input_Text[7].transform.parent.GetComponent<InputField>().text = stageData.WindDirection.ToString();
                    Input_Text[8].transform.parent.GetComponent<InputField>().text = stageData.TimeLimit.ToString();
                    Input_Text[9].transform.parent.GetComponent<InputField>().text = stageData.StageMap.ToString();
                    DataManager._inst.DataToGameObject(stageData.TargetContect);
                    WorldManager._inst.SetWorldMap(stageData.StageMap);
                }
            }
            finally
            {
                reader.Dispose();
                reader.Close();
            }
        }
        else
        {
            // Asks the pool for pkStage_ followed by the id; GetStageData handles both the found
            // and the missing case.
            PoolManager.Instance.GetPrefab("pkStage_" + MissionName, null, PrefabType.Stage, GetStageData);
        }
    }

    #region 错误信息
    /// <summary>
    /// Shows a status message in the title for about two seconds, then restores "StageEditor".
    /// </summary>
    private void ShowMessage(string message)
    {
        Txt_Title.text = message;

        // Kills the running tween first. With DOTween's default, a killed tween does not fire
        // OnComplete, so an earlier message cannot reset the title while this one is shown.
        Txt_Title.transform.DOKill();
        Txt_Title.transform.localScale = Vector3.one * 1.01f;

        // The 1.01-to-1 scale over 2 seconds keeps the message up before the callback puts the
        // title back.
        Txt_Title.transform.DOScale(Vector3.one, 2).OnComplete(() =>
        {
            Txt_Title.text = "StageEditor";
        });
    }
    #endregion


    // Update is called once per frame
    void Update()
    {

    }
}
