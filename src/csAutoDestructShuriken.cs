/*
 * Deactivates the object once its non-looping particle system has stopped, checking every half
 * second. It also puts every child particle renderer on the Foreground sorting layer. The check
 * restarts each time the object is enabled.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class csAutoDestructShuriken : MonoBehaviour
{
    private ParticleSystem ps;
    private const string checkIfAliveStr = "CheckIfAlive"; 
    private const string sortingLayer = "Foreground";
    private readonly WaitForSeconds wait = new WaitForSeconds(0.5f);

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();

        var renderers = GetComponentsInChildren<ParticleSystemRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerName = sortingLayer;
        }
    }

    private void OnEnable()
    {
        StartCoroutine(checkIfAliveStr);
    }



    private IEnumerator CheckIfAlive()
    {
        // For a looping system the loop body never runs, so the object is never deactivated here.
        while (!ps.loop)
        {
            yield return wait;
            if (!ps.isPlaying)
            {
                gameObject.SetActive(false);
                break;
            }
        }
    }
}
