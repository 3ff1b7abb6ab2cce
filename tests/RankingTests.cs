using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class RankingTests : GameTest
{
    static Ranking_PanelPublic Ranking => Find<Ranking_PanelPublic>();

    static void Shows(string path, string text) => Assert.Contains(path + ": label \"" + text + "\"", Screen(path));

    // From the start to the menu's ranking button; waits for the rich list (its own row's score).
    static void Open()
    {
        PlayAsGuest();
        Tap("MenuGame.ButtonRank");
        Until(() => Scene == "Ranking" && Ranking.lbPlayerMoney.text == "175.000", "rich list");
    }

    static void Switch(string button, string ownScore)
    {
        Tap("Ranking_PanelPublic." + button);
        Until(() => Ranking.lbPlayerMoney.text == ownScore, button);
    }

    static TimeSpan Left()
    {
        int[] n = Regex.Matches(Ranking.lbTime.text, @"\d+").Select(m => int.Parse(m.Value)).ToArray();
        return new TimeSpan(n[0], n[1], n[2], n[3]);
    }

    [Fact]
    public void EachListShowsItsTitlesRowsAndOwnRow()
    {
        Open();
        Shows("lbTitleRank", DefineLanguage.RankingRich[0]);
        Shows("lbTitleScore", DefineLanguage.RankingTitleRich[0]);
        Shows("table/0/lbTen", "Hùng Bida");
        Shows("table/0/lbTien", "9.500.000");
        Shows("table/3/lbTen", "Player4");
        Assert.Contains("table/0/sHangO: sprite Rank (8)", Screen("sHangO"));
        Assert.DoesNotContain("table/1/sHangO: sprite", Screen("sHangO"));
        Shows("lbPlayerRank", "12");
        Shows("lbPlayerName", "Player1");
        Shows("lbPlayerLevel", "2");

        Switch("callCaoThu", "20");
        Shows("lbTitleRank", DefineLanguage.RankingMaster[0]);
        Shows("lbTitleScore", DefineLanguage.RankingTitleMaster[0]);
        Shows("table/0/lbTien", "320");

        Switch("callNhietTinh", "150");
        Shows("lbTitleRank", DefineLanguage.RankingOnlineTime[0]);
        Shows("lbTitleScore", DefineLanguage.RankingTitleOnlineTime[0]);
        Shows("table/0/lbTien", "5.400");
        Assert.Equal(5, Ranking.scrview.GetComponent<InfiniteListPopulator>().table.transform.childCount);
    }

    [Fact]
    public void RewardCountsDownToTheDayBeforeRankTimeAndHidesWithoutBonus()
    {
        Open();
        Until(() => Ranking.lbTime.text.StartsWith(DefineLanguage.RankingTimeLeft[0]), "countdown");
        Shows("lbBonus", "1. 500K\\n2. 200K\\n3. 100K");
        TimeSpan left = Left();
        Assert.InRange((new DateTime(2098, 12, 31, 17, 0, 0) - DateTime.Now - left).TotalSeconds, -60, 60);
        Frame(1, 1f);
        Assert.Equal(left - TimeSpan.FromSeconds(1), Left());

        Switch("callNhietTinh", "150");
        Frame(3, 1f);
        Assert.DoesNotContain("lbTime", Screen("lbTime"));
        Assert.DoesNotContain("lbBonus", Screen("lbBonus"));
    }

    [Fact]
    public void TappingARowShowsThatPlayersDetail()
    {
        Open();
        Assert.False(Ranking.panelFriendDetail.activeSelf);
        Tap("Ranking_PanelPublic.loadUserData", "scrview/table/1");
        Until(() => Ranking.panelFriendDetail.activeSelf, "detail");
        Shows("infoAcc/lbName", "Lan Cơ Thủ");
        Shows("infoAcc/lbGold", "82.000");
    }

    [Fact]
    public void ClosingAPlayersDetailHidesIt()
    {
        Open();
        Tap("Ranking_PanelPublic.loadUserData", "scrview/table/1");
        Until(() => Ranking.panelFriendDetail.activeSelf, "detail");
        Tap("Ranking_PanelPublic.callClose");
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
