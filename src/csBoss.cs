/*
 * Runs boss-specific behaviour for the enemy it is attached to, choosing every branch by `bossNum
 * % csData.totalBoss` (called look). OnEnable starts HPChecker, which polls the boss's CHP each
 * frame and fires one-shot reactions (FallBack, SummonFollower, ATK boosts, a heal) as CHP drops
 * below fractions of MHP. DotDamage starts DamageOverTime, which every gap seconds either damages
 * the player directly or launches pooled projectiles that LeanTween moves onto the player and that
 * land in OnProjectileHit. All spawn helpers read the shared structVec, so each SetStructVector
 * call must come right before the spawn it positions. DeathOfBoss stops the damage loop, records
 * progress and achievements, then calls Init on bossSc.
 */
using UnityEngine;
using System.Collections;

public class csBoss : MonoBehaviour
{
	/// <summary>
	/// Filled in Awake from the same GameObject; hidden in the inspector because it is not meant to
	/// be assigned by hand.
	/// </summary>
	[HideInInspector]
	public csEnemy enemySc;
	Animator animator;
	/// <summary>
	/// damage is set by DotDamage, overwritten each tick for look 50, and read when projectiles
	/// land and in InflictDmg, so its value at landing time is what hits. projectileRepeat counts
	/// ticks for the patterned bosses (looks 31, 39, 43, 48) and is reset in OnEnable.
	/// </summary>
	int damage, projectileRepeat;
	/// <summary>
	/// Scratch spawn position shared by SetStructVector and every spawn helper; any later
	/// SetStructVector overwrites it, including the one inside Healing.
	/// </summary>
	Vector3 structVec = Vector3.zero;
	/// <summary>
	/// Coroutines are started and stopped by these names because Unity's StopCoroutine(string) only
	/// stops coroutines that were started with the string overload.
	/// </summary>
	const string dotStr = "DamageOverTime", hpCheckerStr = "HPChecker";

	void Awake()
	{
		// Cached once; every look branch reads enemySc's transforms and statSc.
		enemySc = GetComponent<csEnemy>();
		animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Runs on each activation, so a reused boss object restarts its HP thresholds from order 0 and
	/// its tick counter from 0; DamageOverTime waits for DotDamage.
	/// </summary>
	void OnEnable()
	{
		projectileRepeat = 0;

		// HPChecker reads bossSc.bossNum once at start, so the boss number must already be set
		// when this component is enabled.
		StartCoroutine(hpCheckerStr);
	}

	/// <summary>
	/// Ends the DamageOverTime loop by name, then handles kill bookkeeping and rewards.
	/// </summary>
	void DeathOfBoss()
	{
		StopCoroutine(dotStr);

		csAchievement.Inst.AddBossKill();

		csGameController.Inst.rightBtnHolder.SetActive(true);
	
		csSpawn.Inst.BackgroundChange();
		
		// Progress only moves when the killed boss is the stored starting point: stored 5 and
		// bossNum 5 gives 6, while bossNum 3 leaves it at 5.
		if (csData.Inst.GetInt(csWords.STARTING_POINT) == csGameController.Inst.bossSc.bossNum) {
			csData.Inst.Set(csWords.STARTING_POINT, csData.Inst.GetInt(csWords.STARTING_POINT) + 1);
		}
		
		// Same rule for NUMBER_OF_BOSS, so the MeatMeat reward below is given only on a first kill
		// of the newest boss.
		if (csData.Inst.GetInt(csWords.NUMBER_OF_BOSS) == csGameController.Inst.bossSc.bossNum) {
			csData.Inst.Set(csWords.NUMBER_OF_BOSS, csData.Inst.GetInt(csWords.NUMBER_OF_BOSS) + 1);
			
			// Integer tier from the boss number: bossNum 27 gives floor(2.7) = 2, and MeatMeat
			// receives 3; bossNum 9 gives 0 and passes 1.
			int level = Mathf.FloorToInt(csGameController.Inst.bossSc.bossNum / 10f);
			
			csGameController.Inst.MeatMeat(enemySc.chTf.position, level + 1);
		}

		// Case k unlocks the achievement with suffix k + 1; a look above 50 unlocks nothing.
		switch (csGameController.Inst.bossSc.bossNum % csData.totalBoss) {
			case 0: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_01"); break;
			case 1: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_02"); break;
			case 2: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_03"); break;
			case 3: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_04"); break;
			case 4: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_05"); break;
			case 5: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_06"); break;
			case 6: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_07"); break;
			case 7: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_08"); break;
			case 8: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_09"); break;
			case 9: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_10"); break;
			case 10: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_11"); break;
			case 11: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_12"); break;
			case 12: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_13"); break;
			case 13: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_14"); break;
			case 14: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_15"); break;
			case 15: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_16"); break;
			case 16: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_17"); break;
			case 17: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_18"); break;
			case 18: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_19"); break;
			case 19: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_20"); break;
			case 20: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_21"); break;
			case 21: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_22"); break;
			case 22: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_23"); break;
			case 23: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_24"); break;
			case 24: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_25"); break;
			case 25: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_26"); break;
			case 26: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_27"); break;
			case 27: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_28"); break;
			case 28: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_29"); break;
			case 29: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_30"); break;
			case 30: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_31"); break;
			case 31: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_32"); break;
			case 32: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_33"); break;
			case 33: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_34"); break;
			case 34: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_35"); break;
			case 35: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_36"); break;
			case 36: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_37"); break;
			case 37: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_38"); break;
			case 38: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_39"); break;
			case 39: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_40"); break;
			case 40: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_41"); break;
			case 41: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_42"); break;
			case 42: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_43"); break;
			case 43: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_44"); break;
			case 44: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_45"); break;
			case 45: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_46"); break;
			case 46: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_47"); break;
			case 47: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_48"); break;
			case 48: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_49"); break;
			case 49: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_50"); break;
			case 50: csGooglePlay.Inst.UnlockAcheives("ACHIEVEMENT_ID_BOSS_51"); break;
			default: break;
		}

		// Called last, after every step above has read bossSc.bossNum.
		csGameController.Inst.bossSc.Init();
	}

	/// <summary>
	/// Writes into the shared structVec field; the spawn helpers take no position argument and read
	/// it instead.
	/// </summary>
	void SetStructVector(float x, float y, float z)
	{
		structVec.x = x;
		structVec.y = y;
		structVec.z = z;
	}

	/// <summary>
	/// Stores the per-tick damage in the shared field and starts the loop by name, so DeathOfBoss
	/// and the look 16 branch of HPChecker can stop it.
	/// </summary>
	public void DotDamage(float gap, int dmg)
	{
		damage = dmg;

		StartCoroutine(dotStr, gap);
	}

	/// <summary>
	/// look is fixed when the loop starts, and one WaitForSeconds is reused for every tick.
	/// </summary>
	IEnumerator DamageOverTime(float gap)
	{
		int look = csGameController.Inst.bossSc.bossNum % csData.totalBoss;

		WaitForSeconds wait = new WaitForSeconds(gap);

		while (true) {
			// The loop ends for good once the player is dead; it is not restarted here.
			if (csHeroManager.Inst.playerSc.uState == csUnit.UNIT_STATE.DEATH) 
				break;

			// Outside the IDLE UI state the tick's action is skipped, but the wait below still
			// runs, so the timing keeps its rhythm.
			if (csGameController.Inst.uState == csGameController.UI_STATE.IDLE) {
				switch (look) {
					case 0: {
						csGameController.Inst.PlaySound(11);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
						
						// Direct-damage looks hit the player immediately and only spawn a particle
						// for show; no projectile or OnProjectileHit is involved.
						SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x + .2f, csHeroManager.Inst.playerSc.chTf.position.y + .6f, 0f);
						
						ParticleOnPosition(2);
					}
					break;
					
					case 1: {
						// Projectile looks do no damage here: the position is an offset from the
						// boss's rootTf, and FollowLine's target is in the player's local space,
						// so Vector3.up * .6f lands 0.6 above the player's pivot, where
						// OnProjectileHit applies the damage.
						SetStructVector(enemySc.rootTf.position.x - .92f, enemySc.rootTf.position.y + 2.02f, 0f);
						
						FollowLine(3, Vector3.up * .6f, .25f);
					}
					break;
					
					case 2: {
						csGameController.Inst.PlaySound(11);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 3: {
						SetStructVector(enemySc.rootTf.position.x + .45f, enemySc.rootTf.position.y + 2.17f, 0f);
						
						CurvedLine(1, .3f);
					}
					break;
					
					case 5: {
						SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .6f, 0f);
						
						ParticleOnPosition(12);
						
						csGameController.Inst.PlaySound(14);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 6: {
						csGameController.Inst.PlaySound(13);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
						
						SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .6f, 0f);
						
						ParticleOnPosition(15);
					}
					break;
					
					case 7: {
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 8: {
						SetStructVector(enemySc.rootTf.position.x - .69f, enemySc.rootTf.position.y + .87f, 0f);
						
						// StraightLine only tweens local X, so this shot keeps its starting height
						// relative to the player.
						StraightLine(0, .25f);
					}
					break;
					
					case 9: {
						SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .6f, 0f);
						
						ParticleOnPosition(4);
						
						csGameController.Inst.PlaySound(14);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 10: {
						
					}
					break;
					
					case 11: {
						SetStructVector(enemySc.rootTf.position.x - .67f, enemySc.rootTf.position.y + 1.19f, 0f);
						
						FollowLine(2, Vector3.up * .9f, .15f);
					}
					break;
					
					case 12: {
						
					}
					break;
					
					case 13: {
						SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y, 0f);
						
						ParticleOnPosition(5);
						
						csGameController.Inst.PlaySound(11);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 14: {
						SetStructVector(enemySc.rootTf.position.x - .52f, enemySc.rootTf.position.y + 2.07f, 0f);
						
						FollowLine(8, Vector3.up * .6f, .3f);
					}
					break;
					
					case 15: {
						
					}
					break;
					
					case 16: {
						csGameController.Inst.PlaySound(11);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
						
						SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y, 0f);
						
						ParticleOnPosition(2);
					}
					break;
					
					case 17: {
						// This spawn point is offset from chTf rather than rootTf, placing the
						// projectile well above and in front of the boss.
						SetStructVector(enemySc.chTf.position.x + 2f, enemySc.chTf.position.y + 5f, 0f);
						
						FollowLine(11, Vector3.up * .6f, .3f);
					}
					break;
					
					case 18: {
						SetStructVector(enemySc.rootTf.position.x - .11f, enemySc.rootTf.position.y + 2.45f, 0f);
						
						FollowLine(14, Vector3.up * .6f, .15f);
					}
					break;
					
					case 19: {
						SetStructVector(enemySc.rootTf.position.x + .3f, enemySc.rootTf.position.y + 1.41f, 0f);
						
						FollowLine(5, Vector3.up * .6f, .2f);
					}
					break;
					
					case 20: {
						SetStructVector(enemySc.rootTf.position.x - .36f, enemySc.rootTf.position.y + .33f, 0f);
						
						FollowLine(6, Vector3.up * .6f, .2f);
					}
					break;
					
					case 21: {
						
					}
					break;
					
					case 22: {
						
					}
					break;
					
					case 23: {
						SetStructVector(enemySc.rootTf.position.x - .89f, enemySc.rootTf.position.y + 1.82f, 0f);
						
						FollowLine(7, Vector3.up * .6f, .3f);
					}
					break;
					
					case 24: {
						
					}
					break;
					
					case 25: {
						// No damage here; the flag is set and an animator trigger fires, and
						// SetEndSpecialBossMotion is what clears the flag again.
						enemySc.bossSpecialAttackMotion = true;
						
						animator.SetTrigger("1259");
					}
					break;
					
					case 26: {
						// Two projectiles per tick, each from its own offset; OnProjectileHit
						// halves the damage for look 26, so the pair together deals about one
						// tick's damage.
						SetStructVector(enemySc.rootTf.position.x - 1.23f, enemySc.rootTf.position.y + 1.517f, 0f);
						
						FollowLine(8, Vector3.up * .6f, .3f);
						
						SetStructVector(enemySc.rootTf.position.x + .44f, enemySc.rootTf.position.y + 1.62f, 0f);
						
						FollowLine(9, Vector3.up * .6f, .2f);
					}
					break;
					
					case 27: {
						SetStructVector(enemySc.rootTf.position.x - 1.324f, enemySc.rootTf.position.y + 2.475f, 0f);
						
						FollowLine(10, Vector3.up * .6f, .3f);
					}
					break;
					
					case 28: {
						
					}
					break;
					
					case 29: {
						
					}
					break;
					
					case 30: {
						csGameController.Inst.PlaySound(11);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
						
						SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y, 0f);
						
						ParticleOnPosition(2);
					}
					break;
					
					case 31: {
						SetStructVector(enemySc.chTf.position.x - .29f, enemySc.chTf.position.y + .49f, 0f);

						// Every tenth tick (repeat 0, 10, 20...) fires projectile 12 plus a
						// FallBack; the others fire StraightLine shots. After the increment below
						// the counter reads 1, 11, 21..., which is what OnProjectileHit checks to
						// give the special shot its stop effect, as long as it lands before the
						// next tick.
						if (projectileRepeat % 10 == 0) {
							FollowLine(12, Vector3.up * .33f, .15f);
							
							FallBack(3, .2f);
						}
						
						else {
							StraightLine(0, .15f);
						}
						
						projectileRepeat ++;
					}
					break;
					
					case 32: {
						SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .6f, 0f);
						
						ParticleOnPosition(11);
						
						csGameController.Inst.PlaySound(14);
						
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 34: {
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 35: {
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 36: {
						SetStructVector(enemySc.rootTf.position.x - .14f, enemySc.rootTf.position.y + 3.17f, 0f);
						
						FollowLine(18, Vector3.up * .6f, .15f);
					}
					break;
					
					case 37: {
						SetStructVector(enemySc.rootTf.position.x - 1.08f, enemySc.rootTf.position.y + 1.51f, 0f);
						
						FollowLine(19, Vector3.up * .6f, .15f);
					}
					break;
					
					case 38: {
						
					}
					break;
					
					case 39: {
						SetStructVector(enemySc.chTf.position.x + .486f, enemySc.chTf.position.y + .83f, 0f);
						
						// Same pattern as look 31 with a period of 9: repeat 0, 9, 18... fire
						// projectile 12 and a FallBack, and the other ticks fire FollowLine
						// projectile 2.
						if (projectileRepeat % 9 == 0) {
							FollowLine(12, Vector3.up * .33f, .15f);
							
							FallBack(2, .2f);
						}
						
						else {
							FollowLine(2, Vector3.up * .6f, .15f);
						}
						
						projectileRepeat ++;
					}
					break;
					
					case 40: {
						// Four projectiles per tick, each reset to its own offset first;
						// OnProjectileHit quarters the damage for look 40, so with damage 12 each
						// hit deals 3 and the volley totals 12.
						SetStructVector(enemySc.rootTf.position.x - 1.03f, enemySc.rootTf.position.y + 1.37f, 0f);
						
						FollowLine(8, Vector3.up * .8f, .2f);
						
						SetStructVector(enemySc.rootTf.position.x - .64f, enemySc.rootTf.position.y + 2.05f, 0f);
						
						FollowLine(9, Vector3.up * .6f, .15f);
						
						SetStructVector(enemySc.rootTf.position.x + .61f, enemySc.rootTf.position.y + 2.23f, 0f);
						
						FollowLine(3, Vector3.up * .4f, .25f);
						
						SetStructVector(enemySc.rootTf.position.x + 1f, enemySc.rootTf.position.y + 1.47f, 0f);
						
						FollowLine(14, Vector3.up * .4f, .3f);
					}
					break;
					
					case 41: {
						
					}
					break;
					
					case 42: {
						SetStructVector(enemySc.chTf.position.x + 2f, enemySc.chTf.position.y + 5f, 0f);
						
						FollowLine(15, Vector3.up * .6f, .3f);
					}
					break;
					
					case 43: {
						// Damage lands every tick, but the sound plays only on ticks 0, 19, 38...,
						// which is the first tick and every nineteenth after it.
						if (projectileRepeat % 19 == 0) {
							csGameController.Inst.PlaySound(15);
						}
					
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					
						projectileRepeat ++;
					}
					break;
					
					case 44: {
						SetStructVector(enemySc.chTf.position.x + 1.22f, enemySc.chTf.position.y + 1.33f, 0f);
						
						// Target Vector3.zero lands the projectile on the player's pivot instead
						// of above it.
						FollowLine(16, Vector3.zero, .2f);
					}
					break;
					
					case 45: {
						 
					}
					break;
					
					case 46: {
						enemySc.bossSpecialAttackMotion = true;
						
						animator.SetTrigger("1198");
					}
					break;
					
					case 47: {
						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					case 48: {
						// On every fifth tick two curved missiles fly as well as the direct hit,
						// and each missile deals half damage on landing: with damage 10 that tick
						// totals 10 + 5 + 5 = 20, and the other ticks deal 10.
						if (projectileRepeat % 5 == 0) {
							SetStructVector(enemySc.rootTf.position.x - .81f, enemySc.rootTf.position.y + 2.74f, 0f);
							
							CurvedLine(1, .2f);
							
							SetStructVector(enemySc.rootTf.position.x + .61f, enemySc.rootTf.position.y + 2.74f, 0f);
							
							CurvedLine(1, .3f);
							
							csHeroManager.Inst.playerSc.InevitableDamage(damage);
						}
						
						else {
							csHeroManager.Inst.playerSc.InevitableDamage(damage);
						}
						
						projectileRepeat ++;
					}
					break;
					
					case 49: {
						
					}
					break;
					
					case 50: {
						// Damage is rebuilt each tick from the player's current CHP, so it shrinks
						// as the player weakens: CHP 200 gives 50, then 150 gives 38 (37.5 rounded
						// to even).
						damage = Mathf.RoundToInt(csHeroManager.Inst.playerSc.statSc.CHP * .25f);

						csHeroManager.Inst.playerSc.InevitableDamage(damage);
					}
					break;
					
					default: break;
				}
			}

			// Yields the cached wait on every pass, including skipped ticks.
			yield return wait;
		}
	}

	/// <summary>
	/// look is fixed at start, and order counts the thresholds already passed. Each branch needs
	/// both the HP condition and the exact order, so every threshold fires once and in sequence,
	/// and at most one fires per frame. For look 5 with MHP 1000, one hit from full to CHP 200
	/// makes three FallBacks on three consecutive frames as order goes 0 to 1 to 2 to 3.
	/// </summary>
	IEnumerator HPChecker()
	{
		int look = csGameController.Inst.bossSc.bossNum % csData.totalBoss;
		
		int order = 0;
		
		while (true) {
			// Yields first, so the first check runs on the frame after OnEnable.
			yield return null;
			
			switch (look) {
				case 0: {
					// CHP is compared against a float fraction of MHP, so the threshold is strict:
					// with MHP 1000, CHP 500 does not trigger and CHP 499 does.
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 0) {
						FallBack(6, .2f);
						
						order ++;
					}
				}
				break;
				
				case 1: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 0) {
						FallBack(6, .2f);
						
						order ++;
					}
				}
				break;
				
				case 2: {

				}
				break;
				
				case 3: {

				}
				break;
				
				case 4: {

				}
				break;
				
				case 5: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .75f && order == 0) {
						FallBack(6, .2f);

						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 1) {
						FallBack(6, .2f);

						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .25f && order == 2) {
						FallBack(6, .2f);

						order ++;
					}
				}
				break;
				
				case 6: {

				}
				break;
				
				case 7: {

				}
				break;
				
				case 8: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .75f && order == 0) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1086", 165);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 1) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1086", 165);

						order ++;
					}
				}
				break;
				
				case 9: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(3, .1f);
						
						csGameController.Inst.bossSc.SummonFollower("1167", 185);
						
						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .6f && order == 1) {
						FallBack(3, .1f);
						
						csGameController.Inst.bossSc.SummonFollower("1167", 185);
						
						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .4f && order == 2) {
						FallBack(3, .1f);
						
						csGameController.Inst.bossSc.SummonFollower("1167", 185);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .2f && order == 3) {
						FallBack(3, .1f);

						csGameController.Inst.bossSc.SummonFollower("1167", 185);

						order ++;
					}
				}
				break;
				
				case 10: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1074", 205);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .6f && order == 1) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1074", 205);

						order ++;
					}
				}
				break;
				
				case 11: {

				}
				break;
				
				case 12: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .7f && order == 0) {
						// ATK grows by 1 percent, rounded: ATK 300 gains 3. Below 50 ATK the gain
						// rounds to 0.
						enemySc.statSc.ATK += Mathf.RoundToInt(enemySc.statSc.ATK * .01f);

						// Changes the sprite of enemyList[0] in the spawner rather than going
						// through enemySc.
						csGameController.Inst.spawnSc.enemyList[0].chSpr.SetSprite(761);
						
						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .2f && order == 1) {
						// Healing(1f) sets CHP back to MHP. Because order then becomes 2, no
						// branch of this look can run again, so the full heal happens only once
						// per activation.
						Healing(1f);

						csGameController.Inst.spawnSc.enemyList[0].UpdateHP();
						
						enemySc.statSc.ATK += Mathf.RoundToInt(enemySc.statSc.ATK * .01f);

						csGameController.Inst.spawnSc.enemyList[0].chSpr.SetSprite(760);

						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1074", 245);

						order ++;
					}
				}
				break;
				
				case 13: {
					
				}
				break;
				
				case 14: {
					
				}
				break;
				
				case 15: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .25f && order == 0) {
						SetStructVector(enemySc.chTf.position.x, enemySc.chTf.position.y, 0f);
						
						ParticleOnPosition(6);

						// A flat +25 ATK, given once, with a particle at the boss's position.
						enemySc.statSc.ATK += 25;

						order ++;
					}
				}
				break;
				
				case 16: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 0) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1272", 285);
						
						// At half HP the damage loop is paused and UselessesButton is called with
						// false while the summoned follower appears.
						csGameController.Inst.bossSc.UselessesButton(false);

						StopCoroutine(dotStr);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .45f && order == 1) {
						csGameController.Inst.bossSc.UselessesButton(true);

						// At 45 percent the loop restarts with a fixed 0.1 s gap whatever gap
						// DotDamage was given, and it reuses the damage value already stored.
						StartCoroutine(dotStr, .1f);
						
						order ++;
					}
				}
				break;
				
				case 17: {
					
				}
				break;
				
				case 18: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1192", 320);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 1) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1192", 320);

						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .1f && order == 2) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1192", 320);

						order ++;
					}
				}
				break;
				
				case 19: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .75f && order == 0) {
						FallBack(6, .2f);

						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 1) {
						FallBack(6, .2f);

						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .25f && order == 2) {
						FallBack(6, .2f);

						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .1f && order == 3) {
						FallBack(6, .2f);

						order ++;
					}
				}
				break;
				
				case 20: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(6, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1187", 370);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 1) {
						FallBack(6, .2f);

						csGameController.Inst.bossSc.SummonFollower("1187", 400);

						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .3f && order == 2) {
						FallBack(6, .2f);

						csGameController.Inst.bossSc.SummonFollower("1187", 430);

						order ++;
					}
				}
				break;
				
				case 21: {
					
				}
				break;
				
				case 22: {

				}
				break;
				
				case 23: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1236", 430);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 1) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1236", 460);

						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .3f && order == 2) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1236", 500);

						order ++;
					}
				}
				break;
				
				case 24: {

				}
				break;
				
				case 25: {

				}
				break;
				
				case 26: {
					
				}
				break;
				
				case 27: {
					
				}
				break;
				
				case 28: {

				}
				break;
				
				case 29: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1028", 580);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .6f && order == 1) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1028", 600);

						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .4f && order == 2) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1028", 620);

						order ++;
					}
				}
				break;
				
				case 30: {

				}
				break;
				
				case 31: {
					
				}
				break;
				
				case 32: {
					
				}
				break;
				
				case 33: {
					
				}
				break;
				
				case 34: {

				}
				break;
				
				case 35: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 0) {
						FallBack(3, .2f);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .5f && order == 2) {
						FallBack(3, .2f);
						
						order ++;
					}
				}
				break;
				
				case 36: {

				}
				break;
				
				case 37: {
					
				}
				break;
				
				case 38: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1204", 760);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .6f && order == 1) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1204", 780);

						order ++;
					}
					
					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .4f && order == 2) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1204", 800);

						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .25f && order == 3) {
						FallBack(3, .2f);

						csGameController.Inst.bossSc.SummonFollower("1204", 820);

						order ++;
					}
				}
				break;
				
				case 39: {
					
				}
				break;
				
				case 40: {
					
				}
				break;
				
				case 41: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .6f && order == 0) {
						FallBack(6, .3f);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .2f && order == 1) {
						FallBack(6, .3f);
						
						order ++;
					}
				}
				break;
				
				case 42: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(6, .3f);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .6f && order == 1) {
						FallBack(6, .3f);
						
						order ++;
					}
				}
				break;
				
				case 43: {
					
				}
				break;
				
				case 44: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .8f && order == 0) {
						FallBack(6, .3f);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .6f && order == 1) {
						FallBack(6, .3f);
						
						order ++;
					}

					else if (enemySc.statSc.CHP < enemySc.statSc.MHP * .4f && order == 2) {
						FallBack(6, .3f);
						
						order ++;
					}
				}
				break;
				
				case 45: {
					
				}
				break;
				
				case 46: {

				}
				break;
				
				case 47: {

				}
				break;
				
				case 48: {

				}
				break;
				
				case 49: {

				}
				break;
				
				case 50: {
					if (enemySc.statSc.CHP < enemySc.statSc.MHP * .25f && order == 0) {
						FallBack(3, .2f);
						
						csGameController.Inst.bossSc.SummonFollower("1188", 1020); 
						
						order ++;
					}
				}
				break;
				
				default: {
					
				}
				break;
			}
		}
	}

	/// <summary>
	/// Places a pooled projectile at structVec in world space, then parents it to the player's
	/// chTf. Setting Transform.parent keeps the world position, so the local-space tween below
	/// homes on the player even if the player moves, and ends in OnProjectileHit with the
	/// GameObject as its parameter.
	/// </summary>
	void FollowLine(int id, Vector3 target, float t)
	{
		Transform tr = csObjectPool.Inst.GetBossProjectile(id);

		tr.position = structVec;

		tr.parent = csHeroManager.Inst.playerSc.chTf;

		GameObject go = tr.gameObject;

		go.SetActive(true);

		LeanTween.moveLocal(go, target, t).setOnComplete(OnProjectileHit).setOnCompleteParam(go);
	}

	/// <summary>
	/// Like FollowLine, but only local X is tweened to 0, so the shot travels level, relative to
	/// the player, from its spawn height.
	/// </summary>
	void StraightLine(int id, float t)
	{
		Transform tr = csObjectPool.Inst.GetBossProjectile(id);

		tr.position = structVec;

		tr.parent = csHeroManager.Inst.playerSc.chTf;

		GameObject go = tr.gameObject;

		go.SetActive(true);

		LeanTween.moveLocalX(go, 0f, t).setOnComplete(OnProjectileHit).setOnCompleteParam(go);
	}

	/// <summary>
	/// Two-stage missile: it is not parented yet, is rotated to -90 degrees about Z and rises to
	/// world Y 6, then OnMissileHigh receives the Transform, not the GameObject, and brings it
	/// down.
	/// </summary>
	void CurvedLine(int id, float t)
	{
		Transform tr = csObjectPool.Inst.GetBossProjectile(id);

		tr.position = structVec;

		tr.eulerAngles = Vector3.forward * -90f;

		GameObject go = tr.gameObject;

		go.SetActive(true);

		LeanTween.moveY(go, 6, t).setOnComplete(OnMissileHigh).setOnCompleteParam(tr);
	}

	/// <summary>
	/// Positions and activates a pooled particle at structVec; nothing here deactivates it.
	/// </summary>
	void ParticleOnPosition(int id)
	{
		Transform tr = csObjectPool.Inst.GetParticle(id);

		tr.position = structVec;
		
		GameObject go = tr.gameObject;

		go.SetActive(true);
	}

	/// <summary>
	/// Sets CHP to a fraction of MHP rather than adding to it: MHP 5000 with healQ 1 gives CHP
	/// 5000. It also overwrites structVec to put the heal particle on the boss.
	/// </summary>
	void Healing(float healQ)
	{
		enemySc.statSc.CHP = Mathf.RoundToInt(enemySc.statSc.MHP * healQ);
					
		SetStructVector(enemySc.chTf.position.x, enemySc.chTf.position.y, 0f);
		
		ParticleOnPosition(1);
					
		csGameController.Inst.PlaySound(9);
	}

	/// <summary>
	/// Cancels any running tween on enemyList[0] so moves do not fight, then eases its local X to
	/// (GetRow() - 8) + back: GetRow 10 and back 6 give X 8.
	/// </summary>
	void FallBack(int back, float t)
	{
		LeanTween.cancel(csGameController.Inst.spawnSc.enemyList[0].chGo);

		LeanTween.moveLocalX(csGameController.Inst.spawnSc.enemyList[0].chGo, (csGameController.Inst.spawnSc.GetRow() - 8) + back, t).setEase(LeanTweenType.easeInOutQuad);

		// The slot holding the -100 marker is cleared to 0 before the slot at index back is given
		// -100, so when back is already the marked slot it ends up still marked.
		csGameController.Inst.spawnSc.enemyLocationList[csGameController.Inst.spawnSc.enemyLocationList.IndexOf(-100)] = 0;
	
		csGameController.Inst.spawnSc.enemyLocationList[back] = -100;
	}

	/// <summary>
	/// Second stage of CurvedLine: flips the rotation to +90 degrees, parents the missile to the
	/// player while keeping its world position, and dives it onto the player's pivot in 0.25 s
	/// before the common hit handler.
	/// </summary>
	void OnMissileHigh(object ob)
	{
		Transform tr = ob as Transform;

		tr.eulerAngles = Vector3.forward * 90f;

		tr.parent = csHeroManager.Inst.playerSc.chTf;

		GameObject go = tr.gameObject;

		LeanTween.moveLocal(go, Vector3.zero, .25f).setOnComplete(OnProjectileHit).setOnCompleteParam(go);
	}

	/// <summary>
	/// Common landing handler for every projectile. r starts from the damage field as it is now,
	/// not as it was at launch; each look adds its own hit effect and may scale r. Looks with no
	/// case deal the full value.
	/// </summary>
	void OnProjectileHit(object ob)
	{
		int r = damage;
		
		int look = csGameController.Inst.bossSc.bossNum % csData.totalBoss;

		bool disappear = false;
		
		GameObject go = ob as GameObject;
		
		switch (look) {
			case 1: {
				// The hit effect is placed relative to the player's position at landing, not where
				// the projectile was spawned.
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .6f, 0f);
				
				ParticleOnPosition(2);
				
				csGameController.Inst.PlaySound(11);
			}
			break;
			
			case 3: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y, 0f);
				
				ParticleOnPosition(3);
				
				csGameController.Inst.PlaySound(12);
			}
			break;

			case 8: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .73f, 0f);
				
				ParticleOnPosition(2);
				
				csGameController.Inst.PlaySound(11);
			}
			break;

			case 11: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .8f, 0f);
				
				ParticleOnPosition(2);
				
				csGameController.Inst.PlaySound(11);
			}
			break;

			case 14: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .6f, 0f);
				
				ParticleOnPosition(2);
				
				csGameController.Inst.PlaySound(11);
			}
			break;

			case 17: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y, 0f);
				
				ParticleOnPosition(7);
				
				csGameController.Inst.PlaySound(11);
			}
			break;
			
			case 26: {
				// Look 26 fires two projectiles per tick, so each one carries half: damage 10
				// gives 5 per hit.
				r = Mathf.RoundToInt(r * .5f);
			}
			break;
			
			case 31: {
				// Only matches when the counter reads 1 modulo 10, which is right after the tick
				// that fired projectile 12. The player is stopped for 0.8 s, and the projectile is
				// added to bossSc.uselesses and stays active.
				if (projectileRepeat % 10 == 1) {
					csHeroManager.Inst.playerSc.StopForSecond(.8f);
				
					csGameController.Inst.bossSc.uselesses.Add(go);
				
					disappear = true;
				}
			}
			break;

			case 36: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + .8f, 0f);
				
				ParticleOnPosition(2);
				
				csGameController.Inst.PlaySound(11);
			}
			break;

			case 39: {
				// Same as look 31 with a period of 9.
				if (projectileRepeat % 9 == 1) {
					csHeroManager.Inst.playerSc.StopForSecond(.8f);
				
					csGameController.Inst.bossSc.uselesses.Add(go);
				
					disappear = true;
				}
			}
			break;

			case 40: {
				r = Mathf.RoundToInt(r * .25f);
			}
			break;

			case 42: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y, 0f);
				
				ParticleOnPosition(13);
				
				csGameController.Inst.PlaySound(11);
			}
			break;

			case 44: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y, 0f);
				
				ParticleOnPosition(14);
				
				csGameController.Inst.PlaySound(11);
			}
			break;

			case 48: {
				SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y, 0f);
				
				ParticleOnPosition(3);
				
				csGameController.Inst.PlaySound(12);
				
				// Halved because each missile on a look 48 volley tick comes on top of that tick's
				// direct damage.
				r = Mathf.RoundToInt(r * .5f);
			}
			break;
			
			default: {
			
			}
			break;
		}

		// Active objects stay visible (the stop-effect projectiles kept in uselesses), and all
		// others are deactivated.
		go.SetActive(disappear); 

		// The projectile is already dealt with above, so nothing is left active when the player is
		// dead; only the damage is skipped.
		if (csHeroManager.Inst.playerSc.uState == csUnit.UNIT_STATE.DEATH)
			return;

		csHeroManager.Inst.playerSc.InevitableDamage(r);
	}
	
	/// <summary>
	/// Public damage entry that applies the stored damage with look-specific effects; look 45 puts
	/// its particle on the boss, and look 46 halves r (damage 10 gives 5). Any other look just
	/// plays the sound and deals full damage. It is not called inside this class.
	/// </summary>
	public void InflictDmg()
	{
		int r = damage;
		
		int look = csGameController.Inst.bossSc.bossNum % csData.totalBoss;

		if (look == 25) {
			SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + 1f, 0f);
				
			ParticleOnPosition(2);
				
			csGameController.Inst.PlaySound(11);
		}
		
		else if (look == 45) {
			SetStructVector(enemySc.chTf.position.x, enemySc.chTf.position.y, 0f);
				
			ParticleOnPosition(8);
				
			csGameController.Inst.PlaySound(12);
		}
		
		else if (look == 46) {
			SetStructVector(csHeroManager.Inst.playerSc.chTf.position.x, csHeroManager.Inst.playerSc.chTf.position.y + 1f, 0f);
				
			ParticleOnPosition(2);
				
			csGameController.Inst.PlaySound(11);
				
			r = Mathf.RoundToInt(r * .5f);
		}
		
		else {
			csGameController.Inst.PlaySound(11);
		}

		csHeroManager.Inst.playerSc.InevitableDamage(r);
	}

	/// <summary>
	/// Clears the flag set by the look 25 and look 46 ticks of DamageOverTime; it is not called
	/// inside this class.
	/// </summary>
	public void SetEndSpecialBossMotion()
	{
        enemySc.bossSpecialAttackMotion = false;
	}
}
