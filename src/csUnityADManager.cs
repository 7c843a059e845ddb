/*
 * Grants rewards after watched ads. Inst finds the scene's instance lazily. ShowAd plays a Unity
 * Ads placement and calls OnADEnd with the reward code only when the result is Finished; the
 * Vungle path calls OnADEnd with the same codes. OnADEnd resets the angel timer and applies the
 * reward for its code. Codes 3 and 5 turn on a boost that OneMinute later turns off.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using System.Collections;

public class csUnityADManager : MonoBehaviour {

	public static csUnityADManager Inst {
		get {
			if (inst == null) {
				inst = FindObjectOfType(typeof(csUnityADManager)) as csUnityADManager;
			}
			return inst;
		}
	}
	private static csUnityADManager inst;
	
	WaitForSeconds wait = new WaitForSeconds(0.5f);
	
	
	public bool GetReadyToUnityAD(string str) {
		return Advertisement.IsReady(str);
	}
	
	
	public void ShowAd(string adName, int code) {

		ShowOptions showOpt = new ShowOptions();
		showOpt.resultCallback = (ShowResult result) => {
			if(result == ShowResult.Finished) {OnADEnd(code);}
			return; };
		Advertisement.Show(adName, showOpt);
	}
	
	public void OnADEnd(int code) {
		csAngel.Inst.SetFTimeZero();
		switch(code) {
		case 0:
			long gold = csAngel.Inst.GetAngelGold();
			csGameController.Inst.DisplayAward(0, gold);
			csData.Inst.Gold += gold;
			csData.Inst.Set(csWords.GOLD, csData.Inst.Gold);
			csGameController.Inst.GoldUpdate();
			StartCoroutine(csGoldenChest.Inst.GenerateCoin(gold, csAngel.Inst.AngelTf));
			break;
		case 1:
			// Reads the saved iron, adds the ad amount and hands the new total to IronQ.
			int curIron = csData.Inst.GetInt(csWords.IRON);
			curIron += csData.Inst.IronForAD;
			csWeaponManager.Inst.IronQ(curIron);
			csGameController.Inst.DisplayAward(3, csData.Inst.IronForAD);
			StartCoroutine(csDailyReward.Inst.GenerateETC(csData.Inst.IronForAD, csAngel.Inst.AngelTf, 3));
			break;
		case 2:
			csTapjoy.Inst.AwardCurrency(csData.Inst.GemForAD);
			StartCoroutine(csDailyReward.Inst.GenerateETC(csData.Inst.GemForAD, csAngel.Inst.AngelTf, 1));
			break;
		case 3:
			csGameController.Inst.adATKIncreaseFactor = 1.51f;
			StartCoroutine("OneMinute", code);
			break;
		case (int)AD_TYPE.SPECIAL_LETTER:
			csItemManager.Inst.TurnOnGuardian();
			csGuardianshipOfGK.Inst.StartCoroutine("UpdatingGuardianship");
			break;
		case 5:
			csGameController.Inst.maxSpeed = true;
			StartCoroutine("OneMinute", code);
			break;
		case 6:
			csGoldenChest.Inst.FeverDouble();
			break;
		case 7:
			csXmasReward.Inst.Rouletting();
			break;
		}

	}
	
	// The latest timer of each boost (by reward code); an earlier one leaves that boost on.
	int[] boostTimers = new int[6];

	/// <summary>
	/// Counts 0.5 s ticks only while the UI is IDLE, so a boost lasts 60 seconds of idle time and
	/// pauses while panels are open. Example: ads at idle seconds 0 and 30 get timers 1 and 2. The
	/// first coroutine ends at 60 but leaves the boost on, and the second ends it at 90.
	/// </summary>
	IEnumerator OneMinute(int code) {
		float fTime = 0;
		int timer = ++boostTimers[code];
		while(true) {
			if(csGameController.Inst.uState == csGameController.UI_STATE.IDLE) {
				fTime += 0.5f;
				if(fTime >= 60) {

					// Ends only its own boost, and only if no later ad restarted that boost.
					if(code == 5 && timer == boostTimers[code] && csGameController.Inst.maxSpeed){
						csGameController.Inst.maxSpeed = false;
					}
					if(code == 3 && timer == boostTimers[code] && csGameController.Inst.adATKIncreaseFactor > 1) {
						csGameController.Inst.adATKIncreaseFactor = 1f;
					}
					break;
				}
			}
			yield return wait;
		}
	}
	
	/// <summary>
	/// Reward codes of OnADEnd; Vungle finishes with the same codes.
	/// </summary>
	public enum AD_TYPE { SPECIAL_LETTER = 4 }
}
