/*
 * When the scene starts, subscribes to the Twitter manager's posting result and then initializes
 * the manager. A successful post counts toward quest slot 6, saves that slot and shows a toast. A
 * failed post shows an error toast.
 */
using UnityEngine;

public class csTwitter : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

        SA.Common.Pattern.Singleton<AndroidTwitterManager>.Instance.OnPostingCompleteAction += OnPostingCompleteAction;
        SA.Common.Pattern.Singleton<AndroidTwitterManager>.Instance.Init();
	}

	// The manager outlives this scene's object, so the handler leaves with it.
	void OnDestroy () {
        if (SA.Common.Pattern.Singleton<AndroidTwitterManager>.IsDestroyed == false)
            SA.Common.Pattern.Singleton<AndroidTwitterManager>.Instance.OnPostingCompleteAction -= OnPostingCompleteAction;
	}
	
    void OnPostingCompleteAction(TWResult result) {
        if (result.IsSucceeded)
        {
            csAchievement.Inst.AddTwitter();
            csAchievement.Inst.SaveStat(6);
			AndroidToast.ShowToastNotification("Success", 1);
        }else{
        	AndroidToast.ShowToastNotification("Oops, post failed, something was wrong", 1);
        }
    }
}
