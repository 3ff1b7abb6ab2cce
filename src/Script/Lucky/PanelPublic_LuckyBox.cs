/*
 * Runs the lucky-wheel screen. It loads the slot list and cue names from PoolAPI, spins the wheel
 * with a constant-deceleration model and shows the reward where the wheel stops. A tap starts a
 * fast spin and sends the spin request. The listener callbacks only store the result and set
 * flags, and Update turns those flags into a new deceleration target or an error reset.
 * FixedUpdate advances the angle until the speed reaches zero, then fills the reward panel from
 * the parallel wheelType and wheelData arrays and calls initNewSpin, either at once or after the
 * fly-gold coroutine. A second chain fetches the reset time and the server time, then ticks a
 * countdown label once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using socketplugin;
using System;
using SimpleJSON;
using Facebook.Unity;

public class PanelPublic_LuckyBox : MonoBehaviour, luckyboxListener {
    public GameObject panelReward, panelFlyGold;

    public PanelLoading loadList;

    public UILabel lbMoney, lbDiamond, lbSpin;

    public GameObject wheelLabel, ketquathuong;

    public SkinnyCache cueCache;

    public GameObject mamObject;
    public GameObject blocker;

    public GoldEffect goldEff;

    /// <summary>
    /// Reward amount per slot, filled by getWheelType; it shares its index with wheelType and with
    /// the label children of wheelLabel.
    /// </summary>
    long[] wheelData;

    /// <summary>
    /// Lucky enum value per slot, stored as int; it is read together with wheelData when the wheel
    /// stops.
    /// </summary>
    int[] wheelType;

    public UILabel labelTitle, labelTimeLeft, labelAddFreeTurn;

    int money;

    /// <summary>
    /// Deceleration in degrees per second squared, used both to pick a starting speed and to slow
    /// the wheel on each physics step.
    /// </summary>
    private float gia_toc_quay = 80f;

    /// <summary>
    /// Only a quarter of this value (5.625 degrees) is used, as a fixed offset added to the wheel's
    /// displayed rotation.
    /// </summary>
    private float goc_item = 22.5f;

    /// <summary>
    /// isstartspin and isendspin gate FixedUpdate: it animates only while a spin has started and
    /// has not yet ended, and initNewSpin clears both.
    /// </summary>
    private bool isstartspin = false;

    private bool isendspin = false;

    public UISprite sVongQuay, sMuiTen;

    public BoxCollider col;

    /// <summary>
    /// Target angle reported by the server; its absolute value sets how far the wheel turns after
    /// the result arrives.
    /// </summary>
    private float gocquay;

    private float thoi_gian_quay = 0f;

    private float goc_hien_tai = 0f;

    /// <summary>
    /// Rotation accumulated since the current deceleration began; it is reset to zero both at spin
    /// start and when the result arrives.
    /// </summary>
    private float tong_goc_quay_duoc = 0f;

    private float van_toc_quay = 0f;

    /// <summary>
    /// Slot index the wheel lands on, set by donequayluckybox and used to index wheelType and
    /// wheelData.
    /// </summary>
    public int vi_tri_item_nhan_duoc = 0;

    public bool dang_quay = false;

    /// <summary>
    /// Cue id received through donerewardcue; it stays -1 until a cue reward is reported.
    /// </summary>
    private int cue = -1;

    private string message = string.Empty;

    long moneyspined;

    /// <summary>
    /// Server time from OnDoneRequestNow, in the units ConvertTimeServer takes; setTimeRemaining
    /// adds 1000 to it for each elapsed tick.
    /// </summary>
    long timeAtLoad;

	/// <summary>
	/// The listener callbacks set these flags and Update consumes them. Update clears each flag
	/// before acting, so each result is handled once.
	/// </summary>
	bool isDoneLoadGocQuay = false;
	bool isErrorLoadGocQuay = false;
	/// <summary>
	/// Number of countdown ticks since OnDoneRequestNow.
	/// </summary>
	float runTime = 0;
	DateTime datetimeReset;

    public static float timeFly = 0;

    public NotiMessage noti;

    public PlayerInfo playerInfo;
    public UI2DSprite spriteCue;

    PoolAPI poolAPI;

    ArrayList listSkinny;

	// Use this for initialization
	void Start () {
        // poolAPI must be set before requestTimeReset runs, because the timer chain uses this
        // field without looking PoolAPI up again.
        poolAPI = FindObjectOfType<PoolAPI>();
        poolAPI.ExecuteSkinny(doneSkinnyName);

        // The wheel object stays hidden until rebindWheel has filled the slot labels.
        mamObject.SetActive(false);
        updateLabel();
        loadWheelData();

        requestTimeReset();
	}
	
	// Update is called once per frame
	void Update () {
        // Escape leaves the screen only while the blocker is off, so a spin in progress can't be
        // abandoned this way.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log(blocker + "block");
            if (!blocker.activeSelf)
            {
                callBack();
            }
        }

        if (isDoneLoadGocQuay) 
		{
			isDoneLoadGocQuay = false;

            SoundManager.instance.PlaySoundSlowLucky();

			// The wheel snaps back to 0 and the accumulated angle restarts, so the deceleration is
			// measured from here.
			sVongQuay.GetComponent<Transform> ().localEulerAngles = new Vector3(0, 0, 0);
			tong_goc_quay_duoc = 0;
			
			// The speed is chosen so the wheel decelerates to rest after exactly |gocquay| degrees
			// (v² = 2·a·s). For example, gocquay = -720 gives v = sqrt(2·80·720) ≈ 339.4 degrees
			// per second, and the wheel stops after about 4.2 s.
			van_toc_quay = Mathf.Sqrt (2 * gia_toc_quay * Mathf.Abs (gocquay));
		}
		
		// On a failed spin, the message is shown and the wheel is stopped and reset. The screen is
		// then unlocked, and the labels get the player's stored spin count back.
		if (isErrorLoadGocQuay) 
		{
			isErrorLoadGocQuay = false;
			noti.ShowNotification (message);
			sVongQuay.GetComponent<Transform> ().localEulerAngles = new Vector3(0, 0, 0);
			
			van_toc_quay = 0;
			initNewSpin();
			blocker.SetActive(false);
			updateLabel();
		}
	}

    /// <summary>
    /// Stores each entry of the first result node in listSkinny; FixedUpdate searches these entries
    /// by "id" to get a cue reward's name.
    /// </summary>
    void doneSkinnyName(ArrayList result)
    {
        listSkinny = new ArrayList();

        JSONNode node = result[0] as JSONNode;

        for (int i = 0; i < node.Count; i ++)
        {
            listSkinny.Add(node[i]);
        }
        Debug.Log("done!!!!");

    }

    public void loadWheelData()
    {
        loadList.StartLoading();
        PoolAPI poolapi = FindObjectOfType<PoolAPI>();
        // rebindWheel is passed for both the success and the error callback.
        poolapi.ExecuteLuckyBox(rebindWheel, rebindWheel);
    }

    /// <summary>
    /// Sizes both slot arrays to the node count and writes each slot's "name" into the matching
    /// child label of wheelLabel, so wheelLabel needs at least that many children. It stops the
    /// loading indicator when done.
    /// </summary>
    void rebindWheel(ArrayList result)
    {
        mamObject.SetActive(true);
        JSONNode node = result[0] as JSONNode;

        int lenght = node.Count;
        wheelData = new long[lenght];
        wheelType = new int[lenght];

        for (int i = 0; i < lenght; i++)
        {
            JSONNode nodeSub = node[i];

            wheelLabel.transform.GetChild(i).GetComponent<UILabel>().text = nodeSub["name"].Value;

            getWheelType(nodeSub,i);
        }

        loadList.StopLoad();
    }

    /// <summary>
    /// Picks one reward kind per slot by a fixed priority: the first positive field among money,
    /// jewel, cue and vip wins, and wheel is the fallback. For example, money 0 and jewel 50 gives
    /// DIAMOND with data 50. All fields at zero gives WHEEL with data 0, which later plays the lose
    /// sound. Money and jewel are cast from double to long, so fractions are dropped.
    /// </summary>
    void getWheelType(JSONNode node,int index)
    {
        long money = (long)node["money"].AsDouble;
        long jewel = (long)node["jewel"].AsDouble;
        int cue = node["cue"].AsInt;
        int vip = node["vip"].AsInt;
        int wheel = node["wheel"].AsInt;

        if (money > 0)
        {
            wheelType[index] = (int)Lucky.MONEY;
            wheelData[index] = money;
            return;
        }

        if (jewel > 0)
        {
            wheelType[index] = (int)Lucky.DIAMOND;
            wheelData[index] = jewel;
            return;
        }

        if (cue > 0)
        {
            wheelType[index] = (int)Lucky.CUECUSTOM;
            wheelData[index] = cue;
            return;
        }

        if (vip > 0)
        {
            wheelType[index] = (int)Lucky.VIP;
            wheelData[index] = vip;
            return;
        }

        wheelType[index] = (int)Lucky.WHEEL;
        wheelData[index] = wheel;        
    }

    /// <summary>
    /// Refreshes the gold, diamond and spin-count labels from ShareNetWork.player and redraws
    /// playerInfo; it is called after a spin ends or fails.
    /// </summary>
    void updateLabel()
    {
        Debug.Log(ShareNetWork.player.money);
        lbMoney.text = CommonFunction.FormatGold(ShareNetWork.player.money);
        lbDiamond.text = CommonFunction.FormatGold(ShareNetWork.player.jewel);
        lbSpin.text = "" + ShareNetWork.player.numspin + " " + DefineLanguage.LuckyBoxTurn[GlobalVariable.Instance.indexLanguage];

        playerInfo.displayInfo();
    }
	
	/// <summary>
	/// Integrates the spin at physics rate, where Time.deltaTime is the fixed step. Each step
	/// lowers the speed by a·dt and subtracts v·dt − a·dt²/2 from the accumulated angle, so the
	/// rotation grows more negative while the speed falls.
	/// </summary>
	void FixedUpdate () {
        

        if (isstartspin == true && isendspin == false)
        {

            if (van_toc_quay > 0)
            {
                thoi_gian_quay += Time.deltaTime;

                van_toc_quay = van_toc_quay - gia_toc_quay * Time.deltaTime;

                tong_goc_quay_duoc += -(van_toc_quay * Time.deltaTime - gia_toc_quay * Time.deltaTime * Time.deltaTime / 2);

                sVongQuay.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, tong_goc_quay_duoc + goc_item / 4);
            }
            else
            {
                // The speed has reached zero. Setting isendspin stops further steps; the reward
                // label, icon and cue sprite are then cleared and refilled for the landed slot's
                // type.
                isendspin = true;

                UILabel lbThuong = ketquathuong.GetComponent<UILabel>();

                UISprite spriteValue = ketquathuong.transform.GetChild(0).GetComponent<UISprite>();

                spriteValue.spriteName = string.Empty;

                spriteValue.transform.localScale = new Vector3(1, 1, 1);
                spriteCue.sprite2D = null;

                if (wheelType[vi_tri_item_nhan_duoc] == (int)Lucky.MONEY)
                {
                    lbThuong.text = string.Empty + CommonFunction.FormatGold(wheelData[vi_tri_item_nhan_duoc]);

                    spriteValue.spriteName = "Gold (1)";
                    spriteValue.MakePixelPerfect();

                    TDGAVirtualCurrency.OnReward(wheelData[vi_tri_item_nhan_duoc], "Mini Game - Gold");
                }
                else if (wheelType[vi_tri_item_nhan_duoc] == (int)Lucky.DIAMOND)
                {
                    lbThuong.text = string.Empty + CommonFunction.FormatGold(wheelData[vi_tri_item_nhan_duoc]);

                    spriteValue.spriteName = "Diamond (1)";
                    spriteValue.MakePixelPerfect();

                    TDGAVirtualCurrency.OnReward(wheelData[vi_tri_item_nhan_duoc], "Mini Game - Diamond");
                }
                else if (wheelType[vi_tri_item_nhan_duoc] == (int)Lucky.CUECUSTOM)
                {                  
                    // The cue's name comes from listSkinny, by matching "id" against the cue sent
                    // through donerewardcue. The sprite uses cue - 1 as its index into
                    // cueCache.skinies.
                    for (int i = 0; i < listSkinny.Count; i ++)
                    {
                        JSONNode node = listSkinny[i] as JSONNode;

                        if (node["id"].AsInt == cue)
                        {
                            lbThuong.text = string.Empty + node["namevni"].Value;
                        }
                    }

                    spriteCue.sprite2D = cueCache.skinies[cue-1];
                }
                else if (wheelType[vi_tri_item_nhan_duoc] == (int)Lucky.VIP)
                {
                    // For VIP slots, wheelData holds a code that is compared with Lucky.VIP_NGAY,
                    // VIP_TUAN and VIP_THANG. Any other value leaves the icon empty and the label
                    // with its previous text.
                    long day = wheelData[vi_tri_item_nhan_duoc];
                    switch ((int)day)
                    {
                        case (int)Lucky.VIP_NGAY:
                            spriteValue.spriteName = "VIP Green1";
                            lbThuong.text = DefineLanguage.TypeVIPDay[GlobalVariable.Instance.indexLanguage];
                            break;
                        case (int)Lucky.VIP_TUAN:
                            spriteValue.spriteName = "VIP Pink2";
                            lbThuong.text = DefineLanguage.TypeVIPWeek[GlobalVariable.Instance.indexLanguage];
                            break;
                        case (int)Lucky.VIP_THANG:
                            spriteValue.spriteName = "VIP Red 3";
                            lbThuong.text = DefineLanguage.TypeVIPMonth[GlobalVariable.Instance.indexLanguage];
                            break;
                    }

                    spriteValue.MakePixelPerfect();
                    spriteValue.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                }
                else
                {
                    // Fallback for WHEEL slots: the amount followed by the localized word for
                    // turns.
                    lbThuong.text = string.Empty + wheelData[vi_tri_item_nhan_duoc] + " " + DefineLanguage.LuckyBoxTurn[GlobalVariable.Instance.indexLanguage];
                }

                // Gold and diamond rewards leave the unlock to ItsRaining, so the fly effect plays
                // first; all other rewards unlock and reset at once.
                if (wheelType[vi_tri_item_nhan_duoc] == (int)Lucky.MONEY)
                {
                    // VFX nhan Gold
                    UILabel lbFlyGold = panelFlyGold.transform.GetChild(1).gameObject.GetComponent<UILabel>();
                    lbFlyGold.text = "+" + CommonFunction.ToShortString(wheelData[vi_tri_item_nhan_duoc]);
                    goldEff.type = Lucky_EffectType.MONEY;

                    SoundManager.instance.PlaySoundReward();
                    StartCoroutine(ItsRaining(2f));
                    
                }
                else if (wheelType[vi_tri_item_nhan_duoc] == (int)Lucky.DIAMOND)
                {
                    UILabel lbFlyGold = panelFlyGold.transform.GetChild(1).gameObject.GetComponent<UILabel>();
                    lbFlyGold.text = "+" + CommonFunction.ToShortString(wheelData[vi_tri_item_nhan_duoc]);
                    goldEff.type = Lucky_EffectType.DIAMOND;

                    SoundManager.instance.PlaySoundReward();
                    StartCoroutine(ItsRaining(2f));
                }
                else
                {
                    blocker.SetActive(false);
                    updateLabel();
                    initNewSpin();          

                    // A WHEEL slot with amount 0 plays the lose sound and returns before
                    // panelReward is shown. A positive amount plays the add-turn sound and shows
                    // the panel.
                    if (wheelType[vi_tri_item_nhan_duoc] == (int)Lucky.WHEEL)
                    {
                        if (wheelData[vi_tri_item_nhan_duoc] > 0)
                        {
                            SoundManager.instance.PlaySoundAddTurn();                                   
                        }
                        else
                        {
                            SoundManager.instance.PlaySoundLooseTurn();  
                            return;
                        }
                    }
                    panelReward.SetActive(true);
                }               
            }
        }
	}

    /// <summary>
    /// Shows the fly panel and its third child for timeFly seconds. It then hides that child,
    /// unlocks the screen, shows the reward panel, refreshes the labels and readies the next spin.
    /// </summary>
    IEnumerator ItsRaining(float timeFly)
    {
        panelFlyGold.SetActive(true);
        goldEff.setOpen();
        panelFlyGold.transform.GetChild(2).gameObject.SetActive(true);
        yield return new WaitForSeconds(timeFly);
        panelFlyGold.transform.GetChild(2).gameObject.SetActive(false);
        blocker.SetActive(false);
        panelReward.SetActive(true);
        updateLabel();
        initNewSpin();
    }

    /// <summary>
    /// Returns the wheel to idle: it clears both spin flags, restores the arrow sprite and
    /// re-enables the tap collider.
    /// </summary>
    void initNewSpin()
    {
        isstartspin = false;
        isendspin = false;
        sMuiTen.spriteName = "VONG_QUAY (1)";
        col.enabled=true;
    }

    /// <summary>
    /// With spins left, it locks the screen and shows the count minus one before the server
    /// confirms. It disables the collider and starts a fast spin whose speed (≈831 degrees per
    /// second) would stop it after 4320 degrees, then sends the request to
    /// callquayluckyboxnhanthuong with this as listener. With no spins left, it shows a notice
    /// instead.
    /// </summary>
    void callStart(GameObject obj)
    {
        SoundManager.instance.PlayEfxClickLucky();
        if (ShareNetWork.player.numspin > 0)
        {
            blocker.SetActive(true);
            int temp = ShareNetWork.player.numspin - 1;
            lbSpin.text = string.Empty + temp + " " + DefineLanguage.LuckyBoxTurn[GlobalVariable.Instance.indexLanguage];
            col.enabled = false;
            sMuiTen.spriteName = "VONG_QUAY (19)";


        isstartspin = true;
        isstartspin = true;
        isendspin = false;
        gocquay = -360 * 100;
        tong_goc_quay_duoc = 0;
        van_toc_quay = Mathf.Sqrt(2 * gia_toc_quay * Mathf.Abs(4320));

        SoundManager.instance.PlaySoundFastLucky();

            ShareNetWork.centersenddata.callquayluckyboxnhanthuong(this);
        }
        else
        {
            noti.ShowNotification(DefineLanguage.LuckyBoxCantSpin[GlobalVariable.Instance.indexLanguage]);

            // IsInvoking keeps repeated taps from queuing more than one buyMiniGame call.
            if (!IsInvoking("buyMiniGame"))
            {
                Invoke("buyMiniGame", GlobalVariable.Instance.TIME_WAIT_POPUP);
            }
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so a player with no stored status counts
        // as in tutorial; in that case the fourth child of the button's parent is hidden.
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            obj.transform.parent.GetChild(3).gameObject.SetActive(false);    
        }
    }

	/// <summary>
	/// Listener callback with the server's result: it stores the landing slot and the target angle,
	/// then raises isDoneLoadGocQuay so Update starts the deceleration.
	/// </summary>
	public void donequayluckybox(float gocquay, int vitrinhanduoc) 
	{

		vi_tri_item_nhan_duoc = vitrinhanduoc;

		Debug.Log (vitrinhanduoc + "vitri");

		this.gocquay = gocquay;

		isDoneLoadGocQuay = true;
	}

    public void donerewardcue(int cue)
    {
        Debug.Log(cue + "FSAFEEFW");
        this.cue = cue;
    }
	
	/// <summary>
	/// Listener error callback: it stores the message and raises the error flag that Update
	/// handles.
	/// </summary>
	public void exceptionquayluckybox (string message) {

		isErrorLoadGocQuay = true;
		this.message = message;
	}



	public void donemualuotquay () {

	}

	public void exceptionmualuotquay (string message) {

	}

	public void requestTimeNow ()
	{
        poolAPI.ExecuteTimeNow(OnDoneRequestNow);
	}

    /// <summary>
    /// If parsing fails, timeAtLoad becomes 0. The countdown then ticks every second, starting
    /// immediately.
    /// </summary>
    void OnDoneRequestNow(string result)
    {
        long.TryParse(result, out timeAtLoad);

        InvokeRepeating("setTimeRemaining", 0, 1.0f);
    }

    void OnErrorRequestNow()
    {

    }

    public void requestTimeReset()
    {
        poolAPI.ExecuteTimeReset(OnDoneRequestReset);
    }

    /// <summary>
    /// First step of the timer chain: it converts the reset timestamp to a DateTime, then asks for
    /// the current server time so both are known before counting starts.
    /// </summary>
    void OnDoneRequestReset(string result)
    {
        long timeReset = 0;
        long.TryParse(result, out timeReset);
        datetimeReset = CommonFunction.ConvertTimeServer(timeReset);

        requestTimeNow();
    }

    void OnErrorRequestReset()
    {

    }

    /// <summary>
    /// Estimates the server clock as timeAtLoad plus 1000 per tick and shows the gap to
    /// datetimeReset as HH:MM:SS. runTime is incremented first, so with the reset 3725 s ahead the
    /// first tick shows 01:02:04. TimeSpan.Hours runs from 0 to 23, so a gap of a day or more shows
    /// only its leftover hours.
    /// </summary>
    void setTimeRemaining()
    {
        runTime++;
        long plusTime = (long)(runTime * 1000);
        long currentTime = timeAtLoad + plusTime;

        TimeSpan t = datetimeReset - CommonFunction.ConvertTimeServer(currentTime);

		// Once the reset time has passed, the labels switch to the log-out message and the
		// repeating call is cancelled.
		if (t.TotalSeconds <= 0) {

            labelTitle.text = string.Empty;
            labelTimeLeft.text = string.Empty;
            labelAddFreeTurn.text = DefineLanguage.LuckyBoxLogOutToAddFreeTurn[GlobalVariable.Instance.indexLanguage];
            CancelInvoke("setTimeRemaining");
            return;
		}

        string hour = string.Empty;
        string second = string.Empty;
        string mintute = string.Empty;

        // Each time component is padded to two digits.
        if (t.Hours < 10)
        {
            hour = "0" + t.Hours;
        }
        else
        {
            hour = string.Empty + t.Hours;
        }

        if (t.Minutes < 10)
        {
            second = "0" + t.Minutes;
        }
        else
        {
            second = string.Empty + t.Minutes;
        }

        if (t.Seconds < 10)
        {
            mintute = "0" + t.Seconds;
        }
        else
        {
            mintute = string.Empty + t.Seconds;
        }

		string time = hour + ":" + second + ":" + mintute;

		labelTimeLeft.text = time;
    }

    /// <summary>
    /// In tutorial mode, leaving is allowed only at tutorial step 10, which advances the tutorial
    /// to 11 before MenuGame loads; at any other step the call does nothing.
    /// </summary>
    void callBack()
    {
        SoundManager.instance.PlayEfxChangeScene();

        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            if (TutorialBida.GetStepTutorial() == 10)
            {
                FindObjectOfType<TutorialBida>().NextStep(11);

                AutoFade.LoadLevel("MenuGame", 0.5f, .2f, Color.clear);
            }
        }
        else
            AutoFade.LoadLevel("MenuGame", 0.5f, .2f, Color.clear);
    }

    /// <summary>
    /// callAddGold, callAddDiamond, openPlayerInfo and buyMiniGame do nothing during the tutorial.
    /// Otherwise each pushes LuckyBox and then its target tab onto NavgatorScreen before loading
    /// the scene.
    /// </summary>
    public void callAddGold()
    {
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            return;
        }

        SoundManager.instance.PlayEfxChangeScene();

        NavgatorScreen.AddScreen((int)NavgatorScreen.Scence.LuckyBox);
        NavgatorScreen.AddScreen((int)NavgatorScreen.Scence.Gold);

        AutoFade.LoadLevel("Shop", 0.5f, .2f, Color.clear);
    }

    public void callAddDiamond()
    {
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            return;
        }

        SoundManager.instance.PlayEfxChangeScene();

        NavgatorScreen.AddScreen((int)NavgatorScreen.Scence.LuckyBox);
        NavgatorScreen.AddScreen((int)NavgatorScreen.Scence.Diamond);

        AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
    }

    void openPlayerInfo()
    {
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            return;
        }

        SoundManager.instance.PlayEfxChangeScene();

        NavgatorScreen.AddScreen((int)NavgatorScreen.Scence.LuckyBox);
        NavgatorScreen.AddScreen((int)NavgatorScreen.Scence.Character);

        AutoFade.LoadLevel("InfoAcc", 0.5f, 0.2f, Color.clear);
    }

    void buyMiniGame()
    {
        if (PlayerPrefs.GetInt("TutorialStatus") == 0)
        {
            return;
        }

        SoundManager.instance.PlayEfxChangeScene();

        NavgatorScreen.AddScreen((int)NavgatorScreen.Scence.LuckyBox);
        NavgatorScreen.AddScreen((int)NavgatorScreen.Scence.MiniGame);

        AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
    }

    public void ShareLinkGame()
    {
        SoundManager.instance.PlayEfxClicked();

        FB.FeedShare(
            string.Empty,
            new Uri("http://facebook.com"),
            "Play bida",
            "Touch to spin",
            "Funny and hardly to hight score, try play! Just for fun.",
            new Uri("http://game-studio.example/wp-content/uploads/2017/01/bida-icon.png"),
            string.Empty,
            HandleResultShare);
    }

    /// <summary>
    /// Maps the share result to one notification, checked in order: null or an error means failure,
    /// then cancellation, then a non-empty RawResult means success, and anything else also counts
    /// as failure.
    /// </summary>
    private void HandleResultShare(IResult result)
    {
        if (result == null)
        {
            noti.ShowNotification(DefineLanguage.FBShareFail[GlobalVariable.Instance.indexLanguage]);
            return;
        }

        if (!string.IsNullOrEmpty(result.Error))
        {
            noti.ShowNotification(DefineLanguage.FBShareFail[GlobalVariable.Instance.indexLanguage]);
        }
        else if (result.Cancelled)
        {
            noti.ShowNotification(DefineLanguage.FBShareCancel[GlobalVariable.Instance.indexLanguage]);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            noti.ShowNotification(DefineLanguage.FBShareSuccess[GlobalVariable.Instance.indexLanguage]);
        }
        else
        {
            noti.ShowNotification(DefineLanguage.FBShareFail[GlobalVariable.Instance.indexLanguage]);
        }
    }
}
