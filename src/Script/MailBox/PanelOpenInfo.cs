/*
 * Detail popup for a mail: the caller sets createTime, title and content, and setItem writes them
 * to the labels (date as d/M/yyyy) and shows the panel; callClose hides it and clears the labels.
 */
using UnityEngine;

public class PanelOpenInfo : MonoBehaviour
{
    public UILabel lbCreateTime;
    public UILabel lbTitle, lbContent;

    public string title, content;
    public long createTime;

    void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setItem()
    {
        lbCreateTime.text = CommonFunction.ConvertTimeServer(createTime).ToString("d/M/yyyy");
        lbTitle.text = title;
        lbContent.text = content;
        gameObject.SetActive(true);
    }

    void callClose()
    {
        gameObject.SetActive(false);
        lbCreateTime.text = string.Empty;
        lbTitle.text = string.Empty;
        lbContent.text = string.Empty;
    }
}
