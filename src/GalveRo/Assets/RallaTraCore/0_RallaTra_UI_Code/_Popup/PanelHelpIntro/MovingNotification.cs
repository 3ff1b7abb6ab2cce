/*
 * Shows a scrolling news strip. Start asks PoolAPI for the slide items, and the reply handler
 * creates one yellow label per item under the first child grid, cellW apart, with each item's
 * title, id, content and time stored on its SlideItem. The strip is then tweened from x = 400 to
 * minus its total width. Each item's UIButtonMessage targets this object, and openSlide copies an
 * item's details into popupPanel and shows it.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;

public class MovingNotification : MonoBehaviour
{
    #region Variable
    public TweenPosition lbTween;
    public GameObject slideItem;
    public PanelOpenInfo popupPanel;
    /// <summary>
    /// Running x offset for the next item, which ends as the full strip width. It is static, so it
    /// is reset in Start.
    /// </summary>
    private static float notiLength = 0;
    private float cellW;

    #endregion

    #region Unity Function
    void Start()
    {
        notiLength = 0;
        // Grid cell width from the first child; it sets the item spacing and the tween speed.
        cellW = transform.GetChild(0).GetComponent<UIGrid>().cellWidth;
        loadChannelNoti();
    }

    void Update()
    {

    }
    #endregion

    #region CallBack 
    public void loadChannelNoti()
    {
        PoolAPI poolApi = FindObjectOfType<PoolAPI>();
        poolApi.ExecuteSlideHorizontal(OnDoneLoadDataChannelNoti);
    }

    private void OnDoneLoadDataChannelNoti(ArrayList result)
    {
        for (int i = 0; i < result.Count; i++)
        {
            JSONNode resultItem = result[i] as JSONNode;
            
            GameObject obj = (GameObject)Instantiate(slideItem);
            obj.transform.parent = transform.GetChild(0);
            // Items land at 0, cellW, 2·cellW, and so on.
            obj.transform.localPosition = new Vector3(notiLength, 0, 0);
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<UILabel>().text = resultItem["title"].Value;
            obj.GetComponent<UILabel>().color = Color.yellow;
            notiLength += cellW;


            obj.GetComponent<SlideItem>().title = resultItem["title"].Value;
            obj.GetComponent<SlideItem>().itemID = resultItem["id"].AsInt;
            obj.GetComponent<SlideItem>().content = resultItem["content"].Value;
            obj.GetComponent<SlideItem>().createTime = (long)resultItem["createTime"].AsDouble;


            // Clicks on the item send their message to this object.
            obj.GetComponent<UIButtonMessage>().target = this.gameObject;
        }
        playTween();
    }

    /// <summary>
    /// Rotates the order so child index comes first: with 5 children and index 2, the order
    /// 2,3,4,0,1 is placed at x = 0 to 4·cellW.
    /// </summary>
    private void sortItem(int index)
    {
        Debug.Log(index);

        ArrayList listItem = new ArrayList();

        for (int i = index; i < lbTween.transform.childCount; i++)
        {
            listItem.Add(lbTween.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < index; i++)
        {
            listItem.Add(lbTween.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < listItem.Count; i++)
        {
            GameObject obj = listItem[i] as GameObject;
            obj.transform.localPosition = new Vector3(i * cellW, 0, 0);
        }

    }

    public void playTween()
    {
        Debug.Log(notiLength);
        lbTween.from = new Vector3(400, 2, 0);
        // Ends at minus the strip width so the last item has moved past the left edge.
        lbTween.to = new Vector3(-notiLength, 2, 0);
        // Duration is notiLength / (cellW / 15): 4 items with cellW 300 give 1200 / 20 = 60
        // seconds.
        lbTween.duration = notiLength / (cellW / 15);
        // Rewinds before playing, so each call restarts the scroll from x = 400.
        lbTween.ResetToBeginning();
        lbTween.PlayForward();
    }


    #endregion

    /// <summary>
    /// Fills the popup from the clicked item's SlideItem, then calls setItem to show it.
    /// </summary>
    private void openSlide(GameObject slideItem)
    {
        popupPanel.createTime = slideItem.GetComponent<SlideItem>().createTime;
        popupPanel.content = slideItem.GetComponent<SlideItem>().content;
        popupPanel.title = slideItem.GetComponent<SlideItem>().title;

        popupPanel.setItem();
    }



}
