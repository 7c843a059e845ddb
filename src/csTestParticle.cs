/*
 * Spawns a copy of every object in gos every half second for as long as the component runs.
 */
using UnityEngine;
using System.Collections;

public class csTestParticle : MonoBehaviour {
	
	public GameObject[] gos;
	IEnumerator Start()
	{
		while(true)
		{
			for( int i =0; i < gos.Length; i ++)
				
			{
				Instantiate (gos[i]);
			}
		yield return new WaitForSeconds (0.5f);
		}
	}

}
