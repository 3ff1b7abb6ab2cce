/*
 * Fills the header labels from ShareNetWork.player; an empty name shows as Player plus the user
 * id, and gold and diamond go through CommonFunction.FormatGold.
 */
using UnityEngine;
using socketplugin;

public class PlayerInfo : MonoBehaviour
{
    public UILabel lbName;
    public UILabel lbLevel;
    public UILabel lbGold;
    public UILabel lbDiamond;

    public void displayInfo()
    {
        lbName.text = ShareNetWork.player.name == "" ? "Player" + ShareNetWork.player.userid : ShareNetWork.player.name;
        lbLevel.text = "" + CommonFunction.GetLevel(ShareNetWork.player.xp);
        lbGold.text = CommonFunction.FormatGold(ShareNetWork.player.money);
        lbDiamond.text = CommonFunction.FormatGold(ShareNetWork.player.jewel);
    }
}
