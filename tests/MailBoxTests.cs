/*
 * Tests the mailbox scene's two tabs, notices and missions, by tapping the menu's buttons and
 * reading rows out of each tab's table. Notices carry read marks and delete buttons, and the
 * server keeps both the reads and the deletions after the tab is reopened. Missions list completed
 * ones first and pay a claim only once. The helpers wait on the scene name and an exact row count
 * before any test reads rows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MailBoxTests : GameTest
{
    static PanelPublic_MailBox Box => Find<PanelPublic_MailBox>();

    static PanelNoti_MailBox Notices => Box.noti;

    static Transform Rows => Box.reward.scrview.GetComponent<InfiniteListPopulator>().table.transform;

    /// <summary>
    /// Screen(path) yields lines of the form "path: text", so this checks that the named object
    /// shows the given sprite or label text.
    /// </summary>
    static void Shows(string path, string text) => Assert.Contains(path + ": " + text, Screen(path));

    static string Status(int row) => Rows.GetChild(row).GetComponent<ScrollRewardItem>().lbStatus.text;

    static void OpenNotices(int count)
    {
        Tap("MenuGame.ShowMessageBox");
        // Waits for the scene, the panel and exactly count notice rows. Callers pass 4 at first
        // and 3 after a deletion.
        Until(() => Scene == "MailBox" && Box != null && Notices.table.transform.childCount == count, "notices");
    }

    static void OpenMissions()
    {
        Tap("MenuGame.ButtonAchiment");
        Until(() => Scene == "MailBox" && Box != null && Rows.childCount == 5, "missions");
    }

    static void BackToMenu()
    {
        Tap("PanelPublic_MailBox.callBack");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
        Frame(2);
    }

    [Fact]
    public void NoticesShowMarksAndOpeningOneKeepsItRead()
    {
        LogIn("alice01", "alice123");
        OpenNotices(4);
        Shows("table/0/sHotNew", "sprite Mail_Box (3)");
        Shows("table/1/sHotNew", "sprite New");
        Assert.DoesNotContain("table/2/sHotNew", Screen("sHotNew"));
        // Only the last two notices show a delete button.
        Assert.Equal(new[] { false, false, true, true },
            Enumerable.Range(0, 4).Select(i => Notices.table.transform.GetChild(i).GetComponent<ScrollNotiItem>().sDelete.gameObject.activeSelf));
        Shows("table/2/sOpen", "sprite nut-hom-thu_trong");
        Assert.False(Notices.openInfo.gameObject.activeSelf);

        Tap("PanelNoti_MailBox.openContent", "table/2/sOpen");
        Shows("openInfo/lbContent", "label \"Yêu cầu của bạn đã được xử lý.\"");
        // The trailing newline stops this from matching the unopened sprite, whose name begins
        // with the same text.
        Shows("table/2/sOpen", "sprite nut-hom-thu\n");

        Run("key Escape");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
        Frame(2);
        OpenNotices(4);
        Shows("table/2/sOpen", "sprite nut-hom-thu\n");
        Shows("table/3/sOpen", "sprite nut-hom-thu_trong");
    }

    [Fact]
    public void OnlySupportMailCanBeDeleted()
    {
        LogIn("alice01", "alice123");
        OpenNotices(4);
        // Deleting row 1 is refused with a notice, and all four rows stay.
        Tap("PanelNoti_MailBox.deleteContent", "table/1/sDelete");
        Assert.Equal(DefineLanguage.MailBoxCantDelete[0], Noti);
        Assert.Equal(4, Notices.table.transform.childCount);

        Tap("PanelNoti_MailBox.deleteContent", "table/3/sDelete");
        Until(() => Notices.table.transform.childCount == 3, "deleted");
        Assert.Equal(DefineLanguage.MailBoxDeleteSuccess[0], Noti);
        // The deleted row's title is gone from the table while another support row's title
        // remains.
        Assert.DoesNotContain("Hỗ trợ đổi mật khẩu", Screen("table"));
        Assert.Contains("Trả lời hỗ trợ", Screen("table"));
    }

    [Fact]
    public void ADeletedMailStaysDeleted()
    {
        LogIn("alice01", "alice123");
        OpenNotices(4);
        Tap("PanelNoti_MailBox.deleteContent", "table/3/sDelete");
        Until(() => Notices.table.transform.childCount == 3, "deleted");
        BackToMenu();
        OpenNotices(3);
        Assert.DoesNotContain("Hỗ trợ đổi mật khẩu", Screen("table"));
    }

    [Fact]
    public void MissionsListCompletedFirstAndPayOnce()
    {
        PlayAsGuest();
        Tap("MenuGame.ButtonAchiment");
        Until(() => Scene == "MailBox" && Box != null && Rows.childCount == 5, "missions");
        Assert.False(Box.panelNoti.activeSelf);
        Shows("TitleMailBox", "label \"" + DefineLanguage.MailBoxTitleReward[0]);
        string claim = DefineLanguage.MailBoxClaimReward[0], claimed = DefineLanguage.MailBoxRewarded[0];
        // Claimed missions come first, then claimable ones, then progress counts still under their
        // targets.
        Assert.Equal(new[] { claimed, claim, claim, "4/10", "0/3" },
            Enumerable.Range(0, 5).Select(i => Rows.GetChild(i).GetComponent<ScrollRewardItem>().lbStatus.text));

        long gold = Me.money;
        Tap("PanelReward_MailBox.getReward", "scrview/table/2/statusBoxCollider");
        Until(() => Rows.GetChild(2).GetComponent<ScrollRewardItem>().lbStatus.text == claimed, "claimed");
        // Claiming row 2 adds 3,000 gold and disables that row's button.
        Assert.Equal(gold + 3000, Me.money);
        Assert.False(Rows.GetChild(2).GetComponent<ScrollRewardItem>().statusBoxCollider.enabled);
        // Keeps the claim's notice so the wait below can tell the refusal's different, non-empty
        // notice apart from it.
        string paid = Noti;

        Tap("PanelReward_MailBox.getReward", "scrview/table/2/statusBoxCollider");
        Until(() => Noti != paid && Noti != "", "refusal");
        Assert.Equal(gold + 3000, Me.money);
    }

    [Fact]
    public void AClaimedMissionStaysClaimed()
    {
        PlayAsGuest();
        // 2 unread notices to everyone and 2 missions completed but not claimed
        Until(() => Find<MenuGame>().numMails.text == "4", "unread count");
        OpenMissions();
        Tap("PanelReward_MailBox.getReward", "scrview/table/2/statusBoxCollider");
        Until(() => Status(2) == DefineLanguage.MailBoxRewarded[0], "claimed");
        BackToMenu();
        // Claiming one of the two completed missions lowers the menu's unread count from 4 to 3.
        Until(() => Find<MenuGame>().numMails.text == "3", "unread count after claiming");
        OpenMissions();
        // Two rows now read as claimed: the one that was already claimed when the tab first
        // opened, and the one just claimed.
        Assert.Equal(2, Enumerable.Range(0, 5).Count(i => Status(i) == DefineLanguage.MailBoxRewarded[0]));
    }
}
