/*
 * Drives the ability book for one selected class. SetType stores the class index from a clicked
 * object's name, Arrange refreshes six ability rows and then the awakening panel, and LearnAbility
 * buys the next row with iron. State is shared through classType and two stored values per class:
 * the learned ability count under ABILITY and the awakening level under AWAKENING. Learning the
 * sixth row sets awakening to level 1, and SetUpgrade and AwakeningUpdate then render that level
 * against a cap of 25.
 */
using UnityEngine;

public class csBookManager : MonoBehaviour
{
	public UILabel awakeningTitleLbl;
	public UILabel awakeningTextLbl;
	public UILabel awakeningPriceLbl;

	public UILabel awakeningBeforeLbl;
	public UILabel awakeningAfterLbl;
	public UILabel awakeningBeforeTextLbl;
	public UILabel awakeningAfterTextLbl;
	public GameObject awakeningLock;
	public GameObject awakeningBtn;

	public UILabel[] titleLbls;
	public UILabel[] textLbls;
	public UILabel[] priceLbls;
	public GameObject[] btnLocks;
	public GameObject[] btns;

	[SerializeField] float adGold = 1f;
	[SerializeField] float adATK = 1f;
	public float ADGold{ get{ return adGold; } set{ adGold = value; } }
	public float ADATK{ get{ return adATK; } set{ adATK = value; } }

	bool isShield;
	bool isTaster;
	bool additionalAttack;

	public bool IsShield{ get{ return isShield; } set{ isShield = value; } }
	public bool IsTaster{ get{ return isTaster; } set{ isTaster = value; } }
	public bool AdditionalAttack{ get{ return additionalAttack; } set{ additionalAttack = value; } }

	int classType;
	public int ClassType{ get{ return classType; } }
	/// <summary>
	/// Localized class names indexed by classType and filled in Start. Arrange reads
	/// classNames[classType], so Start must have run and classType must be in 0..7.
	/// </summary>
	string[] classNames;

	/// <summary>
	/// Awakening level cap checked by SetUpgrade, UpgradeAwakening and AwakeningUpdate.
	/// </summary>
	const int awakeningMaxLevel = 25;

	static csBookManager inst;
	public static csBookManager Inst{ get{ return inst; } }

	void Awake()
	{
		// The last instance to wake becomes Inst.
		inst = this;
	}

	void Start()
	{
		// Array order sets the index: 0 is the hero class and 7 the magician, the same eight
		// indexes the awakening switches handle.
		classNames = new string[]
		{
			Linguist.Inst.GetString(StringUID.CLASS_HERO),
			Linguist.Inst.GetString(StringUID.CLASS_NINJA),
			Linguist.Inst.GetString(StringUID.CLASS_RANGER),
			Linguist.Inst.GetString(StringUID.CLASS_SOLDIER),
			Linguist.Inst.GetString(StringUID.CLASS_KNIGHT),
			Linguist.Inst.GetString(StringUID.CLASS_WARRIOR),
			Linguist.Inst.GetString(StringUID.CLASS_SAMURAI),
			Linguist.Inst.GetString(StringUID.CLASS_MAGICIAN)
		};
	}
	/// <summary>
	/// The object's name must parse as an integer. Nothing is refreshed here, so call Arrange
	/// afterwards.
	/// </summary>
	public void SetType(GameObject go)
	{
		classType = int.Parse(go.name);
	}

	public void Arrange()
	{
		// The stored ability value counts learned rows, so it is also the index of the next row to
		// learn.
		int level = csData.Inst.GetInt(csWords.ABILITY + classType);

		// Example with level 2: rows 0 and 1 hide their buttons as learned. Row 2 shows its button
		// and is locked only if the hero level is short. Rows 3 and up stay locked. btns must be
		// at least as long as btnLocks.
		for( int i=0 ; i<btnLocks.Length ; ++i )
		{
			if( i > level || !IsLearnable(i) )
			{
				btnLocks[i].SetActive(true);
			}
			else
			{
				btnLocks[i].SetActive(false);
			}

			if( i >= level )
			{
				btns[i].SetActive(true);
			}
			else
			{
				btns[i].SetActive(false);
			}
		}

		for( int i=0 ; i<priceLbls.Length ; ++i )
		{
			priceLbls[i].text = GetAbilityPrice(i).ToString();
		}

		// The first class takes its own ability ids from 10 upward, so with six title labels rows
		// 0 to 4 show ids 10 to 14. Other classes share id 0 for rows 0 and 1 and id 1 for rows 2
		// to 4.
		if( classType == 0 ) 
		{
			for( int i=0 ; i<titleLbls.Length-1 ; ++i )
			{
				titleLbls[i].text = csInfo.Inst.GetAbilityName(10+i);
				textLbls[i].text = csInfo.Inst.GetAbilityEffect(10+i);
			}
		}
		else
		{
			titleLbls[0].text = csInfo.Inst.GetAbilityName(0);
			textLbls[0].text = csInfo.Inst.GetAbilityEffect(0);
			titleLbls[1].text = csInfo.Inst.GetAbilityName(0);
			textLbls[1].text = csInfo.Inst.GetAbilityEffect(0);
			titleLbls[2].text = csInfo.Inst.GetAbilityName(1);
			textLbls[2].text = csInfo.Inst.GetAbilityEffect(1);
			titleLbls[3].text = csInfo.Inst.GetAbilityName(1);
			textLbls[3].text = csInfo.Inst.GetAbilityEffect(1);
			titleLbls[4].text = csInfo.Inst.GetAbilityName(1);
			textLbls[4].text = csInfo.Inst.GetAbilityEffect(1);
		}

		// Row 5 needs at least six labels and prefixes the ability 2 name with the class name.
		titleLbls[5].text = classNames[classType] + csInfo.Inst.GetAbilityName(2);
		textLbls[5].text = csInfo.Inst.GetAbilityEffect(2);

		AwakeningUpdate();
	}

	/// <summary>
	/// Fills a before/after preview of the awakening level. Each class maps to one ability id
	/// (class 0 uses 15, 1 uses 5, 2 uses 4, 3 uses 8, 4 uses 7, 5 uses 9, 6 uses 6, 7 uses 3).
	/// That ability's effect text is split on '/', with the level placed between the first two
	/// pieces, so "ATK +/%" at level 4 reads "ATK +4%". An effect text without a '/' makes strs[1]
	/// throw.
	/// </summary>
	public void SetUpgrade()
	{
		int level = csData.Inst.GetInt(csWords.AWAKENING+classType);

		// At the cap the after label shows "max", and the after text is cleared instead of showing
		// level + 1.
		if( level >= awakeningMaxLevel )
		{
			// These are NGUI color tags: [FFFF00] turns the level yellow and [-] closes it.
			// [FF4B4B] stays open until the [-] appended after the switch. Any language other than
			// English gets the Korean level prefix.
			awakeningBeforeLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]lv."+level+"[-] [FF4B4B] " : "[FFFF00]레벨."+level+"[-] [FF4B4B]";
			awakeningAfterLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]lv.max[-] [FF4B4B]" : "[FFFF00]레벨.max[-] [FF4B4B]";
			// A classType outside 0 to 7 matches no case, so the text labels keep their previous
			// contents.
			switch( classType )
			{
			case 0:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(15);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(15);
				string[] strs = csInfo.Inst.GetAbilityEffect(15).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = string.Empty;
				break;
			case 1:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(5);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(5);
				strs = csInfo.Inst.GetAbilityEffect(5).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = string.Empty;
				break;
			case 2:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(4);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(4);
				strs = csInfo.Inst.GetAbilityEffect(4).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = string.Empty;
				break;
			case 3:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(8);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(8);
				strs = csInfo.Inst.GetAbilityEffect(8).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = string.Empty;
				break;
			case 4:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(7);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(7);
				strs = csInfo.Inst.GetAbilityEffect(7).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = string.Empty;
				break;
			case 5:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(9);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(9);
				strs = csInfo.Inst.GetAbilityEffect(9).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = string.Empty;
				break;
			case 6:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(6);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(6);
				strs = csInfo.Inst.GetAbilityEffect(6).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = string.Empty;
				break;
			case 7:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(3);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(3);
				strs = csInfo.Inst.GetAbilityEffect(3).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = string.Empty;
				break;
			}
			awakeningBeforeLbl.text += "[-]";
			awakeningAfterLbl.text += "[-]";
		}
		else
		{
			// Below the cap both sides are filled, so level 7 previews against 8.
			awakeningBeforeLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]lv."+level+"[-] [FF4B4B]" : "[FFFF00]레벨."+level+"[-] [FF4B4B]";
			awakeningAfterLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]lv."+(level+1)+"[-] [FF4B4B]" : "[FFFF00]레벨."+(level+1)+"[-] [FF4B4B]";
			switch( classType )
			{
			case 0:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(15);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(15);
				string[] strs = csInfo.Inst.GetAbilityEffect(15).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = strs[0] + (level+1) + strs[1];
				break;
			case 1:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(5);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(5);
				strs = csInfo.Inst.GetAbilityEffect(5).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = strs[0] + (level+1) + strs[1];
				break;
			case 2:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(4);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(4);
				strs = csInfo.Inst.GetAbilityEffect(4).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = strs[0] + (level+1) + strs[1];
				break;
			case 3:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(8);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(8);
				strs = csInfo.Inst.GetAbilityEffect(8).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = strs[0] + (level+1) + strs[1];
				break;
			case 4:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(7);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(7);
				strs = csInfo.Inst.GetAbilityEffect(7).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = strs[0] + (level+1) + strs[1];
				break;
			case 5:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(9);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(9);
				strs = csInfo.Inst.GetAbilityEffect(9).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = strs[0] + (level+1) + strs[1];
				break;
			case 6:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(6);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(6);
				strs = csInfo.Inst.GetAbilityEffect(6).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = strs[0] + (level+1) + strs[1];
				break;
			case 7:
				awakeningBeforeLbl.text += csInfo.Inst.GetAbilityName(3);
				awakeningAfterLbl.text += csInfo.Inst.GetAbilityName(3);
				strs = csInfo.Inst.GetAbilityEffect(3).Split('/');
				awakeningBeforeTextLbl.text = strs[0] + level + strs[1];
				awakeningAfterTextLbl.text = strs[0] + (level+1) + strs[1];
				break;
			}
			awakeningBeforeLbl.text += "[-]";
			awakeningAfterLbl.text += "[-]";
		}
	}

	/// <summary>
	/// Does nothing at the cap; below it, passes a fixed cost of 5 to csGoldenChest.SpendGem.
	/// </summary>
	public void UpgradeAwakening()
	{
		int level = csData.Inst.GetInt(csWords.AWAKENING+classType);

		if( level >= awakeningMaxLevel ) return;

		int needGem =  5;
		csGoldenChest.Inst.SpendGem(needGem);
	}

	/// <summary>
	/// Redraws the awakening panel from the stored level. The lock covers the panel while the level
	/// is 0 or less, which lasts until LearnAbility sets it to 1. At the cap of 25 the button is
	/// hidden and the price reads "max"; below it the price comes from csData.GetAwakeningPrice.
	/// Title and effect use the same class-to-ability mapping and '/' split as SetUpgrade.
	/// </summary>
	public void AwakeningUpdate()
	{
		int level = csData.Inst.GetInt(csWords.AWAKENING+classType);

		awakeningLock.SetActive(level <= 0);

		awakeningBtn.SetActive(!(level >= awakeningMaxLevel));

		awakeningTitleLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]lv."+level+"[-] [FF4B4B]" : "[FFFF00]레벨."+level+"[-] [FF4B4B]";
		awakeningPriceLbl.text = level >= awakeningMaxLevel ? "max" : csData.Inst.GetAwakeningPrice(level, classType).ToString();

		switch( classType )
		{
		case 0:
			awakeningTitleLbl.text += csInfo.Inst.GetAbilityName(15);
			string[] strs = csInfo.Inst.GetAbilityEffect(15).Split('/');
			awakeningTextLbl.text = strs[0] + level + strs[1];
			break;
		case 1:
			awakeningTitleLbl.text += csInfo.Inst.GetAbilityName(5);
			strs = csInfo.Inst.GetAbilityEffect(5).Split('/');
			awakeningTextLbl.text = strs[0] + level + strs[1];
			break;
		case 2:
			awakeningTitleLbl.text += csInfo.Inst.GetAbilityName(4);
			strs = csInfo.Inst.GetAbilityEffect(4).Split('/');
			awakeningTextLbl.text = strs[0] + level + strs[1];
			break;
		case 3:
			awakeningTitleLbl.text += csInfo.Inst.GetAbilityName(8);
			strs = csInfo.Inst.GetAbilityEffect(8).Split('/');
			awakeningTextLbl.text = strs[0] + level + strs[1];
			break;
		case 4:
			awakeningTitleLbl.text += csInfo.Inst.GetAbilityName(7);
			strs = csInfo.Inst.GetAbilityEffect(7).Split('/');
			awakeningTextLbl.text = strs[0] + level + strs[1];
			break;
		case 5:
			awakeningTitleLbl.text += csInfo.Inst.GetAbilityName(9);
			strs = csInfo.Inst.GetAbilityEffect(9).Split('/');
			awakeningTextLbl.text = strs[0] + level + strs[1];
			break;
		case 6:
			awakeningTitleLbl.text += csInfo.Inst.GetAbilityName(6);
			strs = csInfo.Inst.GetAbilityEffect(6).Split('/');
			awakeningTextLbl.text = strs[0] + level + strs[1];
			break;
		case 7:
			awakeningTitleLbl.text += csInfo.Inst.GetAbilityName(3);
			strs = csInfo.Inst.GetAbilityEffect(3).Split('/');
			awakeningTextLbl.text = strs[0] + level + strs[1];
			break;
		}

		awakeningTitleLbl.text += "[-]";
	}

	/// <summary>
	/// Buys the ability row whose index is the clicked object's name. A deny sound refuses it
	/// unless the hero level meets the row's threshold and the row is exactly the next one, so rows
	/// are learned strictly in order.
	/// </summary>
	public void LearnAbility(GameObject go)
	{
		int id = int.Parse(go.name);

		if( !IsLearnable(id) ) 
		{
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
			return;
		}

		int level = csData.Inst.GetInt(csWords.ABILITY+classType);

		if( id != level ) 
		{
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
			return;
		}

		// Example: class 2 learning row 1 costs 200 + 2*20 = 240 iron and needs hero level 300.
		int myIron = csData.Inst.GetInt(csWords.IRON);
		int needIron = GetAbilityPrice(id);

		if( needIron > myIron ) 
		{
			csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_IRON);
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
			return;
		}

		// Only the bought row's button is hidden here; Arrange is not rerun.
		btns[level].SetActive(false);
		
		// IronQ receives the new balance, not the amount spent.
		myIron -= needIron;
		csWeaponManager.Inst.IronQ(myIron);

		++level;
		csData.Inst.Set(csWords.ABILITY+classType, level);

		// After the last row the new level equals the array length, so there is no next lock to
		// refresh.
		if( level < btnLocks.Length )
		{
			btnLocks[level].SetActive(!IsLearnable(level));
		}

		// These refreshes run after the new level is written, so any of them that read the stored
		// level see the new value.
		csHeroManager.Inst.SetAlltheUnitStat();
		csHeroManager.Inst.SetAlltheUnitWeaponStat();
		csHeroManager.Inst.UpdateAlltheStat();

		// This is reached once per class: row 6 is never learnable, so the level cannot pass 6.
		// The stored awakening level is set to 1, whatever it held before.
		if( level == 6 )
		{
			awakeningLock.SetActive(false);
			csData.Inst.Set(csWords.AWAKENING+classType, 1);
			AwakeningUpdate();
		}
	}

	/// <summary>
	/// Cost grows with the class index. Rows 0 to 4 cost (row+1)*10*(10+classType) and row 5 costs
	/// 100*(10+classType), so class 3 row 4 is 5*10*13 = 650. Any other row is priced at
	/// int.MaxValue.
	/// </summary>
	int GetAbilityPrice(int id)
	{
		switch( id )
		{
		case 0: return 100 + classType * 10;
		case 1: return 200 + classType * 20;
		case 2: return 300 + classType * 30;
		case 3: return 400 + classType * 40;
		case 4: return 500 + classType * 50;
		case 5: return 1000 + classType * 100;
		default: return int.MaxValue;
		}
	}

	/// <summary>
	/// Gates each row on the class's hero level, read from statScs[classType].LEVEL: 100, 300, 500,
	/// 700, 900 and 1000 for rows 0 to 5. Any other row is never learnable.
	/// </summary>
	bool IsLearnable(int id)
	{
		switch( id )
		{
		case 0: return csHeroManager.Inst.statScs[classType].LEVEL >= 100;
		case 1: return csHeroManager.Inst.statScs[classType].LEVEL >= 300;
		case 2: return csHeroManager.Inst.statScs[classType].LEVEL >= 500;
		case 3: return csHeroManager.Inst.statScs[classType].LEVEL >= 700;
		case 4: return csHeroManager.Inst.statScs[classType].LEVEL >= 900;
		case 5: return csHeroManager.Inst.statScs[classType].LEVEL >= 1000;
		default: return false;
		}
	}
}
