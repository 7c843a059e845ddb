/*
 * Switches the NGUI root to constrained scaling only on mobile devices.
 */
using UnityEngine;

public class csUIRootModifier : MonoBehaviour {

	void Awake () {
		GetComponent<UIRoot>().scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
	}

	void Update () {
	
	}
}
