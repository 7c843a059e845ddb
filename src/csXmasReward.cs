/*
 * Runs a Christmas reward chest. Init resets the view, and ADRoulette or GemRoulette hides the
 * button and starts an ad or a gem payment. Rouletting spins and shrinks the holder, and the end
 * of the scale tween opens the chest and starts Open, which rolls a random prize, saves it and
 * updates its label. A static instance set in Awake is reached through Inst.
 */
using UnityEngine;
using System.Collections;

public class csXmasReward : MonoBehaviour
{
	public UISprite greatChestSpr;
	public UISprite charaSpr;
	public ParticleSystem chestFlash;
	
	/// <summary>
	/// Set in Awake, so the last instance to wake replaces any earlier one.
	/// </summary>
	static csXmasReward inst;
	/// <summary>
	/// One cached wait object is reused for every 0.02 second step of GenerateETC.
	/// </summary>
	readonly WaitForSeconds wait002 = new WaitForSeconds(0.02f);
	
	public csXmasReward(){}
	
    public static csXmasReward Inst { get { return inst; } }

    void Awake ()
    {
        inst = this;
    }

	public void OpenXmasRewardChest()
	{
		greatChestSpr.spriteName = "rewardChestClose";
		greatChestSpr.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Undoes Rouletting: the holder returns to 0.85 scale and zero rotation after being tweened to
	/// zero scale, and the button is shown again.
	/// </summary>
	public void Init()
	{
		Transform tf = greatChestSpr.transform;
		tf = tf.FindChild("XmasHolder");
		tf.localScale = Vector2.one * 0.85f;
		tf.localEulerAngles = Vector3.zero;
		
		tf = greatChestSpr.transform;
		tf = tf.FindChild("Btn");
		tf.gameObject.SetActive(true);
		
		greatChestSpr.spriteName = "rewardChestClose";
		charaSpr.spriteName = "empty";
	}
	
	public void ADRoulette()
	{
		Transform tf = greatChestSpr.transform;
		tf = tf.FindChild("Btn");
		tf.gameObject.SetActive(false);
		
		if (csUnityADManager.Inst.GetReadyToUnityAD("rewardedVideo"))
			csUnityADManager.Inst.ShowAd("rewardedVideo", 7);
		else if (csVungleManager.Inst.GetReadyToVungle())
			csVungleManager.Inst.ShowVungleAD(7);
		else
		{
			// No ad to watch: the button comes back so the player can try again.
			tf.gameObject.SetActive(true);
			csGameController.Inst.ShowInfoMessege(StringUID.READY_TO_AD);
		}
	}
	
	public void GemRoulette()
	{
		Transform tf = greatChestSpr.transform;
		tf = tf.FindChild("Btn");
		tf.gameObject.SetActive(false);
		
		csGoldenChest.Inst.SpendGem(13);
	}

	public void Rouletting()
	{
		Transform tf = greatChestSpr.transform;
		tf = tf.FindChild("XmasHolder");
		// The holder turns to 180 degrees in 0.5 seconds, and OnRotateEnd turns it on to 360 in
		// another 0.5. The spin therefore ends with the 1 second scale tween.
		LeanTween.rotateZ(tf.gameObject, 180f, 0.5f).setOnComplete(OnRotateEnd);
		LeanTween.scale(tf.gameObject, Vector3.zero, 1f).setOnComplete(OnScaleEnd);
	}
	
	void OnRotateEnd()
	{
		Transform tf = greatChestSpr.transform;
		tf = tf.FindChild("XmasHolder");
		LeanTween.rotateZ(tf.gameObject, 360f, 0.5f);
	}
	
	void OnScaleEnd()
	{
		greatChestSpr.spriteName = "rewardChestOpen";
		chestFlash.Play();
		StartCoroutine("Open");
	}
	
	IEnumerator Open()
	{
		yield return new WaitForSeconds(1f);
		
		float rnd = Random.Range(0f, 1f);
		
		// Thresholds are cumulative: 40% gold chest, 35% iron, 15% meat, 5% egg and 5% unlock. For
		// example, rnd 0.8 gives meat.
		if (rnd < 0.4f)
		{
			csGoldenChest.Inst.OpenRandomGoldChest(greatChestSpr.transform);
		}
		else if (rnd < 0.75f)
		{
			// The int form of Range excludes the maximum, so this gives 50 to 99 iron.
			int amount = Random.Range(50, 100);
			csGameController.Inst.DisplayAward(3, amount);
			StartCoroutine(GenerateETC(amount, greatChestSpr.transform, 3));
			
			// The coroutine already holds the award count, because the int was passed by value.
			// From here on, amount becomes the new stored total.
			amount += csData.Inst.GetInt(csWords.IRON);
			
			csData.Inst.Set(csWords.IRON, amount);
			csWeaponManager.Inst.IronLabelUpdate(amount);
		}
		else if (rnd < 0.9f)
		{
			int amount = Random.Range(2, 6);
			csGameController.Inst.DisplayAward(2, amount);
			StartCoroutine(GenerateETC(amount, greatChestSpr.transform, 2));
			
			amount += csData.Inst.GetInt(csWords.MEAT);
			
			csData.Inst.Set(csWords.MEAT, amount);
			csRebirthManager.Inst.MeatLabelUpdate(amount);
		}
		else if (rnd < 0.95f)
		{
			int amount = Random.Range(2, 6);
			csGameController.Inst.DisplayAward(5, amount);
			StartCoroutine(GenerateETC(amount, greatChestSpr.transform, 5));
			
			amount += csData.Inst.GetInt(csWords.EGG);
			
			csData.Inst.Set(csWords.EGG, amount);
			csLookManager.Inst.EggUpdate(amount);
		}
		else
		{
			// A second roll splits the 5% unlock chance evenly, so each unlock has a 1.25% chance
			// overall.
			rnd = Random.Range(0f, 1f);
			
			if (rnd < 0.25f)
			{
				csData.Inst.Set(csWords.GUARDIAN_UNLOCK + 1, true);
				charaSpr.spriteName = "npc1";
			}
			else if (rnd < 0.5f)
			{
				csData.Inst.Set(csWords.GUARDIAN_UNLOCK + 2, true);
				charaSpr.spriteName = "npc2";
			}
			else if (rnd < 0.75f)
			{
				csData.Inst.Set(csWords.HERO_LOOK_UNLOCK + "07", true);
				charaSpr.spriteName = "hero7";
			}
			else
			{
				csData.Inst.Set(csWords.HERO_LOOK_UNLOCK + "08", true);
				charaSpr.spriteName = "hero8";
			}
			
			// No GenerateETC runs in this branch, so the reset is delayed to leave the character
			// sprite visible.
			Invoke("Init", 1f);
		}
	}
	
	public IEnumerator GenerateETC(int amount, Transform tf, int code)
	{
		int repeat = 0;
		
		while (true)
		{
			// The loop spawns at most 51 icons, since repeat reaches 51 before it breaks. With
			// amount 0 it spawns none and resets at once.
			if (repeat > 50 || amount <= 0)
			{
				Init();
				break;
			}
			
			csHUDManager.Inst.RewardETCUpdate(tf.position, code);
			
			amount--;
			repeat++;
			
			yield return wait002;
		}
	}
}
