/*
 * Drives the ranking screen from the menu and switches between its rich, master and online-time
 * lists. It checks the titles, table rows, the player's own row, the reward countdown and the
 * per-player detail panel. Open and Switch each tap a button and then wait for a known score to
 * appear, so every check runs on the list that just arrived and not on the one before it. Left
 * turns the countdown label into a TimeSpan so it can be compared with a fixed rank time.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RankingTests : GameTest
{
    static Ranking_PanelPublic Ranking => Find<Ranking_PanelPublic>();

    /// <summary>
    /// Screen(path) output must hold a line of the form path: label "text", so the label text is
    /// matched whole and verbatim, quotes included.
    /// </summary>
    static void Shows(string path, string text) => Assert.Contains(path + ": label \"" + text + "\"", Screen(path));

    // From the start to the menu's ranking button; waits for the rich list (its own row's score: the guest's gold).
    static void Open()
    {
        PlayAsGuest();
        Tap("MenuGame.ButtonRank");
        // The scene name alone would match before the list arrives, so the wait also needs the
        // formatted own-row score.
        Until(() => Scene == "Ranking" && Ranking.lbPlayerMoney.text == "50.000", "rich list");
    }

    static void Switch(string button, string firstScore)
    {
        Tap("Ranking_PanelPublic." + button);
        // The quotes make the match cover the whole label, so "320" cannot match inside a longer
        // figure such as "1.320".
        Until(() => Screen("table/0/lbTien").Contains("\"" + firstScore + "\""), button);
    }

    static TimeSpan Left()
    {
        // Every run of digits is taken in order, and the first four become days, hours, minutes
        // and seconds. For example, 3, 4, 5 and 6 give 3 days 04:05:06. The label must hold at
        // least four numbers, and no digits may come before them.
        int[] n = Regex.Matches(Ranking.lbTime.text, @"\d+").Select(m => int.Parse(m.Value)).ToArray();
        return new TimeSpan(n[0], n[1], n[2], n[3]);
    }

    [Fact]
    public void EachListShowsItsTitlesRowsAndOwnRow()
    {
        Open();
        Shows("lbTitleRank", DefineLanguage.RankingRich[0]);
        Shows("lbTitleScore", DefineLanguage.RankingTitleRich[0]);
        Shows("table/0/lbTen", "Minh Tú");
        Shows("table/0/lbTien", "2.100.000");
        Shows("table/4/lbTen", "Player4");
        // Only the first row carries a rank sprite; the second row has none at all.
        Assert.Contains("table/0/sHangO: sprite Rank (8)", Screen("sHangO"));
        Assert.DoesNotContain("table/1/sHangO: sprite", Screen("sHangO"));
        // the guest is not listed: his place comes after the 4 rows richer than him
        Shows("lbPlayerRank", "5");
        Shows("lbPlayerName", "Player" + Me.userid);
        Shows("lbPlayerLevel", "1");

        Switch("callCaoThu", "320");
        Shows("lbTitleRank", DefineLanguage.RankingMaster[0]);
        Shows("lbTitleScore", DefineLanguage.RankingTitleMaster[0]);
        Shows("lbPlayerMoney", "0");

        Switch("callNhietTinh", "5.400");
        Shows("lbTitleRank", DefineLanguage.RankingOnlineTime[0]);
        Shows("lbTitleScore", DefineLanguage.RankingTitleOnlineTime[0]);
        // The online-time list builds exactly five rows in the table.
        Assert.Equal(5, Ranking.scrview.GetComponent<InfiniteListPopulator>().table.transform.childCount);
    }

    [Fact]
    public void RewardCountsDownToTheDayBeforeRankTimeAndHidesWithoutBonus()
    {
        Open();
        // The label may show other text first, so the wait is for the countdown prefix.
        Until(() => Ranking.lbTime.text.StartsWith(DefineLanguage.RankingTimeLeft[0]), "countdown");
        Shows("lbBonus", "1. 500K\\n2. 200K\\n3. 100K");
        TimeSpan left = Left();
        // The remaining time added to now must reach 31 Dec 2098 17:00 local, with one minute of
        // slack either way.
        Assert.InRange((new DateTime(2098, 12, 31, 17, 0, 0) - DateTime.Now - left).TotalSeconds, -60, 60);
        Frame(1, 1f);
        // One frame of one second must lower the countdown by exactly one second.
        Assert.Equal(left - TimeSpan.FromSeconds(1), Left());

        // a list opened later counts from the server's new time
        Frame(8, 1f);
        Switch("callCaoThu", "320");
        // After the eight extra seconds, the new list must agree with the wall clock to within
        // three seconds.
        Until(() => Math.Abs((new DateTime(2098, 12, 31, 17, 0, 0) - DateTime.Now - Left()).TotalSeconds) < 3, "countdown on the clock");

        Switch("callNhietTinh", "5.400");
        Frame(3, 1f);
        // The online-time list removes both labels from the screen output, not just their text.
        Assert.DoesNotContain("lbTime", Screen("lbTime"));
        Assert.DoesNotContain("lbBonus", Screen("lbBonus"));
    }

    [Fact]
    public void OwnRowIsThePlayersListedRow()
    {
        LogIn("hung02", "hung1234");
        Tap("MenuGame.ButtonRank");
        Until(() => Scene == "Ranking" && Ranking.lbPlayerMoney.text == "150.000", "rich list");
        // A listed player's own row copies his listed place, name and score.
        Shows("lbPlayerRank", "3");
        Shows("lbPlayerName", "Hùng Bida");
        Shows("lbPlayerAchievemnt", "60");
        Switch("callCaoThu", "320");
        Shows("lbPlayerRank", "1");
        Shows("lbPlayerMoney", "320");
    }

    [Fact]
    public void TappingARowShowsThatPlayersDetail()
    {
        Open();
        Switch("callCaoThu", "320");
        Assert.False(Ranking.panelFriendDetail.activeSelf);
        // The second argument names the row object the tap acts on; here it is the first row of
        // the master list.
        Tap("Ranking_PanelPublic.loadUserData", "scrview/table/0");
        Until(() => Ranking.panelFriendDetail.activeSelf, "detail");
        Shows("infoAcc/lbName", "Hùng Bida");
        Shows("infoAcc/lbGold", "150.000");
        Shows("infoAcc/lbLevel", "5");
        // The detail panel's own table also shows the level.
        Shows("table/0/lbCapdo", "5");
    }

    [Fact]
    public void ClosingAPlayersDetailHidesIt()
    {
        Open();
        Tap("Ranking_PanelPublic.loadUserData", "scrview/table/1");
        Until(() => Ranking.panelFriendDetail.activeSelf, "detail");
        Tap("Ranking_PanelPublic.callClose");
        // The check runs straight after the tap with no wait, so closing must take effect at once.
        Assert.False(Ranking.panelFriendDetail.activeSelf);
        Assert.DoesNotContain("infoAcc/lbName", Screen("infoAcc"));
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        Open();
        Run("key Escape");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
    }
}
