/*
 * Switches the mailbox between its notification and reward tabs. Start reads the screen that
 * opened it from NavgatorScreen, opens a tab, pops that entry, and shows the mail button only if
 * the ads mailbox config allows it. callBack then reads the next entry to choose the scene to
 * return to.
 */
using UnityEngine;

public class PanelPublic_MailBox : MonoBehaviour
{
    public GameObject panelNoti, panelReward;

    public PanelLoading loadList;

    public PanelNoti_MailBox noti;

    public PanelReward_MailBox reward;

    public UILabel TitleMailBox;

    public UISprite buttonMail, buttonReward;

    /// <summary>
    /// True until the first tab opens, so the tab that Start opens plays no scene-change sound;
    /// callBack sets it back to true.
    /// </summary>
    bool isStartScene = true;

    // Use this for initialization
    void Start()
    {

        int scene = NavgatorScreen.PeekScreen();

        // The reward tab opens when the ads config is off or the caller was MenuSpecialEvent, and
        // the notification tab opens when the caller was Menu. If the config is on and the caller
        // is neither, no tab opens here.
        if (!CommonFunction.CheckConfigExChangeMailBoxAds((int)MailBox.ADS) || scene == (int)NavgatorScreen.Scence.MenuSpecialEvent)
        {
            if (!CommonFunction.CheckConfigExChangeMailBoxAds((int)MailBox.ADS))
            {
                buttonMail.gameObject.SetActive(false);
            }
            
            callReward();
        }
        else if (scene == (int)NavgatorScreen.Scence.Menu)
        {
            callNoti();
        }

        NavgatorScreen.BackScreen();

        buttonMail.gameObject.SetActive(CommonFunction.CheckConfigExChangeMailBoxAds((int)MailBox.ADS));
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            callBack();
        }
    }

    void callBack()
    {
        SoundManager.instance.PlayEfxChangeScene();

        isStartScene = true;

        int scene = NavgatorScreen.PeekScreen();

        // SelectRoom pops one more entry after starting the load; any scene not listed leaves the
        // player on this screen.
        switch (NavgatorScreen.CheckIdAndSwitchScene(scene))
        {
            case NavgatorScreen.Scence.SelectRoom:
                AutoFade.LoadLevel("ChonPhong", 0.5f, .2f, Color.clear);
                NavgatorScreen.BackScreen();

                break;

            case NavgatorScreen.Scence.Menu:
                AutoFade.LoadLevel("MenuGame", 0.5f, .2f, Color.clear);
                break;

            case NavgatorScreen.Scence.InfoAcc:
                AutoFade.LoadLevel("InfoAcc", 0.5f, .2f, Color.clear);
                break;

            case NavgatorScreen.Scence.Shop:
                AutoFade.LoadLevel("Shop", 0.5f, .2f, Color.clear);
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// Does nothing if the notification tab is already showing. Otherwise it swaps the tab sprites
    /// and the title, starts the loading indicator and asks PanelNoti_MailBox for a fresh list,
    /// which stops the indicator when done.
    /// </summary>
    void callNoti()
    {
        if (isStartScene == true)
        {
            isStartScene = false;
        }
        else
        {
            SoundManager.instance.PlayEfxChangeScene();
        }

        if (!panelNoti.activeSelf)
        {
            buttonMail.spriteName = "HopThu (10)";
            buttonReward.spriteName = "HopThu (9)";
            TitleMailBox.text = DefineLanguage.MailBoxNotification[GlobalVariable.Instance.indexLanguage];

            loadList.StartLoading();
            panelNoti.SetActive(true);
            panelReward.SetActive(false);

            noti.loadNewList();
        }
    }

    /// <summary>
    /// Same as callNoti, but for the reward tab, loading through PanelReward_MailBox.
    /// </summary>
    void callReward()
    {
        if (isStartScene == true)
        {
            isStartScene = false;
        }
        else
        {
            SoundManager.instance.PlayEfxChangeScene();
        }

        if (!panelReward.activeSelf)
        {
            buttonMail.spriteName = "HopThu (9)";
            buttonReward.spriteName = "HopThu (10)";
            TitleMailBox.text = DefineLanguage.MailBoxTitleReward[GlobalVariable.Instance.indexLanguage];

            loadList.StartLoading();
            panelNoti.SetActive(false);
            panelReward.SetActive(true);

            reward.loadNewList();
        }
    }
}
