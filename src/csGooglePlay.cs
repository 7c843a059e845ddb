/*
 * Connects the game to Google Play for sign-in, the leaderboard, achievements and a cloud save.
 * The cloud save is one encrypted snapshot named after the package. Awake hooks static plugin
 * events, OnDestroy unhooks them, and Start begins sign-in. The first successful sign-in while
 * csData's GOOGLE_PLAY flag is unset requests the snapshot and sets the shared isRestoring flag.
 * The loaded text is decrypted into casheData and a panel is shown; PassBtn drops it, while
 * LoadBtn waits for Tapjoy and then LoadGameData writes every field back into csData. SaveGameData
 * builds the same slash-separated layout, encrypts and uploads it, but does nothing while
 * isRestoring is set, so local progress cannot replace the cloud copy before the player decides.
 */
using UnityEngine;
using System;
using System.Collections;
using SA.Common.Pattern;
using System.Security.Cryptography;
using System.Text;

public class csGooglePlay : MonoBehaviour
{
    /// <summary>
    /// Shared across the class and read by SaveGameData. It is true from the moment a snapshot load
    /// is requested until the player skips, the load fails or comes back empty, or LoadGameData
    /// finishes.
    /// </summary>
    public static bool isRestoring = false;

    bool isSaved = false;
    public bool IsSaved
    {
        get { return isSaved; }
        set { isSaved = value; }
    }

    /// <summary>
    /// Decrypted snapshot text kept between ActionGameSaveLoaded and LoadGameData; it stays empty
    /// until a non-empty snapshot arrives.
    /// </summary>
    string casheData = string.Empty;

    const string leaderboardID = "YOUR_LEADERBOARD_ID";

    private static csGooglePlay inst;

    /// <summary>
    /// Searches the scene only while no instance is cached, then keeps returning the found
    /// component.
    /// </summary>
    public static csGooglePlay Inst
    {
        get
        {
            if (inst == null)
            {
                inst = FindObjectOfType<csGooglePlay>();
            }
            return inst;
        }
    }

    /// <summary>
    /// Reloads the achievement list after each achievement update.
    /// </summary>
    void OnAchievementUpdated(GP_AchievementResult result)
    {
        Singleton<GooglePlayManager>.Instance.LoadAchievements();
    }


    /// <summary>
    /// Only a successful connection does anything. The restore branch runs once per device data
    /// set, because the GOOGLE_PLAY flag is set first and later sign-ins see it already true.
    /// </summary>
    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            Singleton<GooglePlayManager>.Instance.LoadAchievements();
            if (!csData.Inst.GetBool(csWords.GOOGLE_PLAY))
            {
                csData.Inst.Set(csWords.GOOGLE_PLAY, true);
                // The stored distance is posted as the leaderboard score on this first sign-in.
                int score = csData.Inst.GetInt(csWords.DISTANCE);
                SummitScore(score);
                // The result comes back through ActionGameSaveLoaded; isRestoring is set right
                // after, so SaveGameData is blocked while the load is pending.
                Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(csInfo.Inst.PKGName);
                isRestoring = true;
                // StateLabel is optional; its text changes only if such an object exists in the
                // current scene.
                GameObject gs = GameObject.Find("StateLabel");
                if (gs)
                {
                    UILabel lbl = gs.GetComponent<UILabel>();
                    lbl.text = "checking save data...";
                }
                // The loader overlay shown here is hidden again in ActionGameSaveLoaded; the
                // message pair is picked by language, English or Korean.
                if (csGameController.Inst)
                {
                    string msg_up = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "Checking save data..." : "저장된 정보를 확인중입니다";
                    string msg_down = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "Do not close the application" : "어플리케이션을 종료하지 마십시오";
                    csGameController.Inst.ShowScreenLoader(msg_up, msg_down);
                }
            }
        }
    }
    /// <summary>
    /// Each group of handlers is removed only while its singleton is not yet destroyed; the groups
    /// match the subscriptions made in Awake.
    /// </summary>
    void OnDestroy()
    {
        if (Singleton<GooglePlayConnection>.IsDestroyed == false)
        {
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

        }
        if (Singleton<GooglePlayManager>.IsDestroyed == false)
        {
            GooglePlayManager.ActionAchievementUpdated -= OnAchievementUpdated;
        }
        if (Singleton<GooglePlaySavedGamesManager>.IsDestroyed == false)
        {
            GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
            GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
        }
    }

    /// <summary>
    /// Subscribing here, before Start calls Connect, means a handler is already attached when the
    /// connection result arrives.
    /// </summary>
    void Awake()
    {
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        GooglePlayManager.ActionAchievementUpdated += OnAchievementUpdated;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
        
    }

    // Use this for initialization
    void Start()
    {
        // Sign-in is asynchronous; the outcome lands in ActionConnectionResultReceived.
        Singleton<GooglePlayConnection>.Instance.Connect();
    }

    public void ShowGoogleSaved()
    {
        // Opens the plugin's saved-games UI for the snapshot named by the package name, the same
        // name used for loading and saving.
        Singleton<GooglePlaySavedGamesManager>.Instance.ShowSavedGamesUI(csInfo.Inst.PKGName, 5, true, true);
    }
    public void DeleteGoogleSaved()
    {
        // Deletes the single snapshot, named by the package name, that SaveGameData writes and the
        // restore path reads.
        Singleton<GooglePlaySavedGamesManager>.Instance.DeleteSpanshotByName(csInfo.Inst.PKGName);
    }
    /// <summary>
    /// Any load result first hides the loader shown during sign-in. A failed or empty snapshot
    /// clears isRestoring at once so saving resumes. A non-empty one is decrypted and the
    /// GoogleSave panel slides into view, and isRestoring stays set until the player presses
    /// PassBtn or LoadBtn.
    /// </summary>
    void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        if (csGameController.Inst)
        {
            csGameController.Inst.HideScreenLoader();
        }

        if (result.IsSucceeded)
        {
            if (result.Snapshot.stringData != string.Empty)
            {
                // LoadDecrpyt reverses SaveEncypt, so this yields the slash-separated layout only
                // when the same public key string was used to save.
                casheData = LoadDecrpyt(result.Snapshot.stringData);
                GameObject g = GameObject.Find("GoogleSave");
                if (g)
                {
                    // Tweens the panel's local Y to 0 over half a second with a spring ease.
                    LeanTween.moveLocalY(g, 0f, 0.5f).setEase(LeanTweenType.easeSpring);
                }
            }
            else
            {
                isRestoring = false;
            }
        }
        else
        {
            isRestoring = false;
        }
    }

    /// <summary>
    /// Skipping only clears the flag. casheData is left unused, and the next SaveGameData
    /// overwrites the cloud snapshot with local progress.
    /// </summary>
    public void PassBtn()
    {
        isRestoring = false;
    }
    /// <summary>
    /// Hides the yes button and shows a loading text before the coroutine starts; both objects are
    /// found by name and must exist in the scene.
    /// </summary>
    public void LoadBtn()
    {

        GameObject g = GameObject.Find("GoogleSaveYesBtn");
		g.SetActive(false);
        g = GameObject.Find("GoogleSaveLabel");
        UILabel lbl = g.GetComponent<UILabel>();
        lbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "loading" : "불러오는 중";
        // Started by name, so the string must match the coroutine method's name.
        this.StartCoroutine("LoadingGameData");
    }
    /// <summary>
    /// The two end-of-frame waits give the loading label set in LoadBtn at least one drawn frame
    /// before the restore. After that, each frame either ends the coroutine without loading when
    /// the device is offline, or runs LoadGameData once Tapjoy is connected and its cash check has
    /// left the CHECK state, since the gem balance is settled through Tapjoy.
    /// </summary>
    IEnumerator LoadingGameData()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        while (true)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                csGameController.Inst.ShowInfoMessege(StringUID.INTERNET_REACHABLITY);
                break;
            }
            if (csTapjoy.Inst.IsTapjoyConneted() && csTapjoy.Inst.cashCheck != csTapjoy.CASH_CHECK.CHECK)
            {
                LoadGameData();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Parses casheData in the layout SaveGameData writes: fields are split by '/', and most fields
    /// are lists whose items each end with '_'. That trailing '_' makes Split yield an empty last
    /// item, so every list loop stops at Length - 1; "3_7_" gives "3", "7" and "", and two values
    /// are read. csData is reset first, so any key absent from the snapshot keeps its reset value.
    /// </summary>
    void LoadGameData()
    {
        csData.Inst.Reset();


        // Set again right after Reset so the restore branch in ActionConnectionResultReceived does
        // not run on later sign-ins.
        csData.Inst.Set(csWords.GOOGLE_PLAY, true);

        string[] data = casheData.Split('/');
        /// data[0]
        /// ad removed and full speed
        csData.Inst.Set(csWords.AD_REMOVED, Boolean.Parse(data[0]));
        csData.Inst.Set(csWords.FULL_SPEED, Int32.Parse(data[1]));


        // Only the difference between the current and saved gem counts is kept here; the balance
        // is corrected through Tapjoy after all other fields are written.
        int gem = csData.Inst.Gem - Int32.Parse(data[2]);
        
        csData.Inst.Gold = Int64.Parse(data[3]);
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
        csData.Inst.Set(csWords.MEAT, Int32.Parse(data[4]));
        csData.Inst.Set(csWords.IRON, Int32.Parse(data[5]));
        csData.Inst.Set(csWords.DISTANCE, Int32.Parse(data[6]));
        csData.Inst.Set(csWords.NUMBER_OF_BOSS, Int32.Parse(data[7]));

        // Holds twelve upgrade values in the fixed order SaveGameData writes them. Position i
        // reaches its key through MEAT_INDEX, so that enum's values must follow the same order; a
        // position with no matching case is skipped.
        string[] dataSub = data[8].Split('_');
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            switch (i)
            {
                case (int)csWords.MEAT_INDEX.MEAT_WEAPON_ATK:
                    csData.Inst.Set(csWords.MEAT_WEAPON_ATK, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_MERC_ATK:
                    csData.Inst.Set(csWords.MEAT_MERC_ATK, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_SLASH_CRITICAL:
                    csData.Inst.Set(csWords.MEAT_SLASH_CRITICAL, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_MAGIC_ATK:
                    csData.Inst.Set(csWords.MEAT_MAGIC_ATK, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_LUCKY:
                    csData.Inst.Set(csWords.MEAT_LUCKY, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_GOLD:
                    csData.Inst.Set(csWords.MEAT_GOLD, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_HERO_COST:
                    csData.Inst.Set(csWords.MEAT_HERO_COST, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_MAGIC_COST:
                    csData.Inst.Set(csWords.MEAT_MAGIC_COST, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_POTION_Q:
                    csData.Inst.Set(csWords.MEAT_POTION_Q, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_MERC_COST:
                    csData.Inst.Set(csWords.MEAT_MERC_COST, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_MONTER_HP:
                    csData.Inst.Set(csWords.MEAT_MONTER_HP, Int32.Parse(dataSub[i]));
                    break;
                case (int)csWords.MEAT_INDEX.MEAT_BOSS_HP:
                    csData.Inst.Set(csWords.MEAT_BOSS_HP, Int32.Parse(dataSub[i]));
                    break;
                
                
            }
        }

        /// data[9]
        /// skill level
        dataSub = data[9].Split('_');
        for (int i = 0; i < dataSub.Length-1; i++)
        {
            // Each key is the base key with the position appended, so the i-th saved value returns
            // to the key it was read from.
            csData.Inst.Set(csWords.SKILL_LEVEL+i, Int32.Parse(dataSub[i]));
        }

        /// data[10]
        /// has own hero
        dataSub = data[10].Split('_');
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            csData.Inst.Set(csWords.HERO_LEVEL + i, Int32.Parse(dataSub[i]));
        }

        /// data[11]
        /// hero equip weapon
        dataSub = data[11].Split('_');
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            csData.Inst.Set(csWords.HERO_EQUIP_WEAPON + i, Int32.Parse(dataSub[i]));
        }

        /// data[12]
        /// hero Look
        dataSub = data[12].Split('_');
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            csData.Inst.Set(csWords.HERO_LOOK + i, Int32.Parse(dataSub[i]));
        }

        /// data[13]
        /// hero Look UnLock
        dataSub = data[13].Split('_');
        // Items are written as the full key, a ')' and the value; the text before ')' is handed
        // back to csData unchanged as the key.
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            string[] sub = dataSub[i].Split(')');
            csData.Inst.Set(sub[0], Boolean.Parse(sub[1]));
        }

        /// data[14]
        /// weapone data
        
        dataSub = data[14].Split('_');
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            // Each item is index:type:look:level:plus:trait for one owned weapon slot. For
            // "3:1:2:5:0:4", slot 3 is marked owned, then type 1, look 2, level 5, plus 0 and
            // trait 4 are set. A shorter item sets only the fields it has.
            string[] sub = dataSub[i].Split(':');
            int index = Int32.Parse(sub[0]);
            csData.Inst.Set(csWords.WEAPON_ROOM + index, true);
            for (int j = 1; j < sub.Length; j++)
            {
                if (j == 1)
                {
                    csData.Inst.Set(csWords.WEAPON_TYPE + index, Int32.Parse(sub[j]));
                }
                else if (j == 2)
                {
                    csData.Inst.Set(csWords.WEAPON_LOOK + index, Int32.Parse(sub[j]));
                }
                else if (j == 3)
                {
                    csData.Inst.Set(csWords.WEAPON_LEVEL + index, Int32.Parse(sub[j]));
                }
                else if (j == 4)
                {
                    csData.Inst.Set(csWords.WEAPON_PLUS + index, Int32.Parse(sub[j]));
                }
                else if (j == 5)
                {
                    csData.Inst.Set(csWords.WEAPON_TRAIT + index, Int32.Parse(sub[j]));
                }
            }
        }
        /// data[15]
        /// misc item quantity
        dataSub = data[15].Split('_');
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            csData.Inst.Set(csWords.MISC_QUANT + i, Int32.Parse(dataSub[i]));
        }

        /// data[16]
        /// Quest Progress
        dataSub = data[16].Split('_');
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            csData.Inst.Set(csWords.QUEST_PROGRESS + i, Int32.Parse(dataSub[i]));
        }

        /// data[17]
        /// OnPressed Btn Quest
        dataSub = data[17].Split('_');
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            csData.Inst.Set(csWords.QUEST_BTN_PRESSED + i, Int32.Parse(dataSub[i]));
        }

        /// data[18]
        /// weapon forged
        dataSub = data[18].Split('_');
        // Same key)value form as the look-unlock list, with boolean values.
        for (int i = 0; i < dataSub.Length - 1; i++)
        {
            string[] sub = dataSub[i].Split(')');
            csData.Inst.Set(sub[0], Boolean.Parse(sub[1]));
        }

        /// data[20]
        /// hero ability
        if (data.Length >= 21)
        {
            // Index 19 is written by SaveGameData as the literal False and is never read here.
            // Each field from index 20 on is read only behind a length check, so a shorter
            // snapshot lacking it still loads and those keys keep their reset values.
            dataSub = data[20].Split('_');
            for (int i = 0; i < dataSub.Length - 1; i++)
            {
                string[] sub = dataSub[i].Split(')');
                csData.Inst.Set(sub[0], Int32.Parse(sub[1]));
            }
        }

        /// data[21]
        /// hero awaiking
        if (data.Length >= 22)
        {
            dataSub = data[21].Split('_');
            for (int i = 0; i < dataSub.Length - 1; i++)
            {
                string[] sub = dataSub[i].Split(')');
                csData.Inst.Set(sub[0], Int32.Parse(sub[1]));
            }
        }

        /// data[22]
        /// character fall back
        if (data.Length >= 23)
        {
            // A single integer field, not a list.
            csData.Inst.Set(csWords.FALLBACK, Int32.Parse(data[22]));

        }

        /// data[23]
        /// character starting point
        if (data.Length >= 24)
        {
            csData.Inst.Set(csWords.STARTING_POINT, Int32.Parse(data[23]));
            
        }

        /// data[24]
        /// character egg
        if (data.Length >= 25)
        {
            csData.Inst.Set(csWords.EGG, Int32.Parse(data[24]));
            
        }

        /// data[25]
        /// costume
        if (data.Length >= 26)
        {
            // Costume items use the key)value form with integer values; SaveGameData writes twelve
            // per hero, starting from hero 1.
            dataSub = data[25].Split('_');
            for (int i = 0; i < dataSub.Length - 1; i++)
            {
                string[] sub = dataSub[i].Split(')');
                csData.Inst.Set(sub[0], Int32.Parse(sub[1]));
            }
        }

        /// word충돌로 인한 인덱스 하나 밀림
        if (data.Length >= 28)
        {
            /// 27
            /// guardian
            csData.Inst.Set(csWords.GUARDIAN_LOOK, Int32.Parse(data[26]));
            /// 28
            /// guardian unlock
            dataSub = data[27].Split('_');
            // Guardian look sits at index 26 and this unlock list at index 27, so a complete
            // snapshot has 28 fields, and both are read only when that many exist.
            for (int i = 0; i < dataSub.Length - 1; i++)
            {
                string[] sub = dataSub[i].Split(')');
                csData.Inst.Set(sub[0], Boolean.Parse(sub[1]));
            }
        }
        /// data[2]
        /// This data must be overwitten onto Gem
        if (gem > 0)
        {
            // With a current balance of 120 and a saved 100, gem is 20 and 20 is spent. With a
            // saved 150, gem is -30 and 30 is awarded. Either way Tapjoy ends at the saved amount,
            // and zero needs no call.
            csTapjoy.Inst.SpendCurrency(gem);
        }
        else if (gem < 0)
        {
            csTapjoy.Inst.AwardCurrency(-gem);
        }
        // Saving is allowed again only after every field has been written.
        isRestoring = false;
        // When the active scene has build index 2, the prologue scene is loaded; in any other
        // scene the restored data simply stays in csData.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("prologue");
        }
    }

    /// <summary>
    /// Keeps the snapshot with the later last-modified timestamp; on a tie the local one wins,
    /// because newest starts as local.
    /// </summary>
    void ActionConflict(GP_SnapshotConflict result)
    {
        GP_Snapshot local = result.Snapshot;
        GP_Snapshot remote = result.ConflictingSnapshot;
        GP_Snapshot newest = local;

        //resolving conflict by last modified timestamp.
        //Last modified snapshot will be saved, another will be dropped
        if (local.meta.LastModifiedTimestamp < remote.meta.LastModifiedTimestamp)
        {
            newest = remote;
        }
        
        result.Resolve(newest);
    }
    /// <summary>
    /// Does nothing while isRestoring is set or when not connected, and any exception during
    /// building or upload is swallowed, so that save is skipped. The field order below is the
    /// layout LoadGameData parses by index, so a new field belongs at the end with its own length
    /// check in the loader.
    /// </summary>
    public void SaveGameData()
    {
        if (isRestoring)
            return;
        
        try
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {

                string rowData = string.Empty;
                rowData += csData.Inst.GetBool(csWords.AD_REMOVED).ToString() + "/";
                rowData += csData.Inst.GetInt(csWords.FULL_SPEED).ToString() + "/";
                // Position 2 holds the gem count that LoadGameData reconciles through Tapjoy.
                rowData += csData.Inst.Gem + "/";
                rowData += csData.Inst.GetLong(csWords.GOLD).ToString() + "/";
                rowData += csData.Inst.GetInt(csWords.MEAT).ToString() + "/";
                rowData += csData.Inst.GetInt(csWords.IRON).ToString() + "/";             
                rowData += csData.Inst.GetInt(csWords.DISTANCE).ToString() + "/";
                rowData += csData.Inst.GetInt(csWords.NUMBER_OF_BOSS).ToString() + "/";

                // Each value ends with '_' and the list is closed by '/', which gives the trailing
                // empty item the loader skips.
                rowData += csData.Inst.GetInt(csWords.MEAT_WEAPON_ATK) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_MERC_ATK) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_SLASH_CRITICAL) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_MAGIC_ATK) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_LUCKY) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_GOLD) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_HERO_COST) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_MAGIC_COST) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_POTION_Q) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_MERC_COST) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_MONTER_HP) + "_";
                rowData += csData.Inst.GetInt(csWords.MEAT_BOSS_HP) + "_";
                rowData += "/";

                // Only one skill level is stored.
                for (int i = 0; i < 1; i++)
                {
                    /// skill lv save
                    rowData += csData.Inst.GetInt(csWords.SKILL_LEVEL + i).ToString() + "_";
                }
                rowData += "/";
                for (int i = 0; i < (int)csGameController.HERO.MAX; i++)
                {
                    /// hero lv save
                    rowData += csData.Inst.GetInt(csWords.HERO_LEVEL + i).ToString() + "_";
                }
                rowData += "/";

                for (int i = 0; i < (int)csGameController.HERO.MAX; i++)
                {
                    /// owned weapon of hero
                    rowData += csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON + i).ToString() + "_";
                }
                rowData += "/";

                // Ten look values are written, a count independent of HERO.MAX.
                for (int i = 0; i < 10; i++)
                {
                    rowData += csData.Inst.GetInt(csWords.HERO_LOOK + i).ToString() + "_";
                }
                rowData += "/";

                // Hero 0 contributes six unlock entries and every other hero twelve. Each is
                // written as key)value, so the loader needs no count.
                for (int i = 0; i < (int)csGameController.HERO.MAX; i++)
                {
                    if (i == 0)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            rowData += csWords.HERO_LOOK_UNLOCK + i + j + ")" +
                                csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + i + j).ToString() + "_";
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 12; j++)
                        {
                            rowData += csWords.HERO_LOOK_UNLOCK + i + j + ")" +
                                csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + i + j).ToString() + "_";
                        }
                    }
                }
                rowData += "/";
                /// 무기고에 무기 존재여부를 확인합니다
                for (int i = 0; i < csData.numerOfItem; i++)
                {
                    // Only owned slots are written, each tagged with its slot index, so the list
                    // length varies and the loader rebuilds slots by that index rather than by
                    // position.
                    bool _ownInMerchantHall = csData.Inst.GetBool(csWords.WEAPON_ROOM + i);
                    if (_ownInMerchantHall)
                    {
                        int _type = csData.Inst.GetInt(csWords.WEAPON_TYPE + i);
                        int _look = csData.Inst.GetInt(csWords.WEAPON_LOOK + i);
                        int _level = csData.Inst.GetInt(csWords.WEAPON_LEVEL + i);
                        int _plus = csData.Inst.GetInt(csWords.WEAPON_PLUS + i);
                        int _trait = csData.Inst.GetInt(csWords.WEAPON_TRAIT + i);
                        rowData += i + ":" +
                                    _type + ":" +
                                    _look + ":" +
                                    _level + ":" +
                                    _plus + ":" +
                                    _trait + "_";

                    }
                }
                rowData += "/";

                // The quantity count is bound to the length of csLookManager's miscQuantLbls
                // array.
                for (int i = 0; i < csLookManager.Inst.miscQuantLbls.Length; i++)
                {
                    rowData += csLookManager.Inst.MiscItemQuant[i].ToString() + "_";
                }

                rowData += "/";                
                // Both quest progress and pressed flags use the length of limitLbl as the quest
                // count, matching one another.
                for (int i = 0; i < csAchievement.Inst.limitLbl.Length; i++)
                {
                    rowData += csAchievement.Inst.GetQuestProgress(i) + "_";
                }

                rowData += "/";
                for (int i = 0; i < csAchievement.Inst.limitLbl.Length; i++)
                {
                    rowData += csAchievement.Inst.GetQuestPressed(i) + "_";
                }

                rowData += "/";

                // For each weapon kind and forge slot j, the number of forged flags grows with j's
                // band: 2 below ELF, 3 below WIZARD, 4 below FIGHTER, 5 below WARRIOR and 6
                // otherwise.
                for (int i = 0; i < (int)csWeaponMaker.ARMS.MAX; i++)
                {
                    for (int j = 0; j < (int)csWeaponMaker.HERO.MAX_FORGE; j++)
                    {
                        if (j < (int)csWeaponMaker.HERO.ELF)
                        {
                            for (int k = 0; k < 2; k++)
                            {
                                rowData += csWords.WEAPON_FORGED + i + j + k + ")" +
                                    csData.Inst.GetBool(csWords.WEAPON_FORGED + i + j + k) + "_";
                            }
                        }
                        else if (j < (int)csWeaponMaker.HERO.WIZARD)
                        {
                            for (int k = 0; k < 3; k++)
                            {
                                rowData += csWords.WEAPON_FORGED + i + j + k + ")" +
                                    csData.Inst.GetBool(csWords.WEAPON_FORGED + i + j + k) + "_";
                            }
                        }
                        else if (j < (int)csWeaponMaker.HERO.FIGHTER)
                        {
                            for (int k = 0; k < 4; k++)
                            {
                                rowData += csWords.WEAPON_FORGED + i + j + k + ")" +
                                    csData.Inst.GetBool(csWords.WEAPON_FORGED + i + j + k) + "_";
                            }
                        }

                        else if (j < (int)csWeaponMaker.HERO.WARRIOR)
                        {
                            for (int k = 0; k < 5; k++)
                            {
                                rowData += csWords.WEAPON_FORGED + i + j + k + ")" +
                                    csData.Inst.GetBool(csWords.WEAPON_FORGED + i + j + k) + "_";
                            }
                        }
                        else
                        {
                            for (int k = 0; k < 6; k++)
                            {
                                rowData += csWords.WEAPON_FORGED + i + j + k + ")" +
                                    csData.Inst.GetBool(csWords.WEAPON_FORGED + i + j + k) + "_";

                            }
                        }
                    }
                }

                // Closes the forged list and writes the literal False as field 19, which
                // LoadGameData skips.
                rowData += "/" + "False" + "/";
                for (int i = 0; i < (int)csGameController.HERO.MAX; i++)
                {
                    rowData += csWords.ABILITY + i + ")" +
                                    csData.Inst.GetInt(csWords.ABILITY + i) + "_";
                }

                rowData += "/";
                for (int i = 0; i < (int)csGameController.HERO.MAX; i++)
                {
                    rowData += csWords.AWAKENING + i + ")" +
                                    csData.Inst.GetInt(csWords.AWAKENING + i) + "_";
                }

                rowData += "/";
                rowData += csData.Inst.GetInt(csWords.FALLBACK) + "/";
                rowData += csData.Inst.GetInt(csWords.STARTING_POINT) + "/";
                rowData += csData.Inst.GetInt(csWords.EGG) + "/";

                // Costume entries start at hero 1, twelve per hero.
                for (int i = 1; i < (int)csGameController.HERO.MAX; i++)
                {
                    for (int j = 0; j < 12; j++)
                    {
                        rowData += csWords.COSTUME_UP + i + j + ")" + csData.Inst.GetInt(csWords.COSTUME_UP + i + j) + "_";
                    }
                }
                rowData += "/";
                

                // Guardian look is field 26, and the unlock list for guardians 1 to 4 is field 27,
                // the last one, with no closing '/'.
                rowData += csData.Inst.GetInt(csWords.GUARDIAN_LOOK) + "/";
                for (int i = 1; i < 5; i++)
                {
                    rowData += csWords.GUARDIAN_UNLOCK + i + ")" + csData.Inst.GetBool(csWords.GUARDIAN_UNLOCK + i) + "_"; 
                }


                // Encrypts the finished text, so the snapshot body is Base64.
                rowData = SaveEncypt(rowData);

                /// upload save game data to google play
                Texture2D cover = Resources.Load("snapshot") as Texture2D;

                // Attached for each save and detached again in ActionGameSaveResult when the
                // result arrives.
                GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
                // Creates or replaces the snapshot named by the package name, using the cover
                // image loaded from Resources.
                Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(csInfo.Inst.PKGName, "", cover, rowData, 0);
            }

        }
        catch
        {

        }
    }

    /// <summary>
    /// Detaches itself so each subscription handles one result. When the ad manager reports that
    /// closing is pending, the app quits only after the upload has answered.
    /// </summary>
    void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        if (csAdmobManager.Inst.isCloseReady)
        {
            Application.Quit();
        }
    }
    /// <summary>
    /// Submits only while connected, so a signed-out score is dropped; exceptions are swallowed.
    /// </summary>
    public void SummitScore(int score)
    {
        try
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                Singleton<GooglePlayManager>.Instance.SubmitScoreById(leaderboardID, score);
            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// When signed out, this starts a connection instead of showing anything, and the board opens
    /// on a later call.
    /// </summary>
    public void ShowLeaderBoards()
    {
        try
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(leaderboardID);
            }
            else
            {
                Singleton<GooglePlayConnection>.Instance.Connect();
            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// Same rule as ShowLeaderBoards: a signed-out call only starts a connection.
    /// </summary>
    public void ShowAchievement()
    {
        try
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
            }
            else
            {
                Singleton<GooglePlayConnection>.Instance.Connect();
            }
        }
        catch
        {

        }
    }
    /// <summary>
    /// Unlocks only an achievement whose state is REVEALED; hidden or already unlocked ones are
    /// left alone, and any exception is swallowed.
    /// </summary>
    public void UnlockAcheives(string str)
    {
        try
        {
            if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
            {
                if (Singleton<GooglePlayManager>.Instance.GetAchievement(str).State == GPAchievementState.STATE_REVEALED)
                {
                    Singleton<GooglePlayManager>.Instance.UnlockAchievementById(str);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// The 3DES key is the 16-byte MD5 hash of the public key string from the plugin settings, so a
    /// save decodes only where that string is the same. Encryption runs in ECB mode with the
    /// provider's default padding, and the ciphertext is returned as Base64.
    /// </summary>
    string SaveEncypt(string data)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] md5Bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(AndroidNativeSettings.Instance.base64EncodedPublicKey));
        byte[] datas = Encoding.UTF8.GetBytes(data);
        TripleDES dess = new TripleDESCryptoServiceProvider();

        dess.Key = md5Bytes;

        dess.Mode = CipherMode.ECB;

        ICryptoTransform encryptor = dess.CreateEncryptor();

        //加密后的 字节数组
        byte[] encryptoStr = encryptor.TransformFinalBlock(datas, 0, datas.Length);
        string ss = Convert.ToBase64String(encryptoStr);
        return ss;
    }

    /// <summary>
    /// Mirrors SaveEncypt with the same derived key and mode: Base64-decode, decrypt, then read the
    /// bytes as UTF-8.
    /// </summary>
    string LoadDecrpyt(string data)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] md5Bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(AndroidNativeSettings.Instance.base64EncodedPublicKey));
        byte[] datas = Convert.FromBase64String(data);
        TripleDES dess = new TripleDESCryptoServiceProvider();

        dess.Key = md5Bytes;

        dess.Mode = CipherMode.ECB;

        ICryptoTransform encryptor = dess.CreateDecryptor();

        byte[] decrpytoStr = encryptor.TransformFinalBlock(datas, 0, datas.Length);

        string realStr = Encoding.UTF8.GetString(decrpytoStr);
        return realStr;
    }
}
