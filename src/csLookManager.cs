/*
 * Drives the hero and mercenary costume screens. It loads material counts and equipped looks from
 * csData, lays out unlocked looks in a six-column grid of pooled templates, and handles equipping
 * looks, upgrading them with eggs, and unlocking the hero's looks by spending materials. It also
 * runs the bbobki box draw: the iron branch spends iron on a random class and look, shows the
 * result, and sets an iron or red gem reward that ReopenBbokiBox later pays out. Each forward
 * event flips walkNum between 1 and -1, which swaps every hero sprite between its two walk frames
 * and moves the weapons to match. The selected template (itmTmplt) and the selected hero look
 * (heroLook) carry state between the UI handlers.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class csLookManager : MonoBehaviour
{
    public UILabel explainLbl;
    public UILabel makeLbl;
    public UILabel npcExplainLbl;
    public UILabel typeLbl;
    public UILabel bbobkiExplainLbl;
    public UILabel rewardLbl;
    public UILabel eggLbl;
    public UILabel eggDisplLbl;
    public UILabel[] miscQuantLbls;

    public UISprite heroSpr;
    public UISprite bbobkiSpr;
    public UISprite rewardSpr;
    public UISprite[] heroSprs;

    public tk2dSprite[] heroLooks;

    public GameObject miscIcon;
    public GameObject bbobkiConfirmBtn;
    public GameObject bbobkiOkBtn;
    public GameObject newGo;

    public Transform itemInDplBx;
    public Transform highLightTf;
    public Transform equipLblTf;

    public ParticleSystem bbokiFlash;

    private WEAPON_TYPE weaponType;
    private CLASS_TYPE classType;
    /// <summary>
    /// SetLookEffect computes these look bonuses. They are held in the anti-cheat library's
    /// obscured types and read back through the int and float properties below by implicit
    /// conversion.
    /// </summary>
    private ObscuredInt heroLCKIncreaseFactor;
    private ObscuredInt mercTPADecreaseFactor;

    private ObscuredFloat heroHPIncreaseFactor;
    private ObscuredFloat magicATKIncreaseFactor;
    private ObscuredFloat weaponATKIncreaseFactor;
    private ObscuredFloat goldIncreaseFactor;
    private ObscuredFloat monHPDecreaseFactor;

    [HideInInspector]
    public bool shootIceBall;
    /// <summary>
    /// Index of the hero look chosen with Select; -1 means none is chosen, and Combine then returns
    /// at once.
    /// </summary>
    private int heroLook = -1;
    /// <summary>
    /// Sprite-name suffixes for the two walk frames. They equal "_" + walkNum for walkNum 1 and -1,
    /// which is the form SetLook builds.
    /// </summary>
    private const string str1 = "_1";
    private const string str2 = "_-1";
    private csLookTemplate itmTmplt;
    /// <summary>
    /// One pooled template per look index, filled in SettingInAdvance; ArrangeItem relies on entry
    /// i being look i.
    /// </summary>
    private BetterList<csLookTemplate> itmTemplates = new BetterList<csLookTemplate>();
    /// <summary>
    /// Owned count of each material, loaded in Awake. Changes stay in memory until SaveMisc writes
    /// them back.
    /// </summary>
    private ObscuredInt[] miscItemQuant = new ObscuredInt[28];
    /// <summary>
    /// Current walk frame, toggled between 1 and -1 by OnFoward.
    /// </summary>
    private int walkNum = 1;
    /// <summary>
    /// Sprite base name for each class: the lower-case class name plus the look id, set by SetLook.
    /// </summary>
    private string[] walkNames = new string[(int)CLASS_TYPE.END];
    /// <summary>
    /// Weapon local offsets for walk frame 1 and walk frame -1 respectively.
    /// </summary>
    private readonly Vector3 vec1 = new Vector2(-0.056f, 0.222f);
    private readonly Vector3 vec2 = new Vector3(-0.250f, 0.222f);

    private static csLookManager inst;

    public int HeroLCKIncFactor { get { return heroLCKIncreaseFactor; } }
    public int MercTPADecFactor { get { return mercTPADecreaseFactor; } }

    public float HeroHPIncFactor { get { return heroHPIncreaseFactor; } }
    public float MagicATKIncFactor { get { return magicATKIncreaseFactor; } }
    public float WpnATKIncFactor { get { return weaponATKIncreaseFactor; } }
    public float GoldIncreaseFactor { get { return goldIncreaseFactor; } }
    public float MonHPDecreaseFactor { get { return monHPDecreaseFactor; } }
    public ObscuredInt[] MiscItemQuant { get { return miscItemQuant; } }

    public static csLookManager Inst { get { return inst; } }

    void Awake()
    {
        // Publishes the instance before any Start runs, so other scripts can reach it through
        // Inst. This Awake reads csData.Inst, which must already be set.
        inst = this;

        for (int i = 0; i < miscItemQuant.Length; ++i)
            miscItemQuant[i] = csData.Inst.GetInt(csWords.MISC_QUANT + i);
    }

    void Start()
    {
        // Runs before listening starts, so walkNames is filled before the first forward event uses
        // it.
        SetLook();
        SettingInAdvance();
        csEventManager.Inst.StartListening(csGameController.forwardEvent, OnFoward);
        EggUpdate(csData.Inst.GetInt(csWords.EGG));
    }

    public void EggUpdate(int num)
    {
        eggDisplLbl.text = num.ToString("n0");
    }

    void OnFoward()
    {
        // In battery-save mode the walk animation stays on its current frame.
        if (csData.Inst.isBatterySave)
            return;

        // Flips 1 to -1 and back; the switch then picks the matching sprite suffix and weapon
        // offset for every hero.
        walkNum = walkNum * (-1);

        switch (walkNum)
        {
            case 1:
                for (int i = 0; i < heroLooks.Length; ++i)
                {
                    heroLooks[i].SetSprite(walkNames[i] + str1);

                    if (csHeroManager.Inst.weaponScs[i].isActiveAndEnabled)
                        csHeroManager.Inst.weaponScs[i].WeaponTf.localPosition = vec1;
                }
                break;

            case -1:
                for (int i = 0; i < heroLooks.Length; ++i)
                {
                    heroLooks[i].SetSprite(walkNames[i] + str2);

                    if (csHeroManager.Inst.weaponScs[i].isActiveAndEnabled)
                        csHeroManager.Inst.weaponScs[i].WeaponTf.localPosition = vec2;
                }
                break;
        }
    }

    void SettingInAdvance()
    {
        // Builds numberOfMerc templates, one per look index, from pool slot 1 and parents each to
        // the grid container.
        for (int i = 0; i < csData.numberOfMerc; ++i)
        {
            Transform tf = csObjectPool.Inst.GetTemplate(1);
            tf.parent = itemInDplBx;
            tf.localScale = Vector3.one;

            csLookTemplate csit = tf.GetComponent<csLookTemplate>();
            itmTemplates.Add(csit);

            UIButton uibt = tf.GetComponent<UIButton>();
            // NGUI resolves SelectLook by name, and its single parameter is this template, so a
            // click selects exactly its own icon.
            EventDelegate ed = new EventDelegate(this, "SelectLook");
            EventDelegate.Parameter ep = new EventDelegate.Parameter();
            ep.obj = csit;
            ep.expectedType = typeof(csLookTemplate);
            ed.parameters[0] = ep;

            EventDelegate.Add(uibt.onClick, ed);
        }

        // All templates start hidden; ArrangeItem shows the unlocked ones.
        foreach (csLookTemplate csit in itmTemplates)
            csit.gameObject.SetActive(false);
    }

    public void SetBbokiType(GameObject go)
    {
        // The button's name holds the class number, so it must be a plain integer or int.Parse
        // throws.
        int id = int.Parse(go.name);
        classType = (CLASS_TYPE)id;
        csGameController.Inst.EggMeatChanger(false);
    }

    /// <summary>
    /// Rebuilds the grid for classType. It refreshes the iron display and the weapon label, hides
    /// every template, then shows only the looks unlocked for this class, in index order.
    /// </summary>
    public void ArrangeItem()
    {
        int iron = csData.Inst.GetInt(csWords.IRON);
        csWeaponManager.Inst.IronUpdate(iron);
        int cType = (int)classType;
        typeLbl.text = csInfo.Inst.GetWhosWeapon(cType);

        for (int i = 0; i < itmTemplates.size; ++i)
            itmTemplates[i].gameObject.SetActive(false);

        int num = 0;
        int x = 0, y = 0;
        int equippedLook = csData.Inst.GetInt(csWords.HERO_LOOK + cType);

        for (int i = 0; i < csData.numberOfMerc; ++i)
        {
            // Locked looks take no grid cell, so positions close up. For example, with looks 0 and
            // 2 unlocked and look 1 locked, look 2 sits at x 70.
            bool unlock = csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + cType + i);

            if (!unlock)
                continue;

            itmTemplates[i].SetIcon(cType, i);
            itmTemplates[i].TmpltTf.localPosition = new Vector2(x, y);
            itmTemplates[i].gameObject.SetActive(true);

            // The equipped look gets the equip marker and becomes the selection, which also moves
            // the highlight onto it.
            if (equippedLook == i)
            {
                SetEquipper(itmTemplates[i].TmpltTf);
                SelectLook(itmTemplates[i]);
            }

            AdjustCoordinate(ref num, ref x, ref y);
        }
    }

    void SetHighlight(Transform tf)
    {
        highLightTf.parent = tf;
        highLightTf.localPosition = Vector3.zero;
        highLightTf.localScale = Vector3.one;
        highLightTf.gameObject.SetActive(true);
    }

    void SetEquipper(Transform tf)
    {
        equipLblTf.parent = tf;
        equipLblTf.localPosition = Vector3.zero;
        equipLblTf.localScale = Vector3.one;
        equipLblTf.gameObject.SetActive(true);
    }

    /// <summary>
    /// Advances a six-column grid with 70-unit spacing. After the sixth icon, num is 6 and x has
    /// reached 420; x is then reset to 0 and y drops to -70 for the next row.
    /// </summary>
    void AdjustCoordinate(ref int num, ref int x, ref int y)
    {
        int resetValue = 0;
        int numCoord = 6;

        num += 1;
        x += 70;

        if (num % numCoord == 0)
        {
            y -= 70;
            x = resetValue;
        }
    }

    /// <summary>
    /// Saves the selected template's look as the class's equipped look and redraws its sprites. It
    /// does nothing if the class is at level 0 or that look is already equipped.
    /// </summary>
    public void Equip()
    {
        int type = (int)classType;
        int level = csData.Inst.GetInt(csWords.HERO_LEVEL + type);
        if (level == 0)
            return;

        int look = csData.Inst.GetInt(csWords.HERO_LOOK + type);
        if (look == itmTmplt.EssentialID)
            return;

        SetEquipper(itmTmplt.TmpltTf);

        csData.Inst.Set(csWords.HERO_LOOK + type, itmTmplt.EssentialID);
        SetLook(type, itmTmplt.EssentialID);
        csGameController.Inst.PlaySound(5);
    }

    /// <summary>
    /// Spends eggs to raise the selected look's Up by one. The new Up is stored under COSTUME_UP
    /// with the class and look id, where SetIcon reads it back.
    /// </summary>
    public void StrengthenCostume()
    {
        if (itmTmplt == null)
            return;

        int egg = csData.Inst.GetInt(csWords.EGG);
        int eggRequired = GetEggRequired();

        // With too few eggs, the denial message and sound play and nothing changes.
        if (eggRequired > egg)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_EGG);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        egg -= eggRequired;
        EggUpdate(egg);
        csData.Inst.Set(csWords.EGG, egg);

        itmTmplt.Up += 1;
        csData.Inst.Set(csWords.COSTUME_UP + (int)classType + itmTmplt.EssentialID, itmTmplt.Up);
        // Selecting again refreshes the bonus text and the next cost, which grows with Up.
        SelectLook(itmTmplt);
    }

    /// <summary>
    /// Makes csit the selection used by StrengthenCostume and Equip. It fills the info label with
    /// the grade and trait and, once the look is upgraded, an attack bonus of Up percent inside
    /// yellow NGUI colour tags.
    /// </summary>
    public void SelectLook(csLookTemplate csit)
    {
        itmTmplt = csit;
        npcExplainLbl.text = csInfo.Inst.GetMercGradeLabelColor(itmTmplt.EssentialID);
        npcExplainLbl.text += "\r\n" + csInfo.Inst.GetMercTraitString(itmTmplt.EssentialID);

        if (itmTmplt.Up > 0)
        {
            // Uses English text when the current language is English, otherwise the non-English
            // label.
            npcExplainLbl.text += Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? ("[FFFF00], atk+") : ("[FFFF00], 공격력+");
            npcExplainLbl.text += itmTmplt.Up + "%[-]";
        }

        // Shows the egg cost of the next upgrade.
        eggLbl.text = GetEggRequired().ToString();
        SetHighlight(itmTmplt.TmpltTf);
    }

    /// <summary>
    /// Cost is the look's base cost plus Up divided by (2 - 0.1 × class number), rounded. Int Up
    /// over a float divisor gives float division. For example, Up 10 for class 5 gives 10 / 1.5 =
    /// 6.67, which rounds to 7 extra eggs.
    /// </summary>
    int GetEggRequired()
    {
        return csInfo.Inst.GetMercBasicCostumeUp(itmTmplt.EssentialID) + Mathf.RoundToInt(itmTmplt.Up / (2f - 0.1f * (int)classType));
    }

    /// <summary>
    /// Box draw. The GameObject's name selects the payment: 1 goes through csGoldenChest.SpendGem,
    /// and any other value pays iron and draws a look here.
    /// </summary>
    public void Vote(GameObject go)
    {
        int type = int.Parse(go.name);

        if (type == 1)
            csGoldenChest.Inst.SpendGem(11);
        else
        {
            int iron = csData.Inst.GetInt(csWords.IRON);
            int neededIron = csData.Inst.IronForMercenary;
            
            // Not enough iron: deny and spend nothing.
            if (neededIron > iron)
            {
                csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_IRON);
                csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                return;
            }

            iron -= neededIron;
            // IronQ receives the new total after the cost is taken.
            csWeaponManager.Inst.IronQ(iron);

            int lookId = 0;
            // Random.Range with int arguments excludes the upper bound, so classId is 1 to 7.
            int classId = Random.Range(1, (int)CLASS_TYPE.END);
            // Rolls the grade: below 0.6 is common, below 0.95 is uncommon, anything else is rare,
            // which is about 60, 35 and 5 percent.
            float percent = Random.Range(0f, 1f);

            // Picks any integer from the list's first entry to its last entry inclusive. The + 1
            // is needed because the int Range excludes its upper bound.
            if (percent < 0.6f)
                lookId = Random.Range(csInfo.Inst.CommonList[0], csInfo.Inst.CommonList[csInfo.Inst.CommonList.Count - 1] + 1);

            else if (percent < 0.950f)
                lookId = Random.Range(csInfo.Inst.UncommonList[0], csInfo.Inst.UncommonList[csInfo.Inst.UncommonList.Count - 1] + 1);

            else
                lookId = Random.Range(csInfo.Inst.RareList[0], csInfo.Inst.RareList[csInfo.Inst.RareList.Count - 1] + 1);

            // Read before the unlock is written below, so VoteEnd learns whether the look was
            // already owned.
            bool unlock = csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + classId + lookId);
            Color col = csInfo.Inst.GetMercGradeColor(lookId);
            // Tints the flash with the grade colour at a fixed alpha of 0.375.
            bbokiFlash.startColor = new Color(col.r, col.g, col.b, 0.375f);
            bbokiFlash.Play();

            bbobkiConfirmBtn.SetActive(false);

            // Sprite name of the drawn look: the lower-case class name followed by the look id.
            string look = ((CLASS_TYPE)classId).ToString().ToLower() + lookId;
            string spec = csInfo.Inst.GetWhosWeapon(classId);
            spec += "\r\n" + csInfo.Inst.GetMercGradeLabelColor(lookId);
            spec += "\r\n" + csInfo.Inst.GetMercTraitString(lookId);

            // The coroutine runs up to its first yield now and finishes a second later. By then
            // the unlock below is saved, so its ArrangeItem includes the new look.
            StartCoroutine(VoteEnd(unlock, csData.Inst.GetMercStar(lookId), look, spec));

            if (!unlock)
            {
                csData.Inst.Set(csWords.HERO_LOOK_UNLOCK + classId + lookId, true);
                // Bestiary key example: classId 3 and lookId 12 give 3120.
                int bestiaryPage = classId * 1000 + lookId * 10;
                csGameController.Inst.SetWhitePageInMercBestiary(bestiaryPage);
            }

            csGameController.Inst.PlaySound(5);
        }
    }

    /// <summary>
    /// Reveals the drawn look after one second and sets the reward. A repeat, or any draw while
    /// offline, gives iron by star: 2 gives 10, 3 gives 20, 4 gives 30, 5 gives 50, and any other
    /// star gives 5. A new look while online gives 1 red gem and shows newGo.
    /// </summary>
    public System.Collections.IEnumerator VoteEnd(bool alreadyOwned, int star, string look, string spec)
    {
        csAchievement.Inst.AddCostume();
        yield return new WaitForSeconds(1f);

        bbobkiSpr.spriteName = look;
        bbobkiExplainLbl.text = spec;
        bbobkiOkBtn.SetActive(true);

        ArrangeItem();

        if (alreadyOwned || !csInternet.isConnected)
        {
            switch (star)
            {
                default:
                    rewardLbl.text = "5";
                    break;

                case 2:
                    rewardLbl.text = "10";
                    break;

                case 3:
                    rewardLbl.text = "20";
                    break;

                case 4:
                    rewardLbl.text = "30";
                    break;

                case 5:
                    rewardLbl.text = "50";
                    break;
            }
            rewardSpr.spriteName = "iron";
        }
        else
        {
            newGo.SetActive(true);
            rewardLbl.text = "1";
            rewardSpr.spriteName = "redgem";
        }

        csGameController.Inst.PlaySound(18);
    }

    /// <summary>
    /// Resets the box panel for another draw, then pays out the reward VoteEnd showed. The amount
    /// is read from rewardLbl and the currency from rewardSpr's sprite name.
    /// </summary>
    public void ReopenBbokiBox(GameObject go)
    {
        int id = int.Parse(go.name);
        bbobkiConfirmBtn.SetActive(true);
        bbobkiOkBtn.SetActive(false);
        newGo.SetActive(false);
        bbobkiSpr.spriteName = "empty";

        // Name 0 is the iron box and any other name the gem box, matching OpenBbokiBox.
        if (id == 0)
            bbobkiExplainLbl.text = Linguist.Inst.GetString(StringUID.COMMON_RARE);
        else
            bbobkiExplainLbl.text = Linguist.Inst.GetString(StringUID.RARE_REGEND);

        Transform tf = rewardSpr.transform;

        if (rewardSpr.spriteName.Equals("iron"))
        {
            // Iron is added to the stored total and the label refreshed; the counter animation
            // starts from rewardSpr's position.
            int n = int.Parse(rewardLbl.text);
            StartCoroutine(csDailyReward.Inst.GenerateETC(n, tf, 3));
            n += csData.Inst.GetInt(csWords.IRON);
            csData.Inst.Set(csWords.IRON, n);
            csWeaponManager.Inst.IronLabelUpdate(n);
        }
        else if (rewardSpr.spriteName.Equals("redgem"))
        {
            int n = int.Parse(rewardLbl.text);
            // Red gems are granted through csTapjoy rather than stored in csData.
            csTapjoy.Inst.AwardCurrency(n);
            StartCoroutine(csDailyReward.Inst.GenerateETC(n, tf, 1));
        }
    }

    /// <summary>
    /// Opens panel go1 for the box named by go0. It slides go1 to local y 0 with a spring ease and
    /// stores the box number in go1's name, the form the name-reading handlers here parse.
    /// </summary>
    public void OpenBbokiBox(GameObject go0, GameObject go1, UISprite ironSpr, UILabel priceLbl)
    {
        go1.SetActive(true);
        csGameController.Inst.PlaySound((int)csGameController.SOUND.CLICK);
        int id = int.Parse(go0.name);

        // Cancels any running tween on go1 so repeated clicks don't stack moves.
        LeanTween.cancel(go1);
        LeanTween.moveLocalY(go1, 0f, 0.5f).setEase(LeanTweenType.easeSpring);

        go1.name = id.ToString();

        // Box 0 costs IronForMercenary iron; any other box costs GemForMercenary red gems.
        if (id == 0)
        {
            ironSpr.spriteName = "iron";
            priceLbl.text = csData.Inst.IronForMercenary.ToString();
            bbobkiExplainLbl.text = Linguist.Inst.GetString(StringUID.COMMON_RARE);
        }
        else
        {
            ironSpr.spriteName = "redgem";
            priceLbl.text = csData.Inst.GemForMercenary.ToString();
            bbobkiExplainLbl.text = Linguist.Inst.GetString(StringUID.RARE_REGEND);
        }
    }

    /// <summary>
    /// Applies each hero's stored look, indexed by class number.
    /// </summary>
    void SetLook()
    {
        for (int i = 0; i < heroLooks.Length; ++i)
        {
            int look = csData.Inst.GetInt(csWords.HERO_LOOK + i);
            SetLook(i, look);
        }
    }

    /// <summary>
    /// Sets the look for class id. It stores the sprite base name, draws the current walk frame,
    /// aligns the weapon to that frame and updates the portrait; only class 0 also updates heroSpr.
    /// For example, look 3 in walk frame -1 draws the lower-case class name plus "3_-1".
    /// </summary>
    public void SetLook(int id, int look)
    {
        walkNames[id] = ((CLASS_TYPE)id).ToString().ToLower() + look;

        if (csHeroManager.Inst.weaponScs[id].isActiveAndEnabled)
            csHeroManager.Inst.weaponScs[id].WeaponTf.localPosition = (walkNum == 1) ? vec1 : vec2;

        heroLooks[id].SetSprite(walkNames[id] + "_" + walkNum);

        if (id == 0)
            heroSpr.spriteName = "hero" + look;

        heroSprs[id].spriteName = ((CLASS_TYPE)id).ToString().ToLower() + look;
    }

    /// <summary>
    /// Neutral values: multipliers of 1, additive bonuses of 0, and no ice ball.
    /// </summary>
    void InitLookEffect()
    {
        shootIceBall = false;
        heroLCKIncreaseFactor = 0;
        heroHPIncreaseFactor = 1f;
        magicATKIncreaseFactor = 1f;
        weaponATKIncreaseFactor = 1f;
        mercTPADecreaseFactor = 0;
        goldIncreaseFactor = 1f;
        monHPDecreaseFactor = 1f;
    }

    /// <summary>
    /// Recomputes look bonuses from the stored looks, then has the skill, hero and player scripts
    /// recalculate the stats that read them.
    /// </summary>
    public void SetLookEffect()
    {
        // Reset first, so a bonus from a previously equipped look doesn't remain.
        InitLookEffect();

        for (int i = 0; i < heroLooks.Length; ++i)
        {
            int look = csData.Inst.GetInt(csWords.HERO_LOOK + i);

            // Only index 0's look carries a bonus; the other heroes are skipped.
            if (i != 0)
                continue;

            // Look 6, any id above 8 and any negative id leave every bonus neutral.
            if (look == 0) heroLCKIncreaseFactor = 5;
            else if (look == 1) heroHPIncreaseFactor = 1.3f;
            else if (look == 2) magicATKIncreaseFactor = 1.5f;
            else if (look == 3) weaponATKIncreaseFactor = 1.25f;
            else if (look == 4) mercTPADecreaseFactor = 1;
            else if (look == 5) shootIceBall = true;
            else if (look == 7) goldIncreaseFactor = 1.5f;
            else if (look == 8) monHPDecreaseFactor = 0.7f;
        }
        
        csSkillManager.Inst.SetAndDisplayStat();
        csHeroManager.Inst.SetNPCATKNum();
        csHeroManager.Inst.statScs[0].SetLucky();
        csHeroManager.Inst.playerSc.LuckUpdate();
    }

    /// <summary>
    /// Stores the weapon type from the button name and shows plain owned counts before Select
    /// updates them.
    /// </summary>
    public void SetType(GameObject go)
    {
        int n = int.Parse(go.name);
        weaponType = (WEAPON_TYPE)n;

        for (int i = 0; i < miscQuantLbls.Length; ++i)
        {
            miscQuantLbls[i].text = miscItemQuant[i].ToString();
            miscQuantLbls[i].color = Color.white;
        }
        // Select last, so a locked look keeps its owned/required counts in green and red.
        Select(go);
    }

    /// <summary>
    /// Clears the selection and hides the highlight and equip markers. After this,
    /// StrengthenCostume does nothing until a look is selected.
    /// </summary>
    public void Init()
    {
        itmTmplt = null;
        highLightTf.gameObject.SetActive(false);
        equipLblTf.gameObject.SetActive(false);
        bbobkiExplainLbl.text = string.Empty;
    }

    /// <summary>
    /// Selects hero look go.name. The unlock state is read for class 0, so this screen covers only
    /// the first hero's looks.
    /// </summary>
    public void Select(GameObject go)
    {
        heroLook = int.Parse(go.name);
        bool unlock = csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + 0 + heroLook);
        // The button text offers equipping for an unlocked look and combining for a locked one.
        makeLbl.text = (unlock) ? csInfo.Inst.GetEquipSentence() : csInfo.Inst.GetCombineSentence();
        explainLbl.text = GetLookEffect(heroLook);
        DisplayQuantity(unlock);
    }

    /// <summary>
    /// Unlocked looks show owned counts in white. Locked looks show "owned/required", in green when
    /// enough is owned and red otherwise; for example, 3 owned of 5 shows "3/5" in red.
    /// </summary>
    void DisplayQuantity(bool unlock)
    {
        // MiscValue must give at least as many entries as there are labels, each a parsable
        // integer.
        string[] miscQuant = csInfo.Inst.MiscValue(heroLook);

        if (unlock)
        {
            for (int i = 0; i < miscQuantLbls.Length; ++i)
            {
                miscQuantLbls[i].text = miscItemQuant[i].ToString();
                miscQuantLbls[i].color = Color.white;
            }
        }
        else
        {
            for (int i = 0; i < miscQuantLbls.Length; ++i)
            {
                miscQuantLbls[i].text = miscItemQuant[i] + "/" + miscQuant[i];

                int num = int.Parse(miscQuant[i]);

                if (miscItemQuant[i] >= num)
                    miscQuantLbls[i].color = Color.green;
                else
                    miscQuantLbls[i].color = Color.red;
            }
        }
    }

    /// <summary>
    /// Equips an unlocked hero look, or unlocks a locked one by spending its materials.
    /// </summary>
    public void Combine()
    {
        if (heroLook == - 1)
            return;

        bool unlock = csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + 0 + heroLook);

        // Already unlocked: equip it on class 0, reapply sprites and bonuses, then recompute every
        // unit's stats. This order lets the stats read the new bonuses.
        if (unlock)
        {
            csData.Inst.Set(csWords.HERO_LOOK + 0, heroLook);
            SetLook();
            SetLookEffect();
            csHeroManager.Inst.SetAlltheUnitStat();
            csHeroManager.Inst.SetAlltheUnitWeaponStat();
            csHeroManager.Inst.UpdateAlltheStat();
            csGameController.Inst.PlaySound(5);
            return;
        }

        // Scroll panel of the material list, found by name; it must exist or go.transform throws.
        GameObject go = GameObject.Find("LookScrollViewPanel3");
        Transform panelTf = go.transform;

        bool noMaterial = false;
        string[] miscQuant = csInfo.Inst.MiscValue(heroLook);
        int[] required = new int[miscQuant.Length];

        for (int i = 0; i < miscQuantLbls.Length; ++i)
        {
            required[i] = int.Parse(miscQuant[i]);

            // Stops at the first short material and scrolls the list to it.
            if (miscItemQuant[i] < required[i])
            {
                int num = i - 8;
                noMaterial = true;

                // Materials up to index 8 are visible with the list at the top. Later ones scroll
                // by 60-unit rows of two items: index 11 gives num 3 and ceil(1.5) = 2 rows, so
                // clipOffset y is -120 and panel y is 120. The opposite offsets keep the clip area
                // still while the content moves.
                if (num <= 0)
                {
                    UIPanel uip = go.GetComponent<UIPanel>();
                    uip.clipOffset = Vector2.zero;
                    panelTf.localPosition = Vector2.zero;
                }
                else
                {
                    UIPanel uip = go.GetComponent<UIPanel>();
                    uip.clipOffset = Vector2.up * Mathf.CeilToInt(num * 0.5f) * -60;
                    panelTf.localPosition = Vector2.up * Mathf.CeilToInt(num * 0.5f) * 60;
                }
                break;
            }
        }

        if (noMaterial)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_MAT);
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        // There is enough of everything: subtract each requirement, save, and mark the look
        // unlocked before the UI switches to equip mode.
        for (int i = 0; i < miscQuantLbls.Length; ++i)
            miscItemQuant[i] -= required[i];

        SaveMisc();
        csData.Inst.Set(csWords.HERO_LOOK_UNLOCK + 0 + heroLook, true);
        makeLbl.text = csInfo.Inst.GetEquipSentence();
        DisplayQuantity(true);

        // The target is the child of Inner named after the look index; every material icon flies
        // there.
        GameObject backGo = GameObject.Find("Inner");
        Transform targetTf = backGo.transform.FindChild(heroLook.ToString());
        float xPos = 61f;
        float yPos = 304f;

        GameObject loGo = GameObject.Find("LookBackground");
        Transform loTf = loGo.transform;
        Debug.Log(loTf);

        // Spawns one icon per material slot, all 28, laid out two per row like the list: index 0
        // at (61, 304), 1 at (271, 304), 2 at (61, 244).
        for (int i = 0; i < miscItemQuant.Length; ++i)
        {
            GameObject miscGo = GameObject.Instantiate(miscIcon);
            UITexture miscUt = miscGo.GetComponent<UITexture>();
            Transform miscTf = miscGo.transform;
            miscTf.parent = panelTf;
            miscTf.localScale = Vector3.one;
            miscTf.localPosition = new Vector2(xPos, yPos);

            if (i % 2 == 1)
            {
                xPos= 61f;
                yPos -= 60f;
            }

            else
                xPos = 271f;

            miscUt.mainTexture = Resources.Load("Misc/misc" + i) as Texture2D;
            // Reparenting keeps the world position, so the icon stays in place while leaving the
            // clipped panel.
            miscTf.parent = loTf;

            // Each icon tweens for half a second, and MiscEnd destroys it on arrival.
            LeanTween.move(miscGo, targetTf.position, 0.5f).setOnComplete(MiscEnd).setOnCompleteParam(miscGo);
        }
        csGameController.Inst.PlaySound(18);
    }

    /// <summary>
    /// Completion callback; its parameter is the icon GameObject passed by setOnCompleteParam.
    /// </summary>
    void MiscEnd(object ob)
    {
        GameObject miscGo = (GameObject)ob;
        Destroy(miscGo);
    }

    /// <summary>
    /// AddMisc and PlusMisc change only memory; SaveMisc must be called to persist the counts.
    /// </summary>
    public void AddMisc(int id)
    {
        miscItemQuant[id] += 1;
    }

    public void PlusMisc(int id, int amount)
    {
        miscItemQuant[id] += amount;
    }

    /// <summary>
    /// Writes every count back under MISC_QUANT + index.
    /// </summary>
    public void SaveMisc()
    {
        for (int i = 0; i < miscItemQuant.Length; ++i)
            csData.Inst.Set(csWords.MISC_QUANT + i, miscItemQuant[i]);
    }

    /// <summary>
    /// Effect text for hero look id, covering the same ids as SetLookEffect. Look 0, look 6 and any
    /// other unmatched id get the default text.
    /// </summary>
    string GetLookEffect(int id)
    {
        switch (id)
        {
            default:
                return Linguist.Inst.GetString(StringUID.RED_MANE);
            case 1:
                return Linguist.Inst.GetString(StringUID.GOLD_HAIR);
            case 2:
                return Linguist.Inst.GetString(StringUID.WILD_BROWN);
            case 3:
                return Linguist.Inst.GetString(StringUID.RED_CLOAK);
            case 4:
                return Linguist.Inst.GetString(StringUID.THE_CAPTAIN);
            case 5:
                return Linguist.Inst.GetString(StringUID.MAGIC_SWORDMAN);
            case 7:
                return Linguist.Inst.GetString(StringUID.SANTA);
            case 8:
                return Linguist.Inst.GetString(StringUID.NIGHTMARE);
        }
    }

    /// <summary>
    /// A unit's look (HERO_LOOK + id); look i has the trait csInfo.GetMercTraitString(i) names.
    /// </summary>
    public enum Look { SUIT1 = 0, SUIT2, SUIT3, SUIT4, SUIT5, SUIT6, SUIT7, SUIT8, SUIT9, SUIT10, SUIT11, SUIT12, SUIT13, SUIT14 }
}
