using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The level-selection scene as the example builds it, against the server's stand-in.
public class LevelSelectionTests : GameTest
{
    static readonly string Today = DateTime.Now.ToString("yyyy-MM-dd");

    // As after a sign-in, or back from a level.
    static List<string> OpenLevelSelection(string account)
    {
        FoodCore.nowlevel = FoodCore.showlevel = 0;
        PlayerPrefs.SetString("LoginAccount", account);
        SceneManager.LoadScene("LevelSelection-c#");
        // The first frame sees the new active scene and builds it, so the result also holds the
        // login scene's lines from before the load.
        return Example.Act("wait 3");
    }

    [Fact]
    public void DailyBonusIsGivenOnceADayOnTopOfTheBalance()
    {
        Keep("jan", "password", "pw");
        Keep("jan", "jomoney", "500");
        Keep("jan", "dreamcoin", "7");

        var screen = Act("type LoginAccountInput jan", "type LoginPasswordInput pw", "click Button-login");

        Assert.Contains("BonusText: " + GameServer.LoginBonus, screen);
        Assert.Contains("MoneyText: " + (500 + GameServer.LoginBonus), screen);
        Assert.Contains("DreamCoinText: 7", screen);
        // With 500 kept, the claimed 100 leaves 600, both on the server and in the account's
        // prefs.
        Assert.Equal("" + (500 + GameServer.LoginBonus), Kept("jan", "jomoney"));
        Assert.Equal(500 + GameServer.LoginBonus, PlayerPrefs.GetInt("janPlayerMoney"));
        Assert.DoesNotContain("BonusUI", Act("closebonus"));

        // A second sign-in on the same day finds the kept loginbonus date equal to today, so there
        // is no bonus and the balance stays 600.
        Example.Begin();
        screen = Act("type LoginAccountInput jan", "type LoginPasswordInput pw", "click Button-login");

        Assert.DoesNotContain("BonusUI", screen);
        Assert.Contains("MoneyText: " + (500 + GameServer.LoginBonus), screen);
        Assert.Equal(Today, DailyBonus.UnixTimeStampToDateTime(ZButtonFunction.GetNowTotalSeconds()).ToString("yyyy-MM-dd"));
    }

    [Fact]
    public void BalanceComesFromTheServerNotFromStalePrefs()
    {
        Keep("hal", "jomoney", "300");
        PlayerPrefs.SetInt("halPlayerMoney", 5);

        var screen = OpenLevelSelection("hal");

        // The 400 is the server's 300 plus the 100 bonus; the stale 5 in prefs plays no part.
        Assert.Contains("MoneyText: " + (300 + GameServer.LoginBonus), screen);
        Assert.Equal("" + (300 + GameServer.LoginBonus), Kept("hal", "jomoney"));
    }

    [Fact]
    public void FailedBonusClaimStillShowsTheBalance()
    {
        Keep("oli", "jomoney", "400");
        // The server answers the claim with an empty string, so no bonus window opens and the
        // balance stays 400.
        GameServer.FailingCommand = "dologinbonus";

        var screen = OpenLevelSelection("oli");

        Assert.DoesNotContain("BonusUI", screen);
        Assert.Contains("MoneyText: 400", screen);
    }

    [Fact]
    public void AccountWithNoBalanceStartsWith1000()
    {
        // Today's bonus is already taken, so an account with no balance gets 1000, which is then
        // saved.
        Keep("ivy", "loginbonus", Today);

        Assert.Contains("MoneyText: 1000", OpenLevelSelection("ivy"));
        Assert.Equal("1000", Kept("ivy", "jomoney"));
    }

    [Fact]
    public void LevelCostShowsFirstWithTheCheckedPanelsHidden()
    {
        OpenLevelSelection("kim");

        var screen = Act("level 12");

        Assert.Contains("showlevelcost: cost 200", screen);
        Assert.DoesNotContain("MainMenu", screen);
        Assert.DoesNotContain("ChooseLevel", screen);
    }

    [Fact]
    public void LevelCostAddsTheCostsBeforeTheGameOnceShownAgain()
    {
        OpenLevelSelection("kim");
        FoodCore.costbeforegame[0] = 70;
        Assert.Contains("showlevelcost: cost 100", Act("level 1")); // the first show clears them

        FoodCore.costbeforegame[1] = 50;
        Assert.Contains("showlevelcost: cost 100", Act("wait 0.1"));
        // The 50 shows only after a renew: 100 plus 50 gives 150.
        FoodCore.renewshowlevelcost();
        Assert.Contains("showlevelcost: cost 150", Act("wait 0.1"));
    }

    [Fact]
    public void MenuStateStartsTheTimerRenewsTheTextsAndQuitsOnEscape()
    {
        OpenLevelSelection("lee");
        // A third, active entry; with it the test expects the timer to start within two seconds of
        // now.
        Example.food.checkobj = new[] { null, null, new GameObject("Game") };
        Act("wait 0.1");
        Assert.InRange(FoodCore.startgametime, ZButtonFunction.GetNowTotalSeconds() - 2, ZButtonFunction.GetNowTotalSeconds());

        PlayerPrefs.SetInt(Login.PlayerMoney(), 42);
        PlayerPrefs.SetInt(Login.DreamCoins(), 9);
        FoodCore.dorenew = 1;
        var screen = Act("wait 0.1");
        Assert.Contains("MoneyText: 42", screen);
        Assert.Contains("DreamCoinText: 9", screen);

        // Escape is held for one frame, and the game's quit reaches Example.quit through
        // Application.quitting.
        Act("key Escape");
        Assert.True(Example.quit);
    }

    [Fact]
    public void MessageClosesByItself()
    {
        OpenLevelSelection("may");

        Assert.Contains("messagetext: 你好", Act("message 你好"));
        // The message action runs 3 s and this wait 1 s more, so the message is shown at 3 s and
        // gone by 4 s.
        Assert.DoesNotContain("messageobj", Act("wait 1"));
    }

    [Fact]
    public void MessageStaysOpenWhileTimeStops()
    {
        OpenLevelSelection("ned");
        // With time scale 0, Time.time stops, so no WaitForSeconds becomes due and the message
        // stays past the 8 s run here.
        Time.timeScale = 0;

        Assert.Contains("messagetext: 停", Act("message 停", "wait 5"));
    }
}
