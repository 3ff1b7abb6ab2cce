/*
 * Keeps one shared instance holding a popup wait time, a mail cache file name, the login time, and
 * a language index that reads and writes Language.indexLanguage.
 */
using UnityEngine;

public class GlobalVariable
{
    public static readonly GlobalVariable Instance = new GlobalVariable();

    public float TIME_WAIT_POPUP = 2f;
    public string cacheMailFileName = "cacheMail.txt";
    public System.DateTime timeLogin;

    // the same value as Language.indexLanguage (0 Vietnamese, 1 English)
    public int indexLanguage
    {
        get { return Language.indexLanguage; }
        set { Language.indexLanguage = value; }
    }
}
