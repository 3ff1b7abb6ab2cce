/*
 * Shows Loading with 0 to 3 dots, cycling every half second; for example, 1.2 s gives two dots.
 */
using UnityEngine;

public class TextLoading : MonoBehaviour
{
    float runTime;

    void OnEnable()
    {
        runTime = 0;
    }

    void Update()
    {
        runTime += Time.deltaTime;
        GetComponent<UILabel>().text = "Loading" + new string('.', (int)(runTime * 2) % 4);
    }
}
