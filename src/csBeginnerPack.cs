/*
 * Shows a 24-hour countdown for the beginner pack, starting from the first-play time stored in
 * csData. When the countdown runs out, it hides the pack's entry in the shop list and rearranges
 * the list.
 */
using UnityEngine;
using System;
using System.Collections;

public class csBeginnerPack : MonoBehaviour
{
    public UILabel goldLbl;
    private UILabel timeLbl;
    private DateTime firstTime;
    private TimeSpan span;
    private readonly TimeSpan packDuration = new TimeSpan(24, 0, 0);

    private WaitForSeconds wait = new WaitForSeconds(1f);


    private void OnEnable()
    {
        var timeStr = csData.Inst.GetString(csWords.FIRST_PLAY_TIME);
        // The stored value must be "year:month:day:hour:minute:second", six integer parts, or the
        // parsing below throws.
        var parts = timeStr.Split(new char[] { ':' });
        timeLbl = GetComponent<UILabel>();
        firstTime = new DateTime(int.Parse(parts[0]),
            int.Parse(parts[1]), int.Parse(parts[2]),
            int.Parse(parts[3]), int.Parse(parts[4]),
            int.Parse(parts[5]));

        StartCoroutine(UpdatingCountdown());
    }

    private IEnumerator UpdatingCountdown()
    {
        TimeSpan restSpan = new TimeSpan();
        while (true)
        {
            // Both the label update and the expiry check happen only while the UI state is
            // LEFTRIGHT, so the pack can only be hidden in that state. Hiding it also ends the
            // coroutine.
            if (csGameController.Inst.uState == csGameController.UI_STATE.LEFTRIGHT)
            {
                span = csTimer.Inst.GetCurrentTime() - firstTime;

                if (span.TotalSeconds >= packDuration.TotalSeconds)
                {
                    csGameController.Inst.casheTfs[(int)csGameController.CASHE.BEGINNER].gameObject.SetActive(false);
					csGameController.Inst.CashArrange();
                    break;
                }
                restSpan = packDuration - span;
                timeLbl.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    restSpan.Hours, restSpan.Minutes, restSpan.Seconds);
            }
            yield return wait;
        }
    }

	public void SetBeginnerPack()
	{
		long gold = csGoldenChest.Inst.Get2TierGold ();
		goldLbl.text = gold.ToString ();
	}
}
