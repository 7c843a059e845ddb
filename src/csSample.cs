/*
 * Lays out a row of 291 copies of the prefab, one unit apart, and gives them tk2d sprites named
 * 1000 to 1279 and then 2000 to 2010. Update does nothing.
 */
using UnityEngine;

public class csSample : MonoBehaviour {
    public GameObject prefab;

    void Start()
    {
        int x = 0;

        for (int i = 0; i < 280; ++i)
        {
            GameObject obj = Instantiate(prefab);
            Transform tf = obj.transform;
            tf.position = Vector3.right * x;

            tk2dSprite sp = obj.GetComponent<tk2dSprite>();
            sp.SetSprite((1000 + i).ToString());

            ++x;
        }

        // x carries on from the first loop, so these copies sit at x = 280 to 290.
        for (int i = 2000; i < 2011; ++i)
        {
            GameObject obj = Instantiate(prefab);
            Transform tf = obj.transform;
            tf.position = Vector3.right * x;

            tk2dSprite sp = obj.GetComponent<tk2dSprite>();
            sp.SetSprite(i.ToString());

            ++x;
        }
    }

	void Update()
    {
    }
}
