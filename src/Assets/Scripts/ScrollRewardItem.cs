/*
 * Renders one reward row from public fields that must be set before setItem. The icon is chosen
 * from substrings of manv and the unit sprite from type. The content text gets dateid appended,
 * and the reward amount is shown in short form. The status area depends on kl versus tong and on
 * isreward. Only finished, unclaimed rows enable statusBoxCollider, and PanelReward_MailBox later
 * applies the claimed look with the same sprites.
 */
using UnityEngine;

public class ScrollRewardItem : MonoBehaviour
{
    public UISprite sIconReward;
    public UISprite sStatus;
    public UISprite sStatusProgress;
    public UISprite sIconUnit;
    public UILabel lbContent;
    public UILabel lbReward;
    public UILabel lbStatus;
    public string content;
    public string manv;
    public Collider statusBoxCollider;
    public long reward;
    public long kl;
    public long tong;
    public bool isreward;
    public string dateid;
    public byte type;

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
        setIcon(manv);
        // Only type 0 and 1 set the unit sprite; any other value keeps the sprite already there.
        if(type==0)
        {
            sIconUnit.spriteName = "Gold (1)";
        }else if(type==1)
        {
            sIconUnit.spriteName = "Diamond (1)";
        }
        sIconUnit.MakePixelPerfect();
        // A dateid of "0" shows the content alone; otherwise the dateid is appended with ':'
        // turned into '/', so "3:4" becomes "3/4".
        string temp = dateid.Replace(":", "/");
        if (!dateid.Equals("0"))
        {
            lbContent.text = content + " " + temp;
        }
        else
        {
            lbContent.text = content;
        }
        lbReward.text = CommonFunction.ToShortString(reward);
        // A row counts as finished once kl reaches tong; TDGAMission is notified with manv and
        // tong every time setItem runs for such a row.
        if (kl>=tong)
        {
            TDGAMission.OnCompleted(manv + " : "+0+"/"+tong);
            if (!isreward)
            {
                statusBoxCollider.enabled = true;
                sStatus.spriteName = "HopThu (1)";
                sStatusProgress.spriteName = string.Empty;
                sStatusProgress.fillAmount = 1;
                lbStatus.text = DefineLanguage.MailBoxClaimReward[GlobalVariable.Instance.indexLanguage];
            }
            else
            {
                statusBoxCollider.enabled = false;
                sStatus.spriteName = "trangthai-1";
                sStatusProgress.spriteName = "trangthai-4";
                sStatusProgress.fillAmount = 1;
                lbStatus.text = DefineLanguage.MailBoxRewarded[GlobalVariable.Instance.indexLanguage];
            }
        }
        else
        {
            statusBoxCollider.enabled = false;
            sStatus.spriteName = "trangthai-1";
            sStatusProgress.spriteName = "trangthai-2";
            // The fill is kl over tong as a float: kl 3 and tong 10 give 0.3. A tong of 0 with kl
            // of 0 or more takes the finished branch instead.
            sStatusProgress.fillAmount =kl/(float)tong;
            lbStatus.text = "" + CommonFunction.ToShortString(kl) + "/" + CommonFunction.ToShortString(tong);
        }
    }

    /// <summary>
    /// Checks run in order and stop at the first match. "moneywin" and "wincon" must be tested
    /// before "win", which both contain. A manv matching none leaves the previous sprite.
    /// </summary>
    void setIcon(string manv)
    {
        if (manv.Contains("baihaduoc"))
        {
            sIconReward.spriteName = "cardg";
        }
        else if (manv.Contains("dn_thuongdangnhap"))
        {
            sIconReward.spriteName = "rewardg";
        }
        else if (manv.Contains("moneywin"))
        {
            sIconReward.spriteName = "moneyg";
        }
        else if (manv.Contains("wincon"))
        {
            sIconReward.spriteName = "wincong";
        }
        else if (manv.Contains("win"))
        {
            sIconReward.spriteName = "wing";
        }
        else if (manv.Contains("play"))
        {
            sIconReward.spriteName = "playg";
        }
        else if (manv.Contains("vd_nhiettinh"))
        {
            sIconReward.spriteName = "timeg";
        }
        else if (manv.Contains("vd_caothu"))
        {
            sIconReward.spriteName = "topg";
        }
        else if (manv.Contains("event_reward"))
        {
            sIconReward.spriteName = "ereward";
        }
    }
}
