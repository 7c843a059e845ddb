using UnityEngine;

/// <summary>
/// 게임에 등장하는 모든 유닛과 관련된 함수 제공
/// </summary>
public class csHeroManager : MonoBehaviour
{
	#region OBJECT_REFER
	public csStat[] statScs;
	public csWeapon[] weaponScs;
	public csNPC[] heroScs;
	public csPlayer playerSc;
	#endregion
	
	#region singleton
	static csHeroManager inst;
	/// <summary>
	/// 게임에 등장하는 모든 유닛과 관련된 함수 제공
	/// </summary>
	public static csHeroManager Inst { get { return inst; } }
	void Awake() { inst = this; }
	#endregion

	/// <summary>
	/// 초기화
	/// </summary>
	void Start()
	{
		// Index 0 is the main hero and stays as placed; mercenaries are shown only if their saved
		// level is above zero.
		for(int i=1; i<heroScs.Length; i++)
		{
			int heroLv = csData.Inst.GetInt(csWords.HERO_LEVEL + i);
			if (heroLv > 0) heroScs[i].gameObject.SetActive(true);
		}
		csLookManager.Inst.SetLookEffect();
		// Order matters: stats, then weapon stats, then UI refresh and weapon looks, before the
		// systems that read those values.
		SetAlltheUnitStat();
		SetAlltheUnitWeaponStat();
		UpdateAlltheStat();
		EquipAlltheWeapon();
		playerSc.HeroLevelupCostUpdate();
		csItemManager.Inst.SetPotionLimit();
		csGoldenChest.Inst.GoldBoxUpdate();
		csSpawn.Inst.SetAverageLevel();
		csFallback.Inst.CheckLock();
		csDragonDungeon.Inst.CheckLock();
	}

	/// <summary>
	/// 영웅 유닛(0번 제외)의 공격횟수 설정
	/// </summary>
	public void SetNPCATKNum()
	{
		for(int i=1; i<heroScs.Length; i++){
			heroScs[i].SetAtkNum();
		}
	}

	/// <summary>
	/// 전체 유닛(0:주인공, 나머지:용병)의 스텟 설정
	/// </summary>
	public void SetAlltheUnitStat()
	{
		for(int i=0; i<statScs.Length; i++){
			int heroLv = csData.Inst.GetInt(csWords.HERO_LEVEL + i);
			if(heroLv > 0){
				if(i == 0) statScs[i].SetHeroStat(heroLv);
				else statScs[i].SetMercenaryStat(heroLv);
			}
		}
	}

	/// <summary>
	/// 전체 유닛의 무기 스텟 설정
	/// </summary>
	public void SetAlltheUnitWeaponStat()
	{
		for(int i=0; i<Inst.statScs.Length; i++)
		{
			int heroLv = csData.Inst.GetInt(csWords.HERO_LEVEL + i);
			if(heroLv > 0){
				SetUnitWeaponStat(i);
			}
		}
	}
	
	/// <summary>
	/// 하나의 유닛의 무기 스텟 설정
	/// </summary>
	/// <param name="id">유닛 ID</param>
	public void SetUnitWeaponStat(int id)
	{
		Inst.statScs[id].SetWeaponStat(id);
	}

	/// <summary>
	/// 전체 유닛들의 스탯을 UI상에서 갱신
	/// </summary>
	public void UpdateAlltheStat()
	{
		Inst.playerSc.StatUpdate();
		// Starts at 1 because the hero's UI is refreshed through playerSc above.
		for(int i=1; i<Inst.statScs.Length; i++){
			csNPCManager.Inst.NPCUpdate(i);
		}
	}

	/// <summary>
	/// 전체 유닛들이 장착한 무기의 룩 변경
	/// </summary>
	public void EquipAlltheWeapon()
	{
		for(int i=0; i<Inst.statScs.Length; i++)
		{
			int heroLv = csData.Inst.GetInt(csWords.HERO_LEVEL + i);
			if(heroLv > 0){
				// The equipped slot index selects the weapon record, whose type then chooses which
				// sprite, weapon script and projectile pool are changed.
				int wpnIndex = csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON + i);
				int wpnType = csData.Inst.GetInt(csWords.WEAPON_TYPE + wpnIndex);
				int wpnLook = csData.Inst.GetInt(csWords.WEAPON_LOOK + wpnIndex);
				EquipWeapon(wpnType, wpnLook);
			}
		}
	}
	
	/// <summary>
	/// 무기 하나의 룩과 그 무기의 투사체를 설정
	/// </summary>
	/// <param name="wpntype">무기종류</param>
	/// <param name="wpnlook">무기 룩 번호</param>
	public void EquipWeapon(int wpntype, int wpnlook)
	{
		// The sprite name is the lowercase enum name plus the look number; for example a type
		// named SWORD with look 3 gives "sword3".
		csWeaponManager.Inst.weaponEquipSprs[wpntype].spriteName = ((WEAPON_TYPE)wpntype).ToString().ToLower() + wpnlook;
		Inst.weaponScs[wpntype].SetLook(((WEAPON_TYPE)wpntype).ToString().ToLower() + wpnlook);
		
		// A new projectile is created on every call and replaces the pool's template and contents.
		GameObject projectObj = Instantiate(Resources.Load("projectile")) as GameObject;
		Transform tf = projectObj.transform;
		tk2dSprite spr = projectObj.GetComponent<tk2dSprite>();
		
		string str = ((WEAPON_TYPE)wpntype).ToString().ToLower() + wpnlook;
		// Types 0, 2 and 7 use a fixed sprite whatever the look; the others keep the look name.
		// Rotation and scale are set per type, and any type outside 0–7 keeps the defaults.
		switch(wpntype){
			case 0:
				str = "magicball1"; break;
			case 1:
				tf.eulerAngles = Vector3.forward * -45.0f;
				spr.scale = new Vector3(1.1f, 1.1f, 1.0f);
				break;
			case 2:
				str = "arrow";
				tf.eulerAngles = Vector3.forward * 135.0f;
				spr.scale = new Vector3(1.4f, 1.4f, 1.0f);
				break;
			case 3:
				tf.eulerAngles = Vector3.forward * -45.0f;
				spr.scale = new Vector3(1.1f, 1.1f, 1.0f);
				break;
			case 4:
				spr.scale = new Vector3(1.2f, 1.2f, 1.0f);
				break;
			case 5:
				tf.eulerAngles = Vector3.forward * -45.0f;
				spr.scale = new Vector3(1.2f, 1.2f, 1.0f);
				break;
			case 6:
				tf.eulerAngles = Vector3.forward * -45.0f;
				spr.scale = new Vector3(1.5f, 1.5f, 1.0f);
				break;
			case 7:
				str = "magicball0"; break;
		}

		spr.SetSprite(str);
		csObjectPool.Inst.projectileList[wpntype].pooledObject = projectObj;
		// The old projectiles are destroyed and cleared before adding, which leaves the fresh
		// projectile as the pool's only entry, so no old-look projectile is reused or left behind.
		for(int i=0; i<csObjectPool.Inst.projectileList[wpntype].pooledObjects.size; i++)
			Destroy(csObjectPool.Inst.projectileList[wpntype].pooledObjects[i].gameObject);
		csObjectPool.Inst.projectileList[wpntype].pooledObjects.Clear();
		csObjectPool.Inst.projectileList[wpntype].pooledObjects.Add(tf);
	}

	/// <summary>
	/// 유닛 번호 (0:주인공, 나머지:용병)
	/// </summary>
	public enum Name { LUCIA = 0, HAERIN, LAURA, ADRIANA, IRIS, EMILY, KARIN, SOFIA }
}
