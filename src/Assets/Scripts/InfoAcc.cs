/*
 * Fills the name, level and gold labels for one user. LoadingDataInfo remembers the id and asks
 * PoolAPI for its info, and the handler writes only the row whose userId matches that id. An empty
 * name shows as Player plus the id. doneLoadData fires after every answer, whether or not a row
 * matched.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class InfoAcc : MonoBehaviour
{
    public UILabel lbName;
    public UILabel lbLevel;
    public UILabel lbGold;
    public System.Action doneLoadData;
    int loadingUserId;

    public void LoadingDataInfo(int userId)
    {
        loadingUserId = userId;
        FindObjectOfType<PoolAPI>().ExecuteListUserInfo("" + userId, OnDoneLoadDataInfo);
    }

    void OnDoneLoadDataInfo(ArrayList result)
    {
        foreach (JSONNode node in result)
        {
            if (node["userId"].AsInt == loadingUserId)
            {
                lbName.text = node["name"].Value == "" ? "Player" + loadingUserId : node["name"].Value;
                lbLevel.text = "" + CommonFunction.GetLevel((long)node["xp"].AsDouble);
                lbGold.text = CommonFunction.FormatGold((long)node["money"].AsDouble);
            }
        }
        if (doneLoadData != null)
            doneLoadData();
    }
}
