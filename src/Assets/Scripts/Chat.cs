/*
 * Shows or hides the chat by activating or deactivating its own GameObject.
 */
using UnityEngine;

public class Chat : MonoBehaviour
{
    public void ShowChat()
    {
        gameObject.SetActive(true);
    }

    public void HideChat()
    {
        gameObject.SetActive(false);
    }
}
