/*
 * Starts coroutine a, which logs hp once per frame. hp drops by 1 each frame, and a 3% roll adds
 * 25, capped at 100. The loop ends when hp reaches 0 or the left mouse button is held.
 */
using UnityEngine;
using System.Collections;

public class csSimulation : MonoBehaviour {
    void Start()
    {
        StartCoroutine("a");
    }

    IEnumerator a()
    {
        Debug.Log("start");
        int hp = 100;

        for (int i = 0; i < int.MaxValue; ++i)
        {
            hp--;
            float rnd = Random.Range(0f, 1f);
            bool heal = (rnd < 0.03f);

            if(heal)
            {
                Debug.LogWarning("heal");

                hp += 25;
                if (hp > 100) hp = 100;
            }

            Debug.Log(i + ":" + hp);

            if (hp <= 0) break;

            if (Input.GetMouseButton(0)) break;

            yield return null;
        }
    }
}
