/*
 * Central UI hub that other code reaches through the static _inst set in Awake. Start begins the
 * looping title animations and resets the cheat and edit flags. Update keeps the title on top,
 * handles the F12 and F11 debug keys, and runs the waiting-panel timer. It also lowers the flash
 * overlay's sort order while any of three popup panels is open. The watch-video flow is split in
 * two: ShowWatchVideoPanel records the reason in watchVideoState and pauses the player, and
 * ChooseWatchVideo later reads that same field to pick a reward video or end the round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameFramework;
using DG.Tweening;

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so it is null until this component has awoken, and a second instance
	/// would replace the first.
	/// </summary>
	public static UIManager _inst;

    public GameObject Ga_UIPVEFightPanel;
    public GameObject Ga_UITutorialPanel;
    public GameObject Prefab_UITutorialPanel;

    public List<Sprite> SpriteList_Coin = new List<Sprite>();
    public List<Sprite> SpriteList_Diamond = new List<Sprite>();
    public List<Sprite> SpriteList_Live = new List<Sprite>();
    public List<Sprite> SpriteList_Arrow = new List<Sprite>();
    public List<Sprite> SpriteList_Time = new List<Sprite>();

    /// <summary>
    /// 是否处于关卡编辑界面
    /// </summary>
    public bool IsEdit;

    [Header("闪屏")]
    public Image ImgFlash;

    /// <summary>
    /// Seconds left before Update hides the waiting panel. It starts at 0, so the first Update
    /// hides the panel and arms a 15 s countdown. After that the panel is hidden again every 15 s
    /// unless SetWaitingPanel re-arms it.
    /// </summary>
    float WaitingPanelShowTime;
    public GameObject GaWaitingPanel;

    public GameObject GaGameTitle;
    public RawImage GGT_Logo;
    public Text GGT_Txt;

    public bool GM_Infinite;
    public bool GM_DoubleScore;
    public bool GM_NoWind;
    public bool GM_NoBowInertia;

    public bool Is_iphoneX;
    public RectTransform _RectTransform;

    public GameObject GaWatchVideoPanel;
    public Text WVP_Txt_Des;
    public GameObject WVP_BtnWatch;
    public GameObject WVP_BtnClose;
    /// <summary>
    /// Written by ShowWatchVideoPanel and read by ChooseWatchVideo, which ties the player's answer
    /// to the prompt that was shown.
    /// </summary>
    WatchVideoState watchVideoState;

    void Awake()
	{
		_inst = this;

		// The Canvas must be on this same GameObject, and Singleton<GameMain> must already provide
		// mUICamera when this Awake runs.
		this.gameObject.GetComponent<Canvas>().worldCamera = Singleton<GameMain>.Instance.mUICamera;
    }

    public void SetWaitingPanel(bool _show)
    {
        GaWaitingPanel.gameObject.SetActive(_show);
        // The timer is reset for hiding as well as showing, so each call restarts the 15 s
        // countdown.
        WaitingPanelShowTime = 15;
    }

	void Start () {
        GGT_Txt.text = "Loading……";
        // Bobs the logo 20 units up and back over 2 s, looping with no end until the tween is
        // killed.
        GGT_Logo.transform.DOLocalMoveY(GGT_Logo.transform.localPosition.y + 20, 2).SetLoops(-1, LoopType.Yoyo);
        // Pulses the text alpha between its current value and 0.5 every second, keeping its RGB.
        GGT_Txt.DOColor(new Color(GGT_Txt.color.r,GGT_Txt.color.g, GGT_Txt.color.b, 0.5f),1).SetLoops(-1, LoopType.Yoyo);

        _RectTransform = GetComponent<RectTransform>();

        // These public flags are reset in Start, so values set in the Inspector do not survive
        // into play.
        GM_Infinite = false;
        GM_DoubleScore = false;
        GM_NoWind = false;
        GM_NoBowInertia = false;
        IsEdit = false;

        Is_iphoneX = false;
    }

    public void UnShowTitle()
    {
        GaGameTitle.gameObject.SetActive(false);

    }

    public void ClickTitle()
    {
        AdsManager._inst.InitAds();

        ImgFlash.gameObject.SetActive(false);
        // Switching to the Game state also fires GameMain.ChangeStateEvent, which makes
        // WorldManager return its current world map to the pool.
        Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
    }

    void Update () {
		//上层
		GaGameTitle.transform.SetAsLastSibling ();

		// F12 进入编辑状态
		if (Input.GetKeyDown (KeyCode.F12)) {
			// Each press requests another edit panel. IsEdit is never set back to false here.
			PoolManager.Instance.GetPrefab("pkUIStageEditPanel", this.gameObject, PrefabType.UI);
			IsEdit = true;
		}

        if (WaitingPanelShowTime > 0)
        {
            WaitingPanelShowTime -= Time.deltaTime;
        }
        else
        {
            SetWaitingPanel(false);
        }

        //测试关卡 连线
        if (Input.GetKeyDown(KeyCode.F11)){
			// Each F11 press adds one more TargetDataFormTxt component to this object.
			this.gameObject.AddComponent<TargetDataFormTxt>();
		}

        // The flash overlay normally sorts at 110. It drops to 0 while the no-lives, supplement or
        // income panel is active, so those panels are not covered by it. This is recomputed every
        // frame.
        int _sortorder = 110;
        if (UINoLivePanel._inst && UINoLivePanel._inst.This_Ga.gameObject.activeSelf)
        {
            _sortorder = 0;
        }

        if (UISupplePanel._inst && UISupplePanel._inst.This_Ga.gameObject.activeSelf)
        {
            _sortorder = 0;
        }

        if (UIInComePanel._inst && UIInComePanel._inst.This_Ga.gameObject.activeSelf)
        {
            _sortorder = 0;
        }

        ImgFlash.GetComponent<Canvas>().sortingOrder = _sortorder;

    }

	public void FMP_ShowReadyGo()
	{
		UIPVEFightPanel._inst.TimePause = true;
		// An empty GameObject tweened 10 units serves only as a 1 s timer. The whole sequence is:
		// 1 s wait, then the "ready" voice and effect, then 2.5 s later the "go" voice, and the
		// player and clock resume 3.5 s after the call.
		GameObject Ga_Wait0 = new GameObject("wait");
		Ga_Wait0.transform.DOLocalMoveX(Ga_Wait0.transform.localPosition.x + 10, 1.0f).SetEase(Ease.Linear).OnComplete(() => {
			GameObject.Destroy(Ga_Wait0);
            //初始化游戏界面
            AudioManager._inst.CreateAudio(AudioEnum.人声_ready);
			GameObject Ga_Wait = new GameObject("wait");
			Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, 2.5f).SetEase(Ease.Linear).OnComplete(() => {
				GameObject.Destroy(Ga_Wait);
				AudioManager._inst.CreateAudio(AudioEnum.人声_go);
				_GameManager._inst.player.enabled = true;
				UIPVEFightPanel._inst.TimePause = false;
			});
			PoolManager.Instance.GetPrefab("pkEffect_ready_go", this.gameObject, PrefabType.UIAnimation);
		});
	}

	public void FMP_ShowResult(string str)
	{
		// Matches exact strings only; any other value shows nothing. "YOU ARE DEAD" shows an
		// effect without a voice line.
		if (str.Equals("FINISH")) {
            AudioManager._inst.CreateAudio(AudioEnum.人声_finish);
			PoolManager.Instance.GetPrefab("pkEffect_finish", this.gameObject, PrefabType.UIAnimation);
		} else if (str.Equals("TIME UP")) {
            AudioManager._inst.CreateAudio(AudioEnum.人声_timeUp);
			PoolManager.Instance.GetPrefab("pkEffect_time_up", this.gameObject, PrefabType.UIAnimation);
		} else if (str.Equals("YOU ARE DEAD")) {
			PoolManager.Instance.GetPrefab("pkEffect_youareDead", this.gameObject, PrefabType.UIAnimation);
		}
	}

	public void Flash(Arrow arrow)
	{
        // Before the first game start the flash is skipped entirely, and the arrow is never
        // paused.
        if (_GameManager._inst.OnceGameStart == false) {
			return;
		}
        // A fade still running is completed first, so the arrow it paused resumes, and
        // back-to-back hits restart the fade rather than stack.
        ImgFlash.DOKill(true);
		ImgFlash.color = new Color (1, 1, 1, 0.35f);
		ImgFlash.gameObject.SetActive (true);
		arrow.SetPause (true);

        // The arrow stays paused for about 80ms (30ms delay + 50ms fade), which makes a short
        // hit-stop.
        ImgFlash.DOColor(new Color(ImgFlash.color.r, ImgFlash.color.g, ImgFlash.color.b, 0), 0.05f).SetDelay(0.03f).SetEase(Ease.Linear).OnComplete(()
                        => {
            arrow.SetPause(false);
        });
	}

    /// <summary>
    /// On yes, it shows reward video 1 for power, or for continue, 4 in timed mode and 3 otherwise,
    /// and records the reason on _GameManager. On no after a continue prompt, it re-enables the
    /// player and ends with 0: modes 1 and 4 end as FINISH, modes 3 and 5 as TIME UP, and other
    /// modes only regain control.
    /// </summary>
    public void ChooseWatchVideo(bool _yes)
    {
        if (_yes == true)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2);
            if (watchVideoState == WatchVideoState.WatchVideoForGetPower)
            {
                AdsManager._inst.ShowRewardVideo(1);
                _GameManager._inst.watchVideoState = WatchVideoState.WatchVideoForGetPower;
            }
            else if (watchVideoState == WatchVideoState.WatchVideoForContinue)
            {
                if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3)
                {
                    AdsManager._inst.ShowRewardVideo(4);
                }
                else
                {
                    AdsManager._inst.ShowRewardVideo(3);

                }

                _GameManager._inst.watchVideoState = WatchVideoState.WatchVideoForContinue;

            }
        }
        else
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效3);
            if (watchVideoState == WatchVideoState.WatchVideoForContinue)
            {
                _GameManager._inst.player.enabled = true;
                //看视频继续 如果模式为标靶模式 则以FINISH计分~ 如果模式为计时模式 则以时间UP计分
                if (_GameManager._inst.NowStageData.StageType == StageType.普通模式_1 || _GameManager._inst.NowStageData.StageType == StageType.动物模式_4)
                {
                    UIPVEFightPanel._inst.GameEnd("FINISH", 0);
                }
                else if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 || _GameManager._inst.NowStageData.StageType == StageType.人质模式_5)
                {
                    UIPVEFightPanel._inst.GameEnd("TIME UP", 0);
                }
            }
        }
    }

    public void ShowWatchVideoPanel(WatchVideoState state)
    {
        bool _isdown = _GameManager._inst.IsVideoDownLoad();

        #region//state == WatchVideoState.WatchVideoForGetPower
        // The state is stored before branching, so it is updated even when zombie mode returns
        // early below.
        watchVideoState = state;
        if (state == WatchVideoState.WatchVideoForGetPower)
        {
       // Only the power path checks for a missing player; the continue path below assumes it
       // exists.
       if (_GameManager._inst.player != null)
                {
                    _GameManager._inst.player.enabled = false;
                }
                UINoLivePanel._inst.ShowNoLivePanel(true);
            }
        #endregion

        #region //state == WatchVideoState.WatchVideoForContinue
            else
        {
            // Zombie mode shows no continue prompt and leaves the player enabled.
            if (_GameManager._inst.NowStageData.StageType == StageType.丧尸模式_2)
            {
               return;
            }
                //停止玩家动作
                _GameManager._inst.player.enabled = false;
            //按普通模式和计时模式分别计分
            if (_GameManager._inst.NowStageData.StageType == StageType.普通模式_1 || _GameManager._inst.NowStageData.StageType == StageType.动物模式_4)
            {
                // Pause variant 1 is for target-scoring modes and 2 for timed modes. Other stage
                // types disable the player but show no pause panel.
                UIPVEFightPanel._inst.ShowPause(1);
            }
            else if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 || _GameManager._inst.NowStageData.StageType == StageType.人质模式_5)
            {
                UIPVEFightPanel._inst.ShowPause(2);
            }
            }
        #endregion
    }
}
