/*
 * Loads display names for weapons, bosses, class looks and abilities from XML text resources and
 * serves them by index through a singleton. Awake stores the instance and splits the misc_hero
 * text into lines. Start then parses the XML tables and starts two coroutines: one downloads up to
 * five sale integers once, the other calls an achievement minute counter every 60 seconds. The
 * look table of class value 1 also fills five grade lists, which drive the grade color, costume-up
 * and grade label lookups. Names are fixed in the language current at Start, while the small
 * string helpers check the language on every call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;


public class csInfo : MonoBehaviour
{
    /// <summary>
    /// Filled by ReadSale, one entry per child node of the downloaded XML. Entries stay 0 when
    /// offline or when the download fails, and nodes past the fifth are ignored.
    /// </summary>
    private int[] saleInfo = new int[5];
    /// <summary>
    /// One entry per line of the misc_hero text, split on the exact sequence CRLF. A file with
    /// LF-only line endings would come back as a single entry.
    /// </summary>
    private string[] miscHeroValue;



    /// <summary>
    /// Shared by every pass of Checking30Min, so the loop does not allocate a new wait object each
    /// minute.
    /// </summary>
    private readonly WaitForSeconds wait60 = new WaitForSeconds(60f);

    /// <summary>
    /// Read once by ReadSale. Child node order in this XML maps onto saleInfo indexes 0 to 4.
    /// </summary>
    private const string saleUrl = "http://games.publisher.example/Tap%20Knight%20and%20the%20Dark%20Castle%20IAP.xml";
    private static csInfo inst;

    /// <summary>
    /// Read by csLink to build the store page link.
    /// </summary>
    private string pkgName = "com.example.tapknightandthedarkcastle";

    /// <summary>
    /// Each grade list holds look indexes, meaning positions in the class-1 look table, sorted by
    /// that element's GRADE value: 0 common, 1 uncommon, 2 rare, 3 epic, 4 legend. A given index is
    /// added to at most one list.
    /// </summary>
    private List<ObscuredInt> commonList = new List<ObscuredInt>();
    private List<ObscuredInt> uncommonList = new List<ObscuredInt>();
    private List<ObscuredInt> rareList = new List<ObscuredInt>();
    private List<ObscuredInt> epicList = new List<ObscuredInt>();
    private List<ObscuredInt> legendList = new List<ObscuredInt>();

    /// <summary>
    /// Index equals the child element's position in the ability XML, which is the id the getters
    /// take.
    /// </summary>
    private List<Ability> abilList = new List<Ability>();
    private List<Weapon> bossList = new List<Weapon>();
    /// <summary>
    /// One list per weapon type in file order, added once per type by ReadWeapon.
    /// </summary>
    private Dictionary<WEAPON_TYPE, List<Weapon>> weaponDic = new Dictionary<WEAPON_TYPE, List<Weapon>>();



    /// <summary>
    /// Grade colors returned by GetMercGradeColor. Channels are written as 0 to 255 and divided
    /// down to Unity's 0 to 1 range, so 146 becomes about 0.573.
    /// </summary>
    private readonly Color commonColor = new Color(146 / 255.0f, 208 / 255.0f, 80 / 255.0f);
    private readonly Color uncommonColor = new Color(0 / 255.0f, 176 / 255.0f, 240 / 255.0f);
    private readonly Color rareColor = new Color(112 / 255.0f, 48 / 255.0f, 160 / 255.0f);
    private readonly Color epicColor = new Color(255 / 255.0f, 192 / 255.0f, 0 / 255.0f);
    private readonly Color legendColor = new Color(192 / 255.0f, 0 / 255.0f, 0 / 255.0f);



    public int[] SaleInfo { get { return saleInfo; } }
    public List<ObscuredInt> CommonList { get { return commonList; } }
    public List<ObscuredInt> UncommonList { get { return uncommonList; } }
    public List<ObscuredInt> RareList { get { return rareList; } }
    public List<ObscuredInt> EpicList { get { return epicList; } }
    public List<ObscuredInt> LegendList { get { return legendList; } }

    /// <summary>
    /// Returns the instance stored in Awake. If called before that, it searches the scene with
    /// FindObjectOfType, which yields null when no csInfo is present.
    /// </summary>
    public static csInfo Inst
    {
        get
        {
            if (inst == null)
            { inst = FindObjectOfType<csInfo>(); }

            return inst;
        }
    }

    public string PKGName { get { return pkgName; } }



    /// <summary>
    /// Setting inst here, before any Start runs, lets other scripts reach Inst during their own
    /// Start.
    /// </summary>
    private void Awake()
    {
        inst = this;

        // If the resource is missing the cast gives null and reading .text throws.
        TextAsset loaded = Resources.Load("Text/misc_hero") as TextAsset;
        miscHeroValue = Regex.Split(loaded.text, "\r\n");
    }

    /// <summary>
    /// The Read methods read Linguist.Inst.currentLanguage, so Linguist must be ready by now. Both
    /// coroutines are started by method name, so renaming either method must be matched in these
    /// strings.
    /// </summary>
    private void Start()
    {
        ReadWeapon();
        ReadBoss();
        ReadLook();
        ReadAbility();
        StartCoroutine("ReadSale");
        StartCoroutine("Checking30Min");
    }

    /// <summary>
    /// Each child element becomes one Ability in document order.
    /// </summary>
    private void ReadAbility()
    {
        TextAsset ability = Resources.Load<TextAsset>("Text/ability");
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(ability.text);
        XmlElement root = doc.DocumentElement;

        foreach (XmlNode elem in root.ChildNodes)
        {
            Ability newAbility = new Ability();

            // English picks the _EN fields; any other language picks the _KR fields.
            newAbility.name = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? GetStr(elem, "NAME_EN") : GetStr(elem, "NAME_KR");
            newAbility.effect = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? GetStr(elem, "EFFECT_EN") : GetStr(elem, "EFFECT_KR");
            abilList.Add(newAbility);
        }
    }

    /// <summary>
    /// For each WEAPON_TYPE value below END, this loads the resource named after the enum name in
    /// lower case and builds that type's name list.
    /// </summary>
    private void ReadWeapon()
    {
        for (int i = 0; i < (int)WEAPON_TYPE.END; i++)
        {
            string type = ((WEAPON_TYPE)i).ToString().ToLower();
            TextAsset weapon = Resources.Load<TextAsset>("Text/" + type);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(weapon.text);
            XmlElement root = doc.DocumentElement;
            List<Weapon> list = new List<Weapon>();

            foreach (XmlNode elem in root.ChildNodes)
            {
                Weapon newWeapon = new Weapon();

                newWeapon.name = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? GetStr(elem, "NAME_EN") : GetStr(elem, "NAME_KR");
                list.Add(newWeapon);
            }

            // Dictionary.Add would throw on a repeated key, but each loop value is distinct.
            weaponDic.Add((WEAPON_TYPE)i, list);
        }
    }

    /// <summary>
    /// Bosses reuse the Weapon class because only a name is needed.
    /// </summary>
    private void ReadBoss()
    {
        TextAsset boss = Resources.Load<TextAsset>("Text/boss");
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(boss.text);
        XmlElement root = doc.DocumentElement;

        foreach (XmlNode elem in root.ChildNodes)
        {
            Weapon newBoss = new Weapon();

            newBoss.name = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? GetStr(elem, "NAME_EN") : GetStr(elem, "NAME_KR");
            bossList.Add(newBoss);
        }
    }

    private void ReadLook()
    {
        // Starts at 1, so CLASS_TYPE value 0 gets no table loaded.
        for (int i = 1; i < (int)CLASS_TYPE.END; i++)
        {
            string type = ((CLASS_TYPE)i).ToString().ToLower();
            TextAsset txt = Resources.Load<TextAsset>("Text/" + type);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(txt.text);
            XmlElement root = doc.DocumentElement;
            List<Weapon> list = new List<Weapon>();

            for (int j = 0; j < root.ChildNodes.Count; j++)
            {
                Weapon newLook = new Weapon();

                newLook.name = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? GetStr(root.ChildNodes[j], "NAME_EN") : GetStr(root.ChildNodes[j], "NAME_KR");
                list.Add(newLook);

                // Only the class-1 table feeds the grade lists; j, its element position, is the
                // stored look index.
                if (i == 1)
                {
                    // int.Parse throws on a missing or non-numeric GRADE. A value outside 0 to 4
                    // lands in no list, so that look later gets white, a costume-up of 0 and an
                    // empty grade label.
                    switch (int.Parse(GetStr(root.ChildNodes[j], "GRADE")))
                    {
                        case 0:
                            commonList.Add(j);
                            break;

                        case 1:
                            uncommonList.Add(j);
                            break;

                        case 2:
                            rareList.Add(j);
                            break;

                        case 3:
                            epicList.Add(j);
                            break;

                        case 4:
                            legendList.Add(j);
                            break;
                    }
                }
            }
        }
    }



    /// <summary>
    /// Loops for the component's lifetime, calling AddMin once after each 60-second wait. The Unity
    /// null check skips the call while the achievement manager is absent or destroyed.
    /// </summary>
    private IEnumerator Checking30Min()
    {
        while (true)
        {
            yield return wait60;

            if (csAchievement.Inst)
            { csAchievement.Inst.AddMin(); }
        }
    }

    /// <summary>
    /// Runs once from Start. csInternet.isConnected is static and set in csInternet.Awake; if that
    /// has not run, it reads false and nothing is downloaded.
    /// </summary>
    private IEnumerator ReadSale()
    {
        if (csInternet.isConnected)
        {
            WWW www = new WWW(saleUrl);
            yield return www;
            // A failed download leaves the sale values at 0, as without a connection.
            if (!string.IsNullOrEmpty(www.error)) yield break;
            XmlDocument XmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources such as DTDs referenced
            // by the downloaded text.
            XmlDoc.XmlResolver = null;
            XmlDoc.LoadXml(www.text);
            XmlElement root = XmlDoc.DocumentElement;

            // Bounding by both counts ignores extra nodes and leaves trailing entries at 0 when
            // there are fewer. For example, three nodes give {a, b, c, 0, 0}.
            for (int i = 0; i < root.ChildNodes.Count && i < saleInfo.Length; i++)
            {
                // A non-numeric node throws and ends the coroutine, keeping the entries already
                // parsed.
                saleInfo[i] = int.Parse(root.ChildNodes[i].InnerText);
            }
        }
    }



    /// <summary>
    /// If the type has no entry, TryGetValue sets list to null and the indexing below throws. A
    /// look outside the list's range throws ArgumentOutOfRangeException.
    /// </summary>
    public string GetWeaponName(int type, int look)
    {
        List<Weapon> list = new List<Weapon>();
        weaponDic.TryGetValue((WEAPON_TYPE)type, out list);

        return list[look].name;
    }

    /// <summary>
    /// The id is the position in the boss XML; out-of-range ids throw.
    /// </summary>
    public string GetBossName(int id)
    {
        return bossList[id].name;
    }

    /// <summary>
    /// The id is the position in the ability XML, shared with GetAbilityEffect.
    /// </summary>
    public string GetAbilityName(int id)
    {
        return abilList[id].name;
    }



    public string GetAbilityEffect(int id)
    {
        return abilList[id].effect;
    }

    /// <summary>
    /// The id is a zero-based line of misc_hero, and the result is that line's comma-separated
    /// fields. For example, a line "3,5" gives {"3","5"}, and an empty trailing line gives {""}.
    /// </summary>
    public string[] MiscValue(int id)
    {
        return miscHeroValue[id].Split(',');
    }

    /// <summary>
    /// Each helper below checks the language at call time, so it follows language changes made
    /// after Start.
    /// </summary>
    public string GetCombineSentence()
    {
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "combine" : "조합";
    }

    public string GetEquipSentence()
    {
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "equip" : "장착";
    }

    /// <summary>
    /// Stat labels are wrapped in UILabel color markup, with [-] closing the color so following
    /// text keeps its own color.
    /// </summary>
    public string GetLevelLetter()
    {
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]lv[-]" : "[FFFF00]레벨[-]";
    }

    public string GetHPLetter()
    {
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]hp[-]" : "[FFFF00]체력[-]";
    }

    public string GetATKLetter()
    {
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]atk[-]" : "[FFFF00]공격력[-]";
    }

    public string GetDEFLetter()
    {
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]def[-]" : "[FFFF00]방어력[-]";
    }

    public string GetLCKLetter()
    {
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "[FFFF00]lck[-]" : "[FFFF00]행운[-]";
    }

    public string GetTPALetter()
    {
        return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "[ffff00]tpa[-]" : "[ffff00]필요탭[-]";
    }

    /// <summary>
    /// Maps a CLASS_TYPE value to its localized class name in color markup. Any other id, including
    /// 0, gets the generic hero name.
    /// </summary>
    public string GetWhosWeapon(int id)
    {
        switch (id)
        {
            case (int)CLASS_TYPE.NINJA:
                return "[0080FF]" + Linguist.Inst.GetString(StringUID.CLASS_NINJA) + "[-]";

            case (int)CLASS_TYPE.RANGER:
                return "[0080FF]" + Linguist.Inst.GetString(StringUID.CLASS_RANGER) + "[-]";

            case (int)CLASS_TYPE.SOLDIER:
                return "[0080FF]" + Linguist.Inst.GetString(StringUID.CLASS_SOLDIER) + "[-]";

            case (int)CLASS_TYPE.KNIGHT:
                return "[0080FF]" + Linguist.Inst.GetString(StringUID.CLASS_KNIGHT) + "[-]";

            case (int)CLASS_TYPE.WARRIOR:
                return "[0080FF]" + Linguist.Inst.GetString(StringUID.CLASS_WARRIOR) + "[-]";

            case (int)CLASS_TYPE.SAMURAI:
                return "[0080FF]" + Linguist.Inst.GetString(StringUID.CLASS_SAMURAI) + "[-]";

            case (int)CLASS_TYPE.MAGICIAN:
                return "[0080FF]" + Linguist.Inst.GetString(StringUID.CLASS_MAGICIAN) + "[-]";

            default:
                return "[0080FF]" + Linguist.Inst.GetString(StringUID.CLASS_HERO) + "[-]";
        }
    }

    /// <summary>
    /// Searches the grade lists in order from common to legend and returns the first match. Because
    /// GRADE fills exactly one list per index, a look with GRADE 2 is found in rareList and gets
    /// rareColor. Ids in no list get white.
    /// </summary>
    public Color GetMercGradeColor(int id)
    {
        // ObscuredInt converts implicitly to int for the comparison with id.
        for (int i = 0; i < Inst.CommonList.Count; i++)
        {
            if (Inst.CommonList[i] == id)
            { return commonColor; }
        }

        for (int i = 0; i < Inst.UncommonList.Count; i++)
        {
            if (Inst.UncommonList[i] == id)
            { return uncommonColor; }
        }

        for (int i = 0; i < Inst.RareList.Count; i++)
        {
            if (Inst.RareList[i] == id)
            { return rareColor; }
        }

        for (int i = 0; i < Inst.EpicList.Count; i++)
        {
            if (Inst.EpicList[i] == id)
            { return epicColor; }
        }

        for (int i = 0; i < Inst.LegendList.Count; i++)
        {
            if (Inst.LegendList[i] == id)
            { return legendColor; }
        }

        return Color.white;
    }

    /// <summary>
    /// Returns the grade rank plus one: common 1, uncommon 2, rare 3, epic 4, legend 5, or 0 for an
    /// ungraded id.
    /// </summary>
    public int GetMercBasicCostumeUp(int id)
    {
        for (int i = 0; i < Inst.CommonList.Count; i++)
        {
            if (Inst.CommonList[i] == id)
            { return 1; }
        }

        for (int i = 0; i < Inst.UncommonList.Count; i++)
        {
            if (Inst.UncommonList[i] == id)
            { return 2; }
        }

        for (int i = 0; i < Inst.RareList.Count; i++)
        {
            if (Inst.RareList[i] == id)
            { return 3; }
        }

        for (int i = 0; i < Inst.EpicList.Count; i++)
        {
            if (Inst.EpicList[i] == id)
            { return 4; }
        }

        for (int i = 0; i < Inst.LegendList.Count; i++)
        {
            if (Inst.LegendList[i] == id)
            { return 5; }
        }

        return 0;
    }

    /// <summary>
    /// Same search as GetMercGradeColor, returning a localized grade caption in matching markup, or
    /// an empty string when ungraded.
    /// </summary>
    public string GetMercGradeLabelColor(int id)
    {
        for (int i = 0; i < Inst.CommonList.Count; i++)
        {
            if (Inst.CommonList[i] == id)
            { return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "Grade : [92D050]common[-]" : "등급 : [92D050]커먼[-]"; }
        }

        for (int i = 0; i < Inst.UncommonList.Count; i++)
        {
            if (Inst.UncommonList[i] == id)
            { return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "Grade : [00B0F0]uncommon[-]" : "등급 : [00B0F0]언커먼[-]"; }
        }

        for (int i = 0; i < Inst.RareList.Count; i++)
        {
            if (Inst.RareList[i] == id)
            { return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "Grade : [9252C2]rare[-]" : "등급 : [9252C2]레어[-]"; }
        }

        for (int i = 0; i < Inst.EpicList.Count; i++)
        {
            if (Inst.EpicList[i] == id)
            { return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "Grade : [FFC000]epic[-]" : "등급 : [FFC000]에픽[-]"; }
        }

        for (int i = 0; i < Inst.LegendList.Count; i++)
        {
            if (Inst.LegendList[i] == id)
            { return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? "Grade : [C00000]legend[-]" : "등급 : [C00000]레전드[-]"; }
        }

        return string.Empty;
    }

    /// <summary>
    /// Trait ids 0 to 13 map to bonus text with a leading space so it can be appended after other
    /// label text. Any other id gives an empty string.
    /// </summary>
    public string GetMercTraitString(int id)
    {
        switch (id)
        {
            case 0:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+1[-]" : " [FE642E]행운+1[-]";

            case 1:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+5%[-]" : " [FE642E]공격력+5%[-]";

            case 2:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-1[-]" : " [FE642E]필요탭-1[-]";

            case 3:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+2[-]" : " [FE642E]행운+2[-]";

            case 4:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+10%[-]" : " [FE642E]공격력+10%[-]";

            case 5:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-1[-]" : " [FE642E]필요탭-1[-]";

            case 6:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+3, atk+15%[-]" : " [FE642E]행운+3, 공격력+15%[-]";

            case 7:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+15%, tpa-2[-]" : " [FE642E]공격력+15%, 필요탭-2[-]";

            case 8:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-2, lck+3[-]" : " [FE642E]필요탭-2, 행운+3[-]";

            case 9:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+4, atk+20%[-]" : " [FE642E]행운+4, 공격력+20%[-]";

            case 10:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+20%, tpa-2[-]" : " [FE642E]공격력+20%, 필요탭-2[-]";

            case 11:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-2, lck+4[-]" : " [FE642E]필요탭-2, 행운+4[-]";

            case 12:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+5, atk+40%[-]" : " [FE642E]행운+5, 공격력+40%[-]";

            case 13:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-2, atk+30%[-]" : " [FE642E]필요탭-2, 공격력+30%[-]";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// In these codes the ones digit is the stat (1 hp, 2 atk, 3 lck, 4 tpa) and the tens digit is
    /// the tier from 0 to 4. For example, 23 gives lck+3 and 42 gives atk+30%. Codes outside that
    /// set, such as 0, 5 or 50, return an empty string.
    /// </summary>
    public string GetWeaponTraitString(int trait)
    {
        switch (trait)
        {
            case 1:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]hp+2%[-]" : " [FE642E]체력+2%[-]";

            case 11:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]hp+3%[-]" : " [FE642E]체력+3%[-]";

            case 21:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]hp+5%[-]" : " [FE642E]체력+5%[-]";

            case 31:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]hp+7%[-]" : " [FE642E]체력+7%[-]";

            case 41:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]hp+11%[-]" : " [FE642E]체력+11%[-]";

            case 2:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+5%[-]" : " [FE642E]공격력+5%[-]";

            case 12:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+10%[-]" : " [FE642E]공격력+10%[-]";

            case 22:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+15%[-]" : " [FE642E]공격력+15%[-]";

            case 32:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+20%[-]" : " [FE642E]공격력+20%[-]";

            case 42:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]atk+30%[-]" : " [FE642E]공격력+30%[-]";

            case 3:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+1[-]" : " [FE642E]행운+1[-]";

            case 13:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+2[-]" : " [FE642E]행운+2[-]";

            case 23:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+3[-]" : " [FE642E]행운+3[-]";

            case 33:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+4[-]" : " [FE642E]행운+4[-]";

            case 43:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]lck+5[-]" : " [FE642E]행운+5[-]";

            case 4:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-1[-]" : " [FE642E]필요탭-1[-]";

            case 14:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-1[-]" : " [FE642E]필요탭-1[-]";

            case 24:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-2[-]" : " [FE642E]필요탭-2[-]";

            case 34:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-2[-]" : " [FE642E]필요탭-2[-]";

            case 44:
                return (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ? " [FE642E]tpa-3[-]" : " [FE642E]필요탭-3[-]";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// node[name] returns the first child element with that name. If there is none it is null and
    /// InnerText throws, so every XML element must carry each field the readers request.
    /// </summary>
    private string GetStr(XmlNode node, string name)
    {
        return node[name].InnerText;
    }



    /// <summary>
    /// Holds only a name; ReadBoss and ReadLook also use it for bosses and class looks.
    /// </summary>
    public class Weapon
    {
        public string name;
    }

    public class Ability
    {
        public string name;
        public string effect;
    }
}
