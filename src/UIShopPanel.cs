/*
 * Runs the in-app purchase shop, which has two screens: a selection screen with coin, diamond,
 * life, no-ads and restore buttons, and a list screen with one row per product of the chosen type
 * from ArcheryData_IAPC. Clicking a row or its buy button stores the product ID, read from the
 * object's name, in NowChooseShopID and asks PurchaseManager to buy it. ShopBuySuccess looks that
 * ID up again to grant the goods, and both it and ShopBuyFail clear the ID. Each row's button
 * effect comes from PoolManager. These effects and the sale badges are hidden each frame while
 * certain overlays are open, and the effects go back to the pool when the panel is disabled.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class UIShopPanel : UIBase
{
    public bool mIsShow;

    /// <summary>
    /// Set in Awake to the latest instance; UISupplePanel reaches the shop through it.
    /// </summary>
    public static UIShopPanel _inst;

    public GameObject ShopPanel;

    [Header("商品类型选择界面")]
    public GameObject ShopAllPanel;
    public GameObject BtnCoin;
    public GameObject BtnDiamond;
    public GameObject BtnLive;
    public GameObject BtnNoAds;
    public GameObject BtnRestore;

    public GameObject BtnClose;

    public Sprite Sprite_Coin;
    public Sprite Sprite_Diamond;
    public Sprite Sprite_Live;

    [Header("商品列表界面")]
    public GameObject ShopListPanel;
    public GameObject BtnShopListClose;
    public Text TxtShopListTitle;


    public GameObject ShopPrefab;
    public GameObject ShopPrefabGrid;

    public List<GameObject> ShopPrefabList = new List<GameObject>();
    /// <summary>
    /// Pooled glow effects attached to each row's buy button, filled by ShopEffectCall; replaced
    /// with a new list each time a listing is built.
    /// </summary>
    List<GameObject> BtnLightList = new List<GameObject>();
    /// <summary>
    /// Sale badges of the discounted rows. Like BtnLightList, they are shown or hidden together in
    /// Update.
    /// </summary>
    List<GameObject> ImgSaleList = new List<GameObject>();

    bool IsFormShopAll;

    public ShopType NowShopType;
    /// <summary>
    /// ID of the product awaiting a purchase result. It is set by ShopClick or the no-ads button,
    /// read by ShopBuySuccess, and emptied after success or failure.
    /// </summary>
    public string NowChooseShopID;

    public Text mTShop;
    public Text mTDiamond;
    public Text mTCoin;
    public Text mTLife;
    public Text mTNoAds;
    public Text mTRestore;

    void Awake()
    {
        // Registered here rather than in Start so _inst is set as soon as the object exists.
        _inst = this;

        InitText();
    }

    // Start is called before the first frame update
    void Start()
    {
        BtnCoin.transform.Find("ImgHot/TxtHot").GetComponent<Text>().text = StrUtil.GetText("HOT");
        BtnDiamond.transform.Find("ImgHot/TxtHot").GetComponent<Text>().text = StrUtil.GetText("HOT");
        BtnLive.transform.Find("ImgHot/TxtHot").GetComponent<Text>().text = StrUtil.GetText("HOT");

        // All seven buttons share one handler, which tells them apart by comparing the clicked
        // object.
        EventTriggerListener.Get(BtnCoin.gameObject).onClick = ShopAllPanel_BtnClick;
        EventTriggerListener.Get(BtnDiamond.gameObject).onClick = ShopAllPanel_BtnClick;
        EventTriggerListener.Get(BtnLive.gameObject).onClick = ShopAllPanel_BtnClick;
        EventTriggerListener.Get(BtnNoAds.gameObject).onClick = ShopAllPanel_BtnClick;
        EventTriggerListener.Get(BtnRestore.gameObject).onClick = ShopAllPanel_BtnClick;
        EventTriggerListener.Get(BtnClose.gameObject).onClick = ShopAllPanel_BtnClick;
        EventTriggerListener.Get(BtnShopListClose.gameObject).onClick = ShopAllPanel_BtnClick;

        // Shrinks the panel on screens wider than the 768x1366 reference aspect and never enlarges
        // it. For 1536x2048 the aspect is 0.75, so ff1 = 0.5622 / 0.75 = 0.7496 and the scale is
        // 0.7496 x 1.1 = 0.82. A 1080x1920 screen gives 1.099, which is capped at 1.
        float ff = 768f / 1366f;
        float ff1 = ff / ((float)Screen.width / Screen.height);
        transform.localScale = Vector3.one * Mathf.Min(1f, ff1 * 1.1f);
    }

    void InitText()
    {
        mTShop.text = StrUtil.GetText("SHOP");
        mTDiamond.text = StrUtil.GetText("DIAMOND");
        mTCoin.text = StrUtil.GetText("COIN");
        mTLife.text = StrUtil.GetText("LIFE");

        mTNoAds.text = StrUtil.GetText("NO ADS");
        mTRestore.text = StrUtil.GetText("RESTORE");
    }

    public void OpenShopPanel()
    {
        // Moves the panel last among its siblings so it draws above them, then shows the type
        // selection screen with NowShopType reset to ShopType.无.
        transform.SetAsLastSibling();

        gameObject.SetActive(true);
        ShopAllPanel.gameObject.SetActive(true);
        ShopListPanel.gameObject.SetActive(false);
        NowShopType = ShopType.无;
    }

    void ShopAllPanel_BtnClick(GameObject ga)
    {
        if (ga == BtnCoin.gameObject)
        {
            ShowShopListPanel(ShopType.金币, true);
        }
        else if (ga == BtnDiamond.gameObject)
        {
            ShowShopListPanel(ShopType.钻石, true);
        }
        else if (ga == BtnLive.gameObject)
        {
            ShowShopListPanel(ShopType.体力, true);
        }
        else if (ga == BtnNoAds.gameObject)
        {
            // Buying no-ads is started only while it is not already owned. The ID is stored first
            // so ShopBuySuccess can find it in the ADS list.
            if (PurchaseManager._inst != null && !PurchaseManager._inst.isNoAds)
            {
                NowChooseShopID = "Remove Ads";
                PurchaseManager._inst.OnPurchaseClicked(NowChooseShopID);
            }
        }
        else if (ga == BtnRestore.gameObject)
        {
            if (PurchaseManager._inst != null)
            {
                PurchaseManager._inst.OnRestore();
            }
        }
        else if (ga == BtnClose.gameObject)
        {
            // Closing puts the panel back under the main menu's content, wherever it had been
            // parented to be shown.
            transform.SetParent(UIMainMenuPanel._inst.ImgContent.transform);

            ShopAllPanel.gameObject.SetActive(false);
        }
        else if (ga == BtnShopListClose.gameObject)
        {
            transform.SetParent(UIMainMenuPanel._inst.ImgContent.transform);

            ShopListPanel.gameObject.SetActive(false);
            // Returns to the type selection screen only when the main menu is on its Shop tab;
            // otherwise both screens end up hidden.
            if (UIMainMenuPanel._inst.NowMainMenuType == MainMenuType.Shop)
            {
                ShopAllPanel.gameObject.SetActive(true);
            }
            else
            {
                ShopAllPanel.gameObject.SetActive(false);
            }

            // When the main menu itself is inactive, the whole panel is handed back to the pool
            // instead of staying under it.
            if (UIMainMenuPanel._inst && !UIMainMenuPanel._inst.gameObject.activeSelf)
            {
                PoolManager.Instance.RetrunPrefab( gameObject);
            }
        }
    }

    /// <summary>
    /// Builds the product list for one type. Each row is named after its product ID, which is what
    /// ShopClick later reads. The row's icon comes from its data, and the sorting order of its
    /// effect comes from its 1-based position.
    /// </summary>
    public void ShowShopListPanel(ShopType shopType, bool FormShopAll = false)
    {
        gameObject.SetActive(true);

        transform.SetAsLastSibling();

        NowShopType = shopType;
        IsFormShopAll = FormShopAll;

        ShopListPanel.gameObject.SetActive(true);
        ShopAllPanel.gameObject.SetActive(false);

        // Removes the rows of the previous listing before new ones are added (once the list is
        // shown: the rows of a hidden list are not found).
        DataManager._inst.ClearChild(ShopPrefabGrid.gameObject);

        // Only the coin, diamond and life types load a product list here.
        List<ArcheryData_IAPData> IAPDatas = null;

        switch (NowShopType)
        {
            case ShopType.金币:
                TxtShopListTitle.text = StrUtil.GetText("COIN");
                IAPDatas = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Gold);
                break;
            case ShopType.钻石:
                TxtShopListTitle.text = StrUtil.GetText("DIAMOND");
                IAPDatas = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Dimond);
                break;
            case ShopType.体力:
                TxtShopListTitle.text = StrUtil.GetText("LIFE");
                IAPDatas = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Life);
                break;
        }


        // New lists so that Update and OnDisable act only on this listing's effects and badges.
        BtnLightList = new List<GameObject>();
        ImgSaleList = new List<GameObject>();
        int Index = 0;

        foreach (ArcheryData_IAPData item in IAPDatas)
        {
            // 1-based row number, passed to ShopEffectCall to give each row's effect its own
            // sorting order.
            Index += 1;
            GameObject Ga = Instantiate(ShopPrefab);
            Ga.gameObject.SetActive(true);
            Ga.transform.SetParent(ShopPrefabGrid.transform);
            Ga.transform.localPosition = Vector3.zero;
            Ga.transform.localScale = Vector3.one;
            // The row is named after the product ID; ShopClick takes that name as the ID to buy.
            Ga.transform.name = item.name.ToString();

            Ga.transform.Find("TxtBtnTitle").GetComponent<Text>().text = StrUtil.GetText(item.name);
            Ga.transform.Find("BtnBuy/TxtCost").GetComponent<Text>().text = "$" + item.price;

            switch (NowShopType)
            {
                case ShopType.金币:
                    // icon is 1-based: icon 1 selects the first sprite of the list.
                    Ga.transform.Find("ImgIcon").GetComponent<Image>().sprite = UIManager._inst.SpriteList_Coin[item.icon - 1];
                    break;
                case ShopType.钻石:
                    Ga.transform.Find("ImgIcon").GetComponent<Image>().sprite = UIManager._inst.SpriteList_Diamond[item.icon - 1];
                    break;
                case ShopType.体力:
                    Ga.transform.Find("ImgIcon").GetComponent<Image>().sprite = UIManager._inst.SpriteList_Live[item.icon - 1];
                    break;
            }

            Ga.transform.Find("ImgIcon").GetComponent<Image>().SetNativeSize();
            Ga.transform.Find("ImgIcon").transform.localScale = Vector3.one * 0.8f;

            // Equal amounts mean no bonus. Otherwise TxtInCome shows number, TxtBasicInCome shows
            // saleNumber, and for a discount of 20 the badge reads "+20%".
            if (item.number == item.saleNumber)
            {
                Ga.transform.Find("TxtBasicInCome").gameObject.SetActive(false);
                Ga.transform.Find("ImgSale").gameObject.SetActive(false);
                Ga.transform.Find("TxtInCome").GetComponent<Text>().text = item.number.ToString();
            }
            else
            {
                Ga.transform.Find("TxtBasicInCome").gameObject.SetActive(true);
                Ga.transform.Find("ImgSale").gameObject.SetActive(true);
                Ga.transform.Find("TxtInCome").GetComponent<Text>().text = item.number.ToString();
                Ga.transform.Find("TxtBasicInCome").GetComponent<Text>().text = item.saleNumber.ToString();
                Ga.transform.Find("ImgSale/TxtSaleNumber").GetComponent<Text>().text = $"+{item.discount}%";
                Ga.transform.Find("ImgSale/TxtSale").GetComponent<Text>().text = StrUtil.GetText("BONUS");

                // The badge gets its own canvas at sorting order 300, above the button effects,
                // whose orders start at 202 and rise by 2 per row.
                Ga.transform.Find("ImgSale").gameObject.AddComponent<Canvas>().overrideSorting = true;
                Ga.transform.Find("ImgSale").gameObject.GetComponent<Canvas>().sortingOrder = 300;
                ImgSaleList.Add(Ga.transform.Find("ImgSale").gameObject);
            }

            // Loads the glow effect under the row's buy button; ShopEffectCall receives it
            // together with Index once it is ready.
            PoolManager.Instance.GetPrefab("pkEffect_Shop_btn_effect", Ga.transform.Find("BtnBuy").gameObject,
                PrefabType.Effect, ShopEffectCall, Index);

            Button btn = Ga.transform.GetComponent<Button>();
            // Both the row and its buy button start the same purchase. The buy button takes the
            // row's name so ShopClick reads the same ID from either.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() =>
            {
                ShopClick(btn.transform.gameObject);
            });
            Button btn0 = Ga.transform.Find("BtnBuy").transform.GetComponent<Button>();
            btn0.name = btn.name;
            btn0.onClick.RemoveAllListeners();
            btn0.onClick.AddListener(() =>
            {
                ShopClick(btn0.transform.gameObject);
            });
        }
    }

    /// <summary>
    /// Pool callback for a row's button effect, where numStack[0] is the row Index. Row 1 gets
    /// particle order 202 with a mask range of 201 to 203, and row 2 gets 204 with 203 to 205.
    /// Layer 5 is Unity's built-in UI layer.
    /// </summary>
    private void ShopEffectCall(GameObject prefab, params object[] numStack)
    {
        prefab.gameObject.layer = 5;

        var effect = prefab.transform.Find("effect").GetComponent<ParticleSystem>();

        effect.gameObject.layer = 5;
        var effectRender = effect.GetComponent<ParticleSystemRenderer>();
        effectRender.sortingOrder = 200 + (Convert.ToInt32(numStack[0]) - 1) * 2 + 2;
        effect.GetComponent<SpriteMask>().isCustomRangeActive = true;
        effect.GetComponent<SpriteMask>().frontSortingOrder = effectRender.sortingOrder + 1;
        effect.GetComponent<SpriteMask>().backSortingOrder = effectRender.sortingOrder - 1;
        BtnLightList.Add(prefab);
    }

    private void OnDisable()
    {
        // Hands every row effect back to the pool whenever the panel is disabled, including when
        // it is pooled.
        PoolManager.Instance.RetrunPrefabs(BtnLightList);
    }

    /// <summary>
    /// Records the clicked product ID and reports the click to the stat server and AppsFlyer, but
    /// only when a stat server exists. It then starts the store purchase.
    /// </summary>
    void ShopClick(GameObject ga)
    {
        Debug.Log("点击商品：" + ga.name);
        NowChooseShopID = ga.name;
        if (StatServer.Instance)
        {
            StatServer.Instance.AdButton(NowChooseShopID);

            AppsFlyer.trackRichEvent("IAP_Click", new Dictionary<string, string> 
                {
                    {"PurchaseID" , NowChooseShopID.ToString()}
                });
        }

        if (PurchaseManager._inst != null)
        {
            PurchaseManager._inst.OnPurchaseClicked(ga.name);
        }
    }

    /// <summary>
    /// Called with the store transaction ID after a purchase. It searches the gold, diamond, life
    /// and ADS product lists, in that order, for NowChooseShopID. The first match sets the type,
    /// which decides what the purchase grants.
    /// </summary>
    public void ShopBuySuccess(string transactionID)
    {
        IAPDataPrefab prefab = new IAPDataPrefab();

        ArcheryData_IAPData iapData = null;
        List<ArcheryData_IAPData> lst = null;
        if (iapData == null)
        {
            lst = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Gold); ;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].name.Equals(NowChooseShopID))
                {
                    prefab.shopType = ShopType.金币;
                    iapData = lst[i];
                    break;
                }
            }
        }
        if (iapData == null)
        {
            lst = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Dimond); ;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].name.Equals(NowChooseShopID))
                {
                    prefab.shopType = ShopType.钻石;
                    iapData = lst[i];
                    break;
                }
            }
        }
        if (iapData == null)
        {
            lst = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Life); ;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].name.Equals(NowChooseShopID))
                {
                    prefab.shopType = ShopType.体力;
                    iapData = lst[i];
                    break;
                }
            }
        }
        if (iapData == null)
        {
            lst = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.ADS); ;
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].name.Equals(NowChooseShopID))
                {
                    prefab.shopType = ShopType.去广告;
                    iapData = lst[i];
                    break;
                }
            }
        }
        // Copies the matched product into the record used for reporting and granting.
        prefab.ID = iapData.name;
        prefab.Cost = iapData.price;
        prefab.InCome = iapData.number;
        prefab.IconID = iapData.icon;

        Debug.Log("商品购买成功");

        if (StatServer.Instance)
        {
            // The price is scaled by 100 for the stat server, so 2 becomes 200. It is rounded to
            // whole cents, since a float price such as 4.99 comes to 498.99997.
            StatServer.Instance.PaySucc((int)Math.Round(prefab.Cost * 100), prefab.ID, transactionID);

            Debug.Log("AppsFlyer.IAP_BuySuccess:" + prefab.ID);

            AppsFlyer.trackRichEvent("IAP_BuySuccess", new Dictionary<string, string>
                {
                    {"PurchaseID" , prefab.ID.ToString()},
                    {"PurchasePrice" , prefab.Cost.ToString()}
                });
        }

        // Coins and diamonds are added to the saved totals and shown in the income panel. A life
        // pack sets NowHP to its amount.
        if (prefab.shopType == ShopType.金币)
        {
            SaveManager._inst.SetPlayerMoney(SaveManager._inst.playerData.PlayerMoney + prefab.InCome);
            UIInComePanel._inst.ShowInComePanel(prefab.InCome, ShopType.金币, prefab.IconID);
        }
        else if (prefab.shopType == ShopType.钻石)
        {
            SaveManager._inst.SetPlayerDiamond(SaveManager._inst.playerData.PlayerDiamond + prefab.InCome);
            UIInComePanel._inst.ShowInComePanel(prefab.InCome, ShopType.钻石, prefab.IconID);
        }
        else if (prefab.shopType == ShopType.体力)
        {
            SaveManager._inst.playerData.NowHP = prefab.InCome;
            UIInComePanel._inst.ShowInComePanel(prefab.InCome, ShopType.体力, prefab.IconID);
        }
        else if (prefab.shopType == ShopType.去广告)
        {
            Debug.Log("去广告");

            // No-ads is stored both on the purchase manager and in PlayerPrefs under "noads".
            PurchaseManager._inst.isNoAds = true;
            PlayerPrefs.SetString("noads", "true");
        }
        // Cleared once the goods are granted; a new click sets it again.
        NowChooseShopID = string.Empty;
    }

    public void ShopBuyFail()
    {
        NowChooseShopID = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        // The restore button is shown only while no-ads is not owned, and this is rechecked every
        // frame.
        if (PurchaseManager._inst)
        {
            if (PurchaseManager._inst.isNoAds)
            {
                BtnRestore.gameObject.SetActive(false);
            }
            else
            {
                BtnRestore.gameObject.SetActive(true);
            }
        }


        // The row effects and sale badges draw with their own sorting orders. They are hidden
        // while the income panel, the face panel under the main menu or the waiting panel is open,
        // and shown again once none of these is open.
        bool IsShow = false;

        if (UIInComePanel._inst && UIInComePanel._inst.This_Ga.activeSelf)
        {
            IsShow = true;
        }

        if (pkUIFacePanel._inst && pkUIFacePanel._inst.gameObject.activeSelf && pkUIFacePanel._inst.transform.parent == UIMainMenuPanel._inst.transform)
        {
            IsShow = true;
        }

        if (UIManager._inst.GaWaitingPanel.activeSelf)
        {
            IsShow = true;
        }

        for (int i = 0; i < BtnLightList.Count; i++)
        {
            BtnLightList[i].gameObject.SetActive(!IsShow);
        }

        for (int i = 0; i < ImgSaleList.Count; i++)
        {
            ImgSaleList[i].gameObject.SetActive(!IsShow);
        }
    }

    private void OnEnable()
    {
        // Atlases are loaded on demand from Resources/SpriteAtlas/<tag> when Unity asks for a
        // late-bound atlas. The handler stays while the panel is pooled and is added once however
        // often the panel is enabled.
        SpriteAtlasManager.atlasRequested -= RequestAtlas;
        SpriteAtlasManager.atlasRequested += RequestAtlas;
    }

    private void OnDestroy()
    {
        SpriteAtlasManager.atlasRequested -= RequestAtlas;
    }

    void RequestAtlas(string tag, System.Action<SpriteAtlas> callback)
    {
        SpriteAtlas sa = Resources.Load<SpriteAtlas>("SpriteAtlas/" + tag);
        callback(sa);
    }
}
