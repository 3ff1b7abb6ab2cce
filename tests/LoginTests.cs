/*
 * Checks the Login scene end to end: connecting at start, guest, account and Facebook log-in,
 * registration and password reset with their form checks and the server's refusals, automatic
 * log-in at the next start, the back key, help and the update dialog. Fill types a form's values
 * into its fields in order and taps its submit button; Text picks a message for the current
 * language; Restart starts the program again on the same data folder. Refusals made by the form
 * are asserted right after Fill with no wait and leave no line in Server.Log, while the server's
 * refusals are awaited with Until.
 */
using System;
using System.IO;
using socketplugin;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    static UserAuth Auth => Find<UserAuth>();

    /// <summary>
    /// Picks the entry at GlobalVariable.Instance.indexLanguage, so the expected messages follow
    /// whatever language is set.
    /// </summary>
    static string Text(string[] text) => text[GlobalVariable.Instance.indexLanguage];

    // The Login scene, connected, showing the start panel.
    static void Open()
    {
        Load("Login");
        Until(() => ShareNetWork.session.ireceiveudp == 3 && Auth.panelStartLogin.activeSelf, "start panel");
    }

    static void Fill(string form, params string[] values)
    {
        // "Login" and "Reset" name two fields and any other form name the four register fields;
        // values needs at least as many entries as fields, or values[i] throws, and extra values
        // are ignored.
        string[] fields = form == "Login" ? new[] { "inputLoginUserName", "inputLoginPassword" }
            : form == "Reset" ? new[] { "inputResetPwUserName", "inputResetPwEmail" }
            : new[] { "inputRegUserName", "inputRegPassword", "inputRegRePassword", "inputRegEmail" };
        for (int i = 0; i < fields.Length; i++)
        {
            Type("UserAuth." + fields[i], values[i]);
        }
        Tap(form == "Login" ? "UserAuth.LoginAccount" : form == "Reset" ? "UserAuth.ResetPasswordAccount" : "UserAuth.RegisterAcount");
    }

    // The program started again on the same data folder (PlayerPrefs kept; statics, objects and server afresh).
    static void Restart()
    {
        string data = Application.persistentDataPath;
        // Constructing a LoginTests runs the base constructor, which resets the statics and boots
        // a new temp folder; booting again on the saved folder replaces that, so only the data
        // folder carries over.
        new LoginTests();
        Scenes.Boot(data);
    }

    [Fact]
    public void ConnectsAtStartThenShowsTheStartPanelInTheCurrentLanguage()
    {
        // The language is set before the scene loads, so the texts checked below come from entry 1
        // of each table.
        GlobalVariable.Instance.indexLanguage = 1;
        Load("Login");
        Assert.True(Auth.panelConnecting.activeSelf);
        Assert.False(Auth.panelStartLogin.activeSelf);
        Until(() => ShareNetWork.session.ireceiveudp == 3, "connection");
        // the address stubs/data/api/apibidabai/GetSystemInfo answers
        Assert.Equal("localhost:9000", ShareNetWork.session.host + ":" + ShareNetWork.session.port);
        // A single frame with step 3f must be enough to end the connecting panel and bring up the
        // start panel.
        Frame(1, 3f);
        Assert.False(Auth.panelConnecting.activeSelf);
        Assert.True(Auth.panelStartLogin.activeSelf);
        Language language = Find<Language>();
        Assert.Equal(DefineLanguage.BGLoginPlay[1], language.startLoginButtonPlay.text);
        Assert.Equal(DefineLanguage.BGLoginLoginFB[1], language.startLoginButtonLoginFB.text);
        Assert.Equal(DefineLanguage.LoginLoginTitle[1], language.labelLoginTitle.text);
        Assert.Equal(DefineLanguage.RegisterRePassword[1], language.labelRegRepassword.text);
        Assert.Equal(DefineLanguage.DialogQuitWarning[1], language.labelDialogWarningQuitGame.text);
    }

    [Fact]
    public void HostWithBothAddressesIsConnectedOnce()
    {
        // With an IPv6 address as well as an IPv4 one, exactly one "GameConfig.pathAPI = " line
        // may be printed over the start and the extra Program.Wait(0.5f); the address is cleared
        // again in finally.
        ShareNetWork.session.ipaddressipv6 = System.Net.IPAddress.IPv6Loopback;
        try
        {
            string printed = Printed(() => { StartLogin(); Program.Wait(0.5f); });
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(printed, "GameConfig.pathAPI = "));
        }
        finally
        {
            ShareNetWork.session.ipaddressipv6 = null;
        }
    }

    [Fact]
    public void GuestPlaysWithAnAccountMadeForThisDevice()
    {
        PlayAsGuest();
        Assert.Contains("callsendloginguest " + SystemInfo.deviceUniqueIdentifier, Server.Log);
        Assert.Equal(8, Me.userid); // a new account: accounts.json holds users 1-7
        // LoginTypeAuto decides how the next start logs in, as NextStartLogsInByTheLastLoginType
        // checks for "GStudio".
        Assert.Equal("Guest", PlayerPrefs.GetString("LoginTypeAuto"));
    }

    [Fact]
    public void LogsInWithAnAccountAndKeepsThePassword()
    {
        Open();
        Tap("UserAuth.LoginPanel");
        Assert.True(Auth.panelLogin.activeSelf);
        // Remember-password is ticked by default, so the password is expected in PlayerPrefs after
        // the log-in.
        Assert.True(Auth.checkboxLoginRememberPw.value);
        Fill("Login", "alice01", "alice123");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
        Assert.Equal(1, Me.userid);
        Assert.Equal("alice01", PlayerPrefs.GetString("UserName"));
        Assert.Equal("alice123", PlayerPrefs.GetString("Password"));
    }

    [Fact]
    public void LoginFormRefusals()
    {
        Open();
        Tap("UserAuth.LoginPanel");
        // A two-letter name and a three-letter password are refused by the form before anything
        // reaches the server, as the log check below shows; seven-letter "alice01" and
        // eight-letter "alice123" pass these checks.
        Fill("Login", "al", "alice123");
        Assert.Equal(Text(DefineLanguage.NotifyUserNameLength), Noti);
        Fill("Login", "alice01", "123");
        Assert.Equal(Text(DefineLanguage.NotifyPasswordLength), Noti);
        Assert.DoesNotContain(Server.Log, line => line.StartsWith("callsendlogingstudio"));
        // With remember-password unticked a failed log-in leaves Password as ""; GetString also
        // gives "" for a missing key, so this holds whether the value was cleared or never set.
        Type("UserAuth.checkboxLoginRememberPw", "false");
        Fill("Login", "alice01", "wrong99");
        Until(() => Noti == "Wrong user name or password", "the server's refusal");
        Assert.Equal("", PlayerPrefs.GetString("Password"));
        // Five more frames show that the refusal does not lead on to the menu.
        Frame(5);
        Assert.Equal("Login", Scene);
    }

    [Fact]
    public void RegistersAndReachesTheMenuThenLogsInAgainAtTheNextStart()
    {
        Open();
        Tap("UserAuth.RegisterPanel");
        Assert.True(Auth.panelRegister.activeSelf);
        Fill("Register", "newbie9", "secret1", "secret1", "newbie@example.com");
        // The success message is awaited before the scene change, so both must appear in that
        // order.
        Until(() => Noti == Text(DefineLanguage.RegisterSuccess), "success message");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
        Assert.Equal("newbie9", Me.name);
        Assert.Contains("callsendregistergstudio newbie9", Server.Log);
        // After Restart the saved log-in data alone must take the new start to the menu.
        Restart();
        Load("Login");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "automatic log-in");
        Assert.Equal("newbie9", Me.name);
    }

    [Fact]
    public void RegisterFormRefusals()
    {
        Open();
        Tap("UserAuth.RegisterPanel");
        // Each Fill breaks one rule with all other fields valid: name length, password length,
        // differing passwords, blank email, and an email with no "@".
        Fill("Register", "ab", "secret1", "secret1", "ab@example.com");
        Assert.Equal(Text(DefineLanguage.NotifyUserNameLength), Noti);
        Fill("Register", "newbie9", "123", "123", "newbie@example.com");
        Assert.Equal(Text(DefineLanguage.NotifyPasswordLength), Noti);
        Fill("Register", "newbie9", "secret1", "secret2", "newbie@example.com");
        Assert.Equal(Text(DefineLanguage.NotifyRePassWrong), Noti);
        Fill("Register", "newbie9", "secret1", "secret1", "");
        Assert.Equal(Text(DefineLanguage.NotifyEmailBlank), Noti);
        Fill("Register", "newbie9", "secret1", "secret1", "newbie.example.com");
        Assert.Equal(Text(DefineLanguage.NotifyWrongEmail), Noti);
        Assert.DoesNotContain(Server.Log, line => line.StartsWith("callsendregistergstudio"));
        // alice01 passes the form checks, so only the server can refuse it.
        Fill("Register", "alice01", "secret1", "secret1", "other@example.com");
        Until(() => Noti == "This user name is already taken", "the server's refusal");
        // A 4f frame lets the refusal's time pass; the scene must still be Login afterwards.
        Frame(1, 4f);
        Assert.Equal("Login", Scene);
        // the refused registration leaves no success message for the next log-in
        Tap("UserAuth.LoginPanel");
        Fill("Login", "lan03", "lan12345");
        // The Until stops on whichever comes first, the menu or a leftover success message, and
        // the scene check tells which one it was.
        Until(() => Scene == "MenuGame" || Noti == Text(DefineLanguage.RegisterSuccess), "menu");
        Assert.Equal("MenuGame", Scene);
    }

    [Fact]
    public void ResetsThePassword()
    {
        Open();
        Tap("UserAuth.LoginPanel");
        Tap("UserAuth.ResetPasswordPanel");
        Assert.True(Auth.panelResetPassword.activeSelf);
        Fill("Reset", "alice01", "alice@example.com");
        Until(() => Noti.StartsWith("A new password was sent to alice@example.com"), "the server's answer");
        Assert.Contains("callsendlaylaimatkhaugstudio alice01 alice@example.com", Server.Log);
    }

    [Fact]
    public void ResetPasswordFormRefusals()
    {
        Open();
        Tap("UserAuth.LoginPanel");
        Tap("UserAuth.ResetPasswordPanel");
        Fill("Reset", "ab", "alice@example.com");
        // The reset form's name-length message is prefixed with NotifyAccountTitle and a space,
        // unlike the same check on the login and register forms.
        Assert.Equal(Text(DefineLanguage.NotifyAccountTitle) + " " + Text(DefineLanguage.NotifyUserNameLength), Noti);
        Fill("Reset", "alice01", "");
        Assert.Equal(Text(DefineLanguage.NotifyEmailBlank), Noti);
        Fill("Reset", "alice01", "alice.example.com");
        Assert.Equal(Text(DefineLanguage.NotifyWrongEmail), Noti);
        Assert.DoesNotContain(Server.Log, line => line.StartsWith("callsendlaylaimatkhaugstudio"));
        // The address is well-formed but is not the one the server holds for alice01.
        Fill("Reset", "alice01", "hung@example.com");
        Until(() => Noti == "User name and email do not match", "the server's refusal");
    }

    [Fact]
    public void LogsInWithFacebook()
    {
        // The Facebook identity is read from FB_USER_ID and FB_USER_NAME: the id becomes the
        // player's nick and the name the player's name; both are cleared in finally because
        // environment variables are process-wide and the base constructor does not reset them.
        Environment.SetEnvironmentVariable("FB_USER_ID", "fb-900");
        Environment.SetEnvironmentVariable("FB_USER_NAME", "Mai Anh");
        try
        {
            Open();
            Tap("UserAuth.LoginFacebook");
            Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
            Assert.Equal("fb-900", Me.nick);
            Assert.Equal("Mai Anh", Me.name);
        }
        finally
        {
            Environment.SetEnvironmentVariable("FB_USER_ID", null);
            Environment.SetEnvironmentVariable("FB_USER_NAME", null);
        }
    }

    [Fact]
    public void FacebookLoginFailsWithoutAFacebookAccount()
    {
        // Without FB_USER_ID the log-in fails before reaching the server: the failure message
        // shows, no callsendloginfacebook line is logged and the scene stays Login.
        Environment.SetEnvironmentVariable("FB_USER_ID", null);
        Open();
        Tap("UserAuth.LoginFacebook");
        Assert.Equal(Text(DefineLanguage.NotifyLoginFBFail), Noti);
        Assert.DoesNotContain(Server.Log, line => line.StartsWith("callsendloginfacebook"));
        Assert.Equal("Login", Scene);
    }

    [Fact]
    public void NextStartLogsInByTheLastLoginType()
    {
        Open();
        Tap("UserAuth.LoginPanel");
        Fill("Login", "alice01", "alice123");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
        // An account log-in stores "GStudio", and after Restart the new start logs in again with
        // callsendlogingstudio for the same user.
        Assert.Equal("GStudio", PlayerPrefs.GetString("LoginTypeAuto"));
        Restart();
        Load("Login");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "automatic log-in");
        Assert.Equal(1, Me.userid);
        Assert.Contains("callsendlogingstudio alice01", Server.Log);
    }

    [Fact]
    public void SharesOnFacebook()
    {
        Open();
        Tap("UserAuth.ShareLinkGame");
        Assert.Equal(Text(DefineLanguage.FBShareSuccess), Noti);
    }

    [Fact]
    public void BackKeyGoesBackThenAsksToQuit()
    {
        Open();
        Tap("UserAuth.LoginPanel");
        // The first Escape goes from the login panel back to the start panel without opening the
        // quit dialog; a second Escape on the start panel opens the dialog.
        Run("key Escape");
        Assert.True(Auth.panelStartLogin.activeSelf);
        Assert.False(Auth.panelLogin.activeSelf);
        Assert.False(Auth.dialogQuitGame.activeSelf);
        Run("key Escape");
        Assert.True(Auth.dialogQuitGame.activeSelf);
        // Cancelling closes the dialog without a quit request.
        Tap("UserAuth.CancelQuitGame");
        Assert.False(Auth.dialogQuitGame.activeSelf);
        Assert.False(Host.QuitRequested);
        // Escape opens the dialog again, and confirming it sets Host.QuitRequested.
        Run("key Escape");
        Tap("UserAuth.QuitGame");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void HelpOpensTheHelpScene()
    {
        Open();
        Tap("UserAuth.Question");
        Until(() => Scene == "Help" && Find<Help>() != null, "help");
    }

    [Fact]
    public void UpdateVersionDialogOpensTheLink()
    {
        Open();
        // The update notice arrives before PlayNow, so the tap shows the update dialog and the
        // scene stays Login.
        Server.UpdateVersion("https://example.com/bida.apk");
        Tap("UserAuth.PlayNow");
        Until(() => Auth.dialogupdateversion.activeSelf, "update dialog");
        Assert.Equal("Login", Scene);
        // callupdateapp prints an OpenURL line with the link the server sent and closes the
        // dialog.
        Assert.Contains("OpenURL https://example.com/bida.apk", Printed(() => Tap("UserAuth.callupdateapp")));
        Assert.False(Auth.dialogupdateversion.activeSelf);
    }
}
