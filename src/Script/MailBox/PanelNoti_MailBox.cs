/*
 * Shows the mailbox's notification list. loadNewList asks PoolAPI for the player's mail, and
 * OnDoneLoadDataMail passes the result to the scroll view's InfiniteListPopulator.
 * DoneLoadDataMailBox then stops the loading indicator and may open one mail right away. Opening a
 * mail fills PanelOpenInfo and records the mail in a cache file. Only SUPPORT mails can be
 * deleted; on success the entry is removed from tempList and the list is rebuilt from it without
 * another fetch.
 */
using UnityEngine;
using System.Collections;
using Facebook;
using socketplugin;
using SimpleJSON;

public class PanelNoti_MailBox : MonoBehaviour
{
    public UIScrollView scrview;

    public PanelLoading loadList;

    public PanelOpenInfo openInfo;

    public NotiMessage noti;

    public UITable table;

    /// <summary>
    /// Id of a mail to open automatically after the next list load; 0 means none, and it is reset
    /// to 0 once a matching row is found.
    /// </summary>
    public static int idFromDeal = 0;

    /// <summary>
    /// Keys of the mail being deleted, kept between deleteContent and OnDoneDeleteMail so the entry
    /// can be found in tempList.
    /// </summary>
    static int indexUser;

    static int indexDeletingMail;

    static int indexType;

    ArrayList tempList;

    PoolAPI poolAPI;
    
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void loadNewList()
    {
        PoolAPI poolapi = FindObjectOfType<PoolAPI>();
        poolapi.ExecuteMail(OnDoneLoadDataMail, ShareNetWork.player.userid);
    }

    void OnDoneLoadDataMail(ArrayList result)
    {
        tempList = result;

        InfiniteListPopulator infi = scrview.GetComponent<InfiniteListPopulator>();
        infi.listItemsScrollView = result;
        infi.shopObj = gameObject;
        infi.scrollViewType = InfiniteListPopulator.ScrollViewType.MailBox;
        infi.onDoneLoadData = DoneLoadDataMailBox;
        infi.StartDemo();
    }

    void DoneLoadDataMailBox()
    {
        loadList.StopLoad();
        scrview.ResetPosition();

        Debug.Log(idFromDeal + "idddddddd");
        // Searches the table rows for a matching id, opens that row through its third child as if
        // it had been tapped, and resets idFromDeal so the mail opens only once.
        if (idFromDeal > 0)
        {
            for (int i = 0; i < table.transform.childCount; i++)
            {
                GameObject obj = table.transform.GetChild(i).gameObject;
                Debug.Log("idmailBox" + obj.GetComponent<ScrollNotiItem>().id);

                if (obj.GetComponent<ScrollNotiItem>().id == idFromDeal)
                {
                    openContent(obj.transform.GetChild(2).gameObject);
                    idFromDeal = 0;
                    break;
                }
            }
        }

    }

    /// <summary>
    /// item is a child of a row that carries ScrollNotiItem. The key createTime/id/userid is saved
    /// to the cache file under the player's id. The row's open sprite is swapped and moved before
    /// the detail panel is shown.
    /// </summary>
    public void openContent(GameObject item)
    {
        SoundManager.instance.PlayEfxClicked();

        openInfo.createTime = item.transform.parent.GetComponent<ScrollNotiItem>().createTime;
        openInfo.title = "[" + CommonFunction.ConvertTimeServer(openInfo.createTime).ToString("HH:mm:ss") + "] " + item.transform.parent.GetComponent<ScrollNotiItem>().title;
        openInfo.content = item.transform.parent.GetComponent<ScrollNotiItem>().content;
        
        string id = item.transform.parent.GetComponent<ScrollNotiItem>().createTime + "/" + item.transform.parent.GetComponent<ScrollNotiItem>().id + "/" + ShareNetWork.player.userid;

        CommonFunction.saveKeyToFile(id, GlobalVariable.Instance.cacheMailFileName,ShareNetWork.player.userid);

        item.transform.parent.GetComponent<ScrollNotiItem>().sOpen.spriteName = "nut-hom-thu";
        item.transform.parent.GetComponent<ScrollNotiItem>().sOpen.MakePixelPerfect();
        item.transform.parent.GetComponent<ScrollNotiItem>().sOpen.transform.localPosition = new Vector3(375, 15, 0);

        openInfo.setItem();
    }

    public void deleteContent(GameObject item)
    {
        SoundManager.instance.PlayEfxClicked();

        indexUser = item.transform.parent.GetComponent<ScrollNotiItem>().usrID;
        indexDeletingMail = item.transform.parent.GetComponent<ScrollNotiItem>().id;
        indexType = item.transform.parent.GetComponent<ScrollNotiItem>().type;
        // Only SUPPORT-type mails are sent to the server; any other type gets a cannot-delete
        // notice.
        if (indexType == (int)MailBox.SUPPORT)
        {
            poolAPI = FindObjectOfType<PoolAPI>();
            poolAPI.ExecuteDeleteMail(OnDoneDeleteMail, indexUser, indexDeletingMail, indexType);
            loadList.StartLoading();   
        }
        else
        {
            noti.ShowNotification(DefineLanguage.MailBoxCantDelete[GlobalVariable.Instance.indexLanguage]);
        }
    }

    /// <summary>
    /// Removes the entries matching id, userid and type from tempList, then repopulates the scroll
    /// view from it, stops the loading indicator and shows a success notice.
    /// </summary>
    void OnDoneDeleteMail(ArrayList result)
    {
        for (int i = 0; i < tempList.Count; i++)
        {
            JSONNode node = tempList[i] as JSONNode;

            if (node["id"].AsInt == indexDeletingMail
                && node["userid"].AsInt == indexUser
                && node["type"].AsInt == indexType)
            {
                tempList.RemoveAt(i);
            }
        }

        OnDoneLoadDataMail(tempList);
        loadList.StopLoad();
        noti.ShowNotification(DefineLanguage.MailBoxDeleteSuccess[GlobalVariable.Instance.indexLanguage]);
    }
}
