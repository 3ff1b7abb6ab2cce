/*
 * Shows the list of reward entries and lets the player claim them. loadNewList asks PoolAPI for
 * the entries, and sortList moves finished ones to the front. The InfiniteListPopulator on the
 * scroll view then builds the rows and calls back to stop the loading indicator. getReward sends a
 * claim through ShareNetWork.centersenddata with this object as the inboxListener. The two result
 * callbacks only store the message and raise a flag. Update then acts on the flag in a later
 * frame: it switches the remembered row to its claimed look and shows the notification.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using socketplugin;

public class PanelReward_MailBox : MonoBehaviour, inboxListener
{
    public UIScrollView scrview;
    public PanelLoading loadList;
    public NotiMessage notiMessage;
    private string message=string.Empty;
    /// <summary>
    /// Raised by donenhanthuong and cleared by Update once the claimed row has been updated;
    /// isErrorReward works the same way for exceptionnhanthuong.
    /// </summary>
    private bool isDoneReward;
    private bool isErrorReward;
    /// <summary>
    /// The button passed to getReward; its parent carries the ScrollRewardItem that Update changes,
    /// so only the most recently clicked row is affected.
    /// </summary>
    private GameObject tempObj;
    void Start()
    {
    }

    void Update()
    {
        if (isDoneReward)
        {
            // Applies the same collider state, sprites and text that ScrollRewardItem.setItem uses
            // for an already-claimed row, so the row cannot be clicked again.
            TDGAVirtualCurrency.OnReward(tempObj.transform.parent.GetComponent<ScrollRewardItem>().reward, "Mission");
            isDoneReward = false;
            tempObj.transform.parent.GetComponent<ScrollRewardItem>().statusBoxCollider.enabled = false;
            tempObj.transform.parent.GetComponent<ScrollRewardItem>().sStatus.spriteName = "trangthai-1";
            tempObj.transform.parent.GetComponent<ScrollRewardItem>().sStatusProgress.spriteName = "trangthai-4";
            tempObj.transform.parent.GetComponent<ScrollRewardItem>().lbStatus.text = DefineLanguage.MailBoxRewarded[GlobalVariable.Instance.indexLanguage];
            notiMessage.ShowNotification(message);
        }
        if (isErrorReward)
        {
            isErrorReward = false;
            notiMessage.ShowNotification(message);
        }
    }

    public void loadNewList()
    {
        PoolAPI poolAPI = FindObjectOfType<PoolAPI>();
        poolAPI.ExecuteReward(OnDoneLoadDataReward);
    }

    void OnDoneLoadDataReward(ArrayList result)
    {
        ArrayList temp = sortList(result);
        InfiniteListPopulator infiniteList = scrview.GetComponent<InfiniteListPopulator>();
        infiniteList.listItemsScrollView = temp;
        infiniteList.shopObj = this.gameObject;
        infiniteList.scrollViewType = InfiniteListPopulator.ScrollViewType.Reward;
        infiniteList.onDoneLoadData = DoneLoadDataReward;
        infiniteList.StartDemo();
    }

    void DoneLoadDataReward()
    {
        scrview.ResetPosition();
        loadList.StopLoad();
    }

    /// <summary>
    /// Nodes whose "kl" is at or above "tong" are inserted at index 0, so they come first but in
    /// reverse input order; the others keep their order after them. Example: A(done), B(not done),
    /// C(done) becomes C, A, B.
    /// </summary>
    ArrayList sortList(ArrayList result)
    {
        ArrayList temp = new ArrayList();
        for (int i = 0; i < result.Count; i++)
        {
            JSONNode node = result[i] as JSONNode;
            int progress = node["kl"].AsInt;
            int total = node["tong"].AsInt;
            if (progress >= total)
            {
                temp.Insert(0, node);
            }
            else
            {
                temp.Add(node);
            }
        }
        return temp;
    }

    public void getReward(GameObject item)
    {
        SoundManager.instance.PlayEfxClicked();
        string mnv = item.transform.parent.GetComponent<ScrollRewardItem>().manv;
		string dateid = item.transform.parent.GetComponent<ScrollRewardItem>().dateid;
        ShareNetWork.centersenddata.callnhanthuong(this,mnv, dateid);
		tempObj = item;
    }

    /// <summary>
    /// Success callback of the claim; it only records the message and sets a flag, and all UI work
    /// happens in Update.
    /// </summary>
    public void donenhanthuong(string message)
    {
        this.message = message;
        isDoneReward = true;
    }

    public void exceptionnhanthuong(string message)
    {
        this.message = message;
        isErrorReward = true;
    }
}
