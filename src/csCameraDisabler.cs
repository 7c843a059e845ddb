/*
 * Once per second, deactivates this object when the player is more than 30 units to its right,
 * which also stops the coroutine.
 */
using UnityEngine;
using System.Collections;

public class csCameraDisabler : MonoBehaviour
{
	Transform bgTf;
	readonly WaitForSeconds wait = new WaitForSeconds(1f);


	/// <summary>
	/// Each activation starts a fresh check loop.
	/// </summary>
	void OnEnable()
	{
		bgTf = transform;
		StartCoroutine(Check());
	}
	
	IEnumerator Check()
	{
		while (true)
		{
			yield return wait;
			if (csHeroManager.Inst.playerSc.chTf.position.x - bgTf.position.x > 30f)
			{
				gameObject.SetActive(false);
			}
		}
	}


}
