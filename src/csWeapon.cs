/*
 * Swaps the weapon object under the unit's Body/weapon transform. SetLook destroys the current
 * child named w and starts SetLooking. After the end of the frame, SetLooking loads the Resources
 * prefab Weapon/<name>, parents it at the weapon's origin and names it w, so the next SetLook
 * finds it.
 */
using UnityEngine;
using System.Collections;

public class csWeapon : MonoBehaviour {
	[SerializeField]
	private Transform weaponTf;
	
	public Transform WeaponTf {
		get {
			return weaponTf;
		}
	}
	
	
	void Awake() {
		weaponTf = transform.Find("Body/weapon");
	}
	
	
	
	public void SetLook (string str)
	{
		Transform childTf = weaponTf.FindChild("w");
		if (childTf) {			
			Destroy (childTf.gameObject);
		}			
		StartCoroutine ("SetLooking", str);
	}	
	
	IEnumerator SetLooking (string str)
	{
		yield return new WaitForEndOfFrame ();
		GameObject iGo = Instantiate (Resources.Load ("Weapon/" + str)) as GameObject;
		Transform iTf = iGo.transform;
		iTf.parent = weaponTf;
		iTf.localPosition = Vector3.zero;
		iTf.name = "w";
	}

	/// <summary>
	/// Trait codes: tier*10 + kind (1 hp, 2 atk, 3 lck, 4 tpa), as in csInfo.GetWeaponTraitString.
	/// </summary>
	public enum Trait { Glow = 1, Strong = 11, Protect = 21, Genious = 31, Legend = 41,
		GlowL = 2, StrongL = 12, ProtectL = 22, GeniousL = 32, LegendL = 42,
		Wisdom = 3, Intelligence = 13, Sage = 23, Brillance = 33, Divine = 43,
		Consecration = 4, Well = 14, Revival = 24, Prayer = 34, Rapture = 44 }
}
