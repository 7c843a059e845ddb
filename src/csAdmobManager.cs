/*
 * Gives access to the single csAdmobManager in the scene, found on first access and then cached,
 * along with an isCloseReady flag hidden from the Inspector.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class csAdmobManager : MonoBehaviour
{
    [HideInInspector]
    public bool isCloseReady;
    private static csAdmobManager inst;
    public static csAdmobManager Inst
    {
        get
        {
            if(inst == null)
            {
                inst = FindObjectOfType<csAdmobManager>();
            }
            return inst;
        }
    }
}
