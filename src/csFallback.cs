/*
 * Resets a run in exchange for meat. Fallback fills the preview labels. Confirm saves progress,
 * computes the reward from distance and total levels, and increments the FALLBACK count. It then
 * zeroes gold, the first skill, abilities, owned hero levels, weapon levels, starting point and
 * distance, adds the reward to MEAT, fades a panel in and reloads the active scene. The option is
 * locked below player level 600.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class csFallback : MonoBehaviour
{
    public UILabel meterLbl;
    public UILabel meatLbl;
    public UILabel levelLbl;
    public UILabel meat2Lbl;

    public UILabel fallbackTitleLbl;
    public UILabel fallbackLbl;

    public GameObject fallbackLock;

    private static csFallback inst;

    public static csFallback Inst { get { return inst; } }

    private void Awake()
    {
        inst = this;
    }

    private void Start()
    {
        int fallbackNum = csData.Inst.GetInt(csWords.FALLBACK);
        fallbackLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? string.Format("[ffff00]lv.{0}[-] Fall back", fallbackNum) : string.Format("[ffff00]레벨.{0}[-] 회군", fallbackNum);
        fallbackTitleLbl.text = Linguist.Inst.GetString(StringUID.FALLBACK);
    }

    public void CheckLock()
    {
        if (csHeroManager.Inst.playerSc.statSc.LEVEL >= 600)
        {
            if (fallbackLock.activeSelf)
                fallbackLock.SetActive(false);
        }
        else
        {
            if (!fallbackLock.activeSelf)
                fallbackLock.SetActive(true);
        }
    }

    public void Confirm()
    {
        csAchievement.Inst.AddFallback();
        csGameController.Inst.SaveProgress();

        // The reward must be computed before the resets below. Afterwards, distance would read 0
        // and the FALLBACK count would be one higher.
        int reward = GetMeatAfterConvertMeter() + GetMeatAfterConvertLevel();

        int fallbackNum = csData.Inst.GetInt(csWords.FALLBACK);
        csData.Inst.Set(csWords.FALLBACK, fallbackNum + 1);

        csData.Inst.Gold = 0;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);

        // Skill Init
        csData.Inst.Set(csWords.SKILL_LEVEL + 0, 1);

        for (int i = 0; i < (int)csGameController.HERO.MAX; ++i)
        {
            // Abilities reset for every hero, while hero level is set to 1 only for heroes whose
            // level is above zero.
            csData.Inst.Set(csWords.ABILITY + i, 0);

            // 소유 영웅
            if (csHeroManager.Inst.statScs[i].LEVEL > 0)
                csData.Inst.Set(csWords.HERO_LEVEL + i, 1);
        }

        for (int i = 0; i < csData.numerOfItem; i++)
        {
            // Only weapons flagged under WEAPON_ROOM have their level cleared.
            if (csData.Inst.GetBool(csWords.WEAPON_ROOM + i))
            {
                csData.Inst.Set(csWords.WEAPON_LEVEL + i, 0);
            }
        }

        csData.Inst.Set(csWords.STARTING_POINT, 0);
        csData.Inst.Set(csWords.DISTANCE, 0);

        int meat = csData.Inst.GetInt(csWords.MEAT);
        csData.Inst.Set(csWords.MEAT, meat + reward);

        // GameObject.Find returns only active objects, so these must be active at this point or go
        // is null.
        GameObject go = GameObject.Find("DefaultPanel0");
        go.SetActive(false);

        go = GameObject.Find("FallbackWindow");
        go.SetActive(false);

        go = GameObject.FindWithTag("Tap");
        go.SetActive(false);

        StartCoroutine(Fallbackig());
    }
    
    IEnumerator Fallbackig()
    {
        // Alpha rises with elapsed time and reaches 1 after about one second; the scene is then
        // reloaded by its build index.
        float t = 0;
        GameObject fallbackFadeoutGo = GameObject.Find("FallbackFadeout");
        UIWidget spr = fallbackFadeoutGo.GetComponent<UIWidget>();
        while (true)
        {
            t += Time.deltaTime;
            spr.alpha = t;

            if (t >= 1f)
                break;

            yield return null;
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void Fallback()
    {
        int distance = csData.Inst.GetInt(csWords.DISTANCE);
        meterLbl.text = distance.ToString();
        meterLbl.text += " m ";
        meterLbl.text += Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "Reward" : "보상";
        meatLbl.text = GetMeatAfterConvertMeter().ToString();
        
        levelLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "Total level reward" : "총 레벨 보상";
        meat2Lbl.text = GetMeatAfterConvertLevel().ToString();
    }

    /// <summary>
    /// Distance beyond 20000 converts at a rate that improves in steps. For example, 45000 leaves
    /// 25000, which falls in the third band and gives ceil(25000/3000) = 9; with fallbackNum 2 the
    /// result is round(10 * 1.2) + 3 = 15. At or below 20000, meat is 0, so the result is at least
    /// 4.
    /// </summary>
    int GetMeatAfterConvertMeter()
    {
        int meat = 0;

        int distance = csData.Inst.GetInt(csWords.DISTANCE);

        distance -= 20000;

        if (distance <= 0)
        {
            meat = 0;
        }
        else if (distance <= 10000)
        {
            meat = Mathf.CeilToInt(distance / 5000f);
        }
        else if (distance <= 20000)
        {
            meat = Mathf.CeilToInt(distance / 4000f);
        }
        else if (distance <= 30000)
        {
            meat = Mathf.CeilToInt(distance / 3000f);
        }
        else
        {
            meat = Mathf.CeilToInt(distance / 2000f);
        }

        int fallbackNum = csData.Inst.GetInt(csWords.FALLBACK);

        return Mathf.RoundToInt((1 + meat) * (fallbackNum * 0.1f + 1f)) + 3;
    }

    /// <summary>
    /// Sums the first skill's level with each hero's equipped weapon level and hero level. Above
    /// 10000, each started 1700 adds one meat: a total of 13500 leaves 3500, ceil(2.06) = 3, and
    /// with fallbackNum 1 the result is round(3.6) = 4. At or below 10000, meat is 1.
    /// </summary>
    int GetMeatAfterConvertLevel()
    {
        int meat = 0;
        int level = csData.Inst.GetInt(csWords.SKILL_LEVEL + 0);

        for (int i = 0; i < (int)csGameController.HERO.MAX; i++)
        {
            // A hero's weapon level is read through the equipped weapon index stored for that
            // hero.
            int weapon = csData.Inst.GetInt(csWords.HERO_EQUIP_WEAPON + i);
            level += csData.Inst.GetInt(csWords.WEAPON_LEVEL + weapon);
            level += csHeroManager.Inst.statScs[i].LEVEL;
        }

        level -= 10000;

        if (level <= 0)
        {
            meat = 1;
        }
        else
        {
            meat = Mathf.CeilToInt(level / 1700f);
        }

        int fallbackNum = csData.Inst.GetInt(csWords.FALLBACK);

        return Mathf.RoundToInt(meat * (fallbackNum * 0.2f + 1f));
    }
}
