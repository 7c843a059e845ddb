using UnityEngine;

public class csInstagram : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		AndroidInstagramManager.OnPostingCompleteAction += OnPostingCompleteAction;
	}

	// The static event outlives this scene's object, so the handler leaves with it.
	void OnDestroy ()
	{
		AndroidInstagramManager.OnPostingCompleteAction -= OnPostingCompleteAction;
	}

	/// <summary>
	/// A successful post counts toward quest 8 and saves that quest at once. A failure only shows a
	/// toast.
	/// </summary>
	void OnPostingCompleteAction(InstagramPostResult result) 
	{
	    
		if(result == InstagramPostResult.OK)
		{
			csAchievement.Inst.AddInsta();
			csAchievement.Inst.SaveStat(8);
		}
		else
		{
			AndroidToast.ShowToastNotification("Oops, post failed, something was wrong", 1);
		}
	}
}
