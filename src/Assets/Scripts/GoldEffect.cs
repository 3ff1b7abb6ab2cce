/*
 * Shows this effect object, with the gold sprite for MONEY and the diamond sprite otherwise.
 */
using UnityEngine;

public class GoldEffect : MonoBehaviour
{
    public Lucky_EffectType type;
    public UISprite sIcon;

    public void setOpen()
    {
        sIcon.spriteName = type == Lucky_EffectType.MONEY ? "Gold (1)" : "Diamond (1)";
        gameObject.SetActive(true);
    }
}
