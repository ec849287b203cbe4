/*
 * Runs the in-round HUD and the end-of-round screens for single-player stages. PVEStart resets the
 * counters, star markers and tween rest positions. GetScore applies each shot's points, plays
 * voice and applause cues and animates the score popup; the popup's final tween callback decides
 * whether the round ends or a continue video is offered. Update runs the countdown, the red-screen
 * flashes and the wind display every frame while the game is in the Bttale state. GameEnd runs
 * once per round, guarded by _GameManager._inst.OnceGameStart, and fades a full-screen panel
 * before ShowPVEResultPanel picks the success, failure or honeycomb view and saves the outcome.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Names the purpose of a rewarded-video request; IsWathcVideo and ResultBtnClick copy it to
/// _GameManager._inst.watchVideoState before asking AdsManager for a video. As the first member,
/// WatchVideoForGetPower is the default value of any unassigned field of this type.
/// </summary>
public enum WatchVideoState
{
    WatchVideoForGetPower,//看视频补体
    WatchVideoForContinue,//看视频继续
    WatchVideoForDoubleMoney,//双倍奖励
    WatchVideoForNewDayGift,//每日礼物

}

/// <summary>
/// Start wires every button through EventTriggerListener, so each referenced button object must be
/// assigned before Start runs or the wiring throws.
/// </summary>
public class UIPVEFightPanel : MonoBehaviour {
    /// <summary>
    /// Rest positions of the animated HUD parts, keyed by GameObject name. PVEStart fills it on its
    /// first call, and every slide tween moves back to these values, so GetScore and SetNewWind
    /// rely on PVEStart having run first. Add throws if two of these objects share a name.
    /// </summary>
    private Dictionary<string, Vector3> Dic_UIPos = new Dictionary<string, Vector3>();

    /// <summary>
    /// Set in Awake; the handlers here and other classes use it as the one live panel.
    /// </summary>
    public static UIPVEFightPanel _inst;

    public GameObject Ga_MissionData;
    public RectTransform PointProfess;
    public Text Txt_Target;//目标
    public Text Txt_Point;//已得
    public Text Txt_ArrowTitle;
    public Text Txt_ArrowNumber;//箭
    public Image ImgDi1;
    public Image ImgDi2;
    public Image Img_TimeLine;
    public Image Img_GetScoreBG1;
    public Text Txt_GetScore1;
    public GameObject GaWindJD;
    public Text Txt_WindForce;

    public Image ImgStar1;
    public Image ImgStar2;
    public Image ImgStar3;


    /// <summary>
    /// Star thresholds copied from the stage data in PVEStart. Star3_Need is also the full mark of
    /// the progress bar and the divisor when the star markers are placed.
    /// </summary>
    public int Star1_Need;
    public int Star2_Need;
    public int Star3_Need;

    /// <summary>
    /// MaxArrows comes from the stage data. NowArrows drops by one per shot in arrow stages, is
    /// pinned to 5 in infinite mode and is set to 3 by a help video.
    /// </summary>
    public int MaxArrows;
    public int NowArrows;
    public int NowPoint;

    /// <summary>
    /// Highest star tier crossed this round, from 0 to 3. ShowPVEResultPanel treats 1 or more as a
    /// win, and leaving from the pause dialog resets it to 0.
    /// </summary>
    public int ResultStar = 0;

    public GameObject BtnReturnMenu;

    public Image RedPanel;


    public GameObject GaWatchVideoForHelp;
    public Text WV_Txt_Title;//标题

    public GameObject Ga_ImgHelp;//看视频获得协助
    public Image ImgHelpIcon;
    public Sprite SpriteHelpArrow;
    public Sprite SpriteHelpTime;

    public Text WV_Txt_Pause;//暂停时显示
    public Text WV_Txt_Help;//获得帮助时显示
    public Text WV_Txt_Contiune;//重生时显示
    public GameObject WV_Btn_Leave;//离开
    public GameObject WV_Btn_Resume;//返回继续
    public GameObject WV_Btn_WatchVideo;//查看视频
    public GameObject WV_Btn_Close;

    public Text mTYourScore;
    public Text mTYourScore2;
    public Text mTMenu;
    public Text mTRetry;
    public Text mTNext;
    public Text mTMenu2;
    public Text mTRetry2;

    /// <summary>
    /// Records the last type passed to ShowPause.
    /// </summary>
    private int basic_type;//0暂停,1补体


    /// <summary>
    /// ShowPause types 1 and 2 set this to WatchVideoForContinue, and IsWathcVideo reads it. Until
    /// then it keeps the enum default, WatchVideoForGetPower.
    /// </summary>
    private WatchVideoState watchVideoState;

    /// <summary>
    /// Seconds left in timed stages. Update counts it down only while both TimeUp and TimePause are
    /// false; TimeUp is set once the round is over or waiting on a continue offer.
    /// </summary>
    public float GameTime;
    public bool TimePause;
    public bool TimeUp;

    public GameObject ResultPanel;


    [Header("*****************胜利界面*****************")]
    public GameObject SuccessPanel;
    public GameObject SP_BG;
    public Text TxtSP_MissionName;//关卡信息
    public Image ImgSP_Star;//星星
    public Sprite Sprite_Star1;
    public Sprite Sprite_Star2;
    public Sprite Sprite_Star3;
    public Text TxtSP_Score;//关卡信息
    public Text TxtSP_Money;//关卡信息
    public GameObject BtnSP_Menu;//菜单
    public GameObject BtnSP_Next;//下一关(失败状态为再来一次)
    public GameObject BtnSP_Close;//关闭
    public GameObject BtnSP_Video;//双倍奖励
    [Header("*****************失败界面*****************")]
    public GameObject FailedPanel;
    public GameObject FP_BG;
    public Text TxtFP_MissionName;//关卡信息
    public Text TxtFP_Score;//玩家得分

    public CanvasGroup FP_GaStar1;
    public CanvasGroup FP_GaStar2;
    public CanvasGroup FP_GaStar3;
    public Text FP_TxtStar1;//奖章要求
    public Text FP_TxtStar2;
    public Text FP_TxtStar3;
    public Text FP_TxtMoney1;//奖励金额
    public Text FP_TxtMoney2;
    public Text FP_TxtMoney3;
    public Image FP_GaStarBlack1;
    public Image FP_GaStarBlack2;
    public Image FP_GaStarBlack3;
    public GameObject BtnFP_Menu;//菜单
    public GameObject BtnFP_Retry;//下一关(失败状态为再来一次)
    public GameObject BtnFP_Close;//关闭
    [Header("*****************蜂巢界面*****************")]
    public GameObject BeehivePanel;
    public Text BP_Txt_Title;//奖励关 Bonus Stage
    public Text BP_Txt_Complete;//完成 Complete
    public Image BP_Complete_Line1;
    public Image BP_Complete_Line2;
    public Sprite BP_Complete_Line_Sprite_Coin;
    public Sprite BP_Complete_Line_Sprite_Diamond;
    public Text BP_Txt_Des;//恭喜！您获得了|BONUS STAGE 1 MINUS'
    public Image BP_Image_Beehive;//蜂巢的图
    public GameObject GaEffcet_Line_Coin;//线状,金币
    public GameObject GaEffcet_Line_Diamond;//线状,钻石
    public GameObject GaEffcet_Beehive_Coin;//蜂巢，金币
    public GameObject GaEffcet_Beehive_Diamond;//蜂巢，钻石
    public Text BP_Txt_BeehiveShootedNumber;//已射中的蜂巢数量
    public Image BP_Image_Reward;
    public Sprite BP_Reward_Sprite_Coin;
    public Sprite BP_Reward_Sprite_Diamond;
    public Text BP_Txt_Reward;//得到的奖励数量
    public GameObject BP_BtnMenu;
    public GameObject BP_BtnNext;
    public Text BP_Txt_BtnMenu;
    public Text BP_Txt_BtnNext;




    public Text mTLeave;
    public Text mTResume;
    public Text mTWatchVideo;

    /// <summary>
    /// 本关获得的金币
    /// </summary>
    public int NewGetCoin;

    private GameObject coin_effect;

    /// <summary>
    /// Play time added up in Update from Time.deltaTime, so time spent at timeScale 0 adds nothing.
    /// It is reported to StatServer as whole seconds.
    /// </summary>
    public float OnceTime;

    /// <summary>
    /// PVEStart resets it to 1 and WatchVideoToGetHelp sets it to 0, so GetScore and Update offer
    /// at most one continue video per round.
    /// </summary>
    private int HelpFormVideo = 1;//0无法合作,1可以合作

    /// <summary>
    /// 显示红屏的间隔时间
    /// </summary>
    float ShowRedPanelIntervalTime;

    /// <summary>
    /// Seconds since the last red flash in the zombie stage. Update compares it with
    /// ShowRedPanelIntervalTime, the current gap between flashes, which ShowRedPanel sets and
    /// Update shrinks.
    /// </summary>
    private float _redTime;
    /// <summary>
    /// Fills the fixed labels with localized text once. Text that depends on the stage type is set
    /// later in ShowPause, ShowMissionData and the result views.
    /// </summary>
    private void Awake()
    {
        _inst = this;

        mTLeave.text = StrUtil.GetText("LEAVE");
        mTResume.text = StrUtil.GetText("RESUME");
        mTWatchVideo.text = StrUtil.GetText("WATCH VIDEO");
        WV_Txt_Pause.text = StrUtil.GetText("YOU WILL LOSE 1 LIFE IF YOU LEAVE");
        mTYourScore.text = StrUtil.GetText("YOUR SCORE");
        mTYourScore2.text = StrUtil.GetText("YOUR SCORE");
        mTMenu.text = StrUtil.GetText("MENU");
        mTRetry.text = StrUtil.GetText("RETRY");
        mTMenu2.text = StrUtil.GetText("MENU");
        mTRetry2.text = StrUtil.GetText("RETRY");
        mTNext.text = StrUtil.GetText("NEXT");
    }

    /// <summary>
    /// Type 0 freezes the game and shows the pause dialog with Leave and Resume. Types 1 and 2
    /// record a continue request and open the supply panel for arrows or time. The pause button is
    /// hidden whatever the type, and any other value only does that and stores the type.
    /// </summary>
    public void ShowPause(int type)
    {
        basic_type = type;
        BtnReturnMenu.gameObject.SetActive(false);
        if (type == 0)//暂停
        {
            // A timeScale of 0 halts scaled tweens and the deltaTime-driven countdown in Update.
            // Every path that closes this dialog sets it back to 1.
            Time.timeScale = 0;
            GaWatchVideoForHelp.gameObject.SetActive(true);
            WV_Txt_Title.text = StrUtil.GetText("PAUSE");//暂停时显示

            Ga_ImgHelp.gameObject.SetActive(false);
            WV_Txt_Pause.gameObject.SetActive(true);//暂停时显示
            WV_Txt_Contiune.gameObject.SetActive(false);//重生时显示

            WV_Btn_WatchVideo.gameObject.SetActive(false);
            WV_Btn_Leave.gameObject.SetActive(true);
            WV_Btn_Resume.gameObject.SetActive(true);
            // The honeycomb stage asks a plain exit question instead of the lose-a-life warning
            // used by the other stages.
            if (_GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
            {
                WV_Txt_Pause.text = StrUtil.GetText("EXIT?");//果断弹出你想要离开本次训练吗？
            }
            else
            {
                WV_Txt_Pause.text = StrUtil.GetText("YOU WILL LOSE 1 LIFE IF YOU LEAVE");
            }
        }
        else if (type == 1)//箭全部用完了，观看视频获取3根箭
        {
            // Both out-of-arrows and out-of-time go through WatchVideoForContinue; IsWathcVideo
            // later picks the video id from the stage type.
            watchVideoState = WatchVideoState.WatchVideoForContinue;

            if (UISupplePanel._inst)
            {
                UISupplePanel._inst.ShowSupplePanel(ShopType.箭);
            }
        }
        else if (type == 2)//观看视频15s
        {
            watchVideoState = WatchVideoState.WatchVideoForContinue;
            if (UISupplePanel._inst)
            {
                UISupplePanel._inst.ShowSupplePanel(ShopType.时间);
            }
        }
    }

    /// <summary>
    /// A single handler serves all four dialog buttons and tells them apart by comparing the
    /// clicked object with each field. A click on WV_Btn_WatchVideo does nothing here.
    /// </summary>
    void WV_BtnClick(GameObject ga)
    {
        Debug.Log(":::" + ga.name);
        if (ga == WV_Btn_Leave.gameObject)
        {
            // Time is restored first so that GameEnd's fade tweens can run. A ResultStar of 0
            // makes ShowPVEResultPanel show the failed view and save a failed state.
            Time.timeScale = 1;
            ResultStar = 0;
            GaWatchVideoForHelp.gameObject.SetActive(false);

            // The zombie stage takes GameEnd's "RUN" path, which fades straight to the result
            // without calling FMP_ShowResult; other stages show "FINISH".
            if (_GameManager._inst.NowStageData.StageType == StageType.丧尸模式_2)
            {
                GameEnd("RUN", 0);
            }
            else
            {
                GameEnd("FINISH", 0);
            }
        }
        else if (ga == WV_Btn_Resume.gameObject)
        {
            // Resume undoes ShowPause(0) by showing the pause button again, restoring time and
            // hiding the dialog.
            BtnReturnMenu.gameObject.SetActive(true);

            Time.timeScale = 1;
            GaWatchVideoForHelp.gameObject.SetActive(false);
        }
        else if (ga == WV_Btn_WatchVideo.gameObject)
        {
        }
        else if (ga == WV_Btn_Close.gameObject)
        {
            // Closing the dialog takes the same steps as Resume.
            Time.timeScale = 1;
            GaWatchVideoForHelp.gameObject.SetActive(false);
            BtnReturnMenu.gameObject.SetActive(true);


        }
    }
    /// <summary>
    /// PauseWatchVideo面板调用的方法
    /// </summary>
    /// <param name="_yes"></param>
    public void IsWathcVideo(bool _yes)
    {
        // Accepting plays a sound and requests an ad, records the request on _GameManager._inst
        // and leaves the dialog and the time scale as they are. Declining closes the dialog and
        // restores play.
        if (_yes)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2, false, 0);

            if (watchVideoState == WatchVideoState.WatchVideoForGetPower)
            {
                // Reward video id 1 goes with WatchVideoForGetPower. It is reached only while this
                // panel's watchVideoState still holds its default value.
                AdsManager._inst.ShowRewardVideo(1);
                _GameManager._inst.watchVideoState = WatchVideoState.WatchVideoForGetPower;
            }
            else if (watchVideoState == WatchVideoState.WatchVideoForContinue)
            {
                // Timed stages ask for reward video id 4, and every other stage asks for id 3.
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
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效3, false, 0);

            // Declining restores time and the pause button before any round-ending call, so
            // GameEnd's tweens are not frozen.
            GaWatchVideoForHelp.gameObject.SetActive(false);
            Time.timeScale = 1;

            _inst.BtnReturnMenu.gameObject.SetActive(true);
            // Declining a continue offer ends the round: arrow and honeycomb stages with "FINISH",
            // timed and hostage stages with "TIME UP". The zombie stage is not listed, so no
            // GameEnd call is made for it here.
            if (watchVideoState == WatchVideoState.WatchVideoForContinue)
            {
               

                // Re-enables the player component before GameEnd runs.
                _GameManager._inst.player.enabled = true;

                if (_GameManager._inst.NowStageData.StageType == StageType.普通模式_1 ||
                _GameManager._inst.NowStageData.StageType == StageType.动物模式_4 ||
                _GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
                {
                    _inst.GameEnd("FINISH");
                }
                else if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 ||
                    _GameManager._inst.NowStageData.StageType == StageType.人质模式_5)
                {
                    _inst.GameEnd("TIME UP");
                }
            }
           


        }
    }

    private void Start()
    {
        // Each assignment replaces the listener's onClick, so calling Start again would not add
        // duplicate handlers.
        EventTriggerListener.Get(WV_Btn_Leave.gameObject).onClick = WV_BtnClick;
        EventTriggerListener.Get(WV_Btn_Resume.gameObject).onClick = WV_BtnClick;
        EventTriggerListener.Get(WV_Btn_WatchVideo.gameObject).onClick = WV_BtnClick;
        EventTriggerListener.Get(WV_Btn_Close.gameObject).onClick = WV_BtnClick;

        EventTriggerListener.Get(BtnReturnMenu.gameObject).onClick = BtnReturnMenuClick;


        // The success, failure and honeycomb result buttons all share ResultBtnClick, which tells
        // them apart by object.
        EventTriggerListener.Get(BtnSP_Menu.gameObject).onClick = ResultBtnClick;
        EventTriggerListener.Get(BtnSP_Next.gameObject).onClick = ResultBtnClick;
        EventTriggerListener.Get(BtnSP_Close.gameObject).onClick = ResultBtnClick;
        EventTriggerListener.Get(BtnSP_Video.gameObject).onClick = ResultBtnClick;
        EventTriggerListener.Get(BtnFP_Menu.gameObject).onClick = ResultBtnClick;
        EventTriggerListener.Get(BtnFP_Retry.gameObject).onClick = ResultBtnClick;
        EventTriggerListener.Get(BtnFP_Close.gameObject).onClick = ResultBtnClick;
        EventTriggerListener.Get(BP_BtnMenu.gameObject).onClick = ResultBtnClick;
        EventTriggerListener.Get(BP_BtnNext.gameObject).onClick = ResultBtnClick;
    }

    /// <summary>
    /// The in-round pause button always opens the pause dialog (type 0).
    /// </summary>
    private void BtnReturnMenuClick(GameObject ga)
    {
        ShowPause(0);
    }

    /// <summary>
    /// Resets the panel for a new round. The rest positions must be recorded before any tween reads
    /// Dic_UIPos, and GameTime must be set before ShowMissionData prints it.
    /// </summary>
    public void PVEStart()
    {
        // Closes any supply panel left open from the previous round.
        if (UISupplePanel._inst)
        {
            UISupplePanel._inst.CloseSupplePanel();
        }

        // Starts the red overlay fully transparent; Update raises its alpha only in zombie and
        // timed stages.
        RedPanel.color = new Color(1, 1, 1, 0);
        Debug.LogError("PVEStart()");

        // A zero interval keeps the zombie-stage red flashes off until ShowRedPanel(true) is
        // called.
        ShowRedPanelIntervalTime = 0;

        this.transform.gameObject.SetActive(true);

        // Positions are captured only on the first call, while the objects still sit at their
        // layout positions. Later rounds reuse them, and a second Add with the same key would
        // throw.
        if (Dic_UIPos.Count == 0)
        {
            Dic_UIPos.Add(Img_GetScoreBG1.name, Img_GetScoreBG1.transform.localPosition);
            Dic_UIPos.Add(Txt_GetScore1.name, Txt_GetScore1.transform.localPosition);
            Dic_UIPos.Add(Ga_MissionData.name, Ga_MissionData.transform.localPosition);
            Dic_UIPos.Add(GaWindJD.transform.parent.name, GaWindJD.transform.parent.localPosition);
        }

        OnceTime = 0;


        BtnReturnMenu.gameObject.SetActive(true);

        // Re-arms the one-time continue offer for the new round.
        HelpFormVideo = 1;
        GameTime = _GameManager._inst.NowStageData.TimeLimit;
        //无限模式
        if (UIManager._inst.GM_Infinite)
        {
            // Infinite mode gives 6000 seconds, which is 100 minutes.
            GameTime = 100 * 60;
        }

        TimeUp = false;
        // TimePause starts true, so Update does not count down until it is cleared.
        TimePause = true;
        UIManager._inst.FMP_ShowReadyGo();
        ResultStar = 0;
        Star1_Need = _GameManager._inst.NowStageData.Star1;
        Star2_Need = _GameManager._inst.NowStageData.Star2;
        Star3_Need = _GameManager._inst.NowStageData.Star3;

        // Saves the mission as started; ShowPVEResultPanel later overwrites this with a win or a
        // loss.
        SaveManager._inst.SetMissionState(_GameManager._inst.NowStageData.StageID, Mission_State.开始);

        //未能获得星星
        ImgStar1.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1);
        // A gray tint marks stars not yet earned. ShowImgStar turns a star white midway through
        // its animation once its threshold is crossed.
        ImgStar2.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1);
        ImgStar3.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1);

        //星星的位置
        ImgStar1.transform.localPosition = new Vector3(-292f + 383f * ((float)Star1_Need / Star3_Need), ImgStar1.transform.localPosition.y, 0);
        // Each marker sits at x = -292 + 383 × (threshold / Star3_Need), so the third marker
        // always lands at 91. For example, thresholds 10, 20 and 30 place the markers at about
        // -164.3, -36.7 and 91. All three reuse ImgStar1's y.
        ImgStar2.transform.localPosition = new Vector3(-292f + 383f * ((float)Star2_Need / Star3_Need), ImgStar1.transform.localPosition.y, 0);
        ImgStar3.transform.localPosition = new Vector3(-292f + 383f * ((float)Star3_Need / Star3_Need), ImgStar1.transform.localPosition.y, 0);
        // Fills the arrow stock and clears the score for the new round.
        MaxArrows = _GameManager._inst.NowStageData.ArrowNumber;
        NowPoint = 0;
        NowArrows = MaxArrows;
        PointProfess.gameObject.SetActive(false);

        Img_GetScoreBG1.gameObject.SetActive(false);
        Txt_GetScore1.gameObject.SetActive(false);


        // DOKill stops a drop still running from the previous round. The panel then starts 300
        // units above its rest point and drops over 1 second after a 1-second delay, ending 60
        // units lower when Is_iphoneX is set.
        Ga_MissionData.transform.DOKill();
        Ga_MissionData.transform.localPosition = Dic_UIPos[Ga_MissionData.name] + new Vector3(0, 300, 0);
        Ga_MissionData.transform.DOLocalMove(Dic_UIPos[Ga_MissionData.name] + new Vector3(0, UIManager._inst.Is_iphoneX?-60:0, 0), 1).SetDelay(1);

        // The wind gauge stays hidden here; Update shows it once the round has started and the
        // wind power is nonzero.
        GaWindJD.transform.parent.gameObject.SetActive(false);

        ShowMissionData();
    }

    /// <summary>
    /// Rebuilds the target text, the score text and the arrow or time readout from the current
    /// fields. It is called from PVEStart, at the end of GetScore and after a help video.
    /// </summary>
    void ShowMissionData()
    {
        Ga_MissionData.gameObject.SetActive(true);
        // The target shown is the one-star threshold, while the score readout divides by the
        // three-star threshold.
        Txt_Target.text = StrUtil.GetText("Target score") + " " + string.Format("<color=#ffff00>{0}</color>", Star1_Need) + " " + StrUtil.GetText("score");
        //蜂巢模式
        if (_GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
        {
            // The honeycomb stage replaces the target text, and Update overwrites Txt_Point every
            // frame with honeycombs hit against the total.
            Txt_Target.text = StrUtil.GetText("Achieve the honeycomb");
        }

        Txt_Point.text = string.Format("<color=#ffff00>{0}</color>/{1}", NowPoint, Star3_Need);

        // Arrow-limited stages show remaining/maximum arrows and hide the time bar.
        if (_GameManager._inst.NowStageData.StageType == StageType.普通模式_1 ||
            _GameManager._inst.NowStageData.StageType == StageType.动物模式_4 || 
            _GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
        {
            Txt_ArrowTitle.text = StrUtil.GetText("Arrows");
            Txt_ArrowNumber.text = string.Format("{0}/{1}", NowArrows, MaxArrows);
            Img_TimeLine.gameObject.SetActive(false);
            ImgDi1.gameObject.SetActive(false);
            ImgDi2.gameObject.SetActive(false);
        }
        else if (_GameManager._inst.NowStageData.StageType == StageType.丧尸模式_2)
        {
            Txt_ArrowTitle.text = StrUtil.GetText("Arrows");

            // The zombie stage has no arrow limit, so it shows an infinity sign.
            Txt_ArrowNumber.text = string.Format("∞");
            Img_TimeLine.gameObject.SetActive(false);
            ImgDi1.gameObject.SetActive(false);
            ImgDi2.gameObject.SetActive(false);
        }
        else if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 ||
            _GameManager._inst.NowStageData.StageType == StageType.人质模式_5)
        {
            Txt_ArrowTitle.text = StrUtil.GetText("Time");
            // Timed stages show truncated whole seconds, for example 14 for 14.8; Update rewrites
            // this as the countdown runs.
            Txt_ArrowNumber.text = ((int)GameTime).ToString();

            Img_TimeLine.gameObject.SetActive(true);
            ImgDi1.gameObject.SetActive(true);
            ImgDi2.gameObject.SetActive(true);
        }


        if (NowPoint == 0)
        {
            PointProfess.gameObject.SetActive(false);
        }
        else
        {
            PointProfess.gameObject.SetActive(true);
            // The bar's right edge is pulled in by 390 × (1 − points / Star3_Need), with points
            // capped at Star3_Need. For example, 15 of 30 gives an offsetMax.x of -195, and 30 or
            // more gives 0, which is a full bar.
            PointProfess.offsetMax = new Vector2(-390f * (1 - (float)Mathf.Min(Star3_Need, NowPoint) / (float)Star3_Need), PointProfess.offsetMax.y);
        }
    }



    /// <summary>
    /// The order matters here. Doubling comes first, then the voice cue, then the popup and star
    /// checks against the old NowPoint, and only then is the score added. When other is non-empty
    /// it replaces the popup text and the shot scores 0.
    /// </summary>
    public void GetScore(int score,string other="")
    {
        Debug.Log("========"+_GameManager._inst.NowStageData.StageType);
        Debug.LogError("score:" + score);
        // In the timed stage, hits that land after time has run out are ignored; the hostage stage
        // has no such check.
        if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 && GameTime <=0)
        {
            return;
        }

        // Doubling is applied before the cue is chosen, so a hit of 6 plays the 12-point voice.
        if (UIManager._inst.GM_DoubleScore)
        {
            score = score * 2;
        }
        // Values 1–15 each get their own voice line, with applause tiers changing at 5, 8 and 10.
        // A 0 is silent, and any other value, including values over 15 and negatives, plays the
        // "wonderful" voice.
        switch (score)
            {
            case 0:
                break;
            case 1:
                AudioManager._inst.CreateAudio(AudioEnum.人声_1分, false, 0.5f);
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效4, false, 0.75f);
                break;
            case 2:
                AudioManager._inst.CreateAudio(AudioEnum.人声_2分, false, 0.5f); 
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效4, false, 0.75f);
                break;
            case 3:
                AudioManager._inst.CreateAudio(AudioEnum.人声_3分, false, 0.5f); 
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效4, false, 0.75f);
                break;
            case 4:
                AudioManager._inst.CreateAudio(AudioEnum.人声_4分, false, 0.5f);
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效4, false, 0.75f);
                break;
            case 5:
                AudioManager._inst.CreateAudio(AudioEnum.人声_5分, false, 0.5f);
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效3, false, 0.75f);
                break;
            case 6:
                AudioManager._inst.CreateAudio(AudioEnum.人声_6分, false, 0.5f); 
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效3, false, 0.75f);
                break;
            case 7:
                AudioManager._inst.CreateAudio(AudioEnum.人声_7分, false, 0.5f); 
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效3, false, 0.75f);
                break;
            case 8:
                AudioManager._inst.CreateAudio(AudioEnum.人声_8分, false, 0.5f); 
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效2, false, 0.75f);
                break;
            case 9:
                AudioManager._inst.CreateAudio(AudioEnum.人声_9分, false, 0.5f);
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效2, false, 0.75f);
                break;
            case 10:
                AudioManager._inst.CreateAudio(AudioEnum.人声_10分, false, 0.5f);
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效1, false, 0.75f);
                break;
            case 11:
                AudioManager._inst.CreateAudio(AudioEnum.人声_11分, false, 0.5f);
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效1, false, 0.75f);
                break;
            case 12:
                AudioManager._inst.CreateAudio(AudioEnum.人声_12分, false, 0.5f); 
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效1, false, 0.75f);
                break;
            case 13:
                AudioManager._inst.CreateAudio(AudioEnum.人声_13分, false, 0.5f);
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效1, false, 0.75f);
                break;
            case 14:
                AudioManager._inst.CreateAudio(AudioEnum.人声_14分, false, 0.5f);
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效1, false, 0.75f);
                break;
            case 15:
                AudioManager._inst.CreateAudio(AudioEnum.人声_15分, false, 0.5f); 
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效1, false, 0.75f);
                break;
            default: 
                AudioManager._inst.CreateAudio(AudioEnum.人声_wonderful, false, 0.5f); 
                AudioManager._inst.CreateAudio(AudioEnum.鼓掌音效1, false, 0.75f);
                break;
        }



        // The popup size and best-fit setting are reapplied on every call before the new text is
        // set.
        Txt_GetScore1.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 100);
        Txt_GetScore1.resizeTextForBestFit = true;

        Txt_GetScore1.text = score == 0 ? StrUtil.GetText("Miss") : score.ToString();
        // An override message wins over the number and zeroes the score. No points or stars are
        // gained, but the shot still uses an arrow in arrow stages.
        if (!string.IsNullOrEmpty(other))
        {
            Txt_GetScore1.text = other;
            score = 0;
        }

        Img_GetScoreBG1.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        // In the honeycomb stage the popup is blank and its background transparent, but the slide
        // still runs because its callback carries the end-of-round checks.
        if (_GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
        {
            Txt_GetScore1.text = string.Empty;
            Img_GetScoreBG1.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }

        Img_GetScoreBG1.gameObject.SetActive(true);
        Txt_GetScore1.gameObject.SetActive(true);

        // The background starts 800 units left of rest, slides in over 0.35 seconds, holds for 1
        // second and slides back out over 0.35 seconds. The end checks therefore run about 1.7
        // seconds after the hit.
        Img_GetScoreBG1.gameObject.transform.localPosition = Dic_UIPos[Img_GetScoreBG1.name] + new Vector3(-800, 0, 0);
        Img_GetScoreBG1.gameObject.transform.DOLocalMoveX(Dic_UIPos[Img_GetScoreBG1.name].x, 0.35f)
            .OnComplete(() =>
            {
                // By the time this callback fires, the rest of GetScore has already updated
                // NowArrows and NowPoint, so the checks see this shot's results.
                Img_GetScoreBG1.gameObject.transform.DOLocalMoveX(Dic_UIPos[Img_GetScoreBG1.name].x - 800, 0.35f).SetDelay(1).OnComplete(() =>
                {
                    Img_GetScoreBG1.gameObject.SetActive(false);
                    Txt_GetScore1.gameObject.SetActive(false);

                    //普通模式，箭用完了或者3星时结束
                    if (_GameManager._inst.NowStageData.StageType == StageType.普通模式_1 ||
                        _GameManager._inst.NowStageData.StageType == StageType.动物模式_4 ||
                        _GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
                    {
                        // Arrow and honeycomb stages end when the arrows run out or the three-star
                        // score is reached.
                        if (NowArrows <= 0 || NowPoint >= Star3_Need)
                        {

                            // A continue video is offered only when the player is out of arrows,
                            // below one star, not in the honeycomb stage and has not used the help
                            // yet. The return leaves the round open while the offer is shown.
                            if (NowArrows <= 0 && NowPoint < Star1_Need  && _GameManager._inst.NowStageData.StageType != StageType.蜂巢模式_6 && this.HelpFormVideo > 0)
                            {
                                UIManager._inst.ShowWatchVideoPanel(WatchVideoState.WatchVideoForContinue);
                                return;
                            }
                            else
                            {
                                // Later popups that reach this point find OnceGameStart already
                                // false, so GameEnd returns at once.
                                GameEnd("FINISH", 2);
                            }

                        }
                    }
                    else if (_GameManager._inst.NowStageData.StageType == StageType.丧尸模式_2)
                    {
                    }
                    else if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 ||
                        _GameManager._inst.NowStageData.StageType == StageType.人质模式_5)
                    {
                        // Timed and hostage stages end early on reaching three stars; setting
                        // TimeUp stops the countdown in Update.
                        if (NowPoint >= Star3_Need)
                        {
                            TimeUp = true;
                            GameEnd("FINISH", 2);
                        }
                        else if (!string.IsNullOrEmpty(other))
                        {
                            TimeUp = true;
                            ResultStar = 0;
                            GameEnd("FINISH",2);
                        }

                    }

                });
            });



        // The score text slides in from 800 units to the right over 0.5 seconds while fading from
        // alpha 0 to 1.
        Txt_GetScore1.gameObject.transform.localPosition = Dic_UIPos[Txt_GetScore1.name] + new Vector3(800, 0, 0);
        Txt_GetScore1.gameObject.transform.DOLocalMoveX(Dic_UIPos[Txt_GetScore1.name].x, 0.5f);
        Txt_GetScore1.color = new Color(Txt_GetScore1.color.r, Txt_GetScore1.color.g, Txt_GetScore1.color.b, 0);
        Txt_GetScore1.DOColor(new Color(Txt_GetScore1.color.r, Txt_GetScore1.color.g, Txt_GetScore1.color.b, 1), 0.5f);



        if (_GameManager._inst.NowStageData.StageType == StageType.普通模式_1 ||
            _GameManager._inst.NowStageData.StageType == StageType.动物模式_4 ||
            _GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
        {
            // Only arrow-limited stages spend an arrow per shot.
            NowArrows--;
        }
        

        

        if (UIManager._inst.GM_Infinite)
        {
            // Infinite mode refills the stock to 5 after every shot, so the out-of-arrows end is
            // never reached.
            NowArrows = 5;
        }


        // Each tier is awarded when this shot carries the score across its threshold, and a single
        // shot can cross several. For example, with thresholds 10, 20 and 30, NowPoint 8 and a
        // score of 15, the one- and two-star checks fire and ResultStar ends at 2.
        if (NowPoint < Star1_Need && NowPoint + score >= Star1_Need)
        {
            AudioManager._inst.CreateAudio(AudioEnum.铜牌成绩, false, 0);
            ResultStar = 1;
            ShowImgStar(ImgStar1.gameObject);
        }
        if (NowPoint < Star2_Need && NowPoint + score >= Star2_Need)
        {
            AudioManager._inst.CreateAudio(AudioEnum.银牌成绩, false, 0);
            ResultStar = 2;
            ShowImgStar(ImgStar2.gameObject);
        }
        if (NowPoint < Star3_Need && NowPoint + score >= Star3_Need)
        {
            AudioManager._inst.CreateAudio(AudioEnum.金牌成绩, false, 0);
            ResultStar = 3;
            ShowImgStar(ImgStar3.gameObject);
        }

        NowPoint += score;

        // Refreshes the HUD with the new totals.
        ShowMissionData();

    }

    public void GameEnd(string showMessage, float wait_time0 = 0)
    {
        Debug.Log("GameEnd!!!");

        // Whatever wait time callers pass, the delay used is 0.1 seconds.
        wait_time0 = 0.1f;
        // Runs once per round: the first call clears OnceGameStart and any later call returns
        // here.
        if (!_GameManager._inst.OnceGameStart)
        {
            return;
        }
        _GameManager._inst.OnceGameStart = false;

        // Fade colour is black unless the death tint below changes it.
        Color _color = new Color(0, 0, 0, 1);

        if (showMessage.Equals("RUN"))
        {
            // The "RUN" path hides the player and fades to black over 2 seconds after a 1-second
            // delay, shows the result and fades back out over 2 seconds, without showing a
            // message.
            AudioManager._inst.CreateAudio(AudioEnum.关卡结束音效, false, 0);

            BtnReturnMenu.gameObject.SetActive(false);
            _GameManager._inst.player.gameObject.SetActive(false);
            UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(true);
            UIMainMenuPanel._inst.WhitePanel.DOKill();
            UIMainMenuPanel._inst.WhitePanel.color = new Color(_color.r, _color.g, _color.b, 0);
            UIMainMenuPanel._inst.WhitePanel.DOColor(new Color(_color.r, _color.g, _color.b, 1), 2).SetDelay(1).OnComplete(() =>
            {

                ShowPVEResultPanel();

                UIMainMenuPanel._inst.WhitePanel.DOKill();
                UIMainMenuPanel._inst.WhitePanel.DOColor(new Color(_color.r, _color.g, _color.b, 0), 2).OnComplete(() =>
                {
                    UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(false);
                });

            });
        }
        else
        {
            //一个waitbug,如果太快需要手动关闭DOTween,否则在1.3f以下时没有等待时间会出现问题比如鼓掌音效
            GameObject Ga_Wait = new GameObject("wait");
            // The throwaway object's tween works only as a 0.1-second timer, and the object is
            // destroyed in its callback.
            Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, wait_time0).SetEase(Ease.Linear).OnComplete(() =>
            {
                Destroy(Ga_Wait);

                AudioManager._inst.CreateAudio(AudioEnum.关卡结束音效, false, 0);

                BtnReturnMenu.gameObject.SetActive(false);
                // Resets the player's aim before the player object is hidden.
                _GameManager._inst.player.AimReset(true);
                Debug.Log("showMessage:" + showMessage);

                // Shows the end message ("FINISH", "TIME UP" and so on) before the screen fades.
                UIManager._inst.FMP_ShowResult(showMessage);
                _GameManager._inst.player.gameObject.SetActive(false);
                UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(true);

                UIMainMenuPanel._inst.WhitePanel.DOKill();
                float t = 2.5f;
                // In zombie and honeycomb stages, a dead zombie state tints the fade dark red
                // instead of black.
                if (_GameManager._inst.NowStageData.StageType == StageType.丧尸模式_2 ||
                    _GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
                {
                    if (_GameManager._inst._GameZombieState == GameZombieState.Dead)
                    {
                        t = 2.5f;
                        _color = new Color(0.5f, 0, 0, 1);
                    }
                }


                UIMainMenuPanel._inst.WhitePanel.DOKill();
                // The fade starts from a transparent version of the chosen colour and becomes
                // opaque over 2 seconds after a 1-second delay. The result view is built while the
                // screen is covered, and the panel then clears in 0.5 seconds.
                UIMainMenuPanel._inst.WhitePanel.color = new Color(_color.r, _color.g, _color.b, 0);
                UIMainMenuPanel._inst.WhitePanel
                    .DOColor(new Color(_color.r, _color.g, _color.b, 1), 2)
                    .SetDelay(1)
                    .OnComplete(() =>
                    {

                        ShowPVEResultPanel();


                        UIMainMenuPanel._inst.WhitePanel.DOKill();
                        UIMainMenuPanel._inst.WhitePanel
                            .DOColor(new Color(_color.r, _color.g, _color.b, 0), 0.5f)
                            .OnComplete(() =>
                            {
                                UIMainMenuPanel._inst.WhitePanel.gameObject.SetActive(false);
                            });

                    });
            });
        }


    }

    /// <summary>
    /// Pops a star marker to 1.5× in 0.25 seconds, turns it white, then settles it at 0.8×, while
    /// spinning it 720° around Y over 0.5 seconds. DOKill cancels a pop still running on the same
    /// marker.
    /// </summary>
    private void ShowImgStar(GameObject ga)
    {
        ga.transform.DOKill();
        ga.transform.DOScale(Vector3.one * 1.5f, 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            ga.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            ga.transform.DOScale(Vector3.one * 0.8f, 0.25f).SetEase(Ease.Linear);
        });
        ga.transform.DOLocalRotate(new Vector3(0, 720, 0), 0.5f, RotateMode.FastBeyond360);
    }

    /// <summary>
    /// Builds the result screen after GameEnd's fade. The subviews are hidden first so that only
    /// the chosen one shows.
    /// </summary>
    public void ShowPVEResultPanel()
    {
        AudioManager._inst.PlayBGAudio(AudioEnum.背景音乐);
        ResultPanel.gameObject.SetActive(true);
        SuccessPanel.gameObject.SetActive(false);
        FailedPanel.gameObject.SetActive(false);
        BeehivePanel.gameObject.SetActive(false);
        GaWindJD.transform.parent.gameObject.SetActive(false);
        Ga_MissionData.gameObject.SetActive(false);

        // The honeycomb stage returns early, so those rounds neither save a win or loss here nor
        // report to StatServer.
        if (_GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
        {
            ShowBeehiveResult();
            return;
        }
        else
        {
            // One star or more counts as a win.
            if (ResultStar >= 1)//成功
            {
                ShowResultSuccess();
                SaveManager._inst.SetMissionState(_GameManager._inst.NowStageData.StageID, Mission_State.胜利);
            }
            else//失败
            {
                ShowResultFailed();
                SaveManager._inst.SetMissionState(_GameManager._inst.NowStageData.StageID, Mission_State.失败);

            }
        }

        // Rounds other than honeycomb report the chosen mission, the star count and the whole
        // seconds of play to StatServer.
        AudioManager._inst.PlayBGAudio(AudioEnum.背景音乐);
        StatServer.Instance.EndGame(
            UIChallengePanel._inst.NowChooseMission,
            ResultStar,
            (int)this.OnceTime
            );
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    /// <param name="ga"></param>
    public void ResultBtnClick(GameObject ga)
    {
        // Every navigation branch switches GameMain to the Game state, hides this panel and its
        // result views, refreshes the mission buttons and requests interstitial ad 1. The branches
        // differ only in sound, analytics event and follow-up action.
        if (ga == BtnSP_Menu.gameObject)
        {
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
            ResultPanel.gameObject.SetActive(false);
            _inst.gameObject.SetActive(false);
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            UIChallengePanel._inst.RefreshMissionBtn(0);
            _inst.FailedPanel.gameObject.SetActive(false);
            _inst.SuccessPanel.gameObject.SetActive(false);


            AppsFlyer.trackRichEvent("click MENU in success screen", new Dictionary<string, string>());

            AdsManager._inst.ShowInterstitialAd(1);

            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
        }
        else if (ga == BtnSP_Next.gameObject)
        {
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
            ResultPanel.gameObject.SetActive(false);
            _inst.gameObject.SetActive(false);
            // Next opens the following mission's data panel after this panel hides.
            UIChallengePanel._inst.OpenNextMissionDataPanelBegin();
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            UIChallengePanel._inst.RefreshMissionBtn(0);
            _inst.FailedPanel.gameObject.SetActive(false);
            _inst.SuccessPanel.gameObject.SetActive(false);


            AppsFlyer.trackRichEvent("click NEXT", new Dictionary<string, string>());
            AdsManager._inst.ShowInterstitialAd(1);
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
        }
        else if (ga == BtnSP_Close.gameObject)
        {
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
            ResultPanel.gameObject.SetActive(false);
            _inst.gameObject.SetActive(false);
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效3, false, 0);
            UIChallengePanel._inst.RefreshMissionBtn(0);
            _inst.FailedPanel.gameObject.SetActive(false);
            _inst.SuccessPanel.gameObject.SetActive(false);

            AdsManager._inst.ShowInterstitialAd(1);

            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
        }
        else if (ga == BtnSP_Video.gameObject)
        {
            // The double-reward button hides itself so it can be used once per result. It records
            // the request on _GameManager._inst and asks for reward video 5.
            _GameManager._inst.watchVideoState = WatchVideoState.WatchVideoForDoubleMoney;
            this.BtnSP_Video.gameObject.SetActive(false);
            AdsManager._inst.ShowRewardVideo(5);


            AppsFlyer.trackRichEvent("click double reward", new Dictionary<string, string>());

        }
        else if (ga == BtnFP_Menu.gameObject)
        {
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
            ResultPanel.gameObject.SetActive(false);
            _inst.gameObject.SetActive(false);
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            UIChallengePanel._inst.RefreshMissionBtn(0);
            _inst.FailedPanel.gameObject.SetActive(false);
            _inst.SuccessPanel.gameObject.SetActive(false);

            AppsFlyer.trackRichEvent("click MENU in failed screen", new Dictionary<string, string>());


            AdsManager._inst.ShowInterstitialAd(1);
        }
        else if (ga == BtnFP_Retry.gameObject)
        {
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
            ResultPanel.gameObject.SetActive(false);
            _inst.gameObject.SetActive(false);


            AppsFlyer.trackRichEvent("click RETRY", new Dictionary<string, string>());
            // A retry with no HP left offers a video for power instead of restarting the stage.
            // Otherwise the stage resets directly.
            if (SaveManager._inst.playerData.NowHP < 1)//没有体力了
            {
                UIManager._inst.ShowWatchVideoPanel(WatchVideoState.WatchVideoForGetPower);
            }
            else
            {
                this.gameObject.SetActive(false);
                UIChallengePanel._inst.StageReset();
            }
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            UIChallengePanel._inst.RefreshMissionBtn(0);
            _inst.FailedPanel.gameObject.SetActive(false);
            _inst.SuccessPanel.gameObject.SetActive(false);

            AdsManager._inst.ShowInterstitialAd(1);
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
        }
        else if (ga == BtnFP_Close.gameObject)
        {
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
            ResultPanel.gameObject.SetActive(false);
            _inst.gameObject.SetActive(false);
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效3, false, 0);
            UIChallengePanel._inst.RefreshMissionBtn(0);
            _inst.FailedPanel.gameObject.SetActive(false);
            _inst.SuccessPanel.gameObject.SetActive(false);

            AdsManager._inst.ShowInterstitialAd(1);
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
        }
        else if (ga == BP_BtnMenu.gameObject)
        {
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
            ResultPanel.gameObject.SetActive(false);
            _inst.gameObject.SetActive(false);
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            UIChallengePanel._inst.RefreshMissionBtn(0);
            _inst.FailedPanel.gameObject.SetActive(false);
            _inst.SuccessPanel.gameObject.SetActive(false);


            AppsFlyer.trackRichEvent("click MENU in success screen", new Dictionary<string, string>());

            AdsManager._inst.ShowInterstitialAd(1);
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
        }
        else if (ga == BP_BtnNext.gameObject)
        {
            // Takes the same steps as BP_BtnMenu, including the analytics event name.
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
            ResultPanel.gameObject.SetActive(false);
            _inst.gameObject.SetActive(false);
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            UIChallengePanel._inst.RefreshMissionBtn(0);
            _inst.FailedPanel.gameObject.SetActive(false);
            _inst.SuccessPanel.gameObject.SetActive(false);


            AppsFlyer.trackRichEvent("click MENU in success screen", new Dictionary<string, string>());

            AdsManager._inst.ShowInterstitialAd(1);
            Singleton<GameMain>.Instance.ChangeState(EGameStateType.Game);
        }

    }

    public void ShowResultSuccess()
    {
        NewGetCoin = 0;
        int _lv = _GameManager._inst.NowStageData.StageID;
        // The double-coin button appears only when IsVideoDownLoad reports a video is available,
        // and each case logs its own analytics event.
        if (_GameManager._inst.IsVideoDownLoad())
        {
            AppsFlyer.trackRichEvent("Result_Success_ShowDoubleCoinBtn", new Dictionary<string, string>());

            this.BtnSP_Video.gameObject.SetActive(true);
        }
        else
        {
            AppsFlyer.trackRichEvent("Result_Success_But_NoVideo_CannotShowDoubleCoinBtn", new Dictionary<string, string>());
            this.BtnSP_Video.gameObject.SetActive(false);
        }



        AudioManager._inst.CreateAudio(AudioEnum.过关成功音效, false, 0);

        SuccessPanel.gameObject.SetActive(true);

        // The title is the localized "LEVEL" text with the stage ID appended directly.
        TxtSP_MissionName.text = StrUtil.GetText("LEVEL") + _lv;

        SP_BG.transform.DOKill();
        // The background opens vertically from zero height over 0.5 seconds.
        SP_BG.transform.localScale = new Vector3(1, 0, 1);
        SP_BG.transform.DOScaleY(1, 0.5f);


        // Coins come from CoinC.mCoins indexed by the stage ID, using the bronze, silver or gold
        // entry for 1, 2 or 3 stars. For example, ResultStar 2 on stage 7 pays
        // CoinC.mCoins[7].sliver. Any other star value leaves 0 coins and the sprite unchanged.
        switch (ResultStar)
        {
            case 1:
                NewGetCoin = CoinC.mCoins[_lv].bronze;
                ImgSP_Star.sprite = Sprite_Star1;
                break;
            case 2:
                NewGetCoin = CoinC.mCoins[_lv].sliver;
                ImgSP_Star.sprite = Sprite_Star2;
                break;
            case 3:
                NewGetCoin = CoinC.mCoins[_lv].gold;
                ImgSP_Star.sprite = Sprite_Star3;
                break;
        }

        ImgSP_Star.DOKill();

        ImgSP_Star.transform.DOKill();
        // The medal starts transparent at 5× scale, then shrinks to 1× with an overshoot and fades
        // in after 0.3 seconds. Both pool effects spawn on it once it lands.
        ImgSP_Star.color = new Color(1, 1, 1, 0);
        ImgSP_Star.transform.localScale = Vector3.one * 5;
        ImgSP_Star.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.3f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            PoolManager.Instance.GetPrefab("pkEffect_JS_par", ImgSP_Star.gameObject, PrefabType.Effect);
            PoolManager.Instance.GetPrefab("pkEffect_JS_Gold", ImgSP_Star.gameObject, PrefabType.UIAnimation);

        });
        ImgSP_Star.DOColor(new Color(1, 1, 1, 1), 0.5f).SetDelay(0.3f);

        TxtSP_Score.text = NowPoint.ToString();
        TxtSP_Money.text = NewGetCoin.ToString();
        // A win gives one HP back (the NowHP setter adds) and pays the base coins immediately. The double-reward video
        // later adds NewGetCoin once more.
        SaveManager._inst.playerData.NowHP = 1;
        // Records the star result for the chosen mission before paying out.
        SaveManager._inst.ChallengeMissionDataChange(UIChallengePanel._inst.NowChooseMission, ResultStar);
        SaveManager._inst.SetPlayerMoney(SaveManager._inst.playerData.PlayerMoney + NewGetCoin);

    }

    /// <summary>
    /// Shows the failed view, listing the three thresholds and their coin rewards so the player
    /// sees what each star would have paid.
    /// </summary>
    public void ShowResultFailed()
    {
        FailedPanel.gameObject.SetActive(true);
        int _lv = _GameManager._inst.NowStageData.StageID;

        TxtFP_MissionName.text = StrUtil.GetText("LEVEL") + _lv;
        TxtFP_Score.text = NowPoint.ToString();

        FP_TxtStar1.text = _GameManager._inst.NowStageData.Star1.ToString();
        FP_TxtStar2.text = _GameManager._inst.NowStageData.Star2.ToString();
        FP_TxtStar3.text = _GameManager._inst.NowStageData.Star3.ToString();
        FP_TxtMoney1.text = _GameManager._inst.NowStageData.Star1Coin.ToString();
        FP_TxtMoney2.text = _GameManager._inst.NowStageData.Star2Coin.ToString();
        FP_TxtMoney3.text = _GameManager._inst.NowStageData.Star3Coin.ToString();

        FP_GaStar1.DOKill();
        FP_GaStar2.DOKill();
        FP_GaStar3.DOKill();

        FP_GaStar1.transform.DOKill();
        FP_GaStar2.transform.DOKill();
        FP_GaStar3.transform.DOKill();

        // Each star card is reset to hidden at y -20 so that replays start from the same state.
        FP_GaStar1.alpha = 0;
        FP_GaStar2.alpha = 0;
        FP_GaStar3.alpha = 0;

        FP_GaStar1.transform.localPosition = new Vector3(FP_GaStar1.transform.localPosition.x, -20, FP_GaStar1.transform.localPosition.z);
        FP_GaStar2.transform.localPosition = new Vector3(FP_GaStar2.transform.localPosition.x, -20, FP_GaStar2.transform.localPosition.z);
        FP_GaStar3.transform.localPosition = new Vector3(FP_GaStar3.transform.localPosition.x, -20, FP_GaStar3.transform.localPosition.z);


        FP_BG.transform.localScale = new Vector3(1, 0, 1);
        FP_BG.transform.DOKill();
        FP_BG.transform.DOScaleY(1, 0.5f);


        // The throwaway object times a 0.3-second pause before the cards animate. The cards fade
        // in and drop to y -105 in steps 0.1 seconds apart, and the fail sound plays when the
        // third lands.
        GameObject Ga_Wait = new GameObject("wait");
        Ga_Wait.transform.DOLocalMoveX(Ga_Wait.transform.localPosition.x + 10, 0.3f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {

                FP_GaStar1.DOFade(1, 0.5f);
                FP_GaStar2.DOFade(1, 0.5f).SetDelay(0.1f);
                FP_GaStar3.DOFade(1, 0.5f).SetDelay(0.2f);

                FP_GaStar1.transform.DOLocalMoveY(-105, 0.5f);
                FP_GaStar2.transform.DOLocalMoveY(-105, 0.5f).SetDelay(0.1f);
                FP_GaStar3.transform.DOLocalMoveY(-105, 0.5f).SetDelay(0.2f).OnComplete(() =>
                {
                    AudioManager._inst.CreateAudio(AudioEnum.过关失败音效, false, 0);
                });
            });

        // This separate tween removes the timer object after 1.5 seconds, after the star animation
        // has ended at about 1 second.
        Ga_Wait.transform.DOScale(Vector3.one * 5, 1.5f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                Destroy(Ga_Wait);
            });

    }

    /// <summary>
    /// Shows the honeycomb result and pays RewardNumber as coins or diamonds. The stage ID must
    /// have an entry in Dic_RewardStageData, or the indexer throws KeyNotFoundException.
    /// </summary>
    public void ShowBeehiveResult()
    {
        BeehivePanel.gameObject.SetActive(true);
        BP_Txt_Title.text = StrUtil.GetText("BOUNS STAGE");
        BP_Txt_Complete.text = StrUtil.GetText("COMPLETE");
        // Honeycombs hit is the total minus those remaining. For example, 20 total with 5 left
        // shows 15.
        BP_Txt_Des.text = string.Format(StrUtil.GetText("YOU GET {0} HONEYCOMBS"), (_GameManager._inst.MaxZombieNumber - _GameManager._inst.ZombieNumber));
        RewardStageData rs = ConfigureManager._inst.Dic_RewardStageData[_GameManager._inst.NowStageData.StageID];

        BP_Txt_BeehiveShootedNumber.text = "X" + (_GameManager._inst.MaxZombieNumber - _GameManager._inst.ZombieNumber).ToString();
        BP_Txt_Reward.text = _GameManager._inst.RewardNumber.ToString();

        // A positive Reward_Coin picks coin sprites and effects and pays coins; anything else pays
        // the same number as diamonds.
        if (rs.Reward_Coin > 0)
        {
            BP_Image_Reward.sprite = BP_Reward_Sprite_Coin;

            BP_Complete_Line1.sprite = BP_Complete_Line_Sprite_Coin;
            BP_Complete_Line2.sprite = BP_Complete_Line_Sprite_Coin;

            GaEffcet_Beehive_Coin.gameObject.SetActive(true);
            GaEffcet_Beehive_Diamond.gameObject.SetActive(false);

            SaveManager._inst.SetPlayerMoney(SaveManager._inst.playerData.PlayerMoney + _GameManager._inst.RewardNumber);
        }
        else
        {
            BP_Image_Reward.sprite = BP_Reward_Sprite_Diamond;

            BP_Complete_Line1.sprite = BP_Complete_Line_Sprite_Diamond;
            BP_Complete_Line2.sprite = BP_Complete_Line_Sprite_Diamond;

            GaEffcet_Beehive_Coin.gameObject.SetActive(false);
            GaEffcet_Beehive_Diamond.gameObject.SetActive(true);

            SaveManager._inst.SetPlayerDiamond(SaveManager._inst.playerData.PlayerDiamond + _GameManager._inst.RewardNumber);
        }


        BP_Txt_BtnMenu.text = StrUtil.GetText("MENU");
        BP_Txt_BtnNext.text = StrUtil.GetText("NEXT");
    }



    /// <summary>
    /// 重生1只未射中的动物
    /// </summary>
    public void AnimalsRelive()
    {
        // Every target flagged Animal is marked unshot and has its animation restarted; the other
        // targets are left as they are.
        for (int i = 0; i < _GameManager._inst.TargetList.Count; i++)//遍历还原，一局里，仅能复活1次
        {
            TargetPrefab _tp = _GameManager._inst.TargetList[i];
            if (_tp.Animal)
            {
                _tp.Shooted = false;
                _tp.GetComponent<TargetAnimation>().AnimationStop();
                _tp.GetComponent<TargetAnimation>().AnimationPlay();
            }
        }
    }


    /// <summary>
    /// 获得双倍金币
    /// </summary>
    public void WatchVideoToGetDoubleMoney()
    {
        // The panel shows twice the base coins but adds NewGetCoin only once, because the base
        // amount was already paid in ShowResultSuccess. For example, a base of 50 shows 100, and
        // the player ends up 100 richer in total.
        Debug.Log("DoubleMoney:" + 3);
        TxtSP_Money.text = (NewGetCoin * 2).ToString();
        SaveManager._inst.SetPlayerMoney(SaveManager._inst.playerData.PlayerMoney + NewGetCoin);
    }
    /// <summary>
    /// 观看视频获得协助
    /// </summary>
    public void WatchVideoToGetHelp()
    {
        // Applies a continue after a video. It closes the supply panel, restores time and the
        // pause button, and uses up the round's one help.
        UISupplePanel._inst.CloseSupplePanel();

        Time.timeScale = 1;

        HelpFormVideo = 0;
        BtnReturnMenu.gameObject.SetActive(true);

        _GameManager._inst.player.enabled = true;
        if (_GameManager._inst.NowStageData.StageType == StageType.普通模式_1 ||
            _GameManager._inst.NowStageData.StageType == StageType.动物模式_4)
        {
            // Arrow stages get three more arrows, and the animal stage also revives its animals.
            // Three is a set value, not MaxArrows.
            NowArrows = 3;
            ShowMissionData();
            if (_GameManager._inst.NowStageData.StageType == StageType.动物模式_4)
            {
                AnimalsRelive();
            }
        }
        else if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 ||
            _GameManager._inst.NowStageData.StageType == StageType.人质模式_5)
        {
            // Timed stages resume with 15 seconds. Clearing TimeUp lets Update resume the
            // countdown.
            GameTime = 15;
            TimeUp = false;
        }
    }



    /// <summary>
    /// 红屏幕
    /// </summary>
    /// <param name="_show"></param>
    public void ShowRedPanel(bool _show)
    {
        // Starting sets the flash interval to the configured maximum, which Update then shrinks;
        // stopping sets it to 0, which Update treats as off.
        if (_show)
        {
            ShowRedPanelIntervalTime = ConfigureManager._inst.RedPanelTimeMax;
        }
        else
        {
            ShowRedPanelIntervalTime = 0;
        }
    }

    /// <summary>
    /// 刷新风向和风力
    /// </summary>
    public void SetNewWind()
    {
        // The arrow rotates by the negative of WindJD around Z and pops from zero scale to 1.5×
        // and back to 1×.
        GaWindJD.transform.DOKill();
        GaWindJD.transform.localScale = Vector3.zero;
        GaWindJD.transform.localEulerAngles = new Vector3(0, 0, -Player._inst.WindJD);
        // Power is shown as tenths. For a whole-number power of 37 the text reads "WIND 3.7".
        Txt_WindForce.text = StrUtil.GetText("WIND") + " " + (int)(Player._inst.WindPower / 10) + "." + (Player._inst.WindPower % 10);


        //箭头位置
        GaWindJD.transform.parent.transform.DOKill();
        // The gauge container drops from y 200 to its recorded rest position over 1 second after
        // 0.75 seconds, so Dic_UIPos must already hold its entry. At the same time it swells to
        // 1.3× and settles at 0.95×.
        GaWindJD.transform.parent.localPosition = new Vector3(0, 200, 0);
        GaWindJD.transform.parent.DOLocalMove(Dic_UIPos[GaWindJD.transform.parent.name], 1).SetDelay(0.75f);

        GaWindJD.transform.parent.localScale = Vector3.one;
        GaWindJD.transform.parent.DOScale
            (Vector3.one * 1.3f, 0.75f).OnComplete(() => { GaWindJD.transform.parent.DOScale(Vector3.one * 0.95f, 1); }); ;

        //数值
        GaWindJD.transform.DOScale(Vector3.one * 1.5f, 0.1f).SetDelay(0.25f)
            .OnComplete(() => { GaWindJD.transform.DOScale(Vector3.one, 0.5f); });
    }



    /// <summary>
    /// Does nothing outside the Bttale state. Within it, it updates the honeycomb progress, the
    /// pause-button visibility, the zombie red flashes, the play time, the timed countdown and the
    /// wind gauge, in that order.
    /// </summary>
    private void Update()
    {
        if (Singleton<GameMain>.Instance.StateType != EGameStateType.Bttale)
        {
            return;
        }

        if (_GameManager._inst.NowStageData.StageType == StageType.蜂巢模式_6)
        {
            // The honeycomb score is honeycombs hit against the total, recomputed every frame from
            // _GameManager._inst.
            Txt_Point.text = string.Format("<color=#ffff00>{0}</color>/{1}", _GameManager._inst.MaxZombieNumber - _GameManager._inst.ZombieNumber, _GameManager._inst.MaxZombieNumber);

            if (_GameManager._inst.MaxZombieNumber == _GameManager._inst.ZombieNumber)
            {
                PointProfess.gameObject.SetActive(false);
            }
            else
            {
                PointProfess.gameObject.SetActive(true);
                // The bar is pulled in by 390 × (remaining / total), so it fills as honeycombs are
                // hit. For example, 5 left of 20 gives -97.5; it hides while none have been hit.
                PointProfess.offsetMax = new Vector2(-390f * ((float)Mathf.Min(_GameManager._inst.MaxZombieNumber, _GameManager._inst.ZombieNumber) / _GameManager._inst.MaxZombieNumber), PointProfess.offsetMax.y);
            }

            // Star markers are hidden in the honeycomb stage and shown in every other stage.
            ImgStar1.gameObject.SetActive(false);
            ImgStar2.gameObject.SetActive(false);
            ImgStar3.gameObject.SetActive(false);
        }
        else
        {
            ImgStar1.gameObject.SetActive(true);
            ImgStar2.gameObject.SetActive(true);
            ImgStar3.gameObject.SetActive(true);
        }
        //暂停按钮
        if (SuccessPanel.activeSelf || FailedPanel.activeSelf)
        {
            // The pause button is scaled to zero rather than deactivated while a success or
            // failure view is open.
            BtnReturnMenu.gameObject.transform.localScale = Vector3.zero;
        }
        else
        {
            BtnReturnMenu.gameObject.transform.localScale = Vector3.one;
        }




        // In the zombie stage, the overlay flashes to full alpha every ShowRedPanelIntervalTime
        // seconds and fades in between; a zero interval keeps it transparent.
        if (_GameManager._inst.NowStageData.StageType == StageType.丧尸模式_2)
        {
            //红屏幕表现
            if (ShowRedPanelIntervalTime <= 0)
            {
                RedPanel.color = new Color(1, 1, 1, 0);
            }
            else
            {
                _redTime += Time.deltaTime;
                if (_redTime >= ShowRedPanelIntervalTime)
                {
                    _redTime = 0;
                    RedPanel.color = new Color(1, 1, 1, 1);
                }

                // The gap between flashes shrinks by RedPanelTimeCut per second down to
                // RedPanelTimeMin. For example, starting at 3 with a cut of 0.5 and a minimum of 1
                // reaches the floor after 4 seconds.
                ShowRedPanelIntervalTime = Mathf.Max(ShowRedPanelIntervalTime - ConfigureManager._inst.RedPanelTimeCut * Time.deltaTime, ConfigureManager._inst.RedPanelTimeMin);

                // The fade rate is RedPanelOutScale divided by the current interval, so the fades
                // speed up as the flashes come closer together.
                RedPanel.color = new Color(1, 1, 1, Mathf.Max(0, RedPanel.color.a - ConfigureManager._inst.RedPanelOutScale / ShowRedPanelIntervalTime * Time.deltaTime));
            }





        }

        // Play time grows on every Bttale frame, including after the round has ended.
        OnceTime += Time.deltaTime;

        if (_GameManager._inst.NowStageData.StageType == StageType.计时模式_3 ||
            _GameManager._inst.NowStageData.StageType == StageType.人质模式_5)
        {
            // In timed stages the overlay fades at 1 alpha per second, so each flash lasts about a
            // second.
            RedPanel.color = new Color(1, 1, 1, RedPanel.color.a - 1 * Time.deltaTime);

            if (!TimeUp && !TimePause)
            {
                GameTime -= Time.deltaTime;
                string ss = ((int)GameTime).ToString();
                // The text is rewritten only when the whole-second value changes. At 5 seconds or
                // less, each change also flashes the red overlay.
                if (!Txt_ArrowNumber.text.Equals(ss))
                {
                    if ((int)GameTime <= 5)
                    {
                        RedPanel.color = new Color(1, 1, 1, 1);
                    }

                    Txt_ArrowNumber.text = ss;
                }
                // The first frame at or below zero sets TimeUp, which stops the countdown. The
                // player then either gets the one-time continue offer or the round ends with "TIME
                // UP".
                if (NowPoint < Star3_Need && GameTime <= 0)
                {
                    TimeUp = true;
                    if (NowPoint >= Star3_Need)
                    {
                        GameEnd("FINISH", 2);
                    }
                    else
                    {
                        if (this.HelpFormVideo > 0)
                        {
                            // The return skips the rest of this frame while the offer is open.
                            UIManager._inst.ShowWatchVideoPanel(WatchVideoState.WatchVideoForContinue);
                            return;
                        }
                        else
                        {
                            GameEnd("TIME UP", 0);
                        }

                    }
                }
            }

            // The time bar's fill is remaining over the stage limit. For example, 15 of 60 seconds
            // fills a quarter; Image clamps fillAmount to the range 0 to 1.
            Img_TimeLine.fillAmount = GameTime / _GameManager._inst.NowStageData.TimeLimit;



        }

        // The wind gauge shows only while a round is running and the wind power is nonzero.
        if (_GameManager._inst.OnceGameStart)
        {
            if (Player._inst.WindPower == 0)
            {
                GaWindJD.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                GaWindJD.transform.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            GaWindJD.transform.parent.gameObject.SetActive(false);
        }
    }



}
