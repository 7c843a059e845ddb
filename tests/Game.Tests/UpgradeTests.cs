// Mercenaries, spell, weapons, looks and companions, ability book, rebirth and fallback,
// through the host's clicks, then the cost formulas and gates they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from its own Device call, drives the game through Play.Do click strings that
/// name a manager and its handler, and then reads saved keys through csData and labels through
/// Play.Label or the managers' fields.
/// </summary>
public class UpgradeTests
{
    // A device past the tutorial holding the given saved values (int, long or bool), started anew as the host would.
    static void Device(params (string key, object value)[] prefs) => Device(false, prefs);

    /// <summary>
    /// The values are written after the tutorial click and before the second Play.Start, so the
    /// restarted game loads them as saved state. The online flag goes to NewDevice and changes the
    /// second start's argument from 3 to 60.
    /// </summary>
    static void Device(bool online, params (string key, object value)[] prefs)
    {
        Play.NewDevice(online);
        Play.Start(2, 3);
        Play.Do("click Tutorial ShowBattleUI BattleUI");
        foreach (var (key, value) in prefs)
        {
            // long is tested first, so a value such as 20000L keeps its width. Every other type is
            // unboxed as int, so a boxed value of any other type, such as a string or a short,
            // throws InvalidCastException.
            if (value is long l) csData.Inst.Set(key, l);
            else if (value is bool b) csData.Inst.Set(key, b);
            else csData.Inst.Set(key, (int)value);
        }
        Play.Start(2, online ? 60 : 3);
    }

    static int Int(string key) => csData.Inst.GetInt(key);
    static long Gold => csData.Inst.GetLong(csWords.GOLD);
    static string Said(StringUID id) => Linguist.Inst.GetString(id);

    // What a cell of an inventory does when tapped: its button's own delegate.
    static void Tap(Component cell)
    {
        // This calls the button's onClick delegates directly instead of a click string, then runs
        // one frame so the handler's effects are in place for the next assertion.
        EventDelegate.Execute(cell.GetComponent<UIButton>().onClick);
        Engine.Frame();
    }

    /// <summary>
    /// First throws when no cell carries that EssentialID, so the inventory must be arranged with
    /// ArrangeItem before a cell is looked up.
    /// </summary>
    static csItemTemplate WeaponCell(int slot) => Object.FindObjectsOfType<csItemTemplate>().First(t => t.EssentialID == slot);

    // --- mercenaries ---
    [Fact]
    public void HiringAndLevellingAMercenarySpendsGoldAndSavesTheLevel()
    {
        Device((csWords.GOLD, 20000L));
        // The first click on merc 1 hires it for its 5000 hire price. The second raises it from
        // level 1 to 2 for 47, leaving 20000 - 5000 - 47 = 14953.
        Play.Do("click NPCManager NPCLevelup 1");
        Play.Do("click NPCManager NPCLevelup 1");
        Assert.Equal(20000 - 5000 - 47, Gold);
        Assert.Equal(2, Int(csWords.HERO_LEVEL + 1));
        // Hiring also puts weapon slot 1 on the new merc and saves its weapon type as 1.
        Assert.Equal(1, Int(csWords.HERO_EQUIP_WEAPON + 1));
        Assert.Equal(1, Int(csWords.WEAPON_TYPE + 1));
        Assert.True(csHeroManager.Inst.heroScs[1].gameObject.activeSelf);
        Assert.StartsWith("[FFFF00]lv.2[-] ninja", Play.Label("ninjaLbls0"));
        // After levelling, the merc's price label shows the next level's price instead of the hire
        // price.
        Assert.Equal("63", Play.Label("ninjaLbls3"));

        // Merc 7 is unhired, so its 5000000 hire price is checked against the 14953 left. The
        // refusal leaves its level at 0.
        Play.Do("click NPCManager NPCLevelup 7");
        Assert.Equal(Said(StringUID.NOT_ENOUGH_GOLD), Play.Label("infoLbl"));
        Assert.Equal(0, Int(csWords.HERO_LEVEL + 7));
    }

    [Fact]
    public void HiringNeedsTheHirePriceAndAFreeWeaponSlot()
    {
        // Rooms 1 to 49 are marked filled. Together with room 0, which a fresh device already
        // holds, that makes 50 rooms, the limit shown as "x/50" elsewhere. The 4999 gold is one
        // short of the ninja's price.
        Device(Enumerable.Range(1, 49).Select(i => (csWords.WEAPON_ROOM + i, (object)true)).Append((csWords.GOLD, 4999L)).ToArray());
        string[] mercs = { "ninja", "ranger", "soldier", "dknight", "warrior", "samurai", "magician" };
        int[] prices = { 5000, 10000, 50000, 100000, 500000, 1000000, 5000000 };
        // At hero level 0 each label shows a merc's hire price, for merc indexes 1 to 7 in order.
        for (int i = 0; i < 7; i++) Assert.Equal(prices[i].ToString(), Play.Label(mercs[i] + "Lbls3"));

        Play.Do("click NPCManager NPCLevelup 1");
        Assert.Equal(Said(StringUID.NOT_ENOUGH_GOLD), Play.Label("infoLbl"));
        // The 4999 attempt reported gold even though the rooms were full, so gold is checked
        // first. With exactly 5000 that check passes, the full rooms refuse the hire, and the gold
        // is left untouched.
        csData.Inst.Gold = 5000;
        Play.Do("click NPCManager NPCLevelup 1");
        Assert.Equal(Said(StringUID.NO_MORE_WEAPON), Play.Label("infoLbl"));
        Assert.Equal(5000, csData.Inst.Gold);
        Assert.Equal(0, Int(csWords.HERO_LEVEL + 1));
    }

    // --- spell ---
    [Fact]
    public void SpellLevelUpSpendsGoldRaisesTheLevelAndThePower()
    {
        Device((csWords.GOLD, 300L));
        // Only the first two clicks succeed. The spell starts at level 1, those two cost 97 and
        // 120, and the 83 left is below the third price of 166, which the label then shows.
        for (int i = 0; i < 3; i++) Play.Do("click GameController LevelUpBtn");
        Assert.Equal(3, Int(csWords.SKILL_LEVEL + 0));
        Assert.Equal(300 - 97 - 120, Gold);
        // Spell power grows linearly with level: at level 3 it is 3 × atSkillPerLv.
        Assert.Equal(3 * csData.atSkillPerLv, csSkillManager.Inst.GetSkillPower());
        Assert.Equal("166", csSkillManager.Inst.goldLbl.text);
        Assert.Equal(Said(StringUID.NOT_ENOUGH_GOLD), Play.Label("infoLbl"));
    }

    // --- weapons ---
    [Fact]
    public void ForgingWithIronFillsASlotAndLightsItsBestiaryPage()
    {
        Device((csWords.IRON, 60));
        // Opening chest 0 shows its iron price of 50, which the 60 iron covers only once.
        Play.Do("click WeaponManager OpenWeaponBox 0 WeaponBox HammerSprite WeaponIronSprite WeaponPriceLabel");
        Assert.Equal("50", Play.Label("WeaponPriceLabel"));
        // The box now bears its chest's number, which the hammer passes on.
        Play.Do("click WeaponManager HammerAndAnvil 0");
        // The forge finishes over several frames, so the engine is advanced before the new room
        // and the remaining 10 iron are checked.
        Engine.Run(40);
        Assert.Equal(10, Int(csWords.IRON));
        Assert.True(csData.Inst.GetBool(csWords.WEAPON_ROOM + 1));
        Assert.Equal("2/50", Play.Label("weaponLimit"));
        // Bestiary page IDs pack type, look and plus as type × 1000 + look × 10 + plus, so type 2,
        // look 5, plus 1 would be page 2051.
        int page = Int(csWords.WEAPON_TYPE + 1) * 1000 + Int(csWords.WEAPON_LOOK + 1) * 10 + Int(csWords.WEAPON_PLUS + 1);
        Play.Do("click GameController WindowEnabler BestiaryBox");
        var pageSc = Object.FindObjectsOfType<csBestiaryWeaponPage>().Single(p => p.ID == page);
        Assert.NotEqual("???", pageSc.transform.FindChild("Text").GetComponent<UILabel>().text);

        // 10 iron is below the 50 price, so the second forge is refused and room 2 stays empty.
        Play.Do("click WeaponManager HammerAndAnvil 0");
        Assert.Equal(Said(StringUID.NOT_ENOUGH_IRON), Play.Label("infoLbl"));
        Assert.False(csData.Inst.GetBool(csWords.WEAPON_ROOM + 2));

        // Reopening the box adds back the amount its reward label shows.
        int reward = int.Parse(csWeaponManager.Inst.rewardLbl.text);
        Play.Do("click WeaponManager ReopenWeaponBox 0");
        Assert.Equal(10 + reward, Int(csWords.IRON));
    }

    [Fact]
    public void SellingEquippingAndLevellingChangeTheSlotKeysAndGold()
    {
        // Room 0 holds a look-5 weapon at level 3, room 1 a look-2 weapon, and room 2 the weapon
        // equipped on the hero (class 0).
        Device((csWords.GOLD, 3000000L), (csWords.WEAPON_LOOK + 0, 5), (csWords.WEAPON_LEVEL + 0, 3),
            (csWords.WEAPON_ROOM + 1, true), (csWords.WEAPON_LOOK + 1, 2),
            (csWords.WEAPON_ROOM + 2, true), (csWords.HERO_EQUIP_WEAPON + 0, 2));
        Play.Do("click WeaponManager SetType 0");
        Play.Do("click WeaponManager ArrangeItem");
        Assert.Equal("3/50", Play.Label("weaponLimit"));

        // Slot 0 (3 stars, level 3) sells for a quarter of its levelling: (47 + 47 + 62) / 4.
        Tap(WeaponCell(0));
        Play.Do("click WeaponManager SellBtn");
        // (47 + 47 + 62) = 156, and 156 / 4 = 39. The sale adds those 39 gold and empties room 0.
        Assert.Equal("39", Play.Label("disposeLbl"));
        Play.Do("click WeaponManager SellConfirm");
        Assert.False(csData.Inst.GetBool(csWords.WEAPON_ROOM + 0));
        Assert.Equal(3000039, Gold);

        Tap(WeaponCell(1));
        // Equipping writes the selected slot number, 1, into the hero's equip key, replacing slot
        // 2.
        Play.Do("click WeaponManager EquipBtn");
        Assert.Equal(1, Int(csWords.HERO_EQUIP_WEAPON + 0));
        Play.Do("click WeaponManager SellBtn");
        // An equipped weapon is not offered for sale, so the sell dialog's price label stays
        // hidden.
        Assert.False(csWeaponManager.Inst.disposeLbl.gameObject.activeSelf);

        // 2 stars: a level costs 47 + 10 * (0 + 1 + ... + level-1); 10 and 100 levels cost their single steps.
        Play.Do("click WeaponManager WeaponLevelupBtn");
        Play.Do("click WeaponManager WeaponLevel10Btn");
        Play.Do("click WeaponManager WeaponLevel100Btn");
        Assert.Equal(111, Int(csWords.WEAPON_LEVEL + 1));
        Assert.Equal(3000039 - 47 - 2120 - 2221200, Gold);
    }

    // --- looks and companions ---
    [Fact]
    public void CombiningALookSpendsMaterialsAndEquipsItOnTheHero()
    {
        // Every material from 0 to 27 starts at 3.
        Device(Enumerable.Range(0, 28).Select(i => (csWords.MISC_QUANT + i, (object)3)).ToArray());
        Play.Do("click GameController WindowEnabler LookPanel2");
        Play.Do("click LookManager SetType 8");
        // Look 8 needs 8 of material 0, and the shortfall shows as "3/8" in red.
        Assert.Equal("3/8", csLookManager.Inst.miscQuantLbls[0].text);
        Assert.Equal(Color.red, csLookManager.Inst.miscQuantLbls[0].color);
        Play.Do("click LookManager Combine");
        Assert.Equal(Said(StringUID.NOT_ENOUGH_MAT), Play.Label("infoLbl"));
        Assert.False(csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + 0 + 8));

        Play.Do("click LookManager SetType 3");
        // Look 3 takes all three of material 0 and one of material 10, and none of material 27.
        Play.Do("click LookManager Combine");
        Assert.True(csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + 0 + 3));
        Assert.Equal(0, Int(csWords.MISC_QUANT + 0));
        Assert.Equal(2, Int(csWords.MISC_QUANT + 10));
        Assert.Equal(3, Int(csWords.MISC_QUANT + 27));

        // Equipping writes the hero's look (class 0), the key SetLookEffect reads, not the soldier's.
        Play.Do("click LookManager Combine");
        Assert.Equal(3, Int(csWords.HERO_LOOK + 0));
        Assert.Equal(0, Int(csWords.HERO_LOOK + 3));
        // Equipping look 3 raises weapon attack by a factor of 1.25.
        Assert.Equal(1.25f, csLookManager.Inst.WpnATKIncFactor);
    }

    [Fact]
    public void TheCompanionBoxTakesIronAndUnlocksOneLook()
    {
        Device((csWords.IRON, 300));
        // The box costs 250, so one vote leaves 50 of the 300 iron.
        Play.Do("click LookManager OpenBbokiBox 0 BbokiBox BbokiIronSprite BbokiPriceLabel");
        Assert.Equal("250", Play.Label("BbokiPriceLabel"));
        Play.Do("click LookManager Vote 0");
        Engine.Run(40);
        Assert.Equal(50, Int(csWords.IRON));
        // The count skips class 0, the hero, and covers merc looks below numberOfMerc, so exactly
        // one merc look must have been unlocked.
        int unlocked = 0;
        for (int c = 1; c < (int)CLASS_TYPE.END; c++)
            for (int look = 0; look < csData.numberOfMerc; look++)
                if (csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + c + look)) unlocked++;
        Assert.Equal(1, unlocked);

        int reward = int.Parse(csLookManager.Inst.rewardLbl.text);
        // The refund follows the reward label. Even with it, 50 plus the refund stays below 250,
        // so the second vote is refused.
        Play.Do("click LookManager ReopenBbokiBox 0");
        Assert.Equal(50 + reward, Int(csWords.IRON));
        Play.Do("click LookManager Vote 0");
        Assert.Equal(Said(StringUID.NOT_ENOUGH_IRON), Play.Label("infoLbl"));
    }

    [Fact]
    public void ACompanionLookIsEquippedAndStrengthenedWithEggs()
    {
        // Merc 1 is hired at level 1 with looks 0 and 2 unlocked, look 2 equipped, and 20 eggs.
        Device((csWords.HERO_LEVEL + 1, 1), (csWords.HERO_LOOK_UNLOCK + 1 + 0, true), (csWords.HERO_LOOK_UNLOCK + 1 + 2, true),
            (csWords.HERO_LOOK + 1, 2), (csWords.EGG, 20));
        Play.Do("click LookManager SetBbokiType 1");
        Play.Do("click LookManager ArrangeItem");
        // Selecting look 0 and equipping it replaces look 2 in merc 1's look key.
        Tap(Object.FindObjectsOfType<csLookTemplate>().First(t => t.EssentialID == 0));
        Play.Do("click LookManager Equip");
        Assert.Equal(0, Int(csWords.HERO_LOOK + 1));

        // A common look costs 1 egg, then 1 + round(up / 1.9).
        Play.Do("click LookManager StrengthenCostume");
        // Level 0 costs 1 egg and level 1 costs 1 + round(1 / 1.9) = 2, so 20 - 3 = 17 eggs
        // remain. At level 2 the label shows 1 + round(2 / 1.9) = 2.
        Play.Do("click LookManager StrengthenCostume");
        Assert.Equal(2, Int(csWords.COSTUME_UP + 1 + 0));
        Assert.Equal(17, Int(csWords.EGG));
        Assert.Equal("2", csLookManager.Inst.eggLbl.text);
    }

    // --- ability book ---
    [Fact]
    public void TheBookTeachesInOrderForIronAndOpensTheAwakening()
    {
        // Hero level 1000 clears every slot's level gate, and 2550 iron covers the six lessons.
        Device(true, (csWords.HERO_LEVEL + 0, 1000), (csWords.IRON, 2550));
        Play.Do("click BookManager SetType 0");
        Play.Do("click BookManager Arrange");
        // Slot 1 cannot be learned before slot 0, so this click leaves the ability count at 0.
        Play.Do("click BookManager LearnAbility 1");
        Assert.Equal(0, Int(csWords.ABILITY + 0));
        // Learning slots 0 to 5 in order costs 100, 200, 300, 400, 500 and 1000, which is 2500 in
        // all. That is the class-3 pattern below, scaled from 100 instead of 130. Learning the
        // last slot opens awakening level 1.
        for (int i = 0; i < 6; i++) Play.Do("click BookManager LearnAbility " + i);
        Assert.Equal(6, Int(csWords.ABILITY + 0));
        Assert.Equal(50, Int(csWords.IRON));
        Assert.Equal(1, Int(csWords.AWAKENING + 0));
        Assert.Equal("400", csBookManager.Inst.awakeningPriceLbl.text);

        // Awakening takes gems through Tapjoy: 400 at level 1 (the stand-in's balance starts at 0).
        Play.Do("click BookManager UpgradeAwakening");
        // The gem purchase settles over later frames, so the engine runs before the result is
        // read.
        Engine.Run(3);
        Assert.Equal(Said(StringUID.NOT_ENOUGH_GEM), Play.Label("infoLbl"));
        Assert.Equal(1, Int(csWords.AWAKENING + 0));
        // The balance ends at 0 after the 400 upgrade, so the 40 boss rewards bring it to exactly
        // 400.
        for (int i = 0; i < 40; i++) Play.Do("click GameController ReceiveBossReward");
        Play.Do("click BookManager UpgradeAwakening");
        Engine.Run(3);
        Assert.Equal(2, Int(csWords.AWAKENING + 0));
        Assert.Equal(0, csData.Inst.Gem);
        Assert.Equal("800", csBookManager.Inst.awakeningPriceLbl.text);
    }

    [Fact]
    public void TheBookPricesRiseWithTheClassAndItsSlotsWaitForTheHeroLevel()
    {
        // The hero (class 0) is at level 299, class 3 is hired at level 900 with awakening 2, and
        // there is 1000 iron.
        Device((csWords.HERO_LEVEL + 0, 299), (csWords.HERO_LEVEL + 3, 900), (csWords.AWAKENING + 3, 2), (csWords.IRON, 1000));
        Play.Do("click BookManager SetType 3");
        Play.Do("click BookManager Arrange");
        // Class 3 prices are 130 times 1 to 5, and 10 times 130 for the last slot.
        int[] prices = { 130, 260, 390, 520, 650, 1300 };
        for (int i = 0; i < 6; i++) Assert.Equal(prices[i].ToString(), csBookManager.Inst.priceLbls[i].text);
        Assert.Equal("475", csBookManager.Inst.awakeningPriceLbl.text);

        // The hero at level 299 may learn slot 0 (level 100) but not slot 1 (level 300); an unhired ninja nothing.
        Play.Do("click BookManager SetType 0");
        Play.Do("click BookManager Arrange");
        // Slot 0 costs 100 iron, leaving 900. Slot 1 is refused and keeps its lock shown.
        Play.Do("click BookManager LearnAbility 0");
        Play.Do("click BookManager LearnAbility 1");
        Assert.Equal(1, Int(csWords.ABILITY + 0));
        Assert.True(csBookManager.Inst.btnLocks[1].activeSelf);
        // Merc 1 was never hired, so its level 0 misses even slot 0's gate and no iron is spent.
        Play.Do("click BookManager SetType 1");
        Play.Do("click BookManager LearnAbility 0");
        Assert.Equal(0, Int(csWords.ABILITY + 1));
        Assert.Equal(900, Int(csWords.IRON));
    }

    // --- rebirth and fallback ---
    static readonly string[] rebirthButtons = { "WeaponMasterBtn", "MercMasterBtn", "SlashMasterBtn", "SkillMasterBtn", "LuckyStrikeBtn",
        "GoldCollectionBtn", "MonsterHPBtn", "BossHPBtn", "HeroCostBtn", "MercCostBtn", "SkillCostBtn", "PotionMasterBtn" };

    [Fact]
    public void EachRebirthButtonSpendsMeatAndRaisesItsLevel()
    {
        // 100 meat covers one click on each of the twelve buttons.
        Device((csWords.MEAT, 100));
        foreach (string b in rebirthButtons) Play.Do("click RebirthManager " + b);
        // Level 0 costs: 1 3 1 1 3 1 2 5 1 1 1 1.
        Assert.Equal(100 - 21, Int(csWords.MEAT));
        // Each MEAT_INDEX name must match a static field of csWords that holds its saved key. A
        // name with no such field makes GetField return null and GetValue throw
        // NullReferenceException.
        foreach (csWords.MEAT_INDEX m in System.Enum.GetValues(typeof(csWords.MEAT_INDEX)))
            Assert.Equal(1, Int((string)typeof(csWords).GetField(m.ToString()).GetValue(null)));
        // At level 1 the weapon master adds 2%, and spell power takes the same factor, rounded to
        // an int.
        Assert.Equal(1.02, csRebirthManager.Inst.WpnATKIncFactor, 4);
        Assert.Equal(Mathf.RoundToInt(csData.atSkillPerLv * 1.02f), csSkillManager.Inst.GetSkillPower());

        // The boss-HP upgrade's level-1 price is above 2 meat, so the click is refused and both
        // level and meat stay as they were.
        csData.Inst.Set(csWords.MEAT, 2);
        Play.Do("click RebirthManager BossHPBtn");
        Assert.Equal(Said(StringUID.NOT_ENOUGH_MEAT), Play.Label("infoLbl"));
        Assert.Equal(1, Int(csWords.MEAT_BOSS_HP));
        Assert.Equal(2, Int(csWords.MEAT));
    }

    [Fact]
    public void FallbackFromLevel600TradesProgressForMeat()
    {
        // The hero is at level 600 with 35000 m, two earlier fallbacks, some progress to reset,
        // and 5 meat.
        Device((csWords.HERO_LEVEL + 0, 600), (csWords.DISTANCE, 35000), (csWords.FALLBACK, 2), (csWords.MEAT, 5),
            (csWords.GOLD, 5000L), (csWords.WEAPON_LEVEL + 0, 50), (csWords.STARTING_POINT, 10), (csWords.ABILITY + 0, 3));
        // CheckLock hides the lock for a hero at level 600.
        Play.Do("click Fallback CheckLock");
        Assert.False(csFallback.Inst.fallbackLock.activeSelf);
        Play.Do("click Fallback Fallback");
        // The first label is the distance reward and the second the level reward. Confirming adds
        // both: 5 + 9 + 1 = 15.
        Assert.Equal("9", csFallback.Inst.meatLbl.text);
        Assert.Equal("1", csFallback.Inst.meat2Lbl.text);

        Play.Do("click Fallback Confirm");
        // Confirm reloads the scene over several frames, so the engine runs before the reset keys
        // are read.
        Engine.Run(40);
        Assert.Equal(15, Int(csWords.MEAT));
        Assert.Equal(3, Int(csWords.FALLBACK));
        Assert.Equal(0, Gold);
        Assert.Equal(1, Int(csWords.HERO_LEVEL + 0));
        Assert.Equal(0, Int(csWords.WEAPON_LEVEL + 0));
        Assert.Equal(0, Int(csWords.STARTING_POINT));
        Assert.Equal(0, Int(csWords.ABILITY + 0));
        // The scene came back: a hero below 600 finds the fallback locked.
        Assert.True(csFallback.Inst.fallbackLock.activeSelf);
        // The label now carries the raised fallback count, 3.
        Assert.StartsWith("[ffff00]lv.3[-]", csFallback.Inst.fallbackLbl.text);
    }

    // --- the rules ---
    [Fact]
    public void LevelCostsFollowTheirFormulasAndTheRebirthDiscounts()
    {
        // The meat pays for the three discount clicks later in the test.
        Device((csWords.MEAT, 100));
        csData d = csData.Inst;
        // Without discounts the prices are 104, 166 and 137. A first argument of 0 keeps the
        // weapon price at a flat 47, even at level 40.
        Assert.Equal(47 + 3 * 19, d.GetNPCLevelupCost(2, 3));
        Assert.Equal(97 + 3 * 23, d.GetSkillLevelupCost(3));
        Assert.Equal(47 + 6 * 15, d.GetWeaponLevelupCost(3, 4));
        Assert.Equal(47, d.GetWeaponLevelupCost(0, 40));
        Assert.Equal("47", Play.Label("costLbl"));

        // The last step of each discount halves the price.
        d.Set(csWords.MEAT_MERC_COST, 9);
        d.Set(csWords.MEAT_MAGIC_COST, 24);
        d.Set(csWords.MEAT_HERO_COST, 9);
        // Each level sits one below its cap (10, 25, 10), so one click reaches the cap and costs
        // 28, 49 and 19 meat.
        foreach (string b in new[] { "MercCostBtn", "SkillCostBtn", "HeroCostBtn" }) Play.Do("click RebirthManager " + b);
        Assert.Equal(100 - 28 - 49 - 19, Int(csWords.MEAT));
        // At the caps the prices halve: 104 becomes 52, 166 becomes 83, and the label's 47 becomes
        // 23, with the half dropped.
        Assert.Equal(52, d.GetNPCLevelupCost(2, 3));
        Assert.Equal(83, d.GetSkillLevelupCost(3));
        Assert.Equal("23", Play.Label("costLbl"));
    }

    [Fact]
    public void RebirthUpgradesStopAtTheirCaps()
    {
        Device((csWords.MEAT, 100000));
        // Each upgrade is set one below its cap and clicked twice. The first click reaches the
        // cap, and the second is refused and charges nothing.
        var caps = new (string button, string key, int cap)[]
        {
            ("LuckyStrikeBtn", csWords.MEAT_LUCKY, 17), ("MonsterHPBtn", csWords.MEAT_MONTER_HP, 33), ("BossHPBtn", csWords.MEAT_BOSS_HP, 33),
            ("HeroCostBtn", csWords.MEAT_HERO_COST, 10), ("MercCostBtn", csWords.MEAT_MERC_COST, 10),
            ("SkillCostBtn", csWords.MEAT_MAGIC_COST, 25), ("PotionMasterBtn", csWords.MEAT_POTION_Q, 25),
        };
        foreach (var (button, key, cap) in caps)
        {
            csData.Inst.Set(key, cap - 1);
            Play.Do("click RebirthManager " + button);
            Play.Do("click RebirthManager " + button);
            Assert.Equal(cap, Int(key));
        }
        // Only the last step of each was paid: 51 + 162 + 357 + 19 + 28 + 49 + 49.
        Assert.Equal(100000 - 715, Int(csWords.MEAT));
        // At their caps the lucky factor equals its level, 17, the merc cost factor is one half,
        // and the boss HP factor is 0.01.
        Assert.Equal(17, csRebirthManager.Inst.HeroLCKIncFactor);
        Assert.Equal(0.5, csRebirthManager.Inst.MercCostDecFactor, 4);
        Assert.Equal(0.01, csRebirthManager.Inst.BossHPDecFactor, 4);
    }

    [Fact]
    public void FallbackRewardsFollowTheDistanceAndLevelBands()
    {
        Device();
        // (distance, fallbacks, meat): nothing below 20000 m, then per 5000, 4000, 3000, 2000 m; +10% a fallback, +3.
        foreach (var (distance, fallbacks, meat) in new[] { (20000, 0, 4), (25000, 0, 5), (30000, 0, 6), (40000, 0, 9), (50000, 0, 14), (60000, 1, 26) })
        {
            // Each pass overwrites both keys before reopening the dialog, so the rows do not
            // depend on one another.
            csData.Inst.Set(csWords.DISTANCE, distance);
            csData.Inst.Set(csWords.FALLBACK, fallbacks);
            Play.Do("click Fallback Fallback");
            Assert.Equal(meat.ToString(), csFallback.Inst.meatLbl.text);
        }
        // Skill + weapons + heroes (hero 1): 1 up to 10000, then one per started 1700; +20% a fallback.
        foreach (var (skill, fallbacks, meat) in new[] { (9999, 0, 1), (10000, 0, 1), (13400, 0, 3), (13400, 2, 4) })
        {
            // 13400 is 3400 past 10000, which is two started 1700 steps, giving 1 + 2 = 3. Two
            // fallbacks add 40%, and 4.2 shows as 4.
            csData.Inst.Set(csWords.SKILL_LEVEL + 0, skill);
            csData.Inst.Set(csWords.FALLBACK, fallbacks);
            Play.Do("click Fallback Fallback");
            Assert.Equal(meat.ToString(), csFallback.Inst.meat2Lbl.text);
        }
    }

    [Fact]
    public void StarsAndForgeRollsStayWithinTheLookTable()
    {
        Device();
        csData d = csData.Inst;
        // Each table holds 14 looks. A MAX_FORGE above 14 would index past them and throw.
        int[] weaponStars = { 1, 1, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5, 5 };
        int[] mercStars = { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5 };
        int[] atkPerLevel = { 0, 3, 4, 6, 8, 11 };
        for (int look = 0; look < (int)csWeaponMaker.HERO.MAX_FORGE; look++)
        {
            int star = d.GetWeaponStar(look);
            Assert.Equal(weaponStars[look], star);
            Assert.Equal(mercStars[look], d.GetMercStar(look));
            // atkPerLevel is indexed by star value from 0 to 5.
            Assert.Equal(atkPerLevel[star], d.GetWeaponAtkPerLvl(star));
            // Any roll: plus up to the star; a trait of tier below the star, kind 1-3 (hero) or 2-4 (others).
            for (int roll = 0; roll < 300; roll++)
            {
                // Rolls are random, so 300 draws per look only sample the allowed ranges.
                int plus = d.GetWeaponPlus(look);
                Assert.InRange(plus, 0, star);
                // type cycles through every weapon type as roll advances.
                int type = roll % (int)WEAPON_TYPE.END, trait = d.GetWeaponTrait(type, look);
                // A trait of 0 means no trait and has no tier or kind to check.
                if (trait == 0) continue;
                // A trait packs tier × 10 + kind, so 23 is tier 2, kind 3.
                Assert.InRange(trait / 10, 0, star - 1);
                Assert.InRange(trait % 10, type == 0 ? 1 : 2, type == 0 ? 3 : 4);
            }
        }
        Assert.Equal(400 * 3, d.GetAwakeningPrice(3, 0));
        Assert.Equal(600 * 3, d.GetAwakeningPrice(3, 1));
        Assert.Equal(200 * 2 + 25 * 4, d.GetAwakeningPrice(2, 4));
    }
}
