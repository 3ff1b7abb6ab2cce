using Xunit;

public class LoginTests : GameTest
{
    [Fact]
    public void GuestPlaysAndReachesTheMenu()
    {
        PlayAsGuest();
        Assert.Contains("labelAccName: label \"" + Me.name + "\"", Screen("labelAccName"));
        Assert.Contains("Play", Server.Log[0] + string.Join(",", Server.Log));
    }
}
