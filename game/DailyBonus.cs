/*
 * Runs a daily login bonus flow against a remote endpoint when the object starts. One coroutine
 * runs three kinds of request in a fixed order. It first asks whether today's bonus was already
 * claimed, and if not, claims it and shows the amount. It then loads the account's balance,
 * seeding 1000 for a new non-guest account, adds the bonus, and uploads the new total. Each
 * request is an "&"-joined command string encoded with StringCode and appended to the same URL.
 * Each reply is yielded on, stripped of a leading BOM and decoded before it is compared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonus : MonoBehaviour {

    public GameObject BonusUI;

    public UnityEngine.UI.Text MoneyText;
    public UnityEngine.UI.Text DreamCoinText;

    /// <summary>
    /// Filled from PlayerPrefs "LoginAccount" in Start and used by the first two requests; the
    /// later requests read PlayerPrefs again instead.
    /// </summary>
    public string EmailAccount = string.Empty;

    // Use this for initialization
    void Start () {

        EmailAccount = PlayerPrefs.GetString("LoginAccount");
        Debug.Log("EmailAccount = " + EmailAccount);
        // A coroutine is used so each network wait suspends only this flow, not the frame loop.
        StartCoroutine(CheckLoginBonus());

	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator CheckLoginBonus()
    {
        // The command string holds the command, "avg1", the account, the "loginbonus" key and the
        // current seconds from ZButtonFunction.
        string sendstr = "checkloginbonus" + "&avg1&" + EmailAccount + "&loginbonus&" + ZButtonFunction.GetNowTotalSeconds();
        Debug.Log("sendstr = " + sendstr);

        string encodestr = StringCode.encodebase64str(sendstr);
        Debug.Log("encodestr = " + encodestr);

        string checkstr = "https://www.game-server.example/avgphp/avgtool2.php?" + encodestr;
        WWW check = new WWW(checkstr);
        Debug.Log("checkstr = " + checkstr);

        // The request's own string is decoded again only so it can be logged.
        string testdecodestr = StringCode.decodebase64str(encodestr);
        Debug.Log("CheckLoginBonus testdecodestr = " + testdecodestr);

        // Yielding the WWW suspends until the download finishes, so check.text is read only once
        // the reply is complete.
        yield return check;
        Debug.Log("check.text = " + check.text);

        string getwwwtext = check.text;
        Debug.Log("getwwwtext = " + getwwwtext);
        getwwwtext = RemoveBOM(getwwwtext);

        string decodestr = StringCode.decodebase64str(getwwwtext);
        Debug.Log("CheckLoginBonus decodestr = " + decodestr);

        if (decodestr == "nodata")
        {
            Debug.Log("回傳資料有問題");
        }

        int BonusValue = 0;

        // "1" means today's bonus was already taken, so the labels are just refreshed from
        // PlayerPrefs and BonusValue stays 0. Any other reply, "nodata" included, goes on to claim
        // the bonus.
        if (decodestr == "1")
        {
            Debug.Log("今日領過了");

            MoneyText.text = string.Empty + PlayerPrefs.GetInt( Login.PlayerMoney() );
            DreamCoinText.text = string.Empty + PlayerPrefs.GetInt(Login.DreamCoins());

        }
        else
        {
            string sendstr2 = "dologinbonus" + "&avg1&" + EmailAccount + "&loginbonus&" + ZButtonFunction.GetNowTotalSeconds();

            string encodestr2 = StringCode.encodebase64str(sendstr2);

            string checkhowmanystr = "https://www.game-server.example/avgphp/avgtool2.php?" + encodestr2;
            Debug.Log("checkhowmanystr = " + checkhowmanystr);

            WWW checkhowmany = new WWW(checkhowmanystr);

            yield return checkhowmany;
            Debug.Log("checkhowmany.text = " + checkhowmany.text);

            string getwwwtext2 = checkhowmany.text;
            Debug.Log("getwwwtext2 = " + getwwwtext2);
            getwwwtext2 = RemoveBOM(getwwwtext2);

            string decodestr2 = StringCode.decodebase64str(getwwwtext2);
            Debug.Log("CheckLoginBonus decodestr2 = " + decodestr2);

            if (decodestr2 == "nodata")
            {
                Debug.Log("回傳資料有問題");
            }
            else
            {
                // The claim reply is the bonus amount, e.g. "50" gives BonusValue 50.
                BonusValue = int.Parse(decodestr2);
            }

            Debug.Log("BonusValue = " + BonusValue);

            // The popup opens only when an amount came back, and the amount is written into the
            // first Text found under BonusUI.
            if (decodestr2 != "nodata" && BonusUI != null)
            {
                BonusUI.SetActive(true);

                // 物品價錢
                BonusUI.GetComponentInChildren<Text>().text = string.Empty + BonusValue + string.Empty;
            }
        }

        // 把餘額跳出來!

        string sendstr5 = "loadvar" + "&avg1&" + PlayerPrefs.GetString("LoginAccount") + "&jomoney&" + ZButtonFunction.GetNowTotalSeconds();

        // The balance load under the "jomoney" key runs after either branch.
        string encodestr5 = StringCode.encodebase64str(sendstr5);

        WWW GetAccountMoney = new WWW("https://www.game-server.example/avgphp/avgtool2.php?" + encodestr5);

        yield return GetAccountMoney;

        getwwwtext = GetAccountMoney.text;

        getwwwtext = RemoveBOM(getwwwtext);

        string decodestr5 = StringCode.decodebase64str(getwwwtext);
        Debug.Log("建立帳號登入 decodestr5 = " + decodestr5);

        // A failed balance reply ends the coroutine here, so the bonus is neither added nor
        // uploaded.
        if (decodestr5 == "nodata")
        {
            Debug.Log("回傳資料有問題");
            yield break;
        }

        // This second no-record reply means the account has no balance yet. Only a non-guest
        // (isguest == 0) then gets 1000 stored on the server and locally.
        if (decodestr5 == "沒有資料")
        {
            if( Login.isguest == 0)
            {
                // 新帳號!
                string sendstr4 = "savevar" + "&avg1&" + PlayerPrefs.GetString("LoginAccount") + "&jomoney&" + "1000" + "&" + ZButtonFunction.GetNowTotalSeconds();

                string encodestr4 = StringCode.encodebase64str(sendstr4);

                WWW NewAccountMoney = new WWW("https://www.game-server.example/avgphp/avgtool2.php?" + encodestr4);

                yield return NewAccountMoney;

                // The local value is set after the upload completes, whatever its reply was.
                PlayerPrefs.SetInt(Login.PlayerMoney(), 1000);
            }
        }
        else
        {
            // 把餘額寫回去!
            PlayerPrefs.SetInt(Login.PlayerMoney(), int.Parse(decodestr5));

        }

        if( Login.isguest == 0)
        {
            // 任何情況下我都想要點獎賞給他

            int getmoney = PlayerPrefs.GetInt(Login.PlayerMoney());
            // For example, a balance of 1000 plus a bonus of 50 gives 1050, stored locally and
            // uploaded. When the bonus was already claimed, BonusValue is 0 and the same balance
            // is re-uploaded.
            getmoney += BonusValue;
            PlayerPrefs.SetInt(Login.PlayerMoney(), getmoney);

            string sendstr3 = "savevar" + "&avg1&" + PlayerPrefs.GetString("LoginAccount") + "&jomoney&" + getmoney + "&" + ZButtonFunction.GetNowTotalSeconds();

            string encodestr3 = StringCode.encodebase64str(sendstr3);

            WWW UploadMoney = new WWW("https://www.game-server.example/avgphp/avgtool2.php?" + encodestr3);

            yield return UploadMoney;

            // The labels change only after the upload has finished.
            MoneyText.text = string.Empty + getmoney;
            Debug.Log("MoneyText.text = " + MoneyText.text);
            DreamCoinText.text = string.Empty + PlayerPrefs.GetInt(Login.DreamCoins());

        }

    }

    /// <summary>
    /// Adds the seconds to 1970-01-01 UTC and converts the result to local time, e.g. 86400 gives
    /// 1970-01-02 00:00 UTC shown in the local zone.
    /// </summary>
    public static System.DateTime UnixTimeStampToDateTime(int unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dateTime = dateTime.AddSeconds(unixTimeStamp).ToLocalTime();
        return dateTime;
    }

    public void CloseObject(GameObject getobj)
    {

        // Deactivates whatever object is passed in.
        getobj.SetActive(false);
    }

    public static string RemoveBOM(string getstring)
    {
        // U+FEFF is the byte order mark that can precede the reply text.
        string tempBOMstr = "\uFEFF";

        if (getstring.StartsWith(tempBOMstr))
        {
            Debug.Log("有BOMMMMMMMMMMMMMMMMMMMMMMM");
            // Replace removes every U+FEFF in the string, but it runs only when the string starts
            // with one.
            getstring = getstring.Replace(tempBOMstr, string.Empty);
        }

        return getstring;
    }

}
