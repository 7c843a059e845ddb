/*
 * Component with an empty Start and an empty license result handler.
 */
using UnityEngine;

public class csLicense : MonoBehaviour {
    void Start() {
    }


    void LicenseRequestResult(AN_LicenseRequestResult result) {
    }
}
