/*
 * Sells gem-priced shop items and grants gold chests: an offline chest paid from the time since
 * the stored exit time, tiered gold and iron boxes, a random gold box, random weapons and
 * mercenaries, speed and fever boosts, awakening, dungeon entry and a roulette. A gem purchase
 * starts in SpendGem, which asks csTapjoy for the balance. CheckingGem then polls the csTapjoy
 * cash state each frame and calls ConfirmGem on success. ConfirmGem checks the price against
 * csData.Inst.Gem, grants the item, then deducts gems locally and through csTapjoy. Gold grants
 * add to csData.Inst.Gold, save it and play GenerateCoin for the coin animation.
 */
using UnityEngine;
using System.Collections;
using System;

public class csGoldenChest : MonoBehaviour
{
    public GameObject accChest;
    public Transform randomChestGemSprTf;

    public UILabel chest0Lbl;
    public UILabel chest1Lbl;
    public UILabel chest2Lbl;
    public UILabel goldFor300GemLbl;

    public UISprite feverTrun;

    /// <summary>
    /// One cached wait is reused for every coin step in GenerateCoin, so no new object is made per
    /// yield; coins appear 0.05 seconds apart.
    /// </summary>
    readonly WaitForSeconds wait005 = new WaitForSeconds( 0.05f );

    /// <summary>
    /// Assigned only in Awake, so Inst stays null for any caller that runs before this component
    /// wakes; there is no lazy lookup here.
    /// </summary>
    private static csGoldenChest inst = null;
    public static csGoldenChest Inst
    {
        get
        {
            return inst;
        }
    }

    #region UNITY
    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Each guard returns early and leaves accChest as it is. The chest is shown only when online,
    /// when the launch count is not 1, and when the offline reward has not yet been opened.
    /// </summary>
    void Start()
    {
        if ( !csInternet.isConnected )
        {
            return;
        }

        if ( 1 == csData.Inst.GetInt( csWords.NUMBEROFLAUNCH ) )
        {
            return;
        }

        if ( true == csData.Inst.IsOpened )
        {
            return;
        }

        accChest.SetActive( true );
    }
    #endregion

    #region MY GOLD BOX
    /// <summary>
    /// Tier amounts scale with the player's level-up cost: a cost of 50 gives 500, 5500 and 60000
    /// gold. The purchase prompt shows the range from the tier 0 amount to the tier 1 amount.
    /// </summary>
    public void GoldBoxUpdate()
    {
        long tier0Gold = Get1TierGold();
        long tier1Gold = Get2TierGold();
        long tier2Gold = Get3TierGold();

        chest0Lbl.text = ( LanguageUID.ENGLISH == Linguist.Inst.currentLanguage ) ? tier0Gold + " gold" : tier0Gold + " 금화";
        chest1Lbl.text = ( LanguageUID.ENGLISH == Linguist.Inst.currentLanguage ) ? tier1Gold + " gold" : tier1Gold + " 금화";
        chest2Lbl.text = ( LanguageUID.ENGLISH == Linguist.Inst.currentLanguage ) ? tier2Gold + " gold" : tier2Gold + " 금화";
        goldFor300GemLbl.text = ( LanguageUID.ENGLISH == Linguist.Inst.currentLanguage ) ? "Do you want to buy a golden chest [ffff00](" + tier0Gold + "~" + tier1Gold + " gold[-])?" : "황금 상자 [ffff00](" + tier0Gold + "~" + tier1Gold + " 금화)[-]를 구입하시겠습니까?";
    }

    /// <summary>
    /// Returned as long, so the multiplied level-up cost is carried in 64 bits.
    /// </summary>
    public long Get1TierGold()
    {
        return csData.Inst.GetPlayerLevelupCost() * 10;
    }

    public long Get2TierGold()
    {
        return csData.Inst.GetPlayerLevelupCost() * 110;
    }

    long Get3TierGold()
    {
        return csData.Inst.GetPlayerLevelupCost() * 1200;
    }

    /// <summary>
    /// Sets IsOpened first, so Start will not show the chest again, and hides the chest before
    /// paying out.
    /// </summary>
    public void GoldAccumulatedWhenLeave()
    {
        csData.Inst.IsOpened = true;

        accChest.SetActive( false );

        string prevTimeLeft = csData.Inst.GetString( csWords.EXIT_TIME );
        // EXIT_TIME must hold six colon-separated integers in year, month, day, hour, minute,
        // second order. A missing field throws IndexOutOfRangeException, and a non-numeric field
        // makes int.Parse throw before any gold is granted.
        string[] exitTimeParts = prevTimeLeft.Split( ':' );
        DateTime exitTime = new DateTime( int.Parse( exitTimeParts[0] ), int.Parse( exitTimeParts[1] ), int.Parse( exitTimeParts[2] ), int.Parse( exitTimeParts[3] ), int.Parse( exitTimeParts[4] ), int.Parse( exitTimeParts[5] ) );

        // The span is negative when the current time is earlier than the exit time; the loop below
        // still yields a quotient of 1 in that case.
        TimeSpan span = csTimer.Inst.GetCurrentTime() - exitTime;

        int quotient = 0;
        double minutes = span.TotalMinutes;

        // Caps the counted minutes, so at most 417 reward steps come out of the loop below.
        if ( minutes > 86400 )
        {
            minutes = 86400;
        }

        // Subtracts 0, 1, 2, ... in turn, so quotient becomes the smallest k with k(k-1)/2 greater
        // than minutes, growing roughly with the square root of the time away. For 10 minutes: 10,
        // 9, 7, 4, 0, -5 gives a quotient of 6; for 0 minutes it gives 2. At the 86400 cap it
        // stops at 417, well under the 1000 iterations allowed.
        for ( int i = 0; i < 1000; ++i )
        {
            minutes = minutes - i;
            quotient++;

            if ( minutes < 0 )
            {
                break;
            }
        }

        // The key is csWords.HERO_LEVEL joined with "0", so the stored hero level picks the
        // per-monster gold used as the unit reward.
        int heroLev = csData.Inst.GetInt( csWords.HERO_LEVEL + 0 );
        long gold = csSpawn.Inst.GetMonsterGold( heroLev );
        // With goldBuff at 0 the multiplier is 1, so the rounding step returns the same gold
        // through a float and an int.
        float goldBuff = 0;

        gold = ( long )Mathf.RoundToInt( gold * ( 1 + goldBuff ) );

        // The payout is steps times per-monster gold: 6 steps at 25 gold give 150.
        long awayGold = ( long )quotient * gold;
        csGameController.Inst.DisplayAward( 0, awayGold );

        // The in-memory total is changed first and then written under the GOLD key; GoldUpdate
        // refreshes the display from it.
        csData.Inst.Gold += awayGold;
        csData.Inst.Set( csWords.GOLD, csData.Inst.Gold );

        csGameController.Inst.GoldUpdate();

        StartCoroutine( GenerateCoin( awayGold, accChest.transform ) );
    }
    #endregion

    #region RANDOM + GOLD BOX
    /// <summary>
    /// A 92 percent roll pays 9 to 10 times the level-up cost, and the other 8 percent pays 100 to
    /// 110 times. The float result is truncated to long. With a cost of 50, that is 450 to 500 or
    /// 5000 to 5500 gold.
    /// </summary>
    public void OpenRandomGoldChest( Transform tf )
    {
        float rank = UnityEngine.Random.Range( 0f, 1f );
        float gold = 0;

        if ( rank < 0.92f )
        {
            gold = UnityEngine.Random.Range( ( float )( csData.Inst.GetPlayerLevelupCost() * 9 ), ( float )( csData.Inst.GetPlayerLevelupCost() * 10 ) );
        }
        else
        {
            gold = UnityEngine.Random.Range( ( float )( csData.Inst.GetPlayerLevelupCost() * 100 ), ( float )( csData.Inst.GetPlayerLevelupCost() * 110 ) );
        }

        long goldValue = ( long )gold;

        csGameController.Inst.DisplayAward( 0, goldValue );

        csData.Inst.Gold += goldValue;
        csData.Inst.Set( csWords.GOLD, csData.Inst.Gold );
        csGameController.Inst.GoldUpdate();

        StartCoroutine( GenerateCoin( goldValue, tf ) );
    }

    /// <summary>
    /// Only animates the coins; the gold was already credited by the caller. Each step picks a coin
    /// size from the gold still left and subtracts twice that size's threshold. It stops when
    /// nothing is left or after 26 coins. For 25000: size 3 leaves 5000, then three size-2 coins
    /// leave 3000, 1000 and -1000, so 4 coins appear.
    /// </summary>
    public IEnumerator GenerateCoin( long gold, Transform tf )
    {
        int repeat = 0;
        while ( true )
        {
            // Both exit paths run the same cleanup: the daily reward chest sprite is hidden, and
            // the Xmas reward is reset if its chest sprite is showing.
            if ( repeat > 25 )
            {
                if ( true == csDailyReward.Inst.greatChestSpr.gameObject.activeSelf )
                {
                    csDailyReward.Inst.greatChestSpr.gameObject.SetActive( false );
                }

                if ( true == csXmasReward.Inst.greatChestSpr.gameObject.activeSelf )
                {
                    csXmasReward.Inst.Init();
                }

                break;
            }

            if ( gold <= 0 )
            {
                if ( true == csDailyReward.Inst.greatChestSpr.gameObject.activeSelf )
                {
                    csDailyReward.Inst.greatChestSpr.gameObject.SetActive( false );
                }

                if ( true == csXmasReward.Inst.greatChestSpr.gameObject.activeSelf )
                {
                    csXmasReward.Inst.Init();
                }

                break;
            }

            if ( gold >= 100000 )
            {
                csHUDManager.Inst.RewardCoinUpdate( tf.position, 4 );
                gold -= 200000;
            }
            else if ( gold >= 10000 )
            {
                csHUDManager.Inst.RewardCoinUpdate( tf.position, 3 );
                gold -= 20000;
            }
            else if ( gold >= 1000 )
            {
                csHUDManager.Inst.RewardCoinUpdate( tf.position, 2 );
                gold -= 2000;
            }
            else if ( gold >= 100 )
            {
                csHUDManager.Inst.RewardCoinUpdate( tf.position, 1 );
                gold -= 200;
            }
            else if ( gold > 0 )
            {
                csHUDManager.Inst.RewardCoinUpdate( tf.position, 0 );
                gold -= 20;
            }

            repeat++;

            yield return wait005;
        }
    }
    #endregion

    #region GEM FUNCTION
    /// <summary>
    /// Does nothing if a balance check is already pending (CHECK), so repeated taps do not stack
    /// checks. The state is set to CHECK before the balance request so that guard applies at once.
    /// </summary>
    public void SpendGem( int i )
    {
        if ( false == csInternet.isConnected )
        {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            csGameController.Inst.ShowInfoMessege( StringUID.INTERNET_REACHABLITY );
            return;
        }

        if ( csTapjoy.CASH_CHECK.CHECK == csTapjoy.Inst.cashCheck )
        {
            return;
        }

        csTapjoy.Inst.cashCheck = csTapjoy.CASH_CHECK.CHECK;
        csTapjoy.Inst.GetCurrencyBalance();

        AndroidNativeUtility.ShowPreloader( string.Empty, Linguist.Inst.GetString( StringUID.CHECK_GEM ) );
        // Started by name, so the single int argument is passed through StartCoroutine's object
        // parameter.
        StartCoroutine( "CheckingGem", i );
    }

    /// <summary>
    /// The button's GameObject name must be the option number; a non-numeric name makes int.Parse
    /// throw.
    /// </summary>
    public void SpendGemBtn( GameObject go )
    {
        int i = int.Parse( go.name );

        SpendGem( i );
    }

    /// <summary>
    /// Waits frame by frame until the cash state changes to SUCCESS or FAIL outside this class. The
    /// preloader is hidden in both cases, and only SUCCESS goes on to ConfirmGem.
    /// </summary>
    IEnumerator CheckingGem( int i )
    {
        while ( true )
        {
            if ( csTapjoy.CASH_CHECK.SUCCESS == csTapjoy.Inst.cashCheck )
            {
                AndroidNativeUtility.HidePreloader();
                ConfirmGem( i );
                break;
            }
            else if ( csTapjoy.CASH_CHECK.FAIL == csTapjoy.Inst.cashCheck )
            {
                AndroidNativeUtility.HidePreloader();
                AndroidMessage.Create( string.Empty, Linguist.Inst.GetString( StringUID.FAIL_GEM ) );
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Each case compares csData.Inst.Gem with its own price and returns early when it is short, so
    /// nothing is spent. An index with no case, or case 3 when FULL_SPEED is already past 1, leaves
    /// gemPrice at 0, so zero gems are spent and the sound still plays.
    /// </summary>
    public void ConfirmGem( int i )
    {
        int gemPrice = 0;

        switch ( i )
        {
            case 0:
                gemPrice = csData.Inst.GemFor1TierGold;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

                // This gold variable is scoped to the whole switch block, so cases 1 and 7 assign
                // it without declaring it; moving this declaration would break them.
                long gold = Get1TierGold();
                csGameController.Inst.DisplayAward( 0, gold );

                csData.Inst.Gold += gold;
                csData.Inst.Set( csWords.GOLD, csData.Inst.Gold );
                csGameController.Inst.GoldUpdate();
                break;

            case 1:
                gemPrice = csData.Inst.GemFor2TierGold;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

                gold = Get2TierGold();
                csGameController.Inst.DisplayAward( 0, gold );

                csData.Inst.Gold += gold;
                csData.Inst.Set( csWords.GOLD, csData.Inst.Gold );
                csGameController.Inst.GoldUpdate();
                break;

            case 2:
                gemPrice = csData.Inst.GemForGoldWeapon;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

            {
                // A 95 percent roll gives looks 7 to 9, and otherwise 10 to 13, since the int
                // Range upper bound is exclusive. The type is uniform over the values below
                // WEAPON_TYPE.END.
                float rank = UnityEngine.Random.Range( 0f, 1f );
                int weaponRoomID = csNPCManager.Inst.GetWeaponEmptyRoomID();
                int randWeaponType = UnityEngine.Random.Range( 0, (int)WEAPON_TYPE.END );
                int randWeaponLook = 0;

                if ( rank < 0.95f )
                {
                    randWeaponLook = UnityEngine.Random.Range( 7, 10 );
                }
                else
                {
                    randWeaponLook = UnityEngine.Random.Range( 10, 14 );
                }
                int randWeaponPlus = csData.Inst.GetWeaponPlus( randWeaponLook );
                int randWeaponTrait = csData.Inst.GetWeaponTrait( randWeaponType, randWeaponLook );

                // The forged flag is read before it is set below, so ForgeEnd receives whether
                // this exact type, look and plus combination existed before this purchase.
                bool isAlreadyForged = csData.Inst.GetBool( csWords.WEAPON_FORGED + randWeaponType + randWeaponLook + randWeaponPlus );

                // The new weapon fills the empty room returned by GetWeaponEmptyRoomID, and each
                // attribute key is suffixed with that room ID.
                csData.Inst.Set( csWords.WEAPON_ROOM + weaponRoomID, true );
                csData.Inst.Set( csWords.WEAPON_TYPE + weaponRoomID, randWeaponType );
                csData.Inst.Set( csWords.WEAPON_LOOK + weaponRoomID, randWeaponLook );
                csData.Inst.Set( csWords.WEAPON_PLUS + weaponRoomID, randWeaponPlus );
                csData.Inst.Set( csWords.WEAPON_TRAIT + weaponRoomID, randWeaponTrait );

                csWeaponManager.Inst.hammerAni.Play();
                csWeaponManager.Inst.forgeBtn.SetActive( false );

                string weaponSprName = ( ( WEAPON_TYPE )randWeaponType ).ToString().ToLower() + randWeaponLook;
                string explain = csInfo.Inst.GetWhosWeapon( randWeaponType );
                explain = explain + ( ( LanguageUID.ENGLISH == Linguist.Inst.currentLanguage ) ? "[0080FF] only[-]" : "[0080FF] 전용[-]" );
                explain = explain + "\r\n[FE2E64]" + csInfo.Inst.GetWeaponName( randWeaponType, randWeaponLook ) + "[-]";
                explain = explain + "\r\n" + csInfo.Inst.GetWeaponTraitString( randWeaponTrait );

                csWeaponManager.Inst.forgeExplainLbl.text = ( LanguageUID.ENGLISH == Linguist.Inst.currentLanguage ) ? Linguist.Inst.GetString( StringUID.FORGING ) : "무기를 제작 중입니다";
                StartCoroutine( csWeaponManager.Inst.ForgeEnd( isAlreadyForged, weaponSprName, csData.Inst.GetWeaponStar( randWeaponLook ), randWeaponPlus, explain ) );

                if ( false == isAlreadyForged )
                {
                    // Packs the weapon as type*1000 + look*10 + plus: type 2, look 9, plus 1 gives
                    // 2091.
                    int weaponID = randWeaponType * 1000 + randWeaponLook * 10 + randWeaponPlus;
                    csGameController.Inst.SetWhitePageInWeaponBestiary( weaponID );
                    csData.Inst.Set( csWords.WEAPON_FORGED + randWeaponType + randWeaponLook + randWeaponPlus, true );
                }
            }

                break;

            case 3:
                // The speed level steps from 0 to 1 at the 2x price, then from 1 to 2 at the 3x
                // price.
                if ( 0 == csData.Inst.GetInt( csWords.FULL_SPEED ) )
                {
                    gemPrice = csData.Inst.GemFor2xSpeed;
                    if ( csData.Inst.Gem < gemPrice )
                    {
                        csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                        csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                        return;
                    }

                    csData.Inst.Set( csWords.FULL_SPEED, 1 );
                    csGameController.Inst.CashArrange();
                }
                else if ( 1 == csData.Inst.GetInt( csWords.FULL_SPEED ) )
                {
                    gemPrice = csData.Inst.GemFor3xSpeed;
                    if ( csData.Inst.Gem < gemPrice )
                    {
                        csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                        csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                        return;
                    }

                    csData.Inst.Set( csWords.FULL_SPEED, 2 );
                    csGameController.Inst.CashArrange();
                }
                break;

            case 4:      // fever 2x
                gemPrice = csData.Inst.GemForFever;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

                FeverDouble();
                break;

            case 5:      // awakening
            {
                // The price depends on the current class's awakening level, and the stored level
                // then goes up by one.
                int lookLev = csData.Inst.GetInt( csWords.AWAKENING + csBookManager.Inst.ClassType );
                gemPrice = csData.Inst.GetAwakeningPrice( lookLev, csBookManager.Inst.ClassType );
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

                csData.Inst.Set( csWords.AWAKENING + csBookManager.Inst.ClassType, lookLev + 1 );

                csBookManager.Inst.AwakeningUpdate();
                csBookManager.Inst.SetUpgrade();
            }
                break;

            case 6:         // random gold box
                gemPrice = csData.Inst.GemForRandomGoldBox;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

                // Coins from this purchase fly out from randomChestGemSprTf, not the offline
                // chest.
                OpenRandomGoldChest( randomChestGemSprTf );
                break;

            case 7:         // 3tier gold box
                gemPrice = csData.Inst.GemFor3TierGold;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

                gold = Get3TierGold();
                csGameController.Inst.DisplayAward( 0, gold );

                csData.Inst.Gold += gold;
                csData.Inst.Set( csWords.GOLD, csData.Inst.Gold );
                csGameController.Inst.GoldUpdate();
                break;

            case 8:         // 1tier iron box
                gemPrice = csData.Inst.GemFor1TierIron;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

            {
                int iron = 100;
                // The award shows only the bought amount; the stored IRON total is then added,
                // saved and shown on the label.
                csGameController.Inst.DisplayAward( 3, iron );
                iron += csData.Inst.GetInt( csWords.IRON );
                csData.Inst.Set( csWords.IRON, iron );
                csWeaponManager.Inst.IronLabelUpdate( iron );
            }
                break;

            case 9:         // 2tier iron box
                gemPrice = csData.Inst.GemFor2TierIron;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

            {
                int iron = 1100;
                csGameController.Inst.DisplayAward( 3, iron );
                iron += csData.Inst.GetInt( csWords.IRON );
                csData.Inst.Set( csWords.IRON, iron );
                csWeaponManager.Inst.IronLabelUpdate( iron );
            }
                break;

            case 10:         // 3tier iron box
                gemPrice = csData.Inst.GemFor3TierIron;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

            {
                int iron = 12000;
                csGameController.Inst.DisplayAward( 3, iron );
                iron += csData.Inst.GetInt( csWords.IRON );
                csData.Inst.Set( csWords.IRON, iron );
                csWeaponManager.Inst.IronLabelUpdate( iron );
            }
                break;

            case 11:        // mercenary contract
                gemPrice = csData.Inst.GemForMercenary;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

            {
                int randMercLook = 0;
                // Starts at 1, so class type 0 is never drawn.
                int randMercType = UnityEngine.Random.Range( 1, (int)CLASS_TYPE.END );
                float rank = UnityEngine.Random.Range( 0f, 1f );

                // The grade rolls are 60 percent rare, 37 percent epic and 3 percent legend. The
                // look is any integer from the list's first element to its last, inclusive because
                // of the +1.
                if ( rank < 0.60f )
                {
                    randMercLook = UnityEngine.Random.Range( csInfo.Inst.RareList[ 0 ], csInfo.Inst.RareList[ csInfo.Inst.RareList.Count - 1 ] + 1 );
                }
                else if ( rank < 0.97f )
                {
                    randMercLook = UnityEngine.Random.Range( csInfo.Inst.EpicList[ 0 ], csInfo.Inst.EpicList[ csInfo.Inst.EpicList.Count - 1 ] + 1 );
                }
                else
                {
                    randMercLook = UnityEngine.Random.Range( csInfo.Inst.LegendList[ 0 ], csInfo.Inst.LegendList[ csInfo.Inst.LegendList.Count - 1 ] + 1 );
                }

                bool isAlreadyUnlocked = csData.Inst.GetBool( csWords.HERO_LOOK_UNLOCK + randMercType + randMercLook );

                Color mercColor = csInfo.Inst.GetMercGradeColor( randMercLook );
                // The flash takes the grade color at alpha 0.375.
                csLookManager.Inst.bbokiFlash.startColor = new Color( mercColor.r, mercColor.g, mercColor.b, 0.375f );
                csLookManager.Inst.bbokiFlash.Play();
                csLookManager.Inst.bbobkiConfirmBtn.SetActive( false );

                string mercSprName = ( ( CLASS_TYPE )randMercType ).ToString().ToLower() + randMercLook;
                string explain = csInfo.Inst.GetWhosWeapon( randMercType );
                explain = explain + "\r\n" + csInfo.Inst.GetMercGradeLabelColor( randMercLook );
                explain = explain + "\r\n" + csInfo.Inst.GetMercTraitString( randMercLook );
                StartCoroutine( csLookManager.Inst.VoteEnd( isAlreadyUnlocked, csData.Inst.GetMercStar( randMercLook ), mercSprName, explain ) );

                if ( false == isAlreadyUnlocked )
                {
                    csData.Inst.Set( csWords.HERO_LOOK_UNLOCK + randMercType + randMercLook, true );
                    // Packs the mercenary as type*1000 + look*10: type 3, look 12 gives 3120.
                    int mercID = randMercType * 1000 + randMercLook * 10;
                    csGameController.Inst.SetWhitePageInMercBestiary( mercID );
                }
            }
                break;

            case 12:
                gemPrice = csData.Inst.GemForLair;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

                // The dungeon flag is set before the restart so the restarted game can read it.
                csData.Inst.IntoDungeon = true;
                csGameController.Inst.RestartBtn();
                break;

            case 13:
                gemPrice = csData.Inst.GemForXmas;
                if ( csData.Inst.Gem < gemPrice )
                {
                    csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GEM );
                    csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                    return;
                }

                csXmasReward.Inst.Rouletting();

                break;
        }


        // Reached only after a case breaks; every early return skips both the local deduction and
        // the csTapjoy spend.
        csData.Inst.Gem -= gemPrice;

        csTapjoy.Inst.SpendCurrency( gemPrice );        

        csGameController.Inst.PlaySound( 5 );   // upgrader sound
    }

    /// <summary>
    /// Also used by case 4 after the gem check; it switches the fever sprite to "greendot".
    /// </summary>
    public void FeverDouble()
    {
        csMove.Inst.SetFeverDouble();

        feverTrun.spriteName = "greendot";
    }
    #endregion
}
