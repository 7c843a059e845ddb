using UnityEngine;
using System.Collections;

public class csWeaponManager : MonoBehaviour
{
	public class Weapon
	{	/** Templates that belongs to the category. */
		public BetterList<csItemTemplate> templates = new BetterList<csItemTemplate>();
	}

	/** Labels that displays the description of selected weapon. */
	public UILabel explainLbl;
	/** Labels that displays the cost of weapon level-up. */
	public UILabel wpnLvlupCostLbl;
	/** Label on forge. */
	public UILabel forgeExplainLbl;
	/** Labels that displays the number of weapons in the inventory. */
	public UILabel weaponLimit;
	/** dispose cost label */
	public UILabel disposeLbl;
	/** plus label to appear */
	public UILabel plusLbl;
	/** iron label */
	public UILabel ironLbl;
	/** reward label */
	public UILabel rewardLbl;

	/** Weapon on the forge window. */
	public UISprite weaponSpr;
	/** Reward sprite after forging. */
	public UISprite rewardSpr;
	/** Equip lable sprites to show which weapon is equipped with. */
	public UISprite[] weaponEquipSprs;
	/** Hammer animation when forging a weapon. */
	public Animation hammerAni;
	/** fire start VFX for hammer*/
	public ParticleSystem hammerFlash;
	/** Items are put into this transform. */
	public Transform itemInDplBx;
	/** Indicated that the item is currently selected. */
	public Transform highLightTf;
	/** Equip lables to display which hero is equipped with the weapon. */
	public Transform[] equipLblTfs;
	/** Category for weapons. */
	public Transform[] categoryTfs;
	/** Regardless if you have forged a weapon not, available it is. */
	public GameObject forgeBtn;
	/** Confirm button on the forge. */
	public GameObject okBtn;
	/** dispose lbl */
	public GameObject disposeBtnLblGo;
	/** "New" icon to appear */
	public GameObject newGo;
	/** "Level 10" button */
	public GameObject levelupBtn;
	/** Five stars. */
	public GameObject[] forgeStars;
	/** How many times tapped for level up */
	int howManyTap;

	/** Weapon objects which has different type of weapons.
	 * NOTE: length of weapons should be same with the number of weapon type WEAPON_TYPE */
	public Weapon[] weapons = new Weapon[(int)WEAPON_TYPE.END];
	/** Stores templates that are dynamically made for placing items in the Bag. */
	BetterList<csItemTemplate> itmTemplates = new BetterList<csItemTemplate>();

	/** selected weapon type */
	WEAPON_TYPE weaponType;
	/** Weapon template that is currently selected. */
	csItemTemplate itmTmplt;

	/** singleton */
	static csWeaponManager inst;
	/** How many times tapped for level up */
	public int HowManyTap
	{
		get { return howManyTap; }
		set { howManyTap = value;
			if(howManyTap==0)
			{
				levelupBtn.SetActive(false);
			}
		}
	}
	/** singleton */
	public static csWeaponManager Inst
	{
		get { return inst; }
	}

	void Awake()
	{
		inst = this;
	}

	void Start()
	{
		HowMuchIron();
		SettingInAdvance();
	}

	/** show how much Iron a user have */
	public void HowMuchIron()
	{
		int q = csData.Inst.GetInt(csWords.IRON);
		IronUpdate(q);
	}
	/** Update iron on labels */
	public void IronUpdate(int q)
	{
		IronLabelUpdate(q);
	}
	/** Update Iron labels. */
	public void IronLabelUpdate(int q)
	{
		ironLbl.text = q.ToString("n0");
	}
	/** number of iron */
	public void IronQ(int q)
	{
		IronUpdate(q);
		// save
		csData.Inst.Set(csWords.IRON,q);
	}

	/** chest slides down */
	public void HideWeaponBox(GameObject go)
	{
		LeanTween.moveLocalY(go,1000f,0.5f).setEase(LeanTweenType.easeSpring).setOnComplete(Disabler).setOnCompleteParam(go);
	}
	private void Disabler(object ob)
	{
		GameObject go = (GameObject) ob;
		go.SetActive(false);
	}
	/** FlashColor */
	public void HammerFlash(int id)
	{
		Color p = Color.black;
		switch(id)
		{
			case 0:
				p = new Color(0.682f, 0.49f, 0.365f, 0.375f);
			break;
			case 1:
				p = new Color(0.663f, 0.82f, 0.87f, 0.375f);
			break;
			case 2:
				p = new Color(1f, 1f, 0.435f, 0.375f);
			break;
		}
		hammerFlash.startColor = p;
		hammerFlash.Play();
	}

	/** hammer on the anvil */
	public void HammerAndAnvil(GameObject go)
	{
		int emptyRoom = csNPCManager.Inst.GetWeaponEmptyRoomID();
		if(emptyRoom==-1)
		{
			csGameController.Inst.ShowInfoMessege( StringUID.NO_MORE_WEAPON );
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
			return;
		}
		int chestTier = int.Parse(go.name);
		
		// The weapon type is rolled independently of the chest tier; the tier only decides which
		// range the look is drawn from.
		int wpnType = Random.Range(0,(int)WEAPON_TYPE.END); // weapon type
		// bad weapon
		int look = 0;
		// One roll picks the rarity band; Random.Range with int bounds excludes the upper
		// bound, so Range(0,2) gives 0 or 1.
		float roll = Random.Range(0f,1f);
		// The gold chest only spends gems here; it takes no slot and writes no weapon data,
		// because everything below sits inside the else branch.
		if(chestTier==2)
		{
			csGoldenChest.Inst.SpendGem(2);
		}
		else // if it's not gold chest
		{
		// enough money?//
		int iron = csData.Inst.GetInt(csWords.IRON);
		switch(chestTier)
		{
			case 0: int c = csData.Inst.IronForBronzeWeapon;
				if(c>iron)
				{
					csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_IRON );
					csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
					return;
				}
				iron -= c;
				// Bronze chest: 60% looks 0-1, 35% looks 2-3, 5% looks 4-6.
				if(roll<0.6f) look = Random.Range(0,2);
				else if(roll<0.95f) look = Random.Range(2,4);
				else look = Random.Range(4,7);

				break;
			case 1: c = csData.Inst.IronForSilverWeapon;
				if(c>iron)
				{
					csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_IRON );
					csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
					return;
				}
				iron -= c;
				// Silver chest: 55% looks 2-3, 40% looks 4-6, 5% looks 7-9.
				if(roll<0.55f) look = Random.Range(2,4);
				else if(roll<0.95f) look = Random.Range(4,7);
				else look = Random.Range(7,10);
				break;
		}
		// Iron is saved before the weapon is written, so the cost is already committed when the
		// slot keys are set.
		IronQ(iron);
		// new weapon!
		int plus = csData.Inst.GetWeaponPlus(look);
		int trt = csData.Inst.GetWeaponTrait(wpnType,look);
		// forged before?
		bool forgedBefore = csData.Inst.GetBool(csWords.WEAPON_FORGED+wpnType+look+plus);
		// Slot data is written under the empty room index, so ArrangeItem later finds it through
		// WEAPON_ROOM+emptyRoom.
		csData.Inst.Set(csWords.WEAPON_ROOM+emptyRoom,true);
		csData.Inst.Set(csWords.WEAPON_TYPE+emptyRoom,wpnType);
		csData.Inst.Set(csWords.WEAPON_LOOK+emptyRoom,look);
		csData.Inst.Set(csWords.WEAPON_PLUS+emptyRoom,plus);
		csData.Inst.Set(csWords.WEAPON_TRAIT+emptyRoom,trt);
		csGameController.Inst.PlaySound(5);
		hammerAni.Play();
		forgeBtn.SetActive(false);
		// forge result
		string sprName = ((WEAPON_TYPE)wpnType).ToString().ToLower()+look;

		string str = csInfo.Inst.GetWhosWeapon(wpnType);
		str += (LanguageUID.ENGLISH==Linguist.Inst.currentLanguage) ? "[0080FF] only[-]" : "[0080FF] 전용[-]";
		str += "\r\n[FE2E64]"+csInfo.Inst.GetWeaponName(wpnType,look)+"[-]";
		str += "\r\n"+csInfo.Inst.GetWeaponTraitString(trt);

		forgeExplainLbl.text = Linguist.Inst.GetString(StringUID.FORGING);
		// The result is shown after a one-second delay while the hammer animation plays; the
		// bestiary update below runs at once.
		StartCoroutine( ForgeEnd(forgedBefore,sprName,csData.Inst.GetWeaponStar(look),plus,str) );
		// Bestiary
		if(forgedBefore==false)
		{
			// Bestiary id packs the weapon as type*1000 + look*10 + plus, e.g. type 2, look 5,
			// plus 3 gives 2053; plus must stay below 10 and look below 100 for ids not to
			// collide.
			int bestiaryId = wpnType * 1000;
			bestiaryId += look * 10;
			bestiaryId += plus;
			// set white
			csGameController.Inst.SetWhitePageInWeaponBestiary(bestiaryId);
			csData.Inst.Set(csWords.WEAPON_FORGED+wpnType+look+plus,true);
		}
		}
	}
	/** Forged one shown up - repetitive. */
	public IEnumerator ForgeEnd(bool forged, string wpn, int star, int plus, string spec)
	{
		// achievement
		csAchievement.Inst.AddWeaponForge();
		yield return new WaitForSeconds(1f);
		for(int i=0; i<forgeStars.Length; ++i)
		{
			if(i<star) forgeStars[i].SetActive(true);
			else forgeStars[i].SetActive(false);
		}
		weaponSpr.spriteName = wpn;
		plusLbl.text = (plus==0) ? string.Empty : "+"+plus;
		forgeExplainLbl.text = spec; 
		
		// A repeat forge, or any forge while offline, pays iron by star count; a first-time forge
		// online pays one red gem instead.
		if(forged || csInternet.isConnected==false)
		{
			switch(star)
			{
			// Stars 0, 1 or anything outside 2-5 fall to the default reward of 5 iron.
			default: rewardLbl.text = "5";break;
			case 2: rewardLbl.text = "10";break;
			case 3:	rewardLbl.text = "20";break;
			case 4:	rewardLbl.text = "30";break;
			case 5:	rewardLbl.text = "50";break;
			}
			rewardSpr.spriteName = "iron";
		}
		else
		{
			newGo.SetActive(true);
			rewardLbl.text = "1";
			rewardSpr.spriteName = "redgem";
		}
		okBtn.SetActive(true);
		// arrange
		ArrangeItem();
		csGameController.Inst.PlaySound(18);
	}


	/** click on non-mummy weapon */
	public void ReopenWeaponBox(GameObject go)
	{
		int type = int.Parse(go.name);
		forgeBtn.SetActive(true);
		newGo.SetActive(false);
		okBtn.SetActive(false);
		weaponSpr.spriteName = "empty";
		plusLbl.text = string.Empty;
		for(int i=0; i<forgeStars.Length; ++i)
		{
			forgeStars[i].SetActive(false);
		}
		switch(type)
		{
		case 0: forgeExplainLbl.text = Linguist.Inst.GetString( StringUID.BRONZE_WEAPON ); break;
		case 1: forgeExplainLbl.text = Linguist.Inst.GetString( StringUID.SILVER_WEAPON ); break;
		case 2: forgeExplainLbl.text = Linguist.Inst.GetString( StringUID.GOLD_WEAPON ); break;
		}
		// reward scatter
		Transform tf = rewardSpr.transform;
		// The reward is read back from rewardLbl and rewardSpr set in ForgeEnd, so those labels
		// must not be changed between the forge result and this call.
		if(rewardSpr.spriteName.Equals("iron"))
		{
			int q = int.Parse(rewardLbl.text); 
			StartCoroutine( csDailyReward.Inst.GenerateETC(q,tf,3) );
			// save
			q += csData.Inst.GetInt(csWords.IRON);
			csData.Inst.Set(csWords.IRON,q);
			// The iron total is re-read from storage before adding, so the label shows the saved
			// amount, not the value held by the caller.
			Inst.IronLabelUpdate(q);
		}
		else if(rewardSpr.spriteName.Equals("redgem"))
		{
			int q = int.Parse(rewardLbl.text);
			csTapjoy.Inst.AwardCurrency(q);
			StartCoroutine( csDailyReward.Inst.GenerateETC(q,tf,1) );
	
		}
	}
	/** click on mummy/rare weapon box */
	public void OpenWeaponBox(GameObject go0,GameObject go1,UISprite hammerSpr, UISprite ironSpr,UILabel priceLbl)
	{
		go1.SetActive(true);
		csGameController.Inst.PlaySound((int)csGameController.SOUND.CLICK);
		int type = int.Parse(go0.name);
		// Cancelling first stops a running slide-out tween from disabling the box after it
		// reappears.
		LeanTween.cancel(go1);
		LeanTween.moveLocalY(go1,0f,0.5f).setEase(LeanTweenType.easeSpring);
		// The type is copied into go1's name so that later clicks can parse the chest tier back
		// from it.
		go1.name = type.ToString();
		switch(type)
		{
			case 0:
				hammerSpr.spriteName = "HammerBronze";
				ironSpr.spriteName = "iron";
				forgeExplainLbl.text = Linguist.Inst.GetString( StringUID.BRONZE_WEAPON );
				priceLbl.text = csData.Inst.IronForBronzeWeapon.ToString();
			break;
			case 1:
				hammerSpr.spriteName = "hammerSilver";
				ironSpr.spriteName = "iron";
				forgeExplainLbl.text = Linguist.Inst.GetString( StringUID.SILVER_WEAPON );
				priceLbl.text = csData.Inst.IronForSilverWeapon.ToString();
			break;
			case 2:
				hammerSpr.spriteName = "HammerGold";
				ironSpr.spriteName = "redgem";
				forgeExplainLbl.text = Linguist.Inst.GetString( StringUID.GOLD_WEAPON );
				priceLbl.text = csData.Inst.GemForGoldWeapon.ToString();
			break;
		}
	}

	/* --------------------- forge ------------------------- 
	* --------------------- Inventory --------------------- */

	/** Initialize everything. */
	public void Init()
	{
		itmTmplt = null;
		explainLbl.text = string.Empty;
		wpnLvlupCostLbl.text = string.Empty;
		highLightTf.gameObject.SetActive(false);
		for(int i=0; i<equipLblTfs.Length; ++i)
		{
			equipLblTfs[i].gameObject.SetActive(false);
		}
		for(int i=0; i<categoryTfs.Length; ++i)
		{
			categoryTfs[i].gameObject.SetActive(false);
		}
	}

	/** Setting in advance for inventory. */
	void SettingInAdvance()
	{
		// One template is made per inventory slot; template index i always matches slot i, which
		// ArrangeItem depends on.
		for(int i=0; i<csData.numerOfItem; ++i)
		{
			Transform tf = csObjectPool.Inst.GetTemplate(0);
			tf.parent = itemInDplBx; tf.localScale = Vector3.one;
			csItemTemplate it = tf.GetComponent<csItemTemplate>();
			itmTemplates.Add(it);
			UIButton btn = tf.GetComponent<UIButton>();
			EventDelegate dg = new EventDelegate(this,"Select");
			EventDelegate.Parameter p = new EventDelegate.Parameter();
			p.obj = it; p.expectedType = typeof(csItemTemplate);
			// Each button passes its own template to Select when clicked.
			dg.parameters[0] = p;
			EventDelegate.Add(btn.onClick,dg);
		}
		// close templates
		foreach(csItemTemplate it in itmTemplates)
		{
			it.gameObject.SetActive(false);
		}
	}

	/** Set weapon type whenever togle button is selected. */
	public void SetType(GameObject go)
	{
		int i = int.Parse(go.name);
		weaponType = (WEAPON_TYPE) i;
	}

	/** Arrange weapons in the Bag.
	 * NOTE: Whenever a weapon forged or selected weapon type is changed,
	 * and also when weapon certifiacation is (re)played this function should be called. */
	public void ArrangeItem()
	{
		// init weapon objects
		for(int i=0; i<weapons.Length; ++i)
		{
			// Categories are rebuilt from scratch each call so templates from an earlier
			// arrangement are not listed twice.
			weapons[i] = new Weapon();
		}
		// iron
		HowMuchIron();
		// close templates
		for(int i=0; i<itmTemplates.size; ++i)
		{
			itmTemplates[i].gameObject.SetActive(false);
		}
		// grid
		int weaponCount = 0; int placedCount = 0;
		int x = -176; int y = 0;
		// storing templates
		for(int i=0; i<csData.numerOfItem; ++i)
		{
			bool b = csData.Inst.GetBool(csWords.WEAPON_ROOM+i);
			if(b==false)
				continue;
			int t = csData.Inst.GetInt(csWords.WEAPON_TYPE+i);
			// The stored type indexes weapons directly, so it must lie within 0 to
			// weapons.Length-1.
			weapons[t].templates.Add(itmTemplates[i]);
			itmTemplates[i].SetIcon(i,(WEAPON_TYPE)t);
			itmTemplates[i].gameObject.SetActive(true);
			++weaponCount;
		}
		// current type
		int type = (int) weaponType;
		
		// displaying templates
		// current type first
		int equippedId = csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON+type);
		// The selected type is laid out first from the top-left; if its equipped weapon is found
		// it is also selected.
		for(int i=0; i<weapons[type].templates.size; ++i)
		{
			if(equippedId==weapons[type].templates[i].EssentialID)
			{
				SetEquipper(type,weapons[type].templates[i].TmpltTf);
				Select(weapons[type].templates[i]);
			}
			weapons[type].templates[i].TmpltTf.localPosition = new Vector2(x,y);
			AdjustCoordinate(ref placedCount,ref x,ref y);
		}
		// the others
		for(int i=0; i<weapons.Length; ++i)
		{
			if(i==type)
				continue;
			equippedId = csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON+i);
			// Other categories get a header only when the hero's equipped value is below 1000; the
			// same threshold marks a type as uncertified in EquipBtn.
			if(equippedId<1000)
			{
				// The header offset depends on whether the last row was full: placedCount is a multiple
				// of 6 right after a wrap, when y has already moved down 70.
				x = 0; y -= (placedCount>0 && placedCount%6==0) ? -25 : 45;
				SetCategory(i,ref x,ref y);
				x = -176; y -= 45; placedCount = 0;
			}
			for(int j=0; j<weapons[i].templates.size; ++j)
			{
				if(equippedId==weapons[i].templates[j].EssentialID)
				{
					SetEquipper(i,weapons[i].templates[j].TmpltTf);
				}
				weapons[i].templates[j].TmpltTf.localPosition = new Vector2(x,y);
				AdjustCoordinate(ref placedCount,ref x,ref y);
			}
		}
		// display how many of weapons the inventory has
		weaponLimit.text = weaponCount+"/"+csData.numerOfItem;
	}

	/** Position hightlight on the selected item. */
	void SetHighlight(Transform tf)
	{
		highLightTf.parent = tf;
		highLightTf.localPosition = Vector3.zero;
		highLightTf.localScale = Vector3.one;
		highLightTf.gameObject.SetActive(true);
	}

	/** Set equip lable on top of the item to indicate if hero is equipped with the weapon. */
	void SetEquipper(int i, Transform tf)
	{
		equipLblTfs[i].parent = tf;
		equipLblTfs[i].localPosition = Vector3.zero;
		equipLblTfs[i].localScale = Vector3.one;
		equipLblTfs[i].gameObject.SetActive(true);
	}

	/** Set category to indicate what type of the items are. */
	void SetCategory(int i, ref int x, ref int y)
	{
		categoryTfs[i].localPosition = new Vector2(x,y);
		categoryTfs[i].gameObject.SetActive(true);
	}

	/** Used for arranging items in the Bag. */
	void AdjustCoordinate(ref int num, ref int x, ref int y)
	{
		// Grid of six columns, 70 units apart, starting at x -176; e.g. after the sixth item x
		// returns to -176 and y drops by 70.
		int tempX = -176;	int itemSize = 70;	int maximum = 6;
		++num;	x += itemSize;	// update x-cor every loop
		// change y-cor every 6 loops
		if(num % maximum==0) {		y -= itemSize;	x = tempX;	}
	}

	/** Cost of weapon level-up display update. It's used by csItemTemplate.FixedUpdate() too. */
	public void WeaponLevelupCostUpdate(int lvl)
	{	/** Weapon cost. */
		long cost = csData.Inst.GetWeaponLevelupCost(itmTmplt.WeaponStar,lvl);
		wpnLvlupCostLbl.text = cost.ToString();
	}

	/** Display weapon info and its item-template is selected. */
	public void Select(csItemTemplate csit)
	{
		DisposeActivator(false);
		itmTmplt = csit;
		// weapon info
		int lvl = csData.Inst.GetInt(csWords.WEAPON_LEVEL+itmTmplt.EssentialID);
		// Attack is per-level attack times level times the rebirth and look factors, rounded; the
		// plus adds plus*lvl more, e.g. plus 2 at level 10 adds 20.
		int atk = Mathf.RoundToInt(csData.Inst.GetWeaponAtkPerLvl(itmTmplt.WeaponStar)*lvl*csRebirthManager.Inst.WpnATKIncFactor*csLookManager.Inst.WpnATKIncFactor); 
		int plus = csData.Inst.GetInt(csWords.WEAPON_PLUS+itmTmplt.EssentialID);
		int trt = csData.Inst.GetInt(csWords.WEAPON_TRAIT+itmTmplt.EssentialID);
		explainLbl.text = csInfo.Inst.GetWhosWeapon(itmTmplt.WeaponType);
		explainLbl.text += (LanguageUID.ENGLISH==Linguist.Inst.currentLanguage) ? "[0080FF] only[-]" : "[0080FF] 전용[-]";
		explainLbl.text += "\r\n[FE2E64]"+csInfo.Inst.GetWeaponName(itmTmplt.WeaponType,itmTmplt.WeaponLook)+"[-]";
		explainLbl.text += (plus==0) ? string.Empty : "+"+plus;
		explainLbl.text += "\r\n"+csInfo.Inst.GetLevelLetter()+"[-] : "+lvl+"  ";
		explainLbl.text += (plus==0) ? csInfo.Inst.GetATKLetter()+" : "+atk : csInfo.Inst.GetATKLetter()+" : "+(atk+plus*lvl);
		explainLbl.text += "\r\n"+csInfo.Inst.GetWeaponTraitString(trt);
		// hightlight
		SetHighlight(itmTmplt.TmpltTf);
		// level-up button
		WeaponLevelupCostUpdate(lvl);
	}

	/** Level up button on weapons. */
	public void WeaponLevelupBtn()
	{
		if(itmTmplt==null) return;

		int lvl = csData.Inst.GetInt(csWords.WEAPON_LEVEL+itmTmplt.EssentialID);
		// Weapon cost.
		long cost = csData.Inst.GetWeaponLevelupCost(itmTmplt.WeaponStar,lvl);
		// if gold is not enough
		if(cost>csData.Inst.Gold)
		{
			csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GOLD );
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
			return;
		}
		csData.Inst.Gold -= cost;
		csData.Inst.Set(csWords.GOLD,csData.Inst.Gold);
		csGameController.Inst.GoldUpdate();
		// levelup
		++lvl;
		csData.Inst.Set(csWords.WEAPON_LEVEL+itmTmplt.EssentialID,lvl);
		Select(itmTmplt);
		WeaponLevelupCostUpdate(lvl);
		csGameController.Inst.PlaySound(5);
		// After five single level-ups in a row the "Level 10" button appears; setting HowManyTap
		// to 0 hides it again.
		++howManyTap;
		if(howManyTap>4)
		{
			levelupBtn.SetActive(true);
		}
	}
	/** click on "Level 10" */
	public void WeaponLevel10Btn()
	{
		if(itmTmplt==null) return;
		
		int lvl = csData.Inst.GetInt(csWords.WEAPON_LEVEL+itmTmplt.EssentialID);
		// Weapon cost.
		long cost = 0;
		// Cost for ten levels is the sum of each single step from the current level, so it equals
		// ten single presses.
		for(int i=lvl; i<(lvl+10); ++i)
		{
			cost += csData.Inst.GetWeaponLevelupCost(itmTmplt.WeaponStar,i);
		}
		// if gold is not enough
		if(cost>csData.Inst.Gold)
		{
			csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GOLD );
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
			return;
		}
		csData.Inst.Gold -= cost;
		csData.Inst.Set(csWords.GOLD,csData.Inst.Gold);
		csGameController.Inst.GoldUpdate();
		// levelup
		lvl += 10;
		csData.Inst.Set(csWords.WEAPON_LEVEL+itmTmplt.EssentialID,lvl);
		Select(itmTmplt);
		WeaponLevelupCostUpdate(lvl);
		csGameController.Inst.PlaySound(5);
	}
	/** click on "Level 100" */
	public void WeaponLevel100Btn()
	{
		if(itmTmplt==null) return;
		
		int lvl = csData.Inst.GetInt(csWords.WEAPON_LEVEL+itmTmplt.EssentialID);
		// Weapon cost.
		long cost = 0;
		for(int i=lvl; i<(lvl+100); ++i)
		{
			cost += csData.Inst.GetWeaponLevelupCost(itmTmplt.WeaponStar,i);
		}
		// if gold is not enough
		if(cost>csData.Inst.Gold)
		{
			csGameController.Inst.ShowInfoMessege( StringUID.NOT_ENOUGH_GOLD );
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
			return;
		}
		csData.Inst.Gold -= cost;
		csData.Inst.Set(csWords.GOLD,csData.Inst.Gold);
		csGameController.Inst.GoldUpdate();
		// levelup
		lvl += 100;
		csData.Inst.Set(csWords.WEAPON_LEVEL+itmTmplt.EssentialID,lvl);
		Select(itmTmplt);
		WeaponLevelupCostUpdate(lvl);
		csGameController.Inst.PlaySound(5);
	}
	
	/** Equip button action. */
	public void EquipBtn()
	{
		if(itmTmplt==null) return;
		// type matching
		if((int)weaponType!=itmTmplt.WeaponType) return;
		// (de)select a weapon
		int equiped = csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON+itmTmplt.WeaponType);
		if(equiped>1000) return; // uncertified
		// Re-equipping the same weapon does nothing and keeps the sell label hidden.
		if(equiped==itmTmplt.EssentialID) return; // already equipped
		// equip button action
		csData.Inst.Set(csWords.HERO_EQUIP_WEAPON+(int)weaponType,itmTmplt.EssentialID);
		csHeroManager.Inst.EquipWeapon(itmTmplt.WeaponType,itmTmplt.WeaponLook);
		SetEquipper(itmTmplt.WeaponType,itmTmplt.TmpltTf);
		DisposeActivator(false);
		csGameController.Inst.PlaySound(5);
	}
	/** Dispose button action. */
	public void SellBtn()
	{
		if(itmTmplt==null) return;
		// can't dispose if it's already equipped
		int equiped = csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON+itmTmplt.WeaponType);
		// The equipped weapon can never be sold; only a sound plays.
		if(equiped==itmTmplt.EssentialID)
		{
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
			return;
		}
		DisposeActivator(true);
		// dispose cost
		int lvl = csData.Inst.GetInt(csWords.WEAPON_LEVEL+itmTmplt.EssentialID);
		int star = csData.Inst.GetWeaponStar(itmTmplt.WeaponLook);
		long cost = 0;
		// Sell price is a quarter of all gold spent levelling from 0 to the current level, e.g.
		// 400 spent gives 100.
		for(int i=0; i<lvl; ++i)
		{
			cost += csData.Inst.GetWeaponLevelupCost(star,i);
		}
		disposeLbl.text = ((long) (cost*0.25f)).ToString();
	}
	void DisposeActivator(bool b)
	{
		disposeLbl.gameObject.SetActive(b);
		disposeBtnLblGo.SetActive(!b);
	}
	/** click on "Confirm" */
	public void SellConfirm()
	{
		// SellConfirm relies on SellBtn having run first: it reads the price back from disposeLbl
		// and uses the selected template.
		HowManyTap = 0;
		DisposeActivator(false);
		itmTmplt.gameObject.SetActive(false);
		// deleting weapon
		csData.Inst.Delete(csWords.WEAPON_ROOM+itmTmplt.EssentialID);
		csData.Inst.Delete(csWords.WEAPON_TYPE+itmTmplt.EssentialID);
		csData.Inst.Delete(csWords.WEAPON_LOOK+itmTmplt.EssentialID);
		csData.Inst.Delete(csWords.WEAPON_PLUS+itmTmplt.EssentialID);
		csData.Inst.Delete(csWords.WEAPON_LEVEL+itmTmplt.EssentialID);
		csData.Inst.Delete(csWords.WEAPON_TRAIT+itmTmplt.EssentialID);
		// decrease weight
		// The weapon count is decreased from the label text, not recounted from storage.
		int weaponCount = int.Parse(weaponLimit.text.Split('/')[0]);
		weaponLimit.text = (weaponCount-1).ToString()+"/"+csData.numerOfItem.ToString();
		// dispose cost - gold
		long cost = long.Parse(disposeLbl.text);
		csData.Inst.Gold += cost;
		csData.Inst.Set(csWords.GOLD,csData.Inst.Gold);
		csGameController.Inst.GoldUpdate();
		itmTmplt = null;
		csGameController.Inst.PlaySound(5);
	}

}
