/*
 * Keeps game settings, prices and tuning constants in one scene-persistent object, and reads and
 * writes all saved values through ObscuredPrefs. Awake sets up the storage key, picks the
 * language, and runs one-time default routines keyed on the saved INITIALIZE number. Start copies
 * saved gold and settings into fields and fills the enemy stat tables. Other classes call Inst for
 * prices, level-up costs, star and random weapon rolls, and the typed Set and Get wrappers. Reset
 * wipes saved data but keeps a few values, then reloads the prologue scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class csData : MonoBehaviour 
{
	ObscuredLong gold;
	ObscuredInt gem;

    /// <summary>
    /// Fixed prices are stored as obscured values and read only through the int properties below.
    /// </summary>
    readonly ObscuredInt gemForLair = 50;
    readonly ObscuredInt gemForAD = 15;
    readonly ObscuredInt gemForChest = 5;
    readonly ObscuredInt gemFor1TierGold = 10;
    readonly ObscuredInt gemFor2TierGold = 100;
    readonly ObscuredInt gemFor3TierGold = 1000;
    readonly ObscuredInt gemFor1TierIron = 15;
    readonly ObscuredInt gemFor2TierIron = 150;
    readonly ObscuredInt gemFor3TierIron = 1500;
	readonly ObscuredInt gemFor2xSpeed = 50;
	readonly ObscuredInt gemFor3xSpeed = 100;
	readonly ObscuredInt gemForFever = 20;
    readonly ObscuredInt gemForXmas = 20;
    readonly ObscuredInt gemForRandomGoldBox = 15;
    readonly ObscuredInt gemForGoldWeapon = 100;
    readonly ObscuredInt gemForMercenary = 100;
    readonly ObscuredInt gemForAwakeningPerLvl = 200;
    readonly ObscuredInt gemForAwakeningPerMerc = 25;

    readonly ObscuredInt ironForAD = 50;
    readonly ObscuredInt ironForMercenary = 250;
    readonly ObscuredInt ironForBronzeWeapon = 50;
    readonly ObscuredInt ironForSilverWeapon = 250;

	public static readonly int numerOfItem = 50;
	public static readonly int numberOfMerc = 14;

	/// <summary>
    /// LevelUp Equation variables
    /// </summary>
	public static readonly int initLvlCost = 47;
	public static readonly int heroLvlCost = 13;
	public static readonly int npcLevelupCostGap = 3;
	public static readonly int wpnLevelupCostGap = 5;

    /// <summary>
    /// Skill LevelUp
    /// </summary>
    public static readonly int initSkillLvlCost = 97;
    public static readonly int skillLvlCost = 23;

	/// <summary>
	/// Player & Monster Stat Formula
	/// </summary>
	public static readonly int initHp = 273;
	public static readonly int initAt = 10;
	public static readonly int initDf = 3;
	public static readonly int initLk = 3;
	public static readonly int hpPerLv = 47;
	public static readonly int atPerLv = 6;
	public static readonly int dfPerLv = 3;
    public static readonly int npcAtPerLv = 5;
    public static readonly int atSkillPerLv = 43;

    public static readonly int totalBoss = 51;

    public int GemForLair { get { return gemForLair; } }
    public int GemForAD { get { return gemForAD; } }
    public int GemForChest { get { return gemForChest; } }
    public int GemFor1TierGold { get { return gemFor1TierGold; } }
    public int GemFor2TierGold { get { return gemFor2TierGold; } }
    public int GemFor3TierGold { get { return gemFor3TierGold; } }
    public int GemFor1TierIron { get { return gemFor1TierIron; } }
    public int GemFor2TierIron { get { return gemFor2TierIron; } }
    public int GemFor3TierIron { get { return gemFor3TierIron; } }
	public int GemFor2xSpeed { get { return gemFor2xSpeed; } }
	public int GemFor3xSpeed { get { return gemFor3xSpeed; } }
    public int GemForFever { get { return gemForFever; } }
    public int GemForXmas { get { return gemForXmas; } }
    public int GemForRandomGoldBox { get { return gemForRandomGoldBox; } }
    public int GemForGoldWeapon { get { return gemForGoldWeapon; } }
    public int GemForMercenary { get { return gemForMercenary; } }
    public int GemForAwakeningPerLvl { get { return gemForAwakeningPerLvl; } }
    public int GemForAwakeningPerMerc { get { return gemForAwakeningPerMerc; } }

    public int IronForAD { get { return ironForAD; } }
    public int IronForMercenary { get { return ironForMercenary; } }
    public int IronForBronzeWeapon { get { return ironForBronzeWeapon; } }
    public int IronForSilverWeapon { get { return ironForSilverWeapon; } }

    int numberOfLaunch;
	public int NumberOfLaunch
	{
		get{ return numberOfLaunch; }
		set{ numberOfLaunch = value; }
	}

    /// <summary>
    /// Enemy tables indexed by enemy id from 0 to 1999, filled once in Start. The properties return
    /// these same arrays, so every caller shares them and can change them.
    /// </summary>
    int[] hpAttributes = new int[2000];
    int[] atkAttributes = new int[2000];
    int[] goldAttributes = new int[2000];

    public int[] HPAttributes { get { return hpAttributes; } }
    public int[] ATKAttributes { get { return atkAttributes; } }
    public int[] GoldAttributes { get { return goldAttributes; } }

	bool intoDungeon;
	public bool IntoDungeon
	{
		get{ return intoDungeon; }
		set{ intoDungeon = value; }
	}

	[HideInInspector]
	public bool isSFXMute;
	[HideInInspector]
	public bool isMscMute;

	[HideInInspector]
	public bool isIdle;
	[HideInInspector]
	public bool isShake;
	[HideInInspector]
	public bool isBatterySave;

    #region ET Cases
    ObscuredBool isOpenedChest;

    public bool IsOpened
    {
        get { return isOpenedChest; }
        set { isOpenedChest = value; }
    }
    #endregion

    float mscVol;
	public float MscVol
	{
		get { return mscVol; }
		set
		{
			// Clamps to the range 0 to 1 before saving: 1.3 is stored as 1 and -0.2 as 0. SfxVol
			// below does the same.
			mscVol = value;
			if(mscVol <= 0)
			{
				mscVol = 0;
			}
			else if(mscVol >= 1)
			{
				mscVol = 1;
			}
			Set(csWords.MUSIC_VOL, mscVol);
		}
	}

	float sfxVol;
	public float SfxVol
	{
		get { return sfxVol; }
		set
		{
			sfxVol = value;
			if(sfxVol <= 0)
			{
				sfxVol = 0;
			}
			else if(sfxVol >= 1)
			{
				sfxVol = 1;
			}
			Set(csWords.SFX_VOL, sfxVol);
		}
	}

	public long Gold
	{
		get{ return gold; }
		set
		{
			// Only caps and updates the field; unlike Gem, nothing is saved here.
			if(value >= long.MaxValue)
			{
                value = long.MaxValue;
			}
			gold = value;
		}
	}

	public int Gem
	{
		get{ return gem; }
		set
		{
			gem = value;
			// Each change to gems is saved right away as an int.
			Set(csWords.GEM, (int)gem);
		}
	}

	static csData inst;
	public static csData Inst
	{
		get
		{
			// Falls back to a scene search when Inst is read before this object's Awake has run.
			if(inst == null)
			{
				inst = FindObjectOfType<csData>();
			}
			return inst;
		}
	}

	void Awake()
	{
		inst = this;
		// The object survives scene loads, including the reload done by Reset.
		DontDestroyOnLoad(gameObject);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The stored key is read or created first and then applied to ObscuredPrefs before the
        // INITIALIZE reads below, so those reads and writes go through it. When the stored value
        // is empty, the device identifier is saved and used.
        string cryptoKey = GetString(csWords.CRYTO);
        if (cryptoKey.Equals(string.Empty))
        {
            cryptoKey = SystemInfo.deviceUniqueIdentifier;
            Set(csWords.CRYTO, cryptoKey);
        }
        ObscuredPrefs.CryptoKey = cryptoKey;

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            Linguist.Inst.SetLanguage(LanguageUID.KOREAN);
        }
        else
        {
            Linguist.Inst.SetLanguage(LanguageUID.ENGLISH);
        }

        // The checks run in sequence, and each one raises the saved number before calling its
        // default routine. A fresh install at 0 runs Default1 through Default4 in one pass, while
        // a saved 2 runs only Default3 and Default4. No routine runs twice.
        if (GetInt(csWords.INITIALIZE) == 0)
        {
            Set(csWords.INITIALIZE, 1);
            
            Default1();
        }
        if (GetInt(csWords.INITIALIZE) == 1)
        {
            Set(csWords.INITIALIZE, 2);

            Default2();
        }
        if (GetInt(csWords.INITIALIZE) == 2)
        {
            Set(csWords.INITIALIZE, 3);

            Default3();
        }
        if (GetInt(csWords.INITIALIZE) == 3)
        {
            Set(csWords.INITIALIZE, 4);

            Default4();
        }
	}

	void Start()
	{
        // Saved values go straight into the fields, bypassing the setters, so loading does not
        // write them back.
        gold = GetLong(csWords.GOLD);

		isSFXMute = GetBool(csWords.SFX);
		sfxVol = GetFloat(csWords.SFX_VOL);

		isMscMute = GetBool(csWords.MUSIC);
		mscVol = GetFloat(csWords.MUSIC_VOL);

		isIdle = GetBool(csWords.IDLE);
		isShake = GetBool(csWords.SHAKE);
		isBatterySave = GetBool(csWords.BATTERY);

        // Must run before any caller reads HPAttributes, ATKAttributes or GoldAttributes.
        InsertEnemyStat();
	}

	public void Reset()
	{
		///Don't Touch
		bool googlePlay = GetBool(csWords.GOOGLE_PLAY);
        int fullSpeed = GetInt(csWords.FULL_SPEED);
        int init = GetInt(csWords.INITIALIZE);
		PlayerPrefs.DeleteAll();
        ObscuredPrefs.DeleteAll();

		Gold = 0;
		numberOfLaunch = 0;

		// Only Default1 and Default3 run again; Default2 and Default4 do not. INITIALIZE is then
		// restored so the Awake checks still count these steps as done.
		Default1();
		Default3();

        Set(csWords.INITIALIZE, init);
		Set(csWords.GOOGLE_PLAY, googlePlay);
        Set(csWords.FULL_SPEED, fullSpeed);
        // Written after Default1, which sets both volumes to 1, so the current in-memory audio
        // settings replace those defaults.
        Set(csWords.SFX, isSFXMute);
        Set(csWords.SFX_VOL, sfxVol);
        Set(csWords.MUSIC, isMscMute);
        Set(csWords.MUSIC_VOL, mscVol);

        SceneManager.LoadScene("prologue");
	}

    /// <summary>
    /// Basic Initialization
    /// </summary>
	void Default1()
	{
		// Keys are built by string concatenation. HERO_LOOK_UNLOCK + 0 + 0 appends "00", and
		// HERO_EQUIP_WEAPON + i appends the hero number.
		Set(csWords.HERO_LEVEL + 0, 1);
        Set(csWords.SKILL_LEVEL + 0, 1);

		Set(csWords.MUSIC_VOL, 1f);
		Set(csWords.SFX_VOL, 1f);

		//npc를 한명도 구입하지 않았을 때의 기본 무기
		Set(csWords.HERO_EQUIP_WEAPON + 0, 0);

		Set(csWords.WEAPON_ROOM + 0, true);
		Set(csWords.WEAPON_TYPE + 0, 0);
		Set(csWords.WEAPON_LOOK + 0, 0);
		//현재 보정치
		Set(csWords.WEAPON_LEVEL + 0, 0);

		Set(csWords.RUN_SPEED, 0.18f);
		
		Set(csWords.HERO_LOOK_UNLOCK + 0 + 0, true);

		// Every hero from 1 up to HERO.MAX - 1 gets weapon id 1000 plus its number, so hero 2 gets
		// 1002.
		for(int i=1; i<(int)csGameController.HERO.MAX; i++)
		{
			Set(csWords.HERO_EQUIP_WEAPON + i, (1000+i));
		}		
	}

	void Default2()
	{
		// Copies each flag for i from 1 to 5 from the key ending in i to the key ending in 0
		// followed by i, so the key ending "1" is copied to the key ending "01".
		for (int i = 1; i < 6; i++)
		{
			bool isUnlocked = Inst.GetBool(csWords.HERO_LOOK_UNLOCK + i);
			Set(csWords.HERO_LOOK_UNLOCK + 0 + i, isUnlocked);
		}
	}

    void Default3()
    {
        Set(csWords.TODAY_PLAY_TIME, "2016:1:1:0:0:0");
        Set(csWords.FIRST_PLAY_TIME, "2016:1:1:0:0:0");
        Set(csWords.GK_GUARDIANSHIP_TIME, "2016:1:1:0:0:0");
        Set(csWords.EXIT_TIME, "2100:1:1:0:0:0");
    }

    void Default4()
    {
        // The start point is copied from the saved boss count.
        Set(csWords.STARTING_POINT, GetInt(csWords.NUMBER_OF_BOSS));
    }

	/// <summary>
	/// Generates the monster's stat.
	/// </summary>
	void InsertEnemyStat()
	{
		for (int i = 0; i < HPAttributes.Length; i++)
		{
			hpAttributes[i] = EnemyHP(i);
			atkAttributes[i] = EnemyAtk(i);
			goldAttributes[i] = EnemyGold(i);
		}
	}

	/// <summary>
	/// Ids come in blocks of ten. Within a block, HP rises by floor + 3 per step, and each block
	/// starts where the previous one reached its tenth step. Id 0 gives 30 - 10*3 = 0, id 5 gives
	/// 15, id 10 gives 70 - 10*4 = 30, and id 15 gives 50.
	/// </summary>
	int EnemyHP(int id)
	{
		int floor = Mathf.FloorToInt(id * 0.1f);
		int step = id % 10;
		
		int temp = 0;
		int temp2 = 0;
		for (int i = 0; i < floor + 1; i++)
		{
			temp += (i + 3);
			temp2 = (i + 3);
		}
		
		return temp * 10 - (10 - step) * temp2;
	}

    int EnemyAtk(int id)
    {
        // Atk runs in blocks of five, going up by 16 per block, with steps 2,5,8,12,16 in each
        // block; id 0 gives 2 and id 5 gives 18.
        int floor = id / 5 + 1;
        int step = id % 5;

        int atk = 0;
        switch (step)
        {
            case 0:
                atk = 2 + 16 * (floor - 1);
                break;
            case 1:
                atk = 5 + 16 * (floor - 1);
                break;
            case 2:
                atk = 8 + 16 * (floor - 1);
                break;
            case 3:
                atk = 12 + 16 * (floor - 1);
                break;
            case 4:
                atk = 16 + 16 * (floor - 1);
                break;
        }

        return atk;
    }

    int EnemyGold(int id)
    {
        // Floor counts blocks of five ids, and each block adds 21, then 23, then 25 and so on.
        // Step adds 3 for each unit of id % 10. Id 5 gives 10 + 21 + 15 = 46, and id 10 gives 10 +
        // 21 + 23 + 0 = 54.
        int floor = Mathf.FloorToInt(id * 0.2f);
        int step = (id % 10) * 3;

        int gold = 10;
        int buffer = 0;
        for (int i = 0; i < floor; i++)
        {
            gold += (buffer + 21);
            buffer += 2;
        }

        gold += step;

        return gold;
    }

    #region Stat 관련 Function
    /// <summary>
    /// Gives 97 + 23 * lvl(lvl-1)/2 before the discount factor, so level 3 is 97 + 69 = 166. The
    /// cast to long drops any fraction.
    /// </summary>
    public long GetSkillLevelupCost(int lvl)
    {
        long cost = initSkillLvlCost;
        for (int i = 0; i < lvl; i++)
        {
            cost += (i * skillLvlCost);
        }

        return (long)(cost * csRebirthManager.Inst.MagicCostDecFactor);
    }

	/// <summary>
	/// Uses the current player level: 47 + 13 * L(L-1)/2, so level 3 costs 86 before the hero
	/// discount factor.
	/// </summary>
	public long GetPlayerLevelupCost()
	{
        long cost = initLvlCost;
		for (int i = 0; i < csHeroManager.Inst.playerSc.statSc.LEVEL; i++)
		{
			cost += (i * heroLvlCost);
		}

        return (long)(cost * csRebirthManager.Inst.HeroCostDecFactor);
	}

	/// <summary>
	/// Each merc id adds 3 to the step: id 2 at level 3 uses a step of 19 and costs 47 + 19 * 3 =
	/// 104 before the discount.
	/// </summary>
	public long GetNPCLevelupCost(int id, int lvl)
	{
        long cost = initLvlCost;
		for (int i = 0; i < lvl; i++)
		{
			cost += (i * (heroLvlCost + id * npcLevelupCostGap));
		}
        return (long)(cost * csRebirthManager.Inst.MercCostDecFactor);
	}

	/// <summary>
	/// No discount factor is applied here: star 2 at level 3 costs 47 + 10 * 3 = 77.
	/// </summary>
	public long GetWeaponLevelupCost(int star, int lvl)
	{
        long cost = initLvlCost;
		for (int i = 0; i < lvl; i++)
		{
			cost += (i * (star * wpnLevelupCostGap));
		}
		return cost;
	}

	public int GetMercStar(int look)
	{
		// Every three looks form one star: 0 to 2 give 1, 9 to 11 give 4, and 12 or more give 5.
		// Negative looks also give 1.
		if(look < 3)
		{
			return 1;
		}
		else if(look < 6)
		{			
			return 2;
		}
		else if(look < 9)
		{
			return 3;
		}
		else if(look < 12)
		{
			return 4;
		}
		else
		{
			return 5;
		}
	}

	public int GetWeaponStar(int look)
	{
        //0, 1 => 1성
        //2, 3 => 2성
        //4 ,5 ,6, => 3성
        //7, 8, 9 => 4성
        //10 이상 => 5성

		if(look < 2)
		{
			return 1;
		}
		else if(look < 4)
		{			
			return 2;
		}
		else if(look < 7)
		{
			return 3;
		}
		else if(look < 10)
		{
			return 4;
		}
		else
		{
			return 5;
		}
	}

	/// <summary>
	/// For every star, a roll below 0.6 gives 0, and the highest possible plus equals the star. A
	/// star 3 roll of 0.9 gives 2.
	/// </summary>
	public int GetWeaponPlus(int look)
	{
		int star = GetWeaponStar(look);
		float rnd = Random.Range(0f, 1f);
		
		if(star == 1)
		{
			if(rnd < 0.6f)
			{
				return 0;
			}
			else 
			{
				return 1;
			}
		}
		else if(star == 2)
		{
			if(rnd < 0.6f)
			{
				return 0;
			}		
			else if(rnd < 0.87f)
			{
				return 1;
			}
			else
			{
				return 2;
			}
		}
		else if(star == 3)
		{
			if(rnd < 0.6f)
			{
				return 0;
			}
			else if(rnd < 0.82f)
			{
				return 1;
			}
			else if(rnd < 0.95f)
			{
				return 2;
			}
			else
			{
				return 3;
			}
		}
		else if(star == 4)
		{
			if(rnd < 0.6f)
			{
				return 0;
			}
			else if(rnd < 0.79f)
			{
				return 1;
			}
			else if(rnd < 0.92f)
			{
				return 2;
			}
			else if(rnd < 0.97f)
			{
				return 3;
			}
			else
			{
				return 4;
			}
		}
		else
		{
			if(rnd < 0.6f)
			{
				return 0;
			}
			else if(rnd < 0.78f)
			{
				return 1;
			}
			else if(rnd < 0.91f)
			{
				return 2;
			}
			else if(rnd < 0.96f)
			{
				return 3;
			}
			else if(rnd < 0.99f)
			{
				return 4;
			}
			else
			{
				return 5;
			}
		}
	}

	/// <summary>
	/// Uses the same probability bands as GetWeaponPlus. Band k above 0 returns a value whose tens
	/// digit is k - 1, with ones digit 2 to 4 when type is not 0 and 1 to 3 when type is 0, because
	/// the upper bound of the int Random.Range is excluded. A star 3 roll of 0.9 with type 0 gives
	/// 11 to 13.
	/// </summary>
	public int GetWeaponTrait(int type, int look)
	{
		int star = GetWeaponStar(look);
		float rnd = Random.Range(0f, 1f);
        
		if(type != 0)
		{
			if(star == 1)
			{
				if(rnd < 0.6f)
				{
					return 0;
				}
				else 
				{
					return Random.Range(2, 5);
				}
			}
			else if(star == 2)
			{
				if(rnd < 0.6f)
				{
					return 0;
				}		
				else if(rnd < 0.87f)
				{
					return Random.Range(2, 5);
				}
				else
				{
					return Random.Range(12, 15);
				}
			}
			else if(star == 3)
			{
				if(rnd < 0.6f)
				{
					return 0;
				}
				else if(rnd < 0.82f)
				{
					return Random.Range(2, 5);
				}
				else if(rnd < 0.95f)
				{
					return Random.Range(12, 15);
				}
				else
				{
					return Random.Range(22, 25);
				}
			}
			else if(star == 4)
			{
				if(rnd < 0.6f)
				{
					return 0;
				}
				else if(rnd < 0.79f)
				{
					return Random.Range(2, 5);
				}
				else if(rnd < 0.92f)
				{
					return Random.Range(12, 15);
				}
				else if(rnd < 0.97f)
				{
					return Random.Range(22, 25);
				}
				else
				{
					return Random.Range(32, 35);
				}
			}
			else
			{
				if(rnd < 0.6f)
				{
					return 0;
				}
				else if(rnd < 0.78f)
				{
					return Random.Range(2, 5);
				}
				else if(rnd < 0.91f)
				{
					return Random.Range(12, 15);
				}
				else if(rnd < 0.96f)
				{
					return Random.Range(22, 25);
				}
				else if(rnd < 0.99f)
				{
					return Random.Range(32, 35);
				}
				else
				{
					return Random.Range(42, 45);
				}
			}
		}
		else
		{

			if(star == 1)
			{
				if(rnd < 0.6f)
				{
					return 0;
				}
				else 
				{
					return Random.Range(1, 4);
				}
			}
			else if(star == 2)
			{
				if(rnd < 0.6f)
				{
					return 0;
				}		
				else if(rnd < 0.87f)
				{
					return Random.Range(1, 4);
				}
				else
				{
					return Random.Range(11, 14);
				}
			}
			else if(star == 3)
			{
				if(rnd < 0.6f)
				{
					return 0;
				}
				else if(rnd < 0.82f)
				{
					return Random.Range(1, 4);
				}
				else if(rnd < 0.95f)
				{
					return Random.Range(11, 14);
				}
				else
				{
					return Random.Range(21, 24);
				}
			}
			else if(star == 4)
			{
				if(rnd < 0.6f)
				{
					return 0;
				}
				else if(rnd < 0.79f)
				{
					return Random.Range(1, 4);
				}
				else if(rnd < 0.92f)
				{
					return Random.Range(11, 14);
				}
				else if(rnd < 0.97f)
				{
					return Random.Range(21, 24);
				}
				else
				{
					return Random.Range(31, 34);
				}
			}
			else
			{
				if(rnd < 0.6f)
				{
					return 0;
				}
				else if(rnd < 0.78f)
				{
					return Random.Range(1, 4);
				}
				else if(rnd < 0.91f)
				{
					return Random.Range(11, 14);
				}
				else if(rnd < 0.96f)
				{
					return Random.Range(21, 24);
				}
				else if(rnd < 0.99f)
				{
					return Random.Range(31, 34);
				}
				else
				{
					return Random.Range(41, 44);
				}
			}
		}
	}

    public int GetWeaponAtkPerLvl(int star)
    {
        switch (star)
        {
            // Star 1 and any star outside 2 to 5 get 3.
            default:
                return 3;
            case 2:
                return 4;
            case 3:
                return 6;
            case 4:
                return 8;
            case 5:
                return 11;
        }
    }

    /// <summary>
    /// With the per-level price of 200: type 0 at level 2 costs 800, type 1 costs 1200, and type 4
    /// costs 400 + 25 * 4 = 500.
    /// </summary>
    public int GetAwakeningPrice(int lv, int type)
    {
        if (type == 0)
        {
            return GemForAwakeningPerLvl * lv * 2;
        }

        if (type == 1)
        {
            return GemForAwakeningPerLvl * lv * 3;
        }

        return (GemForAwakeningPerLvl * lv) + (GemForAwakeningPerMerc * (type));
    }
    #endregion
    #region Save & Load
    /// <summary>
    /// These typed wrappers pass straight to ObscuredPrefs, so a value must be read back with the
    /// getter of the same type.
    /// </summary>
    public void Set(string key, int value)
    {
        ObscuredPrefs.SetInt(key, value);
    }

    public void Set(string key, long value)
    {
        ObscuredPrefs.SetLong(key, value);
    }

    public void Set(string key, string value)
    {
        ObscuredPrefs.SetString(key, value);
    }

	public void Set(string key, float value)
    {
		ObscuredPrefs.SetFloat(key, value);
    }

	public void Set(string key, bool value)
    {
		ObscuredPrefs.SetBool(key, value);
    }

    public int GetInt(string key)
    {
        return ObscuredPrefs.GetInt(key);
    }

    public long GetLong(string key)
    {
        return ObscuredPrefs.GetLong(key);
    }

	public float GetFloat(string key)
    {
        return ObscuredPrefs.GetFloat(key);
    }

    public string GetString(string key)
    {
        return ObscuredPrefs.GetString(key);
    }

	public bool GetBool(string key)
	{
        return ObscuredPrefs.GetBool(key);
	}

    public void Delete(string key)
    {
        ObscuredPrefs.DeleteKey(key);
    }

    void DeleteAll()
    {
        ObscuredPrefs.DeleteAll();
    }
    #endregion
}
