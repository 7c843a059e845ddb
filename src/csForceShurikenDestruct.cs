/*
 * Deactivates its particle object once the system's duration has passed after each enable, so
 * pooled effects become inactive again. Awake also moves every child particle renderer to the
 * Foreground sorting layer.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class csForceShurikenDestruct : MonoBehaviour
{
    private ParticleSystem ps;
    private WaitForSeconds wait;
    private const string frontSortStr = "Foreground";

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();

        ParticleSystemRenderer[] rs = GetComponentsInChildren<ParticleSystemRenderer>();
        for (int i = 0; i < rs.Length; i++)
        {
            rs[i].sortingLayerName = frontSortStr;
        }

        // The wait is built once from ps.duration, so later changes to the duration are not picked
        // up.
        wait = new WaitForSeconds(ps.duration);
    }

    private void OnEnable()
    {
        StartCoroutine(Destruct());
    }

    IEnumerator Destruct()
    {
        yield return wait;

        gameObject.SetActive(false);
    }
}
