using UnityEngine;

public class Skinny
{
    /**
  * id - identifier user (=iduser)
  * Ten thuong tich tieng Viet
  * Ten thuong tich tieng Anh
  * Co ban hay chua (Boolean = 0/1)
  * Tien. 0 neu khong ban trong game
  * [Jewel]. 0 neu khong ban trong game
  * [Image]. Ten anh, static/skinny/skinny1. . Co ban la 'selected_spin'
  * [Suc manh]. O <=0, 1, 2, 3 (Sat thuong)
  * [Duong Dan]. O <=0, 1, 2, 3
  * [Do Xoay]. O < 1000, 2002, 2004 (Khoang Luc)
  * [Level]. 1, 2, 3 (Do uu dai)
  * [VIP]. O <=0, 1, 2, 3 (Dieu kien uu dai)
  * [Hot]. O <=0, 1 (Tinh trang tiep thi)
  */
    public long id;
    public string nameVni;
    public string nameEng;
    public int onSale;
    public long money;
    public long jewel;
    public int image;
    public int sucmanh;
    public int duongdan;
    public long doxoay;
    public int level;
    public long vip;
    public int hot;

    public Sprite[] spinnis;
    public GameObject shopObj;
}
