// The gem shop, time rewards, daily reward, quests, Christmas roulette, bestiary; then the rules they
// rest on: the gem-check states, the gold-while-away formula, the reward rolls' branches, the quest goals.
// Gems come only the way the game gives them: csGameController.ReceiveBossReward awards 10 through Tapjoy.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the gem shop, time rewards, daily chest, quests, Christmas roulette and bestiary through
/// host commands, then checks the game's stores and labels. Each test starts on a new device,
/// usually through Town, which seeds the game's random rolls only for that first start; Restart
/// starts again on the same prefs. Gems tops up the Tapjoy balance with boss rewards, and Buy
/// clicks a gem-shop product. Stock takes a snapshot of five resources, and Paid compares it with
/// an earlier one against the amounts each reward branch may pay. Balance reads the Tapjoy balance
/// from a file in Play.Dir, so it only works after Play.NewDevice.
/// </summary>
public class RewardTests
{
    static csData Data => csData.Inst;
    /// <summary>
    /// Refusals such as a short balance or no ad show here, so tests compare this text with the
    /// localised string.
    /// </summary>
    static string Info => csGameController.Inst.infoLbl.text;
    /// <summary>
    /// A device that was never given gems has no balance file yet and reads as 0; a file that does
    /// not hold a plain integer makes int.Parse throw.
    /// </summary>
    static int Balance => int.Parse(File.Exists(BalanceFile) ? File.ReadAllText(BalanceFile) : "0");
    static string BalanceFile => Path.Combine(Play.Dir, "tapjoy_balance.txt");

    // A new device in town, after the Tapjoy announcement has come and gone.
    static void Town(bool online = true, int seed = 1)
    {
        Play.NewDevice(online);
        // The seed is set only around this first start, so the later starts from Restart run
        // unseeded.
        Environment.SetEnvironmentVariable("GAME_SEED", seed.ToString());
        Play.Start(2, 60);
        Environment.SetEnvironmentVariable("GAME_SEED", null);
        // Closes the first-run help so the town UI answers the clicks that follow.
        Play.Do("click Tutorial ShowBattleUI BattleUI");
    }

    static void Restart()
    {
        // Prefs are kept because NewDevice is not called, so the new run reads what the last run
        // saved.
        Play.Start(2, 60);
        Play.Do("click Tutorial ShowBattleUI BattleUI");
    }

    static void Gems(int n)
    {
        // Each boss reward gives 10 gems, so n is rounded up to a multiple of 10: n=15 gives two
        // clicks and 20 gems, and n=0 gives none.
        for (int i = 0; i < n; i += 10) Play.Do("click GameController ReceiveBossReward");
        Engine.Run(2);
    }

    static string Buy(int product)
    {
        // Returns the printed log so a test can check whether Tapjoy was called at all.
        string log = Play.Do("click GoldenChest SpendGemBtn " + product);
        Engine.Run(3);
        return log;
    }

    // What a reward can pay: gold, iron, meat, gems (the Tapjoy balance), eggs.
    static long[] Stock() => new long[] { Data.Gold, Data.GetInt(csWords.IRON), Data.GetInt(csWords.MEAT), Balance, Data.GetInt(csWords.EGG) };

    // Which one stock a reward paid, checked against the amounts its branch may pay; -1 if none or more than one.
    static int Paid(long[] before, long[][] ranges)
    {
        // The change in each stock since the snapshot.
        long[] d = Stock().Zip(before, (a, b) => a - b).ToArray();
        int[] changed = Enumerable.Range(0, d.Length).Where(i => d[i] != 0).ToArray();
        // Nothing paid, or two stocks moved at once, counts as no valid reward.
        if (changed.Length != 1) return -1;
        int k = changed[0];
        // ranges[k] holds inclusive lo,hi pairs, and null means the branch may not pay that stock
        // at all. For example, iron {10, 24} with a change of 15 returns 1, and a change of 9
        // returns -1.
        return ranges[k] != null && Enumerable.Range(0, ranges[k].Length / 2).Any(j => d[k] >= ranges[k][2 * j] && d[k] <= ranges[k][2 * j + 1]) ? k : -1;
    }

    static long[] GoldChest()
    {
        // Two inclusive gold bands scale with the level-up cost: with c=50 they are 449..500 and
        // 4999..5500.
        long c = Data.GetPlayerLevelupCost();
        return new[] { 9 * c - 1, 10 * c, 100 * c - 1, 110 * c };
    }

    // The daily chest: a gold chest, 10-24 iron, 1-3 meat, or 5 gems (iron again when offline).
    static long[][] DailyRanges(bool online) => new[] { GoldChest(), new long[] { 10, 24 }, new long[] { 1, 3 }, online ? new long[] { 5, 5 } : null, null };

    /// <summary>
    /// Fields are unpadded and seconds are truncated, matching stored values such as
    /// "2020:1:1:0:0:0".
    /// </summary>
    static string Stamp(DateTime x) => x.Year + ":" + x.Month + ":" + x.Day + ":" + x.Hour + ":" + x.Minute + ":" + x.Second;

    /// <summary>
    /// Weapon rooms are flags 0..99; comparing two snapshots shows which room a forge filled.
    /// </summary>
    static int[] Rooms() => Enumerable.Range(0, 100).Where(i => Data.GetBool(csWords.WEAPON_ROOM + i)).ToArray();

    /// <summary>
    /// Reads a bestiary page's text under BestiaryBox; tests show the box before reading.
    /// </summary>
    static UILabel Page(string path) => GameObject.Find("BestiaryBox").transform.Find(path + "/Text").GetComponent<UILabel>();

    // --- the game's features ---

    [Fact]
    public void GemShopGrantsTheProductAndTakesItsPriceOrRefusesWhenShort()
    {
        Town();
        // Ten gems take one boss reward.
        Gems(10);
        Assert.Equal(10, Balance);
        long gold = Data.Gold;
        // Product 0 costs 10 gems and gives ten level-ups' worth of gold.
        Buy(0);
        Assert.Equal(gold + 10 * Data.GetPlayerLevelupCost(), Data.Gold);
        Assert.Equal(0, Balance);
        Assert.Equal("0", csGameController.Inst.gemLbl.text);

        // Now the balance is 0, so the same buy is refused and gold stays put.
        Buy(0);
        Assert.Equal(Linguist.Inst.GetString(StringUID.NOT_ENOUGH_GEM), Info);
        Assert.Equal(gold + 10 * Data.GetPlayerLevelupCost(), Data.Gold);
    }

    [Fact]
    public void GoldWhileAwayBeginnerCountdownAndGuardianBuffFollowTheServerTime()
    {
        Town();
        Play.Do("click GameController ShowRightWindow MercWindow");
        // No ad is ever ready, yet the guardian buff still starts.
        Play.Do("click GuardianshipOfGK ShowADForPotion");
        Engine.Run(31);
        // casheTfs[1] shows the beginner pack's countdown, which starts at 24 hours.
        TimeSpan left = TimeSpan.Parse(csGameController.Inst.casheTfs[1].GetComponent<UILabel>().text);
        Assert.InRange(left, new TimeSpan(23, 59, 0), new TimeSpan(24, 0, 0));
        left = TimeSpan.Parse(csGuardianshipOfGK.Inst.guardianshipLbl.text);
        Assert.InRange(left, new TimeSpan(2, 59, 0), new TimeSpan(3, 0, 0));
        Assert.True(csItemManager.Inst.GuardianEnabled);

        // Ten minutes away: six payouts of a monster's gold; the pack's 24 h and the buff's 3 h are over.
        DateTime now = csTimer.Inst.GetCurrentTime();
        // The extra half minute keeps the away time clear of a payout boundary, so it yields
        // exactly six payouts.
        Data.Set(csWords.EXIT_TIME, Stamp(now.AddMinutes(-10.5)));
        Data.Set(csWords.FIRST_PLAY_TIME, Stamp(now.AddHours(-24).AddMinutes(-1)));
        Data.Set(csWords.GK_GUARDIANSHIP_TIME, Stamp(now.AddHours(-3).AddMinutes(-1)));
        // The new run reads the three backdated times from the save.
        Restart();
        Assert.True(csGoldenChest.Inst.accChest.activeSelf);
        long gold = Data.Gold;
        Play.Do("click GoldenChest GoldAccumulatedWhenLeave");
        // The payout unit is a monster's gold at hero 0's level.
        Assert.Equal(gold + 6 * csSpawn.Inst.GetMonsterGold(Data.GetInt(csWords.HERO_LEVEL + 0)), Data.Gold);
        Assert.False(csGoldenChest.Inst.accChest.activeSelf);
        Assert.False(csGameController.Inst.casheTfs[1].gameObject.activeSelf);
        Assert.Equal("", csGuardianshipOfGK.Inst.guardianshipLbl.text);
        Assert.False(csItemManager.Inst.GuardianEnabled);
    }

    [Fact]
    public void DailyChestComesWithTheAnnouncementAndPaysOneOfItsRewards()
    {
        Town();
        Assert.True(csDailyReward.Inst.chest.activeSelf);
        Assert.True(Data.GetBool(csWords.DAILY));
        long[] before = Stock();
        Play.Do("click DailyReward OpenDailyRewardChest");
        Engine.Run(45);
        Assert.False(csDailyReward.Inst.chest.activeSelf);
        Assert.False(Data.GetBool(csWords.DAILY));
        // Paid must find exactly one stock moved, within one of the daily chest's ranges.
        Assert.NotEqual(-1, Paid(before, DailyRanges(true)));
    }

    [Fact]
    public void AFinishedQuestFillsItsBarAndPaysThroughTheDailyChest()
    {
        Town();
        Gems(100);
        // Buy(11) is the mercenary contract; a goal of 1 means one purchase completes quest 13.
        Buy(11);                                 // a mercenary contract: a new look, quest 13 (goal 1) done
        Engine.Run(31);
        Play.Do("click Achievement QuestUpdate");
        csAchievement q = csAchievement.Inst;
        // Quest 13 is full while quest 0 has not moved; the exclamation marks a claimable quest.
        Assert.Equal("1/1", q.limitLbl[13].text);
        Assert.Equal(1f, q.frontBars[13].fillAmount);
        Assert.Equal("0/100", q.limitLbl[0].text);
        Assert.True(q.exclamation.activeSelf);

        long[] before = Stock();
        // Claiming pays through the daily chest and doubles the goal to 2, so 1 of 2 shows a half
        // bar.
        Play.Do("click Achievement QuestBtn 13");
        Engine.Run(45);
        Assert.NotEqual(-1, Paid(before, DailyRanges(true)));
        Assert.Equal("1/2", q.limitLbl[13].text);
        Assert.Equal(0.5f, q.frontBars[13].fillAmount);
        Assert.False(q.exclamation.activeSelf);
        // The claim count is saved under the quest's index.
        Assert.Equal(1, Data.GetInt(csWords.QUEST_BTN_PRESSED + 13));

        before = Stock();
        // At 1/2 the quest is unfinished, so a second press pays nothing.
        Play.Do("click Achievement QuestBtn 13");
        Engine.Run(45);
        Assert.Equal(before, Stock());
    }

    [Fact]
    public void ChristmasRouletteWantsAnAdOrGems()
    {
        Town();
        Play.Do("click XmasReward OpenXmasRewardChest");
        // No ad is ready, so the ad spin is refused and its button stays.
        Play.Do("click XmasReward ADRoulette");
        Assert.Equal(Linguist.Inst.GetString(StringUID.READY_TO_AD), Info);
        Assert.True(csXmasReward.Inst.greatChestSpr.transform.Find("Btn").gameObject.activeSelf);

        // Resets the roulette box before the paid spin.
        Play.Do("click XmasReward Init");
        Gems(20);
        long[] before = Stock();
        // The 20-gem price is taken off the snapshot ahead of time, so a spin that only spends its
        // price shows no gem change.
        before[3] -= 20;
        Play.Do("click XmasReward GemRoulette");
        Engine.Run(75);
        // An unlock moves no stock and makes Paid return -1, so it is accepted separately.
        Assert.True(Paid(before, RouletteRanges()) >= 0 || Unlocks() > 0);
        Assert.Equal(0, Balance);
    }

    /// <summary>
    /// Roulette bands: gold chest, iron 50-99, meat 2-5, eggs 2-5, and never gems.
    /// </summary>
    static long[][] RouletteRanges() => new[] { GoldChest(), new long[] { 50, 99 }, new long[] { 2, 5 }, null, new long[] { 2, 5 } };
    /// <summary>
    /// Counts how many of the four unlocks the roulette can give are set: guardians 1 and 2, hero
    /// looks 07 and 08.
    /// </summary>
    static int Unlocks() => new[] { csWords.GUARDIAN_UNLOCK + 1, csWords.GUARDIAN_UNLOCK + 2, csWords.HERO_LOOK_UNLOCK + "07", csWords.HERO_LOOK_UNLOCK + "08" }.Count(Data.GetBool);

    [Fact]
    public void BestiaryShowsKnownBossesWeaponsAndMercenariesAndHidesTheRest()
    {
        Play.NewDevice(true);
        // Seeds the save before the first start: two bosses beaten, so boss 1 is named and boss 2
        // stays hidden.
        File.WriteAllText(Path.Combine(Play.Dir, "prefs.txt"), "i\tnumberofboss\t2\n");
        // NewDevice has already run, so Restart only starts the game and closes the help.
        Restart();
        Play.Do("click GameController ShowBtn BestiaryBox");
        Play.Do("click GameController SetBestiary");
        Assert.Equal(csInfo.Inst.GetBossName(1), Page("Bosses/1").text);
        Assert.Equal("???", Page("Bosses/2").text);
        Assert.Equal("???", Page("Mercenaries/1/0").text);

        Gems(200);
        // Product 1 pays 110 level-ups of gold for 100 gems, leaving 100 gems for the forge.
        Buy(1);                                  // gold enough to hire the ninja
        Play.Do("click NPCManager NPCLevelup 1");
        Assert.NotEqual("???", Page("Mercenaries/1/0").text);
        int[] rooms = Rooms();
        Buy(2);                                  // a forged weapon
        Assert.Equal("Forging...", csWeaponManager.Inst.forgeExplainLbl.text);
        // Single fails unless the forge filled exactly one new room.
        int room = Rooms().Except(rooms).Single();
        // A weapon's page path is its type, then look-plus.
        string weapon = Data.GetInt(csWords.WEAPON_TYPE + room) + "/" + Data.GetInt(csWords.WEAPON_LOOK + room) + "-" + Data.GetInt(csWords.WEAPON_PLUS + room);
        string name = Page("Weapons/" + weapon).text;
        // The page text begins with the weapon's name and may carry more after it.
        Assert.StartsWith(csInfo.Inst.GetWeaponName(Data.GetInt(csWords.WEAPON_TYPE + room), Data.GetInt(csWords.WEAPON_LOOK + room)), name);

        // Next start: the pages read what was found from the save.
        Restart();
        Play.Do("click GameController ShowBtn BestiaryBox");
        Assert.Equal(name, Page("Weapons/" + weapon).text);
        Assert.NotEqual("???", Page("Mercenaries/1/0").text);
        // Mercenary 2 was never hired, so its page stays hidden after the restart.
        Assert.Equal("???", Page("Mercenaries/2/0").text);
    }

    // --- the rules ---

    [Fact]
    public void EveryOtherGemProductTakesItsPriceAndGrantsItsGoods()
    {
        Play.NewDevice(true);
        // Awakening 0 starts at 1 so product 5 can be checked raising it to 2.
        File.WriteAllText(Path.Combine(Play.Dir, "prefs.txt"), "i\tawakening0\t1\n");
        Restart();
        long c = Data.GetPlayerLevelupCost();
        // Each entry is a product id, its gem price, and a check on the stock changes it must
        // cause.
        var products = new (int id, int price, Func<long[], bool> granted)[]
        {
            (1, 100, d => d[0] == 110 * c),
            (6, 15, d => d[0] >= 9 * c - 1 && d[0] <= 10 * c || d[0] >= 100 * c - 1 && d[0] <= 110 * c),
            (8, 15, d => d[1] == 100), (9, 150, d => d[1] == 1100),
            (4, 20, d => csGoldenChest.Inst.feverTrun.spriteName == "greendot"),
            (5, 400, d => Data.GetInt(csWords.AWAKENING + 0) == 2),
            (12, 50, d => Data.IntoDungeon),
        };
        foreach (var p in products)
        {
            // Gems rounds up, so leftovers carry into the next product; the check uses the change,
            // so leftovers do not matter.
            Gems(p.price);
            long[] before = Stock();
            Buy(p.id);
            long[] d = Stock().Zip(before, (a, b) => a - b).ToArray();
            // On failure the message lists all five changes.
            Assert.True(d[3] == -p.price && p.granted(d), "product " + p.id + ": " + string.Join(",", d));
        }
    }

    [Fact]
    public void GemCheckRefusesOfflineLetsOneTapThroughWhileCheckingAndSellsEachSpeedStepOnce()
    {
        Town(online: false);
        // Offline, the gem check refuses before any Tapjoy call, so the log must not name it.
        string log = Buy(0);
        Assert.Equal(Linguist.Inst.GetString(StringUID.INTERNET_REACHABLITY), Info);
        Assert.DoesNotContain("Tapjoy", log);

        Town();
        Gems(20);
        long gold = Data.Gold;
        // Calling SpendGem directly puts both taps in one frame, before the first check has
        // finished.
        csGoldenChest.Inst.SpendGem(0);          // two taps in one frame: the second finds the check under way
        csGoldenChest.Inst.SpendGem(0);
        Engine.Run(3);
        // Only one tap went through: 20 - 10 = 10 gems left.
        Assert.Equal(10, Balance);
        Assert.Equal(gold + 10 * Data.GetPlayerLevelupCost(), Data.Gold);

        Gems(140);                               // 150: x2 speed for 50, x3 for 100, then nothing more to buy
        Buy(3);
        // FULL_SPEED counts the speed steps bought.
        Assert.Equal(1, Data.GetInt(csWords.FULL_SPEED));
        Assert.Equal(100, Balance);
        Buy(3);
        Assert.Equal(2, Data.GetInt(csWords.FULL_SPEED));
        Assert.Equal(0, Balance);
        // Once both steps are bought, the speed offer in casheTfs[4] is hidden.
        Assert.False(csGameController.Inst.casheTfs[4].gameObject.activeSelf);
        Gems(10);
        // With nothing left to sell, the buy takes no gems.
        Buy(3);
        Assert.Equal(10, Balance);
    }

    [Fact]
    public void GoldWhileAwayGrowsWithTheSquareRootOfTheMinutesUpToSixtyDays()
    {
        Town();
        long perKill = csSpawn.Inst.GetMonsterGold(Data.GetInt(csWords.HERO_LEVEL + 0));
        // minutes away -> payouts: steps 0, 1, 2, ... are taken off until the minutes run out
        var cases = new[] { (-60.0, 1), (0, 2), (10.5, 6), (2880.5, 77), (59 * 1440.0, 413), (61 * 1440.0, 417), (1000 * 1440.0, 417) };
        foreach (var (minutes, payouts) in cases)
        {
            // Each case rewrites the exit time on the same run, so it does not depend on earlier
            // cases.
            Data.Set(csWords.EXIT_TIME, Stamp(csTimer.Inst.GetCurrentTime().AddMinutes(-minutes)));
            long gold = Data.Gold;
            Play.Do("click GoldenChest GoldAccumulatedWhenLeave");
            Assert.True(payouts * perKill == Data.Gold - gold, minutes + " min: " + (Data.Gold - gold));
        }
    }

    [Fact]
    public void DailyChestRollsGoldIronMeatOrGemsAndIronInPlaceOfGemsOffline()
    {
        foreach (bool online in new[] { true, false })
        {
            // Seed 7 makes the rolls below repeat, so the counts of 30 and 15 openings are enough
            // to see every branch.
            Town(online, 7);
            var seen = new System.Collections.Generic.HashSet<int>();
            for (int i = 0; i < (online ? 30 : 15); i++)
            {
                long[] before = Stock();
                Play.Do("click DailyReward OpenDailyRewardChest");
                Engine.Run(42);
                // Offline the gem range is null, so a gem payout would fail here, and the gem
                // branch's iron falls in the 10-24 range as index 1.
                int k = Paid(before, DailyRanges(online));
                Assert.NotEqual(-1, k);
                seen.Add(k);
            }
            Assert.Equal(online ? new[] { 0, 1, 2, 3 } : new[] { 0, 1, 2 }, seen.OrderBy(k => k));
        }
    }

    [Fact]
    public void RoulettePaysGoldIronMeatEggsOrAnUnlock()
    {
        Town(true, 3);
        Play.Do("click XmasReward OpenXmasRewardChest");
        var seen = new System.Collections.Generic.HashSet<int>();
        for (int i = 0; i < 20; i++)
        {
            long[] before = Stock();
            int unlocks = Unlocks();
            // Spins directly, with no ad or gem price.
            Play.Do("click XmasReward Rouletting");
            Engine.Run(70);
            // Index 5 marks an unlock: either a new flag was set, or flags were already set and
            // nothing else moved.
            int k = Unlocks() > unlocks || Unlocks() > 0 && Stock().SequenceEqual(before) ? 5 : Paid(before, RouletteRanges());
            Assert.NotEqual(-1, k);
            seen.Add(k);
        }
        // Assert.Subset checks that {0, 1, 2} is contained in seen, so gold, iron and meat must
        // each come up; eggs and unlocks may.
        Assert.Subset(seen, new System.Collections.Generic.HashSet<int> { 0, 1, 2 });
    }

    [Fact]
    public void QuestGoalsGrowByTwoTwoAndAHalfTwoAndCloseAfterThirtyClaims()
    {
        Play.NewDevice(true);
        // Quest 0 has 999 kills and 3 claims, quest 2 has 999 kills and 4 claims, and quest 1 has
        // 999 kills and 30 claims.
        File.WriteAllText(Path.Combine(Play.Dir, "prefs.txt"), "i\tmonsterkill0\t999\ni\tnumofmonsterkillbtnpressed0\t3\n"
            + "i\tmonsterkill2\t999\ni\tnumofmonsterkillbtnpressed2\t4\ni\tmonsterkill1\t999\ni\tnumofmonsterkillbtnpressed1\t30\n");
        Restart();
        csAchievement q = csAchievement.Inst;
        Play.Do("click Achievement QuestUpdate");
        Assert.Equal("999/1000", q.limitLbl[0].text);            // 100 x2 x2.5 x2
        Assert.Equal(0.999f, q.frontBars[0].fillAmount, 3);
        // Progress is shown capped at the goal: 999 kills read as 200/200.
        Assert.Equal("200/200", q.limitLbl[2].text);             // 10 x2 x2.5 x2 x2, reached
        // A closed quest shows only the count, with no goal.
        Assert.Equal("999", q.limitLbl[1].text);                 // closed
        Assert.Equal(0f, q.frontBars[1].fillAmount);
        // Quest 12 was not seeded and starts at zero.
        Assert.Equal("0/30 min", q.limitLbl[12].text);

        long[] before = Stock();
        // Quest 0 is unfinished and quest 1 is closed, so neither press pays.
        Play.Do("click Achievement QuestBtn 0");
        Play.Do("click Achievement QuestBtn 1");
        Engine.Run(45);
        Assert.Equal(before, Stock());
        Play.Do("click Achievement QuestBtn 2");
        Engine.Run(45);
        Assert.NotEqual(before, Stock());
        Assert.Equal("500/500", q.limitLbl[2].text);             // x2.5
    }
}
