/*
 * Posts a form to a URL with Unity's WWW and hands the response to subscribers. When
 * callBackString is set, the raw text goes to onDoneLoadDataString; otherwise the top-level JSON
 * children go to onDoneLoadDataJSON as an ArrayList. Callers set callbacks and subscribe before
 * calling StartInitAPI. A failed request is retried after four seconds, and the third failure
 * raises onErrorLoadData and disconnects the shared UDP session. Any successful response or that
 * third failure destroys the object, so each instance finishes one request.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class NetworkAPI : MonoBehaviour
{
    public Action<ArrayList> callBackArrayList;
    public Action<string> callBackString;
    public bool isDontDestroy;

    /// <summary>
    /// Counts failed attempts across retries of this instance; it is only incremented, so the limit
    /// of three covers the object's whole life.
    /// </summary>
    private int countError = 0;

    public delegate void OnDoneLoadDataJSON(ArrayList result, Action<ArrayList> callBackReCallData = null);
    public event OnDoneLoadDataJSON onDoneLoadDataJSON;

    public delegate void OnDoneLoadDataString(string result, Action<string> callBackReCallData = null);
    public event OnDoneLoadDataString onDoneLoadDataString;

    public delegate void OnErrorLoadData();
    public event OnErrorLoadData onErrorLoadData;

    // Use this for initialization
    void Start()
    {
        // Keeps the object, and so its running request coroutine, alive when a new scene loads.
        if (isDontDestroy)
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }


    public void StartInitAPI(string url, string[] fields = null)
    {
        StartCoroutine(InitDataByAPI(url, fields));
    }

    IEnumerator DelayReCall(string url, string[] fields = null)
    {
        yield return new WaitForSeconds(4.0f);
        StartInitAPI(url, fields);
    }

    IEnumerator InitDataByAPI(string url, string[] fields = null)
    {
        ArrayList listData = new ArrayList();
        WWWForm post = new WWWForm();
        if (fields != null)
        {
            for (int i = 0; i < fields.Length; i++)
            {
                // Each entry is "name-value" split on '-' and only the first two pieces are
                // posted; for example "id-42" posts id=42.
                string[] fieldsArray = fields[i].Split('-');

                NGUIDebug.Log(fields[i]);
                post.AddField(fieldsArray[0], fieldsArray[1]);
            }
        }

        WWW www = new WWW(url, post);
        yield return www;


        if (www.error == null)
        {
            try
            {
                // callBackString picks the mode: when set, the text is passed on unparsed and the
                // JSON branch is skipped.
                if (callBackString != null)
                {
                    if (onDoneLoadDataString != null)
                        onDoneLoadDataString(www.text, callBackString);
                }
                else
                {
                    JSONNode item = SimpleJSON.JSON.Parse(www.text);
                    for (int i = 0; i < item.Count; i++)
                    {
                        listData.Add(item[i]);
                    }

                    if (onDoneLoadDataJSON != null)
                        onDoneLoadDataJSON(listData, callBackArrayList);
                }
            }
            catch (Exception ex)
            {
                // Errors from parsing or from a subscriber are only printed; the object is still
                // destroyed below, so no retry follows.
                print("Error : " + ex.Message);
            }
            Destroy(this.gameObject);
        }
        else
        {
            countError++;
            // Example: attempts one and two fail and each schedules a retry after 4 s; the third
            // failure stops retrying.
            if (countError >= 3)
            {
                if (onErrorLoadData != null)
                    onErrorLoadData();

                socketplugin.ShareNetWork.session.disconnectUDP();
                Destroy(this.gameObject);
            }
            else
            {
                try
                {
                    StartCoroutine(DelayReCall(url, fields));
                }
                catch (System.NullReferenceException ex)
                {
                    print("Error : " + ex.Message);
                }
            }
        }
    }
}
