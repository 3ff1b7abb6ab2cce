/*
 * Tests the tutorial/rules panel: pages are fetched, saved under persistent data and indexed in
 * PlayerPrefs under TutorialImg. The page dots follow the centred page. Open taps a menu button
 * and waits until the expected number of page children exist and the loading panel is hidden. A
 * reopened panel must read the saved files instead of fetching again.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
    // o: the lit dot, -: the others
    static string Dots(UITable dots) => string.Concat(dots.GetComponentsInChildren<UISprite>().Select(s => s.spriteName == "huongdan_chamtrang" ? "o" : "-"));

    static PanelTutorial Open(string button, int pages)
    {
        Tap("MenuGame." + button);
        PanelTutorial t = Find<PanelTutorial>();
        Until(() => t.tableTut.transform.childCount == pages && !t.panelLoading.gameObject.activeSelf, "pages");
        return t;
    }

    [Fact]
    public void TutorialPagesAreLoadedAndCachedAndTheDotsFollowTheCentredPage()
    {
        PlayAsGuest();
        PanelTutorial t = Open("ButtonTutorial", 3);
        Assert.Equal(DefineLanguage.TutorialTitle[0], t.TitleTut.text);
        Assert.NotNull(t.tableTut.transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D);
        foreach (string id in new[] { "t1", "t2", "t3" })
        {
            // Cached files are named id=Tutorial=blank.png, and each appears in the index followed
            // by a colon.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, id + "=Tutorial=blank.png")));
            Assert.Contains(id + "=Tutorial=blank.png:", PlayerPrefs.GetString("TutorialImg"));
        }
        Assert.Equal("o--", Dots(t.TopDot));
        // Centring the third page moves the lit dot to the third place in both dot rows.
        t.tableTut.GetComponent<UICenterOnChild>().CenterOn(t.tableTut.transform.GetChild(2));
        Assert.Equal("--o", Dots(t.TopDot));
        Assert.Equal("--o", Dots(t.BottomDot));
    }

    [Fact]
    public void RulePagesAndReopeningUseTheCache()
    {
        PlayAsGuest();
        PanelTutorial t = Open("Tutorial", 2);
        Assert.Equal(DefineLanguage.RuleTitle[0], t.TitleTut.text);
        Tap("PanelTutorial.callTutorial");
        Until(() => t.tableTut.transform.childCount == 3, "tutorial");
        Tap("PanelTutorial.callRules");
        Assert.Equal(2, t.tableTut.transform.childCount);
        Assert.Equal("o-", Dots(t.TopDot));
        // a changed cached image shows that a new panel reads the cache, not the API
        string file = Path.Combine(Application.persistentDataPath, "r1=Rule=blank.png");
        byte[] png = File.ReadAllBytes(file);
        // In a PNG, bytes 16 to 19 hold the image width, big-endian, so this sets its lowest byte.
        // A width of 9 then shows the image was read from this file.
        png[19] = 9;
        File.WriteAllBytes(file, png);
        Load("MenuGame");
        t = Open("Tutorial", 2);
        Assert.Equal(9, t.tableTut.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D.texture.width);
    }

    [Fact]
    public void TutorialLeftWhileLoadingIsLoadedAgain()
    {
        PlayAsGuest();
        Tap("MenuGame.ButtonTutorial");
        PanelTutorial t = Find<PanelTutorial>();
        // Leaving after only the first tutorial page has loaded must still lead to all three pages
        // on return.
        Until(() => t.tableTut.transform.childCount == 1, "first page");
        Tap("PanelTutorial.callRules");
        Until(() => t.tableTut.transform.childCount == 2 && !t.panelLoading.gameObject.activeSelf, "rules");
        Tap("PanelTutorial.callTutorial");
        Until(() => t.tableTut.transform.childCount == 3 && !t.panelLoading.gameObject.activeSelf, "all tutorial pages");
    }
}
