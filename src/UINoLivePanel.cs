/*
 * Shows the out-of-lives popup, which offers a rewarded video (when one is loaded) and a grid of
 * life packs bought through in-app purchase. ShowNoLivePanel builds the pack buttons from the Life
 * product list on first use. A click on a pack records its product name in NowChooseShopID and
 * hands it to PurchaseManager. When the purchase result comes back, ShopBuySuccess matches that
 * stored name against the shop lists and credits the player, or ShopBuyFail clears it. A purchase
 * must therefore start from ShopBtnClick before either result method runs.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UINoLivePanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the panel, for example to report purchase results;
    /// the last instance to wake wins.
    /// </summary>
    public static UINoLivePanel _inst;
    public GameObject This_Ga;
    public GameObject BtnClose;
    public GameObject BtnWatchVideo;
    public GameObject Grid;
    public GameObject BtnPrefab;
    public Text mTOutOfLife;

    /// <summary>
    /// Cache of the pack buttons already created, so the grid is built only once for the panel's
    /// lifetime.
    /// </summary>
    public List<GameObject> BtnPrefabList = new List<GameObject>();
    /// <summary>
    /// Product name of the pack last clicked; ShopBuySuccess reads it to find what was bought, and
    /// both result methods clear it to an empty string.
    /// </summary>
    public string NowChooseShopID;
    void Awake()
    {
        _inst = this;
        mTOutOfLife.text = StrUtil.GetText("OUT OF LIFE");
    }

    public void ShowNoLivePanel(bool DownloadVideo = false)
    {
        This_Ga.gameObject.SetActive(true);
        // The video button's state is decided only when the panel opens and does not change while
        // it stays open.
        if (AdsManager._inst.IsRewardVideoLoaded())
        {
            BtnWatchVideo.gameObject.SetActive(true);
        }
        else
        {
            BtnWatchVideo.gameObject.SetActive(false);
        }

        // Later calls skip the build and reuse the existing buttons, so price or sale changes
        // after the first show do not appear.
        if (BtnPrefabList.Count == 0)
        {
            List<ArcheryData_IAPData> Buttondata;
            Buttondata = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Life);
            foreach (var item in Buttondata)
            {
                GameObject BtnInstantiate = Instantiate(BtnPrefab);
                BtnInstantiate.gameObject.SetActive(true);
                BtnInstantiate.transform.SetParent(Grid.transform);
                BtnInstantiate.transform.localPosition = Vector3.zero;
                BtnInstantiate.transform.localScale = Vector3.one;
                // The GameObject name carries the product ID; ShopBtnClick reads it back as the
                // purchase key.
                BtnInstantiate.name = item.name;

                BtnInstantiate.transform.Find("TxtBtnTitle").GetComponent<Text>().text = StrUtil.GetText(item.name);//购买界面的按钮
                BtnInstantiate.transform.Find("BtnBuy/TxtCost").GetComponent<Text>().text = "$" + item.price;
                // Icon numbers are 1-based, so icon 1 uses element 0 of SpriteList_Live.
                BtnInstantiate.transform.Find("ImgIcon").GetComponent<Image>().sprite = UIManager._inst.SpriteList_Live[item.icon - 1];
                BtnInstantiate.transform.Find("ImgIcon").GetComponent<Image>().SetNativeSize();
                BtnInstantiate.transform.Find("ImgIcon").transform.localScale = Vector3.one * 0.5f;

                // Equal counts mean the pack has no bonus, so the base amount and sale badge are
                // hidden and the single amount moves up to y = -10.
                if (item.number == item.saleNumber)
                {
                    BtnInstantiate.transform.Find("TxtBasicInCome").gameObject.SetActive(false);
                    BtnInstantiate.transform.Find("ImgSale").gameObject.SetActive(false);
                    BtnInstantiate.transform.Find("TxtInCome").transform.localPosition = new Vector3(-10, -10, 0);
                    BtnInstantiate.transform.Find("TxtInCome").GetComponent<Text>().text = (item.number).ToString();
                }
                else
                {
                    BtnInstantiate.transform.Find("TxtBasicInCome").gameObject.SetActive(true);
                    BtnInstantiate.transform.Find("ImgSale").gameObject.SetActive(true);
                    BtnInstantiate.transform.Find("TxtInCome").transform.localPosition = new Vector3(-10, -30, 0);
                    BtnInstantiate.transform.Find("TxtInCome").GetComponent<Text>().text = (item.number).ToString();
                    BtnInstantiate.transform.Find("TxtBasicInCome").GetComponent<Text>().text = item.saleNumber.ToString();
                    BtnInstantiate.transform.Find("ImgSale/TxtSaleNumber").GetComponent<Text>().text = string.Format("+{0}%", item.discount);
                }

                #region ImgLight旋转
                // Stops any running tween on the light before starting a new one, so tweens cannot
                // pile up on it.
                BtnInstantiate.transform.Find("ImgLight").transform.DOKill(false);
                // Spins the light one full turn every 20 seconds at constant speed and repeats
                // forever.
                BtnInstantiate.transform.Find("ImgLight").transform.DOLocalRotate(BtnInstantiate.transform.Find("ImgLight").transform.localEulerAngles + new Vector3(0, 0, -360), 20, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                #endregion
                Button bt = BtnInstantiate.transform.GetComponent<Button>();
                EventTriggerListener.Get(bt.gameObject).onClick = ShopBtnClick;
                Button button = BtnInstantiate.transform.Find("BtnBuy").transform.GetComponent<Button>();
                // The inner buy button takes the card's name, so a click on either one yields the
                // same product ID in ShopBtnClick.
                button.name = bt.name;
                EventTriggerListener.Get(button.gameObject).onClick = ShopBtnClick;
                BtnPrefabList.Add(BtnInstantiate);
            }
        }
    }

    /// <summary>
    /// 点击商店按钮购买
    /// </summary>
    /// <param name="ga"></param>
    void ShopBtnClick(GameObject ga)
    {
        // Must be stored before the purchase starts, because the success callback gets only a
        // transaction ID, not the product.
        NowChooseShopID = ga.name;
        if (StatServer.Instance)
        {
            StatServer.Instance.AdButton(NowChooseShopID);
            AppsFlyer.trackRichEvent("IAP_Click", new Dictionary<string, string>() { { "PurchaseID", NowChooseShopID + "" } });
        }
        // With no PurchaseManager the click is still recorded but no purchase starts.
        if (PurchaseManager._inst != null)
        {
            PurchaseManager._inst.OnPurchaseClicked(ga.name);
        }
    }

    void BtnClick(GameObject ga)
    {
        // One handler serves both buttons, told apart by the GameObject that was clicked.
        if (ga == BtnClose.gameObject)
        {
            // Closing hides the panel and reports to UIManager that no video was chosen.
            This_Ga.gameObject.SetActive(false);
            UIManager._inst.ChooseWatchVideo(false);
        }
        else if (ga == BtnWatchVideo.gameObject)
        {
            AppsFlyer.trackRichEvent("click WATCH VIDEO in no life", new Dictionary<string, string>());
            // The panel stays open here; what follows is left to UIManager.
            UIManager._inst.ChooseWatchVideo(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Click handlers for the fixed buttons are wired once here; the pack buttons get theirs
        // when the grid is built.
        EventTriggerListener.Get(BtnClose.gameObject).onClick = BtnClick;
        EventTriggerListener.Get(BtnWatchVideo.gameObject).onClick = BtnClick;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    ///  购物成功后赠送
    /// </summary>
    /// <param name="transactionID">订单号</param>
    public void ShopBuySuccess(string transactionID)
    {
        IAPDataPrefab BuyData = new IAPDataPrefab();
        ArcheryData_IAPData ArcheryData = null;
        List<ArcheryData_IAPData> packList = null;
        // Searches Gold, then Dimond, then Life, then ADS, and stops at the first name match, so a
        // name shared across types resolves to the earlier type.
        if (ArcheryData == null)
        {
            packList = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Gold);
            for (int i = 0; i < packList.Count; i++)
            {
                if (packList[i].name.Equals(NowChooseShopID))
                {
                    BuyData.shopType = ShopType.金币;
                    ArcheryData = packList[i];
                    break;
                }
            }
        }

        if (ArcheryData == null)
        {
            packList = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Dimond);
            for (int i = 0; i < packList.Count; i++)
            {
                if (packList[i].name.Equals(NowChooseShopID))
                {
                    BuyData.shopType = ShopType.钻石;
                    ArcheryData = packList[i];
                    break;
                }
            }
        }
        if (ArcheryData == null)
        {
            packList = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Life);
            for (int i = 0; i < packList.Count; i++)
            {
                if (packList[i].name.Equals(NowChooseShopID))
                {
                    BuyData.shopType = ShopType.体力;
                    ArcheryData = packList[i];
                    break;
                }
            }
        }
        if (ArcheryData == null)
        {
            packList = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.ADS);
            for (int i = 0; i < packList.Count; i++)
            {
                if (packList[i].name.Equals(NowChooseShopID))
                {
                    BuyData.shopType = ShopType.去广告;
                    ArcheryData = packList[i];
                    break;
                }
            }
        }
        // These fields are read from whichever list the name was found in.
        BuyData.ID = ArcheryData.name;
        BuyData.Cost = ArcheryData.price;
        BuyData.InCome = ArcheryData.number;
        BuyData.IconID = ArcheryData.icon;

        Debug.Log("商品购买成功");
        if (StatServer.Instance)
        {
            // The price is multiplied by 100 and reported as an integer, along with the product ID
            // and transaction ID.
            StatServer.Instance.PaySucc(int.Parse((BuyData.Cost*100).ToString()), BuyData.ID, transactionID);
            Debug.Log("AppsFlyer.IAP_BuySuccess:" + BuyData.ID);
            AppsFlyer.trackRichEvent("IAP_BuySuccess", new Dictionary<string, string>() { { "PurchaseID", BuyData.ID + "" }, { "PurchasePrice", BuyData.Cost + "" } });
        }

        if (BuyData.shopType == ShopType.金币)
        {
            // Money and diamonds are credited by passing the current total plus the pack amount to
            // SaveManager's setter.
            SaveManager._inst.SetPlayerMoney(SaveManager._inst.playerData.PlayerMoney + BuyData.InCome);
            // The income popup shows the pack amount, the currency type and the pack's icon.
            UIInComePanel._inst.ShowInComePanel(BuyData.InCome, ShopType.金币, BuyData.IconID);
        }
        else if (BuyData.shopType == ShopType.钻石)
        {
            SaveManager._inst.SetPlayerDiamond(SaveManager._inst.playerData.PlayerDiamond + BuyData.InCome);
            UIInComePanel._inst.ShowInComePanel(BuyData.InCome, ShopType.钻石, BuyData.IconID);
        }
        else if (BuyData.shopType == ShopType.体力)
        {
            // The NowHP setter adds, so the pack amount is added to the current lives. A pack of 5
            // bought with 2 lives left gives 7.
            SaveManager._inst.playerData.NowHP = BuyData.InCome;
            UIInComePanel._inst.ShowInComePanel(BuyData.InCome, ShopType.体力, BuyData.IconID);
        }
        else if (BuyData.shopType == ShopType.去广告)
        {
            Debug.Log("去广告");
            // The no-ads state is set in memory and also saved under the "noads" preference;
            // unlike the other types, no income popup is shown.
            PurchaseManager._inst.isNoAds = true;
            PlayerPrefs.SetString("noads", "true");
        }

        // The stored product is cleared once the grant is done, and the panel closes whatever type
        // was bought.
        this.NowChooseShopID = string.Empty;
        This_Ga.gameObject.SetActive(false);
    }

    public void ShopBuyFail()
    {
        // A failed purchase only forgets the chosen product; the panel stays open for another
        // attempt.
        this.NowChooseShopID = string.Empty;
    }
}
