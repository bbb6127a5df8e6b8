/*
 * Keeps game-wide static state for level costs, pre-game costs, queued messages, play timing and
 * money refresh requests, and applies it to the UI in this component's Update. Other code sets the
 * static fields. Each frame, Update quits on Escape or Menu, refreshes the cost label when
 * nowlevel changes, hides the checkobj entries on a clear request, shows a queued message, and
 * starts the play timer. It also reloads the money labels from PlayerPrefs when asked. Start must
 * first rebuild the levelcost table that the cost label reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodCore : MonoBehaviour {

    public Text showlevelcost;

    public GameObject messageobj;
    public Text messagetext;

    /// <summary>
    /// Index 2 is also read in Update, where a non-null entry there sets nowingame.
    /// </summary>
    public GameObject[] checkobj; // 0 = main menu / 1 = choose level


    public Text MoneyText;
    public Text DreamCoinText;

    // 升級費用
    public static int[] levelcost = new int[100];

    // static conf
    public static int nowlevel = 0;
    public static int showlevel = 0;
    public static string showmessagestr = string.Empty;

    /// <summary>
    /// The three slots are summed by getcostbeforegame and zeroed by clearcostbeforegame.
    /// </summary>
    public static int[] costbeforegame = new int[3];


    /// <summary>
    /// Set to 1 as a request, which the next Update consumes by hiding checkobj.
    /// </summary>
    public static int doclearcostbeforegame = 0;

    public static int nowingame = 0;
    public static float startgametime = 0f; // 開始遊戲時啟動計時,打完關卡才將所有計時相加算到金錢中

    public static int CostIfRefill = 100;

    // 我要重新讀取金錢數
    public static int dorenew = 0;

    // Use this for initialization
    void Start()
    {
        Debug.Log("FoodCore start");

        // 升級費用
        levelcost = new int[100];

        for (int i = 0; i < levelcost.Length; i++)
        {
            // Integer division groups levels by ten: indexes 0–9 cost 100, 10–19 cost 200, and
            // index 99 costs 1000.
            levelcost[i] = 100 + (i / 10) * 100;
        }

    }

    public void showmessage(string msgstr)
    {
        if (messageobj != null && messagetext != null)
        {
            messageobj.SetActive(true);
            messagetext.text = string.Empty + msgstr;
        }
    }

    public static int getcostbeforegame() // 開始遊戲前要花的錢
    { 
        int totalcost = 0;

        for (int i = 0; i < costbeforegame.Length; i++)
        {
            totalcost += costbeforegame[i];
        }
        return totalcost;
    }

    public static int getneedcost()
    {
        int totalcost = 0;

        // nowlevel is 1-based, and 0 means no level, giving cost 0. For example, nowlevel 12 with
        // 50 in pre-game costs gives 50 + levelcost[11] (200) = 250.
        if (nowlevel > 0)
        {
            totalcost = getcostbeforegame() + levelcost[nowlevel - 1]; // 開始遊戲前要花的錢
        }

        return totalcost;
    }

    public static void clearcostbeforegame()
    {
        if (costbeforegame != null)
        {
            for (int i = 0; i < costbeforegame.Length; i++)
            {
                costbeforegame[i] = 0;
            }
        }

        doclearcostbeforegame = 1;
    }

    public static void renewshowlevelcost()
    {
        // -1 never equals a level, so the next Update redraws the label without clearing costs,
        // because the clear applies only when showlevel is 0.
        showlevel = -1;
    }

    // Update is called once per frame
    void Update () {

        //隨時檢查ESC按鈕
        if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
        {
            Application.Quit();
        }

        int i = 0;

        if (nowlevel != showlevel)
        {
            // 顯示升級費用
            if (showlevelcost != null && levelcost != null && levelcost.Length >= nowlevel && nowlevel > 0)
            {
                if (showlevel == 0)
                {
                    clearcostbeforegame();
                }

                showlevel = nowlevel;

                Debug.Log("nowlevel:" + nowlevel + ",cost:" + levelcost[nowlevel - 1] + ",needcost:" + getneedcost());
                showlevelcost.text = "cost " + getneedcost();
            }
        }


        //　重置顯示升級價錢
        if (doclearcostbeforegame == 1)
        {
            // The flag is reset before acting, so each request is handled once.
            doclearcostbeforegame = 0;

            if (checkobj != null)
            {
                for (i = 0; i < checkobj.Length; i++)
                {
                    if (checkobj[i] != null)
                    {
                        checkobj[i].SetActive(false);
                    }
                }
            }

        }

        if (showmessagestr.Length > 0)
        {
            showmessage(showmessagestr);
            // The message is emptied after it is shown, so it appears only once.
            showmessagestr = string.Empty;
        }

        // The previous frame's value is kept so the timer restarts only when nowingame goes from 0
        // to 1.
        int oldnowingame = nowingame;
        nowingame = 0;

        if (checkobj != null && checkobj.Length >= 3)
        {
            if (checkobj[2] != null)
            {
                if (oldnowingame == 0)
                {
                    // 開始倒數計時
                    startgametime = ZButtonFunction.GetNowTotalSeconds();
                }

                nowingame = 1;
            }
        }

        if (dorenew > 0)
        {
            // dorenew is a one-shot request to reload the money and DreamCoin labels from
            // PlayerPrefs.
            dorenew = 0;

            if (MoneyText != null)
            {
                MoneyText.text = string.Empty + PlayerPrefs.GetInt(Login.PlayerMoney());
                DreamCoinText.text = string.Empty + PlayerPrefs.GetInt(Login.DreamCoins());
            }
        }

    }

}
