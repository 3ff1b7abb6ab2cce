/*
 * Handles going back from the shop, by button or by Escape. It pops the current screen id, peeks
 * at the id now on top, and loads the scene that CheckIdAndSwitchScene maps that id to.
 */
using UnityEngine;

public class ShopGame : MonoBehaviour
{
    public enum CardType { VTT, VMS, VNP, FPT, SMS, GPY, WPN, IOS, BIT }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonBack();
        }
    }

    public void ButtonBack()
    {
        SoundManager.instance.PlayEfxChangeScene();
        NavgatorScreen.BackScreen();
        switch (NavgatorScreen.CheckIdAndSwitchScene(NavgatorScreen.PeekScreen()))
        {
            case NavgatorScreen.Scence.LuckyBox:
                AutoFade.LoadLevel("LuckyBox", 0.5f, 0.2f, Color.clear);
                break;
            case NavgatorScreen.Scence.InfoAcc:
                AutoFade.LoadLevel("InfoAcc", 0.5f, 0.2f, Color.clear);
                break;
            case NavgatorScreen.Scence.SelectRoom:
                AutoFade.LoadLevel("ChonPhong", 0.5f, 0.2f, Color.clear);
                // Select room also pops its own id; for example, a stack of 17, 28, 9 (top last)
                // is left with only 17.
                NavgatorScreen.BackScreen();
                break;
            default:
                AutoFade.LoadLevel("MenuGame", 0.5f, 0.2f, Color.clear);
                break;
        }
    }
}
