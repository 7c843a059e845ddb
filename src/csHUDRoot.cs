using UnityEngine;

/// <summary>
/// HUD Root를 저장해둔 Class
/// </summary>
public class csHUDRoot : MonoBehaviour
{
	/// <summary>
	/// HUD Root
	/// </summary>
	public static Transform hudRoot;

	/// <summary>
	/// 초기화
	/// </summary>
	void Awake()
	{
		// Static so the HUD manager can parent pooled coins without holding a reference; it is set
		// only once this object wakes.
		hudRoot = transform;
	}
}
