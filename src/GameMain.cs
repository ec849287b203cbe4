using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start of the game: creates the managers and the root views in the order their code needs,
/// shows the title, and switches between the menu (Game) and a stage (Bttale).
/// </summary>
public class GameMain : Singleton<GameMain>
{
    public Camera mUICamera;

    public EGameStateType StateType;

    public static event Action<EGameStateType> ChangeStateEvent;

    public override void Awake()
    {
        base.Awake();
        // UIManager.Awake gives this camera to its canvas.
        mUICamera = Add<Camera>("UICamera");
        // SaveManager.LoadData reads ConfigureManager; StatServer.Start reads SaveManager.
        Add<ConfigureManager>("ConfigureManager");
        Add<SaveManager>("SaveManager");
        Add<PoolManager>("PoolManager");
        Add<AudioManager>("AudioManager");
        Add<Config>("Config");
        Add<DataManager>("DataManager");
        Add<VibratorManager>("VibratorManager");
        Add<StatServer>("StatServer");
        Add<AdsManager>("AdsManager");
        Add<PurchaseManager>("PurchaseManager");

        // _GameManager before the Player rig: Player.OnEnable reads its MainCamera.
        PoolManager.Instance.GetPrefab("pkGameManager", null, PrefabType.Scene);
        PoolManager.Instance.GetPrefab("pkWorldManager", null, PrefabType.Item);
        PoolManager.Instance.GetPrefab("pkPlayer", null, PrefabType.Scene);
        _GameManager._inst.player = Player._inst;

        PoolManager.Instance.GetPrefab("UIManager", null, PrefabType.Scene);
        UIManager._inst.GaGameTitle.GetComponent<Button>().onClick.AddListener(UIManager._inst.ClickTitle);
    }

    private static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    public void ChangeState(EGameStateType type)
    {
        StateType = type;
        if (ChangeStateEvent != null)
        {
            ChangeStateEvent(type);
        }
        if (type == EGameStateType.Game)
        {
            ShowMainMenu();
        }
    }

    /// <summary>
    /// The main menu on its Game tab. The first time, the challenge panel is made ahead like the
    /// other tabs' panels and the Game button opens it (its callback opens the map).
    /// </summary>
    private void ShowMainMenu()
    {
        if (UIMainMenuPanel._inst == null)
        {
            PoolManager.Instance.GetPrefab("pkUIMainMenuPanel", UIManager._inst.gameObject, PrefabType.UI);
        }
        UIMainMenuPanel._inst.gameObject.SetActive(true);
        if (UIChallengePanel._inst == null)
        {
            PoolManager.Instance.PretreatmentPrefab("pkUIChallengePanel", PrefabType.UI);
            UIMainMenuPanel._inst.Bottom_BtnClick(UIMainMenuPanel._inst.BtnGame);
            // The face on the map's marker is drawn by the refresh.
            UIMainMenuPanel._inst.RefreshShowPlayerData();
        }
    }
}
