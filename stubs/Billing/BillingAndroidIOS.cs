// Stand-in for the store billing plugin (BillingAndroidIOS): every purchase answers unpaid.
using UnityEngine;

public class BillingAndroidIOS : MonoBehaviour
{
    public void PurchaseItem(string sku, bool consumable)
    {
        Debug.Log("BillingAndroidIOS PurchaseItem " + sku);
        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
        {
            socketplugin.shopListener listener = component as socketplugin.shopListener;
            if (listener != null) Host.Post(() => listener.exceptionbuybilling("Purchase of " + sku + " was not completed."));
        }
    }
}
