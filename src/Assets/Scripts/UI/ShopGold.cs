/*
 * Loads the gold pack list through PoolAPI and groups the JSON entries by their "kenh" field,
 * matched against ShopGame.CardType names. It destroys the channel buttons that have no data and
 * fills an InfiniteListPopulator with the packs of the selected channel. Tapping a pack records
 * its sku and an order id and reports a charge request. Depending on the channel, it then opens
 * the card dialog, opens the SMS dialog or starts a store purchase through BillingAndroidIOS. The
 * shopListener callbacks only set flags and a message, and Update acts on them on its next run to
 * stop the loading panel, show the message and reset the dialogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using socketplugin;
using UnityEngine;

public class ShopGold : MonoBehaviour, shopListener
{
    /// <summary>
    /// Looked up in the scene in Start; it supplies the pack data through the two load callbacks.
    /// </summary>
    private PoolAPI poolAPI;

    /// <summary>
    /// After the first load this is set to the first channel found in the data, and the channel
    /// buttons change it afterwards; both the visible list and the purchase route depend on it.
    /// </summary>
    public ShopGame.CardType currCardUsed;

    /// <summary>
    /// Indexed in the fixed order used by ShowHideButtonCard (0 VTT, 1 VMS, 2 VNP, 3 FPT, 4 SMS, 5
    /// GPY, 6 WPN, 7 IOS, 8 BIT), so the inspector order must match.
    /// </summary>
    public GameObject[] buttonBuyGoldCard;

    public UITable tableGoldCard;

    public GameObject scrollViewBuyGold;

    public PanelLoading panelloading;

    public UILabel titleDialogCard;

    /// <summary>
    /// Set by the success callbacks and cleared by Update once it has handled the result.
    /// </summary>
    private bool isDoneBuyByCard;

    /// <summary>
    /// Set by the error callbacks and cleared by Update, which leaves both dialogs and their inputs
    /// as they are.
    /// </summary>
    private bool isErrorItemShop;

    /// <summary>
    /// Carries the server message for both success and error, whichever callback ran last.
    /// </summary>
    private string messageErrorShop = string.Empty;

    /// <summary>
    /// Built in ReceiveMessageGold and read again in Update, so it always refers to the most
    /// recently tapped pack.
    /// </summary>
    private string orderID;

    public string currSkuGold = string.Empty;

    public GameObject panelDialogBuy;

    public GameObject panelDialogBuySMS;

    private bool isDialog;

    private NotiMessage notiMessage;

    public UIInput inputCardNumber;

    public UIInput inputSeriNumber;

    public UIInput inputSMSNumber;

    /// <summary>
    /// Holds the JSON nodes for every channel; a count of zero is treated as not loaded yet.
    /// </summary>
    private ArrayList goldData = new ArrayList();

    private int countDoneLoadGoldDiamond;

    private Dictionary<string, string> skus = new Dictionary<string, string>();

    private BillingAndroidIOS billingGPY;

    private void Start()
    {
        billingGPY = GetComponent<BillingAndroidIOS>();
        poolAPI = FindObjectOfType<PoolAPI>();
        // Requests data only while goldData is empty.
        InitGoldData(120, 0);
    }

    private void Update()
    {
        // Defers the UI work from the callbacks to the next Update after a flag is set.
        if (isDoneBuyByCard)
        {
            TDGAVirtualCurrency.OnChargeSuccess(orderID);
            isDoneBuyByCard = false;
            MessageGameplayControl.messagetext = messageErrorShop;
            MessageGameplayControl.iscallopenmessage = true;
            playcontrol.isupdatemoneyme = true;
            panelloading.StopLoad();
            // Clears all three inputs and hides both dialogs, so the next purchase starts with an
            // empty form.
            inputCardNumber.value = string.Empty;
            inputSeriNumber.value = string.Empty;
            inputSMSNumber.value = string.Empty;
            panelDialogBuy.SetActive(false);
            panelDialogBuySMS.SetActive(false);
        }

        if (isErrorItemShop)
        {
            isErrorItemShop = false;
            panelloading.StopLoad();
            MessageGameplayControl.messagetext = messageErrorShop;
            MessageGameplayControl.iscallopenmessage = true;
        }
    }

    public void ReceiveMessageGold(GameObject obj)
    {
        // The tapped object's name must contain '-'; for example "Gold-pack1" gives "pack1", while
        // a name without '-' makes index 1 throw.
        currSkuGold = obj.name.Split('-')[1];
        // The order id is the user id followed by a random non-negative int, for example user 42
        // and 12345 give "4212345".
        orderID = string.Empty + ShareNetWork.player.userid + new System.Random().Next();
        // Reads two price labels at fixed positions: child 1 and child 3 of the item root two
        // levels up, each taking the UILabel on its first child. Moving those children in the
        // prefab breaks this.
        TDGAVirtualCurrency.OnChargeRequest(orderID, currSkuGold, ConvertStringToLong(obj.transform.parent.parent.GetChild(1).GetChild(0).GetComponent<UILabel>().text), "VNĐ", ConvertStringToLong(obj.transform.parent.parent.GetChild(3).GetChild(0).GetComponent<UILabel>().text), currCardUsed.ToString());
        // The five card channels share one input dialog, and only BIT gets its own title.
        if (currCardUsed == ShopGame.CardType.FPT || currCardUsed == ShopGame.CardType.VNP || currCardUsed == ShopGame.CardType.VTT || currCardUsed == ShopGame.CardType.VMS || currCardUsed == ShopGame.CardType.BIT)
        {
            if (currCardUsed == ShopGame.CardType.BIT)
            {
                titleDialogCard.text = DefineLanguage.BuyGoldDiamondDialogBITTitle[GlobalVariable.Instance.indexLanguage];
            }
            else
            {
                titleDialogCard.text = DefineLanguage.BuyGoldDiamondDialogTitle[GlobalVariable.Instance.indexLanguage];
            }

            panelDialogBuy.SetActive(true);
            panelDialogBuySMS.SetActive(false);
            isDialog = true;
        }
        else if (currCardUsed == ShopGame.CardType.SMS)
        {
            panelDialogBuy.SetActive(false);
            panelDialogBuySMS.SetActive(true);
            isDialog = true;
        }

        // IOS, GPY and WPN go to store billing, and of these only IOS and WPN show the loading
        // panel here.
        if (currCardUsed == ShopGame.CardType.IOS)
        {
            panelloading.StartLoading();
            billingGPY.PurchaseItem(currSkuGold, true);
        }

        if (currCardUsed == ShopGame.CardType.GPY)
        {
            billingGPY.PurchaseItem(currSkuGold, true);

        }

        if (currCardUsed == ShopGame.CardType.WPN)
        {
            panelloading.StartLoading();
            billingGPY.PurchaseItem(currSkuGold, true);
        }
    }
    private long ConvertStringToLong(string text)
    {
        // Strips dot separators, so "20.000" becomes 20000; any other non-digit character makes
        // long.Parse throw a FormatException.
        return long.Parse(text.Replace(".", string.Empty));
    }

    private void InitGoldData(int channelId, int type)
    {
        if (goldData.Count == 0)
        {
            // PoolAPI decides which of the two callbacks fires; the first builds the UI and the
            // second only rebinds the list.
            poolAPI.ExecuteGold(OnDoneLoadDataGold, OnDoneLoadReCallDataGold);
        }
    }

    private void OnDoneLoadDataGold(ArrayList result)
    {
        // Only the first non-empty result is kept here, so the GPY skus are collected once.
        if (goldData.Count == 0)
        {
            goldData = result;
            GetItemBilling(result);
        }
        ++countDoneLoadGoldDiamond;
        if (countDoneLoadGoldDiamond >= 2)
        {
            string base64 = GetBase64(result);
        }
        // On an empty result it calls InitGoldData again, and the request repeats because the
        // guard there still sees an empty goldData.
        if (goldData.Count > 0)
        {
            currCardUsed = InitGroupButtonCard(goldData);
            SwitchDataGoldByCard(currCardUsed, goldData);
        }
        else
        {
            InitGoldData(120, 0);
        }
    }

    private void OnDoneLoadReCallDataGold(ArrayList result)
    {
        // Replaces goldData unconditionally and rebinds the visible list for the current channel
        // without rebuilding the buttons.
        goldData = result;
        InfiniteListPopulator component = scrollViewBuyGold.GetComponent<InfiniteListPopulator>();
        component.ReBindData(SplitGoldAndDiamondByCard(currCardUsed, result));
    }

    private void SwitchDataGoldByCard(ShopGame.CardType cardType, ArrayList goldData)
    {
        // Every populator field is set before StartDemo, which builds the list from them.
        InfiniteListPopulator component = scrollViewBuyGold.GetComponent<InfiniteListPopulator>();
        component.shopObj = gameObject;
        component.listItemsScrollView = SplitGoldAndDiamondByCard(cardType, goldData);
        component.scrollViewType = InfiniteListPopulator.ScrollViewType.Gold;
        component.onDoneLoadData = OnDoneLoadDataGoldAndDiamond;
        component.StartDemo();
        SwitchColorButtonGoldDiamond(tableGoldCard.transform);
    }

    private ArrayList SplitGoldAndDiamondByCard(ShopGame.CardType cardType, ArrayList result)
    {
        ArrayList arrayList = new ArrayList();
        // Keeps the server order and needs an exact match on the enum name; it returns an empty
        // list if nothing matches.
        foreach (SimpleJSON.JSONNode item in result)
        {
            if (item["kenh"].Value.Equals(cardType.ToString()))
            {
                arrayList.Add(item);
            }
        }

        return arrayList;
    }

    private void SwitchColorButtonGoldDiamond(Transform root)
    {
        // Maps the selected channel to its button name under tableGoldCard.
        switch (currCardUsed)
        {
            case ShopGame.CardType.VTT:
                ChangeColorButtonGoldDiamond(root, "ButtonCardViettel");
                break;
            case ShopGame.CardType.VNP:
                ChangeColorButtonGoldDiamond(root, "ButtonCardVina");
                break;
            case ShopGame.CardType.VMS:
                ChangeColorButtonGoldDiamond(root, "ButtonCardMobile");
                break;
            case ShopGame.CardType.FPT:
                ChangeColorButtonGoldDiamond(root, "ButtonCardFPT");
                break;
            case ShopGame.CardType.SMS:
                ChangeColorButtonGoldDiamond(root, "ButtonCardSMS");
                break;
            case ShopGame.CardType.GPY:
                ChangeColorButtonGoldDiamond(root, "ButtonCardGoogleBilling");
                break;
            case ShopGame.CardType.WPN:
                ChangeColorButtonGoldDiamond(root, "ButtonCardWPBilling");
                break;
            case ShopGame.CardType.IOS:
                ChangeColorButtonGoldDiamond(root, "ButtonCardIOS");
                break;
            case ShopGame.CardType.BIT:
                ChangeColorButtonGoldDiamond(root, "ButtonCardBIT");
                break;
        }
    }

    private void ChangeColorButtonGoldDiamond(Transform root, string buttonName)
    {
        // Gives the selected button sprite (5) and a white label, and every other child sprite (6)
        // and a black label. Each child needs a UISprite, a UIButton and a UILabel on its first
        // child.
        for (int i = 0; i < root.childCount; i++)
        {
            if (root.GetChild(i).gameObject.name == buttonName)
            {
                root.GetChild(i).GetComponent<UISprite>().spriteName = "LichSuGiaoDich (5)";
                root.GetChild(i).GetComponent<UIButton>().normalSprite = "LichSuGiaoDich (5)";
                root.GetChild(i).GetChild(0).GetComponent<UILabel>().color = Color.white;
            }
            else
            {
                root.GetChild(i).GetComponent<UISprite>().spriteName = "LichSuGiaoDich (6)";
                root.GetChild(i).GetComponent<UIButton>().normalSprite = "LichSuGiaoDich (6)";
                root.GetChild(i).GetChild(0).GetComponent<UILabel>().color = Color.black;
            }
        }
    }

    private void GetItemBilling(ArrayList result)
    {
        foreach (SimpleJSON.JSONNode item in result)
        {
            if (item["kenh"].Value.Equals("GPY"))
            {
                // Dictionary.Add throws if two GPY entries share the same sku.
                skus.Add(item["sku"].Value, item["gia"].Value);
            }

        }
    }

    private string GetBase64(ArrayList result)
    {
        // Returns the base64 value of the first GPY entry, or an empty string if there is none.
        foreach (SimpleJSON.JSONNode item in result)
        {
            if (item["kenh"].Value.Equals("GPY"))
            {
                return item["base64"].Value;
            }

        }

        return string.Empty;
    }

    /// <summary>
    /// Starts at VTT, which is returned if no entry matches a CardType name.
    /// </summary>
    private ShopGame.CardType InitGroupButtonCard(ArrayList result)
    {
        ArrayList arrayList = new ArrayList();
        Array values = Enum.GetValues(typeof(ShopGame.CardType));
        bool isFirst = true;
        ShopGame.CardType cardType = ShopGame.CardType.VTT;
        foreach (SimpleJSON.JSONNode item in result)
        {
            foreach (object item2 in values)
            {
                // The first entry in server order that matches a CardType becomes the initial
                // channel. The names list can repeat, which ShowHideButtonCard tolerates because
                // it only uses Contains.
                if (item["kenh"].Value.Equals(item2.ToString()))
                {
                    if (isFirst)
                    {
                        isFirst = false;
                        cardType = (ShopGame.CardType)item2;
                    }

                    arrayList.Add(item2.ToString());
                    break;
                }
            }
        }

        ShowHideButtonCard(arrayList);
        return cardType;
    }

    private void ShowHideButtonCard(ArrayList result)
    {
        // For example, data with only "VTT" and "GPY" gives {0, 5}, so buttons 1 to 4 and 6 to 8
        // are destroyed.
        List<int> list = new List<int>();
        foreach (string item in result)
        {
            switch (item)
            {
                case "VTT":
                    list.Add(0);
                    break;
                case "VMS":
                    list.Add(1);
                    break;
                case "VNP":
                    list.Add(2);
                    break;
                case "FPT":
                    list.Add(3);
                    break;
                case "SMS":
                    list.Add(4);
                    break;
                case "GPY":
                    list.Add(5);
                    break;
                case "WPN":
                    list.Add(6);
                    break;
                case "IOS":
                    list.Add(7);
                    break;
                case "BIT":
                    list.Add(8);
                    break;
            }
        }

        for (int i = 0; i < buttonBuyGoldCard.Length; i++)
        {
            if (!list.Contains(i))
            {
                UnityEngine.Object.Destroy(buttonBuyGoldCard[i]);
            }
        }

        // Object.Destroy takes effect at the end of the frame, so the table is laid out after a
        // short wait instead of immediately.
        StartCoroutine(DelaySortListButtonGoldDiamond());
    }

    private void OnDoneLoadDataGoldAndDiamond()
    {
    }

    private IEnumerator DelaySortListButtonGoldDiamond()
    {
        yield return new WaitForSeconds(0.2f);
        // Reactivates the remaining buttons before Reposition, so the layout includes all of them
        // and leaves no gaps.
        for (int i = 0; i < tableGoldCard.transform.childCount; i++)
        {
            tableGoldCard.transform.GetChild(i).gameObject.SetActive(true);
        }

        tableGoldCard.Reposition();
    }

    /// <summary>
    /// Each channel button ignores a tap on the channel already shown; otherwise it switches
    /// channel and rebuilds the list from the cached goldData without reloading.
    /// </summary>
    public void ButtonGoldViettel()
    {
        if (currCardUsed == ShopGame.CardType.VTT)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.VTT;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void ButtonGoldVina()
    {
        if (currCardUsed == ShopGame.CardType.VNP)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.VNP;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void ButtonGoldMobile()
    {
        if (currCardUsed == ShopGame.CardType.VMS)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.VMS;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void ButtonGoldFPT()
    {
        if (currCardUsed == ShopGame.CardType.FPT)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.FPT;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void ButtonGoldSMS()
    {
        if (currCardUsed == ShopGame.CardType.SMS)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.SMS;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void ButtonGoldGoogleBilling()
    {
        if (currCardUsed == ShopGame.CardType.GPY)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.GPY;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void ButtonWPBilling()
    {
        if (currCardUsed == ShopGame.CardType.WPN)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.WPN;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void ButtonGoldIOS()
    {
        if (currCardUsed == ShopGame.CardType.IOS)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.IOS;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void ButtonBIT()
    {
        if (currCardUsed == ShopGame.CardType.BIT)
        {
            return;
        }

        currCardUsed = ShopGame.CardType.BIT;
        SwitchDataGoldByCard(currCardUsed, goldData);
    }

    public void donemuagay()
    {
    }

    public void exceptionmuagay(string message)
    {
    }

    public void donesudunggay(int idstick)
    {
    }

    public void exceptionsudunggay(string message)
    {
    }

    /// <summary>
    /// The billing and napthecao callbacks share the same two flags and message field, so Update
    /// handles both paths in the same way.
    /// </summary>
    public void donebuybilling(string message)
    {
        isDoneBuyByCard = true;
        messageErrorShop = message;
    }

    public void exceptionbuybilling(string message)
    {
        isErrorItemShop = true;
        messageErrorShop = message;
    }

    public void donebuynapthecao(string message)
    {
        isDoneBuyByCard = true;
        messageErrorShop = message;
    }

    public void exceptionbuynapthecao(string message)
    {
        isErrorItemShop = true;
        messageErrorShop = message;
    }

    public void SendCard()
    {
        SoundManager.instance.PlayEfxClicked();
        // The card number and serial are each checked with ValidInput.ValidCard, and a failure
        // names the field in the message and sends nothing.
        if (!ValidInput.ValidCard(inputCardNumber.value))
        {
            panelloading.StopLoad();
            MessageGameplayControl.messagetext = string.Format(DefineLanguage.NotifyDigitInputOnly[GlobalVariable.Instance.indexLanguage], DefineLanguage.BuyGoldDiamondDialogNumberCardNoti[GlobalVariable.Instance.indexLanguage]);
            MessageGameplayControl.iscallopenmessage = true;
            return;
        }

        if (!ValidInput.ValidCard(inputSeriNumber.value))
        {
            panelloading.StopLoad();
            MessageGameplayControl.messagetext = string.Format(DefineLanguage.NotifyDigitInputOnly[GlobalVariable.Instance.indexLanguage], DefineLanguage.BuyGoldDiamondDialogSeriNumberNoti[GlobalVariable.Instance.indexLanguage]);
            MessageGameplayControl.iscallopenmessage = true;
            return;
        }

        // The loading panel stays up until a napthecao callback sets a flag and Update stops it.
        panelloading.StartLoading();
        ShareNetWork.centersenddata.callnapthecaomuagold(this, currSkuGold, inputSeriNumber.value, inputCardNumber.value);
    }

    public void SendSMS()
    {
        SoundManager.instance.PlayEfxClicked();
        // Checks the SMS input with ValidDigit instead of ValidCard and shows the message in lower
        // case.
        if (!ValidInput.ValidDigit(inputSMSNumber.value))
        {
            panelloading.StopLoad();
            MessageGameplayControl.messagetext = string.Format(DefineLanguage.NotifyDigitInputOnly[GlobalVariable.Instance.indexLanguage], DefineLanguage.BuyGoldDiamondDialogNumberCard[GlobalVariable.Instance.indexLanguage]).ToLower();
            MessageGameplayControl.iscallopenmessage = true;
            return;
        }

        if (currCardUsed == ShopGame.CardType.SMS)
        {
        }
    }

    /// <summary>
    /// Closes only the card dialog and clears its two inputs; the SMS dialog and its input are left
    /// as they are.
    /// </summary>
    public void CancelBuyCard()
    {
        SoundManager.instance.PlayEfxClicked();
        panelDialogBuy.SetActive(false);
        isDialog = false;
        inputCardNumber.value = string.Empty;
        inputSeriNumber.value = string.Empty;
    }

    /// <summary>
    /// Closes only the SMS dialog and clears its input.
    /// </summary>
    public void CancelBuySMS()
    {
        SoundManager.instance.PlayEfxClicked();
        panelDialogBuySMS.SetActive(false);
        isDialog = false;
        inputSMSNumber.value = string.Empty;
    }
}
