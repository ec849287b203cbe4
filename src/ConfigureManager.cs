/*
 * Holds the game's tuning values and the reward-stage table in a single MonoBehaviour reached
 * through the static _inst. Awake writes fixed values over most of the inspector fields, so what
 * the inspector shows for them is replaced at runtime. The vibration times and EquipmentDataList
 * are not assigned here and keep their serialized values. Awake also fills RateUsStageList for the
 * running platform and builds Dic_RewardStageData from rows passed to AddRewardStageData.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameFramework;
using UnityEngine.UI;


public class ConfigureManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it is null before this component wakes, and if several instances exist the
    /// last one to wake is kept.
    /// </summary>
    public static ConfigureManager _inst;

    [Header("参数：手部速度(手部动画结束后拉弓)")]
    public float HandBowTime;
    [Header("参数：基础开弓时间(秒数)")]
    public float OpenBowTime;
    [Header("参数：弓平移速度")]
    public float BowMoveSpeed;
    [Header("参数：碎片飞溅力度")]
    public float ChipsBoomPower;


    [Header("参数：初始镜头坐标")]
    public Vector3 ArrowCameraPos_Begin;
    [Header("参数：初始镜头角度")]
    public Vector3 ArrowCameraRot_Begin;
    [Header("参数：飞行镜头坐标")]
    public Vector3 ArrowCameraPos_Fly;
    [Header("参数：结束镜头坐标")]
    public Vector3 ArrowCameraPos_End;

    [Header("参数:丧尸模式距离判定-危险")]
    public int GameZombieDistance_Danger;
    [Header("参数:丧尸模式距离判定-死亡")]
    public int GameZombieDistance_Dead;

    [Header("参数:风量影响(默认1)")]
    public float WindInfluence;
    [Header("参数:最大体力值")]
    public int Basic_HP;
    [Header("参数:每点体力恢复时间（分钟）")]
    public int HP_Recover_Time;

    [Header("参数:拉满弓震动时长（毫秒）")]
    public int Vibrator0_Time;
    [Header("参数:射出箭震动时长（毫秒）")]
    public int Vibrator1_Time;

    [Header("参数:中靶震动（毫秒）")]
    public int Vibrator2_Time;
    [Header("参数:命中靶心震动(target8和target0特有)（毫秒）")]
    public int Vibrator3_Time;

    [Header("===============【丧尸模式红屏相关】=====================")]
    [Header("丧尸模式红屏最大间隔时间")]
    public float RedPanelTimeMax;
    [Header("丧尸模式红屏最小间隔时间")]
    public float RedPanelTimeMin;
    [Header("丧尸模式红屏间隔时间每秒缩短幅度")]
    public float RedPanelTimeCut;
    [Header("丧尸模式红屏淡出比例")]
    public float RedPanelOutScale;

    public Dictionary<int, RewardStageData> Dic_RewardStageData = new Dictionary<int, RewardStageData>();



    [Header("===============【RateUs激活关卡列表】=====================")]
    public List<int> RateUsStageList = new List<int>();

    [Header("参数:装备相关数据（非手动配置，使用上方读取按钮）")]
    public List<Vector3> EquipmentDataList = new List<Vector3>();


    /// <summary>
    /// The order inside Awake doesn't matter for the plain values, but _inst is set first, so other
    /// scripts can reach this component once its Awake has run.
    /// </summary>
    private void Awake() {
        _inst = this;
        HandBowTime = 0.8f;
        OpenBowTime = 0.19f;
        BowMoveSpeed = 0.023f;
        ChipsBoomPower = 3;
        ArrowCameraPos_Begin = new Vector3(-6.0f, 11.0f, -4.0f);
        ArrowCameraRot_Begin = Vector3.zero;
        ArrowCameraPos_Fly = Vector3.zero;
        ArrowCameraPos_End = new Vector3(0.0f, 0.0f, -10.0f);
        GameZombieDistance_Danger = 100;
        GameZombieDistance_Dead = 20;
        WindInfluence = 2.5f;
        Basic_HP = 3;
        HP_Recover_Time = 60;
        RedPanelTimeMax = 2;
        RedPanelTimeMin = 0.3f;
        RedPanelTimeCut = 0.1f;
        RedPanelOutScale = 0.75f;


        // A new empty list replaces any serialized one. Only Android and iPhone players add
        // entries (25/50/100 and 5/25/50), so in the editor and on other platforms the list stays
        // empty.
        RateUsStageList = new List<int>();
        switch (Application.platform) {
            case RuntimePlatform.Android:
                RateUsStageList.Add(25);
                RateUsStageList.Add(50);
                RateUsStageList.Add(100);
                break;
            case RuntimePlatform.IPhonePlayer:
                RateUsStageList.Add(5);
                RateUsStageList.Add(25);
                RateUsStageList.Add(50);
                break;
        }

        // Each row passes its stage pair, gold need and rewards. Every row sets either a coin or a
        // diamond reward and leaves the other at zero, for example 10001 with stages 27 and 32,
        // need 18, 2000 coins.
        Dic_RewardStageData = new Dictionary<int, RewardStageData>();
        AddRewardStageData(10001, 27, 32, 18, 2000, 0);
        AddRewardStageData(10002, 69, 77, 45, 0, 2);
        AddRewardStageData(10003, 93, 100, 63, 5000, 0);
        AddRewardStageData(10004, 144, 149, 100, 0, 5);
        AddRewardStageData(10005, 186, 191, 140, 10000, 0);
        AddRewardStageData(10006, 229, 235, 160, 0, 7);

  

    }
    /// <summary>
    /// Builds one RewardStageData and keys it by id. Dictionary.Add throws on a duplicate id, so
    /// each id may be added only once per Awake.
    /// </summary>
    private void AddRewardStageData(int id, int firstStage, int secondStage, int needGoldNumber, int coin, int diamond) {
        RewardStageData d = new RewardStageData();
        d.Id = id;
        d.FirstStage = firstStage;
        d.SecondStage = secondStage;
        d.NeedGoldNumber = needGoldNumber;
        d.Reward_Coin = coin;
        d.Reward_Diamond = diamond;
        Dic_RewardStageData.Add(d.Id, d);
    }

    void Start() {

    }

    void Update() {

    }
}


/// <summary>
/// A plain record for one reward row. BtnMission is not set by AddRewardStageData and stays null
/// until other code assigns it.
/// </summary>
public class RewardStageData {
    public int Id;
    public int FirstStage;
    public int SecondStage;
    public int NeedGoldNumber;
    public int Reward_Coin;
    public int Reward_Diamond;
    public GameObject BtnMission;
}
