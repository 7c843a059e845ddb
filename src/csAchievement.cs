/*
 * Tracks a progress counter and a claim count for each quest, saves them through csData, and
 * drives the quest list UI. Gameplay code calls the Add methods, and each one bumps one fixed slot
 * and lights the exclamation marker once that slot reaches its current goal. QuestUpdate redraws
 * every button, bar and label. QuestBtn claims a quest: it raises the claim count, which scales
 * the next goal up, grants a reward and redraws. Claim counts are saved at once, while progress is
 * only written when SaveStat is called.
 */
using UnityEngine;

public class csAchievement : MonoBehaviour
{
    public UILabel[] limitLbl;
    public UISprite[] frontBars;
    public UISprite[] questBtns;
    public GameObject exclamation;
    private int[] questProgresses;
    private int[] questPresseds;

    /// <summary>
    /// Base goal for each quest index, before scaling by claims. Index 12 is displayed with a "min"
    /// suffix.
    /// </summary>
    private int[] questGoals = { 100, 1, 10, 5, 100, 50, 1, 2000, 1, 1, 500, 2, 30, 1, 1000, 1, 2};
    /// <summary>
    /// Claim cap. A quest claimed this many times is greyed out and refuses further claims.
    /// </summary>
    private const int limit = 30;

    private Color btnActivateColor = new Color(0.11372549f, 0.47058824f, 0.7058824f);
    private Color btnDeactivatedColor = new Color(0.34901962f, 0.34901962f, 0.34901962f);

    private static csAchievement inst;
    public static csAchievement Inst
    {
        get
        {
            return inst;
        }
    }

    private void Awake()
    {
        inst = this;
        // Both arrays are sized by the label count, so the loops over them need frontBars,
        // questBtns and questGoals to be at least that long.
        questPresseds = new int[limitLbl.Length];
        questProgresses = new int[limitLbl.Length];

    }

    public void SaveStat()
    {
        for (int i = 0; i < limitLbl.Length; i++)
        {
            SaveStat(i);
        }
    }

    public void SaveStat(int i)
    {
        csData.Inst.Set(csWords.QUEST_PROGRESS + i, questProgresses[i]);
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < limitLbl.Length; i++)
        {
            questProgresses[i] = csData.Inst.GetInt(csWords.QUEST_PROGRESS + i);
            questPresseds[i] = csData.Inst.GetInt(csWords.QUEST_BTN_PRESSED + i);
            CheckExclamation(i);
        }
    }

    /// <summary>
    /// Each claim multiplies the goal in turn by 2, 2.5 and 2, so every three claims raise it
    /// tenfold. For example, base 100 with 2 claims gives 100*2*2.5 = 500, and with 3 claims gives
    /// 1000. The result is rounded to the nearest int.
    /// </summary>
    private int GetQuestGoal(int id)
    {
        float value = questGoals[id];
        for (int i = 0; i < questPresseds[id]; i++)
        {
            if (i % 3 == 0)
            {
                value *= 2f;
            }
            else if (i % 3 == 1)
            {
                value *= 2.5f;
            }
            else if (i % 3 == 2)
            {
                value *= 2f;
            }
        }
        return Mathf.RoundToInt(value);
    }

    public void QuestUpdate()
    {
        bool isActivated = false;

        for (int i = 0; i < questProgresses.Length; i++)
        {
            int progress = questProgresses[i];
            // Maxed-out quests show the raw counter with an empty bar and a grey button.
            if (questPresseds[i] >= limit)
            {
                questBtns[i].color = btnDeactivatedColor;
                questBtns[i].GetComponent<UIButton>().hover = btnDeactivatedColor;
                frontBars[i].fillAmount = 0f;
                limitLbl[i].text = progress.ToString();
            }
            else
            {
                int goal = GetQuestGoal(i);
                if (progress >= goal)
                {
                    // The cap applies only to the display; the stored counter keeps growing past
                    // the goal.
                    progress = goal;
					questBtns[i].color = btnActivateColor;
					questBtns[i].GetComponent<UIButton>().hover = btnActivateColor;
                    if (!isActivated)
                    {
                        isActivated = true;
                    }
                }
                else
                {
                    questBtns[i].color = btnDeactivatedColor;
					questBtns[i].GetComponent<UIButton>().hover = btnDeactivatedColor;
                }
                frontBars[i].fillAmount = (float)progress / goal;
                limitLbl[i].text = (i == 12) ? progress + "/" + goal + " min" : progress + "/" + goal;
            }
        }

        // The marker stays lit only if at least one quest can be claimed right now.
        exclamation.SetActive(isActivated);

    }


    public void QuestBtn(GameObject go)
    {
        // The button's GameObject name must parse as the quest index.
        int questIndex = int.Parse(go.name);
        if (questPresseds[questIndex] >= limit)
        {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        if (questProgresses[questIndex] < GetQuestGoal(questIndex))
        {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
            return;
        }

        questPresseds[questIndex]++;
        // The claim count is saved at once, unlike progress, which waits for SaveStat.
        csData.Inst.Set(csWords.QUEST_BTN_PRESSED + questIndex, questPresseds[questIndex]);
        csDailyReward.Inst.ReceiveReward();
        exclamation.SetActive(false);
        QuestUpdate();
    }

    public int GetQuestProgress(int i)
    {
        return questProgresses[i];
    }

    public int GetQuestPressed(int i)
    {
        return questPresseds[i];
    }

    /// <summary>
    /// Resets slot 12 in memory only; nothing is written to csData here.
    /// </summary>
    public void InitMinute()
    {
        questProgresses[12] = 0;
        questPresseds[12] = 0;
    }
    /// <summary>
    /// This can only turn the marker on. QuestBtn and QuestUpdate are what turn it off.
    /// </summary>
    private void CheckExclamation(int i)
    {
        if (questPresseds[i] >= limit)
        {
            return;
        }
        if (questProgresses[i] >= GetQuestGoal(i))
        {
            if (!exclamation.activeSelf)
            {
                exclamation.SetActive(true);
            }

        }
    }

    public void AddMonsterKill()
    {
        questProgresses[0]++;
        CheckExclamation(0);
    }

    public void AddBossKill()
    {
        questProgresses[1]++;
        CheckExclamation(1);
    }

    public void AddHaloTap()
    {
        questProgresses[2]++;
        CheckExclamation(2);
    }

    public void AddWeaponForge()
    {
        questProgresses[3]++;
        CheckExclamation(3);
    }

    public void AddMercLevel()
    {
        questProgresses[4]++;

        CheckExclamation(4);
    }


    public void AddCast()
    {
        questProgresses[5]++;
        CheckExclamation(5);
    }



    public void AddTwitter()
    {
        questProgresses[6]++;
        CheckExclamation(6);
    }

    public void AddMeter(int meter)
    {
        // Adds the given amount rather than one, so slot 7 can jump past its goal in a single
        // call.
        questProgresses[7]+= meter;
        CheckExclamation(7);
    }

    public void AddInsta()
    {
        questProgresses[8]++;
        CheckExclamation(8);
    }

    public void AddFacebook()
    {
        questProgresses[9]++;
        CheckExclamation(9);
    }

    public void AddCriticaHit()
    {
        questProgresses[10]++;
      
        CheckExclamation(10);
    }

    public void AddWyrmling()
    {
        questProgresses[11]++;
        CheckExclamation(11);
    }

    public void AddDragon()
    {
        // This writes slot 16, not 12, because slot numbers do not follow the order of these
        // methods.
        questProgresses[16]++;

        CheckExclamation(16);
    }

    public void AddMin()
    {
        questProgresses[12]++;
        CheckExclamation(12);
    }

    public void AddCostume()
    {
        questProgresses[13]++;

        CheckExclamation(13);
    }

    public void AddTap()
    {
        questProgresses[14]++;
        CheckExclamation(14);
    }

    public void AddFallback()
    {
        questProgresses[15]++;
        CheckExclamation(15);
    }
}
