// Stand-in for NGUI's widgets (UILabel, UISprite, UI2DSprite) and NGUIDebug: they keep what would be drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;

    // drawn size with a fixed 10 x 20 cell per character
    public Vector2 localSize
    {
        get
        {
            string[] lines = (text ?? "").Split('\n');
            int width = 0;
            foreach (string line in lines) width = System.Math.Max(width, line.Length);
            return new Vector2(width * 10, lines.Length * 20);
        }
    }
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float fillAmount = 1f;

    public void MakePixelPerfect() { } // nothing is drawn, so no size to fit
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public static class NGUIDebug
{
    public static void Log(string text) { System.Console.WriteLine(text); }
}
