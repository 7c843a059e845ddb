// Stand-in for NGUI's TweenPosition (the NGUI plug-in is not on this machine): the game only finds and removes it
// (csAngel.SetAngelMove), so it holds its settings and moves nothing.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1f;
}
