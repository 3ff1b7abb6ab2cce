/*
 * Puts localized text on the three help-screen panels (help, intro, hotline), using
 * GlobalVariable.Instance.indexLanguage as the index into the DefineLanguage tables. Each panel
 * has its own copy of the three tab buttons, so each filler sets the same three button strings on
 * its own labels before adding the panel's specific texts. It runs once in Start, so later
 * language changes are not applied.
 */
using UnityEngine;

public class LanguageHelpIntro : MonoBehaviour {
    #region Variable

    /// <summary>
    /// Tab buttons and title on the help panel.
    /// </summary>
    public UILabel labelButtonComment;
    public UILabel labelButtonIntro;
    public UILabel labelButtonHotlineHelp;
    public UILabel labelTitleHelp;

    /// <summary>
    /// Copies of the tab buttons and the title on the intro panel.
    /// </summary>
    public UILabel labelButtonCommentIntro;
    public UILabel labelButtonIntroIntro;
    public UILabel labelButtonHotlineIntro;
    public UILabel labelTitleIntro;

    /// <summary>
    /// Copies of the tab buttons and the title on the hotline panel.
    /// </summary>
    public UILabel labelButtonCommentHotline;
    public UILabel labelButtonIntroHotline;
    public UILabel labelButtonHotline;
    public UILabel labelTitleHotline;

    /// <summary>
    /// Field captions on the intro panel.
    /// </summary>
    public UILabel labelVersion;
    public UILabel labelDateUpdate;
    public UILabel labelCodeVersion;
    public UILabel labelFileSize;
    public UILabel labelLanguage;
    public UILabel labelDevBy;
    public UILabel labelCopyRight;

    public UILabel labelButtonSend;
    public UILabel labelPHChat;

    /// <summary>
    /// Captions of the four contact buttons, which call the Help.Call* methods.
    /// </summary>
    public UILabel labelButtonCallMobile;
    public UILabel labelButtonCallViber;
    public UILabel labelButtonCallMail;
    public UILabel labelButtonCallWebsite;
   
    #endregion

    #region UnityFunction
    void Start()
    {
        InitLabelHelp(GlobalVariable.Instance.indexLanguage);
        InitLabelIntro(GlobalVariable.Instance.indexLanguage);
        InitLabelHotline(GlobalVariable.Instance.indexLanguage);
    }
    #endregion

    #region Init Function
    /// <summary>
    /// Sets the tab buttons, title and the four contact-button captions.
    /// </summary>
    void InitLabelHotline(int indexLanguage)
    {
        labelButtonCommentHotline.text = DefineLanguage.HelpButtonComment[indexLanguage];
        labelButtonIntroHotline.text = DefineLanguage.HelpButtonIntro[indexLanguage];
        labelButtonHotline.text = DefineLanguage.HelpButtonHotline[indexLanguage];
        labelTitleHotline.text = DefineLanguage.HelpTitleHotline[indexLanguage];
        labelButtonCallMobile.text = DefineLanguage.HelpTitleCallMobile[indexLanguage];
        // The Viber button uses the same caption as the mobile call button.
        labelButtonCallViber.text = DefineLanguage.HelpTitleCallMobile[indexLanguage];
        labelButtonCallMail.text = DefineLanguage.HelpTitleSendMail[indexLanguage];
        labelButtonCallWebsite.text = DefineLanguage.HelpTitleOpenWeb[indexLanguage];
    }

    void InitLabelHelp(int indexLanguage)
    {
        labelButtonComment.text = DefineLanguage.HelpButtonComment[indexLanguage];
        labelButtonIntro.text = DefineLanguage.HelpButtonIntro[indexLanguage];
        labelButtonHotlineHelp.text = DefineLanguage.HelpButtonHotline[indexLanguage];
        labelTitleHelp.text = DefineLanguage.HelpTitle[indexLanguage];
        // The send button reuses the FriendButtonTransfer text, and the chat placeholder reuses
        // ChatInputChat.
        labelButtonSend.text = DefineLanguage.FriendButtonTransfer[indexLanguage];
        labelPHChat.text = DefineLanguage.ChatInputChat[indexLanguage];
    }

    /// <summary>
    /// Sets the tab buttons, title and the intro field captions.
    /// </summary>
    void InitLabelIntro(int indexLanguage)
    {
        labelButtonCommentIntro.text = DefineLanguage.HelpButtonComment[indexLanguage];
        labelButtonIntroIntro.text = DefineLanguage.HelpButtonIntro[indexLanguage];
        labelButtonHotlineIntro.text = DefineLanguage.HelpButtonHotline[indexLanguage];
        labelTitleIntro.text = DefineLanguage.IntroTitle[indexLanguage];
        labelVersion.text = DefineLanguage.IntroVersion[indexLanguage];
        labelDateUpdate.text = DefineLanguage.IntroDateUpdate[indexLanguage];
        labelCodeVersion.text = DefineLanguage.IntroCodeVersion[indexLanguage];
        labelFileSize.text = DefineLanguage.IntroFileSize[indexLanguage];
        labelLanguage.text = DefineLanguage.IntroLanguage[indexLanguage];
        labelDevBy.text = DefineLanguage.IntroDevBy[indexLanguage];
        labelCopyRight.text = DefineLanguage.IntroCopyRight[indexLanguage];

    }
    #endregion
}
