/*
 * Drives the login scene: it resolves the server host, reads the socket host and port over HTTP,
 * connects, and then logs the player in as guest, with an account or through Facebook, or
 * registers or resets a password. Button handlers validate input and send at once when
 * session.ireceiveudp is 3; otherwise they store a request code in iwaitconnectlogin, start a
 * reconnect, and Update replays the code once the session reaches 3. Network callbacks only set
 * flags, and Update turns them into notices, dialogs and scene changes. NavgatorScreen and
 * currScreen decide where Back goes, and PlayerPrefs keep the saved credentials and the last login
 * type.
 */
using UnityEngine;
using System.Collections;
using socketplugin;

using System;
using System.Collections.Generic;

using Facebook.Unity;


using UnityEngine.SceneManagement;

/// <summary>
/// Implements the three socketplugin listener interfaces, so the network layer reports login
/// results, errors and a required version update by calling the listener methods near the end of
/// this class.
/// </summary>
public class UserAuth : MonoBehaviour, centersendmessageListener, loginListener, updateversionListener
{

    /// <summary>
    /// ZalraVan is given GStudio's value, so the two names are the same enum value and compare
    /// equal.
    /// </summary>
    public enum LoginType {Guest,GStudio,Facebook,ZalraVan = GStudio};

    /// <summary>
    /// Which panel set ChangePanelByState shows; Help and Intro only hide the connecting and start
    /// panels.
    /// </summary>
    private enum UserAuthState { Connecting, StartLogin, Login, ResetPassword, Register, Help, Intro };

    public GameObject panelConnecting;
	public GameObject panelStartLogin;
	public GameObject dialogQuitGame;
	public GameObject panelLogin;
	public GameObject panelResetPassword;
	public GameObject panelRegister;
    public NotiMessage notiMessage;
    public PanelLoading panelLoading;
    public ConnectLoading connectingLoading;
    public GameObject dialogupdateversion;

    public GameObject notificationSV;
    private float posStart;
    private float posEnd;
    public GameObject[] itemConnect;
    private int currItemConnecting;

    public UIInput inputRegUserName;
    public UIInput inputRegPassword;
    public UIInput inputRegRePassword;
    public UIInput inputRegEmail;

    public UIInput inputLoginUserName;
    public UIInput inputLoginPassword;
    public UIToggle checkboxLoginRememberPw;

    public UIInput inputResetPwUserName;
    public UIInput inputResetPwEmail;

    /// <summary>
    /// Pending auto-login mode, consumed in Update once the session is ready: 1 is a return visit
    /// that restores the screen and may re-login, 2 is a first visit that tries the saved login
    /// type, 0 is nothing pending.
    /// </summary>
    private int icalllogin;
    
    private UserAuthState currState;

    /// <summary>
    /// Screen id this scene is on, pushed onto NavgatorScreen before leaving for another scene;
    /// SwitchScreenById maps 19 to the start panel and 22 to the login panel.
    /// </summary>
    private int currScreen = 19;

    private bool isActiveNoti = false;

    private bool isOneTurn = false;

    public static bool isRelogin = false;

    private bool isLogin = false;
    private bool isRegister = false;

    private string messageError = "";
    private bool isError = false;

    /// <summary>
    /// Request to replay once session.ireceiveudp reaches 3: 1 guest, 2 account login, 3 Facebook
    /// login, 4 register, 5 reset password, 0 none. Update clears it after the replay.
    /// </summary>
    private int iwaitconnectlogin = 0;

    private string nickloginfacebook;
    private string nameloginfacebook;

    /// <summary>
    /// Static, so it survives reloads of this scene: only the first Start shows the connecting
    /// panel, and later ones set icalllogin to 1 directly.
    /// </summary>
    private static bool isConnected = false;

    /// <summary>
    /// Set by donelogindoivaoban; Update then waits for the player's table to finish reconnecting
    /// before loading Gameplay.
    /// </summary>
    private bool isdonelogimvaoban = false;

    private string linkupdate = "";
    private bool iscallupdateversion = false;

    /// <summary>
    /// True once readportipv4 or readportipv6 returned a non-empty answer and ConnectServer was
    /// called.
    /// </summary>
    private bool iscallreadportsucess = false;

    /// <summary>
    /// 0 idle, 1 waiting for a port read that started at timeoutwaitreadportconnect, 2 after the
    /// single retry Update makes when 8 seconds pass.
    /// </summary>
    private int iwaitreadportconnect = 0;
    private float timeoutwaitreadportconnect = 0;

    /// <summary>
    /// Set by the login and register buttons so the saved-type auto-login in Update does not
    /// override a choice the player already made.
    /// </summary>
    private bool isclicklogin = false;



    // Use this for initialization
    void Start()
    {
        iwaitreadportconnect = 0;
        iscallreadportsucess = false;

        isclicklogin = false;
		TalkingDataGA.OnStart ("YOUR_TALKINGDATA_APP_ID", ShareNetWork.channel);


        // The host is resolved and the port read only when iconnectudp is 0 or 4; other values
        // skip the lookup here.
        if (ShareNetWork.session.iconnectudp == 0 || ShareNetWork.session.iconnectudp == 4)
        {
            bool check = checkconnectInternet();
            if (check)
            {
                Debug.Log("checkconnectInternet");
                callreadport();
            }
        }

        // On the first load CheckConnecting shows the connecting panel and later sets icalllogin
        // to 2.
        if (!isConnected)
        {
            CheckConnecting();
        }
        else
        {
            icalllogin = 1;
        }


        // Both prefs default to 1, so the gameplay guide and sound are on until a 0 is stored.
        if(PlayerPrefs.GetInt("huongdangameplay", 1) == 1)
        {
            ShareNetWork.isHuongdangameplay = true;
        }
        else
        {
            ShareNetWork.isHuongdangameplay = false;
        }

        if(PlayerPrefs.GetInt("SoundGame", 1) == 1)
        {
            ShareNetWork.isMusic = true;
        }else
        {
            ShareNetWork.isMusic = false;
        }
        

    }

    /// <summary>
    /// Queries the system-info endpoint over the resolved IPv4 and IPv6 addresses at the same time;
    /// the first non-empty answer stops the other coroutine, rewrites the host in
    /// GameConfig.pathAPI to that address and connects. The answer is split on '|' into host and
    /// port, so "h|7000" calls ConnectServer("h", 7000).
    /// </summary>
    private void callreadport()
    {
        iscallreadportsucess = false;
        if(ShareNetWork.session.ipaddressipv4 != null)
        {
            // Coroutines are started by name so StopCoroutine with the same name can cancel the
            // slower address family.
            StartCoroutine("readportipv4", (System.Action<string>)((port) =>
            {

                if (!port.Equals(string.Empty))
                {
                    iscallreadportsucess = true;
                    // Replace only changes the text while the original host name is still in
                    // pathAPI; after the first success later calls leave it unchanged.
                    GameConfig.pathAPI = GameConfig.pathAPI.Replace("bida.oblerio.com", ShareNetWork.session.ipaddressipv4.ToString());
                    Debug.Log("GameConfig.pathAPI = " + GameConfig.pathAPI);
                    StopCoroutine("readportipv6");
                    // A reply without '|' or with a non-numeric second field makes this line throw
                    // inside the callback.
                    CommonFunction.ConnectServer(port.Split('|')[0], int.Parse(port.Split('|')[1]));
                }
                    

            }));
        }
        if (ShareNetWork.session.ipaddressipv6 != null)
        {
            StartCoroutine("readportipv6", (System.Action<string>)((port) =>
            {

                if (!port.Equals(string.Empty))
                {
                    iscallreadportsucess = true;
                    GameConfig.pathAPI = GameConfig.pathAPI.Replace("bida.oblerio.com", ShareNetWork.session.ipaddressipv6.ToString());
                    StopCoroutine("readportipv4");
                    NGUIDebug.Log("GameConfig.pathAPI = " + GameConfig.pathAPI );
                    CommonFunction.ConnectServer(port.Split('|')[0], int.Parse(port.Split('|')[1]));
                }
                    

            }));
        }
        
    }

    IEnumerator readport(System.Action<string> action)
    {
        WWWForm post = new WWWForm();
        post.AddField("id", 1);
        WWW www = new WWW(GameConfig.pathAPI + "apibidabai/GetSystemInfo", post);
        yield return www;

        if (www.error == null)
        {
            action(www.text);
        }
        else
        {
            action(string.Empty);
        }
    }

    /// <summary>
    /// Posts id=1 to the endpoint with the host replaced by the IPv4 address and hands the body to
    /// action, or an empty string on any request error, which callreadport treats as no answer.
    /// </summary>
    IEnumerator readportipv4(System.Action<string> action)
    {
        string path = GameConfig.pathAPI.Replace("bida.oblerio.com", ShareNetWork.session.ipaddressipv4.ToString());
        NGUIDebug.Log(path + " readportipv4 " + GameConfig.pathAPI );
        WWWForm post = new WWWForm();
        post.AddField("id", 1);
        WWW www = new WWW(path + "apibidabai/GetSystemInfo", post);
        yield return www;

        if (www.error == null)
        {
            action(www.text);
        }
        else
        {
            action(string.Empty);
        }
    }

    /// <summary>
    /// Same as readportipv4 but over the IPv6 address.
    /// </summary>
    IEnumerator readportipv6(System.Action<string> action)
    {
        string path = GameConfig.pathAPI.Replace("bida.oblerio.com", ShareNetWork.session.ipaddressipv6.ToString());
        NGUIDebug.Log(path + " readportipv6 " + GameConfig.pathAPI);
        WWWForm post = new WWWForm();
        post.AddField("id", 1);
        WWW www = new WWW(path + "apibidabai/GetSystemInfo", post);
        yield return www;

        if (www.error == null)
        {
            action(www.text);
        }
        else
        {
            action(string.Empty);
        }
    }


    /// <summary>
    /// Resolves session.hostname and stores the last IPv4 and the last IPv6 address found, each
    /// only if the OS supports that family. The lookup is synchronous, so the calling frame waits
    /// for it. Returns true whenever the lookup does not throw, even if no address was stored, and
    /// false on any exception.
    /// </summary>
    private bool checkconnectInternet()
    {
        System.Net.IPAddress[] addresslist;

        Debug.Log("call check connect");
        try
        {
            // Records the check time on the shared session as milliseconds since a fixed reference
            // date.
            ShareNetWork.session.timecheckipserver = (System.DateTime.Now - new System.DateTime(1990, 10, 20, 0, 0, 0)).TotalMilliseconds;
            addresslist = System.Net.Dns.GetHostAddresses(ShareNetWork.session.hostname);

            for (int i = 0; i < addresslist.Length; i++)
            {
                if (addresslist[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && System.Net.Sockets.Socket.SupportsIPv4)
                    ShareNetWork.session.ipaddressipv4 = addresslist[i];
                if (addresslist[i].AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && System.Net.Sockets.Socket.OSSupportsIPv6)
                    ShareNetWork.session.ipaddressipv6 = addresslist[i];
            }
            return true;
        }
        catch
        {
            return false;
        }
    }



    /// <summary>
    /// Initializes the Facebook SDK once; when it is already initialized, as on a scene reload,
    /// only the activation event is sent.
    /// </summary>
    void Awake()
	{
		if (!FB.IsInitialized)
		{
			// Initialize the Facebook SDK
			FB.Init(InitCallbackFB, OnHideUnity);
		}
		else
		{
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
    }


    /// <summary>
    /// Handles Back: an id outside the login screen group opens the quit dialog instead of
    /// navigating. Otherwise 19 shows the start panel and 22 the login panel, other ids in the
    /// group keep the current panel, and the id is popped from NavgatorScreen.
    /// </summary>
    private void SwitchScreenById(int idScreen)
    {
        panelLoading.StopLoad();
        if (!NavgatorScreen.CheckContain(NavgatorScreen.groupScreenLogin , idScreen))
        {
            SoundManager.instance.PlayEfxClicked();
            ShowDialogQuitGame();
        }
        else
        {
            switch (idScreen)
            {
                case 19:
                    ChangePanelByState(UserAuthState.StartLogin);
                    break;
                case 22:
                    ChangePanelByState(UserAuthState.Login);
                    break;
                default:
                    break;
            }
            currScreen = idScreen;
            NavgatorScreen.BackScreen();
        }

        panelLoading.StopLoad();
    }

    /// <summary>
    /// Same path as the Escape key in Update; the notification countdown is then reset to -1.
    /// </summary>
    public void BackButton()
    {
        SoundManager.instance.PlayEfxClicked();
        int idScreen = NavgatorScreen.PeekScreen();
        SwitchScreenById(idScreen);

        notiMessage.countTimeDeActiveNoti = -1;
        panelLoading.StopLoad();
    }

    private void OnDoneDataTimeServer(string result)
    {
        long ticks = long.Parse(result);
        DateTime serverTime = new DateTime(1970, 1, 1).AddTicks(Convert.ToInt64(ticks) * TimeSpan.TicksPerMillisecond);
    }

	/// <summary>
	/// Loads the shared API data into prefs and shows the connecting panel for 3 seconds, after
	/// which StopConnecting moves to the start panel. Marks isConnected so later scene loads skip
	/// this.
	/// </summary>
	private void CheckConnecting()
    {
        PoolAPI poolAPI = FindObjectOfType<PoolAPI>();
        poolAPI.LoadDataToPrefs();

		ChangePanelByState (UserAuthState.Connecting);
		connectingLoading.gameObject.SetActive (true);
            Invoke("StopConnecting", 3f);

        isConnected = true;
	}

    /// <summary>
    /// Called from the update dialog: opens the link passed to doneupdateversion.
    /// </summary>
    public void callupdateapp()
    {
        dialogupdateversion.SetActive(false);
        Application.OpenURL(linkupdate);
    }

    /// <summary>
    /// Declining the update closes the application.
    /// </summary>
    public void callnoupdate()
    {
        Application.Quit();
    }

    /// <summary>
    /// Turns flags set by buttons and network callbacks into actions, in a fixed order each frame:
    /// port-read reconnect, update dialog, pending request replay, Back key, auto-login, entering a
    /// table, menu login and errors.
    /// </summary>
    void Update()
    {
        // A pending wait ends as soon as the port read has succeeded: the UDP session is rebuilt
        // and the rest of this frame is skipped, so the replay below runs on a later frame.
        if (iscallreadportsucess && iwaitreadportconnect > 0)
        {
            iwaitreadportconnect = 0;
            ShareNetWork.session.disconnectUDP();
            ShareNetWork.session.ConnectUDP(true);
            return;
        }
        else if (iwaitreadportconnect == 1 && Time.time - timeoutwaitreadportconnect > 8f)
        {
            callreadport();
            iwaitreadportconnect = 2;
        }

        if (iscallupdateversion)
        {
            iscallupdateversion = false;
            panelLoading.StopLoad();
            dialogupdateversion.SetActive(true);
        }

        // Replays the request recorded when the button was pressed before the session was ready.
        // Code 3 also needs both Facebook fields set; if they are not, the code is still cleared
        // below.
        if(iwaitconnectlogin > 0 && ShareNetWork.session.ireceiveudp == 3 )
        {
            if(iwaitconnectlogin == 1)
            {
                callplaynow();
            }
            else if (iwaitconnectlogin == 2)
            {
                callloginaccount();
            }
            else if (iwaitconnectlogin == 3 && nickloginfacebook != null && nameloginfacebook != null)
            {
                callloginfacebook(nickloginfacebook, nameloginfacebook);
            }
            else if (iwaitconnectlogin == 4)
            {
                string deviceToken = UnityEngine.SystemInfo.deviceUniqueIdentifier;
                ShareNetWork.centersenddata.callsendregistergstudio(this, this, deviceToken, inputRegUserName.value, inputRegPassword.value, inputRegEmail.value);
            }
            else if (iwaitconnectlogin == 5)
            {
                // The device model and name are joined with ':' and sent along with the reset
                // request.
                ShareNetWork.centersenddata.callsendlaylaimatkhaugstudio(this, this, inputResetPwUserName.value, inputResetPwEmail.value, UnityEngine.SystemInfo.deviceModel + ":" + UnityEngine.SystemInfo.deviceName);
            }

            iwaitconnectlogin = 0;
        }


        #region key back
        // Escape behaves like BackButton, with a scene-change sound only when the id belongs to
        // the login group.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            int idScreen = NavgatorScreen.PeekScreen();
            SwitchScreenById(idScreen);
            if (NavgatorScreen.CheckContain(NavgatorScreen.groupScreenLogin,idScreen))
            {
                SoundManager.instance.PlayEfxChangeScene();
            }
        }
        #endregion

        // Runs once per icalllogin value after the session is ready; a locked account only shows
        // the lock message and no login is attempted.
        if(ShareNetWork.session != null && ShareNetWork.session.ireceiveudp == 3 && icalllogin > 0)
        {
            if(ShareNetWork.islocktaikhoan)
            {
                panelLoading.StopLoad();
                notiMessage.ShowNotification(ShareNetWork.messlocktaikhoan);
            }
            else
            {
                if (icalllogin == 1)
                {
                    // Return visit: DelayLoadRelogin repeats the last login after 1 second if
                    // isRelogin was set, and the screen on top of the stack is restored, using 19
                    // when the stack gives -1.
                    StartCoroutine(DelayLoadRelogin());
                    int idScreen = NavgatorScreen.PeekScreen();
                    if (idScreen == -1)
                    {
                        idScreen = 19;
                    }
                    SwitchScreenById(idScreen);
                }
                else
                {
                    // First visit: the type DelayLoginR saved after the last successful login
                    // picks the automatic login; for example "GStudio" opens the login panel,
                    // which LoadDataLogin fills with the cached name and password, then submits
                    // it.
                    string typeLogin = PlayerPrefs.GetString("LoginTypeAuto");

                    if (typeLogin != string.Empty && !isclicklogin)
                    {
                        switch (typeLogin)
                        {
                            case "Guest":
                                PlayNow();
                                break;
                            case "GStudio":
                                LoginPanel();
                                LoginAccount();
                                break;
                            case "Facebook":
                                LoginFacebook();
                                break;
                            default:
                                break;

                        }
                    }
                }
            }
            
            icalllogin = 0;
		}






        if (isdonelogimvaoban)
        {
            // The table must report icompleterecon 1 before leaving; the stack gets currScreen
            // then 1, 2 and 28 so Back from Gameplay walks through those screens.
            if(ShareNetWork.player != null && ShareNetWork.player.table != null && ShareNetWork.player.table.icompleterecon == 1)
            {
                NGUIDebug.Log("ShareNetWork.player != null : ");

                isdonelogimvaoban = false;

                NavgatorScreen.AddScreen(currScreen);
                NavgatorScreen.AddScreen(1);
                NavgatorScreen.AddScreen(2);
                NavgatorScreen.AddScreen(28);
                AutoFade.LoadLevel("Gameplay", 0.5f, 0.2f, Color.clear);
            }
            
        }
        
        #region Check Login
        // Successful menu login: the current screen is pushed for Back, the login time recorded,
        // per-user API data loaded, and the analytics account set with the player's id, name and
        // the level derived from xp before DelayLoginR changes scene.
        if (isLogin)
        {
            isLogin = false;

            NavgatorScreen.AddScreen(currScreen);

            GlobalVariable.Instance.timeLogin = System.DateTime.Now;

            PoolAPI poolAPI = FindObjectOfType<PoolAPI>();
            poolAPI.LoadDataToPrefsByUserId(OnDoneLoadAPIForUser);

            TDGAAccount account = TDGAAccount.SetAccount(ShareNetWork.player.userid.ToString());
            account.SetAccountName(ShareNetWork.player.name);
            account.SetLevel(CommonFunction.GetLevel(ShareNetWork.player.xp));


            StartCoroutine(DelayLoginR(account));
            string[] arrStich = ShareNetWork.player.liststick.Split(':');

        }
        #endregion

        // Server errors from exceptionlogin are shown here and the loading panel is closed.
        if (isError)
        {
            isError = false;
            panelLoading.StopLoad();
            notiMessage.ShowNotification(messageError);
        }

    }


    private void OnDoneLoadAPIForUser(string result)
    {
    }

    /// <summary>
    /// After a registration the success notice stays up for 3 seconds before leaving. The saved
    /// LoginTypeAuto string must match the case labels in Update's auto-login switch; MenuGame is
    /// then loaded.
    /// </summary>
    IEnumerator DelayLoginR(TDGAAccount account)
    {
        if (isRegister)
        {
            notiMessage.ShowNotification(DefineLanguage.RegisterSuccess[GlobalVariable.Instance.indexLanguage]);
            yield return new WaitForSeconds(3f);
        }
        switch (loginType)
        {
            case LoginType.Facebook:
                PlayerPrefs.SetString("LoginTypeAuto", LoginType.Facebook.ToString());
                account.SetAccountType(AccountType.TYPE1);
                break;
            case LoginType.GStudio:
                // ZalraVan shares this value, so ToString on it may give either name; nameof
                // always gives "GStudio", the label Update checks.
                PlayerPrefs.SetString("LoginTypeAuto", nameof(LoginType.GStudio));
                account.SetAccountType(AccountType.TYPE2);
                break;
            case LoginType.Guest:
                PlayerPrefs.SetString("LoginTypeAuto", LoginType.Guest.ToString());
                account.SetAccountType(AccountType.ANONYMOUS);
                break;
            default:
                break;
        }
        SceneManager.LoadSceneAsync("MenuGame");
        
    }

    /// <summary>
    /// Static, so the last chosen type outlives the scene and DelayLoadRelogin can repeat it.
    /// </summary>
    public static LoginType loginType = LoginType.GStudio;
    /// <summary>
    /// Asks the Facebook SDK for profile, email and friends permissions; AuthCallbackFB continues
    /// when the dialog closes.
    /// </summary>
    public void LoginFacebook()
    {
        isclicklogin = true;
        loginType = LoginType.Facebook;
        SoundManager.instance.PlayEfxClicked();
        currScreen = 19;
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");

        permissions.Add("email");
        permissions.Add("user_friends");
        FB.LogInWithReadPermissions(permissions, AuthCallbackFB);

    }

    /// <summary>
    /// On success requests id, name and picture of the current user; AccInfoFacebook uses only id
    /// and name.
    /// </summary>
    void AuthCallbackFB(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;

            loginType = LoginType.Facebook;
            FB.API("/me?fields=id,name,picture", HttpMethod.GET, this.AccInfoFacebook);
        }
        else
        {
            notiMessage.ShowNotification(DefineLanguage.NotifyLoginFBFail[GlobalVariable.Instance.indexLanguage]);

        }
    }

    private void callloginfacebook(string nick , string name)
    {
        string deviceToken = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        ShareNetWork.centersenddata.callsendloginfacebook(this, this, deviceToken, nick, name);
    }

    /// <summary>
    /// Sends the Facebook login at once when the session is ready, otherwise starts a reconnect as
    /// PlayNow does and stores id and name for replay code 3.
    /// </summary>
    void AccInfoFacebook(IGraphResult response)
    {
        if (ShareNetWork.session.ireceiveudp == 3)
        {
            panelLoading.StartLoading();
            if (response != null)
            {
                callloginfacebook(response.ResultDictionary["id"].ToString(), response.ResultDictionary["name"].ToString());
            }
        }else
        {
            if(iscallreadportsucess)
            {
                ShareNetWork.session.disconnectUDP();
                ShareNetWork.session.ConnectUDP(true);
            }else
            {
                iwaitreadportconnect = 1;
                timeoutwaitreadportconnect = Time.time;
            }
            nickloginfacebook = response.ResultDictionary["id"].ToString();
            nameloginfacebook = response.ResultDictionary["name"].ToString();

            iwaitconnectlogin = 3;
        }
    }
    private void InitCallbackFB()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// While the Facebook overlay is shown the game is paused by setting timeScale to 0, and
	/// resumed with 1.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	public void StartLoginPanel()
	{
		ChangePanelByState (UserAuthState.StartLogin);
	}

    /// <summary>
    /// Pushes 19 so Back from the login panel returns to the start panel.
    /// </summary>
    public void LoginPanel()
	{
        isclicklogin = true;
		SoundManager.instance.PlayEfxChangeScene ();
        NavgatorScreen.AddScreen(19);
        currScreen = 22;
		ChangePanelByState(UserAuthState.Login);
	}

	/// <summary>
	/// Back from registration returns to the login panel if it was opened from there (currScreen
	/// 22), else to the start panel.
	/// </summary>
	public void RegisterPanel()
	{
        isclicklogin = true;
        SoundManager.instance.PlayEfxChangeScene ();
        if (currScreen == 22)
        {
            NavgatorScreen.AddScreen(currScreen);
        }else
        {
            NavgatorScreen.AddScreen(19);
        }
		ChangePanelByState(UserAuthState.Register);
	}

	/// <summary>
	/// Pushes 22 so Back returns to the login panel.
	/// </summary>
	public void ResetPasswordPanel()
	{
        SoundManager.instance.PlayEfxChangeScene ();
        notiMessage.countTimeDeActiveNoti = -1;
        NavgatorScreen.AddScreen(22);
		ChangePanelByState(UserAuthState.ResetPassword);
	}

    /// <summary>
    /// Sends the guest login with the device's unique identifier as token, pushing 19 so Back lands
    /// on the start panel.
    /// </summary>
    private void callplaynow()
    {
        loginType = LoginType.Guest;
        currScreen = 19;
        NavgatorScreen.AddScreen(19);
        string deviceToken = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        ShareNetWork.centersenddata.callsendloginguest(this, this, deviceToken);
    }

    /// <summary>
    /// Guest login button: resolves the host again, then sends now if session.ireceiveudp is 3.
    /// Otherwise it rebuilds the UDP session when the port was already read, or marks a port-read
    /// wait so Update retries after 8 seconds; code 1 makes Update send the guest login once the
    /// session reaches 3. The account, Facebook, register and reset paths follow the same pattern.
    /// </summary>
    public void PlayNow()
    {
        isclicklogin = true;
        loginType = LoginType.Guest;
        SoundManager.instance.PlayEfxChangeScene();
        panelLoading.StartLoading();
        bool check = checkconnectInternet();
        NGUIDebug.Log("CHECK CONNECT : " + check);
        if (check)
        {
            if(ShareNetWork.session.ireceiveudp == 3)
            {
                callplaynow();
            }else
            {
                if (iscallreadportsucess)
                {
                    ShareNetWork.session.disconnectUDP();
                    ShareNetWork.session.ConnectUDP(true);
                }
                else
                {
                    iwaitreadportconnect = 1;
                    timeoutwaitreadportconnect = Time.time;
                }
                    
                iwaitconnectlogin = 1;
            }
            
        }else
        {
            // A failed DNS lookup reports a disconnect and closes the loading panel.
            notiMessage.ShowNotification(DefineLanguage.LoginDisconnect[GlobalVariable.Instance.indexLanguage]);
            panelLoading.StopLoad();
        }
        


    }
    /// <summary>
    /// Waits 1 second, then repeats the last login type once if isRelogin is set, clearing it first
    /// so it runs only once.
    /// </summary>
    private IEnumerator DelayLoadRelogin()
    {
        yield return new WaitForSeconds(1f);
        if (isRelogin)
        {
            isRelogin = false;
            switch (loginType)
            {
                case LoginType.Facebook:
                    LoginFacebook();
                    break;
                case LoginType.GStudio:
                    LoginAccount();
                    break;
                case LoginType.Guest:
                    PlayNow();
                    break;
                default:
                    break;

            }
        }
    }

    public void ShareLinkGame()
    {
        SoundManager.instance.PlayEfxClicked();
        FB.FeedShare(string.Empty, new Uri("http://facebook.com"), DefineLanguage.FBShareNameGame[GlobalVariable.Instance.indexLanguage], DefineLanguage.FBShareTitle[GlobalVariable.Instance.indexLanguage],
           DefineLanguage.FBShareContent[GlobalVariable.Instance.indexLanguage], new Uri("http://oblerio.com/wp-content/uploads/2017/01/oblerio-icon.png"), string.Empty, HandleResultShare);
    }

    /// <summary>
    /// Only a non-null result with no error, not cancelled and with a non-empty raw result counts
    /// as a successful share; every other case shows the failure or cancel notice.
    /// </summary>
    void HandleResultShare(IResult result)
    {
        if (result == null)
        {
            notiMessage.ShowNotification(DefineLanguage.FBShareFail[GlobalVariable.Instance.indexLanguage]);
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
            notiMessage.ShowNotification(DefineLanguage.FBShareFail[GlobalVariable.Instance.indexLanguage]);

        }
        else if (result.Cancelled)
        {
            notiMessage.ShowNotification(DefineLanguage.FBShareCancel[GlobalVariable.Instance.indexLanguage]);

        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            notiMessage.ShowNotification(DefineLanguage.FBShareSuccess[GlobalVariable.Instance.indexLanguage]);

        }
        else
        {
            notiMessage.ShowNotification(DefineLanguage.FBShareFail[GlobalVariable.Instance.indexLanguage]);

        }
    }

    /// <summary>
    /// Pushes 19 and then 30 before loading the Help scene, so Back from Help returns along them.
    /// </summary>
    public void Question()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(19);
        NavgatorScreen.AddScreen(30);
        AutoFade.LoadLevel("Help", 0.5f, 0.2f, Color.clear);
    }

    public void Intro()
    {
        ChangePanelByState(UserAuthState.Intro);
    }

    /// <summary>
    /// The username is always saved, the password only while RememberPassword is 0, the value that
    /// marks the checkbox ticked. isRegister makes DelayLoginR show the success notice; code 4
    /// replays the registration when the session is not ready yet.
    /// </summary>
    public void RegisterAcount()
    {
        loginType = LoginType.GStudio;
        SoundManager.instance.PlayEfxClicked();
        bool valid = ValidRegisterAccount();
        if (valid)
        {
            isRegister = true;
            PlayerPrefs.SetString("UserName", inputRegUserName.value);
            PlayerPrefs.SetString("Password", PlayerPrefs.GetInt("RememberPassword") == 0 ? inputRegPassword.value : string.Empty);
            panelLoading.StartLoading();
            if (ShareNetWork.session.ireceiveudp == 3)
            {
                string deviceToken = UnityEngine.SystemInfo.deviceUniqueIdentifier;
                ShareNetWork.centersenddata.callsendregistergstudio(this, this, deviceToken, inputRegUserName.value, inputRegPassword.value, inputRegEmail.value);
            }
            else
            {
                if (iscallreadportsucess)
                {
                    ShareNetWork.session.disconnectUDP();
                    ShareNetWork.session.ConnectUDP(true);
                }
                else
                {
                    iwaitreadportconnect = 1;
                    timeoutwaitreadportconnect = Time.time;
                }
                iwaitconnectlogin = 4;
            }
        }
    }

    /// <summary>
    /// Checks username length, password rules, matching retype and email in that order, showing the
    /// first failure; ValidInput returns an empty string for a valid field. A blank or
    /// whitespace-only email is rejected before the format check.
    /// </summary>
    private bool ValidRegisterAccount()
    {

        string statusUserName = ValidInput.ValidLengthUserName(inputRegUserName.value);

        if (statusUserName != string.Empty)
        {
            notiMessage.ShowNotification(statusUserName);
            return false;
        }

        string statusPassword = ValidInput.ValidPassword(inputRegPassword.value);
        if (statusPassword != string.Empty)
        {
            notiMessage.ShowNotification(statusPassword);
            return false;
        }

        if (!inputRegPassword.value.Equals(inputRegRePassword.value))
        {
            notiMessage.ShowNotification(DefineLanguage.NotifyRePassWrong[GlobalVariable.Instance.indexLanguage]);
            return false;
        }
        if (inputRegEmail.value.Trim().Length == 0)
        {
            notiMessage.ShowNotification(DefineLanguage.NotifyEmailBlank[GlobalVariable.Instance.indexLanguage]);
            return false;
        }
        if (inputRegEmail.value.Trim().Length > 0 && !ValidInput.ValidEmail(inputRegEmail.value))
        {
            notiMessage.ShowNotification(DefineLanguage.NotifyWrongEmail[GlobalVariable.Instance.indexLanguage]);
            return false;
        }
        return true;
    }
	/// <summary>
	/// RememberPassword is inverted: 0, also the value when unset, ticks the checkbox. The child
	/// labels are written directly so the cached name shows and a stored password appears as ten
	/// asterisks whatever its length.
	/// </summary>
	private void LoadDataLogin()
	{
		int iRemember = PlayerPrefs.GetInt ("RememberPassword");
		if (iRemember == 0) {
			checkboxLoginRememberPw.value = true;
		} else {
			checkboxLoginRememberPw.value = false;
		}
		string cachedName = PlayerPrefs.GetString ("UserName");
		inputLoginUserName.value = cachedName;
		string cachedPw = PlayerPrefs.GetString ("Password");
		inputLoginPassword.value = cachedPw;

        if (cachedName != string.Empty)
        {
            inputLoginUserName.transform.GetChild(0).GetComponent<UILabel>().text = cachedName;
        }
        if (cachedPw != string.Empty)
        {
            inputLoginPassword.transform.GetChild(0).GetComponent<UILabel>().text = "**********";
        }
		
	}

    /// <summary>
    /// Sends the account login with the device's unique id and the typed name and password;
    /// currScreen 22 is what Update pushes when the login succeeds.
    /// </summary>
    private void callloginaccount()
    {
        loginType = LoginType.GStudio;
        currScreen = 22;
        string deviceToken = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        ShareNetWork.centersenddata.callsendlogingstudio(this, this, deviceToken, inputLoginUserName.value, inputLoginPassword.value);
    }
    
	/// <summary>
	/// Validates, saves the name and, only when the checkbox is ticked, the password (otherwise
	/// clears it), then sends or defers with code 2 as PlayNow does.
	/// </summary>
	public void LoginAccount()
	{
        loginType = LoginType.GStudio;
        SoundManager.instance.PlayEfxClicked ();
		bool valid = ValidLoginAccount ();
		if (valid) {

			panelLoading.StartLoading ();
			bool check = checkconnectInternet ();
			if (check) {

				PlayerPrefs.SetString ("UserName", inputLoginUserName.value);

				bool cbRememberValue = checkboxLoginRememberPw.value;
				if (cbRememberValue) {
					PlayerPrefs.SetString ("Password", inputLoginPassword.value);
				} else {
					PlayerPrefs.SetString ("Password", string.Empty);
				}

				if(ShareNetWork.session.ireceiveudp == 3)
                {
                    callloginaccount();
                }else
                {
                    if (iscallreadportsucess)
                    {
                        ShareNetWork.session.disconnectUDP();
                        ShareNetWork.session.ConnectUDP(true);
                    }
                    else
                    {
                        iwaitreadportconnect = 1;
                        timeoutwaitreadportconnect = Time.time;
                    }
                    iwaitconnectlogin = 2;
                }
                
			} else {
				notiMessage.ShowNotification(DefineLanguage.LoginDisconnect[GlobalVariable.Instance.indexLanguage]);
                panelLoading.StopLoad();
            }
		}
	}

    private bool ValidLoginAccount()
    {
        string statusUserName = ValidInput.ValidLengthUserName(inputLoginUserName.value);

        if (statusUserName != string.Empty)
        {
            notiMessage.ShowNotification(statusUserName);
            return false;
        }

        string statusPassword = ValidInput.ValidPassword(inputLoginPassword.value);
        if (statusPassword != string.Empty)
        {
            notiMessage.ShowNotification(statusPassword);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Flips the stored flag between 0 and 1; 0 means remember.
    /// </summary>
    public void CBRememberPassword()
	{
		int iRemember = PlayerPrefs.GetInt ("RememberPassword");
		if (iRemember == 0) {
			PlayerPrefs.SetInt ("RememberPassword", 1);
		} else {
			PlayerPrefs.SetInt ("RememberPassword", 0);
		}
	}

	/// <summary>
	/// Defers with code 5 as PlayNow does when the session is not ready; unlike the login paths it
	/// does not run the DNS check first.
	/// </summary>
	public void ResetPasswordAccount()
	{
		SoundManager.instance.PlayEfxClicked ();
        bool valid = ValidResetPasswordAccount();
		if (valid) {
			panelLoading.StartLoading ();
            if (ShareNetWork.session.ireceiveudp == 3)
            {
                ShareNetWork.centersenddata.callsendlaylaimatkhaugstudio(this, this, inputResetPwUserName.value, inputResetPwEmail.value , UnityEngine.SystemInfo.deviceModel + ":" + UnityEngine.SystemInfo.deviceName);
            }
            else
            {
                if (iscallreadportsucess)
                {
                    ShareNetWork.session.disconnectUDP();
                    ShareNetWork.session.ConnectUDP(true);
                }
                else
                {
                    iwaitreadportconnect = 1;
                    timeoutwaitreadportconnect = Time.time;
                }
                    
                iwaitconnectlogin = 5;
            }
            
		}
	}

    /// <summary>
    /// Username errors get the account title prepended. The email is checked for emptiness without
    /// trimming, so spaces reach the format check.
    /// </summary>
    private bool ValidResetPasswordAccount()
    {
        string statusUserName = ValidInput.ValidLengthUserName(inputResetPwUserName.value);

        if (statusUserName != string.Empty)
        {
            notiMessage.ShowNotification(DefineLanguage.NotifyAccountTitle[GlobalVariable.Instance.indexLanguage] + " " + statusUserName);
            return false;
        }

        if (inputResetPwEmail.value.Length == 0)
        {
            notiMessage.ShowNotification(DefineLanguage.NotifyEmailBlank[GlobalVariable.Instance.indexLanguage]);
            return false;
        }
        if (!ValidInput.ValidEmail(inputResetPwEmail.value))
        {
            notiMessage.ShowNotification(DefineLanguage.NotifyWrongEmail[GlobalVariable.Instance.indexLanguage]);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Invoked 3 seconds after CheckConnecting; icalllogin 2 lets Update try the saved login type
    /// once the session is ready.
    /// </summary>
    private void StopConnecting()
	{
		connectingLoading.gameObject.SetActive (false);
		ChangePanelByState (UserAuthState.StartLogin);
        icalllogin = 2;
    }

	/// <summary>
	/// Every state except Connecting resets the notification countdown to -1. Each full-screen
	/// state turns on one panel and off the other four; Help and Intro only hide the first two.
	/// </summary>
	private void ChangePanelByState(UserAuthState state)
	{
		currState = state;
		if (state != UserAuthState.Connecting) {
			notiMessage.countTimeDeActiveNoti = -1;
		}
		switch(state)
		{
		case UserAuthState.Connecting:
			{
				panelConnecting.SetActive (true);
				panelStartLogin.SetActive (false);
				panelLogin.SetActive (false);
				panelResetPassword.SetActive (false);
				panelRegister.SetActive (false);
			}
			break;
		case UserAuthState.Login:
			{
				LoadDataLogin ();
				panelConnecting.SetActive (false);
				panelStartLogin.SetActive (false);
				panelLogin.SetActive (true);
				panelResetPassword.SetActive (false);
				panelRegister.SetActive (false);
			}
			break;
		case UserAuthState.Register:
			{
				panelConnecting.SetActive (false);
				panelStartLogin.SetActive (false);
				panelLogin.SetActive (false);
				panelResetPassword.SetActive (false);
				panelRegister.SetActive (true);
			}
			break;
		case UserAuthState.ResetPassword:
			{
				panelConnecting.SetActive (false);
				panelStartLogin.SetActive (false);
				panelLogin.SetActive (false);
				panelResetPassword.SetActive (true);
				panelRegister.SetActive (false);
			}
			break;
		case UserAuthState.StartLogin:
			{
				panelConnecting.SetActive (false);
				panelStartLogin.SetActive (true);
				panelLogin.SetActive (false);
				panelResetPassword.SetActive (false);
				panelRegister.SetActive (false);
			}
			break;
		case UserAuthState.Help:
			{
				panelConnecting.SetActive (false);
				panelStartLogin.SetActive (false);
			}
			break;
		case UserAuthState.Intro:
			{
				panelConnecting.SetActive (false);
				panelStartLogin.SetActive (false);
			}
			break;
		default:
			break;
		}
	}

	public void ShowDialogQuitGame()
	{
		dialogQuitGame.SetActive (true);
	}

	/// <summary>
	/// Ends the analytics session before quitting; OnDestroy also ends it when this object is
	/// destroyed.
	/// </summary>
	public void QuitGame()
	{
		SoundManager.instance.PlayEfxClicked ();
		TalkingDataGA.OnEnd();
		Application.Quit ();
	}

	public void CancelQuitGame()
	{
		SoundManager.instance.PlayEfxClicked ();
		dialogQuitGame.SetActive (false);
	}





    public void notificationcentersendmessage(int id, string message)
    {
    }




    #region login socketplugin

    /// <summary>
    /// Socket callback for a successful login into the menu; it only sets isLogin, which Update
    /// handles.
    /// </summary>
    public void doneloginvaomenu()
    {
        NGUIDebug.Log("VAO LOGIN MENU");
        isLogin = true;
    }

    /// <summary>
    /// Callback for a login that goes straight back into a table; Update loads Gameplay once the
    /// table reconnects.
    /// </summary>
    public void donelogindoivaoban()
    {
        isdonelogimvaoban = true;
    }


    /// <summary>
    /// Clears isRegister so no registration notice follows, and hands the server message to Update
    /// to display.
    /// </summary>
    public void exceptionlogin(string message)
    {
        isRegister = false;
        isError = true;
        messageError = message;
    }

    #endregion


    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
    }






    /// <summary>
    /// Stores the update link; Update then stops the loading panel and opens the update dialog.
    /// </summary>
    public void doneupdateversion(string link)
    {
        linkupdate = link;
        iscallupdateversion = true;
    }
}
