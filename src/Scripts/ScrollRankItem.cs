/*
 * Displays one leaderboard row. setItem fills the rank badge, name, level, achievement text and
 * money from public fields, then loads an avatar through CacheAvataFriend. loginType 2 looks the
 * avatar up by usrID and uid; any other value uses usrID and avatar. Both Start and setItem start
 * this load.
 */
using UnityEngine;
using System.Collections;

public class ScrollRankItem : MonoBehaviour
{
    public UILabel lbHang;
    public UILabel lbTen;
    public UILabel lbCapdo;
    public UILabel lbTrinhDo;
    public UILabel lbTien;
    public UISprite sHang;
    public UISprite sHangO;
    public int usrID;
    //ranking
    public int id;
    public string nameRank;
    public string uid;
    public string avatar;
    public double achievementRank;
    public int level;
    public long money;
    public bool isOpen;
    public byte loginType;
    //avata de load
    public Texture2D defaultAvata;
    public UI2DSprite avataPlayer;

    void Start()
    {
        if(loginType==2)
        {
            StartCoroutine(LoadAvataFB());
        }else
        {
            StartCoroutine(LoadAvataGuestAndAcc());
        }
    }

    /// <summary>
    /// CoroutineWithData runs the cache lookup and exposes its result. The texture is wrapped in a
    /// sprite covering its full size with the pivot at bottom-left.
    /// </summary>
    IEnumerator LoadAvataFB()
    {
        CoroutineWithData cd = new CoroutineWithData(this, CacheAvataFriend.GetAvata(usrID, uid, string.Empty));
        yield return cd.coroutine;
        Texture2D result = cd.result as Texture2D;
        avataPlayer.GetComponent<UI2DSprite>().sprite2D = Sprite.Create(result, new Rect(0, 0, result.width, result.height), Vector2.zero);
    }

    IEnumerator LoadAvataGuestAndAcc()
    {
        CoroutineWithData cd = new CoroutineWithData(this, CacheAvataFriend.GetAvata(usrID, string.Empty,avatar));
        yield return cd.coroutine;
        Texture2D result = cd.result as Texture2D;
        avataPlayer.GetComponent<UI2DSprite>().sprite2D = Sprite.Create(result, new Rect(0, 0, result.width, result.height), Vector2.zero);
    }
    public void setItem()
    {
        // id is zero-based and the label shows id+1. id 0 gets "Rank (7)", ids 1 and 2 get "Rank
        // (2)", and both raise the label to 6.3. id 3 or more gets the plain badge with the label
        // at 0.
        lbHang.text = ""+(id+1);
        if(id<3)
        {
            if (id == 0)
            {
                sHang.spriteName = "Rank (7)";
            }
            else
            {
                sHang.spriteName = "Rank (2)";
            }
            sHang.MakePixelPerfect();
            lbHang.transform.localPosition = new Vector3(-1.1f, 6.3f, 0);
        }
        else
        {
            sHang.spriteName = "WON-copy-2";
            sHang.MakePixelPerfect();
            lbHang.transform.localPosition = new Vector3(-1.1f, 0, 0);
        }
        // Only an id of 0 or below gets the "Rank (8)" overlay.
        if(id>0)
        {
            sHangO.spriteName = string.Empty;
        }
        else
        {
            sHangO.spriteName = "Rank (8)";
        }
        // An empty name falls back to "Player" plus usrID.
        if(nameRank.Equals(string.Empty))
        {
            nameRank = "Player"+usrID;
        }
        lbTen.text = nameRank;
        lbCapdo.text = ""+level;
        lbTrinhDo.text = CommonFunction.GetAchievement(achievementRank,GlobalVariable.Instance.indexLanguage); //trinh do
        lbTien.text = CommonFunction.FormatGold(money);
        // The row is activated before StartCoroutine, because Unity will not start a coroutine on
        // an inactive object.
        if(!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        if (loginType == 2)
        {
            StartCoroutine(LoadAvataFB());
        }
        else
        {
            StartCoroutine(LoadAvataGuestAndAcc());
        }
    }
}
