/*
 * Rebuilds a UITable's rows from an ArrayList according to scrollViewType. Each build destroys
 * every existing row, instantiates one itemPrefab per entry, and fills it. Tut entries are
 * Tutorial objects, and every other type reads JSONNode entries into the row's components or
 * labels. Row buttons are pointed at shopObj with a function name, so clicks from any row reach
 * that one object. StartDemo builds from the current list and then raises onDoneLoadData;
 * ReBindData swaps the list first and raises nothing.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class InfiniteListPopulator : MonoBehaviour
{
    public enum ScrollViewType { Reward, Rank, Tut, Gold, InvitePlay, MailBox }

    public UITable table;
    public GameObject itemPrefab;
    public GameObject shopObj;
    /// <summary>
    /// ReBindData assigns the caller's list by reference, not a copy, so later changes to that list
    /// show up on the next rebuild.
    /// </summary>
    public ArrayList listItemsScrollView = new ArrayList();
    public ScrollViewType scrollViewType;
    public System.Action onDoneLoadData;

    public void StartDemo()
    {
        MakeRows();
        if (onDoneLoadData != null)
            onDoneLoadData();
    }

    public void ReBindData(ArrayList list)
    {
        listItemsScrollView = list;
        MakeRows();
    }

    void MakeRows()
    {
        // Clearing parent first is what lets this loop end: Destroy only removes the object at the
        // end of the frame, so childCount would otherwise never drop.
        while (table.transform.childCount > 0)
        {
            Transform old = table.transform.GetChild(0);
            old.parent = null;
            Destroy(old.gameObject);
        }
        // Each row's name and itemDataIndex equal its list position; for example, the third entry
        // gives a row named "2" with itemDataIndex 2.
        for (int i = 0; i < listItemsScrollView.Count; i++)
        {
            GameObject row = Instantiate(itemPrefab);
            row.name = "" + i;
            row.transform.parent = table.transform;
            row.GetComponent<InfiniteItemBehavior>().itemDataIndex = i;
            if (scrollViewType == ScrollViewType.Tut)
                BindTut(row, listItemsScrollView[i] as Tutorial);
            else
                BindItem(row, i, listItemsScrollView[i] as JSONNode);
        }
        // Runs once, after every row is parented, so the layout is computed in one pass.
        table.Reposition();
    }

    void BindTut(GameObject row, Tutorial tut)
    {
        // A tutorial without a loaded texture keeps the prefab's sprite; otherwise the sprite
        // spans the whole texture with its pivot at the bottom-left corner (Vector2.zero).
        if (tut.imageTexture != null)
            row.GetComponent<UI2DSprite>().sprite2D = Sprite.Create(tut.imageTexture, new Rect(0, 0, tut.imageTexture.width, tut.imageTexture.height), Vector2.zero);
    }

    /// <summary>
    /// Tut lists never reach here because MakeRows sends them to BindTut. Numbers are read with
    /// AsDouble and then cast, so a fractional value is truncated toward zero.
    /// </summary>
    void BindItem(GameObject row, int index, JSONNode node)
    {
        switch (scrollViewType)
        {
            case ScrollViewType.Rank:
                ScrollRankItem rank = row.GetComponent<ScrollRankItem>();
                rank.id = index;
                rank.nameRank = node["name"].Value;
                rank.uid = node["uid"].Value;
                rank.avatar = node["avatar"].Value;
                rank.achievementRank = node["achievement"].AsDouble;
                rank.level = CommonFunction.GetLevel((long)node["xp"].AsDouble);
                rank.money = (long)node["money"].AsDouble;
                rank.usrID = node["userId"].AsInt;
                rank.loginType = (byte)node["loginType"].AsInt;
                // Rank rows copy usrID onto InfiniteItemBehavior, as InvitePlay rows do further
                // down.
                row.GetComponent<InfiniteItemBehavior>().userId = rank.usrID;
                rank.setItem();
                Message(row, "loadUserData");
                break;
            case ScrollViewType.Reward:
                ScrollRewardItem reward = row.GetComponent<ScrollRewardItem>();
                reward.manv = node["manv"].Value;
                reward.content = node["content"].Value;
                reward.dateid = node["dateid"].Value;
                reward.reward = (long)node["reward"].AsDouble;
                reward.type = (byte)node["type"].AsInt;
                reward.kl = (long)node["kl"].AsDouble;
                reward.tong = (long)node["tong"].AsDouble;
                // True only when the field reads as exactly 1.
                reward.isreward = node["isreward"].AsInt == 1;
                reward.setItem();
                Message(reward.statusBoxCollider.gameObject, "getReward");
                break;
            case ScrollViewType.MailBox:
                ScrollNotiItem mail = row.GetComponent<ScrollNotiItem>();
                mail.id = node["id"].AsInt;
                mail.title = node["title"].Value;
                mail.content = node["content"].Value;
                mail.status = node["status"].AsInt;
                mail.type = node["type"].AsInt;
                mail.usrID = node["userid"].AsInt;
                mail.createTime = (long)node["createTime"].AsDouble;
                mail.setItem();
                Message(mail.sOpen.gameObject, "openContent");
                Message(mail.sDelete.gameObject, "deleteContent");
                break;
            case ScrollViewType.Gold:
                // Gold prefab parts are found by position and renamed: child 1 becomes Price
                // holding lbPrice, child 3 becomes Gold holding lbGold, and child 2 becomes Buy.
                Child(Child(row.transform, 1, "Price"), 0, "lbPrice").GetComponent<UILabel>().text = CommonFunction.FormatGold((long)node["gia"].AsDouble);
                Child(Child(row.transform, 3, "Gold"), 0, "lbGold").GetComponent<UILabel>().text = CommonFunction.FormatGold((long)node["gold"].AsDouble);
                // The sku is carried in the button's name; for example, sku "g1" gives "Buy-g1",
                // wired to ReceiveMessageGold on shopObj.
                Message(Child(Child(row.transform, 2, "Buy"), 0, "Buy-" + node["sku"].Value).gameObject, "ReceiveMessageGold");
                break;
            case ScrollViewType.InvitePlay:
                row.GetComponent<InfiniteItemBehavior>().userId = node["userId"].AsInt;
                // An empty name shows as Player plus the id; for example, userId 42 gives
                // Player42.
                Child(row.transform, 0, "lbName").GetComponent<UILabel>().text = node["name"].Value == "" ? "Player" + node["userId"].Value : node["name"].Value;
                Child(row.transform, 1, "lbGold").GetComponent<UILabel>().text = CommonFunction.FormatGold((long)node["money"].AsDouble);
                Child(row.transform, 2, "lbLevel").GetComponent<UILabel>().text = "" + CommonFunction.GetLevel((long)node["xp"].AsDouble);
                Transform check = Child(row.transform, 3, "checkBox");
                // The box starts checked only when the field reads as 1.
                check.GetComponent<UIToggle>().value = node["checked"].AsInt == 1;
                Message(check.gameObject, "CheckedUserId");
                break;
        }
    }

    // the prefab's part at index, named as the prefab names it
    Transform Child(Transform parent, int index, string name)
    {
        // Renaming happens on every bind, so later lookups by name on the row find these names
        // whatever the prefab called them.
        Transform child = parent.GetChild(index);
        child.name = name;
        return child;
    }

    void Message(GameObject button, string functionName)
    {
        // The button must carry a UIButtonMessage; after this, a click sends functionName to
        // shopObj.
        UIButtonMessage message = button.GetComponent<UIButtonMessage>();
        message.target = shopObj;
        message.functionName = functionName;
    }
}
