/*
 * Controls the guardian companion: its walk frames, idle drift, chosen costume, run-speed setting
 * and a reward glow. Start reads the saved speed and look, then advances the walk frame on each
 * forward event. While online, Clicker adds up the time of its steps. Once that total passes 70,
 * the guardian glows for ten seconds. A tap during the glow either awards currency directly or
 * offers a promotion, and ShowAd later passes the promotion's adFactor to an ad network.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections;

public class csAngel : MonoBehaviour
{
    public UILabel tmLbl;
    public UILabel adLbl;
    public GameObject glow;

    public GameObject video;
    public UISprite angelBtn0Spr;
    public UISprite angelBtn1Spr;

    private UISprite angelSpr;
    
    private Transform angelTf;
    private GameObject angel;

    private Vector2 vec = Vector2.zero;



    /// <summary>
    /// Placeholders. Start and SelectGuardian overwrite each entry with
    /// "guardian&lt;look&gt;_&lt;frame&gt;".
    /// </summary>
    private string[] walkSpriteNames = { "0", "1", "2" };

    private int angelLook;
    private int adFactor;
    private int walkNum;
    private float tm;

    /// <summary>
    /// fTime adds up Clicker step time since the last glow ended. isReady is true only while the
    /// glow is showing.
    /// </summary>
    float fTime;
    bool isReady;

    private const string glowEndStr = "GlowEnd";
    private const string setSpriteStr = "SetSprite";



    public Transform AngelTf
    {
        get
        {
            return angelTf;
        }
    }

    public GameObject Angel
    {
        get
        {
            return angel;
        }
    }

    public int AngelLook
    {
        get
        {
            return angelLook;
        }
    }

    /// <summary>
    /// Returns the step interval tm, not a distance.
    /// </summary>
    public float Gap
    {
        get
        {
            return tm;
        }
    }

    private static csAngel inst;
    public static csAngel Inst
    {
        get
        {
            return inst;
        }
    }


    void Awake()
    {
        inst = this;


        angel = gameObject;
        angelTf = transform;
        angelSpr = GetComponentInChildren<UISprite>();

        // Read in Awake so AngelLook is already valid when other objects run Start.
        angelLook = csData.Inst.GetInt(csWords.GUARDIAN_LOOK);
    }

    // Use this for initialization
    void Start()
    {
        tm = csData.Inst.GetFloat(csWords.RUN_SPEED);
        SpeedUpdate();

        for (int i = 0; i < walkSpriteNames.Length; i++)
        {
            walkSpriteNames[i] = "guardian" + angelLook + "_" + i;
        }
        angelSpr.spriteName = walkSpriteNames[0];
        angelBtn0Spr.spriteName = angelBtn1Spr.spriteName = "npc"+angelLook;
        csEventManager.Inst.StartListening(csGameController.forwardEvent, OnFoward);
    }

    public void SelectGuardian(GameObject go)
    {
        GameObject.Find("Dropdown").SetActive(false);

        // The button's name is the costume index. Index 0 skips the unlock check.
        int nthCostume = int.Parse(go.name);
        if(nthCostume > 0)
        {
            bool isUnlock = csData.Inst.GetBool(csWords.GUARDIAN_UNLOCK + nthCostume);
            if (!isUnlock)
            {
                csGameController.Inst.ShowInfoMessege(StringUID.CHARACTER_LOCK);
                csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);
                Debug.Log("Locked");
                return;
            }
        }
            

        angelLook = nthCostume;
        csData.Inst.Set(csWords.GUARDIAN_LOOK,nthCostume);
        for (int i = 0; i < walkSpriteNames.Length; i++)
        {
            walkSpriteNames[i] = "guardian" + angelLook + "_" + i;
        }

        angelSpr.spriteName = walkSpriteNames[0];
        angelBtn0Spr.spriteName = angelBtn1Spr.spriteName = "npc" + angelLook;
        csSkillManager.Inst.SetAndDisplayStat();
    }




    private void OnFoward()
    {
        if (csData.Inst.isBatterySave)
        {
            return;
        }
        // Cycles through frames 0, 1 and 2 using a running counter. In battery-save mode the frame
        // does not change.
        angelSpr.spriteName = walkSpriteNames[walkNum % walkSpriteNames.Length];
        walkNum++;
    }

    public void SetAngelMove()
    {
        // Removes any leftover TweenPosition so it does not fight the LeanTween drift that starts
        // below.
        Destroy(GetComponent<TweenPosition>());

        if (csData.Inst.isBatterySave)
        {
            return;
        }
        AngelPing();
    }

    private void AngelPing()
    {
        // Ping and Pong each pick a random local target, with x from -257 to -1 and y from 100 to
        // 219 (the integer Range excludes its maximum). Each chains to the other when it finishes,
        // so the drift continues until it is cancelled.
        LeanTween.cancel(angel);
        vec.x = UnityEngine.Random.Range(-257, 0);
        vec.y = UnityEngine.Random.Range(100, 220);
        LeanTween.moveLocal(angel, vec, 2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(AngelPong);
    }

    private void AngelPong()
    {
        LeanTween.cancel(angel);
        vec.x = UnityEngine.Random.Range(-257, 0);
        vec.y = UnityEngine.Random.Range(100, 220);
        LeanTween.moveLocal(angel, vec, 2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(AngelPing);
    }


    private void SpeedUpdate()
    {
        // Relies on tm holding exactly one of these literals. Any other value leaves the label as
        // it was.
        if (tm == 0.18f)
        {
            tmLbl.text = "x 1";
        }
        else if (tm == 0.14f)
        {
            tmLbl.text = "x 1.5";
        }
        else if (tm == 0.09f)
        {
            tmLbl.text = "x 2";
        }
        else if (tm == 0.06f)
        {
            tmLbl.text = "x 3";
        }
    }

    public void SetGap()
    {
        csGameController.Inst.PlaySound((int)csGameController.SOUND.CLICK);

        int fullSpeed = csData.Inst.GetInt(csWords.FULL_SPEED);


        // FULL_SPEED sets the length of the cycle. A value of 2 cycles through 0.18, 0.14, 0.09
        // and 0.06, then back to 0.18 (x1, x1.5, x2, x3). A value of 1 leaves out x3, and any
        // other value toggles between x1 and x1.5. A tm outside the current cycle, such as 0.06
        // when FULL_SPEED is 1, stays unchanged and is saved as it is.
        if(fullSpeed == 2)
        {
            if (tm == 0.18f)
            {
                tm = 0.14f;
            }
            else if (tm == 0.14f)    // x2
            {
                tm = 0.09f;
            }
            else if (tm == 0.09f) // x3
            {
                tm = 0.06f;
            }
            else if (tm == 0.06f)
            {
                tm = 0.18f;
            }
        }
        else if(fullSpeed == 1)
        {
            if (tm == 0.18f)
            {
                tm = 0.14f;
            }
            else if (tm == 0.14f)    // x2
            {
                tm = 0.09f;
            }
            else if (tm == 0.09f) // x3
            {
                tm = 0.18f;
            }
            
        }
        else
        {
            if (tm == 0.18f)
            {
                tm = 0.14f;
            }
            else if (tm == 0.14f)
            {
                tm = 0.18f;
            }
        }

        csData.Inst.Set(csWords.RUN_SPEED,tm);
        SpeedUpdate();
    }


    /// <summary>
    /// Each pass flags a click on the move script, then waits. The wait is 0.03 s during fever and
    /// 0.06 s under maxSpeed. Otherwise it matches tm, and any unmatched value falls back to 0.06
    /// s. The loop ends once the game state is OVER.
    /// </summary>
    private IEnumerator Clicker()
    {
        WaitForSeconds feverSpd = new WaitForSeconds(0.03f);
        WaitForSeconds x1Spd = new WaitForSeconds(0.18f);
        WaitForSeconds x15Spd = new WaitForSeconds(0.14f);
        WaitForSeconds x2Spd = new WaitForSeconds(0.09f);
        WaitForSeconds x3Spd = new WaitForSeconds(0.06f);

        float acc = 0;
        while (true)
        {
            if(csGameController.Inst.gState == csGameController.GAME_STATE.OVER)
            {
                break;
            }

            if (csHeroManager.Inst.playerSc.uState != csUnit.UNIT_STATE.FEVER)
            {
                if (csGameController.Inst.maxSpeed)
                {
                    csGameController.Inst.moveSc.isClicked = true;
                    acc = 0.06f;
                    yield return x3Spd;
                }
                else
                {
                    csGameController.Inst.moveSc.isClicked = true;
                    acc = tm;
                    if (tm == 0.18f)
                    {
                        yield return x1Spd;
                    }
                    else if (tm == 0.14f)
                    {
                        yield return x15Spd;
                    }
                    else if (tm == 0.09f)
                    {
                        yield return x2Spd;
                    }
                    else
                    {
                        yield return x3Spd;
                    }
                }

            }
            else
            {
                csGameController.Inst.moveSc.isClicked = true;
                acc = 0.03f;
                yield return feverSpd;
            }

            // acc holds the wait just taken, so fTime roughly counts seconds of stepping while
            // connected; offline steps add nothing. After 70, Glow is called on every step, but it
            // returns early while a glow is active.
            if (csInternet.isConnected)
            {
                fTime += acc;
                if (fTime > 70)
                {
                    Glow();
                }
            }
        }
    }






    /// <summary>
    /// Halts the drift so the glowing guardian stays still, and schedules GlowEnd in 10 s in case
    /// it is never tapped.
    /// </summary>
    private void Glow()
    {
        if (isReady)
        {
            return;

        }
        isReady = true;

        glow.SetActive(true);
        Invoke(glowEndStr, 10f);
        LeanTween.cancel(angel);
    }

    /// <summary>
    /// Shared by the timeout and the tap: resets the counter, clears the glow and resumes drifting.
    /// </summary>
    private void GlowEnd()
    {
        SetFTimeZero();
        isReady = false;
        glow.SetActive(false);
        AngelPing();
    }

    public void SetFTimeZero()
    {
        fTime = 0;
    }

    public void AngelBtn()
    {
        if(!isReady)
        {
            return;
        }
        csAchievement.Inst.AddHaloTap();
        // The untapped-glow timer from Glow is cancelled, so it cannot end a later glow.
        CancelInvoke(glowEndStr);
        GlowEnd();
        // 35% of taps award one currency unit directly. The same award is given when neither Unity
        // Ads nor Vungle has a video ready.
        float roll = UnityEngine.Random.Range(0f, 1f);
        if(roll < 0.35f)
        {
            csTapjoy.Inst.AwardCurrency(1);
            csHUDManager.Inst.RewardETCUpdate(angelTf.position, 1);
        }
        else
        {
            if (!csUnityADManager.Inst.GetReadyToUnityAD("rewardedVideo")
                && !csVungleManager.Inst.GetReadyToVungle())
            {
                csTapjoy.Inst.AwardCurrency(1);
                csHUDManager.Inst.RewardETCUpdate(angelTf.position, 1);
                return;
            }
            int factor = -1;
            // A second roll picks the offer. Below 0.4 gives 0, 1 or 2 (gold, iron, gem). From 0.4
            // to 0.7 gives 3 (attack), or 2 or 3 when the guardian is enabled. From 0.7 to 0.9
            // gives 4 (speed), but falls back to 0 to 2 when FULL_SPEED is already 2. Anything
            // higher gives 5 (fever).
            roll = UnityEngine.Random.Range(0f, 1f);
            if(roll < 0.4f)
            {
                factor = UnityEngine.Random.Range(0, 3);
            }
            else if(roll < 0.7f)
            {
                if (csItemManager.Inst.GuardianEnabled)
                {
                    factor = UnityEngine.Random.Range(2, 4);
                }
                else
                {
                    factor = 3;
                }
            }
            else if(roll < 0.9f)
            {
                int fullSpeed = csData.Inst.GetInt(csWords.FULL_SPEED);
                if (fullSpeed == 2)
                {
                    factor = UnityEngine.Random.Range(0, 3);
                }
                else
                {
                    factor = 4;
                }
            }
            else
            {
                factor = 5;
            }

            switch(factor)
            {
                case 0:
                    // The gold offer is built here, not taken from the string table, because it
                    // embeds the amount. Every language other than English gets the Korean text.
                    // [ffff00]…[-] is NGUI colour markup.
                    adLbl.text = (Linguist.Inst.currentLanguage == LanguageUID.ENGLISH) ?
                    "Watch promotion video and get [ffff00]" + GetAngelGold() + " gold[-]":
                    "홍보 영상을 보면 [ffff00]" + GetAngelGold() + " 골드[-]선물로 줄게요";
                    break;
                case 1:
                    adLbl.text = Linguist.Inst.GetString(StringUID.PROMOTION_IRON);
                    break;
                case 2:
                    adLbl.text = Linguist.Inst.GetString(StringUID.PROMOTION_GEM);
                    break;
                case 3:
                    adLbl.text = Linguist.Inst.GetString(StringUID.PROMOTION_ATK);
                    break;
                case 4:
                    adLbl.text = Linguist.Inst.GetString(StringUID.PROMOTION_SPEED);
                    break;
                case 5:
                    adLbl.text = Linguist.Inst.GetString(StringUID.PROMOTION_FEVER);
                    break;

            }
            adFactor = factor;
            csGameController.Inst.ShowBtn(video);
        }

        
        
    }

    public long GetAngelGold()
    {
        long baseGold = csGoldenChest.Inst.Get1TierGold();
        // The multiplier rises by 0.1 for each full 100 levels and is capped at 2. Level 250 gives
        // floor(2.5) = 2, so 1.2, and level 1000 or more gives 2. The cast to long truncates.
        float levelFactor = Mathf.FloorToInt(csHeroManager.Inst.playerSc.statSc.LEVEL * 0.01f) * 0.1f + 1f;
        if(levelFactor > 2f)
        {
            levelFactor = 2f;
        }

        return (long)(baseGold * levelFactor);
    }


    public void ShowAd()
    {
        // Unity Ads is tried first and Vungle second. The offer panel is closed before the ad
        // plays, and the offer chosen in AngelBtn goes along as adFactor.
        if(csUnityADManager.Inst.GetReadyToUnityAD("rewardedVideo"))
        {
            csGameController.Inst.BackBtn(video);
            csUnityADManager.Inst.ShowAd("rewardedVideo",adFactor);
        }
        else if(csVungleManager.Inst.GetReadyToVungle())
        {
            csGameController.Inst.BackBtn(video);
            csVungleManager.Inst.ShowVungleAD(adFactor);
        }
        else
        {
            csGameController.Inst.ShowInfoMessege(StringUID.READY_TO_AD);
        }
    }
}
