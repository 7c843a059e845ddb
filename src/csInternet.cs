/*
 * Records at startup whether any network is reachable and, only when one is, increments and stores
 * the launch count.
 */
using UnityEngine;

public class csInternet : MonoBehaviour
{
    public static bool isConnected;



    private void Awake()
    {
        isConnected = (Application.internetReachability == NetworkReachability.NotReachable) ? false : true;

        if (!isConnected) { return; }

        csData.Inst.NumberOfLaunch = csData.Inst.GetInt(csWords.NUMBEROFLAUNCH) + 1;
        csData.Inst.Set(csWords.NUMBEROFLAUNCH, csData.Inst.NumberOfLaunch);
    }
}
