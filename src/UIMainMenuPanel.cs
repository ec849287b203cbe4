/*
 * Controls the main menu: a top bar with currency and HP texts and shortcut buttons, and bottom
 * tabs that switch between the game (challenge map), equipment and shop sub-panels inside
 * ImgContent. ChangeCurShowUI keeps one sub-panel expanded at a time. It collapses the previous
 * one to zero Y scale and expands the new one. The pool creates each sub-panel on its first click
 * and a callback sets its mIsShow flag, so later clicks reuse it. The NowMainMenuType setter
 * drives _showBtn, which Update rechecks every second to decide whether the daily gift button
 * appears. Top add buttons store Add_ShopType and then fake a shop tab click, so the shop opens on
 * that list.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UIMainMenuPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; UIInComePanel's confirm handler uses it to refresh the player data
    /// display.
    /// </summary>
    public static UIMainMenuPanel _inst;

    [Header("主菜单背景")]
    public Image ImgBG;

    [Header("主菜单：中央区域")]
    public RectTransform ImgContent;

    [Header("主菜单：普通模式")]
    public GameObject BtnClassics;
    [Header("主菜单：挑战模式")]
    public GameObject BtnChallenge;
    [Header("主菜单：好友对战")]
    public GameObject BtnFriend;


    [Header("主菜单：顶端区域")]
    public RectTransform ImgTop;
    public GameObject BtnGotoNowStage;
    public Text Txt_PlayerMoney;                                //玩家金币
    public Text Txt_PlayerDiamond;                              //玩家钻石
    public Text Txt_PlayerHP;                                   //玩家体力 
    public Text Txt_PlayerHPRecoveTime;                                   //玩家体力恢复时长
    public Text mEquipment;
    public Text mChallenge;
    public Text mShop;
    public GameObject BtnAddDiamond;
    public GameObject BtnAddMoney;
    public GameObject BtnAddHP;
    public GameObject BtnNewDayGift;
    public GameObject BtnGM;

    [Header("主菜单：底端区域")]
    public RectTransform ImgBottom;
    [Header("主菜单：游戏")]
    public GameObject BtnGame;
    [Header("主菜单：礼品")]
    public GameObject BtnGift;
    [Header("主菜单：装备")]
    public GameObject BtnEquipment;
    [Header("主菜单：商店")]
    public GameObject BtnShop;
    public GameObject MainMenuBtnGrid;

    public Text Txt_GoldNumber;

    /// <summary>
    /// The sub-panel currently expanded; it stays null until the first ChangeCurShowUI.
    /// </summary>
    private GameObject mCurShowUIObj;

    [Header("设置相关")]
    public GameObject BtnSetting;
    [Header("头像相关")]
    public GameObject BtnChooseFace;
    public Image WhitePanel;
    /// <summary>
    /// 点商店按钮后想马上显示的界面
    /// 如果该变量不为空就进入指定界面
    /// </summary>
    private ShopType Add_ShopType = ShopType.无;
    private GameObject LastClickBtn;
    private int WaitForWatchVideo;
    /// <summary>
    /// 当前的主菜单子UI类型
    /// </summary>
    public MainMenuType NowMainMenuType
    {
        // Every assignment, even of the same value, re-applies the button states: _showBtn is true
        // only for Game, and false for Equipment, Shop and any other value.
        set
        {
            nowMainMenuType = value;
            _showBtn = false;

            switch (nowMainMenuType)
            {
                case MainMenuType.Game:
                    _showBtn = true;
                    break;
                case MainMenuType.Equipment:
                    _showBtn = false;
                    break;
                case MainMenuType.Shop:
                    _showBtn = false;
                    break;
                default:
                    break;
            }
            BtnSetting.gameObject.SetActive(_showBtn);
            Txt_GoldNumber.transform.parent.gameObject.SetActive(_showBtn);
            BtnGotoNowStage.gameObject.SetActive(_showBtn);
            // The GM button follows the config flag on every tab change, regardless of the tab.
            BtnGM.gameObject.SetActive(Singleton<Config>.Instance.mGM);
            // Rechecked here so the daily gift button reacts to a tab change at once, without
            // waiting for Update's one-second check.
            CheckShowBtnNewDayGift();
        }
        get { return nowMainMenuType; }
    }

    void Awake()
    {
        // Replaces any inspector value with the child named BtnGM under ImgTop; Start then wires
        // its click handler.
        BtnGM = ImgTop.transform.Find("BtnGM").gameObject;
        _inst = this;
        mEquipment.text = StrUtil.GetText("EQUIPMENT");
        mChallenge.text = StrUtil.GetText("CHALLENGE");
        mShop.text = StrUtil.GetText("SHOP");
    }
    /// <summary>
    /// 切换当前主UI窗口
    /// </summary>
    /// <param name="obj"></param>
    public void ChangeCurShowUI(MainMenuType type, GameObject obj)
    {
        // nothing is ignored entirely: neither NowMainMenuType nor the shown panel changes.
        if (type == MainMenuType.nothing)
        {
            return;
        }
        NowMainMenuType = type;
        if (null != mCurShowUIObj)
        {
            // The previous panel is hidden by squashing its Y scale to 0, not by deactivating it;
            // every panel passed in needs a UIBase component, or GetComponent returns null and the
            // call throws.
            mCurShowUIObj.GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
            mCurShowUIObj.gameObject.GetComponent<UIBase>().SetScrollRect(false);
        }
        mCurShowUIObj = obj;
        mCurShowUIObj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        mCurShowUIObj.gameObject.GetComponent<UIBase>().SetScrollRect(true);
    }
    void BtnClick_Setting(GameObject ga)
    {
        if (ga == BtnSetting.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            PoolManager.Instance.GetPrefab("pkUISettingPanel", gameObject, PrefabType.UI);
        }
    }
    void BtnClickFace(GameObject ga)
    {
        if (ga == BtnChooseFace.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            PoolManager.Instance.GetPrefab("pkUIFacePanel", gameObject, PrefabType.UI);
        }
    }
    /// <summary>
    /// 回到目前已解锁的关卡
    /// </summary>
    /// <param name="ga"></param>
    void BtnClick_GotoNowStage(GameObject ga)
    {
        if (null != UIChallengePanel._inst)
        {
            UIChallengePanel._inst.GotoNowStage();
        }
    }
    /// <summary>
    /// 打开GM管理界面
    /// </summary>
    /// <param name="ga"></param>
    void BtnClick_GM(GameObject ga)
    {
        PoolManager.Instance.GetPrefab("pkUIGMPanel", UIManager._inst.gameObject, PrefabType.UI);
    }
    void Start()
    {

        EventTriggerListener.Get(BtnGM.gameObject).onClick = BtnClick_GM;
        EventTriggerListener.Get(BtnGotoNowStage.gameObject).onClick = BtnClick_GotoNowStage;
        EventTriggerListener.Get(BtnChooseFace.gameObject).onClick = BtnClickFace;
        EventTriggerListener.Get(BtnSetting.gameObject).onClick = BtnClick_Setting;
        EventTriggerListener.Get(BtnAddDiamond.gameObject).onClick = Top_BtnClick;
        EventTriggerListener.Get(BtnAddMoney.gameObject).onClick = Top_BtnClick;
        EventTriggerListener.Get(BtnAddHP.gameObject).onClick = Top_BtnClick;
        EventTriggerListener.Get(BtnNewDayGift.gameObject).onClick = Top_BtnClick;
        EventTriggerListener.Get(BtnGame.gameObject).onClick = Bottom_BtnClick;
        EventTriggerListener.Get(BtnGift.gameObject).onClick = Bottom_BtnClick;
        EventTriggerListener.Get(BtnEquipment.gameObject).onClick = Bottom_BtnClick;
        EventTriggerListener.Get(BtnShop.gameObject).onClick = Bottom_BtnClick;
        // The friend battle lambda ignores the clicked object and starts PVP directly.
        EventTriggerListener.Get(BtnFriend.gameObject).onClick = (ga) => _GameManager._inst.StartPVP();

        // Replaces the inspector value with UIManager's flash image and hides it.
        WhitePanel = UIManager._inst.ImgFlash;
        WhitePanel.gameObject.SetActive(false);
        BtnNewDayGift.transform.DOKill();
        // Yoyo with -1 loops makes the gift button pulse endlessly between its current scale and
        // 0.95, one second each way.
        BtnNewDayGift.transform.DOScale(Vector3.one * 0.95f, 1f).SetLoops(-1, LoopType.Yoyo);
        //低预加载防止触屏卡顿
        PoolManager.Instance.PretreatmentPrefab("pkUIFacePanel", PrefabType.UI);
        PoolManager.Instance.PretreatmentPrefab("pkUISettingPanel", PrefabType.UI);
        PoolManager.Instance.PretreatmentPrefab("pkUIGMPanel", PrefabType.UI);
        //预显示窗口
        PoolManager.Instance.PretreatmentPrefab("pkUIEquipmentPanel", PrefabType.UI);
        PoolManager.Instance.PretreatmentPrefab("pkUIShopPanel", PrefabType.UI);
        // These three use GetPrefab rather than PretreatmentPrefab and are placed under
        // UIManager's object.
        PoolManager.Instance.GetPrefab("pkUIInComePanel", UIManager._inst.gameObject, PrefabType.UI);
        PoolManager.Instance.GetPrefab("pkUINoLivePanel", UIManager._inst.gameObject, PrefabType.UI);
        PoolManager.Instance.GetPrefab("pkUIRateUsPanel", UIManager._inst.gameObject, PrefabType.UI);
        // Places the top bar half the canvas height up, minus 62 units, or 93 on iPhone X (62 ×
        // 1.5); for example, a height of 1334 gives y = 667 − 62 = 605.
        ImgTop.transform.localPosition = new Vector3(0, .5f * UIManager._inst._RectTransform.sizeDelta.y - 62 * (UIManager._inst.Is_iphoneX ? 1.5f : 1), 0);
    }

    void OnEnable()
    {
        // Refreshing on enable shows any values that changed while the menu was hidden.
        RefreshShowPlayerData();
    }
    /// <summary>
    /// 刷新玩家数据显示
    /// </summary>
    public void RefreshShowPlayerData()
    {
        // With no player data nothing is written, and the texts keep their previous values.
        if (null != SaveManager._inst.playerData)
        {
            BtnChooseFace.transform.Find("ImgPlayerFace").GetComponent<Image>().sprite = PoolManager.Instance.GetSprite("Face", SaveManager._inst.playerData.Face.ToString()); ;
            if (UIChallengePanel._inst)
            {
                UIChallengePanel._inst.PlayerFace.transform.Find("PlayerFaceBG/Image").GetComponent<Image>().sprite = PoolManager.Instance.GetSprite("Face", SaveManager._inst.playerData.Face.ToString());
            }
            // Shows current and base HP, for example NowHP 3 and Basic_HP 5 give "3/5".
            Txt_PlayerHP.text = string.Format("{0}/{1}", SaveManager._inst.playerData.NowHP, ConfigureManager._inst.Basic_HP);
            Txt_PlayerHPRecoveTime.text = SaveManager._inst.GetStrTimeDValue();
            Txt_PlayerMoney.text = SaveManager._inst.playerData.PlayerMoney.ToString();
            Txt_PlayerDiamond.text = SaveManager._inst.playerData.PlayerDiamond.ToString();

        }
    }
    /// <summary>
    /// 获取新一天的礼物
    /// </summary>
    public void GetNewDayGift()
    {
        // Adds 500 coins and records the gift time, which CheckShowBtnNewDayGift compares with
        // today's date; the popup shows 500 coins with the default level 1 icon.
        SaveManager._inst.SetPlayerMoney(SaveManager._inst.playerData.PlayerMoney + 500);
        SaveManager._inst.SaveDateTime_NewDayGift();
        UIInComePanel._inst.ShowInComePanel(500, ShopType.金币);
    }
    /// <summary>
    /// Pool callback for the first shop creation; setting mIsShow makes later shop clicks take the
    /// reuse branch in Bottom_BtnClick.
    /// </summary>
    private void OpenShopPanelCall(GameObject ga, params object[] numStack)
    {
        UIShopPanel._inst.mIsShow = true;

        //更改当前唯一的主菜单子界面
        ChangeCurShowUI(MainMenuType.Shop, ga);

        // 显示商店
        UIShopPanel._inst.OpenShopPanel();

        //如果Add_ShopType存在，就打开对应类型的对话框
        if (Add_ShopType != ShopType.无)
        {
            UIShopPanel._inst.ShowShopListPanel(Add_ShopType, false);
        }
        // Reset every time, so a later plain shop tab click does not reopen the same list.
        Add_ShopType = ShopType.无;
    }
    /// <summary>
    /// 顶部按钮点击监听
    /// </summary>
    /// <param name="ga"></param>
    void Top_BtnClick(GameObject ga)
    {
        //加钻石按钮点击
        if (ga == BtnAddDiamond.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2, false, 0);
            Add_ShopType = ShopType.钻石;
            // Each add button stores its shop type first, because Bottom_BtnClick reads
            // Add_ShopType when it opens the shop.
            Bottom_BtnClick(BtnShop.gameObject);
        }
        else if (ga == BtnAddMoney.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2, false, 0);
            Add_ShopType = ShopType.金币;
            Bottom_BtnClick(BtnShop.gameObject);
        }
        else if (ga == BtnAddHP.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2, false, 0);
            Add_ShopType = ShopType.体力;
            Bottom_BtnClick(BtnShop.gameObject);
        }
        else if (ga == BtnNewDayGift.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2, false, 0);
            // Hidden before the video starts; while _showBtn is true, the one-second check shows
            // it again only if the saved gift date still differs from today and a reward video is
            // loaded.
            BtnNewDayGift.gameObject.SetActive(false);
            AdsManager._inst.ShowRewardVideo(2);
            _GameManager._inst.watchVideoState = WatchVideoState.WatchVideoForNewDayGift;
            AppsFlyer.trackRichEvent("click free coins", new Dictionary<string, string>());

        }
    }
    /// <summary>
    /// 主菜单开始
    /// </summary>
    public void MainMenuStart()
    {
        BtnGame.transform.Find("ImgChoose").transform.localScale = Vector3.zero;
        BtnEquipment.transform.Find("ImgChoose").transform.localScale = Vector3.zero;
        BtnShop.transform.Find("ImgChoose").transform.localScale = Vector3.zero;
        // All three highlights are cleared first, leaving only the Game tab marked.
        BtnGame.transform.Find("ImgChoose").transform.localScale = Vector3.one;
    }
    private void CreateUIEquipPanelCall(GameObject equipmnentPanel, params object[] numStack)
    {
        UIEquipmentPanel._inst.mIsShow = true;
        //更改当前唯一的主菜单子界面
        ChangeCurShowUI(MainMenuType.Equipment, equipmnentPanel);

        //暂时如此处理，因为转右按钮替换到了左下角的位置
        equipmnentPanel.GetComponent<RectTransform>().offsetMax = new Vector2(-300, -300);
        // Insets the equipment panel 300 units from each edge of its anchors inside ImgContent.
        equipmnentPanel.GetComponent<RectTransform>().offsetMin = new Vector2(300, 300);

        //打开装备栏
        UIEquipmentPanel._inst.OpenEquipmentPanel();
    }
    private void CreateUIChanllengePanelCall(GameObject ga, params object[] numStack)
    {
        UIChallengePanel._inst.mIsShow = true;
        //更改当前唯一的主菜单子界面
        ChangeCurShowUI(MainMenuType.Game, ga);

        // Zero offsets make the challenge panel's edges match its anchors.
        ga.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        ga.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        UIChallengePanel._inst.OpenChallengeMap();
    }
    /// <summary>
    /// 底部按钮点击监听
    /// </summary>
    /// <param name="ga"></param>
    public void Bottom_BtnClick(GameObject ga)
    {
        // Highlights are cleared before the clicked tab's is set; an object that matches no tab,
        // such as BtnGift, leaves all three cleared and is only logged.
        BtnGame.transform.Find("ImgChoose").transform.localScale = Vector3.zero;
        BtnEquipment.transform.Find("ImgChoose").transform.localScale = Vector3.zero;
        BtnShop.transform.Find("ImgChoose").transform.localScale = Vector3.zero;

        //装备按钮点击
        if (ga == BtnEquipment.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            BtnEquipment.transform.Find("ImgChoose").transform.localScale = Vector3.one;

            // Re-clicking the active tab still plays the sound and sets the highlight, then
            // returns without reopening the panel.
            if (NowMainMenuType == MainMenuType.Equipment)
            {
                return;
            }
            if (UIEquipmentPanel._inst.mIsShow)
            {
                ChangeCurShowUI(MainMenuType.Equipment, UIEquipmentPanel._inst.gameObject);
                UIEquipmentPanel._inst.OpenEquipmentPanel();
                return;
            }
            else
            {
                // The first click creates the panel through the pool; CreateUIEquipPanelCall
                // finishes the switch once the pool returns it.
                PoolManager.Instance.GetPrefab("pkUIEquipmentPanel", ImgContent.gameObject, PrefabType.UI, CreateUIEquipPanelCall);
            }
        }
        //游戏按钮点击
        else if (ga == BtnGame.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            BtnGame.transform.Find("ImgChoose").transform.localScale = Vector3.one;

            if (NowMainMenuType == MainMenuType.Game)
            {
                return;
            }
            // Unlike the equipment branch, reusing the challenge panel does not call
            // OpenChallengeMap again.
            if (UIChallengePanel._inst.mIsShow)
            {
                ChangeCurShowUI(MainMenuType.Game, UIChallengePanel._inst.gameObject);
                return;
            }
            else
            {
                PoolManager.Instance.GetPrefab("pkUIChallengePanel", ImgContent.gameObject, PrefabType.UI, CreateUIChanllengePanelCall);
            }
        }
        //商店按钮点击
        else if (ga == BtnShop.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效1, false, 0);
            BtnShop.transform.Find("ImgChoose").transform.localScale = Vector3.one;

            //如果商店界面已经被创建过一次了,直接显示界面
            if (UIShopPanel._inst.mIsShow)
            {
                //更改当前唯一的主菜单子界面
                ChangeCurShowUI(MainMenuType.Shop, UIShopPanel._inst.gameObject);
                // 显示商店
                UIShopPanel._inst.OpenShopPanel();
                //如果Add_ShopType存在，就打开对应类型的对话框
                if (Add_ShopType != ShopType.无)
                {
                    UIShopPanel._inst.ShowShopListPanel(Add_ShopType, false);
                }
                Add_ShopType = ShopType.无;
                return;
            }
            //否则的话先创建商店界面，然后再演出动画
            else
            {
                // Reached only while the shop is not yet created; it blocks a second creation
                // request while NowMainMenuType is already Shop.
                if (NowMainMenuType == MainMenuType.Shop)
                {
                    return;
                }
                // 创建商店界面
                PoolManager.Instance.GetPrefab("pkUIShopPanel", ImgContent.gameObject, PrefabType.UI, OpenShopPanelCall);
            }
        }
        // Branches that return early skip this log.
        Debug.Log("Bottom_BtnClick:" + ga.name);
    }
    private float _time0;
    private MainMenuType nowMainMenuType;
    private bool _showBtn;
    void Update()
    {
        // Resetting to 0 rather than subtracting drops the leftover fraction, so checks land at
        // one second or a little more, at most once per frame.
        _time0 += Time.deltaTime;
        if (_time0 >= 1)
        {
            _time0 = 0;
            CheckShowBtnNewDayGift();
        }
    }
    void CheckShowBtnNewDayGift()
    {
        // When _showBtn is false, the gift button is hidden whatever the date.
        if (_showBtn)
        {
            //如果到了新的一天
            if (SaveManager._inst.DateTime_NewDayGift.Year != DateTime.Now.Year ||
                SaveManager._inst.DateTime_NewDayGift.Month != DateTime.Now.Month ||
                SaveManager._inst.DateTime_NewDayGift.Day != DateTime.Now.Day)
            {
                // Even on a new day, the button appears only while a reward video is loaded, since
                // claiming it starts that video.
                if (AdsManager._inst.IsRewardVideoLoaded())
                {
                    BtnNewDayGift.gameObject.SetActive(true);
                }
                else
                {
                    BtnNewDayGift.gameObject.SetActive(false);
                }
            }
            else
            {
                BtnNewDayGift.gameObject.SetActive(false);
            }
        }
        else
        {
            BtnNewDayGift.gameObject.SetActive(false);
        }
    }
}
