/*
 * Wraps each game API call in a new NetworkAPI object that requests GameConfig.pathAPI plus
 * apibidabai/ plus a name, sending fields written as strings such as userid-5. LoadList hands the
 * answer to the caller as an ArrayList and LoadString as a string. LoadKept answers first from a
 * copy kept in PlayerPrefs and then from the server, while Store only refreshes such copies. The
 * public Execute methods choose the name and the fields, and User() supplies the current player's
 * id from ShareNetWork.player.
 */
using System;
using System.Collections;
using UnityEngine;
using socketplugin;

public class PoolAPI : MonoBehaviour
{
    string User()
    {
        return "userid-" + ShareNetWork.player.userid;
    }

    /// <summary>
    /// keep sets isDontDestroy; only the loads from Store and LoadDataToPrefsByUserId pass true.
    /// </summary>
    NetworkAPI NewAPI(bool keep)
    {
        NetworkAPI api = new GameObject("NetworkAPI").AddComponent<NetworkAPI>();
        api.isDontDestroy = keep;
        return api;
    }

    void LoadList(string name, Action<ArrayList> callBack, params string[] fields)
    {
        NetworkAPI api = NewAPI(false);
        api.callBackArrayList = callBack;
        // The event passes each result together with a callback, and this handler just calls that
        // callback with the result.
        api.onDoneLoadDataJSON += (result, reCall) => reCall(result);
        api.StartInitAPI(GameConfig.pathAPI + "apibidabai/" + name, fields);
    }

    void LoadString(string name, Action<string> callBack, bool keep, params string[] fields)
    {
        NetworkAPI api = NewAPI(keep);
        api.callBackString = callBack;
        api.onDoneLoadDataString += (result, reCall) => reCall(result);
        api.StartInitAPI(GameConfig.pathAPI + "apibidabai/" + name, fields);
    }

    // answers from the copy kept under key, then from the API (through reCallBack when a copy was answered and it changed)
    void LoadKept(string name, string key, Action<ArrayList> callBack, Action<ArrayList> reCallBack, params string[] fields)
    {
        // For example, with "A" stored, callBack gets A at once; a server answer of A then changes
        // nothing, while B overwrites the copy and goes to reCallBack. With nothing stored, only
        // callBack runs, once, after the answer, and an empty answer then triggers no call at all.
        string copy = PlayerPrefs.GetString(key);
        if (copy != string.Empty)
            callBack(CommonFunction.ConvertStrJSONToArrayList(copy));
        LoadString(name, text =>
        {
            if (text == copy)
                return;
            PlayerPrefs.SetString(key, text);
            (copy == string.Empty ? callBack : reCallBack)(CommonFunction.ConvertStrJSONToArrayList(text));
        }, false, fields);
    }

    /// <summary>
    /// Fetches name and writes the raw text under key with no callback; for example, the
    /// HotLineData copy written here is the one ExecuteHotLine answers from first.
    /// </summary>
    void Store(string name, string key, params string[] fields)
    {
        LoadString(name, text => PlayerPrefs.SetString(key, text), true, fields);
    }

    public void LoadDataToPrefs()
    {
        Store("GetInviteData", "listInviteData");
        Store("GetConfig", "ConfigData");
        Store("GetHotLine", "HotLineData", "channel-" + ShareNetWork.channel);
    }

    public void LoadDataToPrefsByUserId(Action<string> callBack)
    {
        // Unlike Store, this also hands the text to callBack after saving it under UserData.
        LoadString("GetDataUser", text =>
        {
            PlayerPrefs.SetString("UserData", text);
            callBack(text);
        }, true, User());
    }

    public void ExecuteTimeNow(Action<string> callBack)
    {
        LoadString("GetTimeNow", callBack, false);
    }

    public void ExecuteTimeSever(Action<string> callBack)
    {
        // Requests the same GetTimeNow name as ExecuteTimeNow.
        LoadString("GetTimeNow", callBack, false);
    }

    public void ExecuteTimeReset(Action<string> callBack)
    {
        LoadString("GetTimeReset", callBack, false);
    }

    public void ExecutePhoneNumber(string phone, Action<string> callBack)
    {
        LoadString("ChangePhone", callBack, false, User(), "phone-" + phone);
    }

    public void ExecuteMail(Action<ArrayList> callBack, int userId)
    {
        LoadList("GetMail", callBack, "userid-" + userId);
    }

    public void ExecuteDeleteMail(Action<ArrayList> callBack, int userId, int id, int type)
    {
        LoadList("DeleteMail", callBack, "userid-" + userId, "id-" + id, "type-" + type);
    }

    public void ExecuteReward(Action<ArrayList> callBack)
    {
        LoadList("GetReward", callBack, User());
    }

    public void ExecuteDeal(Action<ArrayList> callBack, int userId, string channel)
    {
        LoadList("GetDeal", callBack, "userid-" + userId, "channel-" + channel);
    }

    public void ExecuteRank(int sortType, Action<ArrayList> callBack)
    {
        // sortType is appended to the name; for example, 2 requests GetRank2.
        LoadList("GetRank" + sortType, callBack, User());
    }

    public void ExecuteSlideHorizontal(Action<ArrayList> callBack)
    {
        LoadList("GetSlideHorizontal", callBack);
    }

    public void ExecuteListUserInfo(string listUserId, Action<ArrayList> callBack)
    {
        LoadList("GetListUserInfo", callBack, "listuser-" + listUserId);
    }

    public void ExecuteSkinny(Action<ArrayList> callBack)
    {
        LoadList("GetSkinny", callBack);
    }

    public void ExecuteTutorial(Action<ArrayList> callBack)
    {
        LoadList("GetTutorial", callBack);
    }

    public void ExecuteRule(Action<ArrayList> callBack)
    {
        LoadList("GetRule", callBack);
    }

    public void ExecuteHotLine(string channel, Action<ArrayList> callBack, Action<ArrayList> reCallBack)
    {
        LoadKept("GetHotLine", "HotLineData", callBack, reCallBack, "channel-" + channel);
    }

    public void ExecuteGold(Action<ArrayList> callBack, Action<ArrayList> reCallBack)
    {
        LoadKept("GetGold", "GoldData", callBack, reCallBack, "channel-" + ShareNetWork.channel);
    }

    public void ExecuteLuckyBox(Action<ArrayList> callBack, Action<ArrayList> reCallBack)
    {
        LoadKept("GetLuckyBox", "LuckyBoxData", callBack, reCallBack);
    }

    public void ExecuteDailyReward(Action<ArrayList> callBack, Action<ArrayList> reCallBack)
    {
        LoadKept("GetDailyReward", "DailyRewardData", callBack, reCallBack);
    }
}
