/*
 * Holds one deal's data: the constructor copies each argument into the field of the same name, and
 * imageTexture stays null until something assigns it.
 */
using UnityEngine;

public class Deals
{
    public string id, title, image, url;
    public int link, money, jewel, vip, cue, mail, rank;
    public Texture2D imageTexture;

    public Deals(string id, string title, string image, string url, int link, int money, int jewel, int vip, int cue, int mail, int rank, int active)
    {
        this.id = id;
        this.title = title;
        this.image = image;
        this.url = url;
        this.link = link;
        this.money = money;
        this.jewel = jewel;
        this.vip = vip;
        this.cue = cue;
        this.mail = mail;
        this.rank = rank;
    }
}
