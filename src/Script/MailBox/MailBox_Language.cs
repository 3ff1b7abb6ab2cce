/*
 * Fills the mailbox screen's labels with localized text at start, using Language.indexLanguage to
 * pick each string from the DefineLanguage arrays.
 */
using UnityEngine;

public class MailBox_Language : MonoBehaviour {

    public UILabel ButtonNoti;
    public UILabel ButtonReward; 
    public UILabel TitleCreateTime; 
    public UILabel TitleContent;
    public UILabel TitleOpen; 
    public UILabel TitleDelete;
    public UILabel TitleContentReward; 
    public UILabel TitleClaimReward; 
    public UILabel TitleStatus;

	// Use this for initialization
	void Start () {
        InitTextPanelMailbox(Language.indexLanguage);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Writes seven of the nine labels; TitleOpen and TitleDelete are left unchanged.
    /// </summary>
    void InitTextPanelMailbox(int index)
    {
        ButtonNoti.text = DefineLanguage.MailBoxNotification[index];
        ButtonReward.text = DefineLanguage.MailBoxMission[index];
        TitleCreateTime.text = DefineLanguage.MailBoxCreateTime[index] ;
        TitleContent.text = DefineLanguage.MailBoxContent[index];
        TitleContentReward.text = DefineLanguage.MailBoxContentReward[index];
        TitleClaimReward.text = DefineLanguage.MailBoxReward[index];
        TitleStatus.text = DefineLanguage.MailBoxStatus[index];
    } 
}
