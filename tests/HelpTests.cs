/*
 * Checks the Help scene reached from Login and from the menu: which of its three panels is up, the
 * hotline data shown for the current channel, and the URLs the call buttons print. Shown joins the
 * names of the active panels, so a test compares it to one name to check that only that panel is
 * up. Taps go through the base class's commands and the printed OpenURL lines are captured with
 * Printed.
 */
using System;
using System.IO;
using socketplugin;
using Xunit;

public class HelpTests : GameTest
{
    /// <summary>
    /// Gives "" when no panel is active and, e.g., "helpintro" when two are, so the comparison with
    /// a single name fails unless exactly that panel is active.
    /// </summary>
    static string Shown(Help h) => (h.panelHelp.activeSelf ? "help" : "") + (h.panelIntro.activeSelf ? "intro" : "") + (h.panelHotline.activeSelf ? "hotline" : "");

    [Fact]
    public void FromLoginHelpAndIntroPanelsThenBackToLogin()
    {
        Load("Login");
        Tap("UserAuth.Question");
        Help help = Find<Help>();
        Assert.Equal("help", Shown(help));
        Assert.Contains(DefineLanguage.HelpTitle[0], Screen("labelTitleHelp"));
        Tap("Help.ButtonIntro");
        Assert.Equal("intro", Shown(help));
        Tap("Help.ButtonHelp");
        Assert.Equal("help", Shown(help));
        Tap("Help.ButtonBack");
        Assert.Equal("Login", Scene);
    }

    [Fact]
    public void FromMenuHotlineOfTheChannelCallsThenBackToMenu()
    {
        // The channel is set before logging in, since the hotline data expected below belongs to
        // channel 2, and is put back to "1" in finally.
        ShareNetWork.channel = "2";
        try
        {
            PlayAsGuest();
            Tap("MenuGame.Help");
            Help help = Find<Help>();
            Assert.Equal("hotline", Shown(help));
            // The hotline group is awaited with Until; each expected value is then looked for as a
            // quoted string in the Screen dump of that group.
            Until(() => help.groupHotLine.activeSelf, "hotline");
            string shown = Screen("groupHotLine");
            foreach (string s in new[] { "support@bida.local", "http://bida.local/en", "19005678", "0907654321" })
            {
                Assert.Contains("\"" + s + "\"", shown);
            }
            // Each tap prints one OpenURL line, so after splitting on '\n' the entries follow the
            // tap order: mobile, mail, Viber, website.
            string[] urls = Printed(() =>
            {
                Tap("Help.CallMobile");
                Tap("Help.CallMail");
                Tap("Help.CallViber");
                Tap("Help.CallWebsite");
            }).Split('\n');
            Assert.Equal("OpenURL tel:19005678", urls[0]);
            // The mail link carries a URL-encoded subject, with %20 for the space, and an empty
            // body.
            Assert.Equal("OpenURL mailto:support@bida.local?subject=BIDA%20support&body=", urls[1]);
            // Only the tel: scheme of the Viber link is checked, not its number.
            Assert.StartsWith("OpenURL tel:", urls[2]);
            Assert.Equal("OpenURL http://bida.local/en", urls[3]);
            Tap("Help.ButtonBack");
            Assert.Equal("MenuGame", Scene);
        }
        finally { ShareNetWork.channel = "1"; }
    }
}
