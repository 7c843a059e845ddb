/*
 * Runs one game scene as a singleton. Awake caches the sibling managers and bestiary pages, Start
 * fills the HUD from csData and hides the setup panels, and the remaining methods handle buttons,
 * the Escape key and game events. Two fields carry the flow: gState says whether the player is in
 * town or in battle, and uState says which overlay (quit box, vertical box or side window) owns
 * the Escape key. casheUstate remembers the outer overlay when a vertical box and a side window
 * are open together. Panels slide with LeanTween, popups hide themselves after a second, and
 * leaving battle or restarting reloads the active scene.
 */
using UnityEngine;
using System.Collections;

public class csGameController : MonoBehaviour 
{
    public GAME_STATE gState = GAME_STATE.TOWN;
    public UI_STATE uState = UI_STATE.IDLE;
	/// <summary>
	/// Overlay state to fall back to when the inner of two stacked overlays closes.
	/// ShowRightWindow, HideRightWindow, ShowBtn and BackBtn read and write it.
	/// </summary>
	private UI_STATE casheUstate;
    
    /// <summary> 게임에서 사용하는 UI 패널 여러개 </summary>
    public UILabel infoLbl;
    public UILabel goldLbl;
    public UILabel gemLbl;
    public UILabel awardLbl;
    public UILabel curLbl;
    public UILabel bestLbl;
    public UILabel quitLbl;
    public UILabel startingMoveXLbl;
    public UILabel loaderTitleLbl;
    public UILabel loaderTextLbl;
    public UILabel[] payLbls;
    public UILabel[] saleLbls;
    public UILabel[] afterLbls;
    public UISprite awardSpr;
    public UISprite sfxSpr;
    public UISprite mscSpr;
    public UISprite mscVolBarSpr;
	public UISprite sfxVolBarSpr;
	public Transform[] quitBtns;
    public GameObject quitBox;
    public GameObject stopBox;
    public GameObject settingBox;
    public GameObject overBox;
	public GameObject creditBox;
	public GameObject rateBtn;
    public GameObject warnBox;
    public GameObject meatIndicator;
    public GameObject eggIndicator;
    public GameObject screenLoader;
    public GameObject rightBtnHolder;
	public GameObject[] cancels;
	[HideInInspector] public csMove moveSc;
	[HideInInspector] public csSpawn spawnSc;
	[HideInInspector] public csGaugeManager gaugeSc;
	[HideInInspector] public csSoundManager sfxSc;
	[HideInInspector] public csItemManager itemSc;
	[HideInInspector] public csScoreManager scoreSc;
    [HideInInspector] public csBossManager bossSc;
    csBestiaryBoss[] bestiaryBoss;
    csBestiaryWeaponPage[] bestiaryWeapon;
    csBestiaryMercenary[] bestiaryMerc;
    /// <summary>
    /// Shop entries that CashArrange stacks vertically. Index CASHE.BEGINNER (1) is the beginner
    /// offer, and index 4 is hidden once FULL_SPEED reads 2.
    /// </summary>
    public Transform[] casheTfs;
    public Transform[] belongs;
    [HideInInspector] public bool maxSpeed;

    /// <summary>
    /// Every set of ClickNum fires clickEvent through csEventManager, even when the value is
    /// unchanged.
    /// </summary>
    int clickNum = 0;
    public int ClickNum
    {
        get{return clickNum;}
        set{ clickNum = value; csEventManager.Inst.TriggerEvent(clickEvent);}
    }
    public static readonly int clickEvent = 0;
	public static readonly int forwardEvent = 1;

	const float easeTime = 0.5f;
	/// <summary>
	/// Chosen starting step, from 0 up to the stored STARTING_POINT. Step n stands for 1000*(2n-1)
	/// metres, so step 3 is 5000 m.
	/// </summary>
	int startStep;
	const string n0Str = "n0";
	const string meatSpriteName = "raw_meat";
	const string keySpriteName = "key";
	const string gemSpriteName = "redgem";

	/// <summary>
	/// These yield instructions are built once and reused, so a wait does not create a new object
	/// each time.
	/// </summary>
	readonly WaitForSeconds wait005 = new WaitForSeconds (0.05f);
	readonly WaitForSeconds wait1 = new WaitForSeconds (1f);
	readonly WaitForEndOfFrame waitEndOfFrame = new WaitForEndOfFrame();
	readonly LeanTweenType uiEase = LeanTweenType.easeOutQuad;
	/// <summary>
	/// Indexed by the award code passed to DisplayAward, so valid codes run from 0 to 5.
	/// </summary>
	readonly string[] spriteNames = new string[]{"gold", "redgem", "raw_meat", "iron", "jaru", "egg"};

	#region Initialization

	static csGameController inst;
	public static csGameController Inst
    { get{return inst;} }

    /// <summary>
    /// Inst is assigned here so that other components can reach the controller from their own
    /// Start. FindObjectsOfType skips inactive objects, so the bestiary arrays hold only pages that
    /// are active at this point, before Start hides SettingBox and BestiaryBox.
    /// </summary>
    void Awake()
    {
        inst = this;
		moveSc = GetComponent<csMove>();
		spawnSc = GetComponent<csSpawn>();
		gaugeSc = GetComponent<csGaugeManager>();
		sfxSc = GetComponent<csSoundManager>();
		itemSc = GetComponent<csItemManager>();
		scoreSc = GetComponent<csScoreManager>();
        bossSc = GetComponent<csBossManager>();
        bestiaryBoss = FindObjectsOfType<csBestiaryBoss>();
        bestiaryWeapon = FindObjectsOfType<csBestiaryWeaponPage>();
        bestiaryMerc = FindObjectsOfType<csBestiaryMercenary>();
    }

    void Start()
    {   
		CashArrange ();
        GoldUpdate();
        GemUpdate();
        SoundUpdate();

		StartCoroutine (PayInfo ());

        GameObject go = null;
        
        // In the dungeon, four town-only objects are hidden and a snow particle effect is spawned
        // from Resources. Each Find must return an object, or the SetActive call on null throws.
        if(csData.Inst.IntoDungeon)
        {
            go = GameObject.Find("RoadToDragonBtn");
            go.SetActive(false);
            go = GameObject.Find("StartingPointBackSprite");
            go.SetActive(false);
            go = GameObject.Find("GoldenKnightFeverSprites");
            go.SetActive(false);
            go = GameObject.Find("KeySprite");
            go.SetActive(false);

			go = Instantiate (Resources.Load ("Particle/Snow")) as GameObject;
        }

        // GameObject.Find only sees active objects, so these labels are filled before SettingBox
        // is deactivated below. Reversing the order would make the lookups return null.
        go = GameObject.Find("AutoModeLabel");
        go.GetComponent<UILabel>().text = csData.Inst.isIdle? "on" : "off";
        go = GameObject.Find("ShakeModeLabel");
        go.GetComponent<UILabel>().text = csData.Inst.isShake? "on" : "off";
        go = GameObject.Find("BatteryModeLabel");
        go.GetComponent<UILabel>().text = csData.Inst.isBatterySave? "on" : "off";
        go = GameObject.Find("SettingBox");
        go.SetActive(false);
        go = GameObject.Find("BestiaryBox");
        go.SetActive(false);

		// The rate button appears with a 30% chance per scene load, and only until RateBtn has
		// stored RATE.
		float dice = Random.Range (0f, 1f);
		if (!csData.Inst.GetBool (csWords.RATE) && dice < 0.3f) {
			rateBtn.SetActive(true);
		}

		csTapjoy.Inst.Invoke ("ShowAnnouncement", 1f);
    }

	/// <summary>
	/// Polls once per frame while online until the purchase client is ready, then fills the price
	/// labels once and ends. If the connection drops first, the loop ends and the labels stay
	/// untouched.
	/// </summary>
	IEnumerator PayInfo()
	{
		while (csInternet.isConnected)
		{
			if (csPay.Inst.isInited)
			{
				for (int i = 0; i < csInfo.Inst.SaleInfo.Length; i ++)
				{
					if (csInfo.Inst.SaleInfo[i] > 0)
					{
						float price = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(csPay.Inst.IAP_PRICE_ID[i]).Price;
						// Turns the sale percentage into the multiplier that restores the list
						// price. A 20% sale gives 100/80 = 1.25, so a 4.00 price shows 5.00 beside
						// the localized sale price.
						float oriPrice = 100f/(100 - csInfo.Inst.SaleInfo[i]);

						saleLbls[i].text = csInfo.Inst.SaleInfo[i] + "% sale";
						cancels[i].SetActive(true);

						payLbls[i].fontSize = 35;
						payLbls[i].text = (price*oriPrice).ToString("n2");
						afterLbls[i].text = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(csPay.Inst.IAP_PRICE_ID[i]).LocalizedPrice;
					}
					else
						payLbls[i].text = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(csPay.Inst.IAP_PRICE_ID[i]).LocalizedPrice;
				}

				// Index 5 is always set to its plain localized price after the loop, overwriting
				// any text the loop wrote there.
				payLbls[5].text = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(csPay.Inst.IAP_PRICE_ID[5]).LocalizedPrice;
				break;
			}

			yield return null;
		}
	}

    /// <summary>
    /// Each mode toggle flips the in-memory flag, stores it under its csWords key and shows the
    /// result on the passed label. BatteryMode and ShakeMode follow the same pattern.
    /// </summary>
    public void AutoMode(UILabel lbl)
    {
        csData.Inst.isIdle = ! csData.Inst.isIdle;
        csData.Inst.Set(csWords.IDLE, csData.Inst.isIdle);
        lbl.text = csData.Inst.isIdle? "on" : "off";
    }

    public void BatteryMode(UILabel lbl)
    {
        csData.Inst.isBatterySave = ! csData.Inst.isBatterySave;
        csData.Inst.Set(csWords.BATTERY, csData.Inst.isBatterySave);
        lbl.text = csData.Inst.isBatterySave? "on" : "off";
    }

    public void ShakeMode(UILabel lbl)
    {
        csData.Inst.isShake = ! csData.Inst.isShake;
        csData.Inst.Set(csWords.SHAKE, csData.Inst.isShake);
        lbl.text = csData.Inst.isShake? "on" : "off";
    }

	/// <summary>
	/// Expects FIRST_PLAY_TIME as six colon-separated integers, year:month:day:hour:minute:second,
	/// the same layout BeforeQuit writes. Fewer parts or non-numeric parts throw.
	/// </summary>
	public void CashArrange()
    {
		string firstTime = csData.Inst.GetString (csWords.FIRST_PLAY_TIME);
		string[] parts = firstTime.Split (':');
		System.DateTime first = new System.DateTime(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse (parts[3]), int.Parse (parts[4]), int.Parse (parts[5]));

		System.TimeSpan past = csTimer.Inst.GetCurrentTime () - first;
		System.TimeSpan oneDay = new System.TimeSpan (24, 0, 0);

		// The beginner offer shows only within 24 hours of the first play and only while online.
		if (past.TotalSeconds <= oneDay.TotalSeconds && csInternet.isConnected)
			casheTfs [(int)CASHE.BEGINNER].gameObject.SetActive (true);

		int speedUpState = csData.Inst.GetInt (csWords.FULL_SPEED);
		if (speedUpState == 2)
			casheTfs [4].gameObject.SetActive (false);

        // Packs the visible entries from the top, 100 units apart, closing the gaps left by hidden
        // ones. With entries 0, 2 and 3 active, they land at y = 0, -100 and -200. Entry 4 must be
        // hidden before this loop so it takes no slot.
        int j = 0;
        for(int i = 0; i < casheTfs.Length; i ++)
        {
            if(casheTfs[i].gameObject.activeSelf)
            {
                casheTfs[i].localPosition = new Vector3(0, -100*j);
                j = j + 1;
            }
        }

		// When FULL_SPEED is 1, the speed-up entry is relabelled with the 3x offer and its gem
		// price.
		if (speedUpState == 1) {
			GameObject go = GameObject.Find ("FullSpeedText");
			UILabel lbl = go.GetComponent<UILabel> ();
			lbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "unlock [0080FF]x 3 speed[-]" : "돌격 [0080FF]속도 3배[-]";

			go = GameObject.Find ("FullSpeedStarLabel");
			lbl = go.GetComponent<UILabel> ();
			lbl.text = csData.Inst.GemFor3xSpeed.ToString ();
		}
    }

    void SoundUpdate()
    {
        sfxSpr.spriteName = csData.Inst.isSFXMute? "audioOff" : "audioOn";
        mscSpr.spriteName = csData.Inst.isMscMute? "musicOff" : "musicOn";
		mscVolBarSpr.fillAmount = csData.Inst.MscVol;
		sfxVolBarSpr.fillAmount = csData.Inst.SfxVol;
    }

	/// <summary>
	/// Set by a UI button to stand in for one Escape press. Only the IDLE branch of Update consumes
	/// it, so a press made in another state waits until uState is IDLE again.
	/// </summary>
	bool escape;
	public void EscapeBtn()
	{ escape = true; }

    /// <summary>
    /// In QUIT, Escape closes the quit box. In IDLE, it opens the stop box during battle or the
    /// quit box in town. Escape in UPDOWN and LEFTRIGHT is handled by ShowingBox and
    /// ShowingRightWindow instead.
    /// </summary>
    void Update()
    {
        switch(uState)
        {
            case UI_STATE.QUIT :
                if(Input.GetKeyDown(KeyCode.Escape))
                    QuitNoBtn();
            break;

        case UI_STATE.IDLE :
			if (Input.GetKeyDown (KeyCode.Escape) || escape) {
				escape = false;
                    switch (gState)
                    {
                        case GAME_STATE.BATTLE:
						uState = UI_STATE.UPDOWN;
						LeanTween.moveLocalY (stopBox, 0f, easeTime).setEase (uiEase);
                            break;

                        case GAME_STATE.TOWN:
						uState = UI_STATE.QUIT;
						// When signed in to Google Play, the quit buttons are laid out 120 units
						// apart starting at x = -120, and the second button is shown.
						if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
							for (int i = 0; i < quitBtns.Length; i++)
								quitBtns [i].localPosition = new Vector2 (-120 + i * 120, -36);
							quitBtns [1].gameObject.SetActive (true);
						}
						// The warning in the quit box stays hidden once OnNeverShowAgain has
						// stored true.
						bool never = csData.Inst.GetBool (csWords.NEVER_SHOW_AGAIN);
                        warnBox.SetActive(!never);

						LeanTween.moveLocalY (quitBox, 0f, easeTime).setEase (uiEase);
                        break;
                    }
            }    
        break;
        }
    }

    public void GoldUpdate()
    {goldLbl.text = csData.Inst.Gold.ToString(n0Str);}

    public void GemUpdate()
    {gemLbl.text = csData.Inst.Gem.ToString(n0Str);}

    /// <summary>
    /// Shows the meat HUD effect, then passes the stored MEAT count plus num to csRebirthManager.
    /// The sum is not written back here.
    /// </summary>
    public void MeatMeat(Vector3 vec, int num)
	{
        csHUDManager.Inst.HUDUpdate(vec, meatSpriteName);
        int meat = csData.Inst.GetInt(csWords.MEAT);
        meat += num;
        csRebirthManager.Inst.MeatQ(meat);
    }

    public void KeyKey(Vector3 vec)
    {    
        csHUDManager.Inst.HUDUpdate(vec, keySpriteName);
        itemSc.AddKey();
    }

	public void GemGem(Vector3 vec)
    {    
        csHUDManager.Inst.HUDUpdate(vec, gemSpriteName);
        PlaySound(5);
    }

	public void CoinCoin(long gold, Vector3 vec)
	{
		StartCoroutine (GenerateCoin (gold, vec));
	}

	/// <summary>
	/// Spawns at most five coin icons, 0.05 s apart. Each pass picks the largest tier the remaining
	/// gold reaches and subtracts twice that tier's threshold. Example: 25000 gives tier 3 (5000
	/// left), then tier 2 three times (3000, 1000, then -1000), which ends the loop after four
	/// icons.
	/// </summary>
	IEnumerator GenerateCoin(long gold, Vector3 vec)
	{
		int repeat = 0;
        PlaySound(0);
        while(repeat <= 4 && gold > 0)
		{
			if (gold >= 100000) {
					csHUDManager.Inst.HUDCoinUpdate (vec, 4);
					gold -= 200000;
			} else if (gold >= 10000) {
					csHUDManager.Inst.HUDCoinUpdate (vec, 3);
					gold -= 20000;
            } else if (gold >= 1000) {
					csHUDManager.Inst.HUDCoinUpdate (vec, 2);
					gold -= 2000;
            } else if (gold >= 100) {
					csHUDManager.Inst.HUDCoinUpdate (vec, 1);
					gold -= 200;
			} else if(gold > 0) {
					csHUDManager.Inst.HUDCoinUpdate (vec, 0);
					gold -= 20;
			}

			repeat = repeat + 1;
			yield return wait005;
		}
	}

	/// <summary>
	/// Stores the in-memory gold and asks the look and achievement managers to save their data. The
	/// cloud save is separate, in SaveGoogle.
	/// </summary>
	public void SaveProgress()
	{
		csData.Inst.Set (csWords.GOLD, csData.Inst.Gold);
		csLookManager.Inst.SaveMisc ();
		csAchievement.Inst.SaveStat ();
	}

	void SaveGoogle()
	{
		if (csInternet.isConnected) {
			csGooglePlay.Inst.SaveGameData ();
		}
	}

	/// <summary>
	/// Keeps the larger of the stored best and this run's MoveX and shows both. The best is stored
	/// under the lair key or the normal key depending on IntoDungeon, and only a normal run is
	/// submitted to the leaderboard. Clearing IntoDungeon makes the next Start skip the dungeon
	/// setup.
	/// </summary>
	public void BattleOver()
	{
		csAchievement.Inst.AddMeter (csMove.Inst.MoveX);

		int bestDist = csData.Inst.IntoDungeon ? csData.Inst.GetInt (csWords.LAIR_DISTANCE) : csData.Inst.GetInt(csWords.DISTANCE);
		int runDist = csMove.Inst.MoveX;
		if(runDist > bestDist)
			bestDist = runDist;

		if (csData.Inst.IntoDungeon)
        {
			curLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "distance : " + runDist.ToString() : "현재 기록 : " + runDist.ToString();
			bestLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "best : " + bestDist.ToString() : "최고 기록 : " + bestDist.ToString();

			csData.Inst.Set (csWords.LAIR_DISTANCE, bestDist);
			csData.Inst.IntoDungeon = false;
        }
        else
        {
			curLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "distance : " + runDist.ToString() : "현재 기록 : " + runDist.ToString();
			bestLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "best : " + bestDist.ToString() : "최고 기록 : " + bestDist.ToString();

			csData.Inst.Set (csWords.DISTANCE, bestDist);
			csGooglePlay.Inst.SummitScore (bestDist);
		}
        
        SaveProgress();
        SaveGoogle();

		// Started by name so that StopAutoRestart can cancel the countdown by the same name.
		if (csData.Inst.isIdle)
            StartCoroutine("Restart");

        LeanTween.moveLocalY (overBox, 0f, 1f).setEase (uiEase);
	}

    public void StopAutoRestart()
    {
        StopCoroutine("Restart");
        GameObject go = GameObject.Find("RestartBtnLabel");
        UILabel lbl = go.GetComponent<UILabel>();
        lbl.text = Linguist.Inst.GetString(StringUID.RESTART);
    }

    /// <summary>
    /// Counts the restart label down from 5 to 0, one second per step, then reloads the scene
    /// through RestartBtn.
    /// </summary>
    IEnumerator Restart()
    {
        GameObject go = GameObject.Find("RestartBtnLabel");
        UILabel lbl = go.GetComponent<UILabel>();
        lbl.text = Linguist.Inst.GetString(StringUID.RESTART) + "(5)";
        yield return new WaitForSeconds(1f);

        lbl.text = Linguist.Inst.GetString(StringUID.RESTART) + "(4)";
        yield return new WaitForSeconds(1f);

        lbl.text = Linguist.Inst.GetString(StringUID.RESTART) + "(3)";
        yield return new WaitForSeconds(1f);

        lbl.text = Linguist.Inst.GetString(StringUID.RESTART) + "(2)";
        yield return new WaitForSeconds(1f);

        lbl.text = Linguist.Inst.GetString(StringUID.RESTART) + "(1)";
        yield return new WaitForSeconds(1f);

        lbl.text = Linguist.Inst.GetString(StringUID.RESTART) + "(0)";
        yield return new WaitForEndOfFrame();

        RestartBtn();
    }

    /// <summary>
    /// Refills the hero's HP, switches to battle and starts the movement, spawn, gauge and angel
    /// routines, then removes the tap hint and BattleEasy. The starting MoveX is the labelled
    /// distance plus one: step 2 starts at 1000*3 + 1 = 3001.
    /// </summary>
    public void StartToBattle()
    {
        csHeroManager.Inst.playerSc.statSc.CHP = csHeroManager.Inst.playerSc.statSc.MHP;
        gState = GAME_STATE.BATTLE;

        csMusic.Inst.ChangeBgm();
		moveSc.MoveX = startStep > 0 ? 1000*(2*startStep - 1) + 1 : 1;
        spawnSc.PreSpawn();
        gaugeSc.StartCoroutine("GaugeUpdate");

        StartCoroutine("ShowBattleUI");
        csAngel sc = FindObjectOfType<csAngel>();
        sc.StartCoroutine("Clicker");
        sc.SetAngelMove();

        GameObject go = GameObject.FindWithTag("Tap");
        Destroy(go.transform.FindChild("Tap").gameObject);
        go = GameObject.Find("BattleEasy");
        Destroy(go);
    }

    /// <summary>
    /// Fades the battle UI in at 2 alpha per second, which takes about half a second, and stops on
    /// the frame alpha reaches 1.
    /// </summary>
    IEnumerator ShowBattleUI()
    {
        GameObject go = GameObject.Find("BattleUI");
        UIWidget goPanel = go.GetComponent<UIWidget>();
        float a = 0f;
        while(true)
        {
            a = a + 2 * Time.deltaTime;
            goPanel.alpha = a;
            if(a >= 1f) break;
            yield return null;
        }
    }

    public void StartingPointPlus()
    {
        int maxStart = csData.Inst.GetInt(csWords.STARTING_POINT);
		// startStep may not exceed the stored STARTING_POINT; a refused step plays DENY instead of
		// CLICK.
		if (startStep > maxStart - 1)
		{	PlaySound((int)SOUND.DENY); return;	}
        startStep = startStep + 1;
		startingMoveXLbl.text = startStep == 0 ? "0 m" : (1000*(2*startStep - 1)).ToString() + " m";
		PlaySound((int)SOUND.CLICK);
    }

    /// <summary>
    /// Mirrors StartingPointPlus, but the step cannot drop below 0.
    /// </summary>
    public void StartingPointMinus()
    {
		if (startStep <= 0)
		{	PlaySound((int)SOUND.DENY); return;	}
		startStep = startStep - 1;
		startingMoveXLbl.text = startStep == 0 ? "0 m" : (1000*(2*startStep - 1)).ToString() + " m";
		PlaySound((int)SOUND.CLICK);
    }

	/// <summary>
	/// Jumps straight to the stored STARTING_POINT, with no bound check and no DENY sound.
	/// </summary>
	public void StartingPointMax()
	{
		int maxStart = csData.Inst.GetInt (csWords.STARTING_POINT);
		startStep = maxStart;
		startingMoveXLbl.text = startStep == 0 ? "0 m" : (1000 * (2 * startStep - 1)).ToString() + " m";
		PlaySound((int)SOUND.CLICK);
	}

	/// <summary>
	/// Shows a localized message and restarts its one-second hide timer through PopupStoper.
	/// </summary>
	public void ShowInfoMessege(StringUID id)
	{
		infoLbl.gameObject.SetActive(true);
		infoLbl.text = Linguist.Inst.GetString(id);
		StartCoroutine(PopupStoper("HideInfo"));
	}

	public void ShowScreenLoader(string txt1, string txt2)
	{
		screenLoader.SetActive (true);
        loaderTitleLbl.text = txt1;
        loaderTextLbl.text = txt2;
	}

	public void HideScreenLoader()
	{
		screenLoader.SetActive (false);
	}

	/// <summary>
	/// Shows one award per second. nums.Length drives the loop, so codes must be at least as long
	/// as nums.
	/// </summary>
	public IEnumerator DisplayConsecutiveAward(int[] codes, long[] nums)
	{
		int i = 0;
		while (i < nums.Length)
		{
			DisplayAward (codes[i], nums[i]);
			yield return wait1;
			i ++;
		}
	}

	public void DisplayAward(int code, long amount)
	{
        awardLbl.gameObject.SetActive(true);
        awardSpr.spriteName = spriteNames[code];
        awardLbl.text = amount.ToString();
        StartCoroutine(PopupStoper("HideAward"));
	}

    /// <summary>
    /// Stops any running coroutine of this name, waits for the end of the frame and starts it
    /// again. A second popup within the second therefore resets the hide timer instead of being
    /// hidden early. Both hide routines are started by string so StopCoroutine can find them.
    /// </summary>
    IEnumerator PopupStoper(string str)
    {
        StopCoroutine(str);
        yield return waitEndOfFrame;
        StartCoroutine(str);
    }

    IEnumerator HideInfo()
    {
        yield return wait1;
        infoLbl.gameObject.SetActive(false);
    }

    IEnumerator HideAward()
    {
        yield return wait1;
        awardLbl.gameObject.SetActive(false);
    }

    public void PlaySound(int id)
    {sfxSc.PlaySound(id, false, csData.Inst.SfxVol);}

    public void SFXSpeaker()
    {
        if(csData.Inst.isSFXMute)
        {
            csData.Inst.isSFXMute = false;
            sfxSpr.spriteName = "audioOn";
            csData.Inst.Set(csWords.SFX, false);
        }
        else
        {
            csData.Inst.isSFXMute = true;
            sfxSpr.spriteName = "audioOff";
            csData.Inst.Set(csWords.SFX, true);
        }

        PlaySound(5);
    }

    public void MusicSpeaker()
    {
        if(csData.Inst.isMscMute)
        {
            csData.Inst.isMscMute = false;
            mscSpr.spriteName = "musicOn";
            csMusic.Inst.TurnOn();
            csData.Inst.Set(csWords.MUSIC, false);
        }
        else
        {
            csData.Inst.isMscMute = true;
            mscSpr.spriteName = "musicOff";
            csMusic.Inst.TurnOff();
            csData.Inst.Set(csWords.MUSIC, true);
        }

        PlaySound(5);
    }
    
    //GPGS
    public void LeaderboardBtn()
    {
        csGooglePlay.Inst.ShowLeaderBoards();
    }

    public void AchievementBtn()
    {
        csGooglePlay.Inst.ShowAchievement();
    }

	/// <summary>
	/// Stores RATE so Start stops offering the button, then opens the store page for
	/// csInfo.Inst.PKGName.
	/// </summary>
	public void RateBtn()
	{
        string url = "market://details?id=" + csInfo.Inst.PKGName;
		rateBtn.SetActive (false);
		csData.Inst.Set (csWords.RATE, true);
		Application.OpenURL(url);
    }

	public void CreditBtn()
	{
		PlaySound ((int)SOUND.CLICK);
		creditBox.SetActive (true);
		Transform lblTf = creditBox.transform.FindChild ("Label");
		StartCoroutine ("CreditLabel", lblTf);
	}

	/// <summary>
	/// Waits 0.1 s so the click that opened the credits does not close them at once. The label then
	/// scrolls upward until a click or Escape closes the box and resets the label to y = -800.
	/// </summary>
	IEnumerator CreditLabel(Transform lblTf)
	{
		yield return new WaitForSeconds (0.1f);

		while (true) 
		{
			if (Input.GetMouseButtonDown (0) || Input.GetKeyDown ("escape"))
			{
				creditBox.SetActive (false);
				lblTf.localPosition = new Vector3 (0f, -800f, 0f);
				break;
			}

			lblTf.Translate (Vector3.up * Time.deltaTime * 0.2f);
			yield return null;
		}
	}

    public void WindowEnabler(GameObject go)
    {
        if(go.activeSelf)
        {
            go.SetActive(false);
            PlaySound(8);
        }
        else
        {
            go.SetActive(true);
            PlaySound((int)SOUND.CLICK);
        }
    }

	/// <summary>
	/// Slides a side window 470 units left of its current position. Calls made while a side window
	/// is already open are ignored. Cancelling the window's tweens first keeps an earlier slide
	/// from competing with this one.
	/// </summary>
	public void ShowRightWindow(GameObject go)
	{
		PlaySound ((int)SOUND.CLICK);

		if (uState == UI_STATE.LEFTRIGHT) 
			return;                                                       

        uState = UI_STATE.LEFTRIGHT;
		// Keeps UPDOWN remembered when a side window opens over a box, so HideRightWindow can
		// return to it.
		casheUstate = casheUstate == UI_STATE.UPDOWN ? casheUstate : uState;

		Transform tf = go.transform;
		float x = tf.localPosition.x - 470f;

		StartCoroutine ("ShowingRightWindow", go);
		LeanTween.cancel (go);
      	LeanTween.moveLocalX (go, x, easeTime).setEase(uiEase);
			
		System.GC.Collect ();
	}

	/// <summary>
	/// Escape closes the innermost open sub-panel first, checking BookPanel2, MercLookPanel2,
	/// LookPanel2 and WeaponPanel2 in that order. Closing the mercenary look or weapon panel
	/// reinitializes its manager and recomputes every unit's stats. Only when no sub-panel is open
	/// does Escape hide the window and end this loop.
	/// </summary>
	IEnumerator ShowingRightWindow(GameObject go)
	{
		while (true) 
		{
			if (Input.GetKeyDown (KeyCode.Escape) && uState == UI_STATE.LEFTRIGHT)
			{	
                GameObject go2 = GameObject.Find("BookPanel2");
                if(go2)
                {go2.SetActive(false);}
                else
                {
                    go2 = GameObject.Find("MercLookPanel2");
                    if(go2)
                    {
                        csLookManager.Inst.Init();       
                        csHeroManager.Inst.SetAlltheUnitStat();      
                        csHeroManager.Inst.SetAlltheUnitWeaponStat();      
						csHeroManager.Inst.UpdateAlltheStat(); 

                        go2.SetActive(false);
                    }
                    else
                    {
                        go2 = GameObject.Find("LookPanel2");
                        if(go2)
                        {go2.SetActive(false);}
                        else
                        {
                            go2 = GameObject.Find("WeaponPanel2");
                            if(go2)
                            {
								csWeaponManager.Inst.Init();                                                               
                                csHeroManager.Inst.SetAlltheUnitStat();      
                                csHeroManager.Inst.SetAlltheUnitWeaponStat();      
								csHeroManager.Inst.UpdateAlltheStat();        
                                go2.SetActive(false);
                            }
                            else
                            {HideRightWindow(go); break;}
                    }}}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Ignored in IDLE. The children Cover0 to Cover2 must all exist, since their alpha is reset
	/// here. The window slides back 470 units, the open sub-panels close and the Escape watcher
	/// stops. uState then returns to UPDOWN if a vertical box lies underneath, otherwise to IDLE.
	/// </summary>
	public void HideRightWindow(GameObject go)
	{
		if (uState == UI_STATE.IDLE)
			return;
			
		Transform tf = go.transform;
		float x = tf.localPosition.x + 470f;

		for (int i = 0; i < 3; i ++) {
			Transform testTf = tf.FindChild ("Cover" + i);
			UISprite sprite = testTf.GetComponent<UISprite> ();
			sprite.alpha = 0;
		}

		LeanTween.cancel (go);
		LeanTween.moveLocalX (go, x, easeTime).setEase(uiEase);

		go = GameObject.Find ("RightTutorialPanel2");
		if(go)
			go.SetActive(false);

		HideWeaponPanel ();

        StopCoroutine ("ShowingRightWindow");         

        uState = casheUstate == UI_STATE.UPDOWN ? UI_STATE.UPDOWN : UI_STATE.IDLE;
		casheUstate = uState;
        PlaySound(8);
	}

	/// <summary>
	/// Resets the weapon tap counter and closes each open sub-panel. The mercenary look and weapon
	/// panels recompute all unit stats before closing, so changes made in them take effect.
	/// </summary>
	public void HideWeaponPanel()
	{
		csWeaponManager.Inst.HowManyTap = 0;

		GameObject go = GameObject.Find("BookPanel2");
		if(go)
			go.SetActive(false);

		go = GameObject.Find("MercLookPanel2");
		if(go)
		{	
			csLookManager.Inst.Init ();                    
			csHeroManager.Inst.SetAlltheUnitStat ();
			csHeroManager.Inst.SetAlltheUnitWeaponStat();      
			csHeroManager.Inst.UpdateAlltheStat(); 

			go.SetActive (false);
		}

		go = GameObject.Find("LookPanel2");
		if(go)
			go.SetActive(false);

		go = GameObject.Find("WeaponPanel2");
		if (go) 
		{
			csWeaponManager.Inst.Init ();                 
			csHeroManager.Inst.SetAlltheUnitStat ();      
			csHeroManager.Inst.SetAlltheUnitWeaponStat();
			csHeroManager.Inst.UpdateAlltheStat(); 
			go.SetActive (false);
		}
	}
	

	/// <summary>
	/// Ignored while a vertical box is open. casheUstate keeps LEFTRIGHT when a side window is
	/// already open, so BackBtn can return to it.
	/// </summary>
	public void ShowBtn(GameObject go)
	{
		if (uState == UI_STATE.UPDOWN)
			return;
			
		go.SetActive (true);
		uState = UI_STATE.UPDOWN;
		casheUstate = casheUstate == UI_STATE.LEFTRIGHT ? casheUstate : uState;

		LeanTween.cancel (go);
		LeanTween.moveLocalY (go, 0f, easeTime).setEase(uiEase);

		StartCoroutine ("ShowingBox", go);
		PlaySound ((int)SOUND.CLICK);
		System.GC.Collect ();
	}

	IEnumerator ShowingBox(GameObject go)
	{
		while (true) {
			if (Input.GetKeyDown (KeyCode.Escape) && uState == UI_STATE.UPDOWN) {
				BackBtn (go);
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Slides the box up to y = 1000, and OnEnd deactivates it once the tween completes. uState
	/// falls back to LEFTRIGHT if a side window lies underneath, otherwise to IDLE.
	/// </summary>
	public void BackBtn(GameObject go)
	{
		PlaySound (8);
		StopCoroutine ("ShowingBox");

		LeanTween.cancel (go);
        LeanTween.moveLocalY(go, 1000f, easeTime).setEase(uiEase).setOnComplete(OnEnd).setOnCompleteParam(go);
		uState = casheUstate == UI_STATE.LEFTRIGHT ? UI_STATE.LEFTRIGHT : UI_STATE.IDLE;
		casheUstate = uState;
	}

	void OnEnd(object ob)
	{
		GameObject go = (GameObject)ob;
		go.SetActive (false);
	}

	/// <summary>
	/// Setting isCloseReady makes SaveAndQuit, QuitNoBtn and the town branch of QuitYesBtn return
	/// early from then on. The exit time uses the colon layout that CashArrange parses, without
	/// zero padding, so month 3 is written as 3.
	/// </summary>
	void BeforeQuit()
	{
		csAdmobManager.Inst.isCloseReady = true;
		SaveProgress();
		System.DateTime now = csTimer.Inst.GetCurrentTime();
		csData.Inst.Set (csWords.EXIT_TIME, now.Year.ToString() + ":" + now.Month + ":" + now.Day + ":" + now.Hour + ":" + now.Minute + ":" + now.Second);
	}

	/// <summary>
	/// Requires a connection, and runs at most once because BeforeQuit sets isCloseReady. The
	/// animated saving text stays up while the cloud save runs.
	/// </summary>
	public void SaveAndQuit()
	{
		if (!csInternet.isConnected) 
		{	ShowInfoMessege(StringUID.INTERNET_REACHABLITY);	return;	}
		
		if (csAdmobManager.Inst.isCloseReady)
			return;

		BeforeQuit ();
		StartCoroutine ("TextingSave");

        csGooglePlay.Inst.SaveGameData();
	}

	/// <summary>
	/// In battle, this saves and reloads the scene. SceneManager.LoadScene completes later, so the
	/// AddMeter call after RestartBtn still runs. In town, it saves once and quits.
	/// </summary>
	public void QuitYesBtn()
	{
		switch(gState)
		{
		case GAME_STATE.BATTLE :
			if (csData.Inst.IntoDungeon)
				csData.Inst.IntoDungeon = false;

			SaveProgress();
			SaveGoogle ();
			RestartBtn();
			csAchievement.Inst.AddMeter (csMove.Inst.MoveX);
			break;

		case GAME_STATE.TOWN :
			if (csAdmobManager.Inst.isCloseReady)
				return;

			BeforeQuit ();
			Application.Quit ();
			break;
			}
	}

	/// <summary>
	/// Hides every quit button, then adds a dot to the label every half second. The loop has no
	/// exit condition of its own.
	/// </summary>
	IEnumerator TextingSave()
	{
		for (int i = 0; i < quitBtns.Length; i ++) 
			quitBtns [i].gameObject.SetActive (false);
		
		GameObject go = GameObject.Find ("QuitBoxLabel");
		UILabel lbl = go.GetComponent<UILabel> ();
		lbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "saving" : "저장 중";

		while (true) 
		{
			yield return new WaitForSeconds (0.5f);
			lbl.text += ".";
		}
	}

    /// <summary>
    /// Ignored once quitting has begun. Otherwise returns to IDLE and slides away whichever box
    /// Escape opened for the current gState.
    /// </summary>
    public void QuitNoBtn()
    {
		if (csAdmobManager.Inst.isCloseReady)
			return;

		uState = UI_STATE.IDLE;
		csAdmobManager.Inst.isCloseReady = false;
		PlaySound ((int)SOUND.CLICK);

        switch (gState)
        {
        case GAME_STATE.BATTLE:
            LeanTween.moveLocalY(stopBox, 1000f, easeTime).setEase(uiEase);
            break;
                    
        case GAME_STATE.TOWN:
            LeanTween.moveLocalY(quitBox, 1000f, easeTime).setEase(uiEase);
            break;
        }
    }

    /// <summary>
    /// Collects garbage and unloads unused assets, then reloads the active scene by build index,
    /// which rebuilds every scene object, this controller included.
    /// </summary>
    public void RestartBtn()
    {
        System.GC.Collect();
		Resources.UnloadUnusedAssets ();
        UnityEngine.SceneManagement.SceneManager.LoadScene (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    public void PassBtn ()
	{csGooglePlay.isRestoring = false;}

    public void LoadBtn ()
	{csGooglePlay.Inst.LoadBtn();}

    public void OnNeverShowAgain(bool boolean)
    {
        csData.Inst.Set(csWords.NEVER_SHOW_AGAIN, boolean);
        PlaySound((int)SOUND.CLICK);
    }

    /// <summary> 기존 유저 중에 탭조이 혜택을 아직 못 받은 경우 선물 보내주는 함수 </summary>
    public void ReceiveBossReward()
    {
        csTapjoy.Inst.AwardCurrency(10); //젬 10개
    }

    public void ShowSave()
    {
        csGooglePlay.Inst.ShowGoogleSaved();
    }

    public void IAPTest()
    {
        GoogleProductTemplate pt = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails("android.gem.1000");
        GooglePurchaseTemplate tl = AndroidInAppPurchaseManager.Client.Inventory.GetPurchaseDetails("android.gem.1000");
        if(tl == null)
        {
            AndroidMessage.Create(string.Empty, "null");
			TapjoyUnity.Tapjoy.TrackPurchaseInGooglePlayStore(pt.OriginalJson, null, null, null);
        }
        else
        {
            AndroidMessage.Create(string.Empty, tl.OriginalJson);
			TapjoyUnity.Tapjoy.TrackPurchaseInGooglePlayStore(pt.OriginalJson, tl.OriginalJson, null, null);
        }
    }

    public void ShowOfferWall()
    { 
        csTapjoy.Inst.ShowOffer();
    }

    /// <summary>
    /// The button object's name must be a numeric product index for csPay.Buy, or int.Parse throws.
    /// Nothing happens when online but the purchase client is not ready.
    /// </summary>
    public void BuyGem(GameObject go)
    {
        if (!csInternet.isConnected)
        {  ShowInfoMessege(StringUID.STORE_ERROR);    return;   }
        if(csPay.Inst.isInited)
        {
            int name = int.Parse(go.name);
            csPay.Inst.Buy(name);
        }
    }

    public void EggMeatChanger(bool on)
    {
        meatIndicator.SetActive(on);
        eggIndicator.SetActive(!on);
    }

    public void Reset()
    {
        csData.Inst.Reset();
    }

    public void SetBestiary()
    {
        StartCoroutine(SettingBestiary());
    }

    /// <summary>
    /// Whitens every weapon page whose ID matches, not only the first. The mercenary variant below
    /// works the same way.
    /// </summary>
    public void SetWhitePageInWeaponBestiary(int id)
    {
        for(int i = 0; i < bestiaryWeapon.Length; i ++)
        {
            if(bestiaryWeapon[i].ID == id)
            {
                bestiaryWeapon[i].SetWhite();
            }
        }
    }
    
    public void SetWhitePageInMercBestiary(int id)
    {
        for(int i = 0; i < bestiaryMerc.Length; i ++)
        {
            if(bestiaryMerc[i].ID == id)
            {
                bestiaryMerc[i].SetWhite();
            }
        }
    }

    /// <summary>
    /// Waits for the end of the frame, then gives the stored boss count to each boss page found in
    /// Awake.
    /// </summary>
    IEnumerator SettingBestiary()
    {
        yield return new WaitForEndOfFrame();
        int bossCount = csData.Inst.GetInt(csWords.NUMBER_OF_BOSS);
        for(int i = 0; i < bestiaryBoss.Length; i ++)
        {
            bestiaryBoss[i].Set(bossCount);
        }
    }

	void OnApplicationPause(bool pauseStatus)
	{
		StartCoroutine (ApplicationPauseAfterEndOfFrame(pauseStatus));
	}

	IEnumerator ApplicationPauseAfterEndOfFrame(bool pauseStatus)
	{
		yield return new WaitForEndOfFrame ();
		// Connectivity is re-checked only on resume. No reachability means offline; otherwise the
		// Tapjoy connection decides. On pause, the last known value is used.
		if (!pauseStatus) {
			if(Application.internetReachability == NetworkReachability.NotReachable) csInternet.isConnected = false;
			else csInternet.isConnected =  csTapjoy.Inst.IsTapjoyConneted ();
		}

		// An online resume sets the timer's MinusFactor to Time.time and rereads the time. An
		// online pause stores the exit time in the colon layout. Offline, neither happens.
		if (csInternet.isConnected) {
			if (!pauseStatus) {
				csTimer.Inst.MinusFactor = Time.time;
				csTimer.Inst.ReadTime ();
			} else {
				System.DateTime now = csTimer.Inst.GetCurrentTime ();
				csData.Inst.Set (csWords.EXIT_TIME, now.Year.ToString () + ":" + now.Month + ":" + now.Day + ":" + now.Hour + ":" + now.Minute + ":" + now.Second);
			}
		}
	}

	#endregion

	[HideInInspector] public float adATKIncreaseFactor = 1;

	public enum GAME_STATE{	TOWN = 0,	BATTLE = 1,	OVER = 2	}
    public enum UI_STATE{	IDLE = 0,	QUIT = 1,	OVER = 2,	UPDOWN = 3,	LEFTRIGHT = 4,	WAIT = 5	}
    /// <summary>
    /// Sound ids passed to PlaySound, next to the raw ids 0, 5 and 8 used elsewhere.
    /// </summary>
    public enum SOUND{	CLICK = 6,	DENY = 7	}
    public enum HERO{	MAX = 8	}
    /// <summary>
    /// CASHE.BEGINNER is the casheTfs index of the beginner offer.
    /// </summary>
    public enum CASHE{	BEGINNER = 1	}
}
