/*
 * Holds one character's stats in anti-cheat obscured fields and rebuilds them from saved data in
 * csData. SetHeroStat sets level-based mhp, atk and def from csData constants and look and rebirth
 * factors, then sets lck. SetWeaponStat then adds the weapon attack, the suit and weapon trait
 * bonuses, the ability levels, the costume upgrade and awakening, changing several of those same
 * fields in place. SetMercenaryStat and SetStat are simpler setters that each write only some
 * fields. The property setters clamp chp and lck, but the Set methods write the fields directly,
 * so those clamps do not apply to them.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class csStat : MonoBehaviour {
	[SerializeField]
	ObscuredLong mhp;
	[SerializeField]
	ObscuredLong chp;
	[SerializeField]
	ObscuredLong gold;
	[SerializeField]
	ObscuredInt level;
	[SerializeField]
	ObscuredInt atk;
	[SerializeField]
	ObscuredInt wpnatk;
	[SerializeField]
	ObscuredInt def;
	[SerializeField]
	ObscuredInt lck;
	[SerializeField]
	ObscuredInt preq;
	[SerializeField]
	ObscuredFloat awakeningPercent;


	

	public int LEVEL
	{
		set{level = (ObscuredInt)value;}
		get{return (int)level;}
	}
	public long MHP
	{
		get{return (long)mhp;}
	}
	public long CHP
	{
		// Only the upper bound is applied: with MHP 500, assigning 700 stores 500.
		set{chp =(ObscuredLong) value;
			if((long)chp > MHP)
			{
				chp = (ObscuredLong)MHP;
			}
		}
		get{return (long)chp;}
	}
	public int ATK
	{
		set{atk = (ObscuredInt)value;}
		get{return (int)atk;}
	}
	public int WeaponATK
	{
		set{wpnatk = (ObscuredInt)value;}
		get{return (int)wpnatk;}
	}
	public int DEF
	{
		set{def = (ObscuredInt)value;}
		get{return (int)def;}
	}
	public int LCK
	{
		// Clamps to 0..100, so 120 is stored as 100 and -5 as 0.
		set{
			lck =(ObscuredInt) value;
			if( (int)lck > 100)
			{
				lck = 100;
			}
			else if((int)lck < 0)
			{
				lck = 0;
			}
		}
		get{return (int)lck;}
	}
	public int Preq
	{
		get{return (int)preq;}
	}
	public long GOLD
	{
		get{return (long)gold;}
	}

	public float AwakeingPercent
	{
		get{return (float)awakeningPercent;}
	}

	public void SetLucky()
	{
		lck = (ObscuredInt)(csData.initLk + csRebirthManager.Inst.HeroLCKIncFactor  + csLookManager.Inst.HeroLCKIncFactor);
	}
	/// <summary>
	/// Example: initHp 100, hpPerLv 5 and level 10 give mhp 150, and a HeroHPIncFactor of 1.2 then
	/// makes it 180, with the cast to long dropping any fraction. chp is not changed here.
	/// </summary>
	public void SetHeroStat(int lvl)
	{
		level = (ObscuredInt)lvl;
		mhp = (ObscuredLong)(long)csData.initHp;
		atk = (ObscuredInt)csData.initAt;
		def = (ObscuredInt)csData.initDf;
		
		mhp = (ObscuredLong)((long)(mhp) + Mathf.RoundToInt((int)level*csData.hpPerLv));
		mhp = (ObscuredLong)(long)((long)(mhp) * csLookManager.Inst.HeroHPIncFactor);

		atk = (ObscuredInt)((int)(atk) + (int)level*csData.atPerLv);

		
		
		
		def = (ObscuredInt)((int)(def) +(int) level*csData.dfPerLv);

		csSpawn.Inst.SpawnFactor();

		// This lck value lasts only until SetWeaponStat runs, because SetTrait resets lck to 0.
		SetLucky();
	}
	public void SetMercenaryStat(int lvl)
	{
		level = (ObscuredInt)lvl;
		// Only level and atk change, for example lvl 4, npcAtPerLv 3 and MercATKIncFactor 1.5 give
		// atk 18.
		atk = (ObscuredInt)Mathf.RoundToInt((lvl * csData.npcAtPerLv) * csRebirthManager.Inst.MercATKIncFactor);
	}
	/// <summary>
	/// Reads the hero's equipped weapon key, then that weapon's level, look, plus and trait under
	/// keys built from it.
	/// </summary>
	public void SetWeaponStat(int id)
	{
		int key = csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON + id);
		int weaponLevel = csData.Inst.GetInt (csWords.WEAPON_LEVEL + key);
		int look = csData.Inst.GetInt (csWords.WEAPON_LOOK + key);
		int plus = csData.Inst.GetInt (csWords.WEAPON_PLUS + key);
		int trait = csData.Inst.GetInt (csWords.WEAPON_TRAIT + key);

		int star = csData.Inst.GetWeaponStar (look);

		int atk = csData.Inst.GetWeaponAtkPerLvl (star);
		// Example: 5 attack per level, weapon level 10 and both factors 1.2 and 1.0 give 60, and
		// plus 2 adds 2×10, so wpnatk is 80. The local atk here hides the field of the same name.
		wpnatk = (ObscuredInt)( Mathf.RoundToInt ((atk * weaponLevel)*csRebirthManager.Inst.WpnATKIncFactor * csLookManager.Inst.WpnATKIncFactor) + plus*weaponLevel);
		int heroLook = csData.Inst.GetInt (csWords.HERO_LOOK + id);
		
		// SetTrait must run first, because it resets lck and preq to 0, which SetAbillity then
		// adds to, and its atk multipliers are applied before the costume multiplier.
		SetTrait (id, heroLook, trait);
		SetAbillity (id, heroLook);
	}
	void SetAbillity(int id, int look)
	{
		//ATK, GOLD, LCK
		int abilityLevel = csData.Inst.GetInt(csWords.ABILITY + id);

		
		// Hero 0 resets the book multipliers to 1 and raises them by level: at level 3 ADGold is
		// 1.5 and ADATK 1.1, and at level 5 they are 2.5 and 1.4.
		if (id == 0) {
			csBookManager.Inst.ADATK = 1;
			csBookManager.Inst.ADGold = 1;
			if (abilityLevel >= 1) {
				csBookManager.Inst.ADGold += 0.05f;
			}
			if (abilityLevel >= 2) {
				csBookManager.Inst.ADATK += 0.1f;
			}
			if (abilityLevel >= 3) {
				csBookManager.Inst.ADGold += 0.45f;
			}
			if (abilityLevel >= 4) {
				csBookManager.Inst.ADATK += 0.3f;
			}
			if (abilityLevel >= 5) {
				csBookManager.Inst.ADGold += 1.0f;
			}
			
		} else {
			// For any other id, levels 1 and 2 each add 1 to lck, and levels 3 to 5 each add level
			// to atk, so ability level 4 at level 20 gives lck +2 and atk +40.
			if (abilityLevel >= 1) {
				lck++;
			}
			
			if (abilityLevel >= 2) {
				lck++;
			}
			
			if (abilityLevel >= 3) {
				atk  += level;
				
			}
			
			if (abilityLevel >= 4) {
				atk  += level;
				
			}
			
			if (abilityLevel >= 5) {
				atk  += level;
				
			}
		}
		
		//scrolls
		
		
		int costumeUp = csData.Inst.GetInt(csWords.COSTUME_UP + id.ToString() + look.ToString());
		
		
		
		float costumeUpRate = (float)costumeUp;
		
		costumeUpRate *= 0.01f;
		
		// A stored costume value of 25 scales atk by 1.25, so 200 becomes 250.
		atk = (ObscuredInt)Mathf.RoundToInt((int)atk * (1+costumeUpRate));
		
		
		int awakening = csData.Inst.GetInt(csWords.AWAKENING + id.ToString());
		awakeningPercent = (ObscuredFloat)(awakening * 0.01f);
		
	}


	/// <summary>
	/// atk, mhp and wpnatk are multiplied in place, so each call scales whatever values are already
	/// there. Run SetHeroStat before SetWeaponStat again, or the bonuses stack. A look that matches
	/// no suit leaves lck and preq at 0.
	/// </summary>
	void SetTrait(int id, int look, int wpnTrait)
	{
		lck = (ObscuredInt)0;
		preq = (ObscuredInt)0;
		switch (look) {
		case (int)csLookManager.Look.SUIT1:
			lck = (ObscuredInt)1;
			break;
			
		case (int)csLookManager.Look.SUIT2:
			atk = (ObscuredInt)Mathf.RoundToInt(atk * 1.05f);
			break;
			
		case (int)csLookManager.Look.SUIT3:
			preq = (ObscuredInt)1;
			break;
			
		case (int)csLookManager.Look.SUIT4:
			lck = (ObscuredInt)2;
			break;
			
		case (int)csLookManager.Look.SUIT5:
			atk = (ObscuredInt)Mathf.RoundToInt(atk * 1.1f);
			break;
			
		case (int)csLookManager.Look.SUIT6:
			preq = (ObscuredInt)1;
			break;
			
		case (int)csLookManager.Look.SUIT7:
			lck = (ObscuredInt)3;
			atk = (ObscuredInt)Mathf.RoundToInt(atk * 1.15f);
			break;
			
		case (int)csLookManager.Look.SUIT8: 
			preq = (ObscuredInt)2;
			atk = (ObscuredInt)Mathf.RoundToInt(atk * 1.15f);
			break;
			
		case (int)csLookManager.Look.SUIT9:
			preq = (ObscuredInt)2;
			lck = (ObscuredInt)3;
			break;
			
		case (int)csLookManager.Look.SUIT10:
			lck = (ObscuredInt)4;
			atk = (ObscuredInt)Mathf.RoundToInt(atk * 1.2f);
			break;
			
		case (int)csLookManager.Look.SUIT11:
			preq = (ObscuredInt)2;
			atk = (ObscuredInt)Mathf.RoundToInt(atk * 1.2f);
			break;
			
		case (int)csLookManager.Look.SUIT12:
			preq = (ObscuredInt)2;
			lck = (ObscuredInt)4;
			break;
			
		case (int)csLookManager.Look.SUIT13:
			lck = (ObscuredInt)5;
			atk = (ObscuredInt)Mathf.RoundToInt(atk * 1.4f);
			break;
			
		case (int)csLookManager.Look.SUIT14:
			preq = (ObscuredInt)2;
			atk = (ObscuredInt)Mathf.RoundToInt(atk * 1.3f);
			break;
		}
		
		// Example: Protect turns mhp 1000 into 1050, and StrongL turns wpnatk 80 into 88.
		switch (wpnTrait) {
		case (int)csWeapon.Trait.Glow:
			mhp = (ObscuredLong)(long)Mathf.Round((long)mhp * 1.02f);
			break;
			
		case (int)csWeapon.Trait.Strong:
			mhp = (ObscuredLong)(long)Mathf.Round((long)mhp * 1.03f);
			break;
			
		case (int)csWeapon.Trait.Protect:
			mhp = (ObscuredLong)(long)Mathf.Round((long)mhp * 1.05f);
			break;
			
		case (int)csWeapon.Trait.Genious:
			mhp = (ObscuredLong)(long)Mathf.Round((long)mhp * 1.07f);
			break;
			
		case (int)csWeapon.Trait.Legend:
			mhp = (ObscuredLong)(long)Mathf.Round((long)mhp * 1.11f);
			break;
			
		case (int)csWeapon.Trait.GlowL:
			wpnatk = (ObscuredInt)Mathf.RoundToInt(wpnatk * 1.05f);
			break;
			
		case (int)csWeapon.Trait.StrongL:
			wpnatk = (ObscuredInt)Mathf.RoundToInt(wpnatk * 1.1f);
			break;
			
		case (int)csWeapon.Trait.ProtectL:
			wpnatk = (ObscuredInt)Mathf.RoundToInt(wpnatk * 1.15f);
			break;
			
		case (int)csWeapon.Trait.GeniousL:
			wpnatk = (ObscuredInt)Mathf.RoundToInt(wpnatk * 1.2f);
			break;
			
		case (int)csWeapon.Trait.LegendL:
			wpnatk = (ObscuredInt)Mathf.RoundToInt(wpnatk * 1.3f);
			break;
			
		case (int)csWeapon.Trait.Wisdom:
			lck = (ObscuredInt)(lck + 1);
			break;
			
		case (int)csWeapon.Trait.Intelligence:
			lck = (ObscuredInt)(lck + 2);
			break;
			
		case (int)csWeapon.Trait.Sage:
			lck = (ObscuredInt)(lck + 3);
			break;
			
		case (int)csWeapon.Trait.Brillance:
			lck = (ObscuredInt)(lck + 4);
			break;
			
		case (int)csWeapon.Trait.Divine:
			lck = (ObscuredInt)(lck + 5);
			break;
			
		case (int)csWeapon.Trait.Consecration:
			preq = (ObscuredInt)(preq + 1);
			break;
			
		case (int)csWeapon.Trait.Well:
			preq = (ObscuredInt)(preq + 1);
			break;
			
		case (int)csWeapon.Trait.Revival:
			preq = (ObscuredInt)(preq + 2);
			break;
			
		case (int)csWeapon.Trait.Prayer:
			preq = (ObscuredInt)(preq + 2);
			break;
			
		case (int)csWeapon.Trait.Rapture:
			preq = (ObscuredInt)(preq + 3);
			break;
		}
	}
	/// <summary>
	/// Truncates each float. It sets chp equal to the new mhp and leaves level, def and wpnatk
	/// unchanged.
	/// </summary>
	public void SetStat(float h, float a,float l, float g)
	{
		mhp = (ObscuredLong)(long)h;
		chp = mhp;
		atk =(ObscuredInt) (int)a;
		lck =(ObscuredInt) (int)l;
		gold = (ObscuredLong)(long)g;
	}
	
	
	
}
