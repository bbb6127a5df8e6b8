/*
 * Runs a login screen offering email/password login, account creation, guest play and Facebook
 * login. Each is backed by requests to a PHP endpoint shaped
 * "verb&avg1&account&field&value&timestamp" and encoded with StringCode.encodebase64str. Replies
 * are decoded the same way and matched against fixed codes: "nodata" aborts, "沒有資料" marks a
 * missing record, and a password check answers "1", "0" or "-1". Coroutines await each request in
 * turn, and on success the account goes into the PlayerPrefs key "LoginAccount" before
 * "LevelSelection-c#" loads. The static isguest flag carries guest mode into CheckCreateAccount,
 * and PlayerMoney and DreamCoins need "LoginAccount" already set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
//Facebook-------------------------------
using Facebook.Unity; //與Facebook溝通的介面
using Facebook.MiniJSON; //用簡單的字串R/W資料
//---------------------------------------
//---時間轉日期
using System;
//---
public class Login : MonoBehaviour{
    /// <summary>
    /// LoginPage and CreatePage are toggled as a pair by ChangeToLogin and ChangeToCreate.
    /// RememberMeToggleChange reads LoginPage.activeSelf to pick which input fields to save.
    /// </summary>
    [SerializeField]
    public GameObject LoginPage;
    public GameObject CreatePage;
    
    public InputField LoginAccountInput;
    public InputField LoginPasswordInput;

    public InputField CreateAccountInput;
    public InputField CreatePasswordInput;
    public InputField CreateNameInput;
    //
    public GameObject MessageBack;
    /// <summary>
    /// ShowMessage activates MessageBack and writes into MessageText; this class never deactivates
    /// it.
    /// </summary>
    public Text MessageText;
    //
    public static int isguest = 0;

    [SerializeField]
    public Toggle RememberMeToggle;
    //
    private RaycastHit hitInfo;
    /// <summary>
    /// hitInfo and ray are reused across tapManager runs and hold the last touch or click ray and
    /// its hit.
    /// </summary>
    private Ray ray;
    //
    public string FBID = string.Empty;//FB登入後的ID

    /// <summary>
    /// Reads the PlayerPrefs string "GuestAccount", which is empty when absent, and treats anything
    /// under six characters as no guest account, so a stored "abc" comes back as an empty string.
    /// Callers use the returned value as a PlayerPrefs key in turn, not as the account itself.
    /// </summary>
    public static string GuestAccount()
    {
        string __GuestAccount = string.Empty + PlayerPrefs.GetString("GuestAccount");
        Debug.Log("GuestAccount:" + __GuestAccount);

        if (__GuestAccount.Length < 6)
        {
            __GuestAccount = string.Empty;
        }
        return __GuestAccount;
    }
    public static string PlayerMoney()
    {
        //帳號加上 PlayerMoney
        string __PlayerMoney = string.Empty + PlayerPrefs.GetString("LoginAccount") + "PlayerMoney";//取得登入的帳號
        Debug.Log("PlayerMoney:" + __PlayerMoney);
        return __PlayerMoney;
    }
    /// <summary>
    /// Uses the same scheme as PlayerMoney with the suffix "DreamCoins", so both balances are kept
    /// apart per account on one device.
    /// </summary>
    public static string DreamCoins()
    {
        //帳號加上 DreamCoins
        string __Dreamcoins = string.Empty + PlayerPrefs.GetString("LoginAccount") + "DreamCoins";//取得登入的帳號
        Debug.Log("DreamCoins:" + __Dreamcoins);
        return __Dreamcoins;
    }

    /// <summary>
    /// Starts the Facebook SDK once. The first time it calls FB.Init with InitCallback and
    /// OnHideUnity, and when the SDK is already initialized from an earlier scene load it goes
    /// straight to FB.ActivateApp.
    /// </summary>
    void Awake()//---------------------------------------------------
    {
        //FB
        //檢查初始化  
        if (!FB.IsInitialized)
        {

            FB.Init(this.InitCallback, this.OnHideUnity);
        }
        else
        {
            Debug.Log("Awake FB.IsInitialized OK ActivateApp");
            // 已經初始化就直接啟動就行了  
            FB.ActivateApp();

        }
    }

    //---時間轉日期
    void Start()//---------------------------------------------------
    {
        Debug.Log("UtcNow:" + System.DateTime.UtcNow.Ticks);

        // GuestLoginButtonFunc repeats this same id computation; this copy only logs it.
        DateTime gameDate = new DateTime(2019, 1, 1);
        // The cast applies to TotalMilliseconds, and integer division by 100 then drops to tenths
        // of a second, so 1,234,567 ms elapsed gives 12345, logged in hex as 3039.
        long millisecondsTime = (long)(System.DateTime.UtcNow - gameDate).TotalMilliseconds / 100;

        Debug.Log("dTime:" + millisecondsTime + "," + Convert.ToString(millisecondsTime, 16));//hex

        //---------------------

        isguest = 0;
        // Remembered credentials are restored only when RememberMeToggleChange last stored flag 1.
        // Clearing the toggle resets the flag but leaves the saved strings in PlayerPrefs.
        if (PlayerPrefs.GetInt("RememberMeFlag") == 1)
        {
            Debug.Log("設定記住我的資料 LoginAccountInput:" + LoginAccountInput + ",LoginPasswordInput:" + LoginPasswordInput + ",RememberMeToggle:" + RememberMeToggle);
            Debug.Log("RememberEmail = " + PlayerPrefs.GetString("RememberEmail"));
            Debug.Log("RememberPassword = (hidden)");
            //
            LoginAccountInput.text = PlayerPrefs.GetString("RememberEmail");
            Debug.Log("設定記住我的資料1");
            LoginPasswordInput.text = PlayerPrefs.GetString("RememberPassword");
            RememberMeToggle.isOn = true;
            Debug.Log("設定記住我的資料2");
            Debug.Log("LoginAccountInput.text = " + LoginAccountInput.text);
            Debug.Log("設定記住我的資料3");
            Debug.Log("LoginPasswordInput.text = (hidden)");
            Debug.Log("設定記住我的資料4");
        }
        //---
        StringCode.initcharrndtable();//返序加密用

        // StringCode.initcharrndtable has already run above, before any button handler encodes a
        // request. These encode/decode calls only write their results to the log and feed nothing
        // into the login flow.
        string encodestr_a = "-1";
        string encodestr = StringCode.encodebase64str(encodestr_a);
        Debug.Log("encodestr = " + encodestr);

        String testdecodestr = StringCode.decodebase64str(encodestr);
        Debug.Log("decodestr = " + testdecodestr);
        String testdecodestr2 = StringCode.decodebase64str("NZDPKZOHQM=="); 
        Debug.Log("decodestr2 = " + testdecodestr2);
        
    }

    /// <summary>
    /// Each frame starts a new tapManager coroutine, which finishes within that same frame because
    /// its only yields are yield break. It is skipped while StartChoose.dofbloginfinish is above
    /// zero, since a scene switch is under way.
    /// </summary>
    void Update(){//--------------

        if (StartChoose.dofbloginfinish > 0)
        {//切換場景中
            return;
        }
        StartCoroutine(tapManager());
    }

    //---FB
    private void InitCallback(){      

        //再次檢查初始化  
        if (FB.IsInitialized){ 

            // 已經初始化，啟動App
            Debug.Log("FB.IsInitialized OK ActivateApp");
            // The SDK calls this after FB.Init, and the app is activated only if initialization
            // succeeded; otherwise the failure is just logged.
            FB.ActivateApp();

        }
        else{
            Debug.Log("Failed to Initialize the Facebook SDK");
        }

    }

    /// <summary>
    /// The SDK calls this when its overlay hides or shows the game. Time.timeScale 0 freezes
    /// time-scaled updates until the game is shown again and the scale returns to 1.
    /// </summary>
    private void OnHideUnity(bool isGameShown){
        
        if (!isGameShown){
            // 隱藏時暫停遊戲  
            Time.timeScale = 0;
        }
        else{
            // 恢復正常流程  
            Time.timeScale = 1;
        }
    }

    //---FB登入
    //FB登入  
    public void LoginFunc(){
        // Only public_profile and email read permissions are requested. AuthCallback runs when the
        // dialog closes, whether the user accepted or cancelled.
        List<string> perms = new List<string>(){"public_profile","email"};
        //----
        FB.LogInWithReadPermissions(perms, AuthCallback);

    }

    //FB登入回復  
    void AuthCallback(ILoginResult result){

        // Success is judged by FB.IsLoggedIn, not by the result object. The user id is kept in
        // FBID, and the profile request hands its reply to GetFBName.
        if (FB.IsLoggedIn){

            AccessToken token = AccessToken.CurrentAccessToken;
            Debug.Log( token.UserId);
            FBID = token.UserId;
            //輸出權限清單  
            foreach (string perm in token.Permissions){
                Debug.Log(perm);

            }
            //新增讀取資料
            FB.API("me?locale=zh_TW&fields=name,id,email", HttpMethod.GET, GetFBName);

        }

        else{
            Debug.Log("User cancelled login");

        }

    }

    /// <summary>
    /// Issues the same profile request as AuthCallback, for use when the user is already logged in.
    /// </summary>
    public void GetData(){
        FB.API("me?locale=zh_TW&fields=name,id,email", HttpMethod.GET, GetFBName);
    }

    //
    void GetFBName ( IResult getdata)
    {
        Debug.Log("getdata = " + getdata);
        Debug.Log("rawresult = " + getdata.RawResult);
        Debug.Log("ResultDictionary = " + getdata.ResultDictionary);
        //---
        var dict = Json.Deserialize(getdata.RawResult) as IDictionary;
        // dict is null when the reply does not deserialize into a dictionary, and the non-generic
        // indexer yields null for a missing key. Either way, a reply without an email stops here
        // before any account is touched.
        if (dict == null || dict["email"] == null)
        {
            Debug.Log("Failed to get the Facebook email");
            return;
        }

        // The email becomes the account name both on the server and locally.
        string email = dict["email"].ToString();
        Debug.Log("email = " + email);
        //
        string Fbname = dict["name"].ToString();
        Debug.Log("fbname = " + Fbname);

        string fbid = dict["id"].ToString();
        Debug.Log("fbid = " + fbid);

        //---login text
        string sendstr = "savevar&avg1&"+email+"&name&"+Fbname+"&"+ ZButtonFunction.GetNowTotalSeconds();
        // Saves the Facebook display name under the email account's "name" field, using the same
        // request format as the password flows.
        string encodestr = StringCode.encodebase64str(sendstr);
        string testdecodestr = StringCode.decodebase64str(encodestr);
        Debug.Log("decodestr: " + testdecodestr);

        // This request is started but not awaited, so the scene load below goes ahead regardless
        // of its reply.
        WWW www = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
        // LoginAccount is written directly, so the PlayerMoney and DreamCoins keys for a Facebook
        // player are built from the email; no balance is fetched on this path.
        PlayerPrefs.SetString("LoginAccount", email);
        Debug.Log("換到 LevelSelection-c#");
        SceneManager.LoadScene("LevelSelection-c#");
    }

    /// <summary>
    /// Activates the message panel and sets its text; repeated calls just overwrite the text.
    /// </summary>
    private void ShowMessage(string content){
        MessageBack.SetActive(true);

        MessageText.text = content;
    }
    
    /// <summary>
    /// For guest play, an id is stored on the device and the password is always "guest" followed by
    /// that id, so the same device can log back in without typing.
    /// </summary>
    public void GuestLoginButtonFunc()
    {
        //--------------------------------------
        //取得 登入資料
        string ac = "guest@gmail.com";
        string pw = "guest";


        // Looks up the guest id under the key returned by GuestAccount(). An empty result means no
        // guest account exists yet, and one is created below.
        ac = PlayerPrefs.GetString(GuestAccount());

        if (ac.Length == 0)
        {//------
            //建立guest帳號

            DateTime gameDate = new DateTime(2019, 1, 1);
            long millisecondsTime = (long)(System.DateTime.UtcNow - gameDate).TotalMilliseconds / 100;
            // The id is the tenths of a second since the fixed epoch, in hex, so 12345 gives
            // "3039" and a password of "guest3039".
            ac = Convert.ToString(millisecondsTime, 16);//hex

            pw = pw + ac;

            Debug.Log("create getac:" + ac);

            // isguest 1 tells CheckCreateAccount to log in right after creating instead of
            // returning to the login page. Each exit path of CheckCreateAccount puts it back to 0.
            isguest = 1;
            // The message shows the new id so the player can note it down.
            ShowMessage("快速試玩處理中(" + ac + "),請記錄上方文字保存試玩帳號");

            string ac_name = "試玩玩家";
            StartCoroutine(CheckCreateAccount(ac, pw, ac_name));
        }
        else
        {
            //使用已有guest帳號
            pw = pw + ac;
            //--------
            ShowMessage("快速試玩處理中(" + ac + "),請記錄上方文字保存試玩帳號");

            Debug.Log("login account = " + ac);
            Debug.Log("login password = (hidden)");

            // For an existing guest, the password is rebuilt from the stored id and checked like a
            // normal login.
            StartCoroutine(LoginCheckAccount(ac, pw));
            
        }
    }

    //登入
    public void LoginButtonFunc()
    {
        // Both fields must be non-empty before a request is sent; each empty field shows its own
        // prompt and stops.
        if(LoginAccountInput.text.Length == 0)
        {
            ShowMessage("請輸入帳號");
            return;
        }
        if (LoginPasswordInput.text.Length == 0)
        {
            ShowMessage("請輸入密碼");
            return;
        }

        //--------------------------------------
        //取得 登入資料
        string ac = LoginAccountInput.text;
        Debug.Log("login account = " + ac);
        string pw = LoginPasswordInput.text ;
        Debug.Log("login password = (hidden)");

        StartCoroutine(LoginCheckAccount (ac, pw));
        
    }

    //檢查登入
    IEnumerator LoginCheckAccount(string ac, string pw)
    {

            // Asks the server to compare pw with the stored password of ac. Decoding the freshly
            // encoded string only feeds the equality check in the log.
            string sendstr = "checkvar&avg1&"+ ac + "&password&" + pw + "&" + ZButtonFunction.GetNowTotalSeconds();
            string encodestr = StringCode.encodebase64str(sendstr);
            string testdecodestr = StringCode.decodebase64str(encodestr);
            Debug.Log("testdecodestr ok: " + (testdecodestr == sendstr));
            //
            WWW LoginCheck = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
            //-----
            yield return LoginCheck;
            string getwwwtext = LoginCheck.text;
            Debug.Log("getwwwtext = " + getwwwtext);
            // Removes a leading byte-order mark before decoding, so the decoded text can equal the
            // fixed codes compared below.
            getwwwtext = RemoveBOM(getwwwtext);
            //-----
            string decodestr = StringCode.decodebase64str(getwwwtext);
            Debug.Log("decodestr: " + decodestr);
            
            Debug.Log("getpassword = " + LoginCheck.text);
            //
            if (decodestr == "nodata")
            {
                Debug.Log("回傳資料有問題");
                yield break;
            }

            // "0" is a wrong password, "1" a match, "-1" an unknown account, and any other text a
            // server error. "nodata" has already returned without showing a message.
            if (decodestr ==  "0")
            {
                ShowMessage("帳號密碼不正確");
            }
            else if (decodestr == "1")
            {
                // With the toggle on, the current field contents are saved for the next launch
                // through RememberMeToggleChange.
                if (RememberMeToggle.isOn)
                {
                Debug.Log("要記住我");
                    RememberMeToggleChange();
                }
                //-----
                string AccountMoney = string.Empty;
                // Only a non-guest login saves LoginAccount and fetches the balance. In the flows
                // of this class isguest is already 0 here, guests included. If it were set,
                // AccountMoney would stay empty and neither money branch below would change
                // anything.
                if (isguest == 0)
                {

                    PlayerPrefs.SetString("LoginAccount", ac);
                //
                //帳號返世界登入統計-----
                sendstr = "savevar&avg1&" + ac + "&loginfrom&APP_EMAIL_JOJOMEI&" + ZButtonFunction.GetNowTotalSeconds();
                // Records the login source on the server; the reply is awaited but not read.
                encodestr = StringCode.encodebase64str(sendstr);
                WWW www = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
                //---
                yield return www;
                //登入後查詢帳號餘額-----
                sendstr = "loadvar&avg1&" + PlayerPrefs.GetString("LoginAccount") + "&jomoney&" + ZButtonFunction.GetNowTotalSeconds();
                // Asks for the account's "jomoney" field, whose reply decides the local
                // PlayerMoney value below.
                encodestr = StringCode.encodebase64str(sendstr);
                //
                WWW GetAccountMoney = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
                yield return GetAccountMoney;
                getwwwtext = GetAccountMoney.text;
                Debug.Log("getwwwtext = " + getwwwtext);
                Debug.Log("GetAccountMoney.text去BOM");
                // BOM stripping here goes through DailyBonus.RemoveBOM rather than the local
                // method.
                getwwwtext = DailyBonus.RemoveBOM(getwwwtext);
                //-----
                AccountMoney = StringCode.decodebase64str(getwwwtext);
                    //----
                    Debug.Log("建立帳號登入 decodestr5 = " + AccountMoney);

                // "nodata" ends the coroutine with no message and no scene change.
                if (AccountMoney == "nodata")
                {
                    Debug.Log("回傳資料有問題");
                    yield break;
                }
            }
            //---
            if ( AccountMoney == "沒有資料")
                {
                    // "沒有資料" means the account has no balance yet, so 1000 is saved on the server
                    // for non-guests and locally in every case. A numeric reply such as "250" is
                    // parsed and stored as 250, and Int32.Parse throws on non-numeric text, which
                    // ends the coroutine.
                    if (isguest == 0)
                    {
                    //新增帳號初始金額----
                    sendstr = "savevar&avg1&" + PlayerPrefs.GetString("LoginAccount") + "&jomoney&1000&" + ZButtonFunction.GetNowTotalSeconds();
                        encodestr = StringCode.encodebase64str(sendstr);
                        //
                        WWW NewAccountMoney = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
                        yield return NewAccountMoney;
                    }
                    PlayerPrefs.SetInt(PlayerMoney(), 1000);

            }
                else if (AccountMoney.Length > 0)
                {
                    //-----
                    PlayerPrefs.SetInt(PlayerMoney(), System.Int32.Parse(AccountMoney));
                }
                // A fixed one-second pause comes before the next query.
                Debug.Log("等待一秒");
                yield return new WaitForSeconds(1);
                //查詢夢想幣-----
                sendstr = "loadvar&avg1&" + PlayerPrefs.GetString("LoginAccount") + "&dreamcoin&" + ZButtonFunction.GetNowTotalSeconds();
                // The dreamcoin balance comes from a second script path. "沒有資料" stores 0, and a
                // numeric reply is parsed into the DreamCoins key.
                encodestr = StringCode.encodebase64str(sendstr);
                //
                WWW GetAccountDreamCoin = new WWW("https://www.gameserver.example/jojomei/bin/avgtool.php?" + encodestr);
                yield return GetAccountDreamCoin;
                getwwwtext = GetAccountDreamCoin.text;
                Debug.Log("取得夢想幣設定 getwwwtext = " + getwwwtext);                
                getwwwtext = DailyBonus.RemoveBOM(getwwwtext);
                string dreamcoinstr = StringCode.decodebase64str(getwwwtext);
                //
                Debug.Log("建立帳號登入 decodestr6 = " + dreamcoinstr);

                if (dreamcoinstr == "nodata")
                {
                    Debug.Log("回傳資料有問題");
                    yield break;
                }
                else if (dreamcoinstr == "沒有資料")
                {
                    //-----
                    PlayerPrefs.SetInt(DreamCoins(), 0);
                }
                else
                {
                    //-----
                    PlayerPrefs.SetInt(DreamCoins(), System.Int32.Parse(dreamcoinstr));
                }
                //------
                Debug.Log("帳號密碼正確，可以登入");
                
                // Reached only after a "1" reply and both balance queries; the scene switch ends
                // this screen.
                SceneManager.LoadScene("LevelSelection-c#");
            }
            else if (decodestr ==  "-1")
            {//--noaccount
                ShowMessage("請建立帳號");
            }
            else
            {//--dberror error
                ShowMessage("帳密錯誤");
            }
        
    }

    /// <summary>
    /// Runs the same empty-field checks as login, one prompt per missing field in account,
    /// password, name order, and leaves the server work to CheckCreateAccount.
    /// </summary>
    public void CreateAccountButtonFunc()
    {
        if (CreateAccountInput.text.Length == 0)
        {
            ShowMessage("請輸入帳號");
            return;
        }
        if (CreatePasswordInput.text.Length == 0)
        {
            ShowMessage("請輸入密碼");
            return;
        }
        if (CreateNameInput.text.Length == 0)
        {
            ShowMessage("請輸入名稱");
            return;
        }

        //取得 登入資料
        string ac = CreateAccountInput.text;
        Debug.Log("login account = " + ac);
        string pw = CreatePasswordInput.text;
        Debug.Log("login password = (hidden)");
        string name = CreateNameInput.text;
        Debug.Log("login name = " + name);

        StartCoroutine(CheckCreateAccount(ac, pw, name));
    }

    /// <summary>
    /// Creates an account only if the server has no password stored for ac. "nodata" aborts, "沒有資料"
    /// lets four awaited writes run in order (password, name, a starting "jomoney" of 1000, login
    /// source), and any other reply means the account exists. Afterwards a normal sign-up returns
    /// to the login page. A guest sign-up instead stores ac under the GuestAccount() key and chains
    /// straight into LoginCheckAccount with the same password.
    /// </summary>
    IEnumerator CheckCreateAccount(string ac, string pw, string name)
    {
        //--------------------------------------
        //--------------------------------------
        Debug.Log("建立帳號 ac = " + ac);
        Debug.Log("建立帳號 pw = (hidden)");
        Debug.Log("建立帳號 name = " + name);
        //--------------------------------------
        //首先檢查是否已有帳號存在
        string sendstr = "loadvar&avg1&" + ac + "&password&" + ZButtonFunction.GetNowTotalSeconds();
        string encodestr = StringCode.encodebase64str(sendstr);
        //
        WWW checkaccount = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
        //-----
        yield return checkaccount;
        string getwwwtext = checkaccount.text;
        Debug.Log("getwwwtext = " + getwwwtext);
        getwwwtext = RemoveBOM(getwwwtext);
        //-----
        string decodestr = StringCode.decodebase64str(getwwwtext);
        Debug.Log("decodestr: " + decodestr);

        Debug.Log("getpassword = " + checkaccount.text);
        if (decodestr == "nodata")
        {
            Debug.Log("回傳資料有問題");
            isguest = 0;
            yield break;
        }
        if (decodestr == "沒有資料")
        {//------
            //可以建立帳號
            //--帳號-----
            sendstr = "savevar&avg1&" + ac + "&password&" + pw + "&" + ZButtonFunction.GetNowTotalSeconds();
            encodestr = StringCode.encodebase64str(sendstr);
            WWW CreateAccountPassword = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
            yield return CreateAccountPassword;
            Debug.Log("CreateAccountPassword.text = " + CreateAccountPassword.text);
            //-----
            sendstr = "savevar&avg1&" + ac + "&name&" + name + "&" + ZButtonFunction.GetNowTotalSeconds();
            encodestr = StringCode.encodebase64str(sendstr);
            //
            WWW CreateAccountName = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
            yield return CreateAccountName;

            //新增帳號初始金額----
            sendstr = "savevar&avg1&" + ac + "&jomoney&1000&" + ZButtonFunction.GetNowTotalSeconds();

            encodestr = StringCode.encodebase64str(sendstr);
            //
            WWW NewAccountMoney = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
            yield return NewAccountMoney;

            sendstr = "savevar&avg1&" + ac + "&loginfrom&APP_EMAIL_JOJOMEI&" + ZButtonFunction.GetNowTotalSeconds();
            encodestr = StringCode.encodebase64str(sendstr);
            //
            WWW www = new WWW("https://www.gameserver.example/avgphp/avgtool2.php?" + encodestr);
            yield return www;


            Debug.Log("CreateAccountName.text = " + CreateAccountName.text);
        }
        else
        {//------
            Debug.Log("顯示帳號已存在");
            //網頁有資料
            ShowMessage("帳號已存在");
            isguest = 0;
            yield break;

        }
        //--------------------------------------
        Debug.Log("帳號密碼名字都好了");
        
        Debug.Log("可以登入了");
        Debug.Log("帳號建立好了，返回登入:" + ac +",isguest:"+ isguest );
        if (isguest == 0)
        {
            ChangeToLogin();
        }
        else
        {
            // isguest is cleared before LoginCheckAccount so that call takes the non-guest branch
            // and saves LoginAccount and both balances.
            isguest = 0;
            //----------
            PlayerPrefs.SetString(GuestAccount(), ac);
            StartCoroutine(LoginCheckAccount(ac, pw));
        }
        Debug.Log("CheckCreateAccount end");
    }

    /// <summary>
    /// Shows the sign-up page in place of the login page.
    /// </summary>
    public void ChangeToCreate(){

        LoginPage.SetActive(false);
        CreatePage.SetActive(true);
        
    }

    public void ChangeToLogin()
    {
        LoginPage.SetActive(true);
        CreatePage.SetActive(false);
    }

    //--
    IEnumerator tapManager(){
        
        // Only the release of the first touch, or of the left mouse button, produces a ray; any
        // other frame ends here.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)//手指離開螢幕
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);


        }
        else if (Input.GetMouseButtonUp(0))//滑鼠左鍵被按了
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else {

            yield break;//停止-不增加frame
        }

        //
        if (Physics.Raycast(ray, out hitInfo))
        {
            // Each named case and the default alike end the coroutine without further action, so a
            // hit changes nothing beyond hitInfo.
            GameObject getObj = hitInfo.transform.gameObject;
            //---
            switch (getObj.name)
            {
                case "Button-01":
                    {
                        yield break;
                    }
                case "Button-02":
                    {
                        yield break;
                    }
                case "Button-03":
                    {
                        yield break;
                    }
                case "Button-04":
                    {
                        yield break;
                    }
                default:
                    break;
            }
        }

    }//end of tappable
    //-----
    public void LoginMenuButtonManager(GameObject getobj){

        // UI buttons pass themselves in and are dispatched by GameObject name; a null object or an
        // unknown name does nothing.
        if(getobj != null)
        {
            Debug.Log("getobj.name = " + getobj.name);
           switch (getobj.name)
            {
                case "Button-login":
                {
                    LoginButtonFunc();
                    break;
                }
                case "Button-gosignup":
                {
                    ChangeToCreate();
                    break;
                }
                case "Button-signup":
                    {
                        CreateAccountButtonFunc();
                        break;
                    }
                case "Button-gologin":
                {
                    ChangeToLogin();
                    break;
                }
                default:
                    {
                        break;
                    }
            }   
        }
        
    }

    //記住我

    public void RememberMeToggleChange()
    {
        // Saves credentials from whichever page is showing: the login fields if LoginPage is
        // active, otherwise the sign-up fields when the active scene name contains "Login-C#".
        // Turning the toggle off only sets the flag to 0.
        Debug.Log("RememberMeToggle.isOn = " + RememberMeToggle.isOn);
        if (RememberMeToggle.isOn)
        {
            //讓toggle記住帳號密碼
            if (LoginPage.activeSelf == true)
            {
                Debug.Log("toggle on LoginAccountInput.text = " + LoginAccountInput.text);
                Debug.Log("toggle on LoginPasswordInput.text = (hidden)");
                PlayerPrefs.SetString("RememberEmail", LoginAccountInput.text);
                PlayerPrefs.SetString("RememberPassword", LoginPasswordInput.text);
                // Start checks this flag at the next launch to refill the login fields.
                PlayerPrefs.SetInt("RememberMeFlag",1);
            }
            else if (SceneManager.GetActiveScene().name.IndexOf("Login-C#") >= 0)
            {//create account page
                //讓toggle記住帳號密碼
                Debug.Log("toggle on CreateAccountInput.text = " + CreateAccountInput.text);
                Debug.Log("toggle on CreatePasswordInput.text = (hidden)");
                PlayerPrefs.SetString("RememberEmail", CreateAccountInput.text);
                PlayerPrefs.SetString("RememberPassword", CreatePasswordInput.text);
                PlayerPrefs.SetInt("RememberMeFlag", 1);
            }
        }
        else
        {
            PlayerPrefs.SetInt("RememberMeFlag", 0);
        }
    }

    public string RemoveBOM(string getstring)
    {
        string bom = "\uFEFF";
        if (getstring.StartsWith(bom))
        {
            Debug.Log("有BOMMMMMMMMMMMMMMMMMMMMMMM");
            getstring = getstring.Replace(bom, string.Empty);
        }
        return getstring ;
    }

    //------

}
