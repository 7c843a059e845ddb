/*
 * Plays Vungle video ads and routes completed views to the shared reward handling in
 * csUnityADManager. ShowVungleAD stores the reward code in a field before playing, and the
 * finished event reads it back. Only one code is held at a time, so a second call before the first
 * ad finishes replaces it. App pause and resume are forwarded to the plugin.
 */
using UnityEngine;
using System.Collections.Generic;



public class csVungleManager : MonoBehaviour {

	int code;
	
	public static csVungleManager Inst {
		get {
			if (inst == null) {
				inst = FindObjectOfType(typeof(csVungleManager)) as csVungleManager;
			}
			return inst;
		}
	}
	private static csVungleManager inst;
	
	void Awake () {
		// Subscribed in Awake and removed in OnDestroy, so a reloaded scene leaves no stale handler
		// on the static Vungle event.
		Vungle.onAdFinishedEvent += onAdFinishedEvent;
	}

	void OnDestroy () {
		Vungle.onAdFinishedEvent -= onAdFinishedEvent;
	}
	
	
	void Start () {
		Vungle.init("YOUR_VUNGLE_APP_ID", "vungleTest", "vungleTest");
	}
	
	public bool GetReadyToVungle() {
		return Vungle.isAdvertAvailable();
	}
	
	public void ShowVungleAD(int rewardCode) {

		code = rewardCode;
      	Dictionary<string, object> options = new Dictionary<string, object>();
       	options.Add("incentivized", true);
       	options.Add("orientation", true);
       	options.Add("large", true);

		// The close-early alert texts are English when the language is English and Korean for any
		// other language.
		options.Add("alertTitle", Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "Careful!" : "조심");
        options.Add("alertText", Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? 
            "If the video isn't completed you won't get your reward! Are you sure you want to close early?" : "지금 창을 닫으면 보상을 얻을 수 없습니다. 창을 닫으시겠습니까?");
        options.Add("closeText", Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "Close" : "닫기");
		options.Add("continueText", Linguist.Inst.currentLanguage == LanguageUID.ENGLISH ? "Keep Watching" : "계속 보기");
		
       	Vungle.playAdWithOptions(options);
	}
	
	void onAdFinishedEvent (AdFinishedEventArgs arg) {
		// Granted only for a completed view, like the Unity Ads path.
		if (arg.IsCompletedView)
			csUnityADManager.Inst.OnADEnd(code);
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus) {
			Vungle.onPause ();
		}
		else {
			Vungle.onResume ();
		}
	}
}
