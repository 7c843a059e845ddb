// Cloud save, store, ads, sharing and links, coupon, tutorial, test scripts;
// then the rules they rest on: the save row written and read back, the gem balance on restore, the sale prices.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Cloud save, store, ads, sharing, coupon, tutorial and scene one are driven through host
/// commands, and the tests check the printed logs, labels and saved prefs. SaveAndRestore sets out
/// the restore path in a fixed order: award gems, apply the test's values, save, run the after-save
/// step, switch to new prefs in the same services folder, start again and accept the restore
/// prompt. Anything done by `before` is in the snapshot; anything done by `between` is not.
/// NewPrefs changes only the prefs folder, so the Play Games and Tapjoy data in Play.Dir are shared
/// by both devices.
/// </summary>
public class ServicesTests
{
    static csGameController Gc => csGameController.Inst;
    static string Text(StringUID id) => Linguist.Inst.GetString(id);
    /// <summary>
    /// Counts an object as shown when GameObject.Find finds it.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    // What the game prints while it runs the given frames.
    static string Frames(int n) => Play.Do("frames " + n);

    // Another device of the same player: fresh prefs, the same services folder (Play Games, Tapjoy).
    static void NewPrefs()
    {
        // The folder sits inside Play.Dir, which stays the services folder.
        string prefs = Path.Combine(Play.Dir, "device2");
        Directory.CreateDirectory(prefs);
        Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefs);
    }

    // Saves to the Play Games stand-in, runs between (e.g. gems spent after the save), then starts a new
    // device (fresh prefs, the same services folder) and answers the restore prompt with LoadBtn.
    static void SaveAndRestore(Action before, Action between = null)
    {
        Play.Town(true, 60);
        Play.Do("click GameController ReceiveBossReward"); // 10 gems through Tapjoy
        before();
        // The save comes after `before`, so the snapshot holds its values.
        Play.Do("click GameData SaveGameData");
        // Runs after the save, so its effects are missing from the snapshot and show what a
        // restore replaces.
        between?.Invoke();
        Frames(2);
        NewPrefs();
        // The new prefs lack the save the services folder holds, so the start raises the restore
        // prompt.
        Play.Start(2, 60);
        Assert.True(csGooglePlay.isRestoring);
        Play.Do("click GameData LoadBtn");
        // The frames let the restored data load before the asserts.
        Frames(5);
    }

    // --- the game's features ---

    [Fact]
    public void CloudSaveRestoresProgressOnANewDevice()
    {
        SaveAndRestore(() =>
        {
            csData.Inst.Set(csWords.GOLD, 4321L);
            csData.Inst.Set(csWords.HERO_LEVEL + 0, 7);
            csData.Inst.Set(csWords.WEAPON_ROOM + 5, true);
            csData.Inst.Set(csWords.WEAPON_TYPE + 5, 2);
            csData.Inst.Set(csWords.WEAPON_LEVEL + 5, 9);
            csData.Inst.Set(csWords.HERO_LOOK + 3, 4);
            csData.Inst.Set(csWords.MEAT_GOLD, 6);
        }, () => Play.Do("click GoldenChest ConfirmGem 0")); // the 10 gems spent after the save

        Assert.Equal(4321L, csData.Inst.GetLong(csWords.GOLD));
        Assert.Equal(7, csData.Inst.GetInt(csWords.HERO_LEVEL + 0));
        Assert.True(csData.Inst.GetBool(csWords.WEAPON_ROOM + 5));
        Assert.Equal(2, csData.Inst.GetInt(csWords.WEAPON_TYPE + 5));
        Assert.Equal(9, csData.Inst.GetInt(csWords.WEAPON_LEVEL + 5));
        Assert.Equal(4, csData.Inst.GetInt(csWords.HERO_LOOK + 3));
        Assert.Equal(6, csData.Inst.GetInt(csWords.MEAT_GOLD));
        Assert.Equal(10, csData.Inst.Gem); // given back through Tapjoy
        Assert.False(csGooglePlay.isRestoring);
        // After the restore loads, the prologue scene is running.
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<csPrologue>());
    }

    [Fact]
    public void LeaderboardAchievementsAndSavedGamesGoThroughPlayGames()
    {
        Play.Town(true, 60);
        // The printed line carries the configured leaderboard id and a score of 0.
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: YOUR_LEADERBOARD_ID 0", Play.Do("click GameController LeaderboardBtn"));
        Assert.Contains("Play Games achievements unlocked", Play.Do("click GameController AchievementBtn"));
        Assert.Contains("saved games list", Play.Do("click GameController ShowSave"));
        Play.Town(false, 60);
        // Offline, Play Games prints a connection failure.
        Assert.Contains("connection failed: offline", Play.Do("click GameController LeaderboardBtn"));
    }

    [Fact]
    public void StoreShowsPricesAndAPurchaseAnswersUnpaid()
    {
        Play.Town(true, 60);
        // Pack 1 has no sale, so its own price shows with the dollar sign.
        Assert.Equal("$2.99", Play.Label("payLbls1"));
        Assert.Contains("payment declined", Play.Do("click GameController BuyGem 0"));
        Frames(2);
        // A declined payment leaves the gem count at 0.
        Assert.Equal(0, csData.Inst.Gem);
        Play.Town(false, 60);
        Play.Do("click GameController BuyGem 0");
        // Offline, a buy shows the store error.
        Assert.Equal(Text(StringUID.STORE_ERROR), Play.Label("infoLbl"));
    }

    [Fact]
    public void AdsAreNeverReadySoTheAngelPaysAGemAndTheGuardianComesWithoutAnAd()
    {
        Play.Town(true, 60);
        Play.Do("click Angel ShowAd");
        Assert.Equal(Text(StringUID.READY_TO_AD), Play.Label("infoLbl"));
        // The offer wall reports the balance as insufficient.
        Assert.Contains("InsufficientCurrency shown", Play.Do("click GameController ShowOfferWall"));

        Play.Do("click Angel Glow"); // what 70 s of a connected battle does
        Play.Do("click Angel AngelBtn");
        Frames(2);
        Assert.Equal(1, csData.Inst.Gem); // either roll pays 1 gem while no ad is ready

        Play.Do("click GuardianshipOfGK ShowADForPotion");
        Assert.True(csItemManager.Inst.GuardianEnabled);
        // The guardian time is stamped from the local clock in the saved time format.
        Assert.StartsWith(DateTime.Now.Year + ":", csData.Inst.GetString(csWords.GK_GUARDIANSHIP_TIME));
    }

    [Fact]
    public void SharesFailThroughTheStandInsLinksOpenAndRateIsSaved()
    {
        Play.Town(false, 60);
        Assert.Contains("Share not delivered", Play.Do("click Social ShareScoreWithNative"));
        Assert.Contains("Twitter sign-in failed", Play.Do("click Social ShareScoreWithTwitter"));
        Play.Do("click Social ShareScoreWithInsta");
        // The Instagram failure shows as a toast a frame later, not in the click's own output.
        Assert.Contains("Toast: Oops, post failed", Frames(2));
        Assert.Contains("OpenURL: http://studio.example/home", Play.Do("click Link Homepage"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=" + csInfo.Inst.PKGName, Play.Do("click Link GooglePlayStore"));

        // Rating opens the store's market link and saves the rate flag.
        Assert.Contains("OpenURL: market://details?id=" + csInfo.Inst.PKGName, Play.Do("click GameController RateBtn"));
        Assert.True(csData.Inst.GetBool(csWords.RATE));

        Play.Do("click GameController CreditBtn");
        Frames(5);
        // The credit box needs a few frames to open; a tap closes it.
        Assert.True(Gc.creditBox.activeSelf);
        Play.Do("tap");
        Assert.False(Gc.creditBox.activeSelf);
    }

    [Fact]
    public void CouponReadsTheTypedCode()
    {
        Play.Town(false, 60);
        csCoupon.Inst.mInput.value = "[b]42[/b]"; // what the player typed
        // Markup is stripped and the number is logged and kept as the coupon's boss.
        Assert.Contains("[Log] 42", Play.Do("click Coupon Enter"));
        Assert.Equal(42, csCoupon.Inst.boss);
        csCoupon.Inst.mInput.value = "";
        // An empty code leaves the last value in place.
        Play.Do("click Coupon Enter");
        Assert.Equal(42, csCoupon.Inst.boss);
    }

    [Fact]
    public void FirstRunOpensTheHelpOnceAndItsHandlersLeadOn()
    {
        Play.NewDevice();
        Play.Start(2);
        Assert.True(Active("HelpWindow"));
        Assert.Equal(csGameController.UI_STATE.WAIT, Gc.uState);
        // The tutorial is marked complete on the first start, which is why a later start opens no
        // help.
        Assert.True(csData.Inst.GetBool(csWords.TUTORIAL_COMPLETE));

        Play.Do("click BattleHelpBtn OnClick");
        Assert.False(Active("HelpWindow"));
        Play.Do("click Tutorial ShowBattleUI BattleUI");
        // With the battle UI shown the controller is idle, so the mercenary tutorial can begin.
        Assert.Equal(csGameController.UI_STATE.IDLE, Gc.uState);
        Play.Do("click Tutorial ActivateMerk"); // the mercenary window opens; the help follows on it
        Frames(2);
        // The mercenary window puts the UI in its side-panel state, where the next help panel
        // shows.
        Assert.Equal(csGameController.UI_STATE.LEFTRIGHT, Gc.uState);
        Assert.True(Active("RightTutorialPanel2"));

        Play.Start(2); // a later start of the same device
        Assert.False(Active("HelpWindow"));
    }

    [Fact]
    public void TestScriptsRunInSceneOne()
    {
        Play.NewDevice();
        // Seed 1 makes the scene's sprite count and positions repeat.
        Environment.SetEnvironmentVariable("GAME_SEED", "1");
        var log = new StringWriter();
        TextWriter old = Console.Out;
        // Console is swapped here rather than through Play.Do, because the log of the start itself
        // is needed.
        Console.SetOut(log);
        try { Play.Start(1, 20); }
        finally { Console.SetOut(old); Environment.SetEnvironmentVariable("GAME_SEED", null); }

        var sprites = UnityEngine.Object.FindObjectsOfType<tk2dSprite>();
        // The count and the sprite at x=290 hold for seed 1 after 20 frames.
        Assert.Equal(291, sprites.Length);
        Assert.Contains(sprites, s => s.transform.position.x == 290f);
        Assert.StartsWith("[Log] start", log.ToString());
        Assert.Contains("[Log] 0:99", log.ToString());
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<ParticleSystem>());
        // An exception during the scripts would be printed with this tag.
        Assert.DoesNotContain("[Exception]", log.ToString());
    }

    // --- the rules ---

    [Fact]
    public void EverySectionOfTheSaveRowReadsBack()
    {
        string[] meat = { csWords.MEAT_WEAPON_ATK, csWords.MEAT_MERC_ATK, csWords.MEAT_SLASH_CRITICAL, csWords.MEAT_MAGIC_ATK,
            csWords.MEAT_LUCKY, csWords.MEAT_GOLD, csWords.MEAT_HERO_COST, csWords.MEAT_MAGIC_COST, csWords.MEAT_POTION_Q,
            csWords.MEAT_MERC_COST, csWords.MEAT_MONTER_HP, csWords.MEAT_BOSS_HP };
        SaveAndRestore(() =>
        {
            // Each key gets a distinct value, 20 to 31, so two keys read back swapped would fail.
            for (int i = 0; i < meat.Length; i++) csData.Inst.Set(meat[i], 20 + i);
            csData.Inst.Set(csWords.MEAT, 33);
            csData.Inst.Set(csWords.IRON, 44);
            csData.Inst.Set(csWords.DISTANCE, 5000);
            csData.Inst.Set(csWords.NUMBER_OF_BOSS, 3);
            csData.Inst.Set(csWords.SKILL_LEVEL + 0, 12);
            csData.Inst.Set(csWords.HERO_EQUIP_WEAPON + 2, 7);
            csData.Inst.Set(csWords.HERO_LOOK_UNLOCK + 1 + 5, true);
            csData.Inst.Set(csWords.WEAPON_ROOM + 7, true);
            csData.Inst.Set(csWords.WEAPON_LOOK + 7, 11);
            csData.Inst.Set(csWords.WEAPON_PLUS + 7, 3);
            csData.Inst.Set(csWords.WEAPON_TRAIT + 7, 24);
            // The misc quantity is set on the look manager rather than in the prefs, and is read
            // back under MISC_QUANT + 4, so the save takes it from the manager.
            csLookManager.Inst.MiscItemQuant[4] = 8;
            csData.Inst.Set(csWords.WEAPON_FORGED + 3 + 9 + 4, true);
            csData.Inst.Set(csWords.ABILITY + 6, 2);
            csData.Inst.Set(csWords.AWAKENING + 5, 1);
            csData.Inst.Set(csWords.FALLBACK, 2);
            csData.Inst.Set(csWords.STARTING_POINT, 3);
            csData.Inst.Set(csWords.EGG, 17);
            csData.Inst.Set(csWords.COSTUME_UP + 4 + 11, 5);
            csData.Inst.Set(csWords.GUARDIAN_LOOK, 2);
            csData.Inst.Set(csWords.GUARDIAN_UNLOCK + 2, true);
        });

        // The twelve values 20..31 in key order.
        Assert.Equal(Enumerable.Range(20, 12), meat.Select(k => csData.Inst.GetInt(k)));
        Assert.Equal(33, csData.Inst.GetInt(csWords.MEAT));
        Assert.Equal(44, csData.Inst.GetInt(csWords.IRON));
        Assert.Equal(5000, csData.Inst.GetInt(csWords.DISTANCE));
        Assert.Equal(3, csData.Inst.GetInt(csWords.NUMBER_OF_BOSS));
        Assert.Equal(12, csData.Inst.GetInt(csWords.SKILL_LEVEL + 0));
        Assert.Equal(7, csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON + 2));
        Assert.True(csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + 1 + 5));
        Assert.Equal(new[] { 11, 3, 24 }, new[] { csWords.WEAPON_LOOK, csWords.WEAPON_PLUS, csWords.WEAPON_TRAIT }.Select(k => csData.Inst.GetInt(k + 7)));
        Assert.Equal(8, csData.Inst.GetInt(csWords.MISC_QUANT + 4));
        Assert.True(csData.Inst.GetBool(csWords.WEAPON_FORGED + 3 + 9 + 4));
        Assert.Equal(2, csData.Inst.GetInt(csWords.ABILITY + 6));
        Assert.Equal(1, csData.Inst.GetInt(csWords.AWAKENING + 5));
        Assert.Equal(new[] { 2, 3, 17 }, new[] { csWords.FALLBACK, csWords.STARTING_POINT, csWords.EGG }.Select(k => csData.Inst.GetInt(k)));
        Assert.Equal(5, csData.Inst.GetInt(csWords.COSTUME_UP + 4 + 11));
        Assert.Equal(2, csData.Inst.GetInt(csWords.GUARDIAN_LOOK));
        Assert.True(csData.Inst.GetBool(csWords.GUARDIAN_UNLOCK + 2));
    }

    [Fact]
    public void RestoreTakesBackGemsEarnedSinceTheSave()
    {
        // Ten more gems are earned after the save, yet the restore leaves the 10 the save
        // recorded.
        SaveAndRestore(() => { }, () => Play.Do("click GameController ReceiveBossReward"));
        Assert.Equal(10, csData.Inst.Gem);
    }

    [Fact]
    public void NoCloudSaveWhileTheRestorePromptStandsUntilPassBtn()
    {
        Play.Town(true, 60);
        // This first save is what the new device finds.
        Play.Do("click GameData SaveGameData");
        NewPrefs();
        Play.Start(2, 60); // a new device finds the save and asks
        Assert.True(csGooglePlay.isRestoring);
        // While the prompt stands, a save prints nothing with "saved".
        Assert.DoesNotContain("saved", Play.Do("click GameData SaveGameData"));
        Play.Do("click GameController PassBtn");
        // Passing declines the restore and lets saves run; the snapshot is named after the
        // package.
        Assert.Contains("snapshot " + csInfo.Inst.PKGName + " saved", Play.Do("click GameData SaveGameData"));
    }

    [Fact]
    public void SalePricesShowTheUndiscountedPriceAndTheLastPackIsNeverOnSale()
    {
        Play.Town(true, 60);
        // sale.txt: 20, 0, 10, 0, 30 percent; products.txt: 0.99, 2.99, 4.99, 9.99, 24.99, 39.99.
        string[] pay = { "1.24", "$2.99", "5.54", "$9.99", "35.70", "$39.99" };
        string[] sale = { "20% sale", "", "10% sale", "", "30% sale" };
        string[] after = { "$0.99", "", "$4.99", "", "$24.99" };
        Assert.Equal(pay, Enumerable.Range(0, 6).Select(i => Gc.payLbls[i].text));
        Assert.Equal(sale, Enumerable.Range(0, 5).Select(i => Gc.saleLbls[i].text));
        Assert.Equal(after, Enumerable.Range(0, 5).Select(i => Gc.afterLbls[i].text));
        // The cancel mark is shown exactly on the three sale packs.
        Assert.Equal(new[] { true, false, true, false, true }, Gc.cancels.Select(c => c.activeSelf));
    }

    [Fact]
    public void APaidPackGivesTheGemsItsSkuNamesAndCanBeBoughtAgain()
    {
        Play.Town(true, 60);
        Frames(2);
        int before = csData.Inst.Gem;
        for (int i = 0; i < 2; i++)
        {
            AndroidInAppPurchaseManager.TestPaysNextPurchase = true; // the test pays; the game never can
            Play.Do("click Pay Buy 1");
            Frames(3);
        }
        // Each paid pack 1 gives 300 gems, so two buys add 600.
        Assert.Equal(before + 600, csData.Inst.Gem);
    }
}
