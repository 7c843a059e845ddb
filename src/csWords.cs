using UnityEngine;

public class csWords
{
	/// <summary>
	/// Every constant here is a storage key; changing a value orphans data saved under the old key.
	/// </summary>
	public static readonly string CRYTO = "crypto";
	public static readonly string TUTORIAL_COMPLETE = "tutorialcomplete";
	public static readonly string INITIALIZE = "INITIALIZE";
	public static readonly string PROLOGUE = "prologue";
	public static readonly string SHAKE = "shake";
	public static readonly string DAILY = "daily";
	public static readonly string APP_HOMEPAGE = "http://app.example/home";
	public static readonly string NUMBEROFLAUNCH = "numberoflaunch";
	public static readonly string RATE = "rate";
	public static readonly string IDLE = "idle";
	public static readonly string GOOGLE_PLAY = "googleplay";
	public static readonly string NEVER_SHOW_AGAIN = "nevershowagain";
	public static readonly string MUSIC = "msc";
	public static readonly string MUSIC_VOL = "mscvol";
	public static readonly string SFX = "sfx";
	public static readonly string SFX_VOL = "sfxvol";
	public static readonly string BATTERY = "battery";
	public static readonly string RUN_SPEED = "runspeed";
	public static readonly string AD_REMOVED = "adremove";
	public static readonly string FULL_SPEED = "fullspeed";

	public static readonly string GOLD = "gold";
	public static readonly string MEAT = "meat";
	public static readonly string IRON = "iron";
	public static readonly string EGG = "egg";
	public static readonly string GEM = "gem";

	public static readonly string DISTANCE = "highdist";
	public static readonly string LAIR_DISTANCE = "lairhighdist";
	public static readonly string STARTING_POINT = "startpoint";
	public static readonly string FALLBACK = "fallback";
	public static readonly string NUMBER_OF_BOSS = "numberofboss";

	public static readonly string HERO_LEVEL = "level";
	/// <summary>
	/// Weapon-related keys get an index appended, e.g. WEAPON_ROOM+5 gives "weaponroom5", the room
	/// flag for slot 5.
	/// </summary>
	public static readonly string HERO_EQUIP_WEAPON = "heroequipweapon";
	public static readonly string HERO_LOOK = "herolook";
	/// <summary>
	/// Another one-letter prefix; any other key beginning with "h" plus digits could collide with
	/// it.
	/// </summary>
	public static readonly string HERO_LOOK_UNLOCK = "h";
	public static readonly string SKILL_LEVEL = "skilllevel";
	public static readonly string ABILITY = "heroabil";
	public static readonly string AWAKENING = "awakening";

	public static readonly string GUARDIAN_LOOK = "guardianlook";
	public static readonly string GUARDIAN_UNLOCK = "guardianunlocked";
	public static readonly string COSTUME_UP = "costumeup";

	public static readonly string WEAPON_ROOM = "weaponroom";
	public static readonly string WEAPON_TYPE = "weapontype";
	public static readonly string WEAPON_LOOK = "weaponlook";
	public static readonly string WEAPON_LEVEL = "weaponlvl";
	public static readonly string WEAPON_PLUS = "weaponplus";
	public static readonly string WEAPON_TRAIT = "weapontrait";
	/// <summary>
	/// This one-letter prefix is followed by type, look and plus with no separators, so keys from
	/// different weapons may read the same.
	/// </summary>
	public static readonly string WEAPON_FORGED = "f";

	/** Integer value for misceleneous. */
	public static readonly string MISC_QUANT = "miscquant";
	/** (Expedition)Increasing hero's damage in exchange for meat. */
	public static readonly string MEAT_WEAPON_ATK = "meatweaponatk";
	/** (Expedition)Making crew stronger in exchange for meat. */
	public static readonly string MEAT_MERC_ATK = "meatmercatk";
	/** (Expedition)Extra chance to get a critical hit. This will compensate about 0.01(1%) of critical hit rate when hero levels up. */
	public static readonly string MEAT_SLASH_CRITICAL = "meatslashcritical";
	/** (Expedition)Magic attack increased. */
	public static readonly string MEAT_MAGIC_ATK = "meatmagicatk";
	/** (Expedition)Increasing chance to get a lucky strike. */
	public static readonly string MEAT_LUCKY = "meatlucky";
	/** (Expedition)Increasing gold rewards when defeated a monster in return of meat. */
	public static readonly string MEAT_GOLD = "meatgold";
	/** Decreasing hero's enhancement cost. */
	public static readonly string MEAT_HERO_COST = "meatherocost";
	/** Decreasing crew's enhancement cost. */
	public static readonly string MEAT_MERC_COST = "meatmerccost";
	/** Decreasing magic's upgrade cost. */
	public static readonly string MEAT_MAGIC_COST = "meatmagiccost";
	/** How many potion left */
	public static readonly string MEAT_POTION_Q = "meatpotionq";
	/** Monster's Health Point */
	public static readonly string MEAT_MONTER_HP = "meatmonsterhp";
	/** Boss' Health Point */
	public static readonly string MEAT_BOSS_HP = "meatbosshp";

	public static readonly string QUEST_PROGRESS = "monsterkill";
	public static readonly string QUEST_BTN_PRESSED = "numofmonsterkillbtnpressed";
	/** major ETC */
	public static readonly string TODAY_PLAY_TIME = "todayplaytime";
	public static readonly string FIRST_PLAY_TIME = "firstplaytime";
	public static readonly string GK_GUARDIANSHIP_TIME = "gkguardian";
	public static readonly string EXIT_TIME = "exittime";
	/** Order of the meat upgrades in the cloud save (csGooglePlay). */
	public enum MEAT_INDEX { MEAT_WEAPON_ATK = 0, MEAT_MERC_ATK, MEAT_SLASH_CRITICAL, MEAT_MAGIC_ATK, MEAT_LUCKY, MEAT_GOLD, MEAT_HERO_COST, MEAT_MAGIC_COST, MEAT_POTION_Q, MEAT_MERC_COST, MEAT_MONTER_HP, MEAT_BOSS_HP }
}
