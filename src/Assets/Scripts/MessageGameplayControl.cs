/*
 * Any code can set messagetext and raise iscallopenmessage; the next Update shows that text on
 * lbMessage once and lowers the flag.
 */
using UnityEngine;

public class MessageGameplayControl : MonoBehaviour
{
    public static string messagetext = string.Empty;
    public static bool iscallopenmessage;
    public UILabel lbMessage;

    void Update()
    {
        if (iscallopenmessage)
        {
            iscallopenmessage = false;
            lbMessage.text = messagetext;
            lbMessage.gameObject.SetActive(true);
        }
    }
}
