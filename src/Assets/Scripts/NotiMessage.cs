/*
 * Shows a message for three seconds: ShowNotification sets the text and restarts the timer, and
 * Update counts down only while the label is active, hiding it at zero.
 */
using UnityEngine;

public class NotiMessage : MonoBehaviour
{
    public UILabel lbMessage;
    public float countTimeDeActiveNoti;

    public void ShowNotification(string message)
    {
        lbMessage.text = message;
        lbMessage.gameObject.SetActive(true);
        countTimeDeActiveNoti = 3f;
    }

    void Update()
    {
        if (!lbMessage.gameObject.activeSelf)
            return;
        countTimeDeActiveNoti -= Time.deltaTime;
        if (countTimeDeActiveNoti <= 0)
            lbMessage.gameObject.SetActive(false);
    }
}
