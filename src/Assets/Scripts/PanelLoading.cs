/*
 * Shows and hides the loading panel by toggling its own object.
 */
using UnityEngine;

public class PanelLoading : MonoBehaviour
{
    public void StartLoading()
    {
        gameObject.SetActive(true);
    }

    public void StopLoad()
    {
        gameObject.SetActive(false);
    }
}
