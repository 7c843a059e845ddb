// Stand-in for NGUI's UIPanel, UIRoot and UICamera (the NGUI plug-in is not on this machine): data holders;
// UICamera.mainCamera is the Camera on the object that carries the UICamera.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
    public Scaling scalingStyle = Scaling.Flexible;
}

public class UICamera : MonoBehaviour
{
    // The first active UICamera's Camera; Camera.main when the scene has no UICamera.
    public static Camera mainCamera
    {
        get
        {
            UICamera ui = FindObjectOfType<UICamera>();
            Camera cam = ui != null ? ui.GetComponent<Camera>() : null;
            return cam != null ? cam : Camera.main;
        }
    }
}
