// A battle run, bosses, the golden knight's fever, items, the dragon dungeon; then the rules they
// rest on: damage, critical hits and dodges, the cells the spawner lays ahead, the boss and dragon triggers, the fever's length.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own fresh device through Town or Battle and reaches the game's singletons
/// through the static shortcuts below; Dispose clears GAME_SEED, which Town sets to 7 for every
/// test.
/// </summary>
public class BattleTests : IDisposable
{
    static csMove Move => csMove.Inst;
    static csSpawn Spawn => csSpawn.Inst;
    static csPlayer Hero => csHeroManager.Inst.playerSc;
    static csGameController Gc => csGameController.Inst;
    /// <summary>
    /// True only while the hero's unit state is FEVER; the fever tests poll this to see a fever
    /// begin and end.
    /// </summary>
    static bool Fever => Hero.uState == csUnit.UNIT_STATE.FEVER;

    public void Dispose() => Environment.SetEnvironmentVariable("GAME_SEED", null);

    // A seeded device in town with the help closed; the hero's level and the gold are written to the prefs and read
    // back by a restart; gems come the way the game gives them (ReceiveBossReward awards 10 through Tapjoy).
    static void Town(int level = 1, long gold = 0, bool online = false, int gems = 0)
    {
        // The seed is set before the device and the game are made, so both Play.Start calls below
        // run under it.
        Environment.SetEnvironmentVariable("GAME_SEED", "7");
        Play.NewDevice(online);
        Play.Start(2);
        // One click per 10 gems, rounded up: gems 50 gives five clicks (i = 0, 10, 20, 30, 40),
        // and gems 5 would still give one.
        for (int i = 0; i < gems; i += 10) Play.Do("click GameController ReceiveBossReward");
        // With the defaults (level 1, gold 0) the second start is skipped; HERO_LEVEL + 0 is the
        // hero's slot, while the mercenary test reads slot 1 after NPCLevelup 1.
        if (level > 1 || gold > 0)
        {
            csData.Inst.Set(csWords.HERO_LEVEL + 0, level);
            csData.Inst.Set(csWords.GOLD, gold);
            Play.Start(2);
        }
        Play.Do("click Tutorial ShowBattleUI BattleUI");
    }

    static void Battle(int level = 1, bool online = false)
    {
        Town(level, 0, online);
        Play.Do("click GameController StartToBattle");
    }

    static bool RunUntil(Func<bool> done, int frames)
    {
        // done is tested before each frame, so a condition that already holds costs no frames.
        for (int i = 0; i < frames && !done(); i++) Engine.Frame();
        // done is checked once more after the loop, so a condition reached on the very last frame
        // still counts.
        return done();
    }

    /// <summary>
    /// Index 0 is the next cell on the road; once a boss is laid and the road behind it is empty,
    /// this reads "-100,0,0,0,0,0,0,0".
    /// </summary>
    static string Cells() => string.Join(",", Enumerable.Range(0, Spawn.enemyLocationList.size).Select(i => Spawn.enemyLocationList[i]));

    // Lays golden knight part i on the next cell of the road, as csSpawn does when its roll falls in the fever band,
    // once that cell is free and at least `enemies` monsters wait further on.
    static void LayPart(int i, int enemies = 0)
    {
        Assert.True(RunUntil(() => Spawn.enemyLocationList[0] == 0 && Spawn.enemyList.size >= enemies, 900));
        // Item i + 1 is part i (item 0 is the chest the key tests open), and its cell value is -(i
        // + 2): part 0 gives -2 and part 4 gives -6.
        Transform part = Spawn.GetItem(i + 1);
        part.gameObject.SetActive(true);
        Spawn.feverList.Insert(0, part.gameObject);
        Spawn.enemyLocationList[0] = -(i + 2);
    }

    /// <summary>
    /// Takes the number before the first '/' of the potion label.
    /// </summary>
    static int Potions => int.Parse(csItemManager.Inst.hpPotionQLbl.text.Split('/')[0]);

    // Iron, materials and potions: what a chest may give offline.
    static long Loot()
    {
        // SaveMisc runs before the reads because the sum below comes only from csData: iron,
        // potions and 28 material slots (MISC_QUANT + 0 to + 27).
        csLookManager.Inst.SaveMisc();
        return csData.Inst.GetInt(csWords.IRON) + Potions + Enumerable.Range(0, 28).Sum(i => csData.Inst.GetInt(csWords.MISC_QUANT + i));
    }

    /// <summary>
    /// Reads entry 5 of csAchievement's private questProgresses array by reflection; the skill test
    /// takes it as the number of angel spells cast.
    /// </summary>
    static int Casts => ((int[])typeof(csAchievement).GetField("questProgresses", System.Reflection.BindingFlags.Instance
        | System.Reflection.BindingFlags.NonPublic).GetValue(csAchievement.Inst))[5];

    // --- the game's features ---

    [Fact]
    public void ABattleRunWalksFightsPaysGoldAndEndsInBattleOverThatCountsDownToARestart()
    {
        Town();
        Play.Do("click GameController AutoMode AutoModeLabel");
        Play.Do("click GameController StartToBattle");
        // Twenty taps, then up to 900 frames for the first gold to arrive, after which the label,
        // a live coin, a non-empty HUD and more than 5 m walked are checked.
        for (int i = 0; i < 20; i++) Play.Do("tap");
        Assert.True(RunUntil(() => csData.Inst.Gold > 0, 900));
        Assert.Equal(csData.Inst.Gold.ToString("n0"), Gc.goldLbl.text);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<csCoin>(), c => c.gameObject.activeInHierarchy);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<csHUD>(), h => h.GetComponent<UILabel>().text != "");
        Assert.True(Move.MoveX > 5);

        // With one HP left, the next hit ends the run.
        Hero.statSc.CHP = 1;
        Assert.True(RunUntil(() => Gc.gState == csGameController.GAME_STATE.OVER, 900));
        Assert.Equal(csUnit.UNIT_STATE.DEATH, Hero.uState);
        Assert.Equal(Move.MoveX, csData.Inst.GetInt(csWords.DISTANCE));
        Assert.Equal("distance : " + Move.MoveX, Gc.curLbl.text);
        Assert.True(csData.Inst.GetLong(csWords.GOLD) > 0);
        Assert.Equal("Restart(5)", Play.Label("RestartBtnLabel"));
        csGameController over = Gc;
        // Runs 155 frames (5 * 30 + 5) for the countdown shown as Restart(5); a different
        // csGameController afterwards, back in town, shows the scene was rebuilt.
        Engine.Run(5 * 30 + 5);
        Assert.NotSame(over, Gc);
        Assert.Equal(csGameController.GAME_STATE.TOWN, Gc.gState);
    }

    [Fact]
    public void AHiredMercenaryShootsTheFrontEnemyWhileTheHeroStands()
    {
        // 5000 gold pays for NPCLevelup 1, which takes mercenary 1 to level 1.
        Town(gold: 5000);
        Play.Do("click NPCManager NPCLevelup 1");
        Assert.Equal(1, csData.Inst.GetInt(csWords.HERO_LEVEL + 1));
        Play.Do("click GameController StartToBattle");
        Assert.True(RunUntil(() => Spawn.enemyList.size > 1, 600));
        // The hero stands for 100 s, so only the mercenary can hurt the front enemy; the foe's LCK
        // is set to 0 because the rules test shows LCK 100 dodges every blow.
        Hero.StopForSecond(100f);
        Engine.Run(10);
        csEnemy front = Spawn.enemyList[0];
        front.statSc.LCK = 0;
        long hp = front.statSc.CHP;
        Assert.True(RunUntil(() => front.statSc.CHP < hp, 150));
    }

    [Fact]
    public void TappingFillsTheSkillGaugeAndTheAngelCastsItsSpell()
    {
        Battle();
        // Taps up to 200 times, stopping at the first cast, so exactly one cast is expected along
        // with a skill gauge reset below 0.5.
        for (int i = 0; i < 200 && Casts == 0; i++) Play.Do("tap");
        Assert.Equal(1, Casts);
        Assert.True(csGaugeManager.Inst.SkillTime < 0.5f);
    }

    [Fact]
    public void TheBossAt1000MetresFallsBackAndItsDeathRaisesTheStartingPointPaysMeatAndUnlocksItsAchievement()
    {
        Town(level: 200, online: true);
        Play.Do("click GameController StartToBattle");
        // At 995 m the 1000 m boss lies a few metres ahead, and the walk must halt at exactly 1000
        // once the boss is set.
        Move.MoveX = 995;
        Assert.True(RunUntil(() => Gc.bossSc.isBoss, 300));
        Assert.Equal(1000, Move.MoveX);
        csEnemy boss = Spawn.enemyList[Spawn.enemyList.size - 1];
        Assert.NotNull(boss.GetComponent<csBoss>());
        // farthest tracks the boss's largest x while it is alive; it must end more than 5 past
        // where it started, so the boss was pushed back before it fell.
        float from = boss.chTf.position.x, farthest = from;
        Assert.True(RunUntil(() => { farthest = Math.Max(farthest, boss.chTf.position.x); return !boss.gameObject.activeSelf; }, 1500));
        Assert.True(farthest > from + 5);
        Assert.False(Gc.bossSc.isBoss);
        Assert.Equal(1, csData.Inst.GetInt(csWords.STARTING_POINT));
        Assert.Equal(1, csData.Inst.GetInt(csWords.NUMBER_OF_BOSS));
        Assert.Equal(1, csData.Inst.GetInt(csWords.MEAT));
        Assert.Contains("ACHIEVEMENT_ID_BOSS_01", File.ReadAllText(Path.Combine(Play.Dir, "playgames_achievements.txt")));

        // After a restart, StartingPointPlus makes the next run begin past the boss; the check
        // allows MoveX from 1001 to 1003.
        Play.Start(2);
        Play.Do("click GameController StartingPointPlus");
        Play.Do("click GameController StartToBattle");
        Assert.InRange(Move.MoveX, 1001, 1003);
    }

    [Fact]
    public void FiveGoldenKnightPartsStartAFeverThatClearsTheRoadAndEndsAfter200Metres()
    {
        Battle();
        // All five part icons start black, and four collected parts must not start a fever.
        Assert.All(Move.goldenKnightParts, p => Assert.Equal(Color.black, p.color));
        for (int i = 0; i < 4; i++)
        {
            LayPart(i);
            Assert.True(RunUntil(() => Move.IsCollectGoldenKnightParts[i], 60));
        }
        Assert.False(Fever);
        // The fifth part waits for two monsters ahead; ahead is captured before the fever so the
        // test can check that each of them is cleared.
        LayPart(4, enemies: 2);
        csEnemy[] ahead = Spawn.enemyList.ToArray();
        Assert.True(RunUntil(() => Fever, 60));
        int start = Move.MoveX;
        Assert.All(ahead, e => Assert.False(e.gameObject.activeSelf));
        long hp = Hero.statSc.CHP;
        Assert.True(RunUntil(() => !Fever, 600));
        // The fever lasts about 200 m (201 to 203 allowed), during which the hero loses no HP;
        // every part flag is cleared afterwards.
        Assert.InRange(Move.MoveX - start, 201, 203);
        Assert.Equal(hp, Hero.statSc.CHP);
        Assert.DoesNotContain(true, Move.IsCollectGoldenKnightParts);
    }

    [Fact]
    public void AKeyOpensAChestWithItsLootAndAPotionHealsAQuarter()
    {
        Battle();
        Hero.StopForSecond(100f);
        Engine.Run(10);
        // Item 0 is the chest: with no key, UseKey leaves it active, and with no potion, UsePotion
        // keeps the count at 0.
        Transform chest = Spawn.GetItem(0);
        chest.gameObject.SetActive(true);
        csItemManager.Inst.UseKey(chest);
        Assert.True(chest.gameObject.activeSelf);
        Play.Do("click GameController UsePotion");
        Assert.Equal(0, Potions);

        // Each round, KeyKey at the hero's position gives one key, UseKey spends it, hides the
        // chest and raises the loot total by exactly one; this repeats up to 80 times until a
        // potion turns up.
        for (int i = 0; i < 80 && Potions == 0; i++)
        {
            long loot = Loot();
            Gc.KeyKey(Hero.chTf.position);
            Assert.Equal("1", csItemManager.Inst.keyQLbl.text);
            chest = Spawn.GetItem(0);
            chest.gameObject.SetActive(true);
            csItemManager.Inst.UseKey(chest);
            Assert.False(chest.gameObject.activeSelf);
            Assert.Equal("0", csItemManager.Inst.keyQLbl.text);
            Assert.Equal(loot + 1, Loot());
        }
        Assert.Equal(1, Potions);
        Hero.statSc.CHP = Hero.statSc.MHP / 2;
        long hp = Hero.statSc.CHP;
        Play.Do("click GameController UsePotion");
        // A potion adds a quarter of max HP, rounded: with MHP 100 at 50 HP it gives 75.
        Assert.Equal(hp + Mathf.RoundToInt(Hero.statSc.MHP * 0.25f), Hero.statSc.CHP);
        Assert.Equal(0, Potions);
    }

    [Fact]
    public void FiftyGemsOpenTheDragonDungeonWhereDragonsFallChestsGiveEggsAndTheLairDistanceIsSaved()
    {
        // The 50 gems come from five ReceiveBossReward clicks and are spent on SpendGem 12, after
        // which the Tapjoy balance file reads 0 and the town's road button is gone.
        Town(level: 2000, online: true, gems: 50);
        Play.Do("click GoldenChest SpendGem 12");
        Engine.Run(5);
        Assert.True(csData.Inst.IntoDungeon);
        Assert.Equal("0", File.ReadAllText(Path.Combine(Play.Dir, "tapjoy_balance.txt")));
        Assert.Null(GameObject.Find("RoadToDragonBtn"));
        Play.Do("click GameController StartToBattle");
        // At 45 m the 50 m dragon lies just ahead, and it must be the first enemy queued.
        Move.MoveX = 45;
        Assert.True(RunUntil(() => Spawn.enemyList.size > 0, 300));
        csEnemy dragon = Spawn.enemyList[0];
        Assert.NotNull(dragon.GetComponent<csDragon>());
        Assert.True(RunUntil(() => !dragon.gameObject.activeSelf, 900));
        Assert.Equal(0, csDragonDungeon.Inst.DragonNum);
        Assert.False(csDragonDungeon.Inst.IsDragon);

        for (int i = 0; i < 300 && csData.Inst.GetInt(csWords.EGG) == 0; i++)
        {
            // Item 6 is the chest here, opened up to 300 times until the first egg.
            Transform chest = Spawn.GetItem(6);
            chest.gameObject.SetActive(true);
            csItemManager.Inst.UseKey(chest);
        }
        Assert.Equal(1, csData.Inst.GetInt(csWords.EGG));

        // Dying in the dungeon saves the distance as LAIR_DISTANCE, leaves DISTANCE at 0 and ends
        // IntoDungeon.
        Hero.statSc.CHP = 1;
        Assert.True(RunUntil(() => Gc.gState == csGameController.GAME_STATE.OVER, 1500));
        Assert.Equal(Move.MoveX, csData.Inst.GetInt(csWords.LAIR_DISTANCE));
        Assert.Equal(0, csData.Inst.GetInt(csWords.DISTANCE));
        Assert.False(csData.Inst.IntoDungeon);
    }

    // --- the rules ---

    [Fact]
    public void BlowsLoseTheDefenceButNeverFallBelowOneCritsAndDodgesFollowLuckAndTheLastBlowKillsAndPays()
    {
        Battle();
        Assert.True(RunUntil(() => Spawn.enemyList.size > 1, 600));
        Hero.StopForSecond(100f);
        Engine.Run(10);
        csEnemy foe = Spawn.enemyList[Spawn.enemyList.size - 1];
        // As the checks below show, the arguments are 1000 HP, 50 attack, a defence of 0 (the
        // hero's blow loses nothing) and 40 gold; with atk 30 the first blow leaves 970.
        foe.statSc.SetStat(1000, 50, 0, 40);
        Hero.statSc.LCK = 0;
        int atk = Hero.statSc.ATK + Hero.statSc.WeaponATK;

        Hero.Attack(foe);
        Assert.Equal(1000 - atk, foe.statSc.CHP);
        Hero.statSc.LCK = 100;
        // With hero LCK 100 the blow is critical at 1.5 times atk, rounded: atk 10 takes 15.
        Hero.Attack(foe);
        Assert.Equal(1000 - atk - Mathf.RoundToInt(atk * 1.5f), foe.statSc.CHP);
        long hp = foe.statSc.CHP;
        // With foe LCK 100 the blow is dodged and the foe's HP stays.
        foe.statSc.LCK = 100;
        Hero.Attack(foe);
        Assert.Equal(hp, foe.statSc.CHP);

        foe.statSc.LCK = 0;
        Hero.statSc.LCK = 0;
        hp = Hero.statSc.CHP;
        foe.Attack(Hero);
        Assert.Equal(hp - (50 - Hero.statSc.DEF), Hero.statSc.CHP);
        // ATK 1 minus the hero's DEF would be zero or less, yet the blow still takes 1.
        foe.statSc.ATK = 1;
        foe.Attack(Hero);
        Assert.Equal(hp - (50 - Hero.statSc.DEF) - 1, Hero.statSc.CHP);

        // InevitableDamage takes exactly 100.
        foe.InevitableDamage(100);
        Assert.Equal(1000 - atk - Mathf.RoundToInt(atk * 1.5f) - 100, foe.statSc.CHP);
        long gold = csData.Inst.Gold;
        // The killing blow leaves 0 HP and DEATH; more damage keeps 0, and no gold is paid until
        // DeathCheck, which pays 40 times GoldIncreaseFactor, truncated to long, then removes and
        // hides the foe.
        foe.statSc.CHP = 1;
        Hero.Attack(foe);
        Assert.Equal(0, foe.statSc.CHP);
        Assert.Equal(csUnit.UNIT_STATE.DEATH, foe.uState);
        foe.InevitableDamage(100);
        Assert.Equal(0, foe.statSc.CHP);
        Assert.Equal(gold, csData.Inst.Gold);
        foe.DeathCheck();
        Assert.Equal(gold + (long)(40 * csLookManager.Inst.GoldIncreaseFactor), csData.Inst.Gold);
        Assert.DoesNotContain(foe, Spawn.enemyList.ToArray());
        Assert.False(foe.gameObject.activeSelf);
    }

    [Fact]
    public void EnemyAttackRisesBy16EveryFiveIdsInTheTableAndPastIt()
    {
        Town();
        Assert.Equal(new[] { 2, 5, 8, 12, 16, 18, 21 }, csData.Inst.ATKAttributes.Take(7));
        // Table entries five apart differ by 16 (2 and 18, 5 and 21), and ids 2000 and 2005, past
        // the table, do too (6402 and 6418).
        Assert.Equal(new[] { 6402, 6405, 6416, 6418 }, new[] { 2000, 2001, 2004, 2005 }.Select(Spawn.GetMonsterAtk));
    }

    [Fact]
    public void TheSpawnerKeepsEightCellsAheadLaysOneBossOrOneDragonThenOnlyEmptyCellsAndNoMonstersInTheDungeon()
    {
        Battle();
        // After 50 removals the queue still holds 8 cells, and each positive cell has an active
        // enemy standing at that x.
        for (int i = 0; i < 50; i++) Spawn.RemoveLocation();
        Assert.Equal(8, Spawn.enemyLocationList.size);
        foreach (int cell in Spawn.enemyLocationList.Where(c => c > 0))
            Assert.Contains(Spawn.enemyList, e => e.chTf.position.x == cell && e.gameObject.activeSelf);

        // With a boss due, the next laid cell is -100; seven more removals bring it to the front
        // with only empty cells behind, and just one boss enemy exists.
        Gc.bossSc.isBoss = true;
        Spawn.RemoveLocation();
        Assert.EndsWith(",-100", Cells());
        for (int i = 0; i < 7; i++) Spawn.RemoveLocation();
        Assert.Equal("-100,0,0,0,0,0,0,0", Cells());
        Assert.Single(Spawn.enemyList, e => e.GetComponent<csBoss>() != null);

        // In the dungeon no monsters are added and only 0 or -1 cells are laid; from 50 m the next
        // eight removals lay -200, a dragon, followed by empty cells.
        Gc.bossSc.Init();
        csData.Inst.IntoDungeon = true;
        int monsters = Spawn.enemyList.size;
        for (int i = 0; i < 100; i++) Spawn.RemoveLocation();
        Assert.Equal(monsters, Spawn.enemyList.size);
        Assert.All(Cells().Split(','), c => Assert.Contains(c, new[] { "0", "-1" }));
        Move.MoveX = 50;
        for (int i = 0; i < 8; i++) Spawn.RemoveLocation();
        Assert.Equal("-200,0,0,0,0,0,0,0", Cells());
        Assert.NotNull(Spawn.enemyList[Spawn.enemyList.size - 1].GetComponent<csDragon>());
        csData.Inst.IntoDungeon = false;
    }

    [Fact]
    public void BossesArePresetOnExactThousandsEvery2000MetresAndDragonsEvery50MetresOfA650Cycle()
    {
        Battle();
        csBossManager bosses = Gc.bossSc;
        foreach (int x in new[] { 999, 1001, 2000, 103000, 206000 })
        {
            // Setting MoveX alone is enough for isBoss to answer; no frames run between the
            // positions.
            Move.MoveX = x;
            Assert.False(bosses.isBoss, x + " m");
        }
        foreach (var (x, boss) in new[] { (1000, 0), (3000, 1), (101000, 50), (104000, 51), (207000, 102) })
        {
            Move.MoveX = x;
            Assert.True(bosses.isBoss, x + " m");
            Assert.Equal(boss, bosses.bossNum);
            bosses.Init();
        }

        csData.Inst.IntoDungeon = true;
        foreach (int x in new[] { 25, 650, 1300 })
        {
            Move.MoveX = x;
            Assert.False(csDragonDungeon.Inst.IsDragon, x + " m");
        }
        foreach (var (x, dragon) in new[] { (50, 0), (600, 1), (700, 2) })
        {
            Move.MoveX = x;
            Assert.True(csDragonDungeon.Inst.IsDragon, x + " m");
            Assert.Equal(dragon, csDragonDungeon.Inst.DragonNum);
            csDragonDungeon.Inst.Init();
        }
        csData.Inst.IntoDungeon = false;
    }

    [Fact]
    public void ADoubledFeverLasts400MetresAndABossAheadEndsAFeverEarly()
    {
        Battle();
        Assert.True(RunUntil(() => Move.MoveX > 5, 300));
        // FeverDouble makes the next fever last about 400 m (401 to 403 allowed); afterwards the
        // feverTrun sprite reads "reddot".
        csGoldenChest.Inst.FeverDouble();
        for (int i = 0; i < 5; i++) Move.IsCollectGoldenKnightParts[i] = true;
        // Setting all five flags and calling CheckGoldenKnight starts a fever at once, without
        // laying any parts.
        Move.CheckGoldenKnight();
        int start = Move.MoveX;
        Assert.True(Fever);
        Assert.True(RunUntil(() => !Fever, 900));
        Assert.InRange(Move.MoveX - start, 401, 403);
        Assert.Equal("reddot", csGoldenChest.Inst.feverTrun.spriteName);

        // A fever started at 995 m ends by 1010 m, far short of its usual 200 m, with the boss set
        // and a live boss enemy queued.
        Move.MoveX = 995;
        for (int i = 0; i < 5; i++) Move.IsCollectGoldenKnightParts[i] = true;
        Move.CheckGoldenKnight();
        Assert.True(RunUntil(() => !Fever, 300));
        Assert.InRange(Move.MoveX, 1000, 1010);
        Assert.True(Gc.bossSc.isBoss);
        Assert.Contains(Spawn.enemyList, e => e.GetComponent<csBoss>() != null && e.uState != csUnit.UNIT_STATE.DEATH);
    }
}
