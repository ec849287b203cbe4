using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a stage: builds it from NowStageData (world, targets, weapons, wind, fight panel), keeps the
/// target list and counters, switches the cameras back after a shot and grants rewarded videos.
/// </summary>
public class _GameManager : MonoBehaviour
{
    public static _GameManager _inst;

    [Header("世界用摄像机")]
    public Camera MainCamera;
    /// <summary>
    /// The scope camera (its own object, not Player.AimCamera, which Player.Update reads every frame).
    /// </summary>
    [Header("瞄准用摄像机")]
    public Camera AimCamera;
    public Player player;
    [Header("目标点 放置点")]
    public GameObject TargetParent;

    public StageData NowStageData;
    public GameType gameType = GameType.PVE;

    /// <summary>
    /// True while a round is live; UIPVEFightPanel.GameEnd clears it so a round ends once.
    /// </summary>
    public bool OnceGameStart;

    public List<TargetPrefab> TargetList = new List<TargetPrefab>();
    /// <summary>
    /// Farthest target z of the stage (DataManager raises it as targets are placed).
    /// </summary>
    public int TargetRange;

    public GameZombieState _GameZombieState;
    /// <summary>
    /// Targets created this stage, and those still standing.
    /// </summary>
    public int MaxZombieNumber;
    public int ZombieNumber;
    /// <summary>
    /// Beehive reward gathered this stage.
    /// </summary>
    public int RewardNumber;

    public FighterData FighterDataPlayer1 = new FighterData();
    public FighterData FighterDataPlayer2 = new FighterData();

    [Header("蜂巢被击中后到死亡的时间")]
    public float BeeAttackTime = 1.5f;

    private WatchVideoState mWatchVideoState;
    private bool mWaitVideoReward;
    private bool mRewardFlagCleared;
    private bool mZombieDanger;

    private HashSet<TargetPrefab> mStartedTargets = new HashSet<TargetPrefab>();

    /// <summary>
    /// Setting it means a rewarded video was asked for this purpose; the reward is granted once
    /// AdsManager reports it.
    /// </summary>
    public WatchVideoState watchVideoState
    {
        get { return mWatchVideoState; }
        set
        {
            mWatchVideoState = value;
            mWaitVideoReward = true;
            // A flag left over from an earlier video must drop before a new reward counts.
            mRewardFlagCleared = !AdsManager._inst.IsGetReward();
        }
    }

    void Awake()
    {
        _inst = this;
        GameMain.ChangeStateEvent += ChangeStateEvent;
    }

    void Start()
    {
        FindSceneParts();
    }

    /// <summary>
    /// Fills the references GameMain did not wire from the scene singletons.
    /// </summary>
    void FindSceneParts()
    {
        if (player == null)
            player = Player._inst;
        if (TargetParent == null && WorldManager._inst)
            TargetParent = WorldManager._inst.TargetParent;
    }

    void ChangeStateEvent(EGameStateType type)
    {
        if (type != EGameStateType.Game)
            return;
        FindSceneParts();
        OnceGameStart = false;
        Time.timeScale = 1;
        SetCamerasActive(true);
        if (player != null)
            player.enabled = false;
        // DataManager returns the targets to the pool; the list is rebuilt by the next stage.
        TargetList.Clear();
        // The fight HUD is not part of the menu (the tutorial's pass leaves it on).
        if (UIPVEFightPanel._inst)
            UIPVEFightPanel._inst.gameObject.SetActive(false);
        if (UIMainMenuPanel._inst && !UIMainMenuPanel._inst.gameObject.activeSelf)
            UIMainMenuPanel._inst.gameObject.SetActive(true);
    }

    #region 开始关卡

    /// <summary>
    /// Starts the PVE stage described by NowStageData.
    /// </summary>
    public void StartPlayStage()
    {
        Debug.Log("StartPlayStage:" + NowStageData.StageID + " " + NowStageData.StageType);
        gameType = GameType.PVE;
        Singleton<GameMain>.Instance.ChangeState(EGameStateType.Bttale);

        if (UIMainMenuPanel._inst)
            UIMainMenuPanel._inst.gameObject.SetActive(false);

        CreateStageWorld(NowStageData);

        if (!UISupplePanel._inst)
            PoolManager.Instance.GetPrefab("pkUISupplePanel", UIManager._inst.gameObject, PrefabType.UI);

        OnceGameStart = true;
        if (UIPVEFightPanel._inst)
            FightPanelCall(UIPVEFightPanel._inst.gameObject);
        else
            PoolManager.Instance.GetPrefab("pkUIPVEFightPanel", UIManager._inst.gameObject, PrefabType.UI, FightPanelCall);

        // Before the tutorial is passed, the stage runs under the tutorial panel.
        if (!SaveManager._inst.IsPassTutorial)
            UIManager._inst.Ga_UITutorialPanel = Instantiate(UIManager._inst.Prefab_UITutorialPanel, UIManager._inst.transform);

    }

    /// <summary>
    /// World, targets, the player's bow, arrow and sight for a stage; the wind is set by the panel
    /// start (it needs the panel). Also used by the PVP start.
    /// </summary>
    public void CreateStageWorld(StageData data)
    {
        FindSceneParts();
        Time.timeScale = 1;
        TargetList.Clear();
        MaxZombieNumber = 0;
        ZombieNumber = 0;
        RewardNumber = 0;
        TargetRange = 0;
        _GameZombieState = GameZombieState.Normal;
        mZombieDanger = false;
        SetCamerasActive(true);

        WorldManager._inst.SetWorldMap(data.StageMap);
        CreateTargets(data.TargetContect);

        player.gameObject.SetActive(true);
        player.enabled = false;
        player.AimReset(true);
        player.SetBow();
        player.SetArrow();
        player.SetAim();
    }

    private void FightPanelCall(GameObject ga, params object[] numStack)
    {
        // A panel handed back to the pool (pkUIPVEFightPanel.EixtBattle) is parked outside the canvas.
        if (ga.transform.parent != UIManager._inst.transform)
            ga.transform.SetParent(UIManager._inst.transform, false);
        ga.transform.SetAsLastSibling();
        UIPVEFightPanel._inst.PVEStart();
        SetStageWind(NowStageData);
    }

    /// <summary>
    /// WindDirection 0 is calm; 1..8 (behind, left-back, left, left-front, front, right-front, right,
    /// right-back) are 45 degree steps clockwise from the top of the wind dial.
    /// </summary>
    public void SetStageWind(StageData data)
    {
        if (data.WindDirection <= 0 || data.WindForce <= 0)
            player.SetWind(0, 0);
        else
            player.SetWind(data.WindForce, (data.WindDirection - 1) * 45);
    }

    /// <summary>
    /// Places the stage's targets through DataManager. The targets of earlier stages, back in the
    /// pool with their parameters, hits and the arrows stuck in them, are stopped (with their wait
    /// timers) and destroyed first, so each target is a new copy that starts as its stage line says.
    /// </summary>
    private void CreateTargets(string content)
    {
        foreach (TargetPrefab tp in mStartedTargets)
            if (tp)
            {
                tp.GetComponent<TargetAnimation>().AnimationStop();
                DestroyImmediate(tp.gameObject);
            }
        mStartedTargets.Clear();
        DataManager._inst.CreateTargets(content);
    }

    #endregion

    #region 靶子

    /// <summary>
    /// Called by each TargetPrefab.Start right after it added itself to TargetList.
    /// </summary>
    public void OneTargetCreate()
    {
        if (TargetList.Count > 0 && TargetList[TargetList.Count - 1])
            mStartedTargets.Add(TargetList[TargetList.Count - 1]);
        MaxZombieNumber++;
        ZombieNumber++;
    }

    /// <summary>
    /// A target was killed (animal, hostage, broken, last baby layer, hive rope).
    /// </summary>
    public void OneTargetDead()
    {
        ZombieNumber = Mathf.Max(0, ZombieNumber - 1);
    }

    /// <summary>
    /// The arrow is released: targets stop at the end of their current step.
    /// </summary>
    public void SetTargetListPause()
    {
        for (int i = 0; i < TargetList.Count; i++)
        {
            if (TargetList[i])
                TargetList[i].GetComponent<TargetAnimation>().IsPause = true;
        }
    }

    /// <summary>
    /// The shot camera is gone: the world and aim cameras come back and the targets move on.
    /// </summary>
    public void SetTargetListPlay()
    {
        SetCamerasActive(true);
        for (int i = 0; i < TargetList.Count; i++)
        {
            if (TargetList[i])
                TargetList[i].GetComponent<TargetAnimation>().IsPause = false;
        }
    }

    void SetCamerasActive(bool active)
    {
        if (MainCamera)
            MainCamera.gameObject.SetActive(active);
        if (AimCamera)
            AimCamera.gameObject.SetActive(active);
    }

    /// <summary>
    /// Sets the layer of the object and of everything below it.
    /// </summary>
    public void SetLayer(GameObject go, int layer)
    {
        Transform[] ts = go.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; i++)
            ts[i].gameObject.layer = layer;
    }

    /// <summary>
    /// The hive was hit: the bees get the player and the round ends.
    /// </summary>
    public IEnumerator ShootedBeeHahive()
    {
        if (player != null)
            player.enabled = false;
        yield return new WaitForSeconds(BeeAttackTime);
        if (!OnceGameStart || !UIPVEFightPanel._inst)
            yield break;
        _GameZombieState = GameZombieState.Dead;
        UIPVEFightPanel._inst.GameEnd("YOU ARE DEAD");
    }

    #endregion

    void Update()
    {
        CheckVideoReward();
        if (OnceGameStart && gameType == GameType.PVE && NowStageData != null && NowStageData.StageType == StageType.丧尸模式_2)
            CheckZombies();
    }

    /// <summary>
    /// Zombie stage: the nearest standing target warns or kills the player; all killed ends it.
    /// </summary>
    void CheckZombies()
    {
        if (!UIPVEFightPanel._inst || player == null)
            return;
        if (MaxZombieNumber > 0 && ZombieNumber <= 0)
        {
            // Waits for the last shot's camera so its score is counted first.
            if (player.CurPlayerState != PlayerState.WaitForEnd)
            {
                UIPVEFightPanel._inst.ShowRedPanel(false);
                UIPVEFightPanel._inst.GameEnd("FINISH");
            }
            return;
        }
        float nearest = float.MaxValue;
        for (int i = 0; i < TargetList.Count; i++)
        {
            TargetPrefab tp = TargetList[i];
            if (tp && !tp.Shooted && tp.gameObject.activeSelf)
                nearest = Mathf.Min(nearest, tp.transform.position.z - player.transform.position.z);
        }
        if (nearest <= ConfigureManager._inst.GameZombieDistance_Dead)
        {
            _GameZombieState = GameZombieState.Dead;
            mZombieDanger = false;
            player.enabled = false;
            UIPVEFightPanel._inst.ShowRedPanel(false);
            UIPVEFightPanel._inst.ResultStar = 0;
            UIPVEFightPanel._inst.GameEnd("YOU ARE DEAD");
            return;
        }
        // The red screen warns while a zombie is within the danger distance.
        bool danger = nearest <= ConfigureManager._inst.GameZombieDistance_Danger;
        if (danger != mZombieDanger)
        {
            mZombieDanger = danger;
            UIPVEFightPanel._inst.ShowRedPanel(danger);
        }
    }

    #region 激励视频

    public bool IsVideoDownLoad()
    {
        return AdsManager._inst.IsRewardVideoLoaded();
    }

    /// <summary>
    /// After a video was asked for, waits for AdsManager's reward flag and grants by watchVideoState.
    /// </summary>
    void CheckVideoReward()
    {
        if (!mWaitVideoReward)
            return;
        bool got = AdsManager._inst.IsGetReward();
        if (!mRewardFlagCleared)
        {
            mRewardFlagCleared = !got;
            return;
        }
        if (!got)
            return;
        mWaitVideoReward = false;
        Debug.Log("video reward: " + mWatchVideoState);
        switch (mWatchVideoState)
        {
            case WatchVideoState.WatchVideoForGetPower:
                // One life back (the NowHP setter adds).
                SaveManager._inst.playerData.NowHP = 1;
                if (UINoLivePanel._inst)
                    UINoLivePanel._inst.This_Ga.gameObject.SetActive(false);
                if (UIInComePanel._inst)
                    UIInComePanel._inst.ShowInComePanel(1, ShopType.体力);
                break;
            case WatchVideoState.WatchVideoForContinue:
                if (UIPVEFightPanel._inst)
                    UIPVEFightPanel._inst.WatchVideoToGetHelp();
                break;
            case WatchVideoState.WatchVideoForDoubleMoney:
                if (UIPVEFightPanel._inst)
                    UIPVEFightPanel._inst.WatchVideoToGetDoubleMoney();
                break;
            case WatchVideoState.WatchVideoForNewDayGift:
                if (UIMainMenuPanel._inst)
                    UIMainMenuPanel._inst.GetNewDayGift();
                break;
        }
    }

    #endregion

    /// <summary>
    /// Called when a stage panel opens; NowStageData is still the stage last played. Asks once per
    /// stage of ConfigureManager.RateUsStageList, after it was cleared.
    /// </summary>
    public void CheckShowRateUs()
    {
        if (NowStageData == null)
            return;
        int id = NowStageData.StageID;
        if (!ConfigureManager._inst.RateUsStageList.Contains(id))
            return;
        if (!SaveManager._inst.playerData.ChallengeMissionData.ContainsKey(id))
            return;
        if (PlayerPrefs.GetString("RateUsShowed_" + id, string.Empty).Equals("true"))
            return;
        // Marked here: UIRateUsPanel's own mark uses NowStageData at click time, by then the next stage.
        PlayerPrefs.SetString("RateUsShowed_" + id, "true");
        if (UIRateUsPanel._inst)
            UIRateUsPanel._inst.ShowPanel();
        else
            PoolManager.Instance.GetPrefab("pkUIRateUsPanel", UIManager._inst.gameObject, PrefabType.UI, RateUsPanelCall);
    }

    private void RateUsPanelCall(GameObject ga, params object[] numStack)
    {
        if (UIRateUsPanel._inst)
            UIRateUsPanel._inst.ShowPanel();
    }

    /// <summary>
    /// GM: every stage counts as cleared (three stars where none was saved), as the GM stage unlock does.
    /// </summary>
    public void UnlockAllStages()
    {
        for (int i = 1; i <= CoinC.mCoins.Count; i++)
        {
            if (!SaveManager._inst.playerData.ChallengeMissionData.ContainsKey(i))
                SaveManager._inst.ChallengeMissionDataChange(i, 3);
        }
        if (UIChallengePanel._inst && SaveManager._inst.IsPassTutorial)
            UIChallengePanel._inst.OpenChallengeMap();
    }

    #region PVP

    /// <summary>
    /// The PVP map, read by StrToStageData; both sides get its ArrowNumber.
    /// </summary>
    const string PVPStageLine = "StageID_0,StageType_1,StageMap_1,ArrowNumber_5,Star1_0,Star2_0,Star3_0,WindForce_0,WindDirection_0,TimeLimit_60,TargetContect_Target_6_0_2_30_1_1_1_10_0_[AnimationNumber:0],Target_6_-4_2_45_1_1_1_10_0_[AnimationNumber:0],Target_6_4_3_60_1_1_1_10_0_[AnimationNumber:0]";

    /// <summary>
    /// The friend battle (main menu BtnFriend): the player against AIPlayer; UIPVPFightPanel ends it.
    /// </summary>
    public void StartPVP()
    {
        gameType = GameType.PVP;
        Singleton<GameMain>.Instance.ChangeState(EGameStateType.Bttale);
        UIMainMenuPanel._inst.gameObject.SetActive(false);
        NowStageData = DataManager._inst.StrToStageData(PVPStageLine);
        CreateStageWorld(NowStageData);
        SetStageWind(NowStageData);
        FighterDataPlayer1.Reset(NowStageData.ArrowNumber);
        FighterDataPlayer2.Reset(NowStageData.ArrowNumber);
        // Else Player.Update would lock input by the last PVE panel's arrows or time.
        NowStageData = null;
        if (UIPVPFightPanel._inst)
            PVPPanelCall(UIPVPFightPanel._inst.gameObject);
        else
            PoolManager.Instance.GetPrefab("pkUIPVPFightPanel", UIManager._inst.gameObject, PrefabType.UI, PVPPanelCall);
    }

    void PVPPanelCall(GameObject ga, params object[] numStack)
    {
        ga.SetActive(true);
        ga.transform.SetAsLastSibling();
        UIPVPFightPanel._inst.PVPStart();
        player.enabled = true;
        AIPlayer._inst.NewSearchTarget();
    }

    #endregion
}
