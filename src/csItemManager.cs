/*
 * Tracks the hit-point potion count, key count and a guardian toggle, and rolls the loot given
 * when a key is used. Potions and keys live only in fields, while iron and eggs are read from
 * csData, incremented and written back. Awake sets the singleton and finds the player, whose stats
 * and heal method the potion logic uses; Start then draws the potion label.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;



public class csItemManager : MonoBehaviour
{
    public UISprite guardianSpr;

    public UILabel hpPotionQLbl;
    public UILabel keyQLbl;



    private csPlayer playerSc;

    /// <summary>
    /// Shown to the player as a green or red dot sprite; AutomatedPotion does nothing while it is
    /// false.
    /// </summary>
    private bool guardianEnabled;

    /// <summary>
    /// Set when a gem drops and cleared 10 seconds later by NoDropGem, so at most one gem drops per
    /// 10-second window.
    /// </summary>
    private bool DidDropGem;



    private const string setSpriteStr = "SetSprite";
    private const string ironSpriteName = "iron";
    private const string jaruSpriteName = "jaru";
    private const string potionSpriteName = "itm_141";
    private const string gemSpriteName = "redgem";
    private const string eggSprite = "egg";
    /// <summary>
    /// The method name passed to Invoke; it must match NoDropGem exactly.
    /// </summary>
    private const string dropGemStr = "NoDropGem";

    private int numOfHPPotion;
    /// <summary>
    /// Cap on numOfHPPotion, raised by SetPotionLimit.
    /// </summary>
    private int potionLimit = 10;
    private int numOfKey;



    private static csItemManager inst;

    public bool GuardianEnabled { get { return guardianEnabled; } }

    public static csItemManager Inst { get { return inst; } }



    private void Awake ()
    {
        inst = this;

        playerSc = FindObjectOfType<csPlayer>();
    }

    private void Start ()
    {
        PotionUpdate();
    }

    public void TurnOnGuardian()
    {
        guardianEnabled = true;
        guardianSpr.spriteName = "greendot";
    }

    public void TurnOffGuardian()
    {
        guardianEnabled = false;
        guardianSpr.spriteName = "reddot";
    }

    /// <summary>
    /// Uses one potion when current HP falls below (1 - rate) of max HP. With no rebirth bonus the
    /// rate is 0.25, so at a max HP of 200 a potion is used below 150. A larger bonus lowers this
    /// threshold.
    /// </summary>
    public void AutomatedPotion()
    {
        if (!guardianEnabled) { return; }

        float rate = 0.25f + csRebirthManager.Inst.PotionHealIncFactor;

        if (playerSc.statSc.CHP < playerSc.statSc.MHP * (1 - rate)
            && numOfHPPotion > 0)
        { UsePotion(); }
    }

    public void SetPotionLimit()
    {
        // Adds one slot per 100 levels: level 250 gives 10 + floor(2.5) = 12. The cap of 20 is
        // reached at level 1000.
        potionLimit = 10 + Mathf.FloorToInt(csHeroManager.Inst.playerSc.statSc.LEVEL / 100f);

        if (potionLimit >= 20) { potionLimit = 20; }

        PotionUpdate();
    }

    public void UsePotion()
    {
        // No potion is spent once the game is over.
        if (csGameController.Inst.gState == csGameController.GAME_STATE.OVER) { return; }

        if (numOfHPPotion <= 0)
        {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        // The potion is removed before healing, and the heal uses the same rate as the auto-use
        // threshold.
        TakeOutHPpotion();

        float rate = 0.25f + csRebirthManager.Inst.PotionHealIncFactor;
        playerSc.HealPotion(rate);
    }

    public void AddKey()
    {
        numOfKey++;
        keyQLbl.text = numOfKey.ToString();
    }

    /// <summary>
    /// Outside the dungeon a key is spent, and sound 17 plays with no key to spend. Inside the
    /// dungeon no key is needed. In both paths that are not refused, the object is hidden and loot
    /// is rolled at its position.
    /// </summary>
    public void UseKey(Transform tf)
    {
        if (!csData.Inst.IntoDungeon)
        {
            if (numOfKey <= 0)
            {
                csGameController.Inst.PlaySound(17);
                return;
            }

            numOfKey--;
            keyQLbl.text = numOfKey.ToString();

            csGameController.Inst.PlaySound(16);
        }
        else
        { csGameController.Inst.PlaySound(21); }

        GameObject obj = tf.gameObject;
        obj.SetActive(false);

        Rooting(tf.position);
    }

    /// <summary>
    /// One roll in [0, 1] picks the reward. In the dungeon it is a potion below 0.95 and otherwise
    /// an egg. Outside, the thresholds depend on whether the stored Gem count exceeds 75. For
    /// example, a roll of 0.9 with 80 gems falls in the potion band from 0.81 to 0.99.
    /// </summary>
    public void Rooting(Vector3 pos)
    {
        float rate = Random.Range(0f, 1f);

        if (csData.Inst.IntoDungeon)
        {
            if (rate < 0.95f)
            {
                csHUDManager.Inst.HUDUpdate(pos, potionSpriteName);
                AddHPpotion();
            }
            else
            {
                csHUDManager.Inst.HUDUpdate(pos, eggSprite);
                AddEgg();
            }
        }
        else
        {
            if (csData.Inst.Gem > 75)
            {
                if (rate < 0.45f)     // 45%
                {
                    csHUDManager.Inst.HUDUpdate(pos, ironSpriteName);
                    AddIron();
                }
                else if (rate < 0.81f)        // 36%
                {
                    csHUDManager.Inst.HUDUpdate(pos, jaruSpriteName);
                    AddItem();
                }
                else if (rate < 0.99f)        // 18%
                {
                    csHUDManager.Inst.HUDUpdate(pos, potionSpriteName);
                    AddHPpotion();
                }
                else                        // 1%
                {
                    // Falls back to a misc item while offline or within 10 seconds of the last
                    // gem. Otherwise it awards 1 currency unit through csTapjoy.
                    if (!DidDropGem && csInternet.isConnected)
                    {
                        DidDropGem = true;
                        csHUDManager.Inst.HUDUpdate(pos, gemSpriteName);
                        csTapjoy.Inst.AwardCurrency(1);
                        Invoke(dropGemStr, 10f);
                    }
                    else
                    {
                        csHUDManager.Inst.HUDUpdate(pos, jaruSpriteName);
                        AddItem();
                    }
                }
            }
            else
            {
                if (rate < 0.45f)     // 45%
                {
                    csHUDManager.Inst.HUDUpdate(pos, ironSpriteName);
                    AddIron();
                }
                else if (rate < 0.82f)        // 37%
                {
                    csHUDManager.Inst.HUDUpdate(pos, jaruSpriteName);
                    AddItem();
                }
                else if (rate < 0.982f)        // 16.2%
                {
                    csHUDManager.Inst.HUDUpdate(pos, potionSpriteName);
                    AddHPpotion();
                }
                else                        // 1.8%
                {
                    if (!DidDropGem && csInternet.isConnected)
                    {
                        DidDropGem = true;
                        csHUDManager.Inst.HUDUpdate(pos, gemSpriteName);
                        csTapjoy.Inst.AwardCurrency(1);
                        Invoke(dropGemStr, 10f);
                    }
                    else
                    {
                        csHUDManager.Inst.HUDUpdate(pos, jaruSpriteName);
                        AddItem();
                    }
                }
            }
        }
    }

    private void NoDropGem()
    {
        DidDropGem = false;
    }



    /// <summary>
    /// Weighted tiers of misc ids, using integer Random.Range with an exclusive upper bound: 0 to 9
    /// at 39%, 10 to 16 at 29.5%, 17 to 21 at 20%, 22 to 24 at 10.5%, and 25 to 27 at 1%.
    /// </summary>
    private void AddItem()
    {
        float rate = Random.Range(0f, 1f);

        if (rate < 0.39f)
        {
            csLookManager.Inst.AddMisc(Random.Range(0, 10));
        }
        else if (rate < 0.685f)
        {
            csLookManager.Inst.AddMisc(Random.Range(10, 17));
        }
        else if (rate < 0.885f)
        {
            csLookManager.Inst.AddMisc(Random.Range(17, 22));
        }
        else if (rate < 0.99)
        {
            csLookManager.Inst.AddMisc(Random.Range(22, 25));
        }
        else
        {
            csLookManager.Inst.AddMisc(Random.Range(25, 28));
        }
    }

    private void AddIron()
    {
        int count = csData.Inst.GetInt(csWords.IRON);
        count++;
        csData.Inst.Set(csWords.IRON, count);

        // The updated count is pushed so the weapon manager's display matches the stored value.
        csWeaponManager.Inst.IronQ(count);
    }

    private void AddEgg()
    {
        int count = csData.Inst.GetInt(csWords.EGG);
        count++;
        csData.Inst.Set(csWords.EGG, count);

        csLookManager.Inst.EggUpdate(count);
        // After the stored count is updated, this updates the egg display and calls EggMeatChanger
        // with false.
        csGameController.Inst.EggMeatChanger(false);
    }

    private void AddHPpotion()
    {
        // At the limit the pickup is dropped silently, even though Rooting has already shown its
        // HUD icon.
        if (numOfHPPotion >= potionLimit)
        { return; }

        numOfHPPotion++;
        PotionUpdate();
    }

    private void TakeOutHPpotion()
    {
        if (numOfHPPotion <= 0)
        { return; }

        numOfHPPotion--;

        PotionUpdate();
    }

    private void PotionUpdate()
    {
        // Shows count over limit, for example "3/12".
        hpPotionQLbl.text = numOfHPPotion + "/" + potionLimit;
    }
}
