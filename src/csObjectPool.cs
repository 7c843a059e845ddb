using UnityEngine;

/// <summary>
/// Pools of effects, projectiles, templates, sprites, coins and HUD texts. Each getter returns an
/// inactive instance; the caller places it and activates it, and it deactivates itself when done.
/// </summary>
public class csObjectPool : MonoBehaviour
{
	[System.Serializable]
	public class Pool
	{
		public GameObject pooledObject;
		
		public BetterList<Transform> pooledObjects = new BetterList<Transform>();
	}
	
	public Pool[] particleList;
	// Indexed by weapon type; csHeroManager.EquipWeapon replaces each pool's projectile.
	public Pool[] projectileList;
	public Pool[] bossProjectileList;
	public Pool[] templateList;
	public Pool spritePool;
	public Pool coinPool;
	public Pool hudPool;

	static csObjectPool inst;
	public static csObjectPool Inst
	{
		get { return inst; }
	}

	void Awake()
	{
		inst = this;
	}

	public Transform GetParticle(int id) { return Get(particleList[id]); }
	public Transform GetProjectile(int id) { return Get(projectileList[id]); }
	public Transform GetBossProjectile(int id) { return Get(bossProjectileList[id]); }
	// Templates come out active: the inventories take one per slot in a row and hide them all after.
	public Transform GetTemplate(int id) { Transform tf = Get(templateList[id]); tf.gameObject.SetActive(true); return tf; }
	public Transform GetSprite() { return Get(spritePool); }
	public Transform GetCoin() { return Get(coinPool); }

	public Transform GetHUD()
	{
		Transform tf = Get(hudPool);
		// HUD texts are not reparented by csHUDManager, so they are put under the HUD root here.
		if (tf.parent != csHUDRoot.hudRoot)
		{
			tf.parent = csHUDRoot.hudRoot;
			tf.localScale = Vector3.one;
		}
		return tf;
	}

	/// <summary>
	/// Reuses the first inactive instance, otherwise instantiates a new one and keeps it, so a pool
	/// only grows.
	/// </summary>
	Transform Get(Pool pool)
	{
		for (int i = 0; i < pool.pooledObjects.size; i++)
		{
			if (!pool.pooledObjects[i].gameObject.activeInHierarchy)
			{
				return pool.pooledObjects[i];
			}
		}
		
		GameObject obj = Instantiate(pool.pooledObject);
		obj.SetActive(false);
		pool.pooledObjects.Add(obj.transform);
		return obj.transform;
	}
}
