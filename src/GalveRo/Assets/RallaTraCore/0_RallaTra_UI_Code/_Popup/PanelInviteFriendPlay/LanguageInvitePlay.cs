/*
 * Sets the column headers, selection labels and invite button of the invite popup from
 * DefineLanguage, using the global language index once in Start.
 */
using UnityEngine;

public class LanguageInvitePlay : MonoBehaviour {

    #region Variable
    public UILabel labelUserName;
    public UILabel labelGold;
    public UILabel labelLevel;
    public UILabel labelRank;
    public UILabel labelSlected;
    public UILabel labelButtonInvite;
    public UILabel labelSelectAll;
    #endregion

    #region UnityFunction
    void Start()
    {
        InitTextInvitePlay(GlobalVariable.Instance.indexLanguage);
    }
    #endregion

    #region Init Function
    /// <summary>
    /// Column captions first, then the selected counter, invite button and select-all label.
    /// </summary>
    void InitTextInvitePlay(int indexLanguage)
    {
        labelUserName.text = DefineLanguage.FriendAccName[indexLanguage];
        labelGold.text = DefineLanguage.FriendTotalMoney[indexLanguage];
        labelLevel.text = DefineLanguage.FriendLevel[indexLanguage];
        labelRank.text = DefineLanguage.FriendRank[indexLanguage];
        labelSlected.text = DefineLanguage.FriendSelected[indexLanguage];
        labelButtonInvite.text = DefineLanguage.FriendInviteLower[indexLanguage];
        labelSelectAll.text = DefineLanguage.FriendSelectedAll[indexLanguage];
    }
    #endregion
}
