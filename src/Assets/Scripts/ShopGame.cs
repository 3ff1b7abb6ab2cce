using UnityEngine;

public class ShopGame : MonoBehaviour
{
    public enum CardType { VTT, VMS, VNP, FPT, SMS, GPY, WPN, IOS, BIT }
}
