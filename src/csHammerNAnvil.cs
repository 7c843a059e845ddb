using UnityEngine;

/// <summary>
/// 대장간 대장장이가 망치질하는 연출
/// </summary>
public class csHammerNAnvil : MonoBehaviour
{
	public GameObject weaponBox; // 연출할 무기가 뭔지 표시용

	/// <summary>
	/// 대장장이가 망치질할 때 파티클을 띄우는 연출
	/// </summary>
	void Hit()
	{
		Transform tf = transform;

		Transform particle = csObjectPool.Inst.GetParticle(9);
		particle.parent = tf.parent;
		particle.localScale = Vector3.one;
		// Puts the particle under the hammer's parent, 109 units below its origin.
		particle.localPosition = Vector3.up * -109.0f;
		particle.gameObject.SetActive(true);
	}

	/// <summary>
	/// 대장장이가 무기를 만들 때 해당 무기 스프라이트가 번쩍하는 연출
	/// </summary>
	void Flash()
	{
		int type = -1;
		// WeaponBox's name must be an integer weapon type; any other name skips the flash.
		if(int.TryParse(weaponBox.name, out type))
		{
			csWeaponManager.Inst.HammerFlash(type);
		}
	}
}
