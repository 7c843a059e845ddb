/*
 * Computes and shows the angel's magic skill, charges gold for its level-ups and places pooled
 * effect objects when the skill fires. SetAndDisplayStat reads the saved skill level, SetSkill
 * turns it into a power stored in skillPool[0].power, and DisplayStat writes the labels from that
 * power, so SetSkill must run first. Power always lives at index 0, while effects come from the
 * pool indexed by csAngel.Inst.AngelLook. csRebirthManager calls SetAndDisplayStat and
 * SkillCostUpdate when its magic upgrades change.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class csSkillManager : MonoBehaviour
{
    /// <summary>
    /// There is one pool per effect type. pooledObjects starts empty and grows in GetSkill, and
    /// only the entry at index 0 has its power set in this file.
    /// </summary>
    [System.Serializable]
    public class Pool
    {
        public int power;
        public int pooledAmount;
        public GameObject pooledObject;
        public BetterList<Transform> pooledObjects = new BetterList<Transform>();
    }

    [SerializeField]
    Pool[] skillPool;


    /// <summary>
    /// 마법 화면 텍스트
    /// </summary>
    public UILabel lvlLbl, atkLbl, explainLbl, goldLbl;

    public Animation angelAni;

    static csSkillManager inst;
    public static csSkillManager Inst { get { return inst; } }

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Runs in Start so that csRebirthManager, whose Awake sets its instance and MagicATKIncFactor,
    /// is ready before SetSkill reads it.
    /// </summary>
    void Start()
    {
        SetAndDisplayStat();
    }

    public void SetAndDisplayStat()
    {
        int lvl = csData.Inst.GetInt(csWords.SKILL_LEVEL + 0);
        SetSkill(lvl);
        DisplayStat(lvl);
    }

    /// <summary>
    /// Example: level 10 with atSkillPerLv 5, look factor 1 and rebirth factor 1.08 gives 54 for
    /// look 0, 162 for look 1 and 27 for look 2. Any other look value leaves power unchanged.
    /// </summary>
    void SetSkill(int lvl)
	{
		switch (csAngel.Inst.AngelLook) {
		case 0:
			skillPool[0].power = Mathf.RoundToInt((lvl * csData.atSkillPerLv) * csLookManager.Inst.MagicATKIncFactor * csRebirthManager.Inst.MagicATKIncFactor);		//look 번개 x1, 얼음 x3, 전사 x0.5
			break;
		case 1:
			skillPool[0].power = Mathf.RoundToInt((lvl * csData.atSkillPerLv) * csLookManager.Inst.MagicATKIncFactor * csRebirthManager.Inst.MagicATKIncFactor * 3);		//look 번개 x1, 얼음 x3, 전사 x0.5
			break;
		case 2:
			skillPool[0].power = Mathf.RoundToInt((lvl * csData.atSkillPerLv) * csLookManager.Inst.MagicATKIncFactor * csRebirthManager.Inst.MagicATKIncFactor * 0.5f);	//look 번개 x1, 얼음 x3, 전사 x0.5
			break;
		}

    }

    void DisplayStat(int lvl)
    {
		switch (csAngel.Inst.AngelLook) {
		case 0:
			explainLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FE2E64]thunderbolt[-]\r\nattack all monsters" : "[FE2E64]번개[-]\r\n모든 적을 공격합니다";
			break;
		case 1:
			explainLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FE2E64]Ice Ball[-]\r\nattack nearest monsters" : "[FE2E64]빙구[-]\r\n가장 가까운 적을 공격합니다";
			break;
		case 2:
			explainLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FE2E64]Strengthen[-]\r\nStrengthens the ally's ATK for 150 turns" : "[FE2E64]강화[-]\r\n150턴 동안 아군의 공격력을 강화합니다";
			break;
		}
		
        atkLbl.text = csInfo.Inst.GetATKLetter() + " : " + skillPool[0].power;

        lvlLbl.text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]lv." + lvl : "[FFFF00]레벨." + lvl;

        SkillCostUpdate(lvl);
    }

    //마법 lvup 버튼 비용 업데이트!
    public void SkillCostUpdate(int lvl)
    {
        long cost = csData.Inst.GetSkillLevelupCost(lvl);
        goldLbl.text = cost.ToString();
    }

    //magic level up button click to event
    public void LevelUpBtn()
    {
        //현재 마법 레벨
        int lvl = csData.Inst.GetInt(csWords.SKILL_LEVEL + 0);
        //현재 레벨에서 다음 레벨로 가기 위한 필요 골드
        long cost = csData.Inst.GetSkillLevelupCost(lvl);

        // A cost equal to the gold passes the check and leaves zero gold.
        if (cost > csData.Inst.Gold)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_GOLD);
			csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        //소지 골드에서 삭감 후 저장
        csData.Inst.Gold -= cost;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
        //골드 업데이트
        csGameController.Inst.GoldUpdate();

        //레벨업
        ++lvl;
        //레벨 저장
        csData.Inst.Set(csWords.SKILL_LEVEL + 0, lvl);
        //스킬 수치 업
        SetSkill(lvl);
        //화면에 보여줌
        DisplayStat(lvl);
		csGameController.Inst.PlaySound(5);
    }
	
    public void SkillAttack(csEnemy enemySc)
    {
		// For look 2 the effect stays wherever it already was; damage uses skillPool[0].power for
		// every look.
		var effectTf = GetSkill(csAngel.Inst.AngelLook);
		
		if (csAngel.Inst.AngelLook == 0) {
			effectTf.position = enemySc.chTf.position;
		} else if (csAngel.Inst.AngelLook == 1) {
			effectTf.position = enemySc.chTf.position + (Vector3.up * 0.3f);
		}
        effectTf.gameObject.SetActive(true);
        enemySc.InevitableDamage(skillPool[0].power);
        angelAni.Play();
    }
	
	public void SkillSpawn(Transform origin) {
        var effectTf = GetSkill(csAngel.Inst.AngelLook);
		// Parenting the effect under origin at zero local position makes it follow origin.
		effectTf.parent = origin;
		effectTf.localPosition = Vector3.zero;
        effectTf.gameObject.SetActive(true);
        angelAni.Play();
	}
	
	public int GetSkillPower() {
		return skillPool[0].power;
	}

    /// <summary>
    /// Returns the first object that is not active in the hierarchy, which also counts an object
    /// with an inactive parent as free. If none is free, a new copy is made and added, so the pool
    /// only grows. id must be a valid index.
    /// </summary>
    public Transform GetSkill(int id)
    {
        for (int i = 0; i < skillPool[id].pooledObjects.size; ++i)
        {
            if (!skillPool[id].pooledObjects[i].gameObject.activeInHierarchy)
            {
                return skillPool[id].pooledObjects[i];
            }
        }

        GameObject obj = Instantiate(skillPool[id].pooledObject);
        Transform tf = obj.transform;
        skillPool[id].pooledObjects.Add(tf);
        return obj.transform;
    }
}
