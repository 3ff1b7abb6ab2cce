/*
 * Drives the gold shop from the menu. It covers opening the shop, the back target, channel buttons
 * that rebind the pack rows and recolour the buttons, and the card, SMS and store-billing flows,
 * checking the messages each one shows. The helpers reach the pack table by child index: a row,
 * then a part, then that part's first-child label. Buy may pick a channel first, then taps the buy
 * button under part 2 of a row.
 */
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    static ShopGold Shop => Find<ShopGold>();

    /// <summary>
    /// Picks the text for the current language index.
    /// </summary>
    static string L(string[] text) => text[GlobalVariable.Instance.indexLanguage];

    static Transform Table => Shop.scrollViewBuyGold.GetComponent<InfiniteListPopulator>().table.transform;

    static Transform Row(int i) => Table.GetChild(i);

    /// <summary>
    /// Part 1 and part 3 of a row hold the two amounts the tests compare.
    /// </summary>
    static string Cell(int row, int part) => Row(row).GetChild(part).GetChild(0).GetComponent<UILabel>().text;

    static string Message => Find<MessageGameplayControl>().lbMessage.text;

    static void Open()
    {
        PlayAsGuest();
        PlayerPrefs.SetInt("TutorialStatus", 1);
        Tap("MenuGame.GoShopGold");
        Until(() => Shop != null && Table.childCount > 0, "gold packs");
    }

    static void Buy(int row, string channel = null)
    {
        if (channel != null) Tap("ShopGold." + channel);
        // The buy button's object name carries the channel and pack code, such as Buy-vtt_50k.
        Tap("ShopGold.ReceiveMessageGold", "scrollViewBuyGold/table/" + row + "/2/0");
    }

    [Fact]
    public void BackLeavesForWhereTheShopWasOpened()
    {
        Open();
        Run("key Escape");
        Until(() => Scene == "MenuGame" && Find<MenuGame>() != null, "menu");
        Load("LuckyBox");
        Tap("PanelPublic_LuckyBox.callAddGold");
        Tap("ShopGame.ButtonBack");
        // Opened from LuckyBox, the shop's back button returns to LuckyBox rather than the menu.
        Assert.Equal("LuckyBox", Scene);
    }

    [Fact]
    public void FirstChannelShowsItsGoldPacks()
    {
        Open();
        Assert.Equal(3, Table.childCount);
        Assert.Equal("50.000", Cell(1, 1));
        Assert.Equal("55.000", Cell(1, 3));
        Assert.Equal("Buy-vtt_50k", Row(1).GetChild(2).GetChild(0).name);
    }

    [Fact]
    public void SwitchingChannelRebindsAndRecolours()
    {
        Open();
        Tap("ShopGold.ButtonGoldVina");
        Assert.Equal(2, Table.childCount);
        Assert.Equal("100.000", Cell(1, 1));
        Assert.Equal("120.000", Cell(1, 3));
        Assert.Equal("Buy-vnp_100k", Row(1).GetChild(2).GetChild(0).name);
        // Index 2 is the Vina button and index 0 the Viettel button; the chosen one gets sprite
        // (5) and a white label, the other sprite (6).
        GameObject vina = Shop.buttonBuyGoldCard[2], viettel = Shop.buttonBuyGoldCard[0];
        Assert.Equal("LichSuGiaoDich (5)", vina.GetComponent<UIButton>().normalSprite);
        Assert.Equal(Color.white, vina.transform.GetChild(0).GetComponent<UILabel>().color);
        Assert.Equal("LichSuGiaoDich (6)", viettel.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void ScratchCardIsRefusedByThePaymentService()
    {
        Open();
        Buy(1);
        Assert.True(Shop.panelDialogBuy.activeSelf);
        Assert.Equal(L(DefineLanguage.BuyGoldDiamondDialogTitle), Shop.titleDialogCard.text);
        // Both inputs pass the local checks, so the request reaches the server and its refusal is
        // shown.
        Type("ShopGold.inputCardNumber", "12345678901");
        Type("ShopGold.inputSeriNumber", "98765432101");
        Tap("ShopGold.SendCard");
        Frame();
        // The server log line names the pack code taken from the row's buy button.
        Assert.Contains("callnapthecaomuagold vtt_50k", Server.Log);
        Assert.Contains("not accepted", Message);
    }

    [Fact]
    public void CardAndSmsFormsRefuseBadNumbers()
    {
        Open();
        Buy(0, "ButtonBIT");
        Assert.Equal(L(DefineLanguage.BuyGoldDiamondDialogBITTitle), Shop.titleDialogCard.text);
        string digits = L(DefineLanguage.NotifyDigitInputOnly);
        Type("ShopGold.inputCardNumber", "12ab5678");
        Tap("ShopGold.SendCard");
        // Each refusal names the field in question through the shared digits-only notice.
        Assert.Equal(string.Format(digits, L(DefineLanguage.BuyGoldDiamondDialogNumberCardNoti)), Message);
        Type("ShopGold.inputCardNumber", "12345678");
        Type("ShopGold.inputSeriNumber", "123");
        Tap("ShopGold.SendCard");
        // A three-digit serial is refused with the same notice, so no card request is sent.
        Assert.Equal(string.Format(digits, L(DefineLanguage.BuyGoldDiamondDialogSeriNumberNoti)), Message);
        Assert.DoesNotContain(Server.Log, line => line.StartsWith("callnapthecaomuagold"));
        Buy(0, "ButtonGoldSMS");
        Assert.True(Shop.panelDialogBuySMS.activeSelf && !Shop.panelDialogBuy.activeSelf);
        Type("ShopGold.inputSMSNumber", "09x");
        Tap("ShopGold.SendSMS");
        // The SMS refusal is shown in lower case.
        Assert.Equal(string.Format(digits, L(DefineLanguage.BuyGoldDiamondDialogNumberCard)).ToLower(), Message);
    }

    [Fact]
    public void StoreBillingAnswersUnpaid()
    {
        Open();
        Buy(1, "ButtonGoldIOS");
        Frame();
        // The failure text includes the store product id, and the loading panel is hidden
        // afterwards.
        Assert.Contains("ios_109k was not completed", Message);
        Assert.False(Shop.panelloading.gameObject.activeSelf);
    }

    [Fact]
    public void CancelClosesTheDialogs()
    {
        Open();
        Buy(0);
        Type("ShopGold.inputCardNumber", "12345678");
        Tap("ShopGold.CancelBuyCard");
        Assert.False(Shop.panelDialogBuy.activeSelf);
        // Cancelling clears the typed input as well as hiding the dialog.
        Assert.Equal("", Shop.inputCardNumber.value);
        Buy(0, "ButtonGoldSMS");
        Type("ShopGold.inputSMSNumber", "0901");
        Tap("ShopGold.CancelBuySMS");
        Assert.False(Shop.panelDialogBuySMS.activeSelf);
        Assert.Equal("", Shop.inputSMSNumber.value);
    }
}
