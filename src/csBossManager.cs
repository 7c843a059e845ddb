/*
 * Starts and runs boss encounters from the distance the player has travelled. BossCheck maps
 * csMove.Inst.MoveX onto fixed checkpoints that repeat every 103000 units, picks a boss index and
 * a repeat count through PresetBoss, and then calls BossMove on each call for as long as isBoss is
 * set. BossMove waits until the spawner's location list puts the boss in slot 1. It then runs a
 * one-time setup for the boss pattern, guarded by isBossAct: damage over time scaled from a target
 * HP, lasers, particles or attack boosts. After that it spends repeat on FallBack retreats and
 * follower summons. Every spawned effect goes into uselesses, so UselessesButton and Init can hide
 * it, and structVec is a shared scratch position that must be set before each placement.
 */
using UnityEngine;

public class csBossManager : MonoBehaviour
{
	#region public field
	/// <summary>
	/// Boss index set by PresetBoss; BossMove splits it into a pattern (bossNum % totalBoss) and a
	/// cycle count that scales the stats.
	/// </summary>
	[HideInInspector] public int bossNum;
	/// <summary>
	/// Set by PresetBoss and cleared only by Init; while true, every BossCheck call goes on to
	/// BossMove.
	/// </summary>
	[HideInInspector] public bool isBoss = false;
	[HideInInspector] public bool isBossSummoned = false;
	/// <summary>
	/// Receives the DotDamage calls and, for some patterns, an attack increase through
	/// enemySc.statSc.
	/// </summary>
	[HideInInspector] public csBoss thisBossSc;
	/// <summary>
	/// Every effect object that ParticleOnPos or the laser methods create, kept so it can be shown,
	/// hidden or dropped as a group.
	/// </summary>
	[HideInInspector] public BetterList<GameObject> uselesses = new BetterList<GameObject>();
	#endregion
	
	#region inspector field
	/// <summary>
	/// Overwritten by PresetBoss with the count for the chosen boss; each FallBack step in BossMove
	/// uses up one.
	/// </summary>
	[SerializeField] int repeat;
	#endregion

	#region component cache
	csSpawn spawnSc;
	#endregion
	
	#region private field
	/// <summary>
	/// Shared scratch position read by ParticleOnPos and both laser methods, so the caller must
	/// call SetStructVector just before each use.
	/// </summary>
	Vector3 structVec = Vector3.zero; 
	#endregion
	
	#region read only field
	/// <summary>
	/// Goes true on the first BossMove pass that gets past the location check, so each pattern's
	/// setup block runs only once per boss until Init.
	/// </summary>
	private bool isBossAct = false;
	private const string dangerStr = "danger";
	#endregion


	void Awake()
	{
		spawnSc = GetComponent<csSpawn>();
	}


	#region Boss Presetting related
	public void BossCheck()
	{
		// The checks below use exact equality, so a boss is preset only when MoveX lands exactly
		// on 1000, 3000 and so on up to 101000. These 51 checkpoints give indices 0 to 50 within
		// each cycle.
		int mod = csMove.Inst.MoveX % 103000; 
		// div counts whole 103000 cycles of distance and shifts the boss index by csData.totalBoss
		// per cycle, e.g. MoveX 250000 gives div 2.
		int div = Mathf.FloorToInt(csMove.Inst.MoveX / 103000f);
		
		// For example, MoveX 104000 gives mod 1000 and div 1, which calls PresetBoss(totalBoss,
		// 2).
		if (mod == 1000) PresetBoss(csData.totalBoss * div, 2);
		else if (mod == 3000) PresetBoss(1 + csData.totalBoss * div, 10);
		else if (mod == 5000) PresetBoss(2 + csData.totalBoss * div, 0);
		else if (mod == 7000) PresetBoss(3 + csData.totalBoss * div, 20);
		else if (mod == 9000) PresetBoss(4 + csData.totalBoss * div, 0);
		else if (mod == 11000) PresetBoss(5 + csData.totalBoss * div, 0);
		else if (mod == 13000) PresetBoss(6 + csData.totalBoss * div, 25);
		else if (mod == 15000) PresetBoss(7 + csData.totalBoss * div, 0);
		else if (mod == 17000) PresetBoss(8 + csData.totalBoss * div, 1);
		else if (mod == 19000) PresetBoss(9 + csData.totalBoss * div, 25);
		else if (mod == 21000) PresetBoss(10 + csData.totalBoss * div, 0);
		else if (mod == 23000) PresetBoss(11 + csData.totalBoss * div, 45);
		else if (mod == 25000) PresetBoss(12 + csData.totalBoss * div, 0);
		else if (mod == 27000) PresetBoss(13 + csData.totalBoss * div, 0);
		else if (mod == 29000) PresetBoss(14 + csData.totalBoss * div, 10);
		else if (mod == 31000) PresetBoss(15 + csData.totalBoss * div, 0);
		else if (mod == 33000) PresetBoss(16 + csData.totalBoss * div, 0);
		else if (mod == 35000) PresetBoss(17 + csData.totalBoss * div, 0);
		else if (mod == 37000) PresetBoss(18 + csData.totalBoss * div, 4);
		else if (mod == 39000) PresetBoss(19 + csData.totalBoss * div, 20);
		else if (mod == 41000) PresetBoss(20 + csData.totalBoss * div, 7);
		else if (mod == 43000) PresetBoss(21 + csData.totalBoss * div, 0);
		else if (mod == 45000) PresetBoss(22 + csData.totalBoss * div, 0);
		else if (mod == 47000) PresetBoss(23 + csData.totalBoss * div, 11);
		else if (mod == 49000) PresetBoss(24 + csData.totalBoss * div, 0);
		else if (mod == 51000) PresetBoss(25 + csData.totalBoss * div, 0);
		else if (mod == 53000) PresetBoss(26 + csData.totalBoss * div, 13);
		else if (mod == 55000) PresetBoss(27 + csData.totalBoss * div, 50);
		else if (mod == 57000) PresetBoss(28 + csData.totalBoss * div, 0);
		else if (mod == 59000) PresetBoss(29 + csData.totalBoss * div, 0);
		else if (mod == 61000) PresetBoss(30 + csData.totalBoss * div, 0);
		else if (mod == 63000) PresetBoss(31 + csData.totalBoss * div, 0);
		else if (mod == 65000) PresetBoss(32 + csData.totalBoss * div, 0);
		else if (mod == 67000) PresetBoss(33 + csData.totalBoss * div, 0);
		else if (mod == 69000) PresetBoss(34 + csData.totalBoss * div, 0);
		else if (mod == 71000) PresetBoss(35 + csData.totalBoss * div, 0);
		else if (mod == 73000) PresetBoss(36 + csData.totalBoss * div, 50);
		else if (mod == 75000) PresetBoss(37 + csData.totalBoss * div, 50);
		else if (mod == 77000) PresetBoss(38 + csData.totalBoss * div, 0);
		else if (mod == 79000) PresetBoss(39 + csData.totalBoss * div, 0);
		else if (mod == 81000) PresetBoss(40 + csData.totalBoss * div, 0);
		else if (mod == 83000) PresetBoss(41 + csData.totalBoss * div, 50);
		else if (mod == 85000) PresetBoss(42 + csData.totalBoss * div, 0);
		else if (mod == 87000) PresetBoss(43 + csData.totalBoss * div, 20);
		else if (mod == 89000) PresetBoss(44 + csData.totalBoss * div, 50);
		else if (mod == 91000) PresetBoss(45 + csData.totalBoss * div, 50);
		else if (mod == 93000) PresetBoss(46 + csData.totalBoss * div, 0);
		else if (mod == 95000) PresetBoss(47 + csData.totalBoss * div, 50);
		else if (mod == 97000) PresetBoss(48 + csData.totalBoss * div, 50);
		else if (mod == 99000) PresetBoss(49 + csData.totalBoss * div, 17);
		else if (mod == 101000) PresetBoss(50 + csData.totalBoss * div, 0);

		// Runs on every call once a boss has been preset, not just on the checkpoint call, because
		// BossMove has to keep polling until the boss reaches its slot.
		if (isBoss) BossMove();
	}


	/// <summary>
	/// Stores the boss index and its retreat count, hides the right-hand button group and shows the
	/// danger message.
	/// </summary>
	void PresetBoss(int n, int r)
	{
		bossNum = n; repeat = r; isBoss = true;

		csGameController.Inst.rightBtnHolder.SetActive(false);
		csGameController.Inst.ShowInfoMessege(StringUID.DANGER);
	}	
	#endregion
	

	#region Moving Boss related
	/// <summary>
	/// Polled by BossCheck. It does nothing until slot 1 of spawnSc.enemyLocationList holds the
	/// -100 marker, then applies this boss pattern's one-time setup and, while repeat lasts, one
	/// retreat per qualifying call.
	/// </summary>
	void BossMove()
	{
		// if monster hasn't been spawned, return;
		if (spawnSc.enemyLocationList == null || spawnSc.enemyLocationList.size == 0) return;

		// if enemy has moved, return;
		if (spawnSc.enemyLocationList[1] != -100) return;

		// stat calcaulration
		int pattern = 0, cycle = 0, hp = 0;
		float perfect = 0f;

		// pattern picks the boss pattern in the switch; bosses beyond totalBoss reuse the same
		// patterns with stronger stats.
		pattern = bossNum % csData.totalBoss;

		// hp and perfect are computed only on the setup pass, which is the only pass whose blocks
		// use them; on later passes they stay 0.
		if (!isBossAct)
		{
			// cycle is how many full boss cycles have passed, e.g. bossNum 55 with totalBoss 51
			// gives cycle 1 and pattern 4.
			cycle = Mathf.FloorToInt(bossNum / (float)csData.totalBoss);
			// With totalBoss 51 and bossNum 7, the level is 20 + 140 + 1 + 0 = 161, and
			// GetTargetHP turns that into a hit-point total.
			hp = GetTargetHP(20 + pattern*20 + Mathf.FloorToInt(bossNum/5f) + cycle*csData.totalBoss*20);

			// In the first cycle the rate grows by 0.01 every two patterns, so pattern 7 gives
			// 0.02 + 3 × 0.01 = 0.05. In later cycles it is (cycle + 1) × 0.02 + 0.3 plus the
			// rebirth potion factor, e.g. 0.34 plus the factor for cycle 1.
			perfect = cycle == 0 ? 0.02f + Mathf.FloorToInt(pattern/2f)*0.01f : (cycle+1)*0.02f + 0.3f + csRebirthManager.Inst.PotionHealIncFactor;
		}


		// In each case the block guarded by isBossAct runs once. The block guarded by repeat runs
		// on each later pass that finds the boss back in slot 1, until repeat reaches 0.
		switch (pattern)
		{
			case  0: if (!isBossAct)
						 {
							 isBossAct = true;
							 // Must come before ShootOriginalLaser, which places the laser at
							 // structVec.
							 SetStructVector(-0.48f, 0.75f, 0);
							 ShootOriginalLaser(9, 100f);
							 float sec = 0.1f;
							 thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));
						 }
					 // The retreat also moves the -100 marker off slot 1, so the next step waits
					 // until the marker returns there.
					 if (repeat > 0){repeat--; FallBack(6, 0.2f); } break;
			case  1: if (!isBossAct){isBossAct = true; float sec = 0.25f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){ repeat--; FallBack(3, 0.1f); } break;
			case  2: if (!isBossAct){isBossAct = true; ParticleOnPos("Particle/boss_flame", spawnSc.enemyList[0].rootTf, -1.429f, 0.507f); float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case  3: if (!isBossAct){isBossAct = true; float sec = 0.5f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(3, 0.1f);} break;
			case  4: if (!isBossAct) {isBossAct = true;} break;
			case  5: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case  6: if (!isBossAct){isBossAct = true; ParticleOnPos("Particle/boss_electricityBolt", spawnSc.enemyList[0].chTf, 0.3f, 0.6f); float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} 
					 if (repeat > 0){repeat--; FallBack(3, 0.1f);} break;
			case  7: if (!isBossAct){isBossAct = true; float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect)); ParticleOnPos("Particle/boss_smoke", spawnSc.enemyList[0].chTf, -0.18f, 1.888f);} break;
			case  8: if (!isBossAct){isBossAct = true; float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} 
					 // FallBack runs before SummonFollower because SummonFollower inserts the
					 // follower at index 0 of enemyList, and FallBack acts on enemyList[0].
					 if (repeat > 0){repeat--; FallBack(6, 0.2f); SummonFollower("1086", 145);} break;
			case  9: if (!isBossAct){isBossAct = true; float sec = 0.25f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(3, 0.1f);} break;
			case 10: if (!isBossAct){isBossAct = true;} break;
			case 11: if (!isBossAct){isBossAct = true; float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(5, 0.16f);} break;
			case 12: if (!isBossAct){isBossAct = true;} break;
			case 13: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 14: if (!isBossAct){isBossAct = true; float sec = 0.25f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(3, 0.1f);} break;
			// The attack bonus sits inside the one-time block, so it is added once per boss rather
			// than on every pass.
			case 15: if (!isBossAct){isBossAct = true; thisBossSc.enemySc.statSc.ATK += 17; } break;
			// Two lasers share the same scratch vector, so each one gets its own SetStructVector
			// call right before it is fired.
			case 16: if (!isBossAct){isBossAct = true; SetStructVector(-0.56f, 3.36f, 0f); ShootModifyingLaser(9, 0.5f, 5.02f, 77.81f); 
					                                   SetStructVector(-0.30f, 3.36f, 0f); ShootModifyingLaser(9, 0.5f, 5.10f, 73.90f); 
													   float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 17: if (!isBossAct){isBossAct = true; float sec = 0.5f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect)); thisBossSc.enemySc.statSc.ATK += 33; } break;
			case 18: if (!isBossAct){isBossAct = true; float sec = 0.2f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(3, 0.1f);} break;
			case 19: if (!isBossAct){isBossAct = true; float sec = 0.25f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}					
					 if (repeat > 0){repeat--; FallBack(5, 0.16f);} break;
			case 20: if (!isBossAct){isBossAct = true; float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(6, 0.2f); SummonFollower("1187", 350);} break;
			case 21: if (!isBossAct){isBossAct = true;} break;
			case 22: if (!isBossAct){isBossAct = true;} break;
			case 23: if (!isBossAct){isBossAct = true; float sec = 0.5f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){ repeat--; FallBack(3, 0.1f); SummonFollower("1236", 380);} break;
			case 24: if (!isBossAct){isBossAct = true;} break;
			case 25: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 26: if (!isBossAct){isBossAct = true; float sec = 0.25f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(5, 0.16f);} break;		
			case 27: if (!isBossAct){isBossAct = true; float sec = 0.5f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(4, 0.13f);} break;
			case 28: if (!isBossAct){isBossAct = true;} break;
			case 29: if (!isBossAct){isBossAct = true;} break;
			case 30: if (!isBossAct){isBossAct = true; SetStructVector(-0.33f, 2.29f, 0f); ShootModifyingLaser(32, 0.5f, 3.7f, 66.71f); 
					                                   SetStructVector(0.08f, 2.29f, 0f); ShootModifyingLaser(32, 0.5f, 4f, 58.99f); 
													   float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 31: if (!isBossAct){isBossAct = true; float sec = 0.3f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 32: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 33: if (!isBossAct){isBossAct = true;} break;
			case 34: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect)); ParticleOnPos("Particle/boss_fountain", csHeroManager.Inst.playerSc.chTf, 0f, 0f);} break;
			case 35: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect)); ParticleOnPos("Particle/boss_flash", spawnSc.enemyList[0].rootTf, -1.05f, 2.82f);} break;
			case 36: if (!isBossAct){isBossAct = true; float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(4, 0.13f);} break;
			case 37: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 38: if (!isBossAct){isBossAct = true;} break;
			case 39: if (!isBossAct){isBossAct = true; float sec = 0.25f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 40: if (!isBossAct){isBossAct = true; float sec = 0.25f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(4, 0.13f);} break;
			case 41: if (!isBossAct){isBossAct = true;} break;
			case 42: if (!isBossAct){isBossAct = true; float sec = 0.5f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));}
					 if (repeat > 0){repeat--; FallBack(4, 0.13f);} break;
			case 43: if (!isBossAct){isBossAct = true; float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect)); ParticleOnPos("Particle/boss_tornado", csHeroManager.Inst.playerSc.chTf, 0f, 0f);} 
					 if (repeat > 0){repeat--; FallBack(4, 0.13f);} break;
			case 44: if (!isBossAct){isBossAct = true; float sec = 0.25f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} 
					 if (repeat > 0){repeat--; FallBack(5, 0.16f);} break;
			case 45: if (!isBossAct){isBossAct = true;} break;
			case 46: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect));} break;
			case 47: if (!isBossAct){isBossAct = true; float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect)); ParticleOnPos("Particle/boss_ray", spawnSc.enemyList[0].rootTf, 0.09f, 3.45f);}
					 if (repeat > 0){repeat--; FallBack(2, 0.08f);} break;
			case 48: if (!isBossAct){isBossAct = true; float sec = 0.1f; thisBossSc.DotDamage(sec, GetPerfectDamage(sec, hp, perfect)); ParticleOnPos("Particle/boss_muzzle", spawnSc.enemyList[0].rootTf, 0.48f, 1.01f);}
					 if (repeat > 0){repeat--; FallBack(5, 0.16f);} break;
			case 49: if (!isBossAct){isBossAct = true;}
					 // rem runs from 1 to 5 as repeat counts down, e.g. repeat 7 after the
					 // decrement gives rem 3, the look "1083" and id 1003.
					 if (repeat > 0){repeat--; FallBack(2, 0.08f); int rem = repeat%5 + 1; SummonFollower("108"+rem, 1000+rem);} break;
			case 50: if (!isBossAct){isBossAct = true; float sec = 1f; thisBossSc.DotDamage(sec, 0); ParticleOnPos("Particle/boss_acid", spawnSc.enemyList[0].rootTf, -0.52f, 1.15f);} break;
			
			// Pattern values without a case leave the boss without setup or retreats, and
			// isBossAct stays false.
			default: break;
		}
	}

	/// <summary>
	/// Loads a prefab from Resources by path, parents it to the given transform at local offset (x,
	/// y, 0) and records it in uselesses.
	/// </summary>
	void ParticleOnPos(string str, Transform parent, float x, float y)
	{
		GameObject particle = Instantiate(Resources.Load(str)) as GameObject;
		Transform parTf = particle.transform;
		parTf.parent = parent;
		SetStructVector(x, y, 0f);
		parTf.localPosition = structVec;
		uselesses.Add(particle);
	}

	/// <summary>
	/// Takes a pooled sprite and attaches it to the first enemy's root at structVec. It then tweens
	/// its X scale up to scaleX over one second so the beam appears to extend.
	/// </summary>
	void ShootOriginalLaser(int id, float scaleX)
	{
		Transform tf = csObjectPool.Inst.GetSprite();
		tf.parent = spawnSc.enemyList[0].rootTf;
		tf.localPosition = structVec;
		
		tk2dSprite sprite = tf.GetComponent<tk2dSprite>();
		sprite.SetSprite(id);
		
		GameObject go = tf.gameObject;
		uselesses.Add(go);
		
		// this shooting effect!
		LeanTween.scaleX(go, scaleX, 1f);
	}
	/// <summary>
	/// Like ShootOriginalLaser, but it squashes the sprite's Y scale, rotates it by angleZ degrees
	/// about Z and extends it in 0.1 seconds.
	/// </summary>
	void ShootModifyingLaser(int id, float modiY, float scaleX, float angleZ)
	{
		Transform tf = csObjectPool.Inst.GetSprite();
		tf.parent = spawnSc.enemyList[0].rootTf;
		tf.localPosition = structVec;
		
		tk2dSprite sprite = tf.GetComponent<tk2dSprite>();
		sprite.SetSprite(id);
		// tk2dSprite.scale changes the sprite's own scale, so the LeanTween scaleX below, which
		// acts on the transform, does not overwrite this Y value.
		sprite.scale = new Vector3(1f, modiY, 1f);
		
		GameObject go = tf.gameObject;
		uselesses.Add(go);

		// Vector3.forward * angleZ sets only the Z Euler angle, e.g. 77.81 tilts the beam by that
		// many degrees in the 2D plane.
		tf.localEulerAngles = Vector3.forward * angleZ; 
		
		// this shooting effect!
		LeanTween.scaleX(go, scaleX, 0.1f);
	}

	/// <summary>
	/// Moves enemyList[0] back by back units over t seconds and moves the -100 marker in the
	/// location list from its current slot to back + 1.
	/// </summary>
	void FallBack(int back, float t)
	{
		// Cancelling first keeps an earlier tween on the same object from fighting the new move.
		LeanTween.cancel(spawnSc.enemyList[0].chGo);
		// The target is GetRow() - 7 + back, so back 3 puts the boss three units past GetRow() -
		// 7.
		LeanTween.moveLocalX(spawnSc.enemyList[0].chGo, spawnSc.GetRow() - 7 + back, t).setEase(LeanTweenType.easeInOutQuad);
		// The old marker slot is reset to 0 before the new one is set, so the list holds only one
		// -100. With back 3 the marker ends up at index 4, and BossMove then returns early until
		// slot 1 holds it again.
		spawnSc.enemyLocationList[spawnSc.enemyLocationList.IndexOf(-100)] = 0;
		spawnSc.enemyLocationList[back+1] = -100;
	}

	/// <summary>
	/// Takes an enemy from the spawner, places it at x = GetRow() - 7 in front of the others and
	/// gives it the given sprite and the stats looked up by id.
	/// </summary>
	public void SummonFollower(string look, int id)
	{
		Transform tf = spawnSc.GetEnemy();
		tf.position = Vector2.right * (spawnSc.GetRow() - 7);
		csEnemy sc = tf.GetComponent<csEnemy>();
		// Inserting at 0 makes the follower the front enemy, so any later enemyList[0] lookup in
		// this class finds the follower rather than the boss.
		spawnSc.enemyList.Insert(0, sc);
		// Slot 1 is overwritten with the follower's position value, which replaces whatever slot 1
		// held before.
		spawnSc.enemyLocationList[1] = spawnSc.GetRow() - 7;
		sc.chSpr.SetSprite(look);
		sc.SetOrder(spawnSc.GetRow() - 7);
		// HP, attack and gold come from the spawner's tables for id, and 5f is passed as the third
		// stat.
		sc.statSc.SetStat(spawnSc.GetMonsterHP(id), spawnSc.GetMonsterAtk(id), 5f, spawnSc.GetMonsterGold(id));
		sc.chGo.SetActive(true);
	}
	#endregion
	
	#region private method
	/// <summary>
	/// Writes into the shared structVec in place instead of building a new vector.
	/// </summary>
	void SetStructVector(float x, float y, float z)
	{
		structVec.x = x;
		structVec.y = y;
		structVec.z = z;
	}
	#endregion
	
	#region public method
	/// <summary>
	/// Shows or hides every tracked effect object at once; an empty list is skipped.
	/// </summary>
	public void UselessesButton(bool boolean)
	{
		if (uselesses != null && uselesses.size > 0)
		{
			for (int i = 0; i < uselesses.size; i++)
			{
				uselesses[i].SetActive(boolean);
			}
		}
	}
	
	/// <summary>
	/// Clears the boss flags so the next preset starts fresh and its setup block runs again.
	/// bossNum goes back to 0, but repeat keeps its last value until the next PresetBoss.
	/// </summary>
	public void Init()
	{
		bossNum = 0;
		isBoss = false;
		isBossAct = false;
		isBossSummoned = false;
		// Hiding comes before Clear because after Clear the objects can no longer be reached
		// through uselesses; they are deactivated, not destroyed.
		UselessesButton(false);
		uselesses.Clear();
	}
	#endregion
	
	#region private mathod
	/// <summary>
	/// Linear HP curve: csData.initHp plus lvl × csData.hpPerLv, rounded to the nearest whole
	/// number.
	/// </summary>
	int GetTargetHP(int lvl)
	{
		int result = csData.initHp;
		result += Mathf.RoundToInt(lvl * csData.hpPerLv);
		return result;
	}
	/// <summary>
	/// Treats percent as the share of hp dealt per second and scales it to one tick of sec seconds,
	/// e.g. hp 2000, percent 0.05 and sec 0.1 give round(10) = 10.
	/// </summary>
	int GetPerfectDamage(float sec, int hp, float percent)
	{
		float total = hp*percent;

		return Mathf.RoundToInt(total*sec);
	}
	#endregion
}
