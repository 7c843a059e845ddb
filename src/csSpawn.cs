/*
 * Builds the scrolling level one row at a time. It places ground and light tiles from pools and
 * keeps a window of location codes for the rows ahead. Each new row gets an enemy, a chest, a
 * fever item, a boss, a dragon or nothing. PreSpawn seeds eight empty rows, and each
 * RemoveLocation then drops the front code and appends exactly one new code while row advances.
 * The codes are: row number for a normal enemy, -1 chest, -2 to -6 fever items, -100 boss, -200
 * dragon, 0 empty. Every Get method reuses an inactive pooled instance or clones the prefab, and
 * the caller activates what it gets.
 */
using UnityEngine;

public class csSpawn : MonoBehaviour
{

	/// <summary>
	/// A prefab and the instances made from it. The Get methods scan pooledObjects for an inactive
	/// entry before cloning another.
	/// </summary>
	[System.Serializable]
	public class Pool
	{
		public GameObject pooledObject;
		public int pooledAmount;
		
		public BetterList<Transform> pooledObjects = new BetterList<Transform>();
	}
	
	[SerializeField] Pool enemyPool;
	[SerializeField] Pool bossPool;
	[SerializeField] Pool dragonPool;
	[SerializeField] Pool[] mapPools;
	[SerializeField] Pool[] itemPools;

    public BetterList<int> enemyLocationList = new BetterList<int>();
    public BetterList<csEnemy> enemyList = new BetterList<csEnemy>();

    public BetterList<Transform> chestList = new BetterList<Transform>();

    public BetterList<GameObject> feverList = new BetterList<GameObject>();

	/// <summary>
	/// World x of the next row to fill. It starts one past the player's x and grows by one with
	/// every appended location code.
	/// </summary>
	int row = 1;
	/// <summary>
	/// Centre of the enemy id draw in GetEnemyID, set by SetAverageLevel.
	/// </summary>
	int avgLvl;
	/// <summary>
	/// mapX and lightX are the x positions where the next ground tile and the next light will go.
	/// </summary>
	int mapX;
	int lightX;

	/// <summary>
	/// These spawn odds keep their defaults until SpawnFactor recomputes them from the player's
	/// level.
	/// </summary>
	float superEnemyChance = 0.01f;
	int superEnemyMaxID;
    float enemyFrequency = 0.4f;
    float chestChance = 0.06f;
    float keyChance = 0.15f;
    public float KeyChance { get { return keyChance; } }

	/// <summary>
	/// Count of normal enemy looks. CreateEnemy wraps look numbers modulo this.
	/// </summary>
	const int maxEnemy = 280;
	/// <summary>
	/// Used as the fever item chance and also as a plain 0.01 multiplier in SetAverageLevel and
	/// SpawnFactor.
	/// </summary>
	const float feverChance = 0.01f;

	csPlayer playerSc;
	csBossManager bossSc;

	static csSpawn inst;
	public static csSpawn Inst
	{
		get { return inst; }
	}

	readonly Color white = Color.white;

    private BetterList<csBackground> backgroundList = new BetterList<csBackground>();
	
	void Awake ()
	{
		inst = this;
        playerSc = GameObject.FindWithTag("Player").GetComponent<csPlayer>();
        bossSc = GetComponent<csBossManager>();
        
        row = (int)playerSc.chTf.position.x + 1;
	}
	
	void Start()
	{
        PreMap();	
	}
	
	public void SetAverageLevel()
	{
		// LUCIA weighs 0.93 and each other hero 0.01. With LUCIA at 100 and the seven others at
		// 50, the sum is 93 + 3.5 = 96.5, so avgLvl = 97.
		float value = csHeroManager.Inst.statScs[(int)csHeroManager.Name.LUCIA].LEVEL * 0.93f;
		value += csHeroManager.Inst.statScs[(int)csHeroManager.Name.HAERIN].LEVEL * feverChance;
		value += csHeroManager.Inst.statScs[(int)csHeroManager.Name.LAURA].LEVEL * feverChance;
		value += csHeroManager.Inst.statScs[(int)csHeroManager.Name.ADRIANA].LEVEL * feverChance;
		value += csHeroManager.Inst.statScs[(int)csHeroManager.Name.IRIS].LEVEL * feverChance;
		value += csHeroManager.Inst.statScs[(int)csHeroManager.Name.EMILY].LEVEL * feverChance;
		value += csHeroManager.Inst.statScs[(int)csHeroManager.Name.KARIN].LEVEL * feverChance;
		value += csHeroManager.Inst.statScs[(int)csHeroManager.Name.SOFIA].LEVEL * feverChance;
		
		avgLvl = Mathf.CeilToInt(value);
	}
	
	public void PreSpawn()
	{
		// Odds are refreshed first, then eight empty rows are appended, so the rows nearest the
		// start hold no spawns.
		SpawnFactor();
		int count = 8;
		for(int i = 0; i < count; i++)
		{
			AddLocation(0);
			PlusRow();
		}
	}
	
	public void SpawnFactor()
	{
		// At player level 250, floor(25) gives superEnemyChance 0.085 and superEnemyMaxID 25.
		// keyChance is 0.15 - 1 * 0.01 = 0.14, enemyFrequency is 0.4 + 2 * 0.01 = 0.42, and
		// chestChance is 0.06 + 2 * 0.001 = 0.062.
		superEnemyChance = feverChance + 0.003f * Mathf.FloorToInt(playerSc.statSc.LEVEL * 0.1f);
		superEnemyMaxID = Mathf.FloorToInt(playerSc.statSc.LEVEL * 0.1f);
        
        keyChance = 0.15f - Mathf.FloorToInt(playerSc.statSc.LEVEL * 0.004f) * feverChance;
        // keyChance drops 0.01 every 250 levels but is held at 0.12. enemyFrequency and
        // chestChance rise with level and are capped at 0.6 and 0.7.
        if(keyChance <= 0.12f)
            keyChance = 0.12f;
        
        enemyFrequency = 0.4f + Mathf.FloorToInt(playerSc.statSc.LEVEL * feverChance) * feverChance;
        if(enemyFrequency > 0.6f)
            enemyFrequency = 0.6f;

        chestChance = 0.06f + Mathf.FloorToInt(playerSc.statSc.LEVEL * feverChance) * 0.001f;
        if(chestChance > 0.7f)
            chestChance = 0.7f;
	}

    public void AddBackGround(csBackground csb)
    {
        backgroundList.Add(csb);
    }

    int backNum = 0;
    public void BackgroundChange()
    {
        // Outside the dungeon, each call advances the shared background index and passes it to
        // every registered background.
        if (csData.Inst.IntoDungeon)
            return;
        
        backNum++;
        for (int i = 0; i < backgroundList.size; i++)
        {
            backgroundList[i].MapChange(backNum);
        }
    }

	void PreMap()
	{
        // Lays out 11 ground tiles and 3 lights, using pools 4 and 5 with 9-unit spacing in the
        // dungeon and pools 0 and 1 with spacing 3 and 20 elsewhere. SpawnGround and SpawnLight
        // continue from the mapX and lightX reached here.
        for (int i = 0; i < 11; i++)
        {
            Transform map = csData.Inst.IntoDungeon ? GetMap(4) : GetMap(0);

            map.position = Vector3.right * mapX;

            mapX += csData.Inst.IntoDungeon ? 9 : 3;
        }

        for (int i = 0; i < 3; i++)
        {
            Transform map = csData.Inst.IntoDungeon ? GetMap(5) : GetMap(1);

            map.position = Vector3.right * lightX;

            lightX += csData.Inst.IntoDungeon ? 9 : 20;
        }
	}

    public void SpawnGround()
    {
        Transform map = csData.Inst.IntoDungeon ? GetMap(4) : GetMap(0);

        map.position = Vector3.right * mapX;

        map.gameObject.SetActive(true);

        // Outside the dungeon and battery save mode, half the ground tiles get an overlay. Integer
        // Range excludes 4, so the overlay comes from map pool 2 or 3 and sits at the same x.
        if (!csData.Inst.isBatterySave && !csData.Inst.IntoDungeon)
        {
            float roll = Random.Range(0f, 1f);
            if (roll < 0.5f)
            {
                roll = Random.Range(2, 4);
                map = GetMap((int)roll);
                map.position = Vector3.right * mapX;
                map.gameObject.SetActive(true);
            }
        }

        mapX += csData.Inst.IntoDungeon ? 9 : 3;
    }

    public void SpawnLight()
    {
        Transform map = csData.Inst.IntoDungeon ? GetMap(5) : GetMap(1);

        map.position = Vector3.right * lightX;

        map.gameObject.SetActive(true);

        lightX += csData.Inst.IntoDungeon ? 9 : 20;
    }

	void SpawnManager()
	{
        // One roll picks the content. With the defaults 0.4, 0.06 and 0.01, a roll below 0.4 gives
        // an enemy, below 0.46 a chest, below 0.47 a fever item, and anything else an empty row.
        float roll = Random.Range(0f, 1f);

        if (csData.Inst.IntoDungeon)
        {
            // In the dungeon, 20% of rows get a chest and the rest stay empty.
            if (roll < 0.2f)
            {
                CreateChest();
                AddLocation(-1);
                PlusRow();
            }
            else
            {
                AddLocation(0);
                PlusRow();
            }

            return;
        }

        if (roll < enemyFrequency)
        {
            CreateEnemy();
            AddLocation(row);
            PlusRow();
        }
        else if (roll < enemyFrequency + chestChance)
        {
            CreateChest();
            AddLocation(-1);
            PlusRow();
        }
        else if (roll < enemyFrequency + chestChance + feverChance)
		{
			// Integer Range gives 1 to 5, which picks item pool 1 to 5 and location code -2 to -6.
			int rnd = Random.Range(1, 6);
			CreateGoldenKnight(rnd);
			AddLocation((rnd+1) * -1);
			PlusRow();
		}
		else
		{
			AddLocation(0);
			PlusRow();
		}
	}
	
	void CreateGoldenKnight(int rnd)
	{
		Transform tr = GetItem(rnd);
		tr.position = Vector2.right * row;
		GameObject obj = tr.gameObject;
		obj.SetActive(true);
		feverList.Add(obj);
	}
	
	void CreateChest()
	{
        // The dungeon uses chest pool 6 and the field uses pool 0.
        Transform tr = (csData.Inst.IntoDungeon) ? GetItem(6) : GetItem(0);
		tr.position = Vector2.right * row;
		GameObject obj = tr.gameObject;
		obj.SetActive(true);
		chestList.Add(tr);
	}
	
	void CreateEnemy()
	{
		bool stronger = false;
		// GetEnemyID sets stronger for every draw except the low band.
		int rndID = GetEnemyID(ref stronger);

        float t = Random.Range(0f, 1f);
        Transform tr = GetEnemy();
		tr.position = Vector2.right * row;
		csEnemy cse = tr.GetComponent<csEnemy>();
        float wyrmringChance = 0.005f;

        // A stronger enemy with t below 0.005 becomes a wyrmring, with look 1000 to 1010 and ten
        // times the HP. Otherwise three consecutive ids share a look, so id 100 gives floor(33.3)
        // = 33 and sprite "1033".
        int lookNum = (t < wyrmringChance && stronger) ? Random.Range(1000, 1011) : Mathf.FloorToInt(rndID / 3.0f) % maxEnemy;
        int hp = Mathf.CeilToInt(GetMonsterHP(rndID) * csRebirthManager.Inst.MonsterHPDecFactor * csLookManager.Inst.MonHPDecreaseFactor);
        hp = (t < wyrmringChance && stronger) ? Mathf.RoundToInt(hp *10.0f) : hp;
        // When the guardian is enabled, gold also takes the ADGold factor.
        long gold = (csItemManager.Inst.GuardianEnabled) ? (long)(GetMonsterGold(rndID) * csRebirthManager.Inst.GoldIncFactor * csBookManager.Inst.ADGold) : (long)(GetMonsterGold(rndID) * csRebirthManager.Inst.GoldIncFactor);

        cse.isWyrmring = (t < wyrmringChance && stronger) ? true : false;
        cse.chSpr.SetSprite((lookNum + 1000).ToString());
        cse.chSpr.color = white;

		cse.SetOrder(row);
		cse.statSc.SetStat(hp, GetMonsterAtk(rndID), 5.0f, gold);
		cse.chGo.SetActive(true);
		enemyList.Add(cse);
	}

    public int GetMonsterHP(int id)
    {
        // Past the table's end, HP extends from its last entry. If the table had 100 entries, id
        // 1005 gives SP1 = 100 and SP3 = 5. The loop sums 102 + 103 = 205, second is 103, and the
        // result is 2050 - 5 * 103 = 1535 plus the last entry.
        if (id > csData.Inst.HPAttributes.Length - 1)
        {
            int SP1 = Mathf.FloorToInt(id * 0.1f);
            int SP3 = id % 10;
            int first = 0;
            int second = 0;

            for (int i = csData.Inst.HPAttributes.Length - 1; i < SP1 + 1; i++)
            {
                first += i + 3;
            }
            second = SP1 + 3;
            int convert = first * 10 - (10 - SP3) * second;

            return convert + csData.Inst.HPAttributes[csData.Inst.HPAttributes.Length - 1];
        }
        else
        {
            return csData.Inst.HPAttributes[id];
        }
    }

    /// <summary>
    /// Beyond the table, attack follows a repeating step of 16 per five ids. For id 12: SP1 =
    /// 12 / 5 + 1 = 3 and SP3 = 2, so attack = 8 + 16 * 2 = 40.
    /// </summary>
    public int GetMonsterAtk(int id)
    {
        if (id > csData.Inst.ATKAttributes.Length - 1)
        {
            int SP1 = id / 5 + 1;
            int SP3 = id % 5;
            int conv = 0;

            switch (SP3)
            {
                case 0:
                    conv = 2 + 16 * (SP1 - 1);
                    break;
                case 1:
                    conv = 5 + 16 * (SP1 - 1);
                    break;
                case 2:
                    conv = 8 + 16 * (SP1 - 1);
                    break;
                case 3:
                    conv = 12 + 16 * (SP1 - 1);
                    break;
                case 4:
                    conv = 16 + 16 * (SP1 - 1);
                    break;
            }

            return conv;
        }
        else
        {
            return csData.Inst.ATKAttributes[id];
        }
    }

    public long GetMonsterGold(int id)
    {
        // Past the table's end, gold grows from the last entry. For id 1003, SP1 = 200, so the
        // loop runs once for i = 199 and adds 21. SP2 adds 3 * 3, giving 10 + 21 + 9 = 40 plus the
        // last entry.
        if (id > csData.Inst.GoldAttributes.Length - 1)
        {
            long conv = 10;
            int SP1 = Mathf.FloorToInt(id * 0.2f);
            int SP2 = (id % 10) * 3;
            int SP3 = 0;

            for (int i = 199; i < SP1; i++)
            {
                conv += SP3 + 21;
                SP3 += 2;
            }
            conv += SP2;

            return conv + csData.Inst.GoldAttributes[csData.Inst.GoldAttributes.Length - 1];
        }
        else
        {
            return csData.Inst.GoldAttributes[id];
        }
    }

	int GetEnemyID(ref bool stronger)
	{
		int value = avgLvl;
		float rnd = Random.Range(0f, 1f);
		
		// A draw below 0.2 gives an id from 0 to avgLvl, which is the only band that leaves
		// stronger false. Below 0.3 gives avgLvl to avgLvl+4. Below 0.4 + superEnemyChance gives
		// avgLvl+5 up to avgLvl+superEnemyMaxID-1. Everything else gives avgLvl to avgLvl+4.
		if(rnd < 0.2f)
		{
            value = Random.Range(0, value + 1);
		}
        else if (rnd < 0.3f)
        {
            value = Random.Range(value, value + 5);

            stronger = true;
        }
		else if(rnd < 0.4f + superEnemyChance)
		{
            value = Random.Range(value + 5, value + superEnemyMaxID);
            
            stronger = true;
        }
		else
		{
            value = Random.Range(value, value + 5);
            stronger = true;
		}
        return value;
	}
	
	void AddLocation(int code)
	{
		enemyLocationList.Add(code);
	}

    public void PlusRow()
	{
		row++;
	}
	
	public int GetRow()
	{
		return row;
	}

	public void RemoveLocation()
	{	
		// The front code leaves the window, and every branch below appends one code and advances
		// row, so the window keeps its length.
		enemyLocationList.Remove(enemyLocationList[0]);

        if (csData.Inst.IntoDungeon)
        {
            // The dragon is summoned once per dungeon visit, and rows after it stay empty.
            if (csDragonDungeon.Inst.IsDragon)
            {
                if (!csDragonDungeon.Inst.Summoned)
                {
                    csDragonDungeon.Inst.Summoned = true;
                    CreateDragon();
                    AddLocation(-200);
                    PlusRow();
                }
                else
                {
                    AddLocation(0);
                    PlusRow();
                }
            }
            else
            {
                SpawnManager();
            }
            return;
        }

        else if (bossSc.isBoss)
        {
            // A boss phase places a single boss at code -100, and following rows stay empty until
            // isBoss clears.
            if (!bossSc.isBossSummoned)
            {
                bossSc.isBossSummoned = true;
                CreateBoss();
                AddLocation(-100);
                PlusRow();
            }
            else
            {
                AddLocation(0);
                PlusRow();
            }
        }
        else
        {
            SpawnManager();
        }
	}

    void CreateDragon()
    {
        Transform tf = GetDragon();
        csEnemy cse = tf.GetComponent<csEnemy>();
        cse.statSc.SetStat(csDragonDungeon.Inst.GetDragonHP(), csDragonDungeon.Inst.GetDragonATK(), 15, 0);
        cse.chSpr.SetSprite(csDragonDungeon.Inst.GetDragonLook());
        cse.chSpr.color = white;
        // The dragon sits one unit beyond the current row, while the boss sits on it.
        tf.position = Vector2.right * (row+1);
        enemyList.Add(cse);
        cse.SetOrder(-200);
        cse.chGo.SetActive(true);
        cse.rootTf.localPosition = Vector3.right * 0.25f;
    }

	void CreateBoss()
	{
		Transform tf = GetBoss();
		csEnemy cse = tf.GetComponent<csEnemy>();
        // bossID picks the look, and cycle counts how many full cycles through totalBoss have passed.
        // Each cycle adds 10 per MoveX unit in GetBossHP.
        int bossID = bossSc.bossNum % csData.totalBoss;
        int cycle = Mathf.FloorToInt(bossSc.bossNum / (float)csData.totalBoss);
        // Each boss draws attack and gold from an id five past the player's level plus bossNum,
        // and its gold is tripled.
        int statId = playerSc.statSc.LEVEL + (5 + bossSc.bossNum);
        int spriteNum = 0;
        long gold = (long)(GetMonsterGold(statId) * csRebirthManager.Inst.GoldIncFactor * 3f);
        int hp = Mathf.CeilToInt(GetBossHP(cycle) * csRebirthManager.Inst.BossHPDecFactor);
        // bossID 0 to 27 map to sprites 1009, 1019 and so on. Later ids start again from 1018, so
        // bossID 28 gives 18 + 1000.
        if (bossID <= 27)
        {
            spriteNum = (bossID + 1) * 10 - 1;
        }
        else
        {
            spriteNum = (bossID - 26) * 10 - 2;
        }

        cse.statSc.SetStat(hp, GetMonsterAtk(statId), 10.0f, gold);
		cse.chSpr.SetSprite((spriteNum + 1000).ToString());
		cse.chSpr.color = white;
		tf.position = Vector2.right * row;
		enemyList.Add(cse);
		cse.SetOrder(-100);
		cse.chGo.SetActive(true);
        cse.rootTf.localPosition = Vector3.right * 0.25f;
        cse.bossSpecialAttackMotion = false;
        bossSc.thisBossSc = tf.GetComponent<csBoss>();
	}

    long GetBossHP(int cycle)
    {
        int pattern = bossSc.bossNum % csData.totalBoss;

        // With MoveX 50, pattern 7, cycle 1 and level 20, HP is 50 * (30 + 7 + 1 + 10) + 200 =
        // 2600.
        return csMove.Inst.MoveX * (30 + pattern + Mathf.FloorToInt(pattern / 5f) + cycle * 10) + playerSc.statSc.LEVEL * 10;
    }
	
	public void RemoveEnemy(csEnemy cse)
	{
		enemyList.Remove(cse);
	}
	
	public void ReplaceLocation(int order)
	{
		// The first code equal to order is set to 0, so its row counts as empty.
		enemyLocationList[enemyLocationList.IndexOf(order)] = 0;
	}
	
	public Transform GetEnemy()
	{
		// The returned instance stays inactive until the caller activates it, so a second call
		// before that hands back the same object.
		for(int i = 0; i < enemyPool.pooledObjects.size; i++)
		{
			if(!enemyPool.pooledObjects[i].gameObject.activeInHierarchy)
			{
				return enemyPool.pooledObjects[i];
			}
		}
		
		GameObject obj = Instantiate(enemyPool.pooledObject);
		enemyPool.pooledObjects.Add(obj.transform);
		return obj.transform;
	}
	
	public Transform GetMap(int id)
	{
		for(int i = 0; i < mapPools[id].pooledObjects.size; i++)
		{
			if(!mapPools[id].pooledObjects[i].gameObject.activeInHierarchy)
			{
				return mapPools[id].pooledObjects[i];
			}
		}
		
		GameObject obj = Instantiate(mapPools[id].pooledObject);
		mapPools[id].pooledObjects.Add(obj.transform);
		return obj.transform;
	}
	
	public Transform GetItem(int id)
	{
		for(int i = 0; i < itemPools[id].pooledObjects.size; i++)
		{
			if(!itemPools[id].pooledObjects[i].gameObject.activeInHierarchy)
			{
				return itemPools[id].pooledObjects[i];
			}
		}
		
		GameObject obj = Instantiate(itemPools[id].pooledObject);
		itemPools[id].pooledObjects.Add(obj.transform);
		return obj.transform;
	}
	
	public Transform GetBoss()
	{
		for(int i = 0; i < bossPool.pooledObjects.size; i++)
		{
			if(!bossPool.pooledObjects[i].gameObject.activeInHierarchy)
			{
				return bossPool.pooledObjects[i];
			}
		}
		
		GameObject obj = Instantiate(bossPool.pooledObject);
		bossPool.pooledObjects.Add(obj.transform);
		return obj.transform;
	}

    public Transform GetDragon()
    {
        for (int i = 0; i < dragonPool.pooledObjects.size; i++)
        {
            if (!dragonPool.pooledObjects[i].gameObject.activeInHierarchy)
            {
                return dragonPool.pooledObjects[i];
            }
        }

        GameObject obj = Instantiate(dragonPool.pooledObject);
        dragonPool.pooledObjects.Add(obj.transform);
        return obj.transform;
    }
}
