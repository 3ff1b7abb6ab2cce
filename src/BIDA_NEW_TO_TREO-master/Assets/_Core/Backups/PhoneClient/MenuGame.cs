/*
 * Runs the main menu scene. It fills the player header (avatar, name, level, gold, diamonds, VIP
 * badge), switches between the two menu pages and the settings and tutorial panels, and pushes
 * screen ids onto NavgatorScreen before loading another scene so that scene can route back here.
 * Callbacks from the socket listener interfaces only store data and raise flags, and Update polls
 * those flags each frame to change the UI. Start chains PoolAPI requests: mail count, then
 * rewards, then the daily reward cards at most once per 24 hours; separately, server time, then
 * deals and mission tracking. Deals, the daily reward box and chat share one FIFO queue, and only
 * the dialog at its head is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using socketplugin;
using UnityEngine;

public class MenuGame : MonoBehaviour, soluongonlineListener, logoutListener, settingListener, inboxListener,
    langngheloimoiListener, xinchoiListener, phanhoiloimoiListener
{
    /// <summary>
    /// Kinds of popup that share queueDialog. GetDialogQueue shows the panel for the head entry
    /// only, and MXH hides all three panels.
    /// </summary>
    private enum DialogType
    {
        Chat,
        KM,
        Reward,
        MXH
    }

    /// <summary>
    /// The page currently up. SwitchScreenById maps screen ids 1 to 4 onto these four values in
    /// declaration order.
    /// </summary>
    private enum MenuState
    {
        Menu1,
        Menu2,
        Setting,
        Tutorial
    }

    public Texture2D defaultAvata;
    public Camera camera2D;
    public GameObject menu1;
    public UILabel giaidau;
    public GameObject menu2;
    public GameObject[] listButtonMenu2;
    public GameObject menuPanel;
    public GameObject panelSetting;
    public GameObject panelStatus;
    public GameObject panelResetPw;
    public GameObject panelChangeEmail;
    public GameObject panelChangePhone;
    public GameObject panelChat;
    public GameObject panelTutorial;
    public GameObject panelFacebook;
    public GameObject panelLogout;
    public Chat chat;
    public GameObject menuButton;
    public GameObject backButton;
    /// <summary>
    /// Static, so it survives scene reloads and the confirm-tutorial dialog is offered at most once
    /// per app run.
    /// </summary>
    private static bool isFirstConfirmTut = true;
    /// <summary>
    /// Menu2 card (1 to 4) last toggled by MenuEffect. 0 means none yet, which PlayReveseMenu2
    /// skips.
    /// </summary>
    private int currIndexMenu2;
    /// <summary>
    /// Screen id pushed onto NavgatorScreen before leaving the scene. Its values 1 to 4 are the
    /// same ids SwitchScreenById turns back into pages.
    /// </summary>
    private int currScreen = 1;
    /// <summary>
    /// isButton1 to isButton4 are true while that Menu2 card is flipped forward. A second tap on
    /// ButtonMenu2x then flips the card back instead of entering a room.
    /// </summary>
    private bool isButton1;
    private bool isButton2;
    private bool isButton3;
    private bool isButton4;
    /// <summary>
    /// True while menuPanel is hidden; ShowMenu toggles on this flag.
    /// </summary>
    private bool isCloseMenu = true;
    /// <summary>
    /// True while a modal (logout, password, email, phone) is open; Update ignores Escape while it
    /// is set.
    /// </summary>
    private bool isDialog;
    /// <summary>
    /// Direction of the next flip when the same Menu2 card is tapped again.
    /// </summary>
    private bool isForward = true;
    /// <summary>
    /// Set by loimoi when an invite arrives and cleared by Update after 8 seconds.
    /// </summary>
    private bool isShowInvite;
    /// <summary>
    /// Keeps Update from starting DelayShowDialog more than once for the same invite.
    /// </summary>
    private bool isStartShowInvite;
    private int loginInvite;
    private string avatarIdInvite;
    public GameObject avataInvite;
    /// <summary>
    /// Seconds since the invite dialog started; at 8 the invite flags reset so a later invite can
    /// show.
    /// </summary>
    private float timeLockShowInvite;
    private MenuState currMenu;
    public GameObject postionYWebView;
    public PanelLoading panelLoading;

    /// <summary>
    /// Unread mail plus claimable rewards. It drives the two mail badges, which display at most 9.
    /// </summary>
    private int newMail;
    public GameObject dailyRewardBox;
    public GameObject[] ItemCard;
    public UISprite RewardButton;
    public UILabel Title;
    public UILabel Button;
    /// <summary>
    /// Set by donenhanthuong from the server callback and consumed on the next Update.
    /// </summary>
    private bool isDoneNhanthuong;
    private bool isErrorNhanthuong;
    private bool isFacebookShow;
    private string message;
    public GameObject buttonFriendTop;
    public GameObject buttonMessageTop;
    public GameObject buttonMessageTop2;
    public GameObject buttonFriendBot;
    public GameObject buttonDoiQuaBot;

    /// <summary>
    /// True when OnDoneLoadDataTime decides this is the first login of the day; reloadDialogDeals
    /// and OnDoneLoadDataMission branch on it.
    /// </summary>
    private bool isFirstLog;

    /// <summary>
    /// Static counts from donesoluongonline. Update writes entries 0 to 3 into labelOnline, so the
    /// array needs at least four entries.
    /// </summary>
    public static int[] onlineBida;
    /// <summary>
    /// Raised by donesoluongonline so the labels are refreshed in Update.
    /// </summary>
    private bool isReceived;
    /// <summary>
    /// doneLogout, isServerSuccess and isErrorServer are likewise flags set by server callbacks and
    /// cleared by Update after it acts on them.
    /// </summary>
    private bool doneLogout;
    private bool isServerSuccess;
    private bool isErrorServer;
    private string userIdFB = "";
    private int userIdInvite;
    private long muccuoclaInvite;
    /// <summary>
    /// Set by donexinchoi; Update then pushes currScreen and loads Gameplay.
    /// </summary>
    private bool isDoneAcceptInvite;
    public UILabel[] labelOnline;
    public UILabel labelMenu;
    public NotiMessage notiMessage;

    //Dialog Invite
    public TweenPosition dialogInvite;
    public UILabel messageInvite;
    public UILabel labelGold;
    public UILabel labelDiamond;
    public UISprite spriteMessageBox;
    public UI2DSprite imageAvata;
    public static Texture2D cacheAvata;
    public UILabel labelAccName;
    public UILabel labelLevel;
    public UISlider sliderExp;
    public GameObject vipImage;
    public UISprite spriteIcon;
    public GameObject itemChangePw;
    public GameObject itemChangeEmail;
    public GameObject buttonSound;
    public UIScrollView settingScrollView;
    public GameObject buttonAccFB;
    public GameObject buttonAccZalraVan;
    public GameObject buttonAccGuest;
    public GameObject checkedBoxShowInviDialog;
    /// <summary>
    /// FIFO of pending popups; only the head is visible. Every close path dequeues the head and
    /// then calls GetDialogQueue to show the next one.
    /// </summary>
    private Queue<DialogType> queueDialog = new Queue<DialogType>();

    /// <summary>
    /// day holds the login-reward mission code and dateid its date id, both taken in
    /// OnDoneLoadDataReward. clickReward sends both back, and OnDoneLoadDataDailyReward compares
    /// card ids against day.
    /// </summary>
    private string day = "";
    private string dateid = "";

    //----- Settings Panel2
    public GameObject panelSetting2;
    public UILabel phoneNumber;
    public UIInput inputOldPw;
    public UIInput inputNewPw;
    public UIInput inputReNewPw;
    public UILabel currEmail;
    public UIInput inputEmail;
    public UIInput inputPasswordEmail;
    public UILabel currPhone;
    public UIInput inputPhone;
    public UILabel numMails;
    public UILabel numMails2;
    public UILabel titleFacebookTutorial;
    public GameObject panelDealsInfo;
    public UILabel titleDeals;
    public UI2DSprite imgDeals;
    public PanelNoti_MailBox notiMail;
    public GameObject dialogConfirmTutorial;

    /// <summary>
    /// Static, so deals fetched today stay across scene reloads; reloadDialogDeals reuses them on a
    /// same-day return to the menu.
    /// </summary>
    private static List<Deals> listDeals = new List<Deals>();
    /// <summary>
    /// Static. While true, checkEvent may fetch event deals; reloadDialogDeals sets it false after
    /// a first-of-day fetch, and displayDialogDeals sets it true again once the list is drained.
    /// </summary>
    private static bool checkDayShowDeals = true;
    /// <summary>
    /// Deal currently displayed, read by callGetDeals to pick the destination.
    /// </summary>
    private Deals tempDeals;
    /// <summary>
    /// True while a deal popup is up; displayDialogDeals waits for closeDeals to clear it.
    /// </summary>
    private bool isShowDialogDeals;
    /// <summary>
    /// True when the deals fetch came from checkEvent; OnDoneLoadDataDeals then keeps only deals
    /// listed in liquangcao.
    /// </summary>
    private bool isOnEvent;

    private string messageServer = "";
    private string userNameInvite = "";

    //----- Settings Panel
    private bool isSoundOn = true;
    /// <summary>
    /// Mirrors the "ShowInviteDialog" pref, where 0 means show, so a missing key shows invites.
    /// </summary>
    private bool isShowDialogInvi = true;

    private void Start()
    {
        // Removes only the plain "FirstLogin" key; daily first-login tracking in
        // OnDoneLoadDataTime uses "FirstLogin" plus the user id.
        PlayerPrefs.DeleteKey("FirstLogin");

        // Registers this object for incoming invites, which arrive through loimoi.
        socketplugin.ShareNetWork.centersenddata.calllangngheloimoi(this);

        // Must run before any settings UI is shown: it sets up the account buttons and loads the
        // sound and invite prefs.
        InitButtonAccSetting();
        LoadingBasicUserInfo();

        // Starts the mail count, which then chains into loadRewardData.
        loadNumMails();

        // Reads the screen to restore without removing it; SwitchScreenById pops it afterwards.
        int screen = NavgatorScreen.PeekScreen();
        SwitchScreenById(screen);
        ShareNetWork.centersenddata.callsoluongonline(this);

        // Starts the server-time request whose callback sets isFirstLog and then triggers deals
        // and mission tracking.
        loadTimeSever();

        giaidau.text = DefineLanguage.MenuMenu23CommingSoon[GlobalVariable.Instance.indexLanguage];

        CheckDoiQuaAndConfig();

        LoadInfoMenu2();

        // Polls every second, starting now, for event deals from the player's liquangcao list.
        InvokeRepeating("checkEvent", 0, 1);
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first launch counts as status 0: no
        // deals timer, and the tutorial prompt is shown instead.
        if (PlayerPrefs.GetInt("TutorialStatus") == 1)
        {
            InvokeRepeating("displayDialogDeals", 0, 1);
        }
        else
        {
            if (isFirstConfirmTut)
            {
                dialogConfirmTutorial.SetActive(true);
                isFirstConfirmTut = false;
            }
        }
      
    }

    /// <summary>
    /// Turns a screen id into a menu page and always pops the top of the NavgatorScreen stack,
    /// whether or not the id belongs to groupScreenMenu. Example: with 2 on top, Menu2 opens and 2
    /// is removed; an id outside the group is just popped.
    /// </summary>
    private void SwitchScreenById(int idScreen)
    {
        panelLoading.StopLoad();
        if (NavgatorScreen.CheckContain(NavgatorScreen.groupScreenMenu, idScreen))
        {
            switch (idScreen)
            {
                case 1:
                    ChangeStateMenuGame(MenuState.Menu1);
                    break;
                case 2:
                    ChangeStateMenuGame(MenuState.Menu2);
                    break;
                case 3:
                    ChangeStateMenuGame(MenuState.Setting);
                    break;
                case 4:
                    ChangeStateMenuGame(MenuState.Tutorial);
                    break;
            }
            NavgatorScreen.BackScreen();
        }
        else
            NavgatorScreen.BackScreen();
    }

    private void Update()
    {
        // Escape is the hardware back key. The order matters: modal first, then the Facebook
        // panel, then screen navigation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isDialog)
                return;

            if (isFacebookShow)
            {
                isFacebookShow = false;
                BackToMenu();
                return;
            }

            // Back navigation is off while TutorialStatus is 0 (the tutorial is running or was
            // never answered); only the loading panel is stopped.
            if (PlayerPrefs.GetInt("TutorialStatus") != 0)
            {
                var idScreen = NavgatorScreen.PeekScreen();

                // Screen 19 or -1 (empty stack) opens the menu panel instead of navigating; any
                // other id is restored, and popped, by SwitchScreenById.
                if (idScreen == 19 || idScreen == -1)
                {
                    isCloseMenu = false;
                    menuPanel.SetActive(true);
                    SoundManager.instance.PlayEfxClicked();
                }
                else
                {
                    SoundManager.instance.PlayEfxChangeScene();
                    SwitchScreenById(idScreen);
                }
            }

            panelLoading.StopLoad();
        }

        // Online counts arrive through donesoluongonline; here they are written to the four room
        // labels.
        if (isReceived)
        {
            isReceived = false;
            labelOnline[0].text = DefineLanguage.MenuOnline[GlobalVariable.Instance.indexLanguage] + ": " +
                                  onlineBida[0];
            labelOnline[1].text = DefineLanguage.MenuOnline[GlobalVariable.Instance.indexLanguage] + ": " +
                                  onlineBida[1];
            labelOnline[2].text = DefineLanguage.MenuOnline[GlobalVariable.Instance.indexLanguage] + ": " +
                                  onlineBida[2];
            labelOnline[3].text = DefineLanguage.MenuOnline[GlobalVariable.Instance.indexLanguage] + ": " +
                                  onlineBida[3];
        }

        if (isDoneAcceptInvite)
        {
            isDoneAcceptInvite = false;
            // Pushes currScreen so the Gameplay scene can route back to this page.
            NavgatorScreen.AddScreen(currScreen);
            AutoFade.LoadLevel("Gameplay", 0.5f, 0.2f, Color.clear);
        }

        if (doneLogout)
        {
            doneLogout = false;

            // Clears the auto-login type so the Login scene does not sign in again by itself.
            PlayerPrefs.SetString("LoginTypeAuto", string.Empty);
            AutoFade.LoadLevel("Login", 0.5f, 0.5f, Color.clear);
        }


        // Shared by the password and email changes: the email is copied only if its panel is still
        // open, then both dialogs are cleared and closed.
        if (isServerSuccess)
        {
            if (panelChangeEmail.activeSelf)
                ShareNetWork.player.email = inputEmail.value;
            isServerSuccess = false;
            ClearChangePasswordDialog();
            ClearEmailDialog();
            panelResetPw.SetActive(false);
            panelChangeEmail.SetActive(false);
            notiMessage.ShowNotification(messageServer);
            isDialog = false;
        }

        if (isErrorServer)
        {
            isErrorServer = false;
            notiMessage.ShowNotification(messageServer);
        }

        // Reward claimed: refreshes the header, shows the server message, decrements the badge and
        // advances the dialog queue past the reward box.
        if (isDoneNhanthuong)
        {
            isDoneNhanthuong = false;

            ChangeValueGoldAndDiamon(ShareNetWork.player.money, ShareNetWork.player.jewel);

            notiMessage.ShowNotification(message);
            newMail--;
            // Badge display is capped at 9; for example newMail 12 shows "9", and 0 shows an empty
            // label with the empty-mailbox sprite.
            if (newMail == 0)
            {
                numMails.text = "";
                numMails2.text = "";
                numMails.transform.parent.GetComponent<UISprite>().spriteName = "nut-hom-thu_trong";
                numMails2.transform.parent.GetComponent<UISprite>().spriteName = "nut-hom-thu_trong";
            }
            else
            {
                numMails.text = "" + Math.Min(newMail, 9);
                numMails2.text = "" + Math.Min(newMail, 9);
                numMails.transform.parent.GetComponent<UISprite>().spriteName = "nut-hom-thu";
                numMails2.transform.parent.GetComponent<UISprite>().spriteName = "nut-hom-thu";
            }

            RemoveDialogQueue();
            GetDialogQueue();
        }

        if (isErrorNhanthuong)
        {
            isErrorNhanthuong = false;
            notiMessage.ShowNotification(message);
        }

        // An invite is shown only when the player allows invite dialogs. If they do not,
        // isShowInvite stays set and the timer below does not run.
        if (isShowInvite && isShowDialogInvi)
        {
            if (!isStartShowInvite)
            {
                isStartShowInvite = true;
                StartCoroutine(DelayShowDialog());
            }

            // After 8 seconds the flags reset even though the dialog itself hides after 10, so
            // another invite can be shown from then on.
            timeLockShowInvite += Time.deltaTime;
            if (timeLockShowInvite >= 8f)
            {
                isShowInvite = false;
                isStartShowInvite = false;
                timeLockShowInvite = 0f;
            }
        }
    }

    /// <summary>
    /// On Menu2 it returns to Menu1; on Menu1 it opens the menu panel. Other states do nothing.
    /// </summary>
    private void BackMenu()
    {
        SoundManager.instance.PlayEfxClicked();
        switch (currMenu)
        {
            case MenuState.Menu2:
                SwitchMenu1();
                break;
            case MenuState.Menu1:
                isCloseMenu = false;
                menuPanel.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Shows the invite dialog, waits 10 seconds, then slides it back out by playing the tween in
    /// reverse.
    /// </summary>
    private IEnumerator DelayShowDialog()
    {
        ShowDialogInvite();
        yield return new WaitForSeconds(10f);
        HideDialogInvite();
    }

    /// <summary>
    /// Formats both currencies with CommonFunction.FormatGold.
    /// </summary>
    public void ChangeValueGoldAndDiamon(long gold, long diamond)
    {
        labelGold.text = CommonFunction.FormatGold(gold);
        labelDiamond.text = CommonFunction.FormatGold(diamond);
    }

    /// <summary>
    /// Pushes the return screen first and then shop tab id 10, so the Shop scene opens that tab and
    /// can pop back to this page.
    /// </summary>
    public void GoShopGold()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(10);
        AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Same pattern as GoShopGold, with shop tab id 11.
    /// </summary>
    public void GoShopDiamond()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(11);
        AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
    }

    public void ShowDialogInvite()
    {
        print("Show Dialog");
        dialogInvite.PlayForward();
        BindDataInvite();
    }

    /// <summary>
    /// loginInvite 2 loads the inviter's avatar through LoadAvataFBInvite with the nick taken from
    /// the invite; any other value uses the avatar id. The message shows the name and the bet
    /// shortened by CommonFunction.ToShortString.
    /// </summary>
    public void BindDataInvite()
    {
        if (loginInvite == 2)
            StartCoroutine(LoadAvataFBInvite(userIdInvite, userIdFB));
        else
            StartCoroutine(LoadAvataGuestAndAccInvite(userIdInvite, avatarIdInvite));
        messageInvite.text = string.Format(DefineLanguage.MenuMessageInvite[GlobalVariable.Instance.indexLanguage],
            userNameInvite, CommonFunction.ToShortString(muccuoclaInvite));
    }

    public void HideDialogInvite()
    {
        dialogInvite.PlayReverse();
    }

    public void AcceptInvite()
    {
        SoundManager.instance.PlayEfxChangeScene();
        // Answers through the socket; donexinchoi then raises isDoneAcceptInvite and Update loads
        // Gameplay, while exceptionxinchoi or exceptionphanhoiloimoi show the server message.
        ShareNetWork.centersenddata.callchapnhanloimoi(this, this);
    }

    public void CancelInvite()
    {
        SoundManager.instance.PlayEfxClicked();
        HideDialogInvite();
        ShareNetWork.centersenddata.callhuyloimoi();
    }

    /// <summary>
    /// Builds the four Menu2 room descriptions from the "listInviteData" pref, whose first element
    /// holds one entry per room in card order.
    /// </summary>
    private void LoadInfoMenu2()
    {
        var contentRoom1 = "";
        var contentRoom2 = "";
        var contentRoom3 = "";
        var contentRoom4 = "";
        var listInfoMenu2 = PlayerPrefs.GetString("listInviteData");
        var jsonListInfoMenu2 = JSONNode.Parse(listInfoMenu2)[0];

        contentRoom1 = BindDataInfoMenu2(jsonListInfoMenu2[0]);
        contentRoom2 = BindDataInfoMenu2(jsonListInfoMenu2[1]);
        contentRoom3 = BindDataInfoMenu2(jsonListInfoMenu2[2]);
        contentRoom4 = BindDataInfoMenu2(jsonListInfoMenu2[3]);

        menu2.transform.GetChild(0).GetChild(3).GetComponent<UILabel>().text = contentRoom1;
        menu2.transform.GetChild(1).GetChild(3).GetComponent<UILabel>().text = contentRoom2;
        menu2.transform.GetChild(2).GetChild(3).GetComponent<UILabel>().text = contentRoom3;
        // The fourth card keeps its description label at child index 2, while the first three use
        // index 3.
        menu2.transform.GetChild(3).GetChild(2).GetComponent<UILabel>().text = contentRoom4;
    }

    /// <summary>
    /// Each room text is a series of localized captions. Only name, card counts, bet levels and
    /// penalties come from the JSON, all from setting[0]; the other captions have no value after
    /// them.
    /// </summary>
    private string BindDataInfoMenu2(JSONNode node)
    {
        string content = "";

        var jsonNode = node;

        content += DefineLanguage.Menu2ContentRoom[GlobalVariable.Instance.indexLanguage] + jsonNode["name"].Value +
                   "\n";
        content += DefineLanguage.Menu2ContentSoLaBai[GlobalVariable.Instance.indexLanguage] +
                   GetSoLaBaiOrSoSeo(jsonNode["setting"][0]["card"]) + "\n";
        content += DefineLanguage.Menu2ContentSoNguoiChoi[GlobalVariable.Instance.indexLanguage] + "\n";
        content += DefineLanguage.Menu2ContentDuongDan[GlobalVariable.Instance.indexLanguage] + "\n";
        content += DefineLanguage.Menu2ContentMucCuoc[GlobalVariable.Instance.indexLanguage] +
                   GetMucCuoc(jsonNode["setting"][0]["money"]) + "\n";
        content += DefineLanguage.Menu2ContentCuocLo10[GlobalVariable.Instance.indexLanguage] + "\n";
        content += DefineLanguage.Menu2ContentSoSeo[GlobalVariable.Instance.indexLanguage] +
                   GetSoLaBaiOrSoSeo(jsonNode["setting"][0]["penalty"]) + "\n";

        return content;
    }

    /// <summary>
    /// Joins every entry's "num" with ", " and drops the final separator. Example:
    /// [{num:2},{num:4}] gives "2, 4, " and then "2, 4".
    /// </summary>
    private string GetSoLaBaiOrSoSeo(JSONNode node)
    {
        string str = "";
        for (var i = 0; i < node.Count; i++) str += node[i]["num"].Value + ", ";
        str = str.Substring(0, str.Length - 2);
        return str;
    }

    /// <summary>
    /// Like GetSoLaBaiOrSoSeo, but each value is read as a double, cast to long and shortened with
    /// CommonFunction.ToShortString.
    /// </summary>
    private string GetMucCuoc(JSONNode node)
    {
        string str = "";
        for (var i = 0; i < node.Count; i++) str += CommonFunction.ToShortString((long) node[i]["num"].AsDouble) + ", ";
        str = str.Substring(0, str.Length - 2);
        return str;
    }

    //============================== Event Button ====================================
    public void BackMenu1()
    {
        SoundManager.instance.PlayEfxClicked();
        // BackScreen pops one id and SwitchScreenById pops one more, so this removes two entries
        // from the stack.
        var index = NavgatorScreen.BackScreen();
        SwitchScreenById(index);
    }

    /// <summary>
    /// Restarts the Menu1 slide-in tween from its start and shows the menu button in place of the
    /// back button.
    /// </summary>
    public void SwitchMenu1()
    {
        currScreen = 1;
        menu1.GetComponent<TweenPosition>().ResetToBeginning();
        menu1.SetActive(true);

        menu1.GetComponent<TweenPosition>().PlayForward();

        menu2.SetActive(false);
        menuButton.SetActive(true);
        backButton.SetActive(false);

        currMenu = MenuState.Menu1;

        labelMenu.text = DefineLanguage.MenuMenu[GlobalVariable.Instance.indexLanguage];
    }

    /// <summary>
    /// Mirror of SwitchMenu1 for the room list: the back button replaces the menu button and the
    /// top label reads Back.
    /// </summary>
    public void SwitchMenu2()
    {
        labelMenu.text = DefineLanguage.MenuBack[GlobalVariable.Instance.indexLanguage];

        currScreen = 2;
        menuButton.SetActive(false);
        backButton.SetActive(true);
        currMenu = MenuState.Menu2;

        menu1.SetActive(false);
        menu2.GetComponent<TweenPosition>().ResetToBeginning();
        menu2.SetActive(true);
        menu2.GetComponent<TweenPosition>().PlayForward();
    }

    public void ShowMessageBox()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(17);
        AutoFade.LoadLevel("MailBox", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Toggles menuPanel; isCloseMenu records that it is hidden.
    /// </summary>
    public void ShowMenu()
    {
        SoundManager.instance.PlayEfxClicked();
        if (isCloseMenu)
        {
            isCloseMenu = false;
            menuPanel.SetActive(true);
        }
        else
        {
            HideMenu();
        }
    }

    private void HideMenu()
    {
        isCloseMenu = true;
        menuPanel.SetActive(false);
    }

    public void Help()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(31);
        AutoFade.LoadLevel("Help", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Same as ButtonTutorial except that PanelTutorial opens on the Rule state.
    /// </summary>
    public void Tutorial()
    {
        SoundManager.instance.PlayEfxChangeScene();
        PanelTutorial.curState = PanelTutorial.TutState.Rule;
        NavgatorScreen.AddScreen(currScreen);
        currScreen = 4;
        currMenu = MenuState.Tutorial;
        ChangeStateMenuGame(MenuState.Tutorial);
    }

    public void FeedBack()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(30);
        AutoFade.LoadLevel("Help", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Pushes the current page so Escape and back navigation can return to it, then switches to the
    /// settings page.
    /// </summary>
    public void Setting()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        currScreen = 3;
        currMenu = MenuState.Setting;
        ChangeStateMenuGame(MenuState.Setting);
        titleFacebookTutorial.text = DefineLanguage.SettingTutorial[GlobalVariable.Instance.indexLanguage];
    }

    /// <summary>
    /// Stores the account type the confirm dialog will act on; the switch simply copies loginType
    /// for the three known values. CancelLogOut does not restore the previous type.
    /// </summary>
    public void LogOut(UserAuth.LoginType loginType)
    {
        isDialog = true;
        SoundManager.instance.PlayEfxChangeScene();
        switch (loginType)
        {
            case UserAuth.LoginType.Facebook:
                UserAuth.loginType = UserAuth.LoginType.Facebook;
                break;
            case UserAuth.LoginType.ZalraVan:
                UserAuth.loginType = UserAuth.LoginType.ZalraVan;
                break;
            case UserAuth.LoginType.Guest:
                UserAuth.loginType = UserAuth.LoginType.Guest;
                break;
        }

        panelLogout.SetActive(true);
    }

    /// <summary>
    /// Rebuilds the navigation stack for the Login scene: 19 alone, or 19 then 22 for ZalraVan. The
    /// Facebook session is also closed through FB.LogOut. The server logout is sent and Login is
    /// loaded straight away; donelogout later loads Login again through Update.
    /// </summary>
    public void AcceptLogOut()
    {
        isDialog = false;
        switch (UserAuth.loginType)
        {
            case UserAuth.LoginType.Facebook:
                FB.LogOut();
                NavgatorScreen.ClearScreen();
                NavgatorScreen.AddScreen(19);
                break;
            case UserAuth.LoginType.ZalraVan:
                NavgatorScreen.ClearScreen();
                NavgatorScreen.AddScreen(19);
                NavgatorScreen.AddScreen(22);
                break;
            case UserAuth.LoginType.Guest:
                NavgatorScreen.ClearScreen();
                NavgatorScreen.AddScreen(19);
                break;
        }

        ShareNetWork.centersenddata.calllogout(this);
        AutoFade.LoadLevel("Login", 0.5f, 0.2f, Color.clear);
    }

    public void CancelLogOut()
    {
        isDialog = false;
        panelLogout.SetActive(false);
    }

    /// <summary>
    /// While the tutorial runs (status 0) it advances to step 12. Screen 1 is pushed so Escape from
    /// Menu2 returns to Menu1, and the online counts are requested again for the room labels.
    /// </summary>
    public void ButtonMenu11()
    {
        SoundManager.instance.PlayEfxClicked();
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            FindObjectOfType<TutorialBida>().NextStepAndShow(12);
        }

        NavgatorScreen.AddScreen(1);
        SwitchMenu2();
        HideMenu();
        ShareNetWork.centersenddata.callsoluongonline(this);
    }

    /// <summary>
    /// Advances the tutorial to step 9 when it is running, then opens LuckyBox with screen 1 as its
    /// return point.
    /// </summary>
    public void ButtonMenu12()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            FindObjectOfType<TutorialBida>().NextStep(9);
        }

        NavgatorScreen.AddScreen(1);
        AutoFade.LoadLevel("LuckyBox", 0.5f, 0.2f, Color.clear);
    }

    public void ButtonMenu13()
    {
        SoundManager.instance.PlayEfxChangeScene();
        Application.OpenURL("https://fanpage.example/gameclub/");
    }

    public void ButtonMenu14()
    {
        SoundManager.instance.PlayEfxClicked();
        print("Menu 14");
    }

    /// <summary>
    /// A tap on an expanded card collapses it. Otherwise room 1 opens room selection with bigroomid
    /// 0 and no entry requirement check.
    /// </summary>
    public void ButtonMenu21()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (currIndexMenu2 == 1 && isButton1)
        {
            MenuEffect(1);
        }
        else
        {
            if (PlayerPrefs.GetInt("TutorialStatus") == 0)
            {
                FindObjectOfType<TutorialBida>().NextStep(13);
            }

            ShareNetWork.player.bigroomid = 0;
            NavgatorScreen.AddScreen(currScreen);
            AutoFade.LoadLevel("ChonPhong", 0.5f, 0.2f, Color.clear);
        }
    }

    /// <summary>
    /// Rooms 2 to 4 first pass CheckRequimentRoom, which already shows the reason when entry is
    /// refused; bigroomid is the card number minus one.
    /// </summary>
    public void ButtonMenu22()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (currIndexMenu2 == 2 && isButton2)
        {
            MenuEffect(2);
        }
        else
        {
            if (!CheckRequimentRoom(2))
                return;

            ShareNetWork.player.bigroomid = 1;
            NavgatorScreen.AddScreen(currScreen);
            AutoFade.LoadLevel("ChonPhong", 0.5f, 0.2f, Color.clear);
        }
    }

    public void ButtonMenu23()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (currIndexMenu2 == 3 && isButton3)
        {
            MenuEffect(3);
        }
        else
        {
            if (!CheckRequimentRoom(3))
                return;

            ShareNetWork.player.bigroomid = 2;
            NavgatorScreen.AddScreen(currScreen);
            AutoFade.LoadLevel("ChonPhong", 0.5f, 0.2f, Color.clear);
        }
    }

    public void ButtonMenu24()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (currIndexMenu2 == 4 && isButton4)
        {
            MenuEffect(4);
        }
        else
        {
            if (!CheckRequimentRoom(4))
                return;

            ShareNetWork.player.bigroomid = 3;
            NavgatorScreen.AddScreen(currScreen);
            AutoFade.LoadLevel("ChonPhong", 0.5f, 0.2f, Color.clear);
        }
    }

    /// <summary>
    /// The ButtonInfo2x handlers only flip their card to show or hide its description.
    /// </summary>
    public void ButtonInfo21()
    {
        SoundManager.instance.PlayEfxClicked();
        MenuEffect(1);
    }

    public void ButtonInfo22()
    {
        SoundManager.instance.PlayEfxClicked();
        MenuEffect(2);
    }

    public void ButtonInfo23()
    {
        SoundManager.instance.PlayEfxClicked();
        MenuEffect(3);
    }

    public void ButtonInfo24()
    {
        SoundManager.instance.PlayEfxClicked();
        MenuEffect(4);
    }

    /// <summary>
    /// Reads room requirements from entries 1 to 3 of the "listInviteData" set. An empty pref, room
    /// 1 or any other number returns false, which is why ButtonMenu21 never calls this.
    /// </summary>
    private bool CheckRequimentRoom(int room)
    {
        var userbidaset = PlayerPrefs.GetString("listInviteData");
        if (userbidaset != "")
        {
            var node = CommonFunction.ConvertStrJSONToArrayList(userbidaset)[0] as JSONNode;
            int langId = GlobalVariable.Instance.indexLanguage;
            switch (room)
            {
                case 1:
                    break;
                case 2:
                    var node2 = node[1];
                    return RequimentCompareAndNoti(node2, CommonFunction.GetLevel(ShareNetWork.player.xp),
                        ShareNetWork.player.money, ShareNetWork.player.jewel, ShareNetWork.player.vip,
                        DefineLanguage.MenuMenu22[langId]);
                case 3:
                    var node3 = node[2];
                    return RequimentCompareAndNoti(node3, CommonFunction.GetLevel(ShareNetWork.player.xp),
                        ShareNetWork.player.money, ShareNetWork.player.jewel, ShareNetWork.player.vip,
                        DefineLanguage.MenuMenu23[langId]);
                case 4:
                    var node4 = node[3];
                    return RequimentCompareAndNoti(node4, CommonFunction.GetLevel(ShareNetWork.player.xp),
                        ShareNetWork.player.money, ShareNetWork.player.jewel, ShareNetWork.player.vip, "VIP");
            }
        }
        else
        {
            return false;
        }
        return false;
    }

    /// <summary>
    /// Checks level, gold, diamonds and VIP in that order, and the first unmet one shows its notice
    /// and returns false. Example: a room needing level 5 checked against a level-3 player reports
    /// only the level.
    /// </summary>
    private bool RequimentCompareAndNoti(JSONNode node, int level, long money, long diamond, int vip, string roomName)
    {
        int langId = GlobalVariable.Instance.indexLanguage;
        if (node["level"].AsInt > level)
        {
            notiMessage.ShowNotification(string.Format(DefineLanguage.TypeRoomRQLevel[langId], node["level"].AsInt,
                roomName));
            return false;
        }
        if (node["money"].AsDouble > money)
        {
            notiMessage.ShowNotification(string.Format(DefineLanguage.TypeRoomRQGold[langId],
                CommonFunction.FormatGold((long)node["money"].AsDouble), roomName));
            return false;
        }
        if (node["jewel"].AsDouble > diamond)
        {
            notiMessage.ShowNotification(string.Format(DefineLanguage.TypeRoomRQDiamond[langId],
                CommonFunction.FormatGold(node["jewel"].AsInt), roomName));
            return false;
        }
        if (node["vip"].AsInt > vip)
        {
            notiMessage.ShowNotification(DefineLanguage.TypeRoomRQVIP[langId]);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Tapping the expanded card flips it back; tapping another card expands it and collapses the
    /// previous one. Example: at start currIndexMenu2 is 0, so tapping card 2 expands it and the
    /// collapse call for 0 does nothing.
    /// </summary>
    private void MenuEffect(int indexMenu)
    {
        if (indexMenu == currIndexMenu2)
        {
            if (isForward)
            {
                isForward = false;
                PlayReveseMenu2(indexMenu);
            }
            else
            {
                isForward = true;
                PlayForwardMenu2(indexMenu);
            }
        }
        else
        {
            isForward = true;
            PlayForwardMenu2(indexMenu);
            PlayReveseMenu2(currIndexMenu2);
        }

        currIndexMenu2 = indexMenu;
    }

    /// <summary>
    /// Marks the card as expanded and starts its rotation tween. DelayForward swaps the visible
    /// children partway through the turn.
    /// </summary>
    private void PlayForwardMenu2(int indexMenu)
    {
        switch (indexMenu)
        {
            case 1:
                isButton1 = true;
                break;
            case 2:
                isButton2 = true;
                break;
            case 3:
                isButton3 = true;
                break;
            case 4:
                isButton4 = true;
                break;
        }

        listButtonMenu2[indexMenu - 1].GetComponent<TweenRotation>().PlayForward();
        StartCoroutine(DelayForward(indexMenu));
    }

    /// <summary>
    /// After 0.4 seconds the front face children are hidden and the description child is shown.
    /// Card 4 keeps its description at child 2, the others at child 3.
    /// </summary>
    private IEnumerator DelayForward(int indexMenu)
    {
        yield return new WaitForSeconds(0.4f);
        if (indexMenu != 4)
        {
            listButtonMenu2[indexMenu - 1].transform.GetChild(0).gameObject.SetActive(false);
            listButtonMenu2[indexMenu - 1].transform.GetChild(1).gameObject.SetActive(false);
            listButtonMenu2[indexMenu - 1].transform.GetChild(2).gameObject.SetActive(false);
            listButtonMenu2[indexMenu - 1].transform.GetChild(3).gameObject.SetActive(true);
            listButtonMenu2[indexMenu - 1].transform.GetChild(4).gameObject.SetActive(false);
        }
        else
        {
            listButtonMenu2[indexMenu - 1].transform.GetChild(0).gameObject.SetActive(false);
            listButtonMenu2[indexMenu - 1].transform.GetChild(1).gameObject.SetActive(false);
            listButtonMenu2[indexMenu - 1].transform.GetChild(2).gameObject.SetActive(true);
            listButtonMenu2[indexMenu - 1].transform.GetChild(3).gameObject.SetActive(false);
            listButtonMenu2[indexMenu - 1].transform.GetChild(4).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Marks the card as collapsed. The index-0 guard covers the first MenuEffect call, when no
    /// card has been expanded yet.
    /// </summary>
    private void PlayReveseMenu2(int indexMenu)
    {
        switch (indexMenu)
        {
            case 1:
                isButton1 = false;
                break;
            case 2:
                isButton2 = false;
                break;
            case 3:
                isButton3 = false;
                break;
            case 4:
                isButton4 = false;
                break;
        }

        if (indexMenu != 0)
        {
            listButtonMenu2[indexMenu - 1].GetComponent<TweenRotation>().PlayReverse();
            StartCoroutine(DelayRevese(indexMenu));
        }
    }

    /// <summary>
    /// After 0.5 seconds this restores the front face, reversing exactly the child layout chosen in
    /// DelayForward.
    /// </summary>
    private IEnumerator DelayRevese(int indexMenu)
    {
        yield return new WaitForSeconds(0.5f);
        if (indexMenu != 4)
        {
            listButtonMenu2[indexMenu - 1].transform.GetChild(0).gameObject.SetActive(true);
            listButtonMenu2[indexMenu - 1].transform.GetChild(1).gameObject.SetActive(true);
            listButtonMenu2[indexMenu - 1].transform.GetChild(2).gameObject.SetActive(true);
            listButtonMenu2[indexMenu - 1].transform.GetChild(3).gameObject.SetActive(false);
            listButtonMenu2[indexMenu - 1].transform.GetChild(4).gameObject.SetActive(true);
        }
        else
        {
            listButtonMenu2[indexMenu - 1].transform.GetChild(0).gameObject.SetActive(true);
            listButtonMenu2[indexMenu - 1].transform.GetChild(1).gameObject.SetActive(true);
            listButtonMenu2[indexMenu - 1].transform.GetChild(2).gameObject.SetActive(false);
            listButtonMenu2[indexMenu - 1].transform.GetChild(3).gameObject.SetActive(true);
            listButtonMenu2[indexMenu - 1].transform.GetChild(4).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Advances the tutorial to step 7 while it is running, then opens InfoAcc with screen ids
    /// pushed as the return route.
    /// </summary>
    public void GoInfoUser()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            FindObjectOfType<TutorialBida>().NextStep(7);
        }

        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(6);
        AutoFade.LoadLevel("InfoAcc", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Waits for the cached avatar through CoroutineWithData and wraps the whole texture as a
    /// sprite with its pivot at the corner.
    /// </summary>
    private IEnumerator LoadAvataFB()
    {
        var cd = new CoroutineWithData(this,
            CacheAvataFriend.GetAvata(ShareNetWork.player.userid, ShareNetWork.player.nick, string.Empty));
        yield return cd.coroutine;

        var result = cd.result as Texture2D;
        imageAvata.sprite2D = Sprite.Create(result, new Rect(0, 0, result.width, result.height), Vector2.zero);
    }

    private IEnumerator LoadAvataFBInvite(int userId, string nick)
    {
        var cd = new CoroutineWithData(this, CacheAvataFriend.GetAvata(userId, nick, string.Empty));
        yield return cd.coroutine;

        var result = cd.result as Texture2D;
        avataInvite.GetComponent<UI2DSprite>().sprite2D = Sprite.Create(result,
            new Rect(0, 0, result.width, result.height), Vector2.zero);
    }

    /// <summary>
    /// Same as LoadAvataFBInvite but looks the avatar up by avatar id, with an empty nick.
    /// </summary>
    private IEnumerator LoadAvataGuestAndAccInvite(int userId, string avataId)
    {
        var cd = new CoroutineWithData(this, CacheAvataFriend.GetAvata(userId, string.Empty, avataId));
        yield return cd.coroutine;

        var result = cd.result as Texture2D;
        avataInvite.GetComponent<UI2DSprite>().sprite2D = Sprite.Create(result,
            new Rect(0, 0, result.width, result.height), Vector2.zero);
    }

    private IEnumerator LoadAvataGuestAndAcc()
    {
        var cd = new CoroutineWithData(this,
            CacheAvataFriend.GetAvata(ShareNetWork.player.userid, string.Empty, ShareNetWork.player.avatar));
        yield return cd.coroutine;

        var result = cd.result as Texture2D;
        imageAvata.sprite2D = Sprite.Create(result, new Rect(0, 0, result.width, result.height), Vector2.zero);
    }

    /// <summary>
    /// Facebook accounts load the avatar by nick; ZalraVan and guest accounts load it by avatar id.
    /// An empty name falls back to "Player" plus the user id.
    /// </summary>
    private void LoadingBasicUserInfo()
    {
        switch (UserAuth.loginType)
        {
            case UserAuth.LoginType.Facebook:
                StartCoroutine(LoadAvataFB());
                break;
            case UserAuth.LoginType.ZalraVan:
                StartCoroutine(LoadAvataGuestAndAcc());
                break;
            case UserAuth.LoginType.Guest:
                StartCoroutine(LoadAvataGuestAndAcc());
                break;
        }

        labelAccName.text = ShareNetWork.player.name == "" ? "Player" + ShareNetWork.player.userid : ShareNetWork.player.name;
        sliderExp.value = CommonFunction.GetCurPerXP(ShareNetWork.player.xp);
        labelLevel.text = CommonFunction.GetLevel(ShareNetWork.player.xp).ToString();
        ChangeValueGoldAndDiamon(ShareNetWork.player.money, ShareNetWork.player.jewel);

        // VIP counts only while CommonFunction.CalculateTimeRemainingVip() is positive, otherwise
        // level 0 hides the badge; levels 1 to 3 pick their icon, and any other value leaves the
        // badge as it was.
        switch (CommonFunction.CalculateTimeRemainingVip() > 0 ? ShareNetWork.player.vip : 0)
        {
            case 0:
                vipImage.SetActive(false);
                spriteIcon.gameObject.SetActive(false);
                break;
            case 1:
                vipImage.SetActive(true);
                spriteIcon.gameObject.SetActive(true);
                spriteIcon.spriteName = "VIP Green1";
                break;
            case 2:
                vipImage.SetActive(true);
                spriteIcon.gameObject.SetActive(true);
                spriteIcon.spriteName = "VIP Pink2";
                break;
            case 3:
                vipImage.SetActive(true);
                spriteIcon.gameObject.SetActive(true);
                spriteIcon.spriteName = "VIP Red 3";
                break;
        }
    }

    public void ButtonFriend()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(7);
        AutoFade.LoadLevel("Friend", 0.5f, 0.2f, Color.clear);
    }

    public void ButtonAchiment()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(29);
        AutoFade.LoadLevel("MailBox", 0.5f, 0.2f, Color.clear);
    }

    public void ButtonRank()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(26);
        AutoFade.LoadLevel("Ranking", 0.5f, 0.2f, Color.clear);
    }

    public void ButtonShop()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            FindObjectOfType<TutorialBida>().NextStep(2);
        }

        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(9);
        AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Chat is queued, so if a deal or reward box is already at the head, GetDialogQueue hides the
    /// chat panel again until the earlier dialogs close. On Menu2 the room list is hidden behind
    /// the chat.
    /// </summary>
    public void ButtonChat()
    {
        SoundManager.instance.PlayEfxClicked();
        panelChat.SetActive(true);
        AddDialogQueue(DialogType.Chat);

        if (currScreen == 2)
        {
            menu2.SetActive(false);
        }

        GetDialogQueue();
    }

    /// <summary>
    /// Dequeues the head entry, which is the chat while it is showing, restores the room list on
    /// Menu2 and shows the next queued dialog.
    /// </summary>
    public void ButtonCloseChat()
    {
        SoundManager.instance.PlayEfxClicked();
        panelChat.SetActive(false);
        RemoveDialogQueue();
        if (currScreen == 2)
        {
            menu2.SetActive(true);
        }

        chat.HideChat();

        GetDialogQueue();
    }

    public void ButtonDoiThuong()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.AddScreen(currScreen);
        NavgatorScreen.AddScreen(32);
        AutoFade.LoadLevel("ChangeAwardP", 0.5f, 0.2f, Color.clear);
    }

    public void ShareToFriendFB()
    {
        SoundManager.instance.PlayEfxClicked();
        print("Share");
        FB.FeedShare(
            string.Empty,
            new Uri("http://facebook.com"),
            "Circle",
            "Touch to stop circle",
            "Funny and hardly to hight score, try play! Just for fun.",
            new Uri("https://images.example/share/banner.jpg"),
            string.Empty,
            HandleResult);
    }

    /// <summary>
    /// Reports failure for a null result, an error or an empty raw result; a cancel gets its own
    /// message; success needs a non-empty RawResult.
    /// </summary>
    private void HandleResult(IResult result)
    {
        if (result == null)
        {
            notiMessage.ShowNotification(DefineLanguage.FBShareFail[GlobalVariable.Instance.indexLanguage]);
        }
        else if (!string.IsNullOrEmpty(result.Error))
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
    /// When the player is already on Facebook, auto-login is cleared so they reach the login
    /// screen. From another account type isRelogin is set before the switch. The same pattern is
    /// used by the ZalraVan and guest buttons.
    /// </summary>
    public void ButtonFBAcc()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (UserAuth.loginType == UserAuth.LoginType.Facebook)
            PlayerPrefs.SetString("LoginTypeAuto", string.Empty);
        else
            UserAuth.isRelogin = true;
        LogOut(UserAuth.LoginType.Facebook);
    }

    public void ButtonZalraVanAcc()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (UserAuth.loginType == UserAuth.LoginType.ZalraVan)
            PlayerPrefs.SetString("LoginTypeAuto", string.Empty);
        else
            UserAuth.isRelogin = true;
        LogOut(UserAuth.LoginType.ZalraVan);
    }

    public void ButtonGuest()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (UserAuth.loginType == UserAuth.LoginType.Guest)
            PlayerPrefs.SetString("LoginTypeAuto", string.Empty);
        else
            UserAuth.isRelogin = true;
        LogOut(UserAuth.LoginType.Guest);
    }

    public void ButtonPassword()
    {
        SoundManager.instance.PlayEfxClicked();
        panelResetPw.SetActive(true);
        isDialog = true;
    }

    public void ButtonEmail()
    {
        SoundManager.instance.PlayEfxClicked();
        panelChangeEmail.SetActive(true);
        currEmail.text = ShareNetWork.player.email;
        isDialog = true;
    }

    public void ButtonChangePhone()
    {
        SoundManager.instance.PlayEfxClicked();
        panelChangePhone.SetActive(true);
        currPhone.text = ShareNetWork.player.sdt;
        isDialog = true;
    }

    public void CancelChangePhone()
    {
        SoundManager.instance.PlayEfxClicked();
        panelChangePhone.SetActive(false);
        notiMessage.countTimeDeActiveNoti = -1;
        isDialog = false;
    }

    public void ButtonTutorial()
    {
        SoundManager.instance.PlayEfxChangeScene();
        PanelTutorial.curState = PanelTutorial.TutState.Tut;
        NavgatorScreen.AddScreen(currScreen);
        currScreen = 4;
        currMenu = MenuState.Tutorial;
        ChangeStateMenuGame(MenuState.Tutorial);
    }

    /// <summary>
    /// The parameter goes straight to SetActive, so passing true shows every child of panelSetting.
    /// </summary>
    private void DisableOrEnableSetting(bool isDisable)
    {
        for (var i = 0; i < panelSetting.transform.childCount; i++)
            panelSetting.transform.GetChild(i).gameObject.SetActive(isDisable);
    }

    /// <summary>
    /// Stores 1 for muted and 0 for sound on, matching how InitButtonAccSetting reads "SoundGame".
    /// </summary>
    public void ButtonSound()
    {
        SoundManager.instance.PlayEfxClicked();
        if (isSoundOn)
        {
            PlayerPrefs.SetInt("SoundGame", 1);
            isSoundOn = false;
            SoundManager.instance.Mute(true);
        }
        else
        {
            PlayerPrefs.SetInt("SoundGame", 0);
            isSoundOn = true;
            SoundManager.instance.Mute(false);
        }

        ChangeButtonSound();
    }

    public void CheckBoxShowInviDialog()
    {
        SoundManager.instance.PlayEfxClicked();
        var value = checkedBoxShowInviDialog.GetComponent<UIToggle>().value;
        if (value)
        {
            isShowDialogInvi = true;
        }
        else
        {
            isShowDialogInvi = false;
        }

        // Stores 0 for show and 1 for hide, so a missing key, read as 0, keeps invites visible.
        PlayerPrefs.SetInt("ShowInviteDialog", isShowDialogInvi ? 0 : 1);
    }

    private void InitVariableSetting()
    {
    }

    /// <summary>
    /// The button for the current account type gets the "tat" sprite and the log-out label, and the
    /// other two get the login label. Change email and change password rows are shown only for
    /// ZalraVan accounts.
    /// </summary>
    private void InitButtonAccSetting()
    {
        switch (UserAuth.loginType)
        {
            case UserAuth.LoginType.Guest:
                itemChangeEmail.SetActive(false);
                itemChangePw.SetActive(false);
                buttonAccFB.GetComponent<UISprite>().spriteName = "share - face";
                buttonAccZalraVan.GetComponent<UISprite>().spriteName = "ZALRAVAN";
                buttonAccGuest.GetComponent<UISprite>().spriteName = "tat";
                buttonAccFB.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLabelLogin[GlobalVariable.Instance.indexLanguage];
                buttonAccZalraVan.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLabelLogin[GlobalVariable.Instance.indexLanguage];
                buttonAccGuest.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLogOut[GlobalVariable.Instance.indexLanguage];
                break;
            case UserAuth.LoginType.ZalraVan:
                itemChangeEmail.SetActive(true);
                itemChangePw.SetActive(true);
                buttonAccFB.GetComponent<UISprite>().spriteName = "share - face";
                buttonAccZalraVan.GetComponent<UISprite>().spriteName = "tat";
                buttonAccGuest.GetComponent<UISprite>().spriteName = "Tai khoan";
                buttonAccFB.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLabelLogin[GlobalVariable.Instance.indexLanguage];
                buttonAccZalraVan.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLogOut[GlobalVariable.Instance.indexLanguage];
                buttonAccGuest.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLabelLogin[GlobalVariable.Instance.indexLanguage];
                break;
            case UserAuth.LoginType.Facebook:
                itemChangeEmail.SetActive(false);

                itemChangePw.SetActive(false);
                buttonAccFB.GetComponent<UISprite>().spriteName = "tat";
                buttonAccZalraVan.GetComponent<UISprite>().spriteName = "ZALRAVAN";
                buttonAccGuest.GetComponent<UISprite>().spriteName = "Tai khoan";
                buttonAccFB.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLogOut[GlobalVariable.Instance.indexLanguage];
                buttonAccZalraVan.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLabelLogin[GlobalVariable.Instance.indexLanguage];
                buttonAccGuest.transform.GetChild(0).GetComponent<UILabel>().text =
                    DefineLanguage.SettingLabelLogin[GlobalVariable.Instance.indexLanguage];
                break;
        }

        // Re-enables the parent UIGrid after rows were shown or hidden above.
        itemChangeEmail.transform.parent.GetComponent<UIGrid>().enabled = true;
        var time = PlayerPrefs.GetInt("SoundGame");
        if (time == 0)
        {
            isSoundOn = true;
        }
        else
        {
            isSoundOn = false;
        }

        ChangeButtonSound();
        var isShowInviteDialog = PlayerPrefs.GetInt("ShowInviteDialog");
        if (isShowInviteDialog == 0)
        {
            isShowDialogInvi = true;
        }
        else
        {
            isShowDialogInvi = false;
        }

        checkedBoxShowInviDialog.GetComponent<UIToggle>().value = isShowDialogInvi;
    }

    /// <summary>
    /// Labels show the action a tap will take: while sound is on the button offers to turn it off.
    /// </summary>
    private void ChangeButtonSound()
    {
        buttonSound.GetComponent<UIButton>().normalSprite = isSoundOn ? "tat" : "share - face";
        buttonSound.transform.GetChild(0).GetComponent<UILabel>().text = isSoundOn
            ? DefineLanguage.SettingSoundOff[GlobalVariable.Instance.indexLanguage]
            : DefineLanguage.SettingSoundOn[GlobalVariable.Instance.indexLanguage];
    }

    /// <summary>
    /// SwitchScreenById restores, and pops, the top screen, but Menu1 is then forced anyway. The
    /// head of the dialog queue is also dropped before the next one is shown.
    /// </summary>
    public void BackToMenu()
    {
        SoundManager.instance.PlayEfxChangeScene();
        print("Back to menu");
        panelLoading.StopLoad();
        var screen = NavgatorScreen.PeekScreen();
        SwitchScreenById(screen);
        ChangeStateMenuGame(MenuState.Menu1);
        panelStatus.SetActive(true);
        panelFacebook.SetActive(false);

        RemoveDialogQueue();
        GetDialogQueue();
    }

    /// <summary>
    /// The request is sent only when validation passes. The reply comes through donedoimatkhau or
    /// exceptionsetting and is handled in Update.
    /// </summary>
    public void ChangePassWord()
    {
        SoundManager.instance.PlayEfxClicked();
        if (ValidResetPasswordAccount())
        {
            ShareNetWork.centersenddata.calldoimatkhau(this, inputOldPw.value, inputNewPw.value);
        }
    }

    public void CancelChangePassWord()
    {
        SoundManager.instance.PlayEfxClicked();
        panelResetPw.SetActive(false);
        notiMessage.countTimeDeActiveNoti = -1;
        isDialog = false;
    }

    private void ClearChangePasswordDialog()
    {
        inputOldPw.value = string.Empty;
        inputNewPw.value = string.Empty;
        inputReNewPw.value = string.Empty;
    }

    /// <summary>
    /// ValidInput.ValidPassword returns an empty string when the input is valid, and otherwise a
    /// message that is shown as is. Old password, new password and their match are checked in that
    /// order.
    /// </summary>
    private bool ValidResetPasswordAccount()
    {
        var validOldPassword = ValidInput.ValidPassword(inputOldPw.value);
        if (validOldPassword != string.Empty)
        {
            notiMessage.ShowNotification(validOldPassword);
            return false;
        }

        var validNewPassword = ValidInput.ValidPassword(inputNewPw.value);
        if (validNewPassword != string.Empty)
        {
            notiMessage.ShowNotification(validNewPassword);
            return false;
        }

        if (!inputNewPw.value.Equals(inputReNewPw.value))
        {
            notiMessage.ShowNotification(
                DefineLanguage.NotifyRePassWrong[GlobalVariable.Instance.indexLanguage]);
            return false;
        }

        return true;
    }

    public void ChangeEmail()
    {
        SoundManager.instance.PlayEfxClicked();
        if (ValidChangeEmail())
        {
            ShareNetWork.centersenddata.calldoiemail(this, inputPasswordEmail.value, inputEmail.value);
        }
    }

    public void CancelChangeEmail()
    {
        SoundManager.instance.PlayEfxClicked();
        panelChangeEmail.SetActive(false);
        notiMessage.countTimeDeActiveNoti = -1;
        isDialog = false;
    }

    private void ClearEmailDialog()
    {
        inputEmail.value = string.Empty;
        inputPasswordEmail.value = string.Empty;
    }

    /// <summary>
    /// Blank email, email format and password are checked in that order; the first failure stops
    /// validation.
    /// </summary>
    private bool ValidChangeEmail()
    {
        if (inputEmail.value.Trim().Length == 0)
        {
            notiMessage.ShowNotification(
                DefineLanguage.NotifyEmailBlank[GlobalVariable.Instance.indexLanguage]);
            return false;
        }

        if (!ValidInput.ValidEmail(inputEmail.value))
        {
            notiMessage.ShowNotification(
                DefineLanguage.NotifyWrongEmail[GlobalVariable.Instance.indexLanguage]);
            return false;
        }

        var passwordValid = ValidInput.ValidPassword(inputPasswordEmail.value);
        if (passwordValid != string.Empty)
        {
            notiMessage.ShowNotification(passwordValid);
            return false;
        }

        return true;
    }

    /// <summary>
    /// The phone change goes through PoolAPI rather than the socket; the loading panel stays up
    /// until OnDoneChangePhone stops it.
    /// </summary>
    public void ChangePhone()
    {
        SoundManager.instance.PlayEfxClicked();
        if (ValidChangePhone())
        {
            panelLoading.StartLoading();
            var poolApi = FindObjectOfType<PoolAPI>();
            poolApi.ExecutePhoneNumber(inputPhone.value, OnDoneChangePhone);
        }
    }

    private void OnDoneChangePhone(string result)
    {
        isDialog = false;
        panelLoading.StopLoad();
        panelChangePhone.SetActive(false);

        // Takes the text after the first colon of the reply as the new number, so the reply must
        // contain a colon.
        currPhone.text = result.Split(':')[1];
        inputPhone.value = null;
        ShareNetWork.player.sdt = currPhone.text;
        phoneNumber.text = DefineLanguage.SettingLabelPhoneNumber[GlobalVariable.Instance.indexLanguage] + " : " +
                           ShareNetWork.player.sdt;
    }

    private bool ValidChangePhone()
    {
        if (inputPhone.value.Trim().Length == 0)
        {
            notiMessage.ShowNotification(
                DefineLanguage.NotifyPhoneBlank[GlobalVariable.Instance.indexLanguage]);
            return false;
        }

        if (!ValidInput.ValidPhone(inputPhone.value))
        {
            notiMessage.ShowNotification(
                DefineLanguage.NotifyWrongPhone[GlobalVariable.Instance.indexLanguage]);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns from the Facebook panel to the status panel on Menu1, or otherwise shows all
    /// settings children again.
    /// </summary>
    public void ButtonBackToSetting()
    {
        panelFacebook.SetActive(false);
        if (currMenu == MenuState.Menu1)
            panelStatus.SetActive(true);
        else
            DisableOrEnableSetting(true);
    }

    /// <summary>
    /// The parameter hides the field of the same name, so this never sets the field; SwitchMenu1
    /// and SwitchMenu2 set it, and Setting and Tutorial set it before calling here.
    /// </summary>
    private void ChangeStateMenuGame(MenuState currMenu)
    {
        panelLoading.StopLoad();
        switch (currMenu)
        {
            case MenuState.Menu1:
                panelStatus.SetActive(true);
                SwitchMenu1();
                panelSetting.SetActive(false);
                panelTutorial.SetActive(false);
                panelFacebook.SetActive(false);
                isCloseMenu = true;
                break;
            case MenuState.Menu2:
                panelStatus.SetActive(true);
                SwitchMenu2();
                panelSetting.SetActive(false);
                panelTutorial.SetActive(false);
                isCloseMenu = true;
                break;
            // The settings and tutorial pages hide both menus, both header buttons, the menu panel
            // and the status panel. isCloseMenu is left unchanged, so the next ShowMenu may only
            // hide the panel.
            case MenuState.Setting:
                panelSetting.SetActive(true);
                menu1.SetActive(false);
                menu2.SetActive(false);
                menuButton.SetActive(false);
                backButton.SetActive(false);
                menuPanel.SetActive(false);
                panelStatus.SetActive(false);
                phoneNumber.text = DefineLanguage.SettingLabelPhoneNumber[GlobalVariable.Instance.indexLanguage] +
                                   " : " + ShareNetWork.player.sdt;
                StartCoroutine(DelayResetSetting());
                break;
            case MenuState.Tutorial:
                panelTutorial.SetActive(true);
                menu1.SetActive(false);
                menu2.SetActive(false);
                menuButton.SetActive(false);
                backButton.SetActive(false);
                menuPanel.SetActive(false);
                panelStatus.SetActive(false);
                panelSetting.SetActive(false);
                break;
        }
    }

    private IEnumerator DelayResetSetting()
    {
        yield return new WaitForSeconds(0.3f);
    }

    //============================== Server BIDA ====================================
    public void donesoluongonline(int[] soluong)
    {
        onlineBida = soluong;
        isReceived = true;
    }

    public void donelogout()
    {
        doneLogout = true;
    }

    /// <summary>
    /// First link of the badge chain: OnDoneLoadDataNumMails counts unread mail and then calls
    /// loadRewardData.
    /// </summary>
    private void loadNumMails()
    {
        var poolApi = FindObjectOfType<PoolAPI>();
        poolApi.ExecuteMail(OnDoneLoadDataNumMails, ShareNetWork.player.userid);
    }

    /// <summary>
    /// A mail counts as unread while no key "createTime/id/userid" has been recorded for it through
    /// CommonFunction.checkKey.
    /// </summary>
    private void OnDoneLoadDataNumMails(ArrayList result)
    {
        for (var i = 0; i < result.Count; i++)
        {
            var json = result[i] as JSONNode;
            var date = json["createTime"].Value;
            var id = json["id"].AsInt;
            var key = date + "/" + id + "/" + ShareNetWork.player.userid;
            if (!CommonFunction.checkKey(key))
                newMail++;
        }

        loadRewardData();
    }

    private void OnErrorLoadDataNumMails()
    {
    }

    //==============Reward==============
    public void loadRewardData()
    {
        var poolApi = FindObjectOfType<PoolAPI>();
        poolApi.ExecuteReward(OnDoneLoadDataReward);
    }

    /// <summary>
    /// Adds each reward whose trangthai is 0 and whose kl equals tong to newMail. The login-reward
    /// entry among them also supplies day and dateid, and starts the daily-box timing check once
    /// the tutorial is done.
    /// </summary>
    private void OnDoneLoadDataReward(ArrayList result)
    {
        for (var i = 0; i < result.Count; i++)
        {
            var jSON = result[i] as JSONNode;
            if (jSON["trangthai"].AsInt == 0 && jSON["kl"].AsInt == jSON["tong"].AsInt)
            {
                newMail++;
            }

            if (jSON["manv"].Value.Contains("dn_thuongdangnhap"))
            {
                if (jSON["trangthai"].AsInt == 0 && jSON["kl"].AsInt == jSON["tong"].AsInt)
                {
                    setLang();
                    day = jSON["manv"].Value;
                    dateid = jSON["dateid"].Value;
                    Debug.Log(PlayerPrefs.GetInt("TutorialStatus") + "...");
                    if (PlayerPrefs.GetInt("TutorialStatus") == 1)
                    {
                        Debug.Log("timeload");
                        loadTimeReward();
                        
                    }
                }
            }
        }

        // newMail now holds mail plus rewards, since this callback runs after the mail count.
        // Values of 9 or more show "9".
        if (newMail == 0)
        {
            numMails.text = "";
            numMails2.text = "";
            numMails.transform.parent.GetComponent<UISprite>().spriteName = "nut-hom-thu_trong";
            numMails2.transform.parent.GetComponent<UISprite>().spriteName = "nut-hom-thu_trong";
        }
        else
        {
            numMails.transform.parent.GetComponent<UISprite>().spriteName = "nut-hom-thu";
            numMails2.transform.parent.GetComponent<UISprite>().spriteName = "nut-hom-thu";
            if (newMail >= 9)
            {
                numMails.text = "9";
                numMails2.text = "9";
            }
            else
            {
                numMails.text = "" + newMail;
                numMails2.text = "" + newMail;
            }
        }
    }

    private void OnErrorLoadDataReward()
    {
    }

    private void initDataDeals()
    {
        var poolApi = FindObjectOfType<PoolAPI>();
        poolApi.ExecuteDeal(OnDoneLoadDataDeals, ShareNetWork.player.userid, ShareNetWork.channel);
    }

    /// <summary>
    /// In event mode a deal is kept only when its id matches an entry in liquangcao; the inner
    /// break stops at the first match for each entry. liquangcao is cleared afterwards, which stops
    /// checkEvent from fetching again.
    /// </summary>
    private void OnDoneLoadDataDeals(ArrayList result)
    {
        print(result.Count);
        if (isOnEvent)
        {
            for (var j = 0; j < ShareNetWork.player.liquangcao.Count; j++)
                for (var i = 0; i < result.Count; i++)
                {
                    var jSON = result[i] as JSONNode;
                    var dealsT = new Deals(jSON["id"].Value, jSON["title"].Value, jSON["image"].Value,
                        jSON["url"].Value, jSON["link"].AsInt, jSON["money"].AsInt, jSON["jewel"].AsInt,
                        jSON["vip"].AsInt, jSON["cue"].AsInt, jSON["mail"].AsInt, jSON["rank"].AsInt,
                        jSON["active"].AsInt);
                    if (ShareNetWork.player.liquangcao[j].idquangcao == jSON["id"].Value)
                    {
                        listDeals.Add(dealsT);
                        break;
                    }
                }

            ShareNetWork.player.liquangcao.Clear();
        }
        else
        {
            Debug.Log("Deal" + result);
            for (var i = 0; i < result.Count; i++)
            {
                var jSON = result[i] as JSONNode;
                var dealsT = new Deals(jSON["id"].Value, jSON["title"].Value, jSON["image"].Value, jSON["url"].Value,
                    jSON["link"].AsInt, jSON["money"].AsInt, jSON["jewel"].AsInt, jSON["vip"].AsInt, jSON["cue"].AsInt,
                    jSON["mail"].AsInt, jSON["rank"].AsInt, jSON["active"].AsInt);
                // Outside event mode only deals whose active is 1 are kept.
                if (jSON["active"].AsInt == 1)
                {
                    listDeals.Add(dealsT);
                }
            }
        }

        // Starts an image load for every deal in the static list, including deals kept from
        // earlier visits; displayDialogDeals waits for each texture.
        if (listDeals.Count > 0)
        {
            foreach (var dealsT in listDeals)
            {
                StartCoroutine(loadImage(dealsT));
            }
        }
    }

    /// <summary>
    /// On the first login of the day deals are fetched and checkDayShowDeals becomes false. On a
    /// later same-day visit a false flag means deals were fetched today: it refetches if the list
    /// is empty, or reloads the images. A true flag does nothing.
    /// </summary>
    private void reloadDialogDeals()
    {
        if (isFirstLog) //qua ngay
        {
            initDataDeals();
            checkDayShowDeals = false;
        }
        else //cung ngay
        {
            if (!checkDayShowDeals)
            {
                if (listDeals.Count == 0)
                {
                    initDataDeals();
                }
                else
                {
                    foreach (var deals in listDeals)
                    {
                        StartCoroutine(loadImage(deals));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs every second from Start. It refetches on each tick while checkDayShowDeals is true and
    /// liquangcao still has entries.
    /// </summary>
    private void checkEvent()
    {
        if (checkDayShowDeals && ShareNetWork.player.liquangcao.Count > 0)
        {
            initDataDeals();
            isOnEvent = true;
        }
    }

    /// <summary>
    /// Runs every second only after the tutorial is done. A deal pops up only on Menu1, once its
    /// texture is loaded and no other deal is showing; it is removed from the list and queued as
    /// KM.
    /// </summary>
    private void displayDialogDeals()
    {
        if (listDeals.Count > 0)
        {
            if (currMenu == MenuState.Menu1 && listDeals[0].imageTexture && !isShowDialogDeals)
            {
                tempDeals = listDeals[0];
                titleDeals.text = listDeals[0].title;
                imgDeals.sprite2D = Sprite.Create(listDeals[0].imageTexture,
                    new Rect(0, 0, listDeals[0].imageTexture.width, listDeals[0].imageTexture.height), Vector2.zero);
                listDeals.Remove(listDeals[0]);
                AddDialogQueue(DialogType.KM);
                GetDialogQueue();
                isShowDialogDeals = true;
            }

            // Once the list is empty the timer stops and the flags reset, so checkEvent may fetch
            // event deals again.
            if (listDeals.Count == 0)
            {
                CancelInvoke("displayDialogDeals");
                checkDayShowDeals = true;
                isOnEvent = false;
            }
        }
    }

    /// <summary>
    /// Cache name is "id=Deal=" plus the texture name from the URL. A cached file is used directly.
    /// Otherwise the image is downloaded and, on success, saved, and any older cached file for the
    /// same deal id is deleted and swapped in the "DealImg" list.
    /// </summary>
    private IEnumerator loadImage(Deals deals)
    {
        string fileName = deals.id + "=Deal=" + CommonFunction.GetTextureNameFromUrl(deals.image);
        var texture2D = CommonFunction.GetImageFromResouce(fileName);
        Debug.Log(fileName);
        if (texture2D == null)
        {
            var image = new WWW(deals.image);
            yield return image;
            if (image.error == null)
            {
                deals.imageTexture = image.texture;

                //xoa nguon cu
                var oldFileName = CheckImageDealChange(fileName);
                if (!string.IsNullOrEmpty(oldFileName))
                {
                    CommonFunction.DeleteFileFromResource(oldFileName);
                    DeleteFileNameDeal(oldFileName);
                    AddNewFileNameDeal(fileName);
                }
                else
                {
                    AddNewFileNameDeal(fileName);
                }

                CommonFunction.SaveImageToResource(image.texture, fileName);
            }
        }
        else
        {
            deals.imageTexture = texture2D;
            yield return null;
        }
    }

    /// <summary>
    /// Picks one destination in priority order: link, gold shop, diamond shop, VIP tab 27, cue tab
    /// 12, a mail id, then ranking. Example: a deal with both money and jewel set to 1 opens the
    /// gold shop.
    /// </summary>
    private void callGetDeals()
    {
        SoundManager.instance.PlayEfxChangeScene();

        if (tempDeals.link == 1)
        {
            Application.OpenURL(tempDeals.url);
        }
        else if (tempDeals.money == 1)
        {
            GoShopGold();
        }
        else if (tempDeals.jewel == 1)
        {
            GoShopDiamond();
        }
        else if (tempDeals.vip == 1)
        {
            NavgatorScreen.AddScreen(currScreen);
            NavgatorScreen.AddScreen(27);
            AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
        }
        else if (tempDeals.cue == 1)
        {
            NavgatorScreen.AddScreen(currScreen);
            NavgatorScreen.AddScreen(12);
            AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
        }
        else if (tempDeals.mail > 0)
        {
            PanelNoti_MailBox.idFromDeal = tempDeals.mail;
            Debug.Log(tempDeals.mail);
            ShowMessageBox();
        }
        else if (tempDeals.rank == 1)
        {
            ButtonRank();
        }
        panelDealsInfo.SetActive(false);
    }

    /// <summary>
    /// Dequeues the deal popup, shows the next queued dialog and then immediately tries to queue
    /// the next deal.
    /// </summary>
    private void closeDeals()
    {
        SoundManager.instance.PlayEfxClicked();
        RemoveDialogQueue();
        GetDialogQueue();
        isShowDialogDeals = false;
        displayDialogDeals();
    }

    public void donedoimatkhau(string message)
    {
        isServerSuccess = true;
        messageServer = message;
    }

    public void donedoiemail(string message)
    {
        isServerSuccess = true;
        messageServer = message;
    }

    public void exceptionsetting(string message)
    {
        isErrorServer = true;
        messageServer = message;
    }

    /// <summary>
    /// "DealImg" is a list of names each followed by ':'. Prefixing ':' lets the first name match
    /// too. Example: "a:b:" becomes ":a:b:", removing "a" gives ":b:", and Substring(1) leaves
    /// "b:".
    /// </summary>
    private void DeleteFileNameDeal(string fileName)
    {
        var dealsImg = PlayerPrefs.GetString("DealImg");
        dealsImg = (":" + dealsImg).Replace(":" + fileName + ":", ":").Substring(1);
        PlayerPrefs.SetString("DealImg", dealsImg);
    }

    /// <summary>
    /// Appends only when ":name:" is not already present, keeping every name followed by a colon.
    /// </summary>
    private void AddNewFileNameDeal(string fileName)
    {
        var dealsImg = PlayerPrefs.GetString("DealImg");
        print(dealsImg);
        if ((":" + dealsImg).IndexOf(":" + fileName + ":") == -1)
        {
            dealsImg += fileName + ":";
            PlayerPrefs.SetString("DealImg", dealsImg);
        }
    }

    /// <summary>
    /// Returns the cached name stored for the same deal id when it differs from fileName. Example:
    /// for "5=Deal=new.png" with list "3=Deal=a.png:5=Deal=old.png:", ":5=" is found at 13 in the
    /// prefixed string. The extra ':' makes 13 the start of "5=..." in the plain list, so it reads
    /// "5=Deal=old.png" up to the next colon.
    /// </summary>
    private string CheckImageDealChange(string fileName)
    {
        var fileNames = fileName.Split('=');
        var dealsImg = PlayerPrefs.GetString("DealImg");
        if (dealsImg != string.Empty)
        {
            var index = (":" + dealsImg).IndexOf(":" + fileNames[0] + "=");
            if (index != -1)
            {
                var oldFileName = string.Empty;
                for (var i = index; i < dealsImg.Length; i++)
                {
                    if (dealsImg[i] == ':') break;
                    oldFileName += dealsImg[i];
                }

                if (!fileName.Equals(oldFileName))
                {
                    return oldFileName;
                }

                return string.Empty;
            }
        }

        return string.Empty;
    }

    //=============Reward=============
    public void loadTimeReward()
    {
        var poolApi = FindObjectOfType<PoolAPI>();
        poolApi.ExecuteTimeNow(OnDoneLoadDataTimeShow);
    }

    /// <summary>
    /// A failed parse leaves 0. The box loads when no time is stored for this user or at least
    /// TIME_DAY has passed. Example: stored 1,000 and now 86,401,000 gives exactly 86,400,000, so
    /// it loads and stores the new time.
    /// </summary>
    public void OnDoneLoadDataTimeShow(string time)
    {
        long timeD = 0;
        long.TryParse(time, out timeD);

        if (PlayerPrefs.GetString("TimeLoadReward" + ShareNetWork.player.userid) != string.Empty)
        {
            print("no show");
            deltaTime = timeD -
                        long.Parse(PlayerPrefs.GetString("TimeLoadReward" + ShareNetWork.player.userid));
        }

        if (deltaTime >= TIME_DAY ||
            PlayerPrefs.GetString("TimeLoadReward" + ShareNetWork.player.userid) == string.Empty)
        {
            Debug.Log("load!");
            PlayerPrefs.SetString("TimeLoadReward" + ShareNetWork.player.userid, timeD + "");
            loadDailyReward();
        }
    }

    public void OnLoadFailDataTimeShow()
    {
    }

    /// <summary>
    /// 1000 × 60 × 60 × 24 = 86,400,000, so server times are treated as milliseconds. deltaTime
    /// starts at one day so the check passes until a stored time replaces it.
    /// </summary>
    private const long TIME_DAY = 1000 * 60 * 60 * 24;
    private static long deltaTime = TIME_DAY;

    public void loadDailyReward()
    {
        var poolApi = FindObjectOfType<PoolAPI>();
        poolApi.ExecuteDailyReward(OnDoneLoadDataDailyReward, OnDoneLoadDataDailyReward);
    }

    /// <summary>
    /// Cards before the reward day are greyed, the card equal to it is lit and labeled today, and
    /// later cards use the default look. The local day hides the field, so the comparison uses
    /// this.day. ItemCard needs at least as many entries as the JSON has cards.
    /// </summary>
    private void OnDoneLoadDataDailyReward(ArrayList result)
    {
        var json = result[0] as JSONNode;
        for (var i = 0; i < json.Count; i++)
        {
            var card = json[i];
            var day = card["id"].Value;
            var money = (long) card["money"].AsDouble;
            var jewel = (long) card["jewel"].AsDouble;
            int compare;
            // string.Compare is culture-sensitive, not ordinal. Example with this.day "X3": "X2"
            // gives below 0 (grey), "X3" gives 0 (lit), "X4" gives above 0 (default).
            compare = string.Compare(day, this.day);
            ItemCard[i].transform.GetChild(2).gameObject.SetActive(true);
            if (compare <= 0)
            {
                //set item card number 1,2 3 LowLight
                ItemCard[i].transform.GetChild(0).gameObject.SetActive(true);
                ItemCard[i].GetComponent<UISprite>().spriteName = "dailybonus1_xam";
                if (money > 0)
                {
                    ItemCard[i].transform.GetChild(0).transform.localPosition = new Vector3(24, 43.5f);
                    ItemCard[i].transform.GetChild(0).GetComponent<UILabel>().text = CommonFunction.FormatGold(money);
                    ItemCard[i].transform.GetChild(0).GetComponent<UILabel>().color = Color.gray;
                    ItemCard[i].transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName =
                        "Gold (1)_2";
                    ItemCard[i].transform.GetChild(2).GetComponent<UISprite>().spriteName = "gold_2_xam";
                }
                else if (jewel > 0)
                {
                    ItemCard[i].transform.GetChild(0).transform.localPosition = new Vector3(0f, 43.5f);
                    ItemCard[i].transform.GetChild(0).GetComponent<UILabel>().text = CommonFunction.FormatGold(jewel);
                    ItemCard[i].transform.GetChild(0).GetComponent<UILabel>().color = Color.gray;
                    ItemCard[i].transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName =
                        "DiamondSmall_xam";
                    ItemCard[i].transform.GetChild(2).GetComponent<UISprite>().spriteName = "dia_1_xam";
                }

                ItemCard[i].transform.GetChild(1).GetComponent<UILabel>().text = card["name"].Value;
                if (compare == 0)
                {
                    //set item card LightUp
                    ItemCard[i].GetComponent<UISprite>().spriteName = "dailybonus1";
                    if (money > 0)
                    {
                        ItemCard[i].transform.GetChild(0).transform.localPosition = new Vector3(24, 43.5f);
                        ItemCard[i].transform.GetChild(0).GetComponent<UILabel>().text =
                            CommonFunction.FormatGold(money);
                        ItemCard[i].transform.GetChild(0).GetComponent<UILabel>().color = Color.yellow;
                        ItemCard[i].transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName =
                            "Gold (1)";
                        ItemCard[i].transform.GetChild(2).GetComponent<UISprite>().spriteName = "gold_2";
                    }
                    else if (jewel > 0)
                    {
                        ItemCard[i].transform.GetChild(0).transform.localPosition = new Vector3(0f, 43.5f);
                        ItemCard[i].transform.GetChild(0).GetComponent<UILabel>().text =
                            CommonFunction.FormatGold(jewel);
                        ItemCard[i].transform.GetChild(0).GetComponent<UILabel>().color = Color.yellow;
                        ItemCard[i].transform.GetChild(0).transform.GetChild(0).GetComponent<UISprite>().spriteName =
                            "DiamondSmall";
                        ItemCard[i].transform.GetChild(2).GetComponent<UISprite>().spriteName = "dia_1";
                    }

                    ItemCard[i].transform.GetChild(1).GetComponent<UILabel>().text =
                        DefineLanguage.DailyLoginRewardToday[GlobalVariable.Instance.indexLanguage];
                }

                ItemCard[i].transform.GetChild(2).GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                ItemCard[i].GetComponent<UISprite>().spriteName = "dailybonus4";
                ItemCard[i].transform.GetChild(0).gameObject.SetActive(false);
                ItemCard[i].transform.GetChild(1).GetComponent<UILabel>().text = card["name"].Value;
                ItemCard[i].transform.GetChild(2).gameObject.SetActive(false);
                //SetItem card Default
            }
        }

        // The reward box is queued only when this callback finds the player on Menu1.
        if (currMenu == MenuState.Menu1)
        {
            AddDialogQueue(DialogType.Reward);
            GetDialogQueue();
        }
    }

    private void OnErrorLoadDataDailyReward()
    {
    }

    /// <summary>
    /// Sends the day and dateid saved from the login-reward entry; donenhanthuong or
    /// exceptionnhanthuong report back through Update.
    /// </summary>
    private void clickReward()
    {
        SoundManager.instance.PlayEfxClicked();
        ShareNetWork.centersenddata.callnhanthuong(this, day, dateid);
    }

    public void donenhanthuong(string message)
    {
        isDoneNhanthuong = true;
        this.message = message;
    }

    public void exceptionnhanthuong(string message)
    {
        isErrorNhanthuong = true;
        this.message = message;
    }

    private void closeDialog()
    {
        SoundManager.instance.PlayEfxClicked();
        RemoveDialogQueue();
        GetDialogQueue();
    }

    private void setLang()
    {
        Title.text = DefineLanguage.DailyLoginRewardTitle[GlobalVariable.Instance.indexLanguage];
        Button.text = DefineLanguage.DailyLoginRewardGetReward[GlobalVariable.Instance.indexLanguage];
    }

    /// <summary>
    /// Only stores the invite and raises isShowInvite; Update opens the dialog. An empty name falls
    /// back to "Player" plus the user id.
    /// </summary>
    public void loimoi(int userid, string nick, byte ilogin, string name, long muccuocla, string avatar)
    {
        isShowInvite = true;
        userIdInvite = userid;
        userNameInvite = name == "" ? "Player" + userid : name;
        muccuoclaInvite = muccuocla;
        userIdFB = nick;
        loginInvite = ilogin;
        avatarIdInvite = avatar;
    }

    public void donexinchoi()
    {
        isDoneAcceptInvite = true;
    }

    public void exceptionxinchoi(string message)
    {
        isErrorServer = true;
        messageServer = message;
    }

    public void danhsachnguoichoi(int idtable, Player[] liplayer)
    {
    }

    public void exceptionphanhoiloimoi(string message)
    {
        isErrorServer = true;
        messageServer = message;
    }

    /// <summary>
    /// Shows the panel for the head entry without removing it and hides the other panels. An empty
    /// queue hides everything.
    /// </summary>
    private void GetDialogQueue()
    {
        if (queueDialog.Count > 0)
        {
            switch (queueDialog.Peek())
            {
                case DialogType.Chat:
                    panelDealsInfo.SetActive(false);
                    panelChat.SetActive(true);
                    dailyRewardBox.SetActive(false);
                    chat.ShowChat();
                    break;
                case DialogType.KM:
                    panelDealsInfo.SetActive(true);
                    panelChat.SetActive(false);
                    dailyRewardBox.SetActive(false);
                    chat.HideChat();
                    break;
                case DialogType.Reward:
                    panelDealsInfo.SetActive(false);
                    panelChat.SetActive(false);
                    dailyRewardBox.SetActive(true);
                    chat.HideChat();
                    break;
                case DialogType.MXH:
                    panelDealsInfo.SetActive(false);
                    panelChat.SetActive(false);
                    dailyRewardBox.SetActive(false);
                    chat.HideChat();
                    break;
            }
        }
        else
        {
            Debug.Log("queue empty");
            chat.HideChat();
            panelDealsInfo.SetActive(false);
            panelChat.SetActive(false);
            dailyRewardBox.SetActive(false);
        }
    }

    private void AddDialogQueue(DialogType type)
    {
        Debug.Log("add");
        queueDialog.Enqueue(type);
    }

    /// <summary>
    /// Ignores an empty queue, so an extra close call does nothing.
    /// </summary>
    private void RemoveDialogQueue()
    {
        if (queueDialog.Count > 0)
        {
            queueDialog.Dequeue();
        }
    }

    private void ClearQueue()
    {
        queueDialog.Clear();
    }

    //================ DEAL FIRST LOG =================

    public void loadListMission()
    {
        var poolApi = FindObjectOfType<PoolAPI>();
        poolApi.ExecuteReward(OnDoneLoadDataMission);
    }

    /// <summary>
    /// On the first login of the day every mission is reported as begun. Then missions whose kl
    /// equals tong are reported completed, under the same "code : 0/total" label.
    /// </summary>
    private void OnDoneLoadDataMission(ArrayList result)
    {
        if (isFirstLog)
        {
            foreach (JSONNode data in result)
            {
                TDGAMission.OnBegin(data["manv"].Value + " : " + 0 + "/" + data["tong"].AsInt);
            }
        }

        foreach (JSONNode data in result)
        {
            if (data["kl"].AsInt == data["tong"].AsInt)
            {
                TDGAMission.OnCompleted(data["manv"].Value + " : " + 0 + "/" + data["tong"].AsInt);
            }
        }
    }

    private void OnErrorLoadDataMission()
    {
    }

    //login track
    public void loadTimeSever()
    {
        var poolApi = FindObjectOfType<PoolAPI>();
        poolApi.ExecuteTimeSever(OnDoneLoadDataTime);
    }

    /// <summary>
    /// Marks the first login of the day when no time is stored for this user or
    /// CommonFunction.CheckOverDay says a day has passed. isFirstLog must be set before
    /// reloadDialogDeals and loadListMission run, because both read it.
    /// </summary>
    public void OnDoneLoadDataTime(string time)
    {
        long timeD = 0;
        long.TryParse(time, out timeD);

        if (PlayerPrefs.GetString("FirstLogin" + ShareNetWork.player.userid) == string.Empty ||
            CommonFunction.CheckOverDay(
                long.Parse(PlayerPrefs.GetString("FirstLogin" + ShareNetWork.player.userid)), timeD))
        {
            isFirstLog = true;
            PlayerPrefs.SetString("FirstLogin" + ShareNetWork.player.userid, timeD + "");
        }
        else
        {
            isFirstLog = false;
        }

        reloadDialogDeals();
        loadListMission();
    }

    /// <summary>
    /// The config check chooses between two button layouts; each branch shows exactly the buttons
    /// the other hides.
    /// </summary>
    private void CheckDoiQuaAndConfig()
    {
        if (CommonFunction.CheckConfigExChangeMailBoxAds(1))
        {
            buttonMessageTop.SetActive(false);
            buttonFriendTop.SetActive(true);
            buttonMessageTop2.SetActive(true);
            buttonFriendBot.SetActive(false);
            buttonDoiQuaBot.SetActive(true);
        }
        else
        {
            buttonMessageTop.SetActive(true);
            buttonFriendTop.SetActive(false);
            buttonMessageTop2.SetActive(false);
            buttonFriendBot.SetActive(true);
            buttonDoiQuaBot.SetActive(false);
        }
    }

    //============================== GUIDE TUTORIAL BIDA ====================================

    public void AcceptViewTutorial()
    {
        dialogConfirmTutorial.SetActive(false);
        PlayerPrefs.SetInt("TutorialStatus", 0);
        TutorialBida.IsStartTut = true;
        FindObjectOfType<TutorialBida>().NextStepAndShow(1);
    }

    /// <summary>
    /// Status 1 marks the tutorial as declined, which re-enables Escape navigation and, from the
    /// next Start, the deals timer.
    /// </summary>
    public void CancelViewTutorial()
    {
        dialogConfirmTutorial.SetActive(false);
        PlayerPrefs.SetInt("TutorialStatus", 1);
    }
}
