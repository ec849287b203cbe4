/*
 * Wraps Unity IAP for the game. On Start it builds a product catalog from the diamond, gold, life
 * and ads shop lists and hands it to UnityPurchasing. UnityPurchasing later calls OnInitialized
 * with the controller and extension provider that every purchase and restore needs. Purchases
 * start in OnPurchaseClicked, which raises the waiting panel; the store's success or failure
 * callback lowers it and forwards the result to whichever shop panel is open. The no-ads flag is
 * read from PlayerPrefs in Awake and is also set by a successful Apple restore.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

/// <summary>
/// 内购管理
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake so other scripts reach this component through it; a later instance replaces an
    /// earlier one.
    /// </summary>
    public static PurchaseManager _inst;

    /// <summary>
    /// Both fields stay null until OnInitialized runs, and IsInitialized checks them before any
    /// purchase or restore.
    /// </summary>
    private IStoreController controller;          //苹果商店控制器  
    private IExtensionProvider extension;        //机型区分控制器   
    private string[] kProducts = new string[] { "No_Ads" };

    public bool isNoAds;

    void Awake()
    {
        _inst = this;

        // Only the exact string "true" turns the flag on; a missing key or any other value leaves
        // it false.
        string isnoaddd = PlayerPrefs.GetString("noads");
        if ((isnoaddd != null) && isnoaddd == "true")
        {
            isNoAds = true;
        }
    }


    void Start()
    {
        InitializePurchasing();
    }

    private bool IsInitialized()
    {
        if (controller == null)
        {
            Debug.Log("IsInitialized():controller==null");
        }
        else
        {
            Debug.Log("IsInitialized():controller!=null");
        }

        if (extension == null)
        {
            Debug.Log("IsInitialized():extension==null");
        }
        else
        {
            Debug.Log("IsInitialized():extension!=null");
        }

        // Returns true only after the asynchronous store initialisation has delivered both
        // objects.
        return (controller != null && extension != null);
    }

    private void InitializePurchasing()
    {
        var module = StandardPurchasingModule.Instance();
        // StandardUser mode makes the Unity fake store, used in the editor, show its default
        // purchase dialogs.
        module.useFakeStoreUIMode =FakeStoreUIMode.StandardUser;

        var builder = ConfigurationBuilder.Instance(module);

        Debug.Log("通过编辑器中的Catalog添加，方便操作");
        var catalog = new ProductCatalog();
        List<ArcheryData_IAPData> arrdatas = null;
        // Indices 0 to 3 select the Dimond, Gold, Life and ADS shop lists in that order, and each
        // item of each list becomes one catalog entry.
        for (int i = 0; i < 4; i++)
        {
            switch (i)
            {
                case 0:
                    arrdatas = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Dimond);
                    break;
                case 1:
                    arrdatas = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Gold);
                    break;
                case 2:
                    arrdatas = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Life);
                    break;
                case 3:
                    arrdatas = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.ADS);
                    break;
                default:
                    break;
            }

            foreach (ArcheryData_IAPData data in arrdatas)
            {
                var entry = new UnityEngine.Purchasing.ProductCatalogItem();
                // The item name is both the product ID and the title, so it must match the IDs
                // that the shop panels pass to OnPurchaseClicked and compare in ProcessPurchase.
                entry.id = data.name;

                var description = new LocalizedProductDescription();
                description.Title = data.name;
                description.Description = string.Empty;
                entry.defaultDescription = description;

                // The same billingPoint is registered for both the Apple and Google stores; an
                // entry with an empty billingPoint gets no store-specific IDs.
                if (!string.IsNullOrEmpty(data.billingPoint))
                {
                    entry.allStoreIDs.Add(new StoreID("AppleAppStore", data.billingPoint));
                }

                if (!string.IsNullOrEmpty(data.billingPoint))
                {
                    entry.allStoreIDs.Add(new StoreID("GooglePlay", data.billingPoint));
                }

                // Only the Google price field is filled, taken directly from the data's price.
                entry.googlePrice.value = (decimal)data.price;

                catalog.allProducts.Add(entry);
            }
        }

        foreach (var item in catalog.allProducts)
        {
            Debug.Log("商品:" + item.id + "-------------------------");
            // Entries that have store IDs are added with that mapping; the rest are added with the
            // catalog ID as their store ID.
            if (item.allStoreIDs.Count > 0)
            {
                var ids = new IDs();
                foreach (var storeID in item.allStoreIDs)
                {
                    ids.Add(storeID.id, storeID.store);
                }

                builder.AddProduct(item.id, item.type, ids);
            }
            else
            {
                builder.AddProduct(item.id, item.type);
            }
        }

        Debug.Log("000  UnityPurchasing.Initialize");
        // Initialization completes asynchronously, so both logs around this call run before the
        // result arrives through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this,builder);
        Debug.Log("111  UnityPurchasing.Initialize");
    }

    /// <summary>
    /// Keeps the controller and extension provider; from here on IsInitialized returns true and
    /// purchases can start.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("初始化成功");
        this.controller = controller;
        this.extension = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("UnityApp初始化失败");
        Debug.Log("Billing failed to initialize!");
        // Only three reasons get an extra log line; any other reason logs just the generic failure
        // messages above.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.Log("您的应用程序是否正确地上载到相关的Publisher控制台上？");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("账单被禁用！");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("没有产品可供购买！");
                break;
        }
    }

    /// <summary>
    /// Hides the waiting panel first. The transaction ID goes to the shop panel if that panel is
    /// visible, has the purchased product selected and shows its all or list sub-panel; the method
    /// then returns at once, so nothing else is notified. Otherwise the no-lives panel receives the
    /// ID if its object is active. Every path returns Complete, so the store treats the transaction
    /// as finished and does not deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        UIManager._inst.SetWaitingPanel(false);

        Debug.Log("购买成功！");
        Debug.Log("订单ID:" + e.purchasedProduct.transactionID);

        if (UIShopPanel._inst != null)
        {
            if (UIShopPanel._inst.NowChooseShopID == e.purchasedProduct.definition.id&&UIShopPanel._inst.gameObject.activeSelf)
            {
                if(UIShopPanel._inst.ShopAllPanel.activeSelf || UIShopPanel._inst.ShopListPanel.activeSelf)
                {
                    UIShopPanel._inst.ShopBuySuccess(e.purchasedProduct.transactionID);
                    return PurchaseProcessingResult.Complete;
                }
            }

        }

        if(UINoLivePanel._inst != null)
        {
            if(UINoLivePanel._inst.This_Ga.activeSelf)
            {
                UINoLivePanel._inst.ShopBuySuccess(e.purchasedProduct.transactionID);
            }
        }

        string key = e.purchasedProduct.definition.id;

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Mirrors ProcessPurchase for failures, but without an early return. The shop panel is told
    /// only when its list sub-panel is active, and the no-lives panel whenever its object is
    /// active, so both can be notified for one failure.
    /// </summary>
    public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
    {
        //消除遮罩
        UIManager._inst.SetWaitingPanel(false);

        //弹起失败内购界面
        if (UIShopPanel._inst != null)
        {
            if (UIShopPanel._inst.ShopListPanel.activeSelf)
            {
                UIShopPanel._inst.ShopBuyFail();
            }
        }

        if (UINoLivePanel._inst != null)
        {
            if (UINoLivePanel._inst.This_Ga.activeSelf)
            {
                UINoLivePanel._inst.ShopBuyFail();
            }
        }

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
        // The reason only chooses a log message; the UI callbacks above have already run whatever
        // it is.
        if(failureReason == PurchaseFailureReason.UserCancelled)
        {
            Debug.Log("用户取消交易");
        }
        else if(failureReason == PurchaseFailureReason.ExistingPurchasePending)
        {
            Debug.Log("上一笔交易还未完成");
        }
        else if(failureReason == PurchaseFailureReason.PaymentDeclined)
        {
            Debug.Log("拒绝付款");
        }
        else if(failureReason == PurchaseFailureReason.ProductUnavailable)
        {
            Debug.Log("商品不可用");
        }
        else if(failureReason == PurchaseFailureReason.PurchasingUnavailable)
        {
            Debug.Log("支付不可用");
        }
        else
        {
            Debug.Log("位置错误");
        }
    }

    public void OnPurchaseComplete(UnityEngine.Purchasing.Product product)
    {
        Debug.Log("购买成功！手动回调");
    }

    //调用此方法购买，此时会拉起IAP商店系统
    public void OnPurchaseClicked(string productId)
    {
        Debug.Log("OnPurchaseClicked:::::" + productId);
        // The waiting panel goes up before any check; ProcessPurchase and OnPurchaseFailed are the
        // callbacks that lower it.
        UIManager._inst.SetWaitingPanel(true);

        if (IsInitialized())
        {
            Debug.Log("尝试购买商品ProductID: " + productId);

            var product = controller.products.WithID(productId);

            // A product that is missing from the controller or not purchasable is skipped with a
            // log and no store call.
            if (product != null && product.availableToPurchase)
            {
                UnityEngine.Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                controller.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("没出初始化");
        }
    }

    public void OnRestore()
    {
        // Editor and Android builds only log success without contacting the store; every other
        // platform goes through RestorePurchases.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("Restore success!");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("Restore success!");
        }
        else
        {
            RestorePurchases();
        }
    }
    

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("没出初始化");
            return;
        }

        // Restoring uses the Apple extension, so it runs only on iOS and macOS players. Android
        // returns silently, and other platforms log that restore is unsupported.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            UIManager._inst.SetWaitingPanel(true); 
            var appleExtensions = extension.GetExtension<IAppleExtensions>();
            appleExtensions.RestoreTransactions(HandleRestored);
        }
        else if(Application.platform != RuntimePlatform.Android)
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //IAP恢复购买返回的信号
    private void HandleRestored(bool result)
    {
        UIManager._inst.SetWaitingPanel(false); 
        // On success the no-ads flag is set in memory, without checking which products were
        // restored.
        if(result)
        {
            Debug.Log("Restore success!");
            isNoAds = true;
        }
        else
        {
            Debug.Log("Restore Failed!");
        }
        
    }

    public void ClosePanel_Shop()
    {
        this.gameObject.SetActive(false);
    }

    int GetApplePrice(float price)
    {
        // Adds one hundredth and truncates to whole units. For example, 6.0 gives (600 + 1) / 100
        // = 6 and 12.5 gives (1250 + 1) / 100 = 12, because the integer division drops the
        // fraction.
        return ((int)(price * 100) + 1) / 100;
    }

}
