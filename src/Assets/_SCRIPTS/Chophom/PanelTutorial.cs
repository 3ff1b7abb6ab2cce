/*
 * Shows a paged scroll of tutorial or rule images with matching rows of indicator dots at top and
 * bottom. On enable, reloadData either redisplays a fully loaded list cached for the current mode
 * or asks PoolAPI for the JSON list. The callback keeps the active entries and loads the first
 * image, which displays the list and starts staggered loads of the rest. Each image comes from
 * local storage under a composed file name, or is downloaded and saved. PlayerPrefs key
 * "TutorialImg" records the saved names so that a changed image replaces its old file. The static
 * curState picks the mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelTutorial : MonoBehaviour
{
    public enum TutState
    {
        Tut,
        Rule
    }

    public UIScrollView scrollViewTut;
    public UITable tableTut;
    public UISprite DotTut;

    public UITable TopDot;
    public UITable BottomDot;

    public UILabel TitleTut;

    UICenterOnChild centerOnChild;
    /// <summary>
    /// Static, so the chosen mode persists across enable cycles; callTutorial and callRules switch
    /// it and reload.
    /// </summary>
    public static TutState curState = TutState.Tut;

    public PanelLoading panelLoading;

    /// <summary>
    /// Per-mode caches of Tutorial objects, reused by reloadData only when the matching isLoadDone
    /// flag is set.
    /// </summary>
    private ArrayList listDataTut = new ArrayList();
    private ArrayList listDataRule = new ArrayList();
    /// <summary>
    /// Active entries of the latest response; its count is the number of images the current load
    /// expects.
    /// </summary>
    private List<SimpleJSON.JSONNode> listDataResult = new List<SimpleJSON.JSONNode>();

    /// <summary>
    /// Images finished in the current load, whether loaded or failed; it also equals the number of
    /// dots built so far.
    /// </summary>
    int countImage;
    bool isLoadDoneTut, isLoadDoneRule;

    /// <summary>
    /// Index of the dot currently shown white, so setImageSelection can grey it when the selection
    /// moves.
    /// </summary>
    int previousIndex;

    void Start()
    {
        centerOnChild = scrollViewTut.transform.GetChild(0).GetComponent<UICenterOnChild>();
        centerOnChild.onCenter += OnCenterDone;
    }


    void OnEnable()
    {
        reloadData();
    }

    void OnCenterDone(GameObject item)
    {
        // The centered item's data index doubles as the dot index.
        int id = item.GetComponent<InfiniteItemBehavior>().itemDataIndex;
        setImageSelection(id);
    }

    /// <summary>
    /// Init data for first time
    /// </summary>
    void initDataTut()
    {
        PoolAPI pool = GameObject.FindObjectOfType<PoolAPI>();
        if (curState == TutState.Tut)
        {
            pool.ExecuteTutorial(OnDoneLoadDataTutCallBack);
        }
        else if (curState == TutState.Rule)
        {
            pool.ExecuteRule(OnDoneLoadDataTutCallBack);
        }
    }

    void OnDoneLoadDataTutCallBack(ArrayList result)
    {
        // Only the first element of the result is read; it must be a JSON array of entries with
        // id, image and active fields.
        SimpleJSON.JSONNode tut = result[0] as SimpleJSON.JSONNode;
        for (int i = 0; i < tut.Count; i++)
        {
            if (tut[i]["active"].AsInt == 1)
            {
                listDataResult.Add(tut[i]);
            }
        }
        // With no active entries, the loading indicator is stopped and nothing is displayed.
        if (listDataResult.Count == 0)
        {
            panelLoading.StopLoad();
            return;
        }
        if (curState == TutState.Tut)
        {
            // Only the first entry is created here; its LoadImage call starts loading the
            // remaining entries.
            listDataTut.Add(new Tutorial(listDataResult[0]["id"].Value, listDataResult[0]["image"].Value, listDataResult[0]["active"].AsInt));
            StartCoroutine(LoadImage(listDataTut, listDataTut[0] as Tutorial));
        }
        else if (curState == TutState.Rule)
        {
            listDataRule.Add(new Tutorial(listDataResult[0]["id"].Value, listDataResult[0]["image"].Value, listDataResult[0]["active"].AsInt));
            StartCoroutine(LoadImage(listDataRule, listDataRule[0] as Tutorial));
        }

    }

    void DoneLoadDataTut()
    {
        scrollViewTut.ResetPosition();
        tableTut.Reposition();
        // Centering is enabled after repositioning, then the first child is centered by hand so
        // its dot is highlighted.
        tableTut.GetComponent<UICenterOnChild>().enabled = true;
        OnCenterDone(tableTut.transform.GetChild(0).gameObject);
        TopDot.Reposition();
        BottomDot.Reposition();
        panelLoading.StopLoad();
    }

    void displayData(ArrayList listData)
    {
        InfiniteListPopulator scrollViewTutPopulator = scrollViewTut.GetComponent<InfiniteListPopulator>();
        scrollViewTutPopulator.listItemsScrollView = listData;
        scrollViewTutPopulator.shopObj = this.gameObject;
        scrollViewTutPopulator.scrollViewType = InfiniteListPopulator.ScrollViewType.Tut;
        scrollViewTutPopulator.table = tableTut;
        // One column per item keeps all items in a single row.
        scrollViewTut.transform.GetChild(0).GetComponent<UITable>().columns = listData.Count;

        scrollViewTutPopulator.onDoneLoadData = DoneLoadDataTut;
        scrollViewTutPopulator.StartDemo();
    }

    void OnLoadFailDataTut()
    {
        Debug.Log("Error");
    }

    IEnumerator LoadImage(ArrayList listData, Tutorial tut)
    {
        // The name is "<id>=Rule=<name>" or "<id>=Tutorial=<name>", where name comes from
        // GetTextureNameFromUrl; for example id 3, tutorial mode and name "a" give "3=Tutorial=a".
        string fileName = tut.id + (curState == TutState.Rule ? "=Rule=" : "=Tutorial=") + CommonFunction.GetTextureNameFromUrl(tut.urlImage);

        Texture2D texture = CommonFunction.GetImageFromResouce(fileName);

        if (texture == null)
        {
            WWW image = new WWW(tut.urlImage);
            yield return image;
            if (image.error == null)
            {
                tut.imageTexture = image.texture;
                // A recorded name with the same id and mode but a different image name means the
                // image changed, so the old file and its record are removed before the new name is
                // added.
                string oldFileName = CheckImageTutorialChange(fileName);
                if (oldFileName != string.Empty)
                {
                    CommonFunction.DeleteFileFromResource(oldFileName);
                    DeleteFileNameTutorial(oldFileName);
                    AddNewFileNameTutorial(fileName);
                }
                else
                {
                    AddNewFileNameTutorial(fileName);
                }

                CommonFunction.SaveImageToResource(image.texture, fileName);
            }
        }
        else
        {
            tut.imageTexture = texture;
        }

        // Counted even when the download fails, so the load still completes; that entry then has
        // no texture.
        countImage++;
        setDot(countImage);

        // The cache is marked complete only when every expected image has finished, so reloadData
        // fetches a partial list again.
        if (countImage == listDataResult.Count)
        {
            if (curState == TutState.Tut)
                isLoadDoneTut = true;
            else
                isLoadDoneRule = true;
        }

        // The first finished image shows the list at once and starts the other loads; the last one
        // shows it again with every item. With a single entry, countImage is 1 and equals the
        // count, so only this first branch runs.
        if (countImage == 1)
        {
            displayData(listData);

            // Load All Image From Resource
            StartCoroutine(LoadAllImageFromResource(listData));            
        }
        else if (countImage == listDataResult.Count)
        {
            displayData(listData);
           
        }      
    }

    IEnumerator LoadAllImageFromResource(ArrayList listData)
    {
        // Starts at 1 because entry 0 is already in listData; each Tutorial is appended before its
        // load, so listData[i] is the one just added. Loads are spaced 0.05 s apart and may finish
        // out of order.
        for (int i = 1; i < listDataResult.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            listData.Add(new Tutorial(listDataResult[i]["id"].Value, listDataResult[i]["image"].Value, listDataResult[i]["active"].AsInt));
            StartCoroutine(LoadImage(listData, listData[i] as Tutorial));
        }
    }

    public void reloadData()
    {
        // Stops this component's pending image loads before the counters and dots they update are
        // reset.
        StopAllCoroutines();
        panelLoading.StartLoading();
        countImage = 0;
        resetDot();
        listDataResult.Clear();

        if (curState == TutState.Tut)
        {
            TitleTut.text = DefineLanguage.TutorialTitle[GlobalVariable.Instance.indexLanguage];
            // A fully loaded cache is shown directly, and its dots are built all at once because
            // no LoadImage runs.
            if (listDataTut.Count > 0 && isLoadDoneTut)
            {
                countImage = listDataTut.Count;
                setAllDot(countImage);
                displayData(listDataTut);
            }
            else
            {
                // A partial or empty cache is discarded and fetched again.
                listDataTut.Clear();
                isLoadDoneTut = false;
                initDataTut();
            }
        }
        else if (curState == TutState.Rule)
        {
            TitleTut.text = DefineLanguage.RuleTitle[GlobalVariable.Instance.indexLanguage];
            if (listDataRule.Count > 0 && isLoadDoneRule)
            {
                countImage = listDataRule.Count;
                setAllDot(countImage);
                displayData(listDataRule);
            }
            else
            {
                listDataRule.Clear();
                isLoadDoneRule = false;
                initDataTut();
            }
        }

    }

    /// <summary>
    /// Build all dot at the first time
    /// </summary>
    /// <param name="numDot"></param>
    void setAllDot(int numDot)
    {
        for (int i = 0; i < numDot; i++)
        {
            // The template DotTut itself is changed before each copy, so the first dot comes out
            // white and the rest grey.
            DotTut.spriteName = "huongdan_chamxam";
            if (i == 0)
                DotTut.spriteName = "huongdan_chamtrang";


            UISprite newDotTop = Instantiate(DotTut);
            newDotTop.gameObject.transform.parent = TopDot.transform;
            UISprite newDotBottom = Instantiate(DotTut);
            newDotBottom.gameObject.transform.parent = BottomDot.transform;


            // Local scale is reset after parenting, since assigning a parent keeps world scale.
            newDotTop.transform.localScale = new Vector3(1, 1, 1);
            newDotBottom.transform.localScale = new Vector3(1, 1, 1);
        }

        TopDot.columns = numDot;
        TopDot.Reposition();
        BottomDot.columns = numDot;
        BottomDot.Reposition();
    }

    /// <summary>
    /// Build dot for each image loaded
    /// </summary>
    /// <param name="numDot"></param>
    void setDot(int numDot)
    {

        // One dot is added per finished image, and only the first image's dot is white; column
        // counts follow the dot count to keep one row.
        DotTut.spriteName = "huongdan_chamxam";
        if (numDot == 1)
            DotTut.spriteName = "huongdan_chamtrang";

        UISprite newDotTop = Instantiate(DotTut);
        newDotTop.gameObject.transform.parent = TopDot.transform;
        UISprite newDotBottom = Instantiate(DotTut);
        newDotBottom.gameObject.transform.parent = BottomDot.transform;


        newDotTop.transform.localScale = new Vector3(1, 1, 1);
        newDotBottom.transform.localScale = new Vector3(1, 1, 1);

        TopDot.columns = numDot;
        TopDot.Reposition();
        BottomDot.columns = numDot;
        BottomDot.Reposition();

    }

    /// <summary>
    /// Delete All Dot
    /// </summary>
    void resetDot()
    {
        foreach (Transform d in TopDot.transform)
        {
            Destroy(d.gameObject);
        }
        foreach (Transform b in BottomDot.transform)
        {
            Destroy(b.gameObject);
        }
        // Matches the white first dot of the next build.
        previousIndex = 0;
    }

    void setImageSelection(int curIndex)
    {
        // Same index as before: nothing to change.
        if (previousIndex == curIndex)
            return;

        if (TopDot.GetChildList().Count >= curIndex)
        {
            try
            {
                if (previousIndex >= 0)
                {
                    // Dots are indexed by their order under each table; the old one is greyed in
                    // both rows before the new one turns white.
                    TopDot.GetComponentsInChildren<UISprite>()[previousIndex].spriteName = "huongdan_chamxam";
                    BottomDot.GetComponentsInChildren<UISprite>()[previousIndex].spriteName = "huongdan_chamxam";
                }
                TopDot.GetComponentsInChildren<UISprite>()[curIndex].spriteName = "huongdan_chamtrang";
                BottomDot.GetComponentsInChildren<UISprite>()[curIndex].spriteName = "huongdan_chamtrang";
                previousIndex = curIndex;
            }
            catch (System.IndexOutOfRangeException e)
            {
                previousIndex = 0;
                setImageSelection(0);
                print(e.Message);
            }

        }

    }

    void callTutorial()
    {
        SoundManager.instance.PlayEfxClicked();

        // Reloads only when the mode actually changes.
        if (curState == TutState.Rule)
        {
            curState = TutState.Tut;
            reloadData();
        }
    }

    void callRules()
    {
        SoundManager.instance.PlayEfxClicked();

        // Reloads only when the mode actually changes.
        if (curState == TutState.Tut)
        {
            curState = TutState.Rule;
            reloadData();
        }
    }

    void DeleteFileNameTutorial(string fileName)
    {
        string tutGolbal = PlayerPrefs.GetString("TutorialImg");
        // The record is a ':'-terminated list. For example, removing "1=Tutorial=a" from
        // "1=Tutorial=a:2=Tutorial=b:" works like this: the leading ':' lets the first name match
        // ":name:", giving ":2=Tutorial=b:", and Substring(1) then yields "2=Tutorial=b:".
        tutGolbal = (":" + tutGolbal).Replace(":" + fileName + ":", ":").Substring(1);
        PlayerPrefs.SetString("TutorialImg", tutGolbal);
    }

    void AddNewFileNameTutorial(string fileName)
    {
        string tutGolbal = PlayerPrefs.GetString("TutorialImg");
        print(tutGolbal);
        // A name is appended only if absent, so it is never recorded twice.
        if ((":" + tutGolbal).IndexOf(":" + fileName + ":") == -1)
        {
            tutGolbal = tutGolbal + fileName + ":";
            PlayerPrefs.SetString("TutorialImg", tutGolbal);
        }
    }

    string CheckImageTutorialChange(string fileName)
    {
        // Pieces 0 and 1 are the id and mode, so the search finds any stored file for that entry
        // whatever its image name.
        string[] arrayStr = fileName.Split('=');

        string tutGolbal = PlayerPrefs.GetString("TutorialImg");

        if (tutGolbal != string.Empty)
        {
            // Because of the ':' prefix, indexString is exactly where the matched name starts in
            // tutGolbal, and the loop reads that name up to its ':'.
            int indexString = (":" + tutGolbal).IndexOf(":" + arrayStr[0] + "=" + arrayStr[1] + "=");
            if (indexString != -1)
            {
                string oldName = string.Empty;
                for (int i = indexString; i < tutGolbal.Length; i++)
                {
                    if (tutGolbal[i] == ':')
                    {
                        break;
                    }
                    else
                    {
                        oldName += tutGolbal[i];
                    }
                    
                }

                // An identical name means the stored file is current, so nothing is deleted.
                if (!fileName.Equals(oldName))
                {
                    return oldName;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
            
        }
        else
        {
            return string.Empty;
        }
        
     }
}
