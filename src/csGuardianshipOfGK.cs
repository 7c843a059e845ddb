/*
 * Runs a three-hour guardian bonus started through a rewarded ad and keyed to a start time stored
 * in csData as six colon-separated numbers. Awake restores that time. When online, Start shows the
 * time left and resumes the countdown. The UpdatingGuardianship coroutine ticks each second until
 * three hours have passed, then turns the guardian off. ShowADForPotion refuses while a bonus is
 * active; otherwise it stamps a new start time and shows an ad, or grants the bonus directly when
 * no ad network is ready.
 */
using UnityEngine;
using System.Collections;
using System;

public class csGuardianshipOfGK : MonoBehaviour
{
    public UILabel guardianshipLbl;
    public UILabel effectLbl;
    
    readonly TimeSpan guardianDuration = new TimeSpan(3, 0, 0);

    DateTime viewTime;
    TimeSpan span;
    /// <summary>
    /// Cached and reused on every tick, so no new object is allocated each second.
    /// </summary>
    readonly WaitForSeconds wait = new WaitForSeconds(1.0f);
    const string advideo = "rewardedVideo";

    static csGuardianshipOfGK inst;
    public static csGuardianshipOfGK Inst
    {
        get
        {
            return inst;
        }
    }

    void Awake()
    {
        inst = this;
        // The stored value is year:month:day:hour:minute:second as written by ShowADForPotion; it
        // must hold six integer parts or parsing throws.
        string savedTime = csData.Inst.GetString(csWords.GK_GUARDIANSHIP_TIME);
        string[] sub = savedTime.Split(':');
        viewTime = new DateTime(Int32.Parse(sub[0]),
                                Int32.Parse(sub[1]),
                                Int32.Parse(sub[2]),
                                Int32.Parse(sub[3]),
                                Int32.Parse(sub[4]),
                                Int32.Parse(sub[5]));
    }

	// Use this for initialization
	void Start () {
        if (csInternet.isConnected)
        {

            // Elapsed time is measured with csTimer rather than the device clock. With 1 h 20 m 15
            // s elapsed, restSpan is 1:39:45 and the label reads 01:39:45.
            span = csTimer.Inst.GetCurrentTime() - viewTime;
            if (span.TotalSeconds >= guardianDuration.TotalSeconds)
            {
                /// expired
                InitLabel();
            }
            else
            {
                /// got more time
                span = csTimer.Inst.GetCurrentTime() - viewTime;
                TimeSpan restSpan = guardianDuration - span;

                guardianshipLbl.text = string.Format("{0:D2}:{1:D2}:{2:D2}", restSpan.Hours,
                                        restSpan.Minutes,
                                        restSpan.Seconds);
                StartCoroutine(UpdatingGuardianship());

                csItemManager.Inst.TurnOnGuardian();
            }
        }
        else
        {
            guardianshipLbl.text = Linguist.Inst.GetString(StringUID.INTERNET_REACHABLITY);
        }
	}

    /// <summary>
    /// Checks for expiry once a second, but updates the label only while the UI is in the LEFTRIGHT
    /// state. On expiry it turns the guardian off, clears the label and ends.
    /// </summary>
    IEnumerator UpdatingGuardianship()
    {
        TimeSpan restSpan = new TimeSpan();
        while (true)
        {
            if (csGameController.Inst.uState == csGameController.UI_STATE.LEFTRIGHT)
            {
                span = csTimer.Inst.GetCurrentTime() - viewTime;
                if (span.TotalSeconds >= guardianDuration.TotalSeconds)
                {
                    /// expired
                    csItemManager.Inst.TurnOffGuardian();
                    InitLabel();
                    break;
                }
                restSpan = guardianDuration - span;
                guardianshipLbl.text = string.Format("{0:D2}:{1:D2}:{2:D2}", restSpan.Hours,
                                                            restSpan.Minutes,
                                                            restSpan.Seconds);
            }
			else
			{
				span = csTimer.Inst.GetCurrentTime() - viewTime;
				if (span.TotalSeconds >= guardianDuration.TotalSeconds)
				{
					/// expired
					csItemManager.Inst.TurnOffGuardian();
					InitLabel();
					break;
				}
			}
            yield return wait;
        }
    }

    void InitLabel()
    {
        guardianshipLbl.text = string.Empty;
    }

    public void SetGuardianshipBox()
    {
        effectLbl.text = GetEffect();
    }

    string GetEffect()
    {
        string s = string.Empty;
        s = Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? 
            "[FE642E]drink potion automatically[-]" : 
            "[FE642E]포션을 스스로 마십니다[-]";

        // ADGold and ADATK are multipliers: 1.25 gives 0.25, shown as 25%. A value of 1.0 or less
        // adds no line.
        float adGold  = csBookManager.Inst.ADGold - 1.0f;
        if (adGold > 0.0f)
        {
            s += "\r\n";
            s += Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? 
                "[FE642E]Increase monster gold by " + (adGold * 100).ToString("n0") + "%[-]" : 
                "[FE642E]몬스터 금화 " + (adGold * 100).ToString("n0") + "% 증가[-]";
        }

        float adATK = csBookManager.Inst.ADATK - 1.0f;
        if (adATK > 0.0f)
        {
            s += "\r\n";
            s += Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? 
                "[FE642E]Increase ATK of heros by " + (adATK * 100).ToString("n0") + "%[-]" :
                "[FE642E]영웅, 용병 공격력 " + (adATK * 100).ToString("n0") + "% 증가[-]";
        }
        return s;
    }

    public void ShowADForPotion()
    {
        if (!csInternet.isConnected)
        {
            csGameController.Inst.ShowInfoMessege(StringUID.INTERNET_REACHABLITY);
            return;
        }
        // Refuses with a deny sound while the current bonus is still running.
        span = csTimer.Inst.GetCurrentTime() - viewTime;
        if (span.TotalSeconds < guardianDuration.TotalSeconds)
        {
            csGameController.Inst.PlaySound((int)csGameController.SOUND.DENY);

            return;
        }
        // The start time is saved before any ad shows, so the bonus counts from this moment.
        viewTime = csTimer.Inst.GetCurrentTime();
        csData.Inst.Set(csWords.GK_GUARDIANSHIP_TIME,
            viewTime.Year + ":" +
            viewTime.Month + ":" +
            viewTime.Day + ":" +
            viewTime.Hour + ":" +
            viewTime.Minute + ":" +
            viewTime.Second);
        // Tries Unity Ads first, then Vungle. If neither is ready, the bonus is granted at once
        // and the countdown is started here.
        if (csUnityADManager.Inst.GetReadyToUnityAD(advideo))
        {
            csUnityADManager.Inst.ShowAd(advideo, (int)csUnityADManager.AD_TYPE.SPECIAL_LETTER);
        }
        else if (csVungleManager.Inst.GetReadyToVungle())
        {
            csVungleManager.Inst.ShowVungleAD((int)csUnityADManager.AD_TYPE.SPECIAL_LETTER);
        }
        else
        {
            /// connectivity Error
            csItemManager.Inst.TurnOnGuardian();
            StartCoroutine("UpdatingGuardianship");
        }
        // Closes the Guardianship panel through BackBtn when it is present.
        GameObject g = GameObject.Find("Guardianship");
        if (g)
        {
            csGameController.Inst.BackBtn(g);
        }
    }
}
