/*
 * Declares a bonus timer display and a bonus claim entry point, both with empty bodies.
 */
using UnityEngine;

public class csBonus : MonoBehaviour
{
	void DisplayTimer(int numOfBonus)
	{
		
	}

	public void BonusClaim()
	{
	}
}
