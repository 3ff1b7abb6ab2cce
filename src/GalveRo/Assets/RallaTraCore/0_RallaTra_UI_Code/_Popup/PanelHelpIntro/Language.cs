/*
 * Fills the labels of the login flow (start buttons, login form, registration, password reset and
 * quit dialog) with localized text from DefineLanguage. Start calls the five fillers once, each
 * reading entry indexLanguage of the matching DefineLanguage tables, so a later change to the
 * index does not update labels that are already shown. This class reads its own static index
 * rather than GlobalVariable.Instance.indexLanguage, which the other screens use.
 */
using UnityEngine;

public class Language : MonoBehaviour {
    #region Variable

    /// <summary>
    /// Static, so it is shared by every instance. It must be a valid index into every
    /// DefineLanguage table used here, or a lookup throws.
    /// </summary>
    public static int indexLanguage = 0;

    public UILabel startLoginButtonPlay;
    public UILabel startLoginButtonLoginNormal;
    public UILabel startLoginButtonLoginFB;
    public UILabel startLoginButtonRegister;
    public UILabel startLoginLabelHelp;
    //Login Normal
    public UILabel labelLoginTitle;
    public UILabel labelLoginUserName;
    public UILabel labelLoginPassword;
    public UILabel labelLoginPHUserName;
    public UILabel labelLoginPHPassword;
    public UILabel labelLoginRememberPw;
    public UILabel labelLoginLosePw;
    public UILabel labelLoginBtLogin;
    public UILabel labelLoginBtRegister;
    //Register
    public UILabel labelRegRegisterTitle;
    public UILabel labelRegUserName;
    public UILabel labelRegPassword;
    public UILabel labelRegRepassword;
    public UILabel labelRegEmail;
    public UILabel labelPHRegUserName;
    public UILabel labelPHRegPassword;
    public UILabel labelPHRegRepassword;
    public UILabel labelPHRegEmail;
    public UILabel labelRegRegister;
    //Reset
    public UILabel labelResetPwUserName;
    public UILabel labelResetPwEmail;
    public UILabel labelResetPwPHUserName;
    public UILabel labelResetPwPHEmail;
    public UILabel labelResetPwTitle;
    public UILabel labelResetPwReset;
    //Dialog quit game
    public UILabel labelDialogWarningQuitGame;
    public UILabel labelDialogButtonQuitGame;
    public UILabel labelDialogButtonCancel;
    #endregion

    #region UnityFunction
    void Start()
    {
        // Each filler takes the index as a parameter but reads the same static value.
        InitTextPanelStartLogin(indexLanguage);
        InitTextPanelLogin(indexLanguage);
        InitTextPanelRegister(indexLanguage);
        InitTextPanelReset(indexLanguage);
        InitTextDialogQuit(indexLanguage);
    }
    #endregion

    #region Init Function

    /// <summary>
    /// Texts for the five buttons and the help label on the start screen.
    /// </summary>
    void InitTextPanelStartLogin(int index)
    {
        startLoginButtonPlay.text = DefineLanguage.BGLoginPlay[index];
        startLoginButtonLoginNormal.text = DefineLanguage.BGLoginLogin[index];
        startLoginButtonLoginFB.text = DefineLanguage.BGLoginLoginFB[index];
        startLoginButtonRegister.text = DefineLanguage.BGLoginRegister[index];
        startLoginLabelHelp.text = DefineLanguage.BGLoginHelp[index];
    }

    /// <summary>
    /// Login form captions; the placeholders depend on what is saved.
    /// </summary>
    void InitTextPanelLogin(int index)
    {
        labelLoginTitle.text = DefineLanguage.LoginLoginTitle[index];
        labelLoginUserName.text = DefineLanguage.LoginUserName[index];
        labelLoginPassword.text = DefineLanguage.LoginPassWord[index];
        // The username placeholder is set only when the "UserName" key is empty or missing;
        // otherwise the label keeps its existing text.
        if (PlayerPrefs.GetString("UserName") == string.Empty)
        {
            labelLoginPHUserName.text = DefineLanguage.LoginPHUserName[index];
        }
        // The same rule applies to the password placeholder and the "Password" key.
        if (PlayerPrefs.GetString("Password") == string.Empty)
        {
            labelLoginPHPassword.text = DefineLanguage.LoginPHPassword[index];
        }
        labelLoginRememberPw.text = DefineLanguage.LoginRemember[index];
        labelLoginLosePw.text = DefineLanguage.LoginLosePassword[index];
        labelLoginBtLogin.text = DefineLanguage.LoginLogin[index];
        labelLoginBtRegister.text = DefineLanguage.LoginRegister[index];
    }

    void InitTextPanelRegister(int index)
    {
        // The title and the register button (below) both use RegisterRegister.
        labelRegRegisterTitle.text = DefineLanguage.RegisterRegister[index];
        labelRegUserName.text = DefineLanguage.RegisterUserName[index];
        labelRegPassword.text = DefineLanguage.RegisterPassword[index];
        labelRegRepassword.text = DefineLanguage.RegisterRePassword[index];
        labelRegEmail.text = DefineLanguage.RegisterEmail[index];

        // Placeholders are always set here, unlike the login form.
        labelPHRegUserName.text = DefineLanguage.RegisterPHUserName[index];
        labelPHRegPassword.text = DefineLanguage.RegisterPHPassword[index];
        labelPHRegRepassword.text = DefineLanguage.RegisterPHRePassword[index];
        labelPHRegEmail.text = DefineLanguage.RegisterPHEmail[index];

        labelRegRegister.text = DefineLanguage.RegisterRegister[index];
    }

    /// <summary>
    /// Captions, placeholders, title and button of the reset-password panel.
    /// </summary>
    void InitTextPanelReset(int index)
    {
        labelResetPwUserName.text = DefineLanguage.ResetUserName[index];
        labelResetPwEmail.text = DefineLanguage.ResetEmail[index];
        labelResetPwPHUserName.text = DefineLanguage.ResetPHUserName[index];
        labelResetPwPHEmail.text = DefineLanguage.ResetPHEmail[index];
        labelResetPwTitle.text = DefineLanguage.ResetTitle[index];
        labelResetPwReset.text = DefineLanguage.ResetReset[index];
    }

    /// <summary>
    /// Warning text and the two buttons of the quit dialog.
    /// </summary>
    void InitTextDialogQuit(int index)
    {
        labelDialogWarningQuitGame.text = DefineLanguage.DialogQuitWarning[index];
        labelDialogButtonQuitGame.text = DefineLanguage.DialogButtonQuit[index];
        labelDialogButtonCancel.text = DefineLanguage.DialogButtonCancel[index];
    }


    #endregion
}
