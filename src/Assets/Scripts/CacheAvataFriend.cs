/*
 * Coroutine whose last yielded value is a friend's avatar texture. It looks first in a static
 * dictionary, then in a saved PNG under the persistent data path, and last downloads the image and
 * saves it. The key joins the user id with the Facebook id, or with the avatar id when the
 * Facebook id is empty: user 7 with avatar a1 gives "7=Avata=a1.png".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CacheAvataFriend
{
    private static Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();

    // last value yielded is the avatar's Texture2D
    public static IEnumerator GetAvata(int userId, string facebookId, string avatar)
    {
        string id = facebookId != string.Empty ? facebookId : avatar;
        string key = userId + "=Avata=" + id + ".png";
        Texture2D texture;
        if (!cache.TryGetValue(key, out texture))
        {
            texture = CommonFunction.GetImageFromResouce(key);
            if (texture == null)
            {
                WWW www = new WWW(CommonFunction.GetUrlAvataById(id));
                yield return www;
                texture = www.texture;
                if (www.error != null) { yield return texture; yield break; } // not cached
                CommonFunction.SaveImageToResource(texture, key);
            }
            cache[key] = texture;
        }
        yield return texture;
    }
}
