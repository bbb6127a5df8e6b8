/*
 * Drives the login scene through scripted inputs and checks the resulting active scene,
 * PlayerPrefs entries and per-account values. Each test seeds account values with Keep, runs UI
 * steps with Act and reads the on-screen lines it returns. Tests then read values back with Kept.
 * Sign-in, sign-up, remember-me, guest play and the FB_PROFILE-driven sign-in are each covered,
 * including their rejection messages.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The login scene as the example builds it, against the server's stand-in.
public class LoginTests : GameTest
{
    [Fact]
    public void SignInLoadsBalanceAndDreamCoinsThenLevelSelection()
    {
        // Seeds only the values the sign-in path reads back: the password to match, the two
        // balances copied into PlayerPrefs, and a login bonus date of today.
        Keep("bob", "password", "pw");
        Keep("bob", "jomoney", "750");
        Keep("bob", "dreamcoin", "3");
        Keep("bob", "loginbonus", DateTime.Now.ToString("yyyy-MM-dd"));

        Act("type LoginAccountInput bob", "type LoginPasswordInput pw", "click Button-login");

        Assert.Equal("LevelSelection-c#", SceneManager.GetActiveScene().name);
        Assert.Equal("bob", PlayerPrefs.GetString("LoginAccount"));
        Assert.Equal("APP_EMAIL_JOJOMEI", Kept("bob", "loginfrom"));
        // The PlayerPrefs keys are the account name followed by a suffix, so "bob" yields
        // "bobPlayerMoney".
        Assert.Equal(750, PlayerPrefs.GetInt("bobPlayerMoney"));
        Assert.Equal(3, PlayerPrefs.GetInt("bobDreamCoins"));
    }

    [Fact]
    public void SignInAnswersEachWrongInput()
    {
        Keep("carol", "password", "right");

        // The fields stay filled between Act calls, so each step adds one input and the next
        // message is reached. An unknown account gives the create-account prompt; the known
        // "carol" with the still-typed "wrong" password gives the mismatch.
        Assert.Contains("MessageText: 請輸入帳號", Act("click Button-login"));
        Assert.Contains("MessageText: 請輸入密碼", Act("type LoginAccountInput nobody", "click Button-login"));
        Assert.Contains("MessageText: 請建立帳號", Act("type LoginPasswordInput wrong", "click Button-login"));
        Assert.Contains("MessageText: 帳號密碼不正確", Act("type LoginAccountInput carol", "click Button-login"));
        Assert.Equal("Login-C#", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SignUpKeepsTheAccountOnTheServerAndShowsLoginAgain()
    {
        var screen = Act("click Button-gosignup", "type CreateAccountInput dave", "type CreatePasswordInput pw",
            "type CreateNameInput 大衛", "click Button-signup");

        Assert.Contains("LoginPage", screen);
        Assert.DoesNotContain("CreatePage", screen);
        Assert.Equal("pw", Kept("dave", "password"));
        Assert.Equal("大衛", Kept("dave", "name"));
        Assert.Equal("1000", Kept("dave", "jomoney"));
        Assert.Equal("APP_EMAIL_JOJOMEI", Kept("dave", "loginfrom"));
    }

    [Fact]
    public void SignUpAnswersEachEmptyFieldAndAnExistingAccount()
    {
        Keep("erin", "password", "old");
        Act("click Button-gosignup");

        Assert.Contains("MessageText: 請輸入帳號", Act("click Button-signup"));
        // As with sign-in, earlier typed fields persist, so each call fills exactly one more field
        // before "erin" finally collides with the seeded account.
        Assert.Contains("MessageText: 請輸入密碼", Act("type CreateAccountInput erin", "click Button-signup"));
        Assert.Contains("MessageText: 請輸入名稱", Act("type CreatePasswordInput new", "click Button-signup"));
        Assert.Contains("MessageText: 帳號已存在", Act("type CreateNameInput 艾琳", "click Button-signup"));
        // The rejected sign-up must leave the existing password unchanged.
        Assert.Equal("old", Kept("erin", "password"));
    }

    [Fact]
    public void RememberMeFillsTheNextStartAfterASignIn()
    {
        Keep("fay", "password", "pw");
        Act("type LoginAccountInput fay", "type LoginPasswordInput pw", "remember on", "click Button-login");

        var screen = Example.Begin();

        Assert.Contains("LoginAccountInput: [fay]", screen);
        Assert.Contains("LoginPasswordInput: [pw]", screen);
        Assert.Contains("RememberMeToggle: on", screen);
    }

    [Fact]
    public void RememberMeOffLeavesTheNextStartEmpty()
    {
        // Turning the toggle on and off before any sign-in must leave nothing stored for the next
        // start.
        Act("type LoginAccountInput gil", "type LoginPasswordInput pw", "remember on", "remember off");

        var screen = Example.Begin();

        Assert.Equal(0, PlayerPrefs.GetInt("RememberMeFlag"));
        Assert.Contains("LoginAccountInput: []", screen);
        Assert.Contains("RememberMeToggle: off", screen);
    }

    [Fact]
    public void GuestQuickPlayCreatesAnAccountOnceThenSignsInToItAgain()
    {
        // Tenths of a second since 2019-01-01 UTC, taken before the guest account is made, as the
        // lower bound for its generated name.
        long tenths = (long)(DateTime.UtcNow - new DateTime(2019, 1, 1)).TotalMilliseconds / 100;

        string message = Act("guest").First(line => line.StartsWith("MessageText: "));
        // Takes the text between the first '(' and the first ')', so a message containing "(1a2b)"
        // yields "1a2b".
        string account = message.Substring(message.IndexOf('(') + 1, message.IndexOf(')') - message.IndexOf('(') - 1);

        // The account parses as hexadecimal, so "1a2b" is 6699, and must fall within 100 tenths,
        // which is ten seconds, after the bound.
        Assert.InRange(Convert.ToInt64(account, 16), tenths, tenths + 100);
        Assert.Equal("guest" + account, Kept(account, "password"));
        Assert.Equal("試玩玩家", Kept(account, "name"));
        Assert.Equal(account, PlayerPrefs.GetString("LoginAccount"));
        Assert.Equal("LevelSelection-c#", SceneManager.GetActiveScene().name);

        Example.Begin();
        // Clearing the stored account makes the second guest run reach the same account some other
        // way; it must show the identical message and account.
        PlayerPrefs.SetString("LoginAccount", string.Empty);
        Assert.Contains(message, Act("guest"));
        Assert.Equal(account, PlayerPrefs.GetString("LoginAccount"));
        Assert.Equal("LevelSelection-c#", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FacebookSignInSavesTheNameUnderTheEmailWhileTheDialogStopsTime()
    {
        Environment.SetEnvironmentVariable("FB_PROFILE", "1001,王小明,ming@example.com");

        Example.login.LoginFunc();
        // Time stops right after the call and must be running again after one waited second.
        Assert.Equal(0, Time.timeScale);
        Act("wait 1");

        Assert.Equal(1, Time.timeScale);
        Assert.Equal("LevelSelection-c#", SceneManager.GetActiveScene().name);
        Assert.Equal("ming@example.com", PlayerPrefs.GetString("LoginAccount"));
        // Waits up to 5000 ms; if the name never arrives, SpinUntil returns false and the next
        // assertion fails on null.
        SpinWait.SpinUntil(() => Kept("ming@example.com", "name") != null, 5000); // the game doesn't wait for it
        Assert.Equal("王小明", Kept("ming@example.com", "name"));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("1002,陳小華")] // the e-mail declined
    public void CancelledFacebookSignInStaysOnLogin(string profile)
    {
        Environment.SetEnvironmentVariable("FB_PROFILE", profile);

        Act("facebook");

        Assert.Equal("Login-C#", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }
}
