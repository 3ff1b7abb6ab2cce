/*
 * Runs the invite-to-play popup. Enabling it clears the list and asks the server for the users
 * outside the waiting room. The listener callback only stores the returned id string and raises a
 * flag, and the next Update turns those ids into user info through PoolAPI and fills an infinite
 * scroll list. Every row's JSON carries a "checked" flag that the row toggles and select-all set.
 * SendInvite joins the checked ids into one string for the invite call. A 3-second Invoke limits
 * how often a refresh can start.
 */
using System;
using System.Collections;
using SimpleJSON;
using socketplugin;
using UnityEngine;
using Random = System.Random;

public class InvitePlay : MonoBehaviour, danhsachnguoichoingoaiphongchoListener
{
    void Start()
    {
        // Registers this object as the listener, so donelaydanhsach receives the server's reply to
        // calldanhsachuserngoaiphongcho.
        ShareNetWork.session.itsMessenger.setDanhsachplayngoaiphongcho(this);
    }

    #region ====Variable===
    /// <summary>
    /// Raw user-id string from the last callback, handed unchanged to PoolAPI.ExecuteListUserInfo.
    /// </summary>
    private string listUserOnline;
    /// <summary>
    /// Set by the callback and cleared by Update, so each reply is processed once in the frame loop
    /// rather than inside the callback.
    /// </summary>
    private bool isHasList;
    /// <summary>
    /// Refresh gate: RefreshListIvite clears it, and CheckTimeRefresh sets it again 3 seconds
    /// later, so extra refreshes in between do nothing.
    /// </summary>
    private bool isRefreshed = true;
    public NotiMessage notiMessage;
    public UIToggle checkBoxAll;
    public GameObject scrollViewInVitePlay;
    public GameObject loaddingtext;
    #endregion

    #region =======Unity Function==========
    void OnEnable()
    {
        // Refreshes each time the popup is shown, subject to the 3-second gate.
        RefreshListIvite();
        // Turns the loading animation back on, because the empty-list path disables it and
        // overwrites its text.
        loaddingtext.GetComponent<TextLoading>().enabled = true;
    }

    #endregion

    #region Callback
    public void GetListUserIdOnline()
    {
        
        if (loaddingtext != null) loaddingtext.SetActive(true);
        // The reply arrives later through donelaydanhsach.
        ShareNetWork.centersenddata.calldanhsachuserngoaiphongcho();
    }

    private void GetUserInfoByUserId()
    {
        

            // An empty id string ends the load here: it shows a notice, stops the animation and
            // swaps in a fixed message, and PoolAPI is never queried.
            if (listUserOnline == string.Empty)
            {
                if (notiMessage != null)
                {
                    notiMessage.ShowNotification(DefineLanguage.NotifyNoUserOnline[GlobalVariable.Instance.indexLanguage]);
                }
                if (loaddingtext != null)
                {
                    loaddingtext.GetComponent<TextLoading>().enabled = false;
                    loaddingtext.GetComponent<UILabel>().text = "Không còn user ngoài phòng chờ !";
                }
                
                return;
            }
        

        PoolAPI poolApi = FindObjectOfType<PoolAPI>();
        // Needs a PoolAPI in the scene; OnDoneLoadListUserInfo runs when the info arrives.
        poolApi.ExecuteListUserInfo(listUserOnline, OnDoneLoadListUserInfo);
    }

    private void OnDoneLoadListUserInfo(ArrayList result)
    {
        if (loaddingtext != null) loaddingtext.SetActive(false);

        // Every row must carry "checked" before it is bound, because SendInvite, CheckAll and
        // ReBindDataChecked all read that key.
        result = AddVariableJson(result);

        InfiniteListPopulator infiniteListPopulator = scrollViewInVitePlay.GetComponent<InfiniteListPopulator>();
        infiniteListPopulator.listItemsScrollView = result;
        infiniteListPopulator.scrollViewType = InfiniteListPopulator.ScrollViewType.InvitePlay;
        infiniteListPopulator.onDoneLoadData = DoneLoadDataInvitePlay;
        infiniteListPopulator.StartDemo();
    }
    #endregion

    #region Bind data code
    private ArrayList AddVariableJson(ArrayList result)
    {
        // Serializes the whole list into one JSON array, adds checked = "0" to each element and
        // puts the parsed nodes back, so later casts to JSONNode succeed; this assumes the array
        // has as many elements as the list.
        JSONNode data = JSONNode.Parse(CommonFunction.ConvertArrayListToJSONNode(result));
        for (int i = 0; i < data.Count; i++)
        {
            data[i]["checked"] = "0";
            result[i] = data[i];
        }
        return result;
    }

    /// <summary>
    /// Updates only the data behind the rows; it stops at the first row whose userId matches, so
    /// duplicate ids after it are left alone.
    /// </summary>
    private void ReBindDataChecked(int userId, bool isChecked)
    {
        ArrayList data = scrollViewInVitePlay.GetComponent<InfiniteListPopulator>().listItemsScrollView;
        for (int i = 0; i < data.Count; i++)
        {
            JSONNode js = data[i] as JSONNode;
            if (js["userId"].AsInt == userId)
            {
                js["checked"] = isChecked ? "1" : "0";
                data[i] = js;
                break;
            }
        }
    }

    private void DoneLoadDataInvitePlay()
    {
        scrollViewInVitePlay.GetComponent<UIScrollView>().ResetPosition();
    }

    public void CheckedUserId(GameObject item)
    {
        // The toggle sits under the row object, which holds the userId.
        int userId = item.transform.parent.GetComponent<InfiniteItemBehavior>().userId;
        if (item.GetComponent<UIToggle>().value)
        {
            ReBindDataChecked(userId, true);
        }
        else
        {
            ReBindDataChecked(userId, false);
        }
    }

    public void RefreshListIvite()
    {
        if (isRefreshed)
        {
            InfiniteListPopulator infiniteListPopulator = scrollViewInVitePlay.GetComponent<InfiniteListPopulator>();
            // Binding an empty list first clears the old rows while the new request is pending.
            infiniteListPopulator.listItemsScrollView = new ArrayList();
            infiniteListPopulator.scrollViewType = InfiniteListPopulator.ScrollViewType.InvitePlay;
            infiniteListPopulator.onDoneLoadData = DoneLoadDataInvitePlay;
            infiniteListPopulator.StartDemo();

            checkBoxAll.value = false;
            // The IsInvoking check keeps a second timer from being stacked.
            if (!IsInvoking("CheckTimeRefresh")) Invoke("CheckTimeRefresh", 3);

            GetListUserIdOnline();
            isRefreshed = false;
        }
    }

    private void CheckTimeRefresh()
    {
        isRefreshed = true;
    }

    public void SendInvite()
    {
        ArrayList check = scrollViewInVitePlay.GetComponent<InfiniteListPopulator>().listItemsScrollView;
        // Shadows the field; it only collects the checked ids.
        string listUserOnline = string.Empty;
        for (int i = 0; i < check.Count; i++)
        {
            JSONNode js = check[i] as JSONNode;
            if (js["checked"].AsInt == 1)
            {
                // Checked ids 12 and 40 give "12,40,", and the trailing comma is trimmed below to
                // "12,40".
                listUserOnline += js["userId"].Value + ",";
            }
        }
        // With nothing checked, nothing is sent and the popup stays open.
        if (listUserOnline != string.Empty)
        {
            listUserOnline = listUserOnline.Substring(0, listUserOnline.Length - 1);
            ShareNetWork.centersenddata.callmoichoi(listUserOnline);
            gameObject.SetActive(false);
        }
    }
    #endregion


    /// <summary>
    /// Copies the select-all state into every row's flag, then rebinds so the visible toggles
    /// match.
    /// </summary>
    public void CheckAll()
    {
        ArrayList check = scrollViewInVitePlay.GetComponent<InfiniteListPopulator>().listItemsScrollView;
        for (int i = 0; i < check.Count; i++)
        {
            JSONNode js = check[i] as JSONNode;
            js["checked"] = checkBoxAll.value ? "1" : "0";
        }
        scrollViewInVitePlay.GetComponent<InfiniteListPopulator>().ReBindData(check);
    }

    public void CloseInvitePlay()
    {
        gameObject.SetActive(false);
    }

    #region Implementation of danhsachnguoichoingoaiphongchoListener

    /// <summary>
    /// Only stores the result and sets the flag; the lookup runs in Update.
    /// </summary>
    public void donelaydanhsach(string liuser)
    {
        isHasList = true;
        listUserOnline = liuser;
    }
    #endregion

    /// <summary>
    /// Polls the flag each frame and resets it before GetUserInfoByUserId runs.
    /// </summary>
    void Update()
    {
        if (isHasList)
        {
            isHasList = false;
            GetUserInfoByUserId();
        }
    }
}
