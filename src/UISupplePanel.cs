/*
 * Offers more arrows or more time during a fight once they run out, paid for with 10 diamonds or
 * earned by watching a reward video, with UIPVEFightPanel granting the help. The diamond button
 * opens the shop's diamond list from the pool, placed just above this panel, and the video button
 * is hidden while that list is open.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISupplePanel : MonoBehaviour
{
    public static UISupplePanel _inst;

    public GameObject This_Ga;
    public GameObject ImgBG;
    public Text Txt_Title;
    public Text Txt_Diamond;
    public GameObject BtnAddDiamond;
    public Image Img_Icon;
    public Text Txt_Number;
    public GameObject BtnBuy;
    public GameObject BtnBlack;
    public GameObject BtnWV;
    public GameObject BtnClose;

    public ShopType NowShopType;

    public Text mTMyDiamond;
    public Text mTContinue;
    public Text mTWatchVideo;
    private void Awake()
    {
        _inst = this;

        mTMyDiamond.text = StrUtil.GetText("MY DIAMOND");
        mTContinue.text = StrUtil.GetText("CONTINUE");
        mTWatchVideo.text = StrUtil.GetText("WATCH VIDEO");
    }

    public void CloseSupplePanel()
    {
        This_Ga.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets up the panel for ShopType.箭 ("+3") or ShopType.时间 ("+15S"). If a reward video is
    /// loaded, the buy button moves left to make room for the video button; otherwise the buy
    /// button is centred and the video button hidden.
    /// </summary>
    public void ShowSupplePanel(ShopType shopType)
    {
        if (AdsManager._inst.IsRewardVideoLoaded())
        {
            BtnWV.gameObject.SetActive(true);
            BtnBuy.transform.localPosition = new Vector3(-137.7f, -150f, 0);
        }
        else
        {
            BtnWV.gameObject.SetActive(false);
            BtnBuy.transform.localPosition = new Vector3(0, -150, 0);
        }
        NowShopType = shopType;
        This_Ga.gameObject.SetActive(true);
        // Stops any tween still running on the background before its scale is reset.
        ImgBG.transform.DOKill();
        ImgBG.transform.localScale = Vector3.one;
        switch (shopType)
        {
            case ShopType.箭:
                Txt_Title.text = StrUtil.GetText("NO MORE ARROWS");
                Img_Icon.sprite = UIManager._inst.SpriteList_Arrow[0];
                Txt_Number.text = "+3";
                break;
            case ShopType.时间:
                Txt_Title.text = StrUtil.GetText("NO MORE TIMES");
                Img_Icon.sprite = UIManager._inst.SpriteList_Time[0];
                Txt_Number.text = "+15S";
                break;
        }

        Txt_Diamond.text = SaveManager._inst.playerData.PlayerDiamond.ToString();

        // BtnBlack is shown when there are fewer than 10 diamonds, the price that BtnClick
        // charges.
        if (SaveManager._inst.playerData.PlayerDiamond >= 10)
        {
            BtnBlack.gameObject.SetActive(false);
        }
        else
        {
            BtnBlack.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Pool callback for the shop. It moves the shop panel under this panel's parent, opens its
    /// diamond list, and sets its sibling index right after this panel so it draws above it.
    /// </summary>
    private void CreateUIShopPanelCall(GameObject ga, params object[] numStack)
    {
        ga.transform.SetAsLastSibling();
        ga.transform.localPosition = Vector3.zero;
        UIShopPanel._inst.gameObject.transform.SetParent(transform.parent);
        UIShopPanel._inst.ShowShopListPanel(ShopType.钻石);
        UIShopPanel._inst.gameObject.transform.SetSiblingIndex(transform.GetSiblingIndex() + 1);
    }

    private void BtnClick(GameObject ga)
    {
        Debug.Log("ga:"+ga);
        if (ga == BtnAddDiamond.gameObject)
        {
            AudioManager._inst.CreateAudio(AudioEnum.按钮音效2);
            PoolManager.Instance.GetPrefab("pkUIShopPanel", UIManager._inst.gameObject, PrefabType.UI, CreateUIShopPanelCall);
        }
        else if (ga == BtnBuy.gameObject)
        {
            // Takes ten diamonds and gives the same help as a watched video; with fewer diamonds
            // the click does nothing.
            if (SaveManager._inst.playerData.PlayerDiamond >= 10)
            {
                SaveManager._inst.SetPlayerDiamond(SaveManager._inst.playerData.PlayerDiamond - 10);
                UIPVEFightPanel._inst.WatchVideoToGetHelp();
            }
            else
            {
                return;
            }
        }
        else if (ga == BtnWV.gameObject)
        {
            UIPVEFightPanel._inst.IsWathcVideo(true);
            switch (NowShopType)
            {
                case ShopType.箭:
                    AppsFlyer.trackRichEvent("click WATCH VIDEO in no arrows", new Dictionary<string, string>());
                    break;
                case ShopType.时间:
                    AppsFlyer.trackRichEvent("click WATCH VIDEO in no times", new Dictionary<string, string>());
                    break;
            }
        }
        else if (ga == BtnClose.gameObject)
        {
            // Closing tells the fight panel that no video will be watched, then hides the panel.
            UIPVEFightPanel._inst.IsWathcVideo(false);
            This_Ga.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        EventTriggerListener.Get(BtnAddDiamond.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnBuy.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnWV.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnClose.gameObject).onClick = BtnClick;
    }

    // Update is called once per frame
    void Update()
    {
        // Resets the video button each frame and collapses it to zero scale while the shop list is
        // open. Scale is used so the active state set by ShowSupplePanel is kept.
        BtnWV.transform.localScale = Vector3.one;
        if(UIShopPanel._inst&&UIShopPanel._inst.ShopListPanel.activeSelf)
        {
            BtnWV.transform.localScale = Vector3.zero;
        }
    }
}
