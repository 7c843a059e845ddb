/*
 * Caches its transform and GameObject; Collect shows HUD text at its position and then deactivates
 * the object.
 */
using UnityEngine;

public class csGoldenKnightPart : MonoBehaviour
{
    GameObject go;
    Transform tf;

    void Awake()
    {
        tf = transform;
        go = gameObject;
    }

    void Collect( string str )
    {
        csHUDManager.Inst.HUDUpdate( tf.position, str  );
        End();
    }

    void End()
    {
        go.SetActive( false );
    }
}
