/*
 * Flies a collected-item sprite to the screen slot for its type, then hides it. Its sprite name
 * decides which entry of csGameController.Inst.belongs it moves toward.
 */
using UnityEngine;

public class csCoin : MonoBehaviour 
{
	#region private field
	/// <summary>
	/// Cached so the tween and End do not look up gameObject each time.
	/// </summary>
	GameObject go;
	/// <summary>
	/// The NGUI sprite whose name doubles as the item type in Belong.
	/// </summary>
	UISprite tkSpr;
	#endregion
	
	#region read only field
	/// <summary>
	/// Sprite names that Belong compares against; the five coin names all share the first
	/// destination slot.
	/// </summary>
	const string gold = "coin_gold";
	const string silver = "coin_silver";
	const string copper = "coin_copper";
	const string red = "coin_red";
	const string platinum = "coin_platinum";
	
	const string meat = "raw_meat";
	const string key = "key";
	const string gem = "redgem";
	const string jaru = "jaru";
	const string potion = "itm_141";
	const string iron = "iron";

	const string golden0 = "golden_0";
	const string golden1 = "golden_1";
	const string golden2 = "golden_2";
	const string golden3 = "golden_3";
	const string golden4 = "golden_4";

	const string egg = "egg";
	#endregion
	
	
	void Awake()
	{
		go = gameObject;
		tkSpr = GetComponent<UISprite>();
	}
	
	
	/// <summary>
	/// Changing the sprite name starts the flight at once, so the name must be one that Belong
	/// recognises.
	/// </summary>
	void SetSprite(string str)
	{
		tkSpr.spriteName = str;
		Belong();
	}
	
	/// <summary>
	/// Each branch starts the same one-second easeOutQuint move, differing only in the belongs
	/// index. A name that matches none starts no tween, so End is never called and the object stays
	/// active.
	/// </summary>
	void Belong()
	{
		float dur = 1f;
		LeanTweenType easeType = LeanTweenType.easeOutQuint;
		
		if (tkSpr.spriteName.Equals(gold) || tkSpr.spriteName.Equals(silver) 
		    || tkSpr.spriteName.Equals(copper) || tkSpr.spriteName.Equals(red) 
		    || tkSpr.spriteName.Equals(platinum))
		{
			// The position is read once when the tween starts, so the coin heads to where the slot
			// was at that moment.
			LeanTween.move(go, csGameController.Inst.belongs[0].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(meat)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[1].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(key)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[2].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(gem)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[3].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(jaru)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[4].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(potion)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[5].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(golden0))
		{
			LeanTween.move(go, csGameController.Inst.belongs[6].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(golden1)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[7].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(golden2)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[8].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(golden3)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[9].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(golden4)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[10].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(iron)) 
		{
			LeanTween.move(go, csGameController.Inst.belongs[11].position, dur).setOnComplete(End).setEase(easeType);
		}
		else if (tkSpr.spriteName.Equals(egg)) 
		{
			// The egg uses index 4, the same destination as jaru.
			LeanTween.move(go, csGameController.Inst.belongs[4].position, dur).setOnComplete(End).setEase(easeType);
		}
	}
	
	/// <summary>
	/// Called by LeanTween when the move finishes; the object is deactivated, not destroyed.
	/// </summary>
	void End()
	{
		gameObject.SetActive(false);
	}
}
