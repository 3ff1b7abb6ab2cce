/*
 * Checks the main menu as a guest or as logged-in test accounts: the header's name, level,
 * experience bar, gold, diamonds and VIP icon, the online counts, the unread mail badge, the room
 * cards and their entry rules, and the screen each menu button leads to. Room entry is checked
 * against level, gold, diamond and VIP requirements by changing the player record directly between
 * taps. Screen ids are read with NavgatorScreen.PeekScreen right after TapAndLeave.
 */
using System;
using System.IO;
using System.Linq;
using socketplugin;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static int L => GlobalVariable.Instance.indexLanguage;

    static MenuGame Menu => Find<MenuGame>();

    // Taps without running a frame, so the next scene has not yet taken its screen id off the stack.
    static void TapAndLeave(string method)
    {
        Program.Run("tap MenuGame." + method);
    }

    /// <summary>
    /// Uses activeInHierarchy, so a child of a hidden menu reads as not shown.
    /// </summary>
    static bool Shown(GameObject obj) => obj.activeInHierarchy;

    [Fact]
    public void HeaderShowsAlice()
    {
        LogIn("alice01", "alice123");
        Until(() => Menu.imageAvata.sprite2D != null, "avatar");
        Assert.Equal("Alice", Menu.labelAccName.text);
        Assert.Equal("6", Menu.labelLevel.text);
        Assert.Equal(0f, Menu.sliderExp.value);
        Assert.Equal("250.000", Menu.labelGold.text);
        Assert.Equal("30", Menu.labelDiamond.text);
        Assert.True(Shown(Menu.vipImage));
        Assert.Equal("VIP Green1", Menu.spriteIcon.spriteName);
    }

    [Fact]
    public void HeaderHidesExpiredVipAndFillsXpBar()
    {
        LogIn("quocanh06", "quoc1234");
        Assert.Equal("7", Menu.labelLevel.text);
        // 300 of the 700 experience points in the current level gives 0.4286, which is compared to
        // three decimal places.
        Assert.Equal(300f / 700f, Menu.sliderExp.value, 3);
        Assert.False(Shown(Menu.vipImage));
        Assert.False(Shown(Menu.spriteIcon.gameObject));
    }

    [Fact]
    public void GuestHeaderNamesThePlayerByIdAndShowsOnlineCounts()
    {
        PlayAsGuest();
        Assert.Equal("Player" + Me.userid, Menu.labelAccName.text);
        Assert.False(Shown(Menu.vipImage));
        // Online counts for the four rooms, each shown after the language's online label.
        int[] counts = { 2, 2, 1, 1 };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(DefineLanguage.MenuOnline[L] + ": " + counts[i], Menu.labelOnline[i].text);
        }
    }

    [Fact]
    public void Menu2ShowsEachRoomsRules()
    {
        PlayAsGuest();
        Tap("MenuGame.ButtonMenu11");
        // a card shows its rules once turned
        Assert.DoesNotContain(DefineLanguage.Menu2ContentRoom[L], Screen("menu2"));
        string rooms = "";
        for (int card = 1; card <= 4; card++)
        {
            Tap("MenuGame.ButtonInfo2" + card);
            Frame(1, 0.5f);
            // Turns each of the four cards in turn and collects the screen text, since a card
            // shows its rules only while turned.
            rooms += Screen("menu2");
        }
        // The expected text holds a literal backslash and n, not a line break, between the room
        // name and the next rule.
        Assert.Contains(DefineLanguage.Menu2ContentRoom[L] + "Phòng Thường\\n" + DefineLanguage.Menu2ContentSoLaBai[L] + "3, 5", rooms);
        Assert.Contains(DefineLanguage.Menu2ContentMucCuoc[L] + "10K, 50K", rooms);
        Assert.Contains(DefineLanguage.Menu2ContentSoSeo[L] + "3, 5", rooms);
        Assert.Contains(DefineLanguage.Menu2ContentRoom[L] + "Phòng VIP", rooms);
        Assert.Contains(DefineLanguage.Menu2ContentMucCuoc[L] + "1M, 5M", rooms);
    }

    [Fact]
    public void UnreadCountDropsWhenANoticeIsRead()
    {
        LogIn("alice01", "alice123");
        // 4 unread notices (2 of them Alice's own) and 2 missions completed but not claimed
        Until(() => Menu.numMails.text == "6", "unread count");
        Assert.Equal("nut-hom-thu", Menu.numMails.transform.parent.GetComponent<UISprite>().spriteName);
        Tap("MenuGame.ShowMessageBox");
        Until(() => Find<PanelNoti_MailBox>()?.table.transform.childCount == 4, "notices");
        Tap("PanelNoti_MailBox.openContent", "table/2/sOpen");
        Tap("PanelPublic_MailBox.callBack");
        Assert.Equal("MenuGame", Scene);
        // The count drops from 6 to 5 after one notice is opened, and the second badge matches it.
        Until(() => Menu.numMails.text == "5", "unread count after reading");
        Assert.Equal("5", Menu.numMails2.text);
    }

    [Fact]
    public void Menu1OpensMenu2AndBackReturns()
    {
        PlayAsGuest();
        Tap("MenuGame.CancelViewTutorial");
        Assert.True(Shown(Menu.menu1) && !Shown(Menu.menu2) && !Shown(Menu.backButton));
        int asked = Server.Log.Count(l => l.StartsWith("callsoluongonline"));
        Tap("MenuGame.ButtonMenu11");
        Assert.True(Shown(Menu.menu2) && Shown(Menu.backButton));
        Assert.False(Shown(Menu.menu1) || Shown(Menu.menuButton));
        Assert.Equal(DefineLanguage.MenuBack[L], Menu.labelMenu.text);
        // Opening the room menu sends exactly one more online-count request.
        Assert.Equal(asked + 1, Server.Log.Count(l => l.StartsWith("callsoluongonline")));

        Tap("MenuGame.BackMenu1");
        Assert.True(Shown(Menu.menu1) && Shown(Menu.menuButton));
        Assert.False(Shown(Menu.menu2) || Shown(Menu.backButton));
        Assert.Equal(DefineLanguage.MenuMenu[L], Menu.labelMenu.text);

        // the back key does the same
        Tap("MenuGame.ButtonMenu11");
        Run("key Escape");
        Assert.True(Shown(Menu.menu1));
        Assert.False(Shown(Menu.menu2));
    }

    [Fact]
    public void RoomInfoTurnsTheRoomCardAndBack()
    {
        PlayAsGuest();
        Tap("MenuGame.ButtonMenu11");
        Transform card = Menu.listButtonMenu2[0].transform;
        Tap("MenuGame.ButtonInfo21");
        Frame(1, 0.5f);
        // A turned card shows child 3 and hides its front, child 0.
        Assert.True(card.GetChild(3).gameObject.activeSelf);
        Assert.False(card.GetChild(0).gameObject.activeSelf);

        // tapping the turned card turns it back instead of entering the room
        Tap("MenuGame.ButtonMenu21");
        // Tapping the turned card turns it back after 0.6 seconds, and the scene stays the menu.
        Frame(1, 0.6f);
        Assert.Equal("MenuGame", Scene);
        Assert.False(card.GetChild(3).gameObject.activeSelf);
        Assert.True(card.GetChild(0).gameObject.activeSelf);

        // the VIP card shows its info on child 2
        Tap("MenuGame.ButtonInfo24");
        Frame(1, 0.5f);
        Assert.True(Menu.listButtonMenu2[3].transform.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void AliceEntersTheVipRoom()
    {
        LogIn("alice01", "alice123");
        Tap("MenuGame.ButtonMenu11");
        TapAndLeave("ButtonMenu24");
        Assert.Equal("ChonPhong", Scene);
        Assert.Equal(3, Me.bigroomid);
        // Entering the room leaves screen id 2 on top of the navigation stack.
        Assert.Equal(2, NavgatorScreen.PeekScreen());
    }

    [Fact]
    public void RoomsRefuseWhoLacksLevelGoldDiamondOrVip()
    {
        PlayAsGuest();
        Tap("MenuGame.ButtonMenu11");
        Tap("MenuGame.ButtonMenu22");
        // As a guest, the second room asks for level 5 and the fourth asks for VIP.
        Assert.Equal(string.Format(DefineLanguage.TypeRoomRQLevel[L], 5, DefineLanguage.MenuMenu22[L]), Noti);
        Tap("MenuGame.ButtonMenu24");
        Assert.Equal(DefineLanguage.TypeRoomRQVIP[L], Noti);

        Me.xp = 5000; // level 10
        Tap("MenuGame.ButtonMenu23");
        // Once the level is met, gold is checked before diamonds: 500,000 gold is asked for first,
        // and after the gold is raised to 600,000, 5 diamonds still fall short of 10.
        Assert.Equal(string.Format(DefineLanguage.TypeRoomRQGold[L], "500.000", DefineLanguage.MenuMenu23[L]), Noti);
        Me.money = 600000;
        Me.jewel = 5;
        Tap("MenuGame.ButtonMenu23");
        Assert.Equal(string.Format(DefineLanguage.TypeRoomRQDiamond[L], "10", DefineLanguage.MenuMenu23[L]), Noti);
        Assert.Equal("MenuGame", Scene);

        // the first room has no requirement
        Tap("MenuGame.ButtonMenu21");
        Assert.Equal("ChonPhong", Scene);
        Assert.Equal(0, Me.bigroomid);
    }

    [Theory]
    [InlineData("ButtonMenu12", "LuckyBox", 1)]
    [InlineData("ButtonShop", "Shop", 9)]
    [InlineData("GoShopGold", "Shop", 10)]
    [InlineData("GoShopDiamond", "Shop", 11)]
    [InlineData("ShowMessageBox", "MailBox", 17)]
    [InlineData("ButtonAchiment", "MailBox", 29)]
    [InlineData("ButtonRank", "Ranking", 26)]
    [InlineData("ButtonFriend", "Friend", 7)]
    [InlineData("GoInfoUser", "InfoAcc", 6)]
    [InlineData("ButtonDoiThuong", "ChangeAwardP", 32)]
    [InlineData("Help", "Help", 31)]
    [InlineData("FeedBack", "Help", 30)]
    public void MenuButtonGoesToItsScreen(string method, string scene, int screenId)
    {
        // Sets the flag before entering so no tutorial prompt stands in the way of the tap.
        PlayerPrefs.SetInt("TutorialStatus", 1);
        PlayAsGuest();
        TapAndLeave(method);
        Assert.Equal(scene, Scene);
        Assert.Equal(screenId, NavgatorScreen.PeekScreen());
        Frame(2);
    }

    [Fact]
    public void FanPageOpensItsAddress()
    {
        PlayAsGuest();
        // Printed captures the output of the tap, where the URL opening is logged, and the scene
        // stays the menu.
        Assert.Contains("OpenURL https://fanpage.example/gameclub/", Printed(() => Tap("MenuGame.ButtonMenu13")));
        Assert.Equal("MenuGame", Scene);
    }
}
