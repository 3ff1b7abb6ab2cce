/*
 * Fills one notification row from its public fields, which must be set before setItem runs. The
 * date and time labels come from createTime through ConvertTimeServer. It picks a status badge
 * placed after the title and an opened or unopened icon. The delete button is shown only for type
 * 1.
 */
using UnityEngine;
using socketplugin;

public class ScrollNotiItem : MonoBehaviour
{
    public UILabel lbDay;
    public UILabel lbTB;
    public UISprite sHotNew;
    public UISprite sOpen;
    public UISprite sDelete;
    public string title;
    public string content;
    public int id;
    public int status;
    public int type;
    public int usrID;
    public long createTime;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void setItem()
    {
        
        lbDay.text = CommonFunction.ConvertTimeServer(createTime).ToString("d/M/yyyy");
        lbTB.text ="["+ CommonFunction.ConvertTimeServer(createTime).ToString("HH:mm:ss")+"] " + title;
        // Status 1 clears the badge, 2 shows the mailbox sprite, and any other value shows "New".
        if (status == 1)
        {
            sHotNew.spriteName = string.Empty;
        }
        else if (status == 2)
        {
            sHotNew.spriteName = "Mail_Box (3)";
            sHotNew.MakePixelPerfect();
        }
        else
        {
            sHotNew.spriteName = "New";
            sHotNew.MakePixelPerfect();
        }
        // The badge is placed 40 units right of the title label's current width, so it follows the
        // end of the text.
        float posNew = lbTB.localSize.x;
        sHotNew.transform.localPosition = new Vector3(posNew + 40f, 0, 0);
        // The opened state is tracked per player and per message by a createTime/id/userid key.
        // Example: createTime 100, id 7, user 42 gives "100/7/42".
        string key = createTime + "/" + id+"/"+ShareNetWork.player.userid;
        if (CommonFunction.checkKey(key))
        {
            sOpen.spriteName = "nut-hom-thu";
            sOpen.transform.localPosition = new Vector3(375, 15, 0);
        }
        else
        {
            sOpen.spriteName = "nut-hom-thu_trong";
        }
        if (type == 1)
        {
            sDelete.gameObject.SetActive(true);
        }
        else
        {
            sDelete.gameObject.SetActive(false);
        }
        sOpen.MakePixelPerfect();
    }
}
