/*
 * Keeps a static stack of screen ids for back navigation. Screens push their own id; going back
 * pops one and peeks at the next, and CheckIdAndSwitchScene maps that id to the scene to load.
 * Reading an empty stack returns -1, which maps to Menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class NavgatorScreen
{
    // a value is the screen id pushed for that scene
    public enum Scence
    {
        Login = 19,
        Menu = 17,
        MenuSpecialEvent = 29,
        SelectRoom = 28,
        Shop = 9,
        Gold = 10,
        Diamond = 11,
        InfoAcc = 6,
        LuckyBox = 13,
        Character = 14,
        MiniGame = 15
    }

    public static int[] groupScreenLogin = { 19, 22 };
    public static int[] groupScreenMenu = { 1, 2, 3, 4 };

    /// <summary>
    /// Static, so it survives scene loads until ClearScreen empties it.
    /// </summary>
    private static Stack<int> screens = new Stack<int>();

    public static void AddScreen(int id)
    {
        screens.Push(id);
    }

    public static int BackScreen()
    {
        return screens.Count > 0 ? screens.Pop() : -1;
    }

    public static int PeekScreen()
    {
        return screens.Count > 0 ? screens.Peek() : -1;
    }

    public static void ClearScreen()
    {
        screens.Clear();
    }

    /// <summary>
    /// True when id appears anywhere in group; for example, 22 in groupScreenLogin.
    /// </summary>
    public static bool CheckContain(int[] group, int id)
    {
        return System.Array.IndexOf(group, id) >= 0;
    }

    // the scene a back button returns to when this screen id is on top
    public static Scence CheckIdAndSwitchScene(int id)
    {
        // Pushed ids need not be Scence members: 12, 22 and 27 have none but still map. For
        // example, 15 (MiniGame) returns Shop, and any unlisted id, -1 included, returns Menu.
        switch (id)
        {
            case 19: case 22:
                return Scence.Login;
            case 28:
                return Scence.SelectRoom;
            case 9: case 10: case 11: case 12: case 27: case (int)Scence.MiniGame:
                return Scence.Shop;
            case 6: case (int)Scence.Character:
                return Scence.InfoAcc;
            case (int)Scence.LuckyBox:
                return Scence.LuckyBox;
            default:
                return Scence.Menu;
        }
    }
}
