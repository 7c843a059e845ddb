using UnityEngine;

public class csApp42 : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// These fields are static, so they are shared by all instances and persist across scene loads.
    /// </summary>
    public static int updateCode = -1;
    public static bool isCheckComplete = true;
}
