/*
 * Checks that the Tala scene's menu and room buttons print their names in tap order, and that the
 * Tala button opens its panel and hides the menu.
 */
using System;
using System.IO;
using Xunit;

public class TalaTests : GameTest
{
    /// <summary>
    /// Runs the taps in order and returns everything they printed, each name ending in a newline.
    /// </summary>
    static string Printed(params string[] taps) => Printed(() => { foreach (string t in taps) Tap(t); });

    [Fact]
    public void MenuItemsPrintAndTaLaOpensItsPanel()
    {
        Load("Tala");
        PanelMenu menu = Find<PanelMenu>();
        Assert.Equal("Minigame\nMang xa hoi\nGiai dau\n", Printed("PanelMenu.callMinigame", "PanelMenu.callMXH", "PanelMenu.callGiaiDau"));
        Assert.Equal("Ta la panel\n", Printed("PanelMenu.callTala"));
        // The Tala panel is checked in the hierarchy while the menu is checked on itself.
        Assert.True(menu.talaPanel.activeInHierarchy);
        Assert.False(menu.gameObject.activeSelf);
    }

    [Fact]
    public void RoomsOfTaLa()
    {
        Load("Tala");
        Tap("PanelMenu.callTala");
        Assert.Equal("Tap su\nCao thu\nDai gia\nVip\n", Printed("PanelTala.callTapSu", "PanelTala.callCaoThu", "PanelTala.callDaiGia", "PanelTala.callVip"));
    }
}
