/*
 * Base combat unit that deals, takes and shows damage. Awake caches the stat, weapon and sprite
 * components and the Body child; Boss-tagged units use the nested Body/Body. Attack rolls damage
 * with GetAtk and passes it to the target's Damage. Damage rolls a dodge, subtracts defence, then
 * either kills the unit or flashes it red, calling the UpdateHP and Kill hooks that subclasses
 * override.
 */
using UnityEngine;
using System.Collections;

public class csUnit : MonoBehaviour , IKillable, IDamageable<float>, IInevitableDamageable<int> {
	public enum UNIT_STATE{IDLE = 0, ATTACK, DEATH, FEVER, RUN}
	
	public UNIT_STATE uState = UNIT_STATE.IDLE;

	[HideInInspector]
	public GameObject chGo;
	[HideInInspector]
	public GameObject rootGo;
	[HideInInspector]
	public Transform chTf;
	[HideInInspector]
	public Transform rootTf;
	
	[HideInInspector]
	public tk2dSprite chSpr;
	[HideInInspector]
	public csStat statSc;
	[HideInInspector]
	public csWeapon wpSc;
	
	
	private readonly Color colorred = Color.red;
	private readonly Color colorwhite = Color.white;
	private readonly WaitForSeconds waitred = new WaitForSeconds(0.05f);
	private readonly WaitForEndOfFrame waitframe = new WaitForEndOfFrame();
	private const string MakeRedWhenHitStr = "MakeRedWhenHit";
	protected virtual void Awake () {
		chGo = this.gameObject;
		chTf = transform;
		
		statSc = this.GetComponent<csStat>();
		wpSc = this.GetComponent<csWeapon>();
		chSpr = this.GetComponentInChildren<tk2dSprite>();
			
		rootGo = chTf.FindChild("Body").gameObject;
		rootTf = rootGo.transform;
		
		if(tag.Equals("Boss")) {
			rootGo = rootTf.FindChild("Body").gameObject;
			rootTf = rootGo.transform;
		}
	}
	
	protected virtual void OnEnable() {
		uState = UNIT_STATE.IDLE;
	}
	
	protected virtual void Start () {
	

	}
	

	
	public void Attack(csUnit unitSc) {
		bool critical = false;
		int dmg = GetAtk(ref critical);
		unitSc.Damage(dmg, critical);
	}

	protected virtual int GetAtk(ref bool critical) {
		// Example: ATK 10, weapon 5 and ad factor 1.51 give 22.65; a critical with no rebirth
		// bonus makes 33.975, returned as 34.
		float dmg = (statSc.ATK + statSc.WeaponATK) * csGameController.Inst.adATKIncreaseFactor;
		float rand = Random.Range(0, 100f);
		if(rand < statSc.LCK){
			critical = true;
			csAchievement.Inst.AddCriticaHit();
			dmg *= 1.5f + csRebirthManager.Inst.CriticalDMGIncFactor;
		}
		return Mathf.RoundToInt(dmg);
	}

	public void InevitableDamage(int dmg) {

		// Skips dodge and defence, but a dead unit takes no further damage or flash.
		if(uState == UNIT_STATE.DEATH) {
			return;
		}

		statSc.CHP -= dmg;
		
		// HUD 코드
		csHUDManager.Inst.HUDUpdate(chTf.position, 2, dmg);		
		if(statSc.CHP <= 0) {
			statSc.CHP = 0;
			UpdateHP();
			Kill();
			
		}else {
			StartCoroutine(MakeRedWhenHitStopper());
			
			UpdateHP();
		}
	}
	
	
	public virtual void Damage(float dmg , bool critical)	{
		
		float rand = Random.Range(0, 100f);
		// The target's own LCK is its dodge chance; a dodge shows HUD type 0 and changes no HP.
		if(rand < statSc.LCK){

			csHUDManager.Inst.HUDUpdate(chTf.position, 0);
			return;
		}
		dmg -= statSc.DEF;
		// Damage never drops below 1: 12.4 against DEF 15 still deals 1.
		if(dmg < 1) {dmg = 1;}
		int iDmg = Mathf.RoundToInt(dmg);
	
		statSc.CHP -= iDmg;
		
		if(critical) {
			csHUDManager.Inst.HUDUpdate(chTf.position, 1, iDmg);
		} else {
			csHUDManager.Inst.HUDUpdate(chTf.position, 2, iDmg);
		}
		
		if(statSc.CHP <= 0) {
			statSc.CHP = 0;
			UpdateHP();
			Kill();
		}else {
			StartCoroutine(MakeRedWhenHitStopper());
			
			UpdateHP();
		}
	}
	
	protected IEnumerator MakeRedWhenHitStopper() {
		// StopCoroutine by name stops only coroutines started by that name, so a new hit restarts
		// the 0.05 s flash instead of an earlier one turning the sprite white early.
		StopCoroutine(MakeRedWhenHitStr);
		yield return waitframe;
		StartCoroutine(MakeRedWhenHitStr);
	}
	
	private IEnumerator MakeRedWhenHit() {
		chSpr.color = colorred;
		yield return waitred;
		chSpr.color = colorwhite;
	}
	
	public virtual void Kill(){}
	
	public virtual void UpdateHP(){}
} 
