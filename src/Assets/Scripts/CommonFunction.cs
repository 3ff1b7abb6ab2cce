/*
 * Static helpers shared by the game scripts: number and time formatting, level math from
 * experience, and JSON list conversion. It also handles files under
 * Application.persistentDataPath, runs avatar-loading coroutines and reads a little ShareNetWork
 * and PlayerPrefs state. Every file helper resolves its name through FilePath, which also creates
 * the folder. The avatar loader looks for a saved PNG before downloading, and saves what it
 * downloads under the same key.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using SimpleJSON;
using socketplugin;
using UnityEngine;

public class CommonFunction
{
    // 1234567 -> "1.234.567"
    public static string FormatGold(long value)
    {
        // Groups thousands with dots, and a negative value keeps its sign: -1234 gives "-1.234".
        return value.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.');
    }

    // 1500 -> "1.5K", 2000000 -> "2M"; cut (not rounded) to 2 decimals, so 999999 -> "999.99K", not "1000K"
    public static string ToShortString(long value)
    {
        long abs = Math.Abs(value);
        if (abs >= 1000000000) return Short(value, 1000000000, "B");
        if (abs >= 1000000) return Short(value, 1000000, "M");
        if (abs >= 1000) return Short(value, 1000, "K");
        return value.ToString();
    }

    static string Short(long value, long unit, string suffix)
    {
        // The integer division first keeps only two decimals, then the decimal divide places them:
        // 1234567 with unit 1000000 gives 123, then 1.23, then "1.23M"; -1500 gives -150, then
        // "-1.5K".
        return (value / (unit / 100) / 100m).ToString("0.##", CultureInfo.InvariantCulture) + suffix;
    }

    // server time (ms since 1970 UTC) as local time
    public static DateTime ConvertTimeServer(long time)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(time).ToLocalTime();
    }

    public static bool CheckOverDay(long oldTime, long newTime)
    {
        // True only when the new local date is later: two minutes across local midnight is enough,
        // and a later time on the same date is not.
        return ConvertTimeServer(newTime).Date > ConvertTimeServer(oldTime).Date;
    }

    // xp needed to reach a level: level L -> L+1 takes 100 * L
    private static long XpOfLevel(int level)
    {
        // XpOfLevel(1) = 0, (2) = 100, (3) = 300, (4) = 600.
        return 50L * level * (level - 1);
    }

    public static int GetLevel(long xp)
    {
        // Climbs while xp reaches the next threshold: 250 passes 100 but not 300, so it is level
        // 2; anything below 100, negatives included, stays at level 1.
        int level = 1;
        while (xp >= XpOfLevel(level + 1)) level++;
        return level;
    }

    // progress inside the current level, 0..1
    public static float GetCurPerXP(long xp)
    {
        int level = GetLevel(xp);
        // For 250 xp: (250 - 100) / (300 - 100) = 0.75.
        return (xp - XpOfLevel(level)) / (float)(XpOfLevel(level + 1) - XpOfLevel(level));
    }

    public static string GetAchievement(double achievement, int language)
    {
        // The cast cuts toward zero, so 12.9 shows as "12".
        return FormatGold((long)achievement);
    }

    public static ArrayList ConvertStrJSONToArrayList(string text)
    {
        ArrayList list = new ArrayList();
        JSONNode node = JSON.Parse(text);
        // Each direct child of the parsed node is added as a JSONNode, not as a plain value.
        for (int i = 0; i < node.Count; i++) list.Add(node[i]);
        return list;
    }

    public static string ConvertArrayListToJSONNode(ArrayList list)
    {
        string[] items = new string[list.Count];
        // Each item's ToString is written as is, so a JSONNode comes back as JSON while a plain
        // string gets no quotes.
        for (int i = 0; i < list.Count; i++) items[i] = list[i].ToString();
        return "[" + string.Join(",", items) + "]";
    }

    // read-mail keys, one a line, in the cache file
    public static bool checkKey(string key)
    {
        string path = FilePath(GlobalVariable.Instance.cacheMailFileName);
        // A key counts only when it fills a whole line; a missing file means no key has been
        // saved.
        return File.Exists(path) && Array.IndexOf(File.ReadAllLines(path), key) >= 0;
    }

    public static void saveKeyToFile(string key, string fileName, int userId)
    {
        if (!checkKey(key))
            File.AppendAllText(FilePath(fileName), key + "\n");
    }

    // a file under persistentDataPath
    private static string FilePath(string fileName)
    {
        // The folder is created on every call, so reads and writes never meet a missing directory.
        Directory.CreateDirectory(Application.persistentDataPath);
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    public static string GetTextureNameFromUrl(string url)
    {
        // Returns the text after the last slash, or the whole string when there is none:
        // "a/b/c.png" gives "c.png".
        return url.Substring(url.LastIndexOf('/') + 1);
    }

    public static string GetUrlAvataById(string id)
    {
        return GameConfig.pathAPI + "static/avatar/" + id + ".png";
    }

    public static Texture2D GetImageFromResouce(string fileName)
    {
        string path = FilePath(fileName);
        if (!File.Exists(path)) return null;
        // LoadImage replaces the starting 2x2 size with the image's own size.
        Texture2D texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(path));
        return texture;
    }

    public static void SaveImageToResource(Texture2D texture, string fileName)
    {
        // A null texture writes nothing.
        if (texture == null) return;
        File.WriteAllBytes(FilePath(fileName), texture.EncodeToPNG());
    }

    public static void DeleteFileFromResource(string fileName)
    {
        File.Delete(FilePath(fileName));
    }

    // Facebook picture of that player (no Facebook server: the API's avatar path)
    public static IEnumerator LoadAvatar(string nick, GameObject avata)
    {
        UI2DSprite sprite = avata.GetComponent<UI2DSprite>();
        // Nick p1 gives the key "p1=AvataFB=p1.png"; the iterator is returned unstarted and does
        // nothing until it is run as a coroutine.
        return LoadImageAvata(nick + "=AvataFB=" + nick + ".png", sprite, null, GetUrlAvataById(nick));
    }

    public static IEnumerator LoadImageAvata(string key, UI2DSprite sprite, Texture2D defaultTexture, string url)
    {
        Texture2D texture = GetImageFromResouce(key);
        if (texture == null)
        {
            WWW www = new WWW(url);
            yield return www;
            // A failed download falls back to defaultTexture and saves nothing, so the next call
            // tries the network again; with no default, the sprite is left as it was.
            if (www.error == null)
            {
                texture = www.texture;
                SaveImageToResource(texture, key);
            }
            else
                texture = defaultTexture;
        }
        if (texture != null)
            sprite.sprite2D = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
    }

    // seconds of VIP left (player.timevip: ms since 1970 UTC)
    public static long CalculateTimeRemainingVip()
    {
        // The integer division cuts toward zero, and the result turns negative once timevip has
        // passed.
        return (ShareNetWork.player.timevip - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) / 1000;
    }

    // config PoolAPI keeps in "ConfigData": [{"type":1,"active":1}, ...]; 1 exchange, MailBox.ADS mailbox ads
    public static bool CheckConfigExChangeMailBoxAds(int type)
    {
        JSONNode config = JSON.Parse(PlayerPrefs.GetString("ConfigData"));
        // The first entry whose type matches decides; with no match, or text that parses to null,
        // the result is false.
        for (int i = 0; config != null && i < config.Count; i++)
            if (config[i]["type"].AsInt == type) return config[i]["active"].AsInt == 1;
        return false;
    }

    public static void ConnectServer(string host, int port)
    {
        // Host and port are set before ConnectUDP, so the connection uses them.
        ShareNetWork.session.host = host;
        ShareNetWork.session.port = port;
        ShareNetWork.session.ConnectUDP(true);
    }
}
