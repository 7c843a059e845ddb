/*
 * Turns the position of a UI marker into the world point at the same spot on screen, through
 * viewport coordinates, for coins to fly toward.
 */
using UnityEngine;

public class csCoinDestination : MonoBehaviour 
{
	#region public static field
	static csCoinDestination inst;
	public static csCoinDestination Inst{ get { return inst; } }
	#endregion
	
	#region private field
	Transform tf;
	Vector3 vec;
	#endregion
	
	void Awake()
	{
		inst = this;
		tf = transform;
	}
	
	// coin 에서, 원하는 좌표를 얻기 위한 메소드
	public Vector3 GetDesti()
	{
		vec = UICamera.mainCamera.WorldToViewportPoint(tf.position);
		vec = Camera.main.ViewportToWorldPoint(vec);
		// z is zeroed so the point lies on the 2D play plane.
		vec.z = 0;
		return vec;
	}
}
