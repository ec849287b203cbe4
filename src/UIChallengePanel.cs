/*
 * Runs a scrollable challenge map. On first open it turns placeholder points under a list parent
 * into clickable stage buttons and adds reward buttons midway between two stages. Each open then
 * redraws every stage button from saved progress: passed with stars, current, or locked, each in a
 * hard or normal look. Clicking a reachable button opens a detail panel. Most stage types show
 * score targets and coin rewards there, while honeycomb-type stages switch to a reward panel with
 * unlock, play and countdown states. NowBtnPosY links SetBtnMission, GotoNowStage and Update: it
 * is the content offset that brings the current stage into view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

public class UIChallengePanel : UIBase {

    /// <summary>
    /// Set in Awake so other code can reach the panel through the class; a later instance
    /// overwrites it.
    /// </summary>
    public static UIChallengePanel _inst = null;

    public bool mIsShow;

    [Header("挑战-地图")] public GameObject ChallengeMap;
    [Header("挑战-关卡节点父物体")] public GameObject BtnMissionParent;
    /// <summary>
    /// Template cloned for every stage and reward button. Start deactivates it, so only the clones
    /// show, and each clone is reactivated right after it is instantiated.
    /// </summary>
    public GameObject BtnMissionPrefab;
    public GameObject PlayerFace;

    /// <summary>
    /// Holds children named Point_1, Point_2 and so on. OpenChallengeMap reads each one's position
    /// and color, then destroys it.
    /// </summary>
    public GameObject BtnMissionListParent;

    /// <summary>
    /// The grandparent RectTransform of this image is the scrolled map content; its offsetMin and
    /// offsetMax are what Start, GotoNowStage and Update read and write.
    /// </summary>
    public Image ImgNewMap;

    /// <summary>
    /// Now sprites mark the current stage and Normal or Hard a passed one. A locked normal stage
    /// gets Unlock, while a locked hard stage reuses Hard.
    /// </summary>
    public Sprite Sprite_Point_Now_Normal;
    public Sprite Sprite_Point_Now_Hard;
    public Sprite Sprite_Point_Normal;
    public Sprite Sprite_Point_Hard;
    public Sprite Sprite_Point_Unlock;
    public Sprite Sprite_Point_Reward;

    public Sprite Sprtie_PointNewHard;
    public Sprite Sprtie_PointNewNormal;
    public Sprite Sprtie_PointPassHard;
    public Sprite Sprtie_PointPassNormal;
    public Sprite Sprtie_PointUnlockHard;
    public Sprite Sprtie_PointUnlockNormal;
    /// <summary>
    /// Chosen by a passed stage's saved star value, 1 to 3; any other value leaves the star image
    /// with its previous sprite.
    /// </summary>
    public Sprite Sprtie_Star1;
    public Sprite Sprtie_Star2;
    public Sprite Sprtie_Star3;


    /// <summary>
    /// Stage ID to placeholder local position, filled once on the first open.
    /// </summary>
    private Dictionary<int, Vector3> Dic_BtnMissionPos = new Dictionary<int, Vector3>();
    /// <summary>
    /// Stage ID, from 1, to its button. The last stage is stored a second time under Count + 1, so
    /// the player face lookup still finds a button after every stage is passed.
    /// </summary>
    private Dictionary<int, GameObject> Dic_BtnMission = new Dictionary<int, GameObject>();
    /// <summary>
    /// Reward Id to its config entry, whose BtnMission points at the spawned button; Update shows
    /// or hides these every frame.
    /// </summary>
    private Dictionary<int, RewardStageData> Dic_BtnRewardMission = new Dictionary<int, RewardStageData>();
    /// <summary>
    /// Key and value are both the stage ID; only ContainsKey is ever used.
    /// </summary>
    private Dictionary<int, int> Dic_HardMission = new Dictionary<int, int>();
    public List<Image> ImgMapList = new List<Image>();

    public GameObject ShowMissionDataPanel;
    [Header("**********************主线关卡信息展示界面*********************")]
    public GameObject NormalStageGa;
    public Text SMD_TxtTitle;
    public Text SMD_TxtDes;
    public GameObject Ga_Hard;
    public GameObject Ga_Normal;
    public CanvasGroup SMD_GaStar1;
    public CanvasGroup SMD_GaStar2;
    public CanvasGroup SMD_GaStar3;
    public Text SMD_TxtStar1;
    public Text SMD_TxtStar2;
    public Text SMD_TxtStar3;
    public Text SMD_TxtMoney1;
    public Text SMD_TxtMoney2;
    public Text SMD_TxtMoney3;
    public Image SMD_GaStarBlack1;
    public Image SMD_GaStarBlack2;
    public Image SMD_GaStarBlack3;
    public GameObject SMD_BtnClose;
    public GameObject SMD_BtnPlay;
    public ScrollRect scroll;
    public GameObject scrollBar;

    [Header("**********************主线关卡信息展示界面*********************")]
    public GameObject RewardStageGa;
    public Text RewardStage_Txt_Title;
    public GameObject RewardStage_BtnClose;
    public Text RewardStage_Txt_Des1;
    public Text RewardStage_Txt_Des2;
    public Image RewardStage_Img_Gold;
    public Text RewardStage_Txt_GoldNeed;
    public GameObject RewardStage_BtnSure;
    public Sprite RewardStage_BtnSprite_ON;
    public Sprite RewardStage_BtnSprite_OFF;
    public Image RewardStage_Img_Reward;
	public Text RewardStage_Txt_Reward;
    public Sprite RewardStage_RewardSprite_Coin;
    public Sprite RewardStage_RewardSprite_Diamond;
    public Text RewardStage_Txt_BtnDes;
    public GameObject GaReward;
    public GameObject GaUnlock;

    /// <summary>
    /// Content bottom offset for the current stage, computed in SetBtnMission. GotoNowStage applies
    /// it, and Update measures how far the map has scrolled away from it.
    /// </summary>
    public float NowBtnPosY;

    /// <summary>
    /// Content height from Start; the top offset is kept at max_y above the bottom offset.
    /// </summary>
    private float max_y;
    /// <summary>
    /// Passed-stage count at the last open or unlock. SetBtnMission compares it with the saved
    /// count to tell whether a new stage was unlocked since.
    /// </summary>
    private int Basic_UnlockMissionCount;
    /// <summary>
    /// Request for the unlock animation, set by RefreshMissionBtn and cleared by SetBtnMission.
    /// </summary>
    private bool FirstShowBtnMission;
    /// <summary>
    /// Number text and ID of the most recent SetBtnMission call. CreateUnlockNewStageEffect reads
    /// both later, when its pooled effect arrives.
    /// </summary>
    private Text TxtMission;
    private int _mission_id;

    /// <summary>
    /// ID whose panel is open; set by OpenMissionDataPanel and read by the play, reward and
    /// stage-data handlers.
    /// </summary>
    public int NowChooseMission;
    /// <summary>
    /// Set by OpenNextMissionDataPanelBegin, then consumed and cleared by
    /// OpenNextMissionDataPanelEnd.
    /// </summary>
    public bool GotoNext;

    public RectTransform MapContent;

     public Text mTPlay;
    public Text mTHard;

    void Awake()
    {
        _inst = this;
        // Running Update once here sets the scroll bar and return-button scales before the first
        // frame. It needs ImgNewMap, scrollBar, Config and UIMainMenuPanel._inst ready when this
        // object wakes.
        Update();
    }
    /// <summary>
    /// 前往当前关卡进度
    /// </summary>
    public void GotoNowStage()
    {
        // Scrolling is disabled and deceleration zeroed while the offsets change, so no leftover
        // inertia moves the content. Both offsets shift by NowBtnPosY, which keeps the height at
        // max_y, then 0.135 is restored.
        scroll.decelerationRate = 0;
        scroll.enabled = false;
        ImgNewMap.transform.parent.parent.GetComponent<RectTransform>().offsetMin = new Vector2(0, NowBtnPosY);
        ImgNewMap.transform.parent.parent.GetComponent<RectTransform>().offsetMax = new Vector2(0, max_y + NowBtnPosY);
        scroll.decelerationRate = 0.135f;
        scroll.enabled = true;
    }

    /// <summary>
    /// Freezes or frees map dragging without touching the content offsets.
    /// </summary>
    public override void SetScrollRect(bool state)
    {
        scroll.enabled = state;
    }

    // Use this for initialization
    void Start()
    {
        mTPlay.text = StrUtil.GetText("PLAY");

        float designWPP = 0.56222546f;

        float wppPoint = (float)Screen.width / Screen.height;

        float newY = ImgNewMap.transform.GetComponent<RectTransform>().sizeDelta.y;
        // The scale moves only halfway from 1 toward the ratio of screen aspect to design aspect.
        // If the screen ratio is twice designWPP, newScale goes 2, then 2 + 0.5 * (1 - 2) = 1.5.
        float newScale = wppPoint;
        newScale = newScale / designWPP;
        newScale += 0.5f * (1 - newScale);

        ImgNewMap.transform.localScale = new Vector3(newScale, newScale, 1);

        // Traced with a map height of 1000 and a scale of 1: 11000 - 1366 + 88 + 150 = 9872.
        max_y = newY * newScale * 11f - 1366f/ newScale + 88f + 150;

        ImgNewMap.transform.parent.parent.GetComponent<RectTransform>().offsetMax = new Vector2(0, max_y);
        // The map image is raised by half its scaled height.
        ImgNewMap.transform.localPosition = new Vector3(0, newY * newScale * 0.5f);
        // The bottom offset is set to NowBtnPosY, and the top offset is raised by the same amount
        // so the height stays max_y.
        ImgNewMap.transform.parent.parent.GetComponent<RectTransform>().offsetMin = new Vector2(0, NowBtnPosY);
        ImgNewMap.transform.parent.parent.GetComponent<RectTransform>().offsetMax = new Vector2(0, ImgNewMap.transform.parent.parent.GetComponent<RectTransform>().offsetMax.y + NowBtnPosY);

        // Both buttons of each panel share one handler, which branches on the clicked object.
        EventTriggerListener.Get(SMD_BtnClose.gameObject).onClick = SMD_BtnClick;
        EventTriggerListener.Get(SMD_BtnPlay.gameObject).onClick = SMD_BtnClick;
        EventTriggerListener.Get(RewardStage_BtnClose.gameObject).onClick = RewardStagePanelBtnClick;
        EventTriggerListener.Get(RewardStage_BtnSure.gameObject).onClick = RewardStagePanelBtnClick;

        BtnMissionPrefab.gameObject.SetActive(false);

        // Old tweens on the face background are killed, then it bobs forever between y 100 and 75,
        // 0.75 s each way.
        PlayerFace.transform.Find("PlayerFaceBG").transform.DOKill();
        PlayerFace.transform.Find("PlayerFaceBG").transform.localPosition = new Vector3(0, 100, 0);
        PlayerFace.transform.Find("PlayerFaceBG").transform.DOLocalMoveY(75, 0.75f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);


    }




    public void OpenChallengeMap()
    {

        // Buttons are built only on the first open; later opens only redraw them.
        if (Dic_BtnMission.Count == 0)
        {
            // The stage count comes from CoinC.mCoins.Count, and placeholder i must be named
            // Point_i to become stage i.
            for (int i = 1; i <= CoinC.mCoins.Count; i++)
            {
                if (BtnMissionListParent.transform.Find("Point_" + i))
                {
                    var TempTrans = BtnMissionListParent.transform.Find("Point_" + i).transform;
                    Vector3 newPos = TempTrans.localPosition;
                    Dic_BtnMissionPos.Add(i, newPos);
                    GameObject btn = GameObject.Instantiate(BtnMissionPrefab);
                    btn.gameObject.SetActive(true);
                    btn.transform.SetParent(BtnMissionParent.transform);
                    btn.transform.localScale = Vector3.one;
                    btn.transform.localPosition = newPos;
                    btn.name = i.ToString();
                    // The listener captures btn_free, a new local on each pass, so each button
                    // passes itself; BtnMissionClick parses its name back into the ID.
                    Button btn_free = btn.transform.GetComponent<Button>();
                    btn_free.onClick.RemoveAllListeners();
                    btn_free.onClick.AddListener(() => {
                        BtnMissionClick(btn_free.transform.gameObject);
                    });
                    // A red placeholder marks a hard stage.
                    if (TempTrans.GetComponent<Image>().color == Color.red)
                    {
                        Dic_HardMission.Add(i, i);
                    }
                    // Destroyed once its position and color are copied, so only the clone remains
                    // on the map.
                    GameObject.Destroy(BtnMissionListParent.transform.Find("Point_" + i).gameObject);
                    Dic_BtnMission.Add(i, btn);

                    if (i == CoinC.mCoins.Count)
                    {
                        Dic_BtnMission.Add(i + 1, btn);
                    }
                }
            }
            // Each reward button sits midway between its FirstStage and SecondStage buttons, which
            // must already exist. Buttons at (0,100) and (0,300) put it at (0,200).
            foreach (KeyValuePair<int, RewardStageData> kv in ConfigureManager._inst.Dic_RewardStageData)
            {
                RewardStageData RewardMission = kv.Value;
                GameObject btn = GameObject.Instantiate(BtnMissionPrefab);
                btn.gameObject.SetActive(true);
                btn.transform.SetParent(BtnMissionParent.transform);
                btn.transform.localScale = Vector3.one;
                btn.transform.localPosition = (Dic_BtnMission[RewardMission.FirstStage].transform.localPosition + Dic_BtnMission[RewardMission.SecondStage].transform.localPosition) / 2f;
                // Named by the reward Id, which BtnMissionClick parses like a stage ID.
                btn.name = RewardMission.Id.ToString();

                Button btn_free = btn.transform.GetComponent<Button>();
                btn_free.onClick.RemoveAllListeners();
                btn_free.onClick.AddListener(()=> {
                    BtnMissionClick(btn_free.transform.gameObject);
                });

                // A reward button shows the reward sprite with no number, star or lock.
                btn.GetComponent<Image>().sprite = Sprite_Point_Reward;
                btn.transform.Find("Txt_Number").GetComponent<Text>().text = string.Empty;
                btn.transform.Find("ImgStar").gameObject.SetActive(false);
                btn.transform.Find("ImgLock").gameObject.SetActive(false);
                RewardMission.BtnMission = btn;
                Dic_BtnRewardMission.Add(RewardMission.Id, RewardMission);
            }
        }
        // This covers keys 1 to Count, not the duplicate last key, so every key from 1 must
        // exist or the lookup throws.
        for (int i = 0; i < CoinC.mCoins.Count; i++)
        {
            SetBtnMission(i + 1);
        }

        // The face sits on the next unplayed stage, passed count + 1: with 4 stages passed it sits
        // on stage 5.
        PlayerFace.transform.localPosition = Dic_BtnMission[SaveManager._inst.playerData.ChallengeMissionData.Count + 1].transform.localPosition;
        // Baseline for spotting new unlocks in SetBtnMission.
        Basic_UnlockMissionCount = SaveManager._inst.playerData.ChallengeMissionData.Count;
        ChallengeMap.gameObject.SetActive(true);

        // Runs on every open, after the buttons are built or redrawn.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        // Until the tutorial is passed, stage 1's prefab is fetched and TutorialCall starts it
        // directly, skipping the detail panel.
        if (!SaveManager._inst.IsPassTutorial)
        {
            PoolManager.Instance.GetPrefab("pkStage_1", null, PrefabType.Stage, TutorialCall);
        }
        else
        {
            UIManager._inst.UnShowTitle();
        }
    }

    /// <summary>
    /// Chooses stage 1, parses the prefab's text into stage data, hides the main menu and starts
    /// play. No HP is spent on this path.
    /// </summary>
    private void TutorialCall(GameObject ga, params object[] numStack)
    {
        NowChooseMission = 1;
        _GameManager._inst.NowStageData = DataManager._inst.StrToStageData(ga.GetComponent<StageDataPrefab>().DataContent);
        UIMainMenuPanel._inst.gameObject.SetActive(false);
        _GameManager._inst.StartPlayStage();
    }

    /// <summary>
    /// Redraws only the chosen stage and the one after it, with the unlock animation enabled. The
    /// Min keeps the next ID within the stage count. A reward stage has no stage button to redraw.
    /// </summary>
    public void RefreshMissionBtn(int type = 0)
    {
        if (!Dic_BtnMission.ContainsKey(NowChooseMission)) return;
        // This flag makes SetBtnMission play the jump and unlock effect on the next stage, unless
        // the saved count has not grown since the baseline.
        FirstShowBtnMission = true;
        SetBtnMission(this.NowChooseMission);
        SetBtnMission(Mathf.Min(CoinC.mCoins.Count, this.NowChooseMission + 1));
    }

    public void BtnMissionClick(GameObject ga)
    {
        AudioManager._inst.CreateAudio(AudioEnum.按钮音效1);
        // The ID is the button's name, a stage number or a reward Id.
        int missionId = int.Parse(ga.name);
        int nextMissionId = SaveManager._inst.playerData.ChallengeMissionData.Count + 1;
        // Stages up to passed count + 1 open, and IDs of 10000 or more open regardless of
        // progress. With 3 stages passed, 1 to 4 open, and clicking 5 does nothing beyond the
        // sound.
        if (missionId <= nextMissionId)
        {
            OpenMissionDataPanel(missionId);
        }
        else if (missionId >= 10000)
        {
            OpenMissionDataPanel(missionId);
        }
    }

    private void SetBtnMission(int mission_id)
    {
        // Kept for the effect callback, which arrives after this method returns.
        _mission_id = mission_id;
        // Puts the face last among its siblings so it draws above the buttons.
        PlayerFace.transform.SetAsLastSibling();
        Image BtnMission = Dic_BtnMission[mission_id].GetComponent<Image>();
        Image ImgLock = BtnMission.transform.Find("ImgLock").GetComponent<Image>();
        TxtMission = BtnMission.transform.Find("Txt_Number").GetComponent<Text>();
        Image ImgStar = BtnMission.transform.Find("ImgStar").GetComponent<Image>();
        bool hard = Dic_HardMission.ContainsKey(mission_id) ? true : false;
        // Number, star and lock are cleared first, so each branch below shows only what it needs.
        TxtMission.text = string.Empty;
        ImgStar.gameObject.SetActive(false);
        ImgLock.gameObject.SetActive(false);
        // A stage in the saved data counts as passed, and its saved value picks the star sprite.
        if (SaveManager._inst.playerData.ChallengeMissionData.ContainsKey(mission_id))
        {
            if (hard)
            {
                BtnMission.sprite = Sprite_Point_Hard;
            }
            else
            {
                BtnMission.sprite = Sprite_Point_Normal;
            }
            ImgStar.gameObject.SetActive(true);
            switch (SaveManager._inst.playerData.ChallengeMissionData[mission_id])
            {
                case 1:
                    ImgStar.sprite = Sprtie_Star1;
                    break;
                case 2:
                    ImgStar.sprite = Sprtie_Star2;
                    break;
                case 3:
                    ImgStar.sprite = Sprtie_Star3;
                    break;
            }
            TxtMission.text = mission_id.ToString();
        }
        else
        {
            // The first unpassed stage is the current one; anything past it is locked.
            int firstStage = SaveManager._inst.playerData.ChallengeMissionData.Count + 1;
            if (mission_id == firstStage)
            {
                TxtMission.text = mission_id.ToString();
                // An unchanged count means nothing was unlocked since the baseline, so the
                // animation request is dropped. Otherwise the baseline moves up and the request
                // from RefreshMissionBtn stands.
                if (Basic_UnlockMissionCount == SaveManager._inst.playerData.ChallengeMissionData.Count)
                {
                    FirstShowBtnMission = false;
                }
                else
                {
                    Basic_UnlockMissionCount = SaveManager._inst.playerData.ChallengeMissionData.Count;
                }

                if (FirstShowBtnMission)
                {
                    // With k = 1366 / UI root height, NowBtnPosY = -y * k - 1366 * k * 1.3. With a
                    // root height of 1366 and a button at y 2000, that is -2000 - 1775.8 =
                    // -3775.8.
                    NowBtnPosY = -BtnMission.transform.localPosition.y * (1366f / UIManager._inst._RectTransform.sizeDelta.y) - 1366f * (1366f / UIManager._inst._RectTransform.sizeDelta.y) * 1.3f;
                    GotoNowStage();
                    FirstShowBtnMission = false;
                    // The number stays hidden while the face makes 3 hops of height 30 over 1 s
                    // onto the button.
                    TxtMission.text = string.Empty;
                    PlayerFace.transform.DOLocalJump(Dic_BtnMission[mission_id].transform.localPosition, 30, 3, 1.0f).OnComplete(() =>
                    {
                        AudioManager._inst.CreateAudio(AudioEnum.新关卡解锁);
                        BtnMission.enabled = false;
                        // On landing the button image is hidden and the pooled effect, with the
                        // first name for hard stages, is spawned on the button.
                        PoolManager.Instance.GetPrefab(hard ? "pkEffect_JD_hong" : "pkEffect_JD_huang", Dic_BtnMission[mission_id].transform.gameObject, PrefabType.UIAnimation, CreateUnlockNewStageEffect);
                        // An empty object tweened 10 units over 0.75 s serves only as a timer. Its
                        // callback destroys it, restores the current sprite and number, and lets
                        // OpenNextMissionDataPanelEnd open the next panel if GotoNext was set.
                        GameObject Ga_Wait = new GameObject("wait");
                        Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, 0.75f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            GameObject.Destroy(Ga_Wait);
                            if (hard)
                            {
                                BtnMission.sprite = Sprite_Point_Now_Hard;
                            }
                            else
                            {
                                BtnMission.sprite = Sprite_Point_Now_Normal;
                            }
                            TxtMission.text = mission_id.ToString();
                            BtnMission.enabled = true;
                            OpenNextMissionDataPanelEnd();
                        });
                    });
                }
                else
                {
                    // The same offset is stored without scrolling or animation, and the button
                    // just takes the current sprite at scale 1.
                    NowBtnPosY = -BtnMission.transform.localPosition.y * (1366f / UIManager._inst._RectTransform.sizeDelta.y) - 1366f * (1366f / UIManager._inst._RectTransform.sizeDelta.y) * 1.3f;
                    Dic_BtnMission[mission_id].transform.localScale = Vector3.one;
                    if (hard)
                    {
                        BtnMission.sprite = Sprite_Point_Now_Hard;
                    }
                    else
                    {
                        BtnMission.sprite = Sprite_Point_Now_Normal;
                    }
                }
            }
            else
            {
                // A locked hard stage keeps the Hard sprite, and a locked normal stage gets
                // Unlock; both show the lock icon.
                if (hard)
                {
                    BtnMission.sprite = Sprite_Point_Hard;
                }
                else
                {
                    BtnMission.sprite = Sprite_Point_Unlock;
                }
                ImgLock.gameObject.SetActive(true);
            }
        }
        // Sprites differ in size, so the button is resized to whichever one it now shows.
        BtnMission.SetNativeSize();
    }

    private void CreateUnlockNewStageEffect(GameObject ga, params object[] numStack)
    {
        var effect = ga;
        // Copies the number and its font, color and size onto the effect's Button/Text from the
        // most recently drawn button text.
        Text effect_Txt_Number = effect.transform.Find("Button/Text").GetComponent<Text>();
        effect_Txt_Number.text = _mission_id.ToString();
        effect_Txt_Number.font = TxtMission.font;
        effect_Txt_Number.color = TxtMission.color;
        effect_Txt_Number.fontSize = TxtMission.fontSize;
        Outline outLine = effect_Txt_Number.gameObject.GetComponent<Outline>();
        // An outline is added only when the effect text has none, copying the source text's color
        // and distance, so that source needs an Outline. An existing outline keeps its settings.
        if (outLine == null)
        {
            outLine = effect_Txt_Number.gameObject.AddComponent<Outline>();
            outLine.effectColor = TxtMission.GetComponent<Outline>().effectColor;
            outLine.effectDistance = TxtMission.GetComponent<Outline>().effectDistance;
        }
    }

    public void StageReset()
    {
        // Acts exactly like pressing Play, including the HP check and the HP cost.
        SMD_BtnClick(SMD_BtnPlay.gameObject);
    }

    public void SMD_BtnClick(GameObject ga)
    {
        if (ga == SMD_BtnClose.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效3);
            ShowMissionDataPanel.gameObject.SetActive(false);
        }
        else if (ga == SMD_BtnPlay.gameObject)
        {
                // With HP at zero or below, the panel closes and the watch-video panel opens for
                // power instead of play.
                if (SaveManager._inst.playerData.NowHP <= 0)
                {
                    ShowMissionDataPanel.gameObject.SetActive(false);
                    AudioManager._inst.CreateAudio(AudioEnum.按钮音效1);
                    UIManager._inst.ShowWatchVideoPanel(WatchVideoState.WatchVideoForGetPower);
                }
                else
                {
                    AudioManager._inst.CreateAudio(AudioEnum.按钮音效1);
                    ShowMissionDataPanel.gameObject.SetActive(false);
                    // Spends one HP before play starts (the NowHP setter adds).
                    SaveManager._inst.playerData.NowHP = -1;

                    // The panel is shown as transparent black, fades to opaque in 1 s, starts the
                    // stage once fully black, then fades out over 2 s and hides. DOKill before
                    // each fade stops an earlier fade on it.
                    UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(true);
                    UIMainMenuPanel._inst.WhitePanel.DOKill();
                    UIMainMenuPanel._inst.WhitePanel.color = new Color(0, 0, 0, 0);
                    UIMainMenuPanel._inst.WhitePanel.DOColor(new Color(0, 0, 0, 1), 1f).SetDelay(0f).OnComplete(() =>
                    {
                        _GameManager._inst.StartPlayStage();
                        UIMainMenuPanel._inst.WhitePanel.DOKill();
                        UIMainMenuPanel._inst.WhitePanel.DOColor(new Color(0, 0, 0, 0), 2f).OnComplete(() =>
                        {
                            UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(false);
                        });
                    });
                }
        }
    }

    public void OpenNextMissionDataPanelBegin()
    {
        GotoNext = true;
        // If the chosen ID has reached the passed count, the next stage is a fresh unlock, so the
        // panel waits for the unlock animation's end. With 5 passed, choosing 3 opens 4 at once,
        // while choosing 5 waits.
        if (NowChooseMission >= SaveManager._inst.playerData.ChallengeMissionData.Count)
        {
        }
        else
        {
            OpenNextMissionDataPanelEnd();
        }
    }

    /// <summary>
    /// Moves to the next ID and opens its panel only when requested. The flag is cleared either
    /// way, so a later animation does not open a panel unasked.
    /// </summary>
    public void OpenNextMissionDataPanelEnd()
    {
        if (GotoNext)
        {
            NowChooseMission = NowChooseMission + 1;
            OpenMissionDataPanel(NowChooseMission);
        }
        GotoNext = false;
    }
	#region ***********************奖励关卡界面***************************
    private void RewardStagePanelBtnClick(GameObject ga)
    {
        if (ga == RewardStage_BtnSure.gameObject)
        {
            // State 0 offers an unlock for gold and state 1 plays the stage; state 2 does nothing
            // on this button.
            int state = SaveManager._inst.GetRewardStageState(NowChooseMission);
            if (state == 0)
            {
                int needGold = ConfigureManager._inst.Dic_RewardStageData[NowChooseMission].NeedGoldNumber;
                int goldNumber = SaveManager._inst.playerData.GetStageGoldNumber();
                // With enough gold the stage is unlocked and the panel redrawn in its new state;
                // with too little, the press changes nothing.
                if (goldNumber < needGold)
                {
                }
                else
                {
                    SaveManager._inst.UnlockRewardStage(NowChooseMission);
                    OpenRewardStageDataPanel(NowChooseMission);
                }
            }
            else if (state == 1)
            {
                // The play is recorded before the same fade-and-start used by normal stages, with
                // no HP spent.
                SaveManager._inst.PlayRewardStage(NowChooseMission);
                AudioManager._inst.CreateAudio(AudioEnum.按钮音效1);
                ShowMissionDataPanel.gameObject.SetActive(false);
                UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(true);
                UIMainMenuPanel._inst.WhitePanel.DOKill();
                UIMainMenuPanel._inst.WhitePanel.color = new Color(0, 0, 0, 0);
                UIMainMenuPanel._inst.WhitePanel.DOColor(new Color(0, 0, 0, 1), 1f).SetDelay(0f).OnComplete(() =>
                {
                    _GameManager._inst.StartPlayStage();
                    UIMainMenuPanel._inst.WhitePanel.DOKill();
                    UIMainMenuPanel._inst.WhitePanel.DOColor(new Color(0, 0, 0, 0), 2f).OnComplete(() =>
                    {
                        UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(false);
                    });
                });
            }
            else if(state == 2)
            {
            }
        }
        else if (ga == RewardStage_BtnClose.gameObject)
        {
            ShowMissionDataPanel.gameObject.SetActive(false);
        }
    }

    private void OpenRewardStageDataPanel(int mission_id)
    {
        Debug.Log("OpenRewardStageDataPanel:"+mission_id);
        // Kills tweens on the panel and resets its scale before the content is rebuilt.
        RewardStageGa.transform.DOKill();
        RewardStageGa.transform.localScale = new Vector3(1, 1, 1);
        int state = SaveManager._inst.GetRewardStageState(mission_id);
        GaUnlock.gameObject.SetActive(false);
        GaReward.gameObject.SetActive(false);
        if (state == 0)
        {
            GaUnlock.gameObject.SetActive(true);
            RewardStage_Txt_Title.text = StrUtil.GetText("UNLOCK STAGE");
            RewardStage_Txt_BtnDes.text = StrUtil.GetText("UNLOCK");
            int needGold = ConfigureManager._inst.Dic_RewardStageData[mission_id].NeedGoldNumber;
            int goldNumber = SaveManager._inst.playerData.GetStageGoldNumber();
            RewardStage_Txt_GoldNeed.text = needGold.ToString();
            // A shortfall turns the cost red and the button off; needing 30 with 20 gold takes
            // this branch.
            if (goldNumber < needGold)
            {
                RewardStage_Txt_GoldNeed.color = new Color(244 / 255f, 62 / 255f, 62 / 255f);
                RewardStage_Txt_Des2.text = StrUtil.GetText("NOT ENOUGH GOLD METALS!");
                RewardStage_BtnSure.GetComponent<Image>().sprite = RewardStage_BtnSprite_OFF;
            }
            else
            {
                RewardStage_Txt_GoldNeed.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
                RewardStage_Txt_Des2.text = string.Empty;
                RewardStage_BtnSure.GetComponent<Image>().sprite = RewardStage_BtnSprite_ON;
            }
        }
        else if (state == 1 || state == 2)
        {
            GaReward.gameObject.SetActive(true);
            RewardStage_Txt_BtnDes.text = StrUtil.GetText("PLAY");
            RewardStage_Txt_Title.text = StrUtil.GetText("BOUNS STAGE");
            RewardStage_Txt_Des1.text = StrUtil.GetText("ACHIEVE THE HONEYCOMB WITH 5 ARROWS");
            // The coin reward is shown if it is positive, otherwise the diamond reward.
            if (ConfigureManager._inst.Dic_RewardStageData[mission_id].Reward_Coin > 0)
            {
                RewardStage_Img_Reward.sprite = RewardStage_RewardSprite_Coin;
				RewardStage_Txt_Reward.text = ConfigureManager._inst.Dic_RewardStageData[mission_id].Reward_Coin.ToString();
            }
            else
            {
                RewardStage_Img_Reward.sprite = RewardStage_RewardSprite_Diamond;
				RewardStage_Txt_Reward.text = ConfigureManager._inst.Dic_RewardStageData[mission_id].Reward_Diamond.ToString();
            }      

            // CheckLessTime reads this sprite to choose between a blank line and the countdown.
            if (state == 1)
            {
                RewardStage_BtnSure.GetComponent<Image>().sprite = RewardStage_BtnSprite_ON;
            }
            else if (state == 2)
            {
                RewardStage_BtnSure.GetComponent<Image>().sprite = RewardStage_BtnSprite_OFF;
            }
        }    

        // Fills the countdown at once rather than waiting up to a second for Update.
        CheckLessTime();
    }
	#endregion
    private void GetStageData(GameObject ga, params object[] numStack)
    {
        // With TargetDataFormTxt present, data is read as text by the chosen ID and ga is null;
        // otherwise the pooled prefab's content is parsed.
        if (TargetDataFormTxt._inst)
        {
            _GameManager._inst.NowStageData = DataManager._inst.ReadTxt(NowChooseMission.ToString());
        }
        else
        {
            _GameManager._inst.NowStageData = DataManager._inst.StrToStageData(ga.GetComponent<StageDataPrefab>().DataContent);
        }
        var stageData = _GameManager._inst.NowStageData;
        string des = string.Empty;
        NormalStageGa.gameObject.SetActive(true);
        RewardStageGa.gameObject.SetActive(false);
        switch (stageData.StageType)
        {
            case StageType.普通模式_1:
                // Each stage type builds its own line; the animal type always states 5 arrows.
                des = StrUtil.GetText("Achieve the target score with") + " " + _GameManager._inst.NowStageData.ArrowNumber + " " + StrUtil.GetText("arrows");
                break;
            case StageType.丧尸模式_2:
                des = StrUtil.GetText("STOP ZOMBIES!");
                break;
            case StageType.计时模式_3:
                des = StrUtil.GetText("Achieve the target score within") + " " + _GameManager._inst.NowStageData.TimeLimit + " " + StrUtil.GetText("seconds");
                break;
            case StageType.动物模式_4:
                des = StrUtil.GetText("Achieve the target score with") + " " + 5 + " " + StrUtil.GetText("arrows");
                break;
            case StageType.人质模式_5:
                des = StrUtil.GetText("shoot the bad guy");
                break;
            case StageType.蜂巢模式_6:
                // A honeycomb-type stage uses the reward panel instead and returns early, handing
                // its prefab back to the pool first.
                NormalStageGa.gameObject.SetActive(false);
                RewardStageGa.gameObject.SetActive(true);
                OpenRewardStageDataPanel(_GameManager._inst.NowStageData.StageID);
                PoolManager.Instance.RetrunPrefab(ga);
                return;
        }
        // The message text is found as a sibling of the hard badge.
        Ga_Hard.transform.parent.Find("Txt_Message").GetComponent<Text>().text = des;
        SMD_TxtStar1.text = _GameManager._inst.NowStageData.Star1.ToString();
        SMD_TxtStar2.text = _GameManager._inst.NowStageData.Star2.ToString();
        SMD_TxtStar3.text = _GameManager._inst.NowStageData.Star3.ToString();
        SMD_TxtMoney1.text = _GameManager._inst.NowStageData.Star1Coin.ToString();
        SMD_TxtMoney2.text = _GameManager._inst.NowStageData.Star2Coin.ToString();
        SMD_TxtMoney3.text = _GameManager._inst.NowStageData.Star3Coin.ToString();
        SMD_BtnClose.gameObject.SetActive(true);
        SMD_BtnPlay.gameObject.SetActive(true);
        // The buttons are set active again after 0.3 s, using a throwaway object tween as the
        // timer.
        GameObject Ga_Wait = new GameObject("wait");
        Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
        {
            GameObject.Destroy(Ga_Wait);
            SMD_BtnClose.gameObject.SetActive(true);
            SMD_BtnPlay.gameObject.SetActive(true);
        });
        // The prefab goes back to the pool once its data has been read.
        PoolManager.Instance.RetrunPrefab(ga);
    }

    public void OpenMissionDataPanel(int mission_id)
    {
        // Stored first, since GetStageData and the button handlers read it.
        NowChooseMission = mission_id;

        _GameManager._inst.CheckShowRateUs();
        ShowMissionDataPanel.gameObject.SetActive(true);
        SMD_TxtTitle.text = StrUtil.GetText("LEVEL") + mission_id.ToString();

        // Shows the hard badge or the normal badge, never both.
        Ga_Hard.gameObject.SetActive(Dic_HardMission.ContainsKey(mission_id) ? true : false);
        Ga_Normal.gameObject.SetActive(Dic_HardMission.ContainsKey(mission_id) ? false : true);
        Ga_Hard.transform.DOKill();
        Ga_Hard.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        // The text source loads at once; otherwise pkStage_ plus the ID is fetched from the pool,
        // which calls GetStageData with it.
        if (TargetDataFormTxt._inst)
        {
            GetStageData(null);
        }
        else
        {
            PoolManager.Instance.GetPrefab("pkStage_" + mission_id.ToString(), null, PrefabType.Stage, GetStageData);
        }
    }

    private void CheckLessTime()
    {
        // Seconds left until local midnight: 86400 minus the seconds elapsed today. At 21:30:15
        // that is 86400 - 77415 = 8985, which becomes 2 h, 29 min and 45 s and shows as 02:29:45.
        int TotalSecond = 60 * 60 * 24;
        TotalSecond -= DateTime.Now.Hour * 60 * 60 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
        int Hour = TotalSecond / 3600;
        // Each part is padded to two digits.
        string ResultHour = Hour >= 10 ? Hour.ToString() : (Hour == 0 ? "00" : "0" + Hour.ToString());
        int Min = (TotalSecond - Hour * 3600) / 60;
        string ResultMin = Min >= 10 ? Min.ToString() : (Min == 0 ? "00" : "0" + Min.ToString());
        int Sec = (TotalSecond % 60);
        string ResultSec = Sec >= 10 ? Sec.ToString() : (Sec == 0 ? "00" : "0" + Sec.ToString());
        LessTime = ResultHour + ":" + ResultMin + ":" + ResultSec;

        // The countdown appears only while the reward section is shown and its button is off.
        if (GaReward.gameObject.activeSelf)
        {
            if (RewardStage_BtnSure.GetComponent<Image>().sprite == RewardStage_BtnSprite_ON)
            {
                RewardStage_Txt_Des2.text = string.Empty;
            }
            else
            {
				RewardStage_Txt_Des2.text = LessTime;
				// At 00:00:00 the count is 86400 and reads 24:00:00; the panel is then reopened to
				// pick up the reward's new state.
				if (Hour == 24 && Min == 0 && Sec == 0)
                {
                    OpenRewardStageDataPanel(_GameManager._inst.NowStageData.StageID);
                }
            }
        }
    }
    float _time;
    /// <summary>
    /// The latest countdown string, rewritten by CheckLessTime.
    /// </summary>
    public string LessTime;
    void Update()
    {
        // Once more than 1 s has built up, the countdown refreshes and the total resets to zero,
        // dropping any excess.
        _time += Time.deltaTime;
        if (_time > 1f)
        {
            _time = 0;
            CheckLessTime();
        }

        foreach (KeyValuePair<int, RewardStageData> kv in Dic_BtnRewardMission)
        {
            // A reward button appears once the passed count reaches its FirstStage. With
            // FirstStage 6, it shows after 6 stages are passed.
            if (SaveManager._inst.playerData.ChallengeMissionData.Count >= kv.Value.FirstStage)
            {
                kv.Value.BtnMission.gameObject.transform.localScale = Vector3.one;
            }
            else
            {
                kv.Value.BtnMission.gameObject.transform.localScale = Vector3.zero;
            }
        }

        // The scroll bar is shown only while Config's mGM is true.
        if (Singleton<Config>.Instance.mGM)
        {
            scrollBar.transform.localScale = Vector3.one;
        }
        else
        {
            scrollBar.transform.localScale = Vector3.zero;
        }

        float mapPosY = ImgNewMap.transform.parent.parent.GetComponent<RectTransform>().offsetMin.y;
        // The return-to-current-stage button appears once the content's bottom offset is 600 or
        // more away from NowBtnPosY.
        if (Mathf.Abs(mapPosY - NowBtnPosY) >= 600f)
        {
            UIMainMenuPanel._inst.BtnGotoNowStage.gameObject.transform.localScale = Vector3.one;
        }
        else
        {
            UIMainMenuPanel._inst.BtnGotoNowStage.gameObject.transform.localScale = Vector3.zero;
        }
    }
}
