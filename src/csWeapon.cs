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
		// The old look is found by the fixed child name "w" that SetLooking assigns.
		Transform childTf = weaponTf.FindChild("w");
		if (childTf) {			
			Destroy (childTf.gameObject);
		}			
		StartCoroutine ("SetLooking", str);
	}	
	
	IEnumerator SetLooking (string str)
	{
		// Waits until the end of the frame so the destroyed old weapon is gone before the new one
		// takes the name "w".
		yield return new WaitForEndOfFrame ();
		GameObject iGo = Instantiate (Resources.Load ("Weapon/" + str)) as GameObject;
		Transform iTf = iGo.transform;
		iTf.parent = weaponTf;
		iTf.localPosition = Vector3.zero;
		iTf.name = "w";
	}
}
