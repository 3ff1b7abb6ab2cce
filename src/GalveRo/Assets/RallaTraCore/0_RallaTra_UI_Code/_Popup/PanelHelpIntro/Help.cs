/*
 * Drives the help screen, where one of three panels (help, intro, hotline) is visible at a time.
 * Start reads the screen id from the NavgatorScreen stack to choose the first panel, then pops it,
 * so that later the back button peeks the screen underneath and picks the scene to load. Choosing
 * the hotline tab asks PoolAPI for the current channel's hotline data; the reply handlers pick the
 * entry whose id matches ShareNetWork.channel and fill the label group. The call buttons read
 * hotline JSON from the "HotLineData" PlayerPrefs key and open tel:, mailto: or web URLs.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;

public class Help : MonoBehaviour
{
    #region Variable
    /// <summary>
    /// Panel being shown; ChangePanelByState keeps only the matching panel active.
    /// </summary>
    public enum HelpState
    {
        Hotline,
        Help,
        Intro
    }     

    public GameObject panelHelp;
    public GameObject panelIntro;
    public GameObject panelHotline;
    public GameObject groupHotLine;
    public PanelLoading panelLoading;

    /// <summary>
    /// The tab buttons compare against this to skip reloading the tab already shown.
    /// </summary>
    public HelpState currState = HelpState.Help;

    /// <summary>
    /// Overwritten in Start from the navigation stack; 31 opens the hotline tab, and 30 or any
    /// other id opens help.
    /// </summary>
    public int screenId = 30;
    #endregion

    #region Unity Function
    void Start()
    {
        // The id is read before BackScreen pops it, so ButtonBack later peeks the screen beneath
        // this one.
        screenId = NavgatorScreen.PeekScreen();
        SwitchScreenById(screenId);
        NavgatorScreen.BackScreen();
    }
    #endregion
    #region Screen Function

    private void SwitchScreenById(int id)
    {
        switch (id)
        {
            case 30:
                ChangePanelByState(HelpState.Help);
                break;
            case 31:
                ChangePanelByState(HelpState.Hotline);
                break;
            default:
                ChangePanelByState(HelpState.Help);
                break;
        }
    }
    #endregion
    #region Callback Bind Data
    /// <summary>
    /// Both handlers given to ExecuteHotLine bind the data the same way.
    /// </summary>
    private void OnDoneLoadReCallBackHotLine(ArrayList result)
    {
        BindDataHotLine(result);
    }

    private void OnDoneLoadHotLine(ArrayList result)
    {
        #region Bind data to object
        BindDataHotLine(result);
        #endregion
    }

    private void BindDataHotLine(ArrayList result)
    {
        // Stops the spinner first, so it also stops on the early returns below.
        panelLoading.StopLoad();
        JSONNode resultItem0 = result[0] as JSONNode;
        // An empty entry list means no data; the group stays hidden because ChangePanelByState set
        // it inactive.
        if (result != null && resultItem0.Count == 0)
        {
            return;
        }

        // With no entry for the current channel, the group stays hidden as well.
        JSONNode hotlineItem = GetHotLineByChanel(result);
        if (hotlineItem == null)
        {
            return;
        }

        // The group's children are in a fixed order: 0 mail, 1 web, 2 hotline, 3 viber. Each
        // child's label shows the caption and its first child shows the value.
        groupHotLine.transform.GetChild(0).GetComponent<UILabel>().text =
            hotlineItem["mailname"].Value;
        groupHotLine.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text =
            hotlineItem["mail"].Value;

        groupHotLine.transform.GetChild(1).GetComponent<UILabel>().text =
            hotlineItem["webname"].Value;
        groupHotLine.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text =
            hotlineItem["link"].Value;

        groupHotLine.SetActive(true);

        groupHotLine.transform.GetChild(2).GetComponent<UILabel>().text =
            hotlineItem["hotline"].Value;
        groupHotLine.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text =
            hotlineItem["hotlinenumber"].Value;

        groupHotLine.transform.GetChild(3).GetComponent<UILabel>().text =
            hotlineItem["vibername"].Value;
        groupHotLine.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text =
           hotlineItem["vibernumber"].Value;
    }

    /// <summary>
    /// The first element of the result holds the array of entries. This returns the first entry
    /// whose "id" string equals ShareNetWork.channel, or null if none does.
    /// </summary>
    private JSONNode GetHotLineByChanel(ArrayList result)
    {
        JSONNode resultItem0 = result[0] as JSONNode;
        JSONNode resultItem = null;
        for (int i = 0; i < resultItem0.Count; i++)
        {
            if (resultItem0[i]["id"].Value == socketplugin.ShareNetWork.channel)
            {
                resultItem = resultItem0[i];
                break;
            }
        }
        return resultItem;
    }

    void Update()
    {
        // Escape, which Unity also reports for the Android back button, behaves like the back
        // button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonBack();
        }
    }
    #endregion
    #region Button Function
    public void ButtonBack()
    {
        SoundManager.instance.PlayEfxChangeScene();

        // Start already popped this screen, so the peek returns the previous one; scenes other
        // than Login and Menu load nothing.
        NavgatorScreen.Scence screen = NavgatorScreen.CheckIdAndSwitchScene(NavgatorScreen.PeekScreen());
        switch (screen)
        {
            case NavgatorScreen.Scence.Login:
                AutoFade.LoadLevel("Login", 0.5f, 0.2f, Color.clear);
                break;
            case NavgatorScreen.Scence.Menu:
                AutoFade.LoadLevel("MenuGame", 0.5f, 0.2f, Color.clear);
                break;
        }
    }

    public void ButtonIntro()
    {
        SoundManager.instance.PlayEfxChangeScene();
        // Pressing the tab already shown plays the sound and nothing else.
        if (currState == HelpState.Intro)
        {
            return;
        }
        ChangePanelByState(HelpState.Intro);
    }

    public void ButtonHelp()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (currState == HelpState.Help)
        {
            return;
        }
        ChangePanelByState(HelpState.Help);
    }

    public void ButtonHotline()
    {
        SoundManager.instance.PlayEfxChangeScene();
        if (currState == HelpState.Hotline)
        {
            return;
        }
        ChangePanelByState(HelpState.Hotline);
    }
    #endregion
    #region Change Screen Function
    /// <summary>
    /// Records the state, then turns on only the matching panel. The hotline case also starts the
    /// spinner, hides the old values and requests the data again every time the tab is chosen.
    /// </summary>
    public void ChangePanelByState(HelpState state)
    {
        currState = state;
        switch (state)
        {
            case HelpState.Help:
                panelHelp.SetActive(true);
                panelIntro.SetActive(false);
                panelHotline.SetActive(false);
                break;
            case HelpState.Intro:
                panelHelp.SetActive(false);
                panelIntro.SetActive(true);
                panelHotline.SetActive(false);
                break;
            case HelpState.Hotline:
                panelHelp.SetActive(false);
                panelIntro.SetActive(false);
                panelHotline.SetActive(true);
                panelLoading.StartLoading();
                groupHotLine.SetActive(false);
                PoolAPI poolApi = FindObjectOfType<PoolAPI>();
                poolApi.ExecuteHotLine(socketplugin.ShareNetWork.channel, OnDoneLoadHotLine, OnDoneLoadReCallBackHotLine);
                break;
        }
    }
    #endregion
    #region CALL
    public void CallMobile()
    {
        // Reads from PlayerPrefs rather than from the labels; if nothing is stored or no entry
        // matches, the button does nothing.
        JSONNode resultItem = GetHotLineFromPrefs();
        if (resultItem == null)
        {
            return;
        }
        Application.OpenURL("tel:" + resultItem["hotlinenumber"].Value);
    }

    public void CallMail()
    {
        JSONNode resultItem = GetHotLineFromPrefs();
        if (resultItem == null)
        {
            return;
        }
        string to = resultItem["mail"].Value;
        string subject = MyEscapeURL(resultItem["mailtitle"].Value);
        string body = string.Empty;

        // The body is empty, so the URL ends with "&body=".
        Application.OpenURL("mailto:" + to + "?subject=" + subject + "&body=" + body);
    }

    public void CallViber()
    {
        JSONNode resultItem = GetHotLineFromPrefs();
        if (resultItem == null)
        {
            return;
        }
        // Dials the same hotlinenumber field as CallMobile.
        Application.OpenURL("tel:" + resultItem["hotlinenumber"].Value);
    }

    public void CallWebsite()
    {
        JSONNode resultItem = GetHotLineFromPrefs();
        if (resultItem == null)
        {
            return;
        }
        Application.OpenURL(resultItem["link"].Value);
    }

    private JSONNode GetHotLineFromPrefs()
    {
        // A missing key reads as an empty string, which returns null below.
        string hotLineData = PlayerPrefs.GetString("HotLineData");
        if (hotLineData == string.Empty)
        {
            return null;
        }
        // Parsed into the same list shape as the PoolAPI reply, so GetHotLineByChanel can be
        // reused.
        ArrayList result = CommonFunction.ConvertStrJSONToArrayList(hotLineData);
        JSONNode resultItem = GetHotLineByChanel(result);
        return resultItem;
    }
    #endregion

    #region Convert URL

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    #endregion
}
