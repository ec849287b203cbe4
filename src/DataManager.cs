/*
 * Reads, writes and spawns level data held as strings. ReadTxt takes the first line of a stage
 * file, and StrToStageData splits it into StageData, keeping everything from the eleventh field on
 * as the target layout string. GameObjectToData builds that layout from the direct children of
 * WorldManager's target parent. DataToGameObject turns a layout back into objects through
 * Resources.Load, and CreateTargets does the same through the pool, where TargetCall finds each
 * target's fields by index in the shared mDatas list. Pooled targets collect in mAllTargets and
 * are handed back when the game state changes to Game. The class also offers name-based sprite and
 * effect lookups and derives bow, arrow and aim factors from the player's current choices.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using GameFramework;
using UnityEngine.UI;
using System.IO;
using System.Globalization;


public class DataManager : MonoBehaviour {

    public static DataManager _inst;

    /// <summary>
    /// Kept as a field but only used inside ReadTxt's using block.
    /// </summary>
    StreamReader reader;

    public Dictionary<int,EquipmentDataPrefab> Dic_EquipmentData = new Dictionary<int, EquipmentDataPrefab>();
    public Dictionary<string, IAPDataPrefab> Dic_IapData = new Dictionary<string, IAPDataPrefab>();
    /// <summary>
    /// Every object spawned through TargetCall, returned to the pool as a group by
    /// ChangeStateEvent.
    /// </summary>
    List<GameObject> mAllTargets = new List<GameObject>();
    /// <summary>
    /// Split field arrays of the layout most recently passed to CreateTargets, indexed by target
    /// position in that string.
    /// </summary>
    List<string[]> mDatas = new List<string[]>();

    public Dictionary<string, string> Dic_StageData = new Dictionary<string, string>();

    public Dictionary<int, PVPRankData> Dic_PVPRankData = new Dictionary<int, PVPRankData>();

    //--------------------------【关卡会用到的表】----------------------------------

    //随机脸Sprite池
    public List<Sprite> RandomFaceSpriteList = new List<Sprite>();

    //特效列表
    public List<GameObject> EffectList = new List<GameObject>();

    //装备图标列表
    public List<Sprite> EquipmentIconSpriteList = new List<Sprite>();
    public List<Sprite> TargetIconList = new List<Sprite>();


    void Awake() {
        _inst = this;
        
    }

    void Start() {
        // Subscribing in Start and unsubscribing in OnDestroy keeps the static event from calling
        // a destroyed instance.
        GameMain.ChangeStateEvent += ChangeStateEvent;
    }

    void OnDestroy() {
        GameMain.ChangeStateEvent -= ChangeStateEvent;
    }
    void Update() {

    }

    public void LoadXML() {
    }

    /// <summary>
    /// Fields are comma-separated and each carries a fixed prefix that is stripped before parsing.
    /// Indexes 0 to 9 are fixed, and any bad number or fewer than ten fields throws.
    /// </summary>
    public StageData StrToStageData(string str) {
        StageData _tmpData = new StageData();
        string[] datas = str.Split(',');
        _tmpData.StageID = int.Parse(datas[0].Replace("StageID_", string.Empty));
        _tmpData.StageType = (StageType)int.Parse(datas[1].Replace("StageType_", string.Empty));
        _tmpData.StageMap = int.Parse(datas[2].Replace("StageMap_", string.Empty));
        _tmpData.ArrowNumber = int.Parse(datas[3].Replace("ArrowNumber_", string.Empty));
        _tmpData.Star1 = int.Parse(datas[4].Replace("Star1_", string.Empty));
        _tmpData.Star2 = int.Parse(datas[5].Replace("Star2_", string.Empty));
        _tmpData.Star3 = int.Parse(datas[6].Replace("Star3_", string.Empty));
        // WindForce is the only field parsed with InvariantCulture, so "1.5" reads the same on
        // every device locale. The int fields use the current culture.
        _tmpData.WindForce = float.Parse(datas[7].Replace("WindForce_", string.Empty), CultureInfo.InvariantCulture);
        _tmpData.WindDirection = int.Parse(datas[8].Replace("WindDirection_", string.Empty));
        _tmpData.TimeLimit = int.Parse(datas[9].Replace("TimeLimit_", string.Empty));
        // Star coin rewards come from CoinC when it has this stage id. Otherwise they stay 0.
        if (CoinC.mCoins.ContainsKey(_tmpData.StageID)) {
            _tmpData.Star1Coin = CoinC.mCoins[_tmpData.StageID].bronze;
            _tmpData.Star2Coin = CoinC.mCoins[_tmpData.StageID].sliver;
            _tmpData.Star3Coin = CoinC.mCoins[_tmpData.StageID].gold;
        }
        // The target layout uses commas of its own, so the split broke it apart, and this loop
        // joins fields 10 onward with commas again. For example, "TargetContect_A_x..." followed
        // by "B_y..." gives "A_x...,B_y...". With only ten fields TargetContect stays null.
        for (int i = 10; i < datas.Length; i++) {
            if (i == 10) {
                _tmpData.TargetContect = datas[10].Replace("TargetContect_", string.Empty);
            }
            else {
                _tmpData.TargetContect = _tmpData.TargetContect + "," + datas[i];
            }
        }
        return _tmpData;
    }

    //靶子父物体
    public GameObject TargetParent {
        get { return WorldManager._inst.TargetParent; }
    }

    /// <summary>
    /// 整个靶子信息转成一个字符串数据
    /// </summary>
    /// <returns></returns>
    public string GameObjectToData() {
        // Output is one comma-joined entry per target: name, x, y, z, scale x, y, z, score,
        // animation number and animation data, joined by underscores. DataToGameObject and
        // TargetCall read the animation data as field 10, so this works only if the name holds
        // exactly one underscore and the animation data holds neither ',' nor '_'.
        string str = string.Empty;
        Transform[] mtransforms = TargetParent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < mtransforms.Length; i++) {
            // GetComponentsInChildren includes the parent itself and all deeper descendants, so
            // both are skipped and only direct children are saved.
            if (mtransforms[i].gameObject == TargetParent) {
                continue;
            }
            if (mtransforms[i].parent.gameObject != TargetParent) {
                continue;
            }
            
            // No comma goes before the first entry, and a comma goes before every later one.
            if (string.IsNullOrEmpty(str)) {
                str = str + "";
            } else {
                str = str + ",";
            }
            // Duplicate suffixes such as " (2)" are removed so the name matches the prefab name
            // used when loading.
            str = str + DeleteNameNumber(mtransforms[i].gameObject.name);
            str = str + "_" + mtransforms[i].gameObject.transform.localPosition.x.ToString(CultureInfo.InvariantCulture);
            str = str + "_" + mtransforms[i].gameObject.transform.localPosition.y.ToString(CultureInfo.InvariantCulture);
            str = str + "_" + mtransforms[i].gameObject.transform.localPosition.z.ToString(CultureInfo.InvariantCulture);
            str = str + "_" + mtransforms[i].gameObject.transform.localScale.x.ToString(CultureInfo.InvariantCulture);
            str = str + "_" + mtransforms[i].gameObject.transform.localScale.y.ToString(CultureInfo.InvariantCulture);
            str = str + "_" + mtransforms[i].gameObject.transform.localScale.z.ToString(CultureInfo.InvariantCulture);
            str = str + "_" + mtransforms[i].gameObject.GetComponent<TargetPrefab>().Score;
            str = str + "_" + mtransforms[i].gameObject.GetComponent<TargetPrefab>().AnimationNumber;
            // This stops the target's animation as a side effect of saving, after its transform
            // values have already been read.
            mtransforms[i].gameObject.GetComponent<TargetAnimation>().AnimationStop();
            str = str + "_" + mtransforms[i].gameObject.GetComponent<TargetAnimation>().TargetAnimationToStrData();
           
        }


        return str;
    }

    public void DataToGameObject(string str) {
        // Old targets are destroyed first. Destroy is deferred until the end of the frame, so they
        // still exist under the parent while the new ones are added.
        ClearChild(TargetParent);
        // A layout saved with no targets is an empty string: it loads no target.
        string[] datas = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < datas.Length; i++) {
            string[] targetDatas = datas[i].Split('_');
            // A name like "Target_A" was split into two fields by '_', so the first two fields are
            // joined again to rebuild it.
            string objectStr = targetDatas[0] + "_" + DeleteNameNumber(targetDatas[1]);
            using (zstring.Block()) {
                // The prefab path is "Prefabs/Item/" plus the rebuilt name. If no such resource
                // exists, Resources.Load gives null and instantiating it fails.
                zstring path = zstring.Format("{0}{1}", "Prefabs/Item/", objectStr);
                UnityEngine.Object itemObject = Resources.Load(path);
                GameObject tmpGameObject = Instantiate(itemObject) as GameObject;
                tmpGameObject.name = objectStr;
                tmpGameObject.transform.SetParent(TargetParent.transform);
                tmpGameObject.transform.localPosition = new Vector3(float.Parse(targetDatas[2], CultureInfo.InvariantCulture), float.Parse(targetDatas[3], CultureInfo.InvariantCulture), float.Parse(targetDatas[4], CultureInfo.InvariantCulture));
                tmpGameObject.transform.localScale = new Vector3(float.Parse(targetDatas[5], CultureInfo.InvariantCulture), float.Parse(targetDatas[6], CultureInfo.InvariantCulture), float.Parse(targetDatas[7], CultureInfo.InvariantCulture));
                tmpGameObject.gameObject.GetComponent<TargetPrefab>().Score = int.Parse(targetDatas[8]);
                tmpGameObject.gameObject.GetComponent<TargetPrefab>().AnimationNumber = int.Parse(targetDatas[9]);
                tmpGameObject.gameObject.GetComponent<TargetAnimation>().StrDataToTargetAnimation(targetDatas[10]);
                // TargetRange is only ever raised, never lowered, and takes the farthest z
                // truncated to an int. For example, with a range of 30, a target at z 35.7 sets it
                // to 35, and one at 12 leaves it alone.
                if (_GameManager._inst.TargetRange < tmpGameObject.transform.localPosition.z) {
                    _GameManager._inst.TargetRange = (int)tmpGameObject.transform.localPosition.z;
                }
            }
        }
    }

    #region 关卡编辑器相关方法

    //状态改变回调
    void ChangeStateEvent(EGameStateType type) {
        // Pooled stage targets are handed back whenever the state switches to Game.
        if (type == EGameStateType.Game) {
            Debug.Log("归还场景Target");
            PoolManager.Instance.RetrunPrefabs(mAllTargets);
        }
    }

    //通过对象池生成关卡靶子，TargetCall设置其数据
    public void CreateTargets(string str) {
        // The index passed to GetPrefab points into this list, so a callback reads the right
        // fields only while this call's data is still in place. The next CreateTargets clears and
        // refills it.
        mDatas.Clear();
        string[] datas = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < datas.Length; i++) {
            string[] targetDatas = datas[i].Split('_');
            mDatas.Add(targetDatas);
            PoolManager.Instance.GetPrefab(targetDatas[0] + "_" + DeleteNameNumber(targetDatas[1]), TargetParent, PrefabType.Item, TargetCall, i);
        }
    }

    /// <summary>
    /// 显示实例化靶子方法回调
    /// </summary>
    void TargetCall(GameObject prefab, params object[] numStack) {
        //当前物体编号
        int intNow = Convert.ToInt32(numStack[0]);
        // The pooled object gets the same field layout as DataToGameObject, indexes 2 to 10, and
        // also raises TargetRange to the farthest z.
        mAllTargets.Add(prefab);
        //定义
        string[] targetDatas = mDatas[intNow];
        prefab.transform.localPosition = new Vector3(float.Parse(targetDatas[2], CultureInfo.InvariantCulture), float.Parse(targetDatas[3], CultureInfo.InvariantCulture), float.Parse(targetDatas[4], CultureInfo.InvariantCulture));
        prefab.transform.localScale = new Vector3(float.Parse(targetDatas[5], CultureInfo.InvariantCulture), float.Parse(targetDatas[6], CultureInfo.InvariantCulture), float.Parse(targetDatas[7], CultureInfo.InvariantCulture));
        prefab.gameObject.GetComponent<TargetPrefab>().Score = int.Parse(targetDatas[8]);
        prefab.gameObject.GetComponent<TargetPrefab>().AnimationNumber = int.Parse(targetDatas[9]);
        prefab.gameObject.GetComponent<TargetAnimation>().StrDataToTargetAnimation(targetDatas[10]);
        if (_GameManager._inst.TargetRange < prefab.transform.localPosition.z) {
            _GameManager._inst.TargetRange = (int)prefab.transform.localPosition.z;
        }
    }

    #endregion

    #region Unity编辑器读取方法
    //清除某个物体下子物体的方法
    public void ClearChild(GameObject ga) {
        // Only active objects are returned and destroyed. Grandchildren are destroyed along with
        // their parents, and ga itself is kept.
        Transform[] MTransforms = ga.GetComponentsInChildren<Transform>();
        for (int i = 0; i < MTransforms.Length; i++) {
            if (MTransforms[i].gameObject) {
                if (MTransforms[i].gameObject.activeSelf) {
                    if (MTransforms[i].gameObject != ga) {
                        Destroy(MTransforms[i].gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as ClearChild but with DestroyImmediate, which removes objects at once and so also
    /// works outside play mode.
    /// </summary>
    public void ClearChildEditor(GameObject ga) {
        Transform[] MTransforms = ga.GetComponentsInChildren<Transform>();
        for (int i = 0; i < MTransforms.Length; i++) {
            if (MTransforms[i] != null) {
                if (MTransforms[i].gameObject.activeSelf) {
                    if (MTransforms[i].gameObject != ga) {
                        DestroyImmediate(MTransforms[i].gameObject);
                    }
                }
            }
        }
    }

    //删除无用名字代表实例化的数字
    string DeleteNameNumber(string _name) {
        string tempStr = string.Empty;
        // Only the suffixes " (0)" to " (49)" are removed. For example, "Target_A (3)" becomes
        // "Target_A", while " (50)" and above stay.
        for (int i = 0; i < 50; i++) {
            _name = _name.Replace(" (" + i + ")", string.Empty);
        }
        tempStr = _name;
        return tempStr;
    }
    #endregion

    public StageData ReadTxt(string MissionName) {
        // The path is built from Application.dataPath, so the file is looked up in the project or
        // player data folder, not in Resources.
        string path = Application.dataPath + "/StageData/" + MissionName + ".txt";
        if (!File.Exists(path)) {
            Debug.LogError("不存在对应关卡数据:" + MissionName);
            return null;
        }
        string str;
        // Only the first line of the file is parsed. An empty file returns null. The reader is
        // closed also when that line fails to parse.
        using (reader = new StreamReader(path, System.Text.Encoding.UTF8)) {
            while ((str = reader.ReadLine()) != null) {
                StageData tmpData = _inst.StrToStageData(str);
                reader.Dispose();
                reader.Close();
                return tmpData;
            }
            reader.Dispose();
            reader.Close();
        }
        return null;
    }

    #region 丧尸模式
    /// <summary>
    /// Fills the ten rank rows. Show1 and Show2 are preformatted texts, and Show2 is twice
    /// NeedMoney in every row. Because Dictionary.Add throws on a repeated rank, this can run only
    /// once per instance.
    /// </summary>
    private void WriteDic_PVPRankData() {
        writeDic_PVPRankData(1, 500, 0, 1, "500", "1,000");
        writeDic_PVPRankData(2, 1000, 0, 2, "1,000", "2,000");
        writeDic_PVPRankData(3, 4000, 1, 3, "4,000", "8,000");
        writeDic_PVPRankData(4, 5000, 1, 4, "5,000", "10,000");
        writeDic_PVPRankData(5, 25000, 2, 5, "25,000", "50,000");
        writeDic_PVPRankData(6, 100000, 2, 6, "100,000", "200,000");
        writeDic_PVPRankData(7, 400000, 3, 7, "400,000", "800,000");
        writeDic_PVPRankData(8, 500000, 3, 8, "500,000", "1,000,000");
        writeDic_PVPRankData(9, 1000000, 4, 9, "1,000,000", "2,000,000");
        writeDic_PVPRankData(10, 4000000, 5, 10, "4,000,000", "8,000,000");
    }
    /// <summary>
    /// Builds one PVPRankData keyed by rank.
    /// </summary>
    void writeDic_PVPRankData(int rank,int needMoney,int cost,int mapId,string show1,string show2) {
        PVPRankData tmpData = new PVPRankData();
        tmpData.Rank = rank;
        tmpData.NeedMoney = needMoney;
        tmpData.Cost = cost;
        tmpData.MapID = mapId;
        tmpData.Show1 = show1;
        tmpData.Show2 = show2;
        Dic_PVPRankData.Add(rank, tmpData);
    }

    #endregion

    #region 关卡会用到的方法

    //奖杯数字转换数字格式
    public string IntToString(int coin) {
        string TmpStr = string.Empty;
        int number = coin.ToString().Length;
        return TmpStr;
    }

    //通过图片名字获得图片
    public Sprite GetEquipmentIconByName(string name) {
        // Returns the first sprite whose name matches exactly, or null when none does.
        Sprite _tmpSprite = null;
        for (int i = 0; i < EquipmentIconSpriteList.Count;i++) {
            if (EquipmentIconSpriteList[i].name.Equals(name)) {
                _tmpSprite = EquipmentIconSpriteList[i];
                break;
            }
        }
        return _tmpSprite;
    }

    //通过特效名获得特效
    public GameObject GetEffectByName(string name) {
        // Unlike the sprite lookups, a miss never returns null. It creates and returns a new empty
        // GameObject in the scene, one per miss.
        GameObject _tmpGameObject = null;
        for (int i = 0; i < EffectList.Count; i++) {
            if (EffectList[i].name.Equals(name)) {
                _tmpGameObject = EffectList[i];
                break;
            }
        }
        if (_tmpGameObject == null) {
            _tmpGameObject = new GameObject(string.Empty);
        }
        return _tmpGameObject;
    }

    //通过图片名获得靶子图标
    public Sprite GetTargetIconByName(string name) {
        // Returns the first matching target sprite, or null when none matches.
        Sprite _tmpSprite = null;
        for (int i = 0; i < TargetIconList.Count; i++) {
            if (TargetIconList[i].name.Equals(name)) {
                _tmpSprite = TargetIconList[i];
                break;
            }
        }
        return _tmpSprite;
    }
    /// <summary>
    /// 获得内置开弓时间
    /// </summary>
    /// <returns></returns>
    public float GetBowPower() {
        // The factor is 1 plus bow power divided by 1000. For example, power 250 gives 1.25 and
        // power 0 gives 1.
        float tmpFloat = 0;
        tmpFloat = 1+BowC.mBows[SaveManager._inst.playerData.NowChooseBow].power/1000.0f;
        return tmpFloat;
    }

    /// <summary>
    /// 获得开弓速度
    /// </summary>
    /// <returns></returns>
    public float GetDrawSpeed() {
        // The factor is 1 at speed 100, rising or falling by 0.01 per point. For example, speed
        // 150 gives 1.5 and speed 50 gives 0.5.
        float tmpFloat = 0;
        tmpFloat =1+(BowC.mBows[SaveManager._inst.playerData.NowChooseBow].speed-100)/100.0f;
        return tmpFloat;
    }

    //获得风量阻力
    public float GetWindCost() {
        // A multiplier for wind that shrinks as windResist grows. For example, 30 gives 0.7, and
        // 100 gives 0, which removes wind entirely.
        float tmpFloat = 0;
        tmpFloat = 1- ArrowC.mArrows[SaveManager._inst.playerData.NowChooseArrow].windResist/100.0f;
        return tmpFloat;

    }


    //获得漫射板距离
    public float GetMagnifierDistance() {
        float tmpFloat_0to10 = 0;
        // The distance is scaled by 1/100, then mapped to 36 minus 12 times that. For example, 0
        // gives 36, 50 gives 30 and 100 gives 24.
        tmpFloat_0to10 = AimC.mAimc[SaveManager._inst.playerData.NowChooseAim].distance / 100.0f;
        return 36-12* tmpFloat_0to10;
    }


    #endregion
}



#region 关卡使用数据

/// <summary>
/// Filled by StrToStageData. TargetContect holds the layout string in the format GameObjectToData
/// writes.
/// </summary>
public class StageData {
    //关卡编号
    public int StageID;
    //场景类型
    public StageType StageType = StageType.普通模式_1;
    //地图名
    public int StageMap;
    //箭命数目
    public int ArrowNumber;
    //一星标准
    public int Star1;
    //二星标准
    public int Star2;
    //三星标准
    public int Star3;
    //一星奖励
    public int Star1Coin;
    //二星奖励
    public int Star2Coin;
    //三星奖励
    public int Star3Coin;
    //风力大小
    public float WindForce;
    //风力方向(0不刮风,1正后方,2左后,3左,4左前,5正前,6右前,7右,8右后)
    public int WindDirection;
    //时间限制(-1为无限时间)
    public int TimeLimit;
    //将标靶转换成字符串
    public string TargetContect;
}
#endregion


#region PVP 解析表
/// <summary>
/// One rank row as filled by writeDic_PVPRankData. MapID equals Rank in every row.
/// </summary>
public class PVPRankData {
    public int Rank;
    public int NeedMoney;
    public int Cost;
    public int MapID;
    public string Show1;
    public string Show2;
}
#endregion

#region AI数据
/// <summary>
/// A plain holder of AI values. No code here fills or reads it.
/// </summary>
public class AIData {
    public int AIRank;
    public int ShootTarget1;
    public int ShootTarget2;
    public int ShootTarget3;
    public int Ratio;
    public int Run;
}
#endregion
