/*
 * Holds one slide's title, id, content and creation time.
 */
using UnityEngine;

public class SlideItem : MonoBehaviour
{
    public string title;
    public int itemID;
    public string content;
    public long createTime;
}
