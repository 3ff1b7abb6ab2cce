/*
 * Checks how the program reacts to events the server raises during a guest session: a locked
 * account, a system notice, and a dropped connection. Each test first plays as guest to reach the
 * menu, then triggers the event through GameServer.Instance and runs frames before checking the
 * scene, the NotiMessage text, the connecting panel or the reconnect dialog. The last test walks
 * the whole reconnect flow: frames with a 20f step until a dialog appears, a retry after
 * Server.Restore, then a second drop answered with "no", which is seen as a quit request on Host.
 */
using UnityEngine;
using Xunit;

public class ConnectionTests : GameTest
{
    [Fact]
    public void LockedAccountGoesBackToLoginWithTheMessage()
    {
        PlayAsGuest();
        Server.LockAccount("Your account is locked");
        // Polled with Until rather than a fixed number of frames, so the test passes once both the
        // scene and the message are in place within Until's ten-second limit.
        Until(() => Scene == "Login" && Noti == "Your account is locked", "login with the message");
    }

    [Fact]
    public void SystemNoticeIsShown()
    {
        PlayAsGuest();
        Server.Notice("Maintenance at 22:00");
        // Two frames are given for the notice to show; Noti joins the text of every active
        // NotiMessage label with "|", so a second visible message would make the equality fail.
        Frame(2);
        Assert.Equal("Maintenance at 22:00", Noti);
    }

    [Fact]
    public void SystemNoticeIsShownInChonPhong()
    {
        PlayAsGuest();
        // The same notice after moving to the ChonPhong scene, so the check covers a scene other
        // than the menu.
        Load("ChonPhong");
        Server.Notice("Maintenance at 22:00");
        Frame(2);
        Assert.Equal("Maintenance at 22:00", Noti);
    }

    [Fact]
    public void LostConnectionReconnects()
    {
        PlayAsGuest();
        GameObject panel = Find<PublicPortal>().panelconnect;
        // With false, the reconnect in this test succeeds on its own, while the next test passes
        // true and needs Server.Restore before a retry can succeed.
        Server.DropConnection(false);
        Frame();
        // One frame after the drop the connecting panel is up; three more frames must be enough to
        // reconnect and hide it, with a callreconnect line logged and the scene still MenuGame.
        Assert.True(panel.activeSelf);
        Frame(3);
        Assert.False(panel.activeSelf);
        Assert.Contains(Server.Log, l => l.StartsWith("callreconnect"));
        Assert.Equal("MenuGame", Scene);
    }

    [Fact]
    public void RetriesThenAsksThenRetriesOrGivesUp()
    {
        PlayAsGuest();
        GameObject panel = Find<PublicPortal>().panelconnect;
        ReconnectPortal reconnect = panel.GetComponent<ReconnectPortal>();
        Server.DropConnection(true);
        Frame();
        // Frames with a 20f step push timers forward: after one long frame and one normal frame
        // the dialog is still hidden, and only the second long frame shows it.
        Frame(1, 20f);
        Frame();
        Assert.False(reconnect.dialogdisconnect.activeSelf);
        Frame(1, 20f);
        Assert.True(reconnect.dialogdisconnect.activeSelf);
        // The server is restored before tapping "yes", so the retry that callyesreconnect starts
        // can succeed and hide the panel within two frames.
        Server.Restore();
        Tap("ReconnectPortal.callyesreconnect");
        Frame(2);
        Assert.False(panel.activeSelf);
        Server.DropConnection(true);
        // Second drop: this time the dialog is expected after two long frames with no normal frame
        // between them.
        Frame();
        Frame(1, 20f);
        Frame(1, 20f);
        Assert.True(reconnect.dialogdisconnect.activeSelf);
        // Answering "no" ends the game, which the test sees as Host.QuitRequested being true.
        Tap("ReconnectPortal.callnoreconnect");
        Assert.True(Host.QuitRequested);
    }
}
