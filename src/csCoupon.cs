/*
 * Reads a code from a single-line NGUI input and stores it in boss, which stays at -1 until Enter
 * succeeds.
 */
using UnityEngine;

public class csCoupon : MonoBehaviour
{
	#region public static field
	static csCoupon inst;
	public static csCoupon Inst{ get { return inst; } }
	#endregion
	
	#region public field
	public int boss = -1;
	public UIInput mInput;
	#endregion
	
	#region private field
	#endregion
	
	#region read only field
	#endregion
	
	
	void Awake ()
	{
		inst = this;
	}
	
	void Start()
	{
		mInput.label.maxLineCount = 1;
	}
	
	public void Enter()
	{
		string str = NGUIText.StripSymbols(mInput.value);
		
		if (string.IsNullOrEmpty(str)) return;
		
		// Empty text after stripping is ignored, and non-numeric text makes int.Parse throw.
		boss = int.Parse(str);
		Debug.Log(str);
	}
}
