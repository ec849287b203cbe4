// Shop, lives and rewards: unpaid and test-paid purchases, the no-lives panel, life
// recovery, the daily gift, and purchases from the no-lives and in-fight shops.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopLivesTests
{
    /// <summary>
    /// Starts from PassedSave and then overwrites the given keys. Int values become int prefs; any
    /// other value is stored as its ToString text, so a DateTime is written in the current
    /// culture's format.
    /// </summary>
    private static string Save(params (string key, object value)[] entries)
    {
        string save = GameRun.PassedSave();
        foreach (var e in entries)
        {
            if (e.value is int)
                PlayerPrefs.SetInt(e.key, (int)e.value);
            else
                PlayerPrefs.SetString(e.key, e.value.ToString());
        }
        return save;
    }

    private static void OpenCoinList()
    {
        // Each click runs for one second so the panel is open before the next click.
        GameRun.Click("BtnShop", 1f);
        GameRun.Click("BtnCoin", 1f);
    }

    [Fact]
    public void AShopPurchaseFailsUnpaidAndGrantsNothing()
    {
        GameRun.StartToMenu(GameRun.PassedSave());
        OpenCoinList();
        Assert.Contains("ShopPrefabGrid/Pile of Coins/Pile of Coins/TxtCost: \"$0.99\"", EngineHost.Show());

        // Logs collects the log lines written while the click runs. The two-second run gives the
        // store time to answer.
        List<string> log = GameRun.Logs(() => GameRun.Click("Pile of Coins", 2f));

        // With no test payment, the store declines the purchase.
        Assert.Contains(log, l => l.Contains("Pile of Coins failed: PaymentDeclined"));
        // After the failure no product stays chosen.
        Assert.Equal(string.Empty, UIShopPanel._inst.NowChooseShopID);
        string screen = EngineHost.Show();
        Assert.Contains("Txt_PlayerMoney: \"2000\"", screen);
        // No waiting panel is left open and no income panel is shown.
        Assert.DoesNotContain("GaWaitingPanel", screen);
        Assert.DoesNotContain("pkUIInComePanel/This_Ga", screen);
        // The default of 2000 also covers the case where the key was never written; either way the
        // total is unchanged.
        Assert.Equal(2000, PlayerPrefs.GetInt("PlayerMoney", 2000));
    }

    [Fact]
    public void ASecondListHoldsOnlyItsOwnProducts()
    {
        GameRun.StartToMenu(GameRun.PassedSave());
        OpenCoinList();
        GameRun.Click("BtnShopListClose", 1f);
        GameRun.Click("BtnDiamond", 1f);

        // Keeps only product rows, that is, grid cell lines that carry a cost.
        string[] rows = EngineHost.Show().Split('\n').Where(l => l.Contains("ShopPrefabGrid/") && l.Contains("/TxtCost:")).ToArray();
        // The row count equals the number of diamond products in the data, so no coin rows are
        // left over from the first list.
        Assert.Equal(ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Dimond).Count, rows.Length);
        Assert.All(rows, r => Assert.Contains("Diamonds", r));
    }

    [Fact]
    public void APurchaseATestPaysIsGrantedOnce()
    {
        // A price whose cents, as a float, do not come out whole (4.99f * 100 is 498.99997).
        ArcheryData_IAPData stack = ArcheryData_IAPC.GetArcheriesByType(ArcheryData_IAPC.ShopType.Gold).Find(d => d.name == "Stack of Coins");
        float price = stack.price;
        // The price is changed on the shared data object itself, which is why it is restored in
        // finally.
        stack.price = 4.99f;
        List<string> log;
        try
        {
            GameRun.StartToMenu(GameRun.PassedSave());
            OpenCoinList();
            // The click starts the purchase. The short run leaves it pending until FakeStore
            // completes it.
            GameRun.Click("Stack of Coins", 0.1f);

            log = GameRun.Logs(() =>
            {
                // A Complete result means the purchase is not left pending to be delivered again.
                Assert.Equal(PurchaseProcessingResult.Complete, FakeStore.CompletePurchase("Stack of Coins"));
                EngineHost.Run(3f);
            });
        }
        finally
        {
            stack.price = price;
        }

        // The purchase is granted once, and the amount is logged as 499 cents, so 498.99997 is
        // rounded rather than cut to 498.
        Assert.Single(log, l => l.Contains("PaySucc:499"));
        Assert.DoesNotContain(log, l => l.Contains("PaymentDeclined"));
        string screen = EngineHost.Show();
        Assert.Contains("pkUIInComePanel/This_Ga/ImgBG/Txt_Number: \"3600\"", screen);
        GameRun.Click("BtnOK");
        // Stack of Coins gives 3600, so after OK the total is 2000 + 3600 = 5600.
        Assert.Contains("Txt_PlayerMoney: \"5600\"", EngineHost.Show());
        Assert.Equal(5600, PlayerPrefs.GetInt("PlayerMoney"));
    }

    [Fact]
    public void LivesSpentToZeroOpenTheNoLivesPanelAndAVideoGivesOneBack()
    {
        GameRun.StartToMenu(Save(("NowHP", 1)));
        // With one life left, playing stage 1 spends it and leaves 0.
        GameRun.PlayStage("1", 6f);
        Assert.Equal(0, PlayerPrefs.GetInt("NowHP"));
        GameRun.Click("BtnReturnMenu");
        GameRun.Click("WV_Btn_Leave", 4f);
        GameRun.Click("BtnFP_Close", 3f);

        // With 0 lives the stage does not start; the no-lives panel opens in its place.
        GameRun.PlayStage("1", 1f);
        string screen = EngineHost.Show();
        Assert.Contains("Txt_PlayerHP: \"0/3\"", screen);
        Assert.Contains("pkUINoLivePanel/This_Ga/mTOutOfLife: \"OUT OF LIFE\"", screen);
        Assert.Contains("pkUINoLivePanel/This_Ga/Grid/5 Lives/5 Lives/TxtCost: \"$1.99\"", screen);
        Assert.Contains("pkUINoLivePanel/This_Ga/BtnWatchVideo", screen);
        Assert.DoesNotContain("pkUIPVEFightPanel", screen);

        // The five-second run covers the video, which gives back one life.
        GameRun.Click("BtnWatchVideo", 5f);

        screen = EngineHost.Show();
        Assert.DoesNotContain("OUT OF LIFE", screen);
        Assert.Contains("pkUIInComePanel/This_Ga/ImgBG/ImgIcon: [icon_live_1]", screen);
        Assert.Contains("Txt_PlayerHP: \"1/3\"", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("NowHP"));
    }

    [Fact]
    public void ALifeRecoversOncePerRecoveryTimeAcrossARestart()
    {
        // Recovery started 90 minutes ago, stored as local-time text.
        string started = DateTime.Now.AddMinutes(-90).ToString();
        GameRun.StartToMenu(Save(("NowHP", 1), ("HPRecoveTime", started)));

        // Expected lives are one plus one per full HP_Recover_Time minutes, capped at Basic_HP.
        // For example, with 30 minutes: min(3, 1 + 90 / 30) = 3. Integer division drops a partial
        // period.
        int expected = Math.Min(ConfigureManager._inst.Basic_HP, 1 + 90 / ConfigureManager._inst.HP_Recover_Time);
        Assert.Equal(expected, GameRun.Data.NowHP);
        Assert.Equal(expected, PlayerPrefs.GetInt("NowHP"));
        string screen = EngineHost.Show();
        Assert.Contains("Txt_PlayerHP: \"" + expected + "/3\"", screen);
        // A countdown in mm:ss form is shown.
        Assert.Matches("Txt_PlayerHPRecoveTime: \"\\d\\d:\\d\\d\"", screen);
    }

    [Fact]
    public void TheDailyGiftGives500CoinsOnceADay()
    {
        // The last gift was yesterday, so today's gift is due.
        string save = Save(("DateTime_NewDayGift", DateTime.Now.AddDays(-1).ToString()));
        GameRun.StartToMenu(save);
        EngineHost.Run(3f);
        Assert.Contains("ImgTop/BtnNewDayGift", EngineHost.Show());

        GameRun.Click("BtnNewDayGift", 5f);

        string screen = EngineHost.Show();
        Assert.Contains("pkUIInComePanel/This_Ga/ImgBG/Txt_Number: \"500\"", screen);
        // 2000 + 500 = 2500.
        Assert.Contains("Txt_PlayerMoney: \"2500\"", screen);
        GameRun.Click("BtnOK", 5f);
        Assert.DoesNotContain("BtnNewDayGift", EngineHost.Show());

        // After a restart from the same save, the button stays hidden and the coins stay at 2500.
        GameRun.StartToMenu(save);
        EngineHost.Run(5f);
        screen = EngineHost.Show();
        Assert.DoesNotContain("BtnNewDayGift", screen);
        Assert.Contains("Txt_PlayerMoney: \"2500\"", screen);
    }

    [Fact]
    public void ALifePackPaidInTheNoLivesPanelAfterTheShopTabIsGranted()
    {
        GameRun.StartToMenu(Save(("NowHP", 0)));
        GameRun.Click("BtnShop", 1f);
        // Opening the shop's game tab first is the case under test: the no-lives panel must still
        // grant a pack bought afterwards.
        GameRun.Click("BtnGame", 1f);
        GameRun.PlayStage("1", 1f);
        GameRun.Click("3 Lives", 0.1f);

        // Completing the payment for 3 Lives takes lives from 0 to 3.
        FakeStore.CompletePurchase("3 Lives");
        EngineHost.Run(2f);

        string screen = EngineHost.Show();
        Assert.DoesNotContain("OUT OF LIFE", screen);
        Assert.Contains("pkUIInComePanel/This_Ga/ImgBG/Txt_Number: \"3\"", screen);
        Assert.Equal(3, PlayerPrefs.GetInt("NowHP"));
    }

    [Fact]
    public void DiamondsPaidInTheShopOpenedFromTheSupplyPanelAreGranted()
    {
        GameRun.StartToMenu(GameRun.PassedSave());
        GameRun.PlayStage("1", 6f);
        for (int i = 0; i < 3; i++)
            GameRun.Shoot(5f, (200, 200, 1f));
        EngineHost.Run(2f);
        Assert.Contains("pkUISupplePanel/This_Ga/ImgBG/Txt_Title: \"NO MORE ARROWS\"", EngineHost.Show());

        // Add Diamond opens the shop from the supply panel.
        GameRun.Click("BtnAddDiamond", 1f);
        Assert.Contains("ShopPrefabGrid/Handful of Diamonds/TxtInCome: \"10\"", EngineHost.Show());
        GameRun.Click("Handful of Diamonds", 0.1f);
        FakeStore.CompletePurchase("Handful of Diamonds");
        EngineHost.Run(1f);
        GameRun.Click("BtnOK");

        // From 0 diamonds, the pack gives 10.
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerDiamond"));
        Assert.Contains("pkUISupplePanel/This_Ga/ImgBG/ImgMyDiamond/Txt_Diamond: \"10\"", EngineHost.Show());
    }
}
