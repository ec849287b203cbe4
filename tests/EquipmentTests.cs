// Equipment tab: buying with coins, the refusal, equipping and what a restart keeps.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EquipmentTests
{
    private const string Grid = "BowGrid/";

    private static string OpenEquipment(string save)
    {
        GameRun.StartToMenu(save);
        GameRun.Click("BtnEquipment", 1f);
        return EngineHost.Show();
    }

    /// <summary>
    /// Selects a grid cell, presses Buy, then OK on the message. The first test shows that Buy
    /// alone already completes the purchase, so OK only closes the message before the next tab
    /// click.
    /// </summary>
    private static void Buy(string item)
    {
        GameRun.Click(Grid + item);
        GameRun.Click("EP_BtnBuy");
        GameRun.Click("EP_BtnOK");
    }

    [Fact]
    public void BuyingABowForCoinsTakesItsPriceAndOwnsAndEquipsIt()
    {
        string screen = OpenEquipment(GameRun.PassedSave());
        // PassedSave starts with 2000 coins, and bow 2 costs 1500, so this bow is affordable.
        Assert.Contains("BowGrid/2/ImgMoney/TxtMoney: \"1500\"", screen);

        GameRun.Click(Grid + "2");
        GameRun.Click("EP_BtnBuy");

        screen = EngineHost.Show();
        Assert.Contains("EP_TxtMessage: \"Purchase Completed\"", screen);
        // The coins drop by the price: 2000 - 1500 = 500.
        Assert.Contains("Txt_PlayerMoney: \"500\"", screen);
        Assert.Contains("BowGrid/2/TxtUnlock: \"OWNED\"", screen);
        Assert.Contains("BowGrid/2/ImgUsed:", screen);
        Assert.DoesNotContain("BowGrid/2/ImgMoney", screen);
        // The total is also checked in PlayerPrefs, so the purchase is saved and not only shown.
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Contains(2, GameRun.Data.UnlockEquipmentList);
        // Buying also equips: NowChooseBow moves from 1 to 2 without any Use click.
        Assert.Equal(2, GameRun.Data.NowChooseBow);
    }

    [Fact]
    public void AnItemItCannotAffordIsRefusedAndNothingIsTaken()
    {
        OpenEquipment(GameRun.PassedSave());

        // Bow 3 costs 4000, which is more than the 2000 coins, so Buy must be refused.
        GameRun.Click(Grid + "3");
        GameRun.Click("EP_BtnBuy");

        string screen = EngineHost.Show();
        Assert.Contains("EP_TxtMessage: \"No enough coins\"", screen);
        Assert.Contains("Txt_PlayerMoney: \"2000\"", screen);
        Assert.Contains("BowGrid/3/ImgMoney/TxtMoney: \"4000\"", screen);
        Assert.Equal(2000, GameRun.Data.PlayerMoney);
        Assert.DoesNotContain(3, GameRun.Data.UnlockEquipmentList);
        // The starting bow 1 stays equipped after the refusal.
        Assert.Equal(1, GameRun.Data.NowChooseBow);
    }

    [Fact]
    public void EquippedBowArrowAndSightStayMarkedAndSurviveARestart()
    {
        string save = GameRun.PassedSave();
        // The coin key is written after PassedSave and before the start, so this run loads 5000
        // coins.
        PlayerPrefs.SetInt("PlayerMoney", 5000);
        OpenEquipment(save);

        Buy("2");
        GameRun.Click("BtnArrow");
        Buy("1002");
        GameRun.Click("BtnAim");
        Buy("2002");
        // Back to the free arrow, from the Owned list.
        GameRun.Click("BtnArrow");
        GameRun.Click("BtnOwned");
        GameRun.Click(Grid + "1001");
        GameRun.Click("EP_BtnUse");

        string screen = EngineHost.Show();
        Assert.Contains("BowGrid/1001/ImgUsed:", screen);
        Assert.DoesNotContain("BowGrid/1002/ImgUsed:", screen);
        // Bow 2 takes 1500, leaving 3500. Reaching 1300 means arrow 1002 and sight 2002 cost 2200
        // together. Switching back to arrow 1001 costs nothing.
        Assert.Equal(1300, GameRun.Data.PlayerMoney);

        // Buying and using arrows and sights left the bow's used mark alone.
        GameRun.Click("BtnBow");
        Assert.Contains("BowGrid/2/ImgUsed:", EngineHost.Show());

        // Starting again from the same save acts as a restart, so the owned list and equipped
        // items must come back from what was stored.
        screen = OpenEquipment(save);
        Assert.Contains("BowGrid/2/ImgUsed:", screen);
        Assert.Contains("EP_ImgUsing/mTUsing: \"USING\"", screen);
        // The three starting items come first, then the purchases in the order they were bought.
        Assert.Equal(new List<int> { 1, 1001, 2001, 2, 1002, 2002 }, GameRun.Data.UnlockEquipmentList);
        Assert.Equal(2, GameRun.Data.NowChooseBow);
        Assert.Equal(1001, GameRun.Data.NowChooseArrow);
        Assert.Equal(2002, GameRun.Data.NowChooseAim);
        Assert.Equal(1300, GameRun.Data.PlayerMoney);
    }
}
