/*
 * Checks the invite list in the Gameplay scene after logging in as alice01: the list fills with
 * players who are outside a waiting room, the ticked rows decide which user ids SendInvite puts on
 * the server's callmoichoi line, and a server with nobody else online shows the no-user notice.
 * Rows counts the children of the InfiniteListPopulator's table, and Tick sets a row's check box
 * and then sends it OnClick.
 */
using System.IO;
using System.Text.RegularExpressions;
using socketplugin;
using UnityEngine;
using Xunit;

public class InviteTests : GameTest
{
    static void LogInAsAliceAndPlay()
    {
        LogIn("alice01", "alice123");
        Load("Gameplay");
    }

    static int Rows => Find<InvitePlay>().scrollViewInVitePlay.GetComponent<InfiniteListPopulator>().table.transform.childCount;

    // A tap on the row's check box: it turns, and its button tells the list's owner.
    static void Tick(int row, bool on)
    {
        // The path row/3 names the row's fourth child, the check box; GetChild(row).GetChild(3)
        // below must address that same object so that its OnClick sees the value just typed.
        Type("InvitePlay.scrollViewInVitePlay/table/" + row + "/3", on.ToString());
        Find<InvitePlay>().scrollViewInVitePlay.GetComponent<InfiniteListPopulator>().table.transform.GetChild(row).GetChild(3).SendMessage("OnClick");
        Frame();
    }

    [Fact]
    public void PlayersOutsideTheWaitingRoomAreListedAndTheTickedOneIsInvited()
    {
        LogInAsAliceAndPlay();
        InvitePlay invite = Find<InvitePlay>();
        Until(() => Rows == 3, "players");
        string rows = Screen("scrollViewInVitePlay");
        Assert.Contains("0/lbName: label \"Hùng Bida\"", rows);
        Assert.Contains("1/lbGold: label \"82.000\"", rows);
        // With nothing ticked SendInvite sends nothing, so no callmoichoi line is logged.
        Tap("InvitePlay.SendInvite");
        Assert.DoesNotContain(Server.Log, l => l.StartsWith("callmoichoi"));
        Tick(1, true);
        Tap("InvitePlay.SendInvite");
        // On this server row 1 is user id 3; after the invite is sent the InvitePlay object is
        // hidden.
        Assert.Contains("callmoichoi 3", Server.Log);
        Assert.False(invite.gameObject.activeSelf);
    }

    [Fact]
    public void TickAllThenUntickOne()
    {
        LogInAsAliceAndPlay();
        Until(() => Rows == 3, "players");
        Type("InvitePlay.checkBoxAll", "true");
        // checkBoxAll is set to true before CheckAll runs, and all three rows then show a ticked
        // toggle in the Screen dump.
        Tap("InvitePlay.CheckAll");
        Assert.Equal(3, Regex.Matches(Screen(), "checkBox: toggle True").Count);
        Tick(0, false);
        Tap("InvitePlay.SendInvite");
        // Unticking row 0 leaves rows 1 and 2, logged as the comma-separated ids 3,4.
        Assert.Contains("callmoichoi 3,4", Server.Log);
    }

    [Fact]
    public void NoneOnline()
    {
        // a server where no one else is outside a waiting room
        string dir = Path.Combine(Application.persistentDataPath, "server");
        // The server is restarted from a folder in this test's data path holding two accounts:
        // alice01 and user 2, marked as waiting in room 1, so nobody else is outside a waiting
        // room.
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "accounts.json"), "[{\"userid\":1,\"username\":\"alice01\",\"password\":\"alice123\"},{\"userid\":2,\"room\":1,\"waiting\":true}]");
        GameServer.Start(dir);
        LogInAsAliceAndPlay();
        // The notice is compared with entry 0 of NotifyNoUserOnline, and the list must stay empty.
        Until(() => Noti == DefineLanguage.NotifyNoUserOnline[0], "notice");
        Assert.Equal(0, Rows);
    }
}
