/*
 * Runs the public leaderboard with three tabs chosen by sortType. A tab press goes through
 * callReloadList to loadNewList, which sets the titles and the highlighted button and requests the
 * list from PoolAPI. OnDoneLoadDataRank takes the first two result nodes as the player's own row
 * and the bonus/reset data, and hands the rest to InfiniteListPopulator. DoneLoadDataRank then
 * fetches server time. A one-second InvokeRepeating of setTimeRemaining advances that time locally
 * to count down to the reset moment. Clicking a row fetches that user's details through InfoAcc
 * and opens panelFriendDetail.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using socketplugin;
public class Ranking_PanelPublic : MonoBehaviour
{
    public Texture2D defaultAvata;
    public UI2DSprite avataPlayer;
    
    public GameObject panelFriendDetail;
    public GameObject panelInfo;
    public UIScrollView scrview;
    public PanelLoading loadList;
    public UISprite sHang;
    public UISprite sHangO;
    public SkinnyCache SkinnyCache;//this is the name of the script
    public InfoAcc infoAcc;
    //rank title
    public UILabel lbTitleRank;
    public UILabel lbTitleScore;
    //tra ve loai sort 0:dai gia, 1:Cao thu, 2: Nhiet tinh
    private int sortType;
    /// <summary>
    /// checkButton indexes this array from 0 to 2, so it must hold at least three sprites.
    /// </summary>
    public UISprite[] buttonTop;
    //rank infomation
    //rank Cua nguoi choi
    public UILabel lbPlayerRank;
    public UILabel lbPlayerName;
    public UILabel lbPlayerLevel;
    public UILabel lbPlayerAchievemnt;
    public UILabel lbPlayerMoney;
    private string playerName;
    private int playerRank;
    private int PlayerLevel;
    private int PlayerID;
    private double PlayerAchievement;
    private long PlayerMoney;
    //thoi gian reset va thuong
    public UILabel lbBonus;
    public UILabel lbTime;
    public UILabel lbTitle;
    public UISprite iconBonus;
    /// <summary>
    /// Reset moment built from "ranktime"; setTimeRemaining counts down to it.
    /// </summary>
    private System.DateTime timeStamp;
    /// <summary>
    /// Server time from requestTimeNow. setTimeRemaining adds 1000 to it per tick, and a value of 0
    /// means not yet received, which keeps the countdown idle.
    /// </summary>
    private long timeAtLoad;
    /// <summary>
    /// Number of setTimeRemaining ticks since the server time arrived.
    /// </summary>
    private float runTime;
    /// <summary>
    /// Keeps the change-scene sound from playing on the first list load; callBack sets it again
    /// before leaving.
    /// </summary>
    private bool isStartScene = true;
    void Start()
    {
        NavgatorScreen.BackScreen();
        callReloadList();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            callBack();
        }
    }

    /// <summary>
    /// Gives the button at index sortType the selected sprite and the other two the unselected one;
    /// only indices 0 to 2 are visited.
    /// </summary>
    void checkButton(int sortType)
    {
        
        for (int i = 0; i < 3; i++)
        {
            if (i == sortType)
            {
                buttonTop[i].spriteName = "DANGNHAP_0005_Rounded-Rectangle-1-copy-4";
            }
            else
            {
                buttonTop[i].spriteName = "DANGNHAP_0004_Rounded-Rectangle-1-copy-10";
            }
        }
    }
    //ham ket noi sever lay du lieu
    void loadNewList()
    {
        // Hides the reward widgets and cancels any running countdown; OnDoneLoadDataRank shows
        // them again only if the new bonus data has rewards.
        setShowReward(false);
        if (sortType == 0)
        {
            lbTitleRank.text = DefineLanguage.RankingRich[GlobalVariable.Instance.indexLanguage];
            lbTitleScore.text = DefineLanguage.RankingTitleRich[GlobalVariable.Instance.indexLanguage];
        }else if(sortType==1)
        {
            lbTitleRank.text = DefineLanguage.RankingMaster[GlobalVariable.Instance.indexLanguage];
            lbTitleScore.text = DefineLanguage.RankingTitleMaster[GlobalVariable.Instance.indexLanguage];
        }
        else
        {
            lbTitleRank.text = DefineLanguage.RankingOnlineTime[GlobalVariable.Instance.indexLanguage];
            lbTitleScore.text = DefineLanguage.RankingTitleOnlineTime[GlobalVariable.Instance.indexLanguage];
        }
        checkButton(sortType);
        PoolAPI poolAPI = FindObjectOfType<PoolAPI>();
        // The result arrives in OnDoneLoadDataRank.
        poolAPI.ExecuteRank(sortType,OnDoneLoadDataRank);
    }

    /// <summary>
    /// The result must start with two special nodes. Index 0 is the current user's own row (name,
    /// pos, achievement, score, userId, xp), and index 1 holds "bonus" and "ranktime". Both are
    /// removed before the remaining rank rows go to the list.
    /// </summary>
    void OnDoneLoadDataRank(ArrayList result)
    {
        //lay du lieu rank cua minh
        JSONNode currentUser = result[0] as JSONNode;
        playerName = currentUser["name"].Value;
        playerRank = currentUser["pos"].AsInt;
        PlayerAchievement = currentUser["achievement"].AsDouble;
        // score and xp are read as doubles and truncated to long; the level comes from the xp.
        PlayerMoney = (long)currentUser["score"].AsDouble;
        PlayerID = currentUser["userId"].AsInt;
        long xpPlayer = (long)currentUser["xp"].AsDouble;
        PlayerLevel = CommonFunction.GetLevel(xpPlayer);
		
        callUserRankInfo();
        //lay gia tri reset item va thuong
        JSONNode result1 = result[1] as JSONNode;
        string bonus = result1["bonus"].Value;
        string time = result1["ranktime"].Value;
        lbBonus.text = string.Empty;
        
        int day;
        int month;
        int year;
        int pox;
        int rewardThird;
        int rewardSecond;
        int rewardFirst;
        int.TryParse(bonus.Split(new char[] { ':' })[0],out pox);
        int.TryParse(bonus.Split(new char[]{':'})[1],out rewardThird);
        int.TryParse(bonus.Split(new char[]{':'})[2],out rewardSecond);
        int.TryParse(bonus.Split(new char[]{':'})[3],out rewardFirst);
        // A zero reward for any place hides the reward block. Otherwise the countdown starts at
        // once and repeats every second.
        if(rewardThird==0 || rewardSecond==0 ||rewardFirst==0)
        {
            setShowReward(false);
        }else
        {
            setShowReward(true);
            lbBonus.text = "1. " + CommonFunction.ToShortString(rewardFirst) + "\n2. " + CommonFunction.ToShortString(rewardSecond) + "\n3. " +CommonFunction.ToShortString(rewardThird);
            InvokeRepeating("setTimeRemaining", 0f, 1f);
        }

        // "ranktime" is day:month:year. timeStamp becomes 17:00 on the day before that date. A
        // failed parse leaves 0, which the DateTime constructor rejects by throwing.
        int.TryParse(time.Split(new char[]{':'})[0],out day);
        int.TryParse(time.Split(new char[]{':'})[1],out month);
        int.TryParse(time.Split(new char[]{':'})[2],out year);
        timeStamp = new System.DateTime(year, month, day, 17, 0, 0).AddDays(-1);
        Debug.Log(timeStamp.ToShortDateString());
		
        // Two removals at index 0 drop the user node and the bonus node, leaving only rank rows
        // for the list.
        result.RemoveAt(0);
		result.RemoveAt(0);
        InfiniteListPopulator infiniteList = scrview.GetComponent<InfiniteListPopulator>();
        infiniteList.listItemsScrollView = result;
        infiniteList.shopObj = this.gameObject;
        infiniteList.scrollViewType = InfiniteListPopulator.ScrollViewType.Rank;
        infiniteList.onDoneLoadData = DoneLoadDataRank;
        infiniteList.StartDemo();

    }

    void OnErrorLoadDataRank()
    {
    }

    void DoneLoadDataRank()
    {
        scrview.ResetPosition();
        loadList.StopLoad();
        // Server time is requested only after the list has finished populating. Until it arrives,
        // setTimeRemaining returns early and lbTime is not updated.
        requestTimeNow();
    }

    /// <summary>
    /// Toggles all four reward widgets together. Hiding also cancels the repeating countdown so it
    /// does not keep ticking behind a hidden block.
    /// </summary>
    void setShowReward(bool state)
    {
        lbBonus.gameObject.SetActive(state);
        lbTime.gameObject.SetActive(state);
        iconBonus.gameObject.SetActive(state);
        lbTitle.gameObject.SetActive(state);
        if(!state)
        {
            CancelInvoke("setTimeRemaining");
        }
    }

    public void requestTimeNow()
    {
        PoolAPI poolAPI = new PoolAPI();
        poolAPI.ExecuteTimeNow(OnDoneRequestNow); 
    }

    private void OnDoneRequestNow(string result)
    {
        // A failed parse leaves timeAtLoad at 0, keeping the countdown idle. runTime restarts so
        // elapsed ticks are counted from this server time.
        long.TryParse(result, out timeAtLoad);
        runTime = 0;
    }

    private void OnErrorRequestNow()
    {
    }

    /// <summary>
    /// Estimated server time is timeAtLoad + runTime*1000. runTime is incremented before use, so
    /// the first tick is already 1000 ahead: with timeAtLoad T, the third tick uses T + 3000. The
    /// remaining span to timeStamp is shown as days, hours, minutes and seconds.
    /// </summary>
    void setTimeRemaining()
    {
        if(timeAtLoad==0)
        {
            return;
        }
        runTime++;
        long timeNow = timeAtLoad + (long)(runTime*1000);
        //get time spand ngay-gio-phut-giay
        System.TimeSpan totalTime = timeStamp-CommonFunction.ConvertTimeServer(timeNow);
        // The countdown ends when the span reaches zero or when something else has hidden the
        // bonus label; setShowReward(false) also cancels the repeating call.
        if (totalTime.TotalSeconds <= 0||!lbBonus.gameObject.activeSelf)
        {
            setShowReward(false);
        }
        else
        {
            setShowReward(true);
            string timeday = string.Empty;
            string timehours = string.Empty;
            string timeminutes = string.Empty;
            string timesecons = string.Empty;
            // Each part is padded to two digits. Example: 1 day 5 h 3 min 9 s shows "01d 05h 03m
            // 09s"; more than 99 days prints all digits.
            if (totalTime.Days < 10)
            {
                timeday = "0" + totalTime.Days;
            }
            else
            {
                timeday = "" + totalTime.Days;
            }
            if (totalTime.Hours < 10)
            {
                timehours = "0" + totalTime.Hours;
            }
            else
            {
                timehours = "" + totalTime.Hours;
            }
            if (totalTime.Minutes < 10)
            {
                timeminutes = "0" + totalTime.Minutes;
            }
            else
            {
                timeminutes = "" + totalTime.Minutes;
            }
            if (totalTime.Seconds < 10)
            {
                timesecons = "0" + totalTime.Seconds;
            }
            else
            {
                timesecons = "" + totalTime.Seconds;
            }

            lbTime.text = DefineLanguage.RankingTimeLeft[GlobalVariable.Instance.indexLanguage]+timeday + "d " + timehours + "h " + timeminutes + "m " + timesecons + "s";
        }
    }

    /// <summary>
    /// Rank 1 gets the "Rank (7)" badge plus the "Rank (8)" overlay. Any other rank below 4,
    /// including 0, gets "Rank (2)". Higher ranks get the plain badge. The number label is raised
    /// to 6.3 for every rank below 4 and set to 0 otherwise.
    /// </summary>
    void callUserRankInfo()
    {
        sHangO.spriteName = string.Empty;
        if (playerRank == 1)
        {
            sHang.spriteName = "Rank (7)";
            sHang.MakePixelPerfect();
            sHangO.spriteName = "Rank (8)";
            lbPlayerRank.transform.localPosition = new Vector3(-1.1f, 6.3f, 0);
        }
        else if (playerRank < 4)
        {
            sHang.spriteName = "Rank (2)";
            sHang.MakePixelPerfect();
            lbPlayerRank.transform.localPosition= new Vector3(-1.1f, 6.3f, 0);
        }
        else
        {
            sHang.spriteName = "WON-copy-2";
            sHang.MakePixelPerfect();
            lbPlayerRank.transform.localPosition = new Vector3(-1.1f, 0, 0);
        }
        if(playerRank>1)
        {
            sHangO.spriteName = string.Empty;
        }
        lbPlayerRank.text =""+ playerRank;
        // An empty name falls back to "Player" plus the user id.
        if(playerName.Equals(string.Empty))
        {
            playerName = "Player" + PlayerID;
        }
        lbPlayerName.text ="" +playerName;
        lbPlayerLevel.text =""+ PlayerLevel;
        lbPlayerAchievemnt.text = CommonFunction.GetAchievement(PlayerAchievement,GlobalVariable.Instance.indexLanguage);
        lbPlayerMoney.text = "" + CommonFunction.FormatGold(PlayerMoney);
        // The avatar comes from ShareNetWork.player, not from the ranking node. Facebook logins
        // load it by nick; others load it by avatar id, with a cache key built from the id and the
        // texture name of its URL.
        if(UserAuth.loginType==UserAuth.LoginType.Facebook)
        {
            StartCoroutine(CommonFunction.LoadAvatar(ShareNetWork.player.nick, avataPlayer.gameObject));
        }else
        {
            string url = CommonFunction.GetUrlAvataById(ShareNetWork.player.avatar);
            string key = ShareNetWork.player.avatar + "=AvataAcc=" + CommonFunction.GetTextureNameFromUrl(url);
            StartCoroutine(CommonFunction.LoadImageAvata(key, avataPlayer,defaultAvata,url));
        }
    }

    public void loadUserData(GameObject item)
    {
        SoundManager.instance.PlayEfxClicked();
        // The user id comes from the clicked row's ScrollRankItem; panelFriendDetail opens only
        // when InfoAcc calls doneLoadData.
        int userId = item.GetComponent<ScrollRankItem>().usrID;
        print(userId);
        infoAcc.LoadingDataInfo(userId);
        infoAcc.doneLoadData = DoneLoadDataAccDetail;
    }

    void DoneLoadDataAccDetail()
    {
        panelFriendDetail.SetActive(true);
    }

    void loadThisUserData()
    {
        SoundManager.instance.PlayEfxClicked();
        infoAcc.LoadingDataInfo(PlayerID);
        infoAcc.doneLoadData = DoneLoadDataAccDetail;
    }

    /// <summary>
    /// The three tab handlers only set sortType to 0, 1 or 2 and reload the list.
    /// </summary>
    void callDaiGia()
    {
        sortType = 0;
        callReloadList();
    }

    void callCaoThu()
    {
        sortType = 1;
        callReloadList();
    }

    void callNhietTinh()
    {
        sortType = 2;
        callReloadList();
    }
    /// <summary>
    /// The first load after Start or callBack plays no sound; later tab switches play the
    /// change-scene sound before loading.
    /// </summary>
    void callReloadList()
    {
        if(isStartScene)
        {
            isStartScene = false;
        }
        else
        {
            SoundManager.instance.PlayEfxChangeScene();
        }
        loadList.StartLoading();
        loadNewList();
    }

    void callClose()
    {
        SoundManager.instance.PlayEfxClicked();
        // Hides panelInfo's second child by position, so this depends on the child order in the
        // hierarchy.
        panelInfo.transform.GetChild(1).gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Also triggered by the Escape key in Update. It loads the scene that matches the top of
    /// NavgatorScreen's stack. Only the SelectRoom case also calls BackScreen, and an unmatched
    /// value loads nothing.
    /// </summary>
    void callBack()
    {
        SoundManager.instance.PlayEfxChangeScene();
        isStartScene = true;
        int idscreen=NavgatorScreen.PeekScreen();
        switch (NavgatorScreen.CheckIdAndSwitchScene(idscreen))
        {
            case NavgatorScreen.Scence.SelectRoom:
                {
                    AutoFade.LoadLevel("ChonPhong", 0.5f, 0.2f, Color.clear);
                    NavgatorScreen.BackScreen();
                    break;
                }

            case NavgatorScreen.Scence.Menu:
                {
                    AutoFade.LoadLevel("MenuGame", 0.5f, 0.2f, Color.clear);
                    break;
                }
            case NavgatorScreen.Scence.Shop:
                {
                    AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
                    break;
                }
        }
    }
}
