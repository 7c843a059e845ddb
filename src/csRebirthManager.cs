/*
 * Runs a shop of twelve upgrades that are bought with meat. Each upgrade's level is stored in
 * csData under a csWords.MEAT_* key, and the meat balance is stored under csWords.MEAT. Each
 * upgrade has a private Update method that reads its level, fills three labels (title with level,
 * effect text, next cost) in English or Korean, and recomputes a factor that other managers read
 * through the public properties. Each public Btn method checks any level cap and the balance,
 * charges meat through MeatQ, saves the raised level, reruns its Update method and then tells
 * dependent managers to refresh. Awake computes every factor except luck, which waits for Start.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class csRebirthManager : MonoBehaviour {
    public UILabel meatLbl;

    /// <summary>
    /// Each array is read at indexes 0, 1 and 2 for title, effect and cost, so each needs at least
    /// three labels assigned or its Update method throws IndexOutOfRangeException.
    /// </summary>
    public UILabel[] weaponMasterLbls, slashMasterLbls, skillMasterLbls, luckyStrikeLbls, goldCollectorLbls, mercMasterLbls, heroCostLbls, skillCostLbls, potionMasterLbls, mercCostLbls, monsterHpLbls, bossHpLbls;
	
	/// <summary>
	/// These Anti-Cheat Toolkit obscured types keep their values encoded in memory and convert
	/// implicitly to int or float when read; each one is written only by its matching Update
	/// method.
	/// </summary>
	ObscuredInt					heroLCKIncreaseFactor;
    ObscuredFloat				weaponATKIncreasFactor, criticalDMGIncreaseFactor, magicATKIncreaseFactor, goldIncreaseFactor, heroCostDecreaseFactor, magicCostDecreaseFactor, potionHealIncreaseFactor, mercATKIncreaseFactor, mercCostDecreaseFactor, monsterHPDecreaseFactor, bossHPDecreaseFactor;
	
	
	public int HeroLCKIncFactor { get { return (int)heroLCKIncreaseFactor; } }
	public float WpnATKIncFactor { get { return weaponATKIncreasFactor; } }
    public float CriticalDMGIncFactor { get { return criticalDMGIncreaseFactor; } }
    public float MagicATKIncFactor { get { return magicATKIncreaseFactor; } }
    public float GoldIncFactor { get { return goldIncreaseFactor; } }
    public float HeroCostDecFactor { get { return heroCostDecreaseFactor; } }
    public float MagicCostDecFactor { get { return magicCostDecreaseFactor; } }
    public float PotionHealIncFactor { get { return potionHealIncreaseFactor; } }
    public float MercATKIncFactor { get { return mercATKIncreaseFactor; } }
    public float MercCostDecFactor { get { return mercCostDecreaseFactor; } }
    public float MonsterHPDecFactor { get { return monsterHPDecreaseFactor; } }
    public float BossHPDecFactor { get { return bossHPDecreaseFactor; } }

    /// <summary>
    /// Set in Awake and null until then; a second instance's Awake would replace it.
    /// </summary>
    static csRebirthManager inst;
    public static csRebirthManager Inst { get { return inst; } }

    /// <summary>
    /// The factors are computed here, during Awake, so scripts that read them in their own Start
    /// see values built from the stored levels. For example, csSkillManager.SetSkill reads
    /// MagicATKIncFactor.
    /// </summary>
    void Awake()
    {
        inst = this;

        int meat = csData.Inst.GetInt(csWords.MEAT);
        MeatUpdate(meat);

        //rebirth
        WeaponMasterUpdate();
        SlashMasterUpdate();
        SkillMasterUpdate();
        GoldCollectionUpdate();
        MercMasterUpdate();
        MonsterHPUpdate();
        BossHPUpdate();

        //eggprotem
        HeroCostUpdate();
        MercCostUpdate();
        SkillCostUpdate();
        PotionMasterUpdate();
    }

    /// <summary>
    /// LuckyStrikeUpdate calls into csHeroManager.Inst.statScs[0] and playerSc. Unity runs Start
    /// only after the Awake of every active object in the scene, so this call happens after that
    /// point rather than inside this manager's Awake.
    /// </summary>
    void Start()
    {
        LuckyStrikeUpdate();
    }

    /// <summary>
    /// Public refresh that re-reads the saved balance and redraws it without changing it.
    /// </summary>
    public void HowMuchMeat()
    {
        int meat = csData.Inst.GetInt(csWords.MEAT);
        MeatUpdate(meat);
    }

    /// <summary>
    /// The label text comes from q, not from the saved value, so callers pass the balance they want
    /// shown.
    /// </summary>
    void MeatUpdate(int q)
    {
        csGameController.Inst.EggMeatChanger(true);
        MeatLabelUpdate(q);
    }

    public void MeatLabelUpdate(int q)
    {
        // "n0" gives digit grouping and no decimals under the current culture; for example, 12345
        // shows as "12,345" under an English culture.
        meatLbl.text = q.ToString("n0");
    }

    /// <summary>
    /// Used by every purchase. The label is refreshed with q first, then q is saved as the new
    /// balance, so the caller must pass the amount after the cost has already been subtracted.
    /// </summary>
    public void MeatQ(int q)
    {
        MeatUpdate(q);
        csData.Inst.Set(csWords.MEAT, q);
    }

    /// <summary>
    /// Level 3 gives a 6% bonus, a next cost of 7 meat and a factor of 1 + 0.06 = 1.06. Level 0
    /// gives factor 1 and a cost of 1.
    /// </summary>
    void WeaponMasterUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_WEAPON_ATK);
        int increase = lvl * 2;
        int cost = (lvl * 2) + 1;

        // [ffff00] turns the level part of the label yellow and [-] restores the previous colour.
        weaponMasterLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]Weapon Master" : "[ffff00]레벨." + lvl.ToString() + " [-]무기 전서";
        weaponMasterLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "increase weapon atk by " + increase + "%" : "무기 공격력 " + increase + "% 증가";
        weaponMasterLbls[2].text = cost.ToString();

        weaponATKIncreasFactor = 1 + (0.01f * increase);
    }

    /// <summary>
    /// Every Btn method follows this flow: read balance and level, compute the same cost formula as
    /// the matching Update method, and refuse with a message and the deny sound if the balance is
    /// short. Otherwise it charges, raises and saves the level, refreshes, notifies dependents and
    /// plays sound 5. The two cost formulas must stay identical or the shown price and the charged
    /// price will differ.
    /// </summary>
    public void WeaponMasterBtn()
    {
        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 무기 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_WEAPON_ATK);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 2) + 1;
        
        // A cost equal to the balance is allowed: 7 meat at level 3 pays the cost of 7 and leaves
        // 0.
        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_WEAPON_ATK, lvl);

        // The refresh runs before the csHeroManager calls, so anything they read from this
        // manager's properties already reflects the new level.
        WeaponMasterUpdate();
        csHeroManager.Inst.SetAlltheUnitWeaponStat();
        csHeroManager.Inst.UpdateAlltheStat();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Level 3 gives a 6% bonus, factor 1.06 and a next cost of (3 + 1) * 3 = 12, so even level 0
    /// costs 3.
    /// </summary>
    void MercMasterUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_MERC_ATK);
        int guildMercATK = lvl * 2;
        int cost = (lvl + 1) * 3;

        mercMasterLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]Mercenary Master" : "[ffff00]레벨." + lvl.ToString() + " [-]용병 전서";
        mercMasterLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "increase atk of mercenaries by " + guildMercATK + "%" : "용병 공격력 " + guildMercATK + "% 증가";
        mercMasterLbls[2].text = cost.ToString();

        mercATKIncreaseFactor = 1 + (0.01f * guildMercATK);
    }

    public void MercMasterBtn()
    {
        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_MERC_ATK);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl + 1) * 3;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_MERC_ATK, lvl);

        MercMasterUpdate();
        // Mercenary attack is reapplied through SetAlltheUnitStat, not the weapon-stat call used
        // by WeaponMasterBtn.
        csHeroManager.Inst.SetAlltheUnitStat();
        csHeroManager.Inst.UpdateAlltheStat();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Unlike the attack factors, criticalDMGIncreaseFactor holds only the added fraction, with no
    /// 1 added. Level 3 gives 15%, a factor of 0.15 and a next cost of 7.
    /// </summary>
    void SlashMasterUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_SLASH_CRITICAL);
        int criticalIncreaseFactor = lvl * 5;
        int cost = (lvl * 2) + 1;

        slashMasterLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]slash Master" : "[ffff00]레벨." + lvl.ToString() + " [-]훈련 도감";
        slashMasterLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "increase critical dmg by " + criticalIncreaseFactor + "%" : "치명타 피해 " + criticalIncreaseFactor + "% 증가";
        slashMasterLbls[2].text = cost.ToString();

        criticalDMGIncreaseFactor = (0.01f * criticalIncreaseFactor);
    }

    public void SlashMasterBtn()
    {
        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_SLASH_CRITICAL);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 2) + 1;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_SLASH_CRITICAL, lvl);

        // No other manager is told to refresh here, so the new factor is seen only when
        // CriticalDMGIncFactor is next read.
        SlashMasterUpdate();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Level 4 gives 8%, factor 1.08 and a next cost of 9.
    /// </summary>
    void SkillMasterUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_MAGIC_ATK);
        int magicIncrease = lvl * 2;
        int cost = (lvl * 2) + 1;

        skillMasterLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]magic Master" : "[ffff00]레벨." + lvl.ToString() + " [-]마법 도감";
        skillMasterLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "increase magic atk by " + magicIncrease + "%" : "마법 공격력 " + magicIncrease + "% 증가";
        skillMasterLbls[2].text = cost.ToString();
        magicATKIncreaseFactor = 1 +0.01f * magicIncrease;
    }

    public void SkillMasterBtn()
    {
        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_MAGIC_ATK);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 2) + 1;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_MAGIC_ATK, lvl);

        SkillMasterUpdate();
        // csSkillManager.SetSkill multiplies the skill power by MagicATKIncFactor, so this call
        // recomputes and redraws the power with the factor just updated.
        csSkillManager.Inst.SetAndDisplayStat();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Luck is a flat integer bonus equal to the level, not a percentage: level 2 adds 2 luck and
    /// the next level costs (2 + 1) * 3 = 9. This method also pushes the value into the hero
    /// scripts itself, which is why Awake leaves it to Start.
    /// </summary>
    void LuckyStrikeUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_LUCKY);

        heroLCKIncreaseFactor = (ObscuredInt)lvl;
        int cost = (lvl + 1) * 3;
        luckyStrikeLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]lucky strike" : "[ffff00]레벨." + lvl.ToString() + " [-]행운 도감";
        luckyStrikeLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "increase hero's lck by " + lvl : "영웅의 행운 " + lvl + " 증가";
        luckyStrikeLbls[2].text = cost.ToString();

        csHeroManager.Inst.statScs[0].SetLucky();
        csHeroManager.Inst.playerSc.LuckUpdate();
    }

    public void LuckyStrikeBtn()
    {
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_LUCKY);
		
		// The cap is checked before the balance, so at level 17 or more only the deny sound plays
		// and no message appears. 17 is the highest level this button can reach.
		if (lvl >= 17) {
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);	//lck 50 제한. 17
			return;
		}
		
        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl + 1) * 3;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_LUCKY, lvl);

        // LuckyStrikeUpdate already pushes the new luck into the hero scripts, so nothing else is
        // notified here.
        LuckyStrikeUpdate();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Level 4 gives 20% more monster gold, factor 1.2 and a next cost of 9.
    /// </summary>
    void GoldCollectionUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_GOLD);
        int goldIncrease = lvl * 5;
        int cost = (lvl * 2) + 1;

        goldCollectorLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]gold collector" : "[ffff00]레벨." + lvl.ToString() + " [-]금화 도감";
        goldCollectorLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "increase monster gold by " + goldIncrease + "%" : "몬스터 금화 " + goldIncrease + "% 증가";
        goldCollectorLbls[2].text = cost.ToString();
        goldIncreaseFactor = 1 + (0.01f * goldIncrease);
    }

    public void GoldCollectionBtn()
    {
        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_GOLD);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 2) + 1;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_GOLD, lvl);

        GoldCollectionUpdate();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// This factor decreases with level: level 10 gives 30%, a factor of 1 - 0.3 = 0.7, and a next
    /// cost of 10 * 5 + 2 = 52.
    /// </summary>
    void MonsterHPUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_MONTER_HP);
        int monsterHpDecrease = lvl * 3;
        int cost = (lvl * 5) + 2;

        monsterHpLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]Monster anatomy" : "[ffff00]레벨." + lvl.ToString() + " [-]해부학";
        monsterHpLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "decrease monster's hp (except bosses) by " + monsterHpDecrease + "%" : "몬스터 (보스 제외) 체력 " + monsterHpDecrease + "% 감소";
        monsterHpLbls[2].text = cost.ToString();

        monsterHPDecreaseFactor = 1 - (0.01f * monsterHpDecrease);
    }

    public void MonsterHPBtn()
    {
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_MONTER_HP);

		// Purchases stop once the level reaches 33, so 33 is the highest level bought through this
		// button.
		if (lvl >= 33) {	//hp 67%로 제한
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 5) + 2;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_MONTER_HP, lvl);

        MonsterHPUpdate();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Level 2 gives 6%, factor 0.94 and a next cost of 2 * 11 + 5 = 27. The last allowed purchase,
    /// at level 32, costs 357.
    /// </summary>
    void BossHPUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_BOSS_HP);
        int bossHpDecrease = lvl * 3;
        int cost = (lvl * 11) + 5;

        bossHpLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]Hunter Master" : "[ffff00]레벨." + lvl.ToString() + " [-]상급 해부학";
        bossHpLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "decrease boss's hp by " + bossHpDecrease + "%" : "보스 체력 " + bossHpDecrease + "% 감소";
        bossHpLbls[2].text = cost.ToString();

        bossHPDecreaseFactor = 1 - (0.01f * bossHpDecrease);
    }

    public void BossHPBtn()
    {
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_BOSS_HP);

		// The same cap as MonsterHPBtn, also checked before the balance is read.
		if (lvl >= 33) {		//hp 67%로 제한
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 11) + 5;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_BOSS_HP, lvl);

        BossHPUpdate();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Level 4 gives 20%, factor 0.8 and a cost of 9. With the cap of 10 in HeroCostBtn, the factor
    /// never goes below 0.5.
    /// </summary>
    void HeroCostUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_HERO_COST);
        int decreaseFactor = lvl * 5;
        int cost = (lvl * 2) + 1;

        heroCostLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]hero cost" : "[ffff00]레벨." + lvl.ToString() + " [-]영웅 비용 도감";
        heroCostLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "decrease hero level up cost by " + decreaseFactor + "%" : "영웅 레벨업 비용 " + decreaseFactor + "% 감소";
        heroCostLbls[2].text = cost.ToString();

        heroCostDecreaseFactor = 1 - (0.01f * decreaseFactor);
    }

    public void HeroCostBtn()
    {
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_HERO_COST);

		// At level 10 or more only the deny sound plays, with no message.
		if (lvl >= 10) {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 2) + 1;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_HERO_COST, lvl);

        HeroCostUpdate();
        // Asks the player script to redo its level-up cost after the factor above has been
        // recomputed.
        csHeroManager.Inst.playerSc.HeroLevelupCostUpdate();
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Level 4 gives 20%, factor 0.8 and a next cost of 4 * 3 + 1 = 13. The cap of 10 in
    /// MercCostBtn keeps the factor at 0.5 or more.
    /// </summary>
    void MercCostUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_MERC_COST);
        int decreaseFactor = lvl * 5;
        int cost = (lvl * 3) + 1;

        mercCostLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]mercenary cost" : "[ffff00]레벨." + lvl.ToString() + " [-]용병 비용 도감";
        mercCostLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "decrease mercenary level up cost by " + decreaseFactor + "%" : "용병 레벨업 비용 " + decreaseFactor + "% 감소";
        mercCostLbls[2].text = cost.ToString();

        mercCostDecreaseFactor = 1 - (0.01f * decreaseFactor);
    }

    public void MercCostBtn()
    {
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_MERC_COST);

        // At level 10 or more only the deny sound plays, with no message.
        if (lvl >= 10)
        {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 3) + 1;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_MERC_COST, lvl);

        MercCostUpdate();
        csGameController.Inst.PlaySound(5);

        int i;

        // The loop starts at 1, so statScs[0], the entry LuckyStrikeUpdate updates, is skipped and
        // only the remaining entries get csNPCManager.NPCUpdate.
        for (i = 1; i < csHeroManager.Inst.statScs.Length; ++i)
        {
            csNPCManager.Inst.NPCUpdate(i);
        }
    }

    /// <summary>
    /// Level 5 gives 10%, factor 0.9 and a next cost of 11. The cap of 25 in SkillCostBtn keeps the
    /// factor at 0.5 or more.
    /// </summary>
    void SkillCostUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_MAGIC_COST);
        int decreaseFactor = lvl * 2;
        int cost = (lvl * 2) + 1;

        skillCostLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]magic cost" : "[ffff00]레벨." + lvl.ToString() + " [-]마법 비용 도감";
        skillCostLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "decrease magic level up cost by " + decreaseFactor + "%" : "마법 레벨업 비용 " + decreaseFactor + "% 감소";
        skillCostLbls[2].text = cost.ToString();

        magicCostDecreaseFactor = 1 - (0.01f * decreaseFactor);
    }

    public void SkillCostBtn()
    {
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_MAGIC_COST);

		// Purchases stop once the level reaches 25.
		if (lvl >= 25) {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        //현재 고기 수
        int meat = csData.Inst.GetInt(csWords.MEAT);
        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 2) + 1;

        if (cost > meat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }
        meat -= cost;
        MeatQ(meat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_MAGIC_COST, lvl);
        SkillCostUpdate();
        csSkillManager.Inst.SkillCostUpdate(lvl);
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// The factor is the bonus fraction alone, with no 1 added: level 5 gives 5%, a factor of 0.05
    /// and a next cost of 11. The cap of 25 limits the factor to 0.25.
    /// </summary>
    void PotionMasterUpdate()
    {
        int lvl = csData.Inst.GetInt(csWords.MEAT_POTION_Q);
        int potionIncreaseFactor = lvl;
        int cost = (lvl * 2) + 1;

        potionMasterLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[ffff00]Lv." + lvl + " [-]potion master" : "[ffff00]레벨." + lvl.ToString() + " [-]회복약 도감";
        potionMasterLbls[1].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "increase potion effectiveness by " + potionIncreaseFactor + "%" : "회복량 " + potionIncreaseFactor + "% 증가";
        potionMasterLbls[2].text = cost.ToString();

        potionHealIncreaseFactor = 0.01f * potionIncreaseFactor;
    }

    public void PotionMasterBtn()
    {
        //현재 레벨
        int lvl = csData.Inst.GetInt(csWords.MEAT_POTION_Q);

		// The cap is checked before meat is read, so a capped upgrade never shows the
		// not-enough-meat message.
		if (lvl >= 25) {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        //현재 레벨에서 다음 레벨로 가는 고기 수
        int cost = (lvl * 2) + 1;

        //현재 고기 수
        int myMeat = csData.Inst.GetInt(csWords.MEAT);

        if (cost > myMeat)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MEAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        myMeat -= cost;
        MeatQ(myMeat);

        ++lvl;
        csData.Inst.Set(csWords.MEAT_POTION_Q, lvl);

        PotionMasterUpdate();
        csGameController.Inst.PlaySound(5);
    }
}
