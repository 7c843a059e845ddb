/*
 * Handles hiring and levelling mercenaries and fills their shop labels. NPCLevelup reads the saved
 * hero level and charges the hire cost at level 0, or the level-up cost otherwise. On the first
 * hire it also claims a free weapon slot and saves the starting equipment. It then raises the
 * level, stats and average spawn level, and finally calls NPCUpdate to redraw that hero's labels.
 * GetActionNumber supplies the clicks-per-attack count that csNPC uses.
 */
using UnityEngine;

// 여신 및 부속 NPC에 관한 클래스
public class csNPCManager : MonoBehaviour 
{
    /// <summary>
    /// Each array holds five labels in this order: level and name, attack, clicks per attack, cost,
    /// luck.
    /// </summary>
    public UILabel[] angelLbls;
    public UILabel[] ninjaLbls;
    public UILabel[] rangerLbls;
    public UILabel[] soldierLbls;
    public UILabel[] dknightLbls;
    public UILabel[] warriorLbls;
    public UILabel[] samuraiLbls;
    public UILabel[] magicianLbls;

    const string lvStrEn = "lv.";
    const string lvStrKr = "레벨.";
    /// <summary>
    /// Wraps the weapon part of the attack text; a total of 120 with weapon 20 is shown as
    /// 120[FE2E2E](20)[-].
    /// </summary>
    const string atkStr = "[FE2E2E](";
    const string atkStr2 = ")[-]";
    
    static csNPCManager inst;
    public static csNPCManager Inst
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// The cost shown is the hire price at level 0 and the level-up price otherwise, so the label
    /// shows what the next press will charge. An ID not handled in the switch builds the strings
    /// but sets no labels.
    /// </summary>
    public void NPCUpdate(int id)
    {
        int tpa = GetActionNumber(id);

        int lv = csData.Inst.GetInt(csWords.HERO_LEVEL + id);
        long cost = lv == 0 ? GetHireCost(id) : 
            csData.Inst.GetNPCLevelupCost(id, lv);

        string atk = csInfo.Inst.GetATKLetter() + " : " + (csHeroManager.Inst.statScs[id].ATK + csHeroManager.Inst.statScs[id].WeaponATK).ToString() + atkStr + csHeroManager.Inst.statScs[id].WeaponATK.ToString() + atkStr2;

        string lck = csInfo.Inst.GetLCKLetter() + " : " + csHeroManager.Inst.statScs[id].LCK;
        string tpaStr = csInfo.Inst.GetTPALetter() + " : " + tpa.ToString();

        switch (id)
        {
            // 닌자
            case (int)CLASS_TYPE.NINJA:
                // Builds the level and name in English or Korean according to the current
                // language; the level part is coloured and closed with [-].
                ninjaLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]" + lvStrEn + lv + "[-] ninja" : "[FFFF00]" + lvStrKr + lv + "[-] 닌자";
                ninjaLbls[1].text = atk;
                ninjaLbls[2].text = tpaStr;
                ninjaLbls[3].text = cost.ToString();
                ninjaLbls[4].text = lck;
                break;
            // 사냥꾼
            case (int)CLASS_TYPE.RANGER:
                rangerLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]" + lvStrEn + lv + "[-] ranger" : "[FFFF00]" + lvStrKr + lv + "[-] 사냥꾼";
                rangerLbls[1].text = atk;
                rangerLbls[2].text = tpaStr;
                rangerLbls[3].text = cost.ToString();
                rangerLbls[4].text = lck;
                break;
            // 군인
            case (int)CLASS_TYPE.SOLDIER:
                soldierLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]" + lvStrEn + lv + "[-] soldier" : "[FFFF00]" + lvStrKr + lv + "[-] 군사";
                soldierLbls[1].text = atk;
                soldierLbls[2].text = tpaStr;
                soldierLbls[3].text = cost.ToString();
                soldierLbls[4].text = lck;
                break;
            // 기사
            case (int)CLASS_TYPE.KNIGHT:
                dknightLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]" + lvStrEn + lv + "[-] knight" : "[FFFF00]" + lvStrKr + lv + "[-] 기사";
                dknightLbls[1].text = atk;
                dknightLbls[2].text = tpaStr;
                dknightLbls[3].text = cost.ToString();
                dknightLbls[4].text = lck;
                break;
            // 전사
            case (int)CLASS_TYPE.WARRIOR:
                warriorLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]" + lvStrEn + lv + "[-] warrior" : "[FFFF00]" + lvStrKr + lv + "[-] 전사";
                warriorLbls[1].text = atk;
                warriorLbls[2].text = tpaStr;
                warriorLbls[3].text = cost.ToString();
                warriorLbls[4].text = lck;
                break;
            // 무사
            case (int)CLASS_TYPE.SAMURAI:
                samuraiLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]" + lvStrEn + lv + "[-] samurai" : "[FFFF00]" + lvStrKr + lv + "[-] 무사";
                samuraiLbls[1].text = atk;
                samuraiLbls[2].text = tpaStr;
                samuraiLbls[3].text = cost.ToString();
                samuraiLbls[4].text = lck;
                break;
            // 마법사
            case (int)CLASS_TYPE.MAGICIAN:
                magicianLbls[0].text = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "[FFFF00]" + lvStrEn + lv + "[-] magician" : "[FFFF00]" + lvStrKr + lv + "[-] 법사";
                magicianLbls[1].text = atk;
                magicianLbls[2].text = tpaStr;
                magicianLbls[3].text = cost.ToString();
                magicianLbls[4].text = lck;
                break;
        }
    }

    // 구매 / 레벨업
    public void NPCLevelup(GameObject go)
    {
        // The pressed object's name must parse as the hero ID, otherwise int.Parse throws.
        int id = int.Parse(go.name);
        int lv = csData.Inst.GetInt(csWords.HERO_LEVEL + id);
        long cost = lv == 0 ? GetHireCost(id) : 
            csData.Inst.GetNPCLevelupCost(id, lv);

        // Not enough gold stops before any state changes; cost equal to the gold held is allowed.
        if (cost > csData.Inst.Gold)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.NOT_ENOUGH_GOLD);
            
            // 사운드 출력
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);

            return;
        }

        // Only the first hire needs a weapon slot. If none is free, nothing is charged.
        if(lv==0)
        {
            int emptyRoomID = GetWeaponEmptyRoomID();

            if (emptyRoomID == -1)
            {
                csGameController.Inst.ShowInfoMessege(StringUID.NO_MORE_WEAPON);
                
                // 사운드 출력
                csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                return;
            }

            // 더미를 가져가 활성화
            // 더미 객체를 이름으로 구분함
            csHeroManager.Inst.heroScs[id].gameObject.SetActive(true);

            // 인벤토리에 장비정보 저장
            // 룩을 구매할 수 있도록 수정
            csLookManager.Inst.SetLook(id, 0);
            // The slot is saved as used, with weapon type equal to the hero ID and look 0, and
            // look 0 is unlocked for this hero.
            csHeroManager.Inst.EquipWeapon(id, 0);
            csData.Inst.Set(csWords.HERO_EQUIP_WEAPON + id, emptyRoomID);
        
            csData.Inst.Set(csWords.WEAPON_ROOM + emptyRoomID, true);
            csData.Inst.Set(csWords.WEAPON_TYPE + emptyRoomID, id);
            csData.Inst.Set(csWords.WEAPON_LOOK + emptyRoomID, 0);
            csData.Inst.Set(csWords.HERO_LOOK_UNLOCK + id + 0, true);
            // The page number is ID × 1000, so ID 3 gives page 3000.
            var page = id * 1000;
            csGameController.Inst.SetWhitePageInMercBestiary(page);
        }
        
        // The deducted gold is saved before the level is raised; a hire takes level 0 to 1.
        csData.Inst.Gold -= cost;
        csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
        csGameController.Inst.GoldUpdate();

        //카운트 1 증가
        ++lv;
        csData.Inst.Set(csWords.HERO_LEVEL + id, lv);

        csAchievement.Inst.AddMercLevel();
        // Stats, weapon stats and the spawn average are recalculated from the new level before the
        // labels refresh.
        csHeroManager.Inst.statScs[id].SetMercenaryStat(lv);
        csHeroManager.Inst.SetUnitWeaponStat(id);
        csSpawn.Inst.SetAverageLevel();

        // 사운드 출력
        csGameController.Inst.PlaySound(5);

        NPCUpdate(id);
    }

    // 비어있는 룸의 데이터만 가져옴
    public int GetWeaponEmptyRoomID()
    {
        // Scans slots 0 to numerOfItem - 1 and returns the first one not marked as used, or -1
        // when all are taken.
        int result = -1;

        for (int i = 0; i < csData.numerOfItem; ++i)
        {
            bool isRoom = csData.Inst.GetBool(csWords.WEAPON_ROOM + i);

            if (!isRoom)
            {
                result = i;
                break;
            }
        }
        return result;
    }

    // 유닛마다 약속 회수를 있음
    public int GetActionNumber(int id)
    {
        // Starts from a base count per ID (14 for IDs not listed, down to 7 for ID 7), subtracts
        // the look and Preq reductions, and never goes below 1. ID 4 with reductions of 2 and 3
        // gives 10 - 2 - 3 = 5; with reductions totalling 12 the result is 1.
        int result = 0;

        switch (id)
        {
            default:
                result = 14;
                break;
            // 닌자
            case 1:
                result = 13;
                break;
            // 달의요정
            case 2:
                result = 12;
                break;
            // 군인
            case 3:
                result = 11;
                break;
            // 기사
            case 4:
                result = 10;
                break;
            // 전사
            case 5:
                result = 9;
                break;
            // 무사
            case 6:
                result = 8;
                break;
            // 마법사
            case 7:
                result = 7;
                break;
        }

        result -= csLookManager.Inst.MercTPADecFactor;

        result -= csHeroManager.Inst.statScs[id].Preq;

        if (result < 1)
        {
            result = 1;
        }

        return result;
    }

    // 용병 구매 비용
    int GetHireCost(int id)
    {
        // Hire price per class; IDs not listed cost 200.
        switch(id)
        {
            default:
                return 200;
            case (int)CLASS_TYPE.NINJA:
                return 5 * 1000;
            case (int)CLASS_TYPE.RANGER:
                return 10 * 1000;
            case (int)CLASS_TYPE.SOLDIER:
                return 50 * 1000;
            case (int)CLASS_TYPE.KNIGHT:
                return 100 * 1000;
            case (int)CLASS_TYPE.WARRIOR:
                return 500 * 1000;
            case (int)CLASS_TYPE.SAMURAI:
                return 1000 * 1000;
            case (int)CLASS_TYPE.MAGICIAN:
                return 1000 * 5000;
        }
    }
}
