/*
 * Covers the menu's settings forms and the popups the menu raises on its own. These include sound
 * and invitation preferences kept in PlayerPrefs, the password, email and phone forms, logging out
 * or switching account, chat, invitations sent by the test server, the daily reward, event deals,
 * the tutorial guide and the news ticker. Each test enters the menu as a guest or as the logged-in
 * test account, drives buttons by their MenuGame method names, and checks panels, labels, the
 * player record and the server log. Form tests assert the client-side refusals first and then the
 * server's answers.
 */
using socketplugin;
using UnityEngine;
using Xunit;

public class MenuSettingsTests : GameTest
{
    static int L => GlobalVariable.Instance.indexLanguage;
    static MenuGame M => Find<MenuGame>();
    /// <summary>
    /// Uses activeInHierarchy, so an object counts as hidden when any of its parents is inactive,
    /// even if the object itself is active.
    /// </summary>
    static bool On(GameObject o) => o.activeInHierarchy;
    static string Label(GameObject o, int child) => o.transform.GetChild(child).GetComponent<UILabel>().text;

    // From the start, once the settings the menu reads are stored (the connecting panel's time): guest or alice01.
    static void Enter(bool alice = false)
    {
        if (alice)
            LogIn("alice01", "alice123");
        else
            PlayAsGuest();
    }

    // A player who declined the guide in an earlier session (MenuGame.CancelViewTutorial) comes back.
    static void Returning(bool alice)
    {
        // Setting the flag before entering means the menu starts without asking whether to view
        // the tutorial, which is then asserted.
        PlayerPrefs.SetInt("TutorialStatus", 1);
        Enter(alice);
        Assert.False(On(M.dialogConfirmTutorial));
    }

    // Taps a form's button and checks the message it shows.
    static void Refused(string method, string message)
    {
        // Advances one four-second frame before tapping. The form tests call this back to back,
        // each time expecting that tap's own message.
        Frame(1, 4f);
        Tap("MenuGame." + method);
        Assert.Equal(message, Noti);
    }

    [Fact]
    public void SoundIsMutedAndTheChoiceKept()
    {
        Enter();
        Tap("MenuGame.Setting");
        Tap("MenuGame.ButtonSound");
        // The stored value 1 means muted; tapping again stores 0 and unmutes.
        Assert.Equal(1, PlayerPrefs.GetInt("SoundGame"));
        Assert.True(SoundManager.instance.isMute);
        Load("MenuGame");
        // After reloading the menu, the button offers to turn sound on, so the muted choice
        // survived the reload.
        Assert.Equal(DefineLanguage.SettingSoundOn[L], Label(M.buttonSound, 0));
        Tap("MenuGame.ButtonSound");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundGame"));
        Assert.False(SoundManager.instance.isMute);
        Assert.Equal(DefineLanguage.SettingSoundOff[L], Label(M.buttonSound, 0));
    }

    [Fact]
    public void UntickedInviteBoxHidesInvitations()
    {
        Enter();
        Type("MenuGame.checkedBoxShowInviDialog", "false");
        Tap("MenuGame.CheckBoxShowInviDialog");
        // Unticking the box stores 1, and after that an invitation leaves the message label empty.
        Assert.Equal(1, PlayerPrefs.GetInt("ShowInviteDialog"));
        Server.Invite(2, 1000);
        Frame(3);
        Assert.Equal("", M.messageInvite.text);
        Load("MenuGame");
        Assert.False(M.checkedBoxShowInviDialog.GetComponent<UIToggle>().value);
    }

    [Fact]
    public void ChangePasswordChecksAndServerAnswer()
    {
        Enter(true);
        Tap("MenuGame.Setting");
        Tap("MenuGame.ButtonPassword");
        Assert.True(On(M.panelResetPw));
        Type("MenuGame.inputOldPw", "abc");
        // Validation order here is old-password length, then new-password length, then the repeat
        // match. None of these refusals sends calldoimatkhau.
        Refused("ChangePassWord", DefineLanguage.NotifyPasswordLength[L]);
        Type("MenuGame.inputOldPw", "wrong123");
        Type("MenuGame.inputNewPw", "abc");
        Refused("ChangePassWord", DefineLanguage.NotifyPasswordLength[L]);
        Type("MenuGame.inputNewPw", "newpass1");
        Type("MenuGame.inputReNewPw", "newpass2");
        Refused("ChangePassWord", DefineLanguage.NotifyRePassWrong[L]);
        Assert.DoesNotContain("calldoimatkhau", Server.Log);
        Type("MenuGame.inputReNewPw", "newpass1");
        Tap("MenuGame.ChangePassWord");
        Frame();
        Assert.Contains("calldoimatkhau", Server.Log);
        // A wrong old password with matching new ones does reach the server, and the form stays
        // open.
        Assert.NotEqual(DefineLanguage.NotifyRePassWrong[L], Noti);
        Assert.True(On(M.panelResetPw));
        Type("MenuGame.inputOldPw", "alice123");
        Tap("MenuGame.ChangePassWord");
        Frame();
        Assert.False(On(M.panelResetPw));
        // A successful change closes the form, clears all three inputs and leaves the account's
        // email unchanged.
        Assert.Equal("", M.inputOldPw.value + M.inputNewPw.value + M.inputReNewPw.value);
        Assert.Equal("alice@example.com", Me.email);
        // the old password no longer works
        Tap("MenuGame.ButtonPassword");
        Type("MenuGame.inputOldPw", "alice123");
        Type("MenuGame.inputNewPw", "other123");
        Type("MenuGame.inputReNewPw", "other123");
        Tap("MenuGame.ChangePassWord");
        Frame();
        // The old password is now rejected by the server, so the form stays open.
        Assert.True(On(M.panelResetPw));
        // cancelled, the form no longer holds the back key
        Tap("MenuGame.CancelChangePassWord");
        // With the form cancelled and the tutorial flag set, Escape closes the settings panel
        // itself.
        PlayerPrefs.SetInt("TutorialStatus", 1);
        Run("key Escape");
        Assert.False(On(M.panelSetting));
    }

    [Fact]
    public void ChangeEmailChecksAndServerAnswer()
    {
        Enter(true);
        Tap("MenuGame.Setting");
        Tap("MenuGame.ButtonEmail");
        Assert.True(On(M.panelChangeEmail));
        Assert.Equal("alice@example.com", M.currEmail.text);
        // Email checks run blank, then format, then the password length (the password field is
        // still empty at that point).
        Refused("ChangeEmail", DefineLanguage.NotifyEmailBlank[L]);
        Type("MenuGame.inputEmail", "alice.new");
        Refused("ChangeEmail", DefineLanguage.NotifyWrongEmail[L]);
        Type("MenuGame.inputEmail", "alice@new.example");
        Refused("ChangeEmail", DefineLanguage.NotifyPasswordLength[L]);
        Type("MenuGame.inputPasswordEmail", "wrong123");
        Tap("MenuGame.ChangeEmail");
        Frame();
        Assert.True(On(M.panelChangeEmail));
        // A wrong password keeps the form open and leaves the stored email as it was.
        Assert.Equal("alice@example.com", Me.email);
        Type("MenuGame.inputPasswordEmail", "alice123");
        Tap("MenuGame.ChangeEmail");
        Frame();
        Assert.False(On(M.panelChangeEmail));
        Assert.Contains("calldoiemail alice@new.example", Server.Log);
        Assert.Equal("alice@new.example", Me.email);
    }

    [Fact]
    public void ChangePhoneChecksAndShowsTheNewNumber()
    {
        Enter(true);
        Tap("MenuGame.Setting");
        Tap("MenuGame.ButtonChangePhone");
        Assert.Equal("0901234567", M.currPhone.text);
        // Phone checks refuse a blank number first, then one containing letters.
        Refused("ChangePhone", DefineLanguage.NotifyPhoneBlank[L]);
        Type("MenuGame.inputPhone", "09ab1234");
        Refused("ChangePhone", DefineLanguage.NotifyWrongPhone[L]);
        Type("MenuGame.inputPhone", "0987654321");
        Tap("MenuGame.ChangePhone");
        Until(() => !On(M.panelChangePhone), "phone changed");
        Assert.Equal("0987654321", M.currPhone.text);
        Assert.Equal("0987654321", Me.sdt);
        // The menu label shows the new number after the settings label, joined by " : ".
        Assert.Equal(DefineLanguage.SettingLabelPhoneNumber[L] + " : 0987654321", M.phoneNumber.text);
    }

    [Fact]
    public void RulesAndTutorialOpenTheTutorialPanel()
    {
        Enter();
        Tap("MenuGame.Setting");
        Tap("MenuGame.Tutorial");
        Assert.True(On(M.panelTutorial));
        Assert.Equal(DefineLanguage.RuleTitle[L], Find<PanelTutorial>().TitleTut.text);
        Tap("MenuGame.BackToMenu");
        Assert.False(On(M.panelTutorial));
        Tap("MenuGame.ButtonTutorial");
        // The tutorial button switches the panel into its Tut state and shows the tutorial title
        // instead of the rules title.
        Assert.Equal(PanelTutorial.TutState.Tut, PanelTutorial.curState);
        Assert.Equal(DefineLanguage.TutorialTitle[L], Find<PanelTutorial>().TitleTut.text);
    }

    [Fact]
    public void GuestLogsOutToTheStartPanel()
    {
        Enter();
        Tap("MenuGame.Setting");
        Tap("MenuGame.ButtonGuest");
        Assert.True(On(M.panelLogout));
        Tap("MenuGame.CancelLogOut");
        Assert.False(On(M.panelLogout));
        Tap("MenuGame.ButtonGuest");
        Tap("MenuGame.AcceptLogOut");
        Assert.Equal("Login", Scene);
        Assert.Contains("calllogout", Server.Log);
        // Logging out clears the auto-login type, so after four seconds of frames the scene stays
        // on Login and shows the start panel.
        Assert.Equal("", PlayerPrefs.GetString("LoginTypeAuto"));
        Frame(40, 0.1f);
        Assert.Equal("Login", Scene);
        Assert.True(On(Find<UserAuth>().panelStartLogin));
    }

    [Fact]
    public void SwitchingAccountLogsInTheOtherWay()
    {
        Enter(true);
        Tap("MenuGame.Setting");
        Tap("MenuGame.ButtonGuest");
        Tap("MenuGame.AcceptLogOut");
        // Logging out from the account lands back in the menu as a guest, which the test detects
        // as a player whose id differs from 1.
        Until(() => Scene == "MenuGame" && M != null && Me.userid != 1, "guest menu");
        // and back: the guest asks for the account log-in panel
        Tap("MenuGame.Setting");
        // As a guest, the account button's log-out leads to the account log-in panel rather than
        // the start panel.
        Tap("MenuGame.ButtonZalraVanAcc");
        Tap("MenuGame.AcceptLogOut");
        Frame(10, 0.2f);
        Assert.True(On(Find<UserAuth>().panelLogin));
        Assert.False(On(Find<UserAuth>().panelStartLogin));
    }

    [Fact]
    public void ChatPanelShowsAndHides()
    {
        Enter();
        Tap("MenuGame.ButtonMenu11");
        Tap("MenuGame.ButtonChat");
        // Opening chat hides the room menu, and closing chat brings it back.
        Assert.True(On(M.panelChat) && On(M.chat.gameObject));
        Assert.False(On(M.menu2));
        Tap("MenuGame.ButtonCloseChat");
        Assert.False(On(M.panelChat) || On(M.chat.gameObject));
        Assert.True(On(M.menu2));
    }

    [Fact]
    public void InvitationShowsWhoAndTheBet()
    {
        Enter();
        Server.Invite(2, 1000);
        Frame(2);
        // The message fills the language's invitation format with the inviter's name and the bet
        // from CommonFunction.ToShortString.
        Assert.Equal(string.Format(DefineLanguage.MenuMessageInvite[L], "Hùng Bida", CommonFunction.ToShortString(1000)), M.messageInvite.text);
        // Ten seconds of game time pass before the second invitation, which replaces the first
        // one's message.
        Frame(1, 10f);
        Server.Invite(4, 5000);
        Frame(2);
        Assert.Equal(string.Format(DefineLanguage.MenuMessageInvite[L], "Player4", CommonFunction.ToShortString(5000)), M.messageInvite.text);
    }

    [Fact]
    public void AcceptedInvitationNeedsGoldThenJoinsTheTable()
    {
        Enter();
        // A bet of 1,000,000 is refused with a notice and the menu stays. A later bet of 1,000
        // joins the table.
        Server.Invite(2, 1000000);
        Frame(2);
        Tap("MenuGame.AcceptInvite");
        Frame();
        Assert.Equal("MenuGame", Scene);
        Assert.NotEqual("", Noti);
        Server.Invite(2, 1000);
        Frame(2);
        Tap("MenuGame.AcceptInvite");
        Frame(2);
        Assert.Equal("Gameplay", Scene);
        Assert.NotNull(Me.table);
    }

    [Fact]
    public void RefusedInvitationTellsTheServer()
    {
        Enter();
        Server.Invite(2, 1000);
        Frame(2);
        Tap("MenuGame.CancelInvite");
        Assert.Contains("callhuyloimoi", Server.Log);
        // After a refusal, accepting does nothing: the menu stays and there is no table.
        Tap("MenuGame.AcceptInvite");
        Frame();
        Assert.Equal("MenuGame", Scene);
        Assert.Null(Me.table);
    }

    [Fact]
    public void DailyRewardShownOnceADayAndClaimed()
    {
        Returning(false);
        Until(() =>
        {
            // Closes the deals panel whenever it appears, so the wait reaches the daily reward box
            // whichever opens first.
            if (On(M.panelDealsInfo)) Program.Run("tap MenuGame.closeDeals");
            return On(M.dailyRewardBox);
        }, "daily reward");
        // The first card is greyed, the second is today's reward with its label, and the third
        // shows its own artwork.
        Assert.Equal("dailybonus1_xam", M.ItemCard[1].GetComponent<UISprite>().spriteName);
        Assert.Equal("dailybonus1", M.ItemCard[2].GetComponent<UISprite>().spriteName);
        Assert.Equal(DefineLanguage.DailyLoginRewardToday[L], Label(M.ItemCard[2], 1));
        Assert.Equal("dailybonus4", M.ItemCard[3].GetComponent<UISprite>().spriteName);
        Tap("MenuGame.clickReward");
        Frame();
        Assert.Equal(53000, Me.money);
        Assert.Equal("53.000", M.labelGold.text);
        Assert.NotEqual("", Noti);
        Assert.False(On(M.dailyRewardBox));
        Load("MenuGame");
        Until(() => M.numMails.text != "", "mails");
        Program.Wait(0.5f);
        // After a reload and half a second more, today's card is left without a sprite, so the
        // reward is not offered again.
        Assert.Null(M.ItemCard[2].GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void DealOfThePlayersEventLeadsToTheShop()
    {
        Returning(true);
        Until(() =>
        {
            // Closes the daily reward box if it shows first, so the wait reaches the deals panel.
            if (On(M.dailyRewardBox)) Program.Run("tap MenuGame.closeDialog");
            return On(M.panelDealsInfo);
        }, "deal");
        // a deal for each of the event's promotions, in their order
        Assert.Equal("Thư khuyến mãi", M.titleDeals.text);
        Tap("MenuGame.closeDeals");
        // Closing one deal opens the next, and its get button leads to the shop.
        Until(() => On(M.panelDealsInfo), "next deal");
        Assert.Equal("Nạp vàng x2", M.titleDeals.text);
        Assert.NotNull(M.imgDeals.sprite2D);
        Tap("MenuGame.callGetDeals");
        Assert.Equal("Shop", Scene);
    }

    [Fact]
    public void TutorialGuideStepsThroughMenuAndLuckyBox()
    {
        Enter();
        Assert.True(On(M.dialogConfirmTutorial));
        Tap("MenuGame.AcceptViewTutorial");
        Assert.False(On(M.dialogConfirmTutorial));
        Assert.True(On(Find<TutorialBida>().lbGuide.gameObject));
        // The guide moves from step 1 in the menu, to 10 on entering the lucky box, to 12 after
        // returning to the menu.
        Assert.Equal(1, TutorialBida.GetStepTutorial());
        Tap("MenuGame.ButtonMenu12");
        Assert.Equal("LuckyBox", Scene);
        Assert.Equal(10, TutorialBida.GetStepTutorial());
        Assert.True(On(Find<TutorialBida>().lbGuide.gameObject));
        Tap("PanelPublic_LuckyBox.callBack");
        Frame();
        Assert.Equal("MenuGame", Scene);
        Assert.Equal(12, TutorialBida.GetStepTutorial());
        Assert.False(On(M.dialogConfirmTutorial));
    }

    [Fact]
    public void DeclinedTutorialHasNoGuide()
    {
        Enter();
        Tap("MenuGame.CancelViewTutorial");
        Assert.False(On(M.dialogConfirmTutorial));
        Tap("MenuGame.ButtonMenu12");
        // A declined guide stays at step 0 and shows no guide label in the lucky box.
        Assert.Equal(0, TutorialBida.GetStepTutorial());
        Assert.False(On(Find<TutorialBida>().lbGuide.gameObject));
    }

    [Fact]
    public void ShareOnFacebookTellsTheResult()
    {
        Enter();
        Tap("MenuGame.ShareToFriendFB");
        Assert.Equal(DefineLanguage.FBShareSuccess[L], Noti);
    }

    [Fact]
    public void NewsTickerRowsOpenTheirPopup()
    {
        Enter();
        MovingNotification news = Find<MovingNotification>();
        // Waits for three ticker rows. Row 0 carries the welcome text, and tapping row 1 opens the
        // popup with that row's title and content.
        Until(() => news.lbTween.transform.childCount == 3, "news");
        Assert.Equal("Chào mừng bạn đến với BIDA!", news.lbTween.transform.GetChild(0).GetComponent<UILabel>().text);
        Assert.False(On(news.popupPanel.gameObject));
        Tap("MovingNotification.openSlide", "lbTween/1");
        Assert.True(On(news.popupPanel.gameObject));
        Assert.Equal("Nạp thẻ tặng 50% vàng", news.popupPanel.lbTitle.text);
        Assert.Equal("Khuyến mãi nạp thẻ trong tuần này.", news.popupPanel.lbContent.text);
    }
}
