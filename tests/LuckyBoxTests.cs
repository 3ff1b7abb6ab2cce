/*
 * Exercises the lucky-box wheel panel through the shared GameTest helpers. Each test logs in or
 * plays as a guest, opens the panel from the menu, and then taps, runs frames and reads labels,
 * the player record and the server log. Spin fixes each outcome by swapping the game server's
 * private random source for a Slot, so a slot index picks the prize. Frame(120, 0.1f) runs twelve
 * seconds of game time so the wheel has stopped before the prize is read.
 */
using System;
using System.Reflection;
using socketplugin;
using UnityEngine;
using Xunit;

public class LuckyBoxTests : GameTest
{
    // The server's wheel stops on this slot.
    class Slot : System.Random { public int at; public override int Next(int max) => at; }

    static PanelPublic_LuckyBox Box => Find<PanelPublic_LuckyBox>();

    static string L(string[] text) => text[GlobalVariable.Instance.indexLanguage];

    static string Prize => Box.ketquathuong.GetComponent<UILabel>().text;

    static string Turns(int n) => n + " " + L(DefineLanguage.LuckyBoxTurn);

    static void Open(string user = null, string password = null)
    {
        if (user == null)
        {
            PlayAsGuest();
        }
        else
        {
            LogIn(user, password);
        }
        // Stores the flag a declined guide leaves, so the tutorial does not take over the menu tap
        // below.
        PlayerPrefs.SetInt("TutorialStatus", 1);
        Tap("MenuGame.ButtonMenu12");
        // Waits until the panel exists, its countdown label is filled and its private listSkinny
        // field is set, so no test starts before the panel has its data.
        Until(() => Box != null && Box.labelTimeLeft.text != "" && typeof(PanelPublic_LuckyBox)
            .GetField("listSkinny", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box) != null, "lucky box");
    }

    static void Spin(int slot)
    {
        // Sets the server's private random field by reflection before the tap, so the spin that
        // this tap starts stops on the given slot.
        typeof(GameServer).GetField("random", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Server, new Slot { at = slot });
        Tap("PanelPublic_LuckyBox.callStart", "col");
    }

    [Fact]
    public void WheelShowsTheSlotsAndThePlayer()
    {
        Open();
        // These are listed in slot order, so Spin(i) wins names[i]; Spin(6), for example, wins the
        // 10K slot.
        string[] names = { "1K", "5 KC", "Cơ Rồng", "5K", "VIP 1 ngày", "+1 lượt", "10K", "10 KC" };
        for (int i = 0; i < names.Length; i++)
        {
            Assert.Equal(names[i], Box.wheelLabel.transform.GetChild(i).GetComponent<UILabel>().text);
        }
        Assert.Equal(CommonFunction.FormatGold(Me.money), Box.lbMoney.text);
        Assert.Equal(Turns(1), Box.lbSpin.text);
    }

    [Fact]
    public void SpinWinsTheSlotItStopsOn()
    {
        Open("alice01", "alice123");
        Spin(6);
        Assert.Equal(Turns(2), Box.lbSpin.text);
        Run("key Escape");
        Assert.Equal("LuckyBox", Scene);
        Frame(120, 0.1f);
        Assert.Equal("10.000", Prize);
        // The account starts with 250,000 gold (the header test's figure for it), and adding the
        // 10,000 prize gives 260,000.
        Assert.Equal(260000, Me.money);
        Assert.Equal("260.000", Box.lbMoney.text);
        Assert.Equal(2, Me.numspin);
        Assert.True(Box.panelReward.activeSelf && !Box.blocker.activeSelf);
        Assert.Contains("callquayluckyboxnhanthuong", Server.Log);
    }

    [Fact]
    public void PrizesOfOtherKinds()
    {
        Open("alice01", "alice123");
        Spin(5);
        Frame(120, 0.1f);
        Assert.Equal(Turns(1), Prize);
        // The turn counts in this test trace a start of three. Spending one and winning one back
        // leaves 3, and each later spin spends one, going 3 to 2 to 1.
        Assert.Equal(Turns(3), Box.lbSpin.text);
        Spin(2);
        Frame(120, 0.1f);
        Assert.Equal("Cơ Rồng", Prize);
        Assert.Same(Box.cueCache.skinies[1], Box.spriteCue.sprite2D);
        Spin(4);
        Frame(120, 0.1f);
        Assert.Equal(L(DefineLanguage.TypeVIPDay), Prize);
        Assert.Equal("VIP Green1", Box.ketquathuong.transform.GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.Equal(Turns(1), Box.lbSpin.text);
    }

    [Fact]
    public void TutorialSpinHidesTheHintAndKeepsTheGold()
    {
        Open();
        PlayerPrefs.SetInt("TutorialStatus", 0);
        Spin(0);
        Assert.False(Box.mamObject.transform.GetChild(3).gameObject.activeSelf);
        Assert.True(Box.lbMoney.gameObject.activeSelf);
    }

    [Fact]
    public void SpinTheServerRefusesWinsNothing()
    {
        Open("hung02", "hung1234");
        // Raises the turn count on the client only, so the panel sends the spin and the server's
        // refusal is what the test observes.
        Me.numspin = 1;
        Spin(6);
        Frame(2);
        Assert.Equal("You have no turns left", Noti);
        Frame(120, 0.1f);
        Assert.Equal("", Prize);
        Assert.False(Box.panelReward.activeSelf || Box.blocker.activeSelf);
        Assert.True(Box.col.enabled);
    }

    [Fact]
    public void NoTurnsLeftOpensTheShop()
    {
        Open("hung02", "hung1234");
        Tap("PanelPublic_LuckyBox.callStart", "col");
        Assert.Equal(L(DefineLanguage.LuckyBoxCantSpin), Noti);
        Assert.DoesNotContain("callquayluckyboxnhanthuong", Server.Log);
        // One frame as long as the popup wait, then one more frame, lets the delayed switch to the
        // shop scene run.
        Frame(1, GlobalVariable.Instance.TIME_WAIT_POPUP);
        Frame();
        Assert.Equal("Shop", Scene);
        Assert.Equal((int)NavgatorScreen.Scence.MiniGame, NavgatorScreen.PeekScreen());
    }

    [Fact]
    public void TimeLeftCountsDownToTheDailyReset()
    {
        Open();
        // The reset is 17:00 UTC today, or 41 hours after today's midnight (17:00 tomorrow) once
        // 17:00 has passed. At 09:30 the label should read about 07:30:00, and at 20:00 about
        // 21:00:00, within five seconds either way.
        DateTime now = DateTime.UtcNow, reset = now.Date.AddHours(now.Hour < 17 ? 17 : 41);
        TimeSpan left = TimeSpan.Parse(Box.labelTimeLeft.text);
        Assert.InRange((reset - now - left).TotalSeconds, -5, 5);
        Frame(10, 1f);
        Assert.Equal(left - TimeSpan.FromSeconds(10), TimeSpan.Parse(Box.labelTimeLeft.text));
    }

    [Fact]
    public void LinksOpenTheShopAndPlayerInfo()
    {
        Open();
        PlayerPrefs.SetInt("TutorialStatus", 0);
        Tap("PanelPublic_LuckyBox.callAddGold");
        Assert.Equal("LuckyBox", Scene);
        PlayerPrefs.SetInt("TutorialStatus", 1);
        foreach (var (method, scene, id) in new[] { ("callAddGold", "Shop", NavgatorScreen.Scence.Gold),
            ("callAddDiamond", "Shop", NavgatorScreen.Scence.Diamond), ("openPlayerInfo", "InfoAcc", NavgatorScreen.Scence.Character) })
        {
            Load("LuckyBox");
            Tap("PanelPublic_LuckyBox." + method);
            Assert.Equal(scene, Scene);
            // Each link leaves two ids on the navigation stack, its target's on top and the lucky
            // box's beneath, and BackScreen pops them in that order.
            Assert.Equal((int)id, NavgatorScreen.BackScreen());
            Assert.Equal((int)NavgatorScreen.Scence.LuckyBox, NavgatorScreen.BackScreen());
        }
    }

    [Fact]
    public void ShareShowsTheFacebookNotice()
    {
        Open();
        Tap("PanelPublic_LuckyBox.ShareLinkGame");
        Assert.Equal(L(DefineLanguage.FBShareSuccess), Noti);
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        Open();
        Tap("PanelPublic_LuckyBox.callBack");
        Assert.Equal("MenuGame", Scene);
    }
}
