/*
 * Smoothly follows the player, one unit up and ten units back, but only while the player runs or
 * is in fever; in any other state the camera stops.
 */
using UnityEngine;

public class csCamera : MonoBehaviour
{
	#region public fields
	public csPlayer playerSc;
	#endregion
	
	#region private fields
	Transform camTf;
	float speed = 0.03f;
	Vector3 destiVec = Vector3.zero;
	Vector3 velocity = Vector3.zero;
	readonly Vector3 offsetVec = new Vector3(0f, 1f, -10f);
	#endregion
	
	
	void Awake()
	{
		camTf = transform;
	}
	
	void Update()
	{
		if (playerSc.uState != csUnit.UNIT_STATE.RUN && playerSc.uState != csUnit.UNIT_STATE.FEVER) return;

		// velocity is kept between frames by SmoothDamp, and 0.03 is the smoothing time.
		camTf.position = Vector3.SmoothDamp(camTf.position, GetPosition(), ref velocity, speed);
	}
	
	private Vector3 GetPosition()
	{
		destiVec = playerSc.chTf.position + offsetVec;
		return destiVec;
	}
}
