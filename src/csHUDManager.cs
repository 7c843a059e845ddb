using UnityEngine;

public class csHUDManager : MonoBehaviour
{
	#region singleton
	static csHUDManager inst;
	public static csHUDManager Inst {	get { return inst; } }
	/// <summary>
	/// 초기화
	/// </summary>
	void Awake()
	{
		inst = this;
		// Cameras are cached once here; if the scene's main camera changes later, the overloads
		// using these fields will still project through the old one.
		gameCamera = Camera.main; uiCamera = UICamera.mainCamera;
	}
	#endregion

	#region OBJECT_REFER
	readonly string[] spriteNames = {"gold", "redgem", "raw_meat", "iron", "jaru", "egg"};
	readonly string[] coinNames = {"coin_copper","coin_silver","coin_gold","coin_platinum","coin_red"};
	#endregion
	
	Camera gameCamera, uiCamera;

	// SendMessage로 호출할 함수 이름
	const string colorCodeStr = "SetColorCode";
	const string setLabelStr = "SetLabel";
	const string setSpriteStr = "SetSprite";

	/// <summary>
	/// 기타 재화 아이템을 HUD 위에 띄우는 연출
	/// </summary>
	/// <param name="pos">연출 시작 위치</param>
	/// <param name="code">아이템 종류</param>
	public void RewardETCUpdate(Vector3 pos, int code)
	{
		// In battery-save mode no reward popup is spawned at all.
		if(csData.Inst.isBatterySave) return;
		Transform tf = csObjectPool.Inst.GetCoin();
		tf.parent = csHUDRoot.hudRoot;
		tf.localScale = Vector3.one;
		tf.position = pos;
		tf.gameObject.SetActive(true);
		// Code indexes spriteNames directly, so it must be 0–5 or this throws.
		tf.SendMessage(setSpriteStr, spriteNames[code], SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 동전 재화 아이템을 HUD 위에 띄우는 연출
	/// </summary>
	/// <param name="pos">연출 시작 위치</param>
	/// <param name="code">재화 아이템 종류</param>
	public void RewardCoinUpdate(Vector3 pos, int code)
	{
		if(csData.Inst.isBatterySave) return;
		Transform tf = csObjectPool.Inst.GetCoin();
		tf.parent = csHUDRoot.hudRoot;
		tf.localScale = Vector3.one;
		tf.position = pos;
		tf.gameObject.SetActive(true);
		// Code must be 0–4 to stay within coinNames.
		tf.SendMessage(setSpriteStr, coinNames[code], SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 게임 화면 위치에서 동전 재화 아이템을 HUD 위에 띄우는 연출
	/// </summary>
	/// <param name="pos">연출 시작 위치</param>
	/// <param name="code">재화 아이템 종류</param>
	public void HUDCoinUpdate(Vector3 pos, int code)
	{
		if(csData.Inst.isBatterySave) return;
		// Lifts the world point 0.2 units, projects it to viewport space, then back out through
		// the UI camera so the coin appears over the unit on the HUD; z is zeroed to keep it on
		// the UI plane.
		pos = gameCamera.WorldToViewportPoint(pos + Vector3.up*0.2f);
		pos = uiCamera.ViewportToWorldPoint(pos); pos.z = 0;
		Transform tf = csObjectPool.Inst.GetCoin();
		tf.parent = csHUDRoot.hudRoot;
		tf.localScale = Vector3.one;
		tf.position = pos;
		tf.gameObject.SetActive(true);
		// Code must be 0–4 to stay within coinNames.
		tf.SendMessage(setSpriteStr, coinNames[code], SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 게임 화면 위치에서 이름으로 지정한 재화 아이템을 HUD 위에 띄우는 연출
	/// </summary>
	/// <param name="pos">연출 시작 위치</param>
	/// <param name="str">재화 아이템 이름</param>
	public void HUDUpdate(Vector3 pos, string str)
	{
		if(csData.Inst.isBatterySave) return;
		pos = gameCamera.WorldToViewportPoint(pos + Vector3.up*0.2f);
		pos = uiCamera.ViewportToWorldPoint(pos); pos.z = 0;
		Transform tf = csObjectPool.Inst.GetCoin();
		tf.parent = csHUDRoot.hudRoot;
		tf.localScale = Vector3.one;
		tf.position = pos;
		tf.gameObject.SetActive(true);
		tf.SendMessage(setSpriteStr, str, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// 캐릭터들의 HUD 텍스트를 종류(색 상수)만으로 출력
	/// </summary>
	/// <param name="pos">캐릭터들의 위치</param>
	/// <param name="code">HUD 데미지 종류(색 상수용)</param>
	public void HUDUpdate(Vector3 pos, int code)
	{
		if(csData.Inst.isBatterySave) return;
		pos = gameCamera.WorldToViewportPoint(pos + Vector3.up*0.5f);
		pos = uiCamera.ViewportToWorldPoint(pos); pos.z = 0;
		// Text popups are not reparented or rescaled, unlike coins, so they keep whatever parent
		// the pool gave them.
		Transform tf = csObjectPool.Inst.GetHUD();
		tf.position = pos;
		tf.gameObject.SetActive(true);
		// Only the colored prefix is shown, so this suits miss, block or death, which have text of
		// their own.
		tf.SendMessage(colorCodeStr, code, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// 캐릭터들의 HUD 데미지를 갱신
	/// </summary>
	/// <param name="pos">캐릭터들의 위치</param>
	/// <param name="code">HUD 데미지 종류(색 상수용)</param>
	/// <param name="dmg">입거나 준 데미지, 회복량</param>
	public void HUDUpdate(Vector3 pos, int code, int dmg)
	{
		if(csData.Inst.isBatterySave) return;
		// Reads Camera.main and UICamera.mainCamera on every call instead of the cached fields.
		pos = Camera.main.WorldToViewportPoint(pos + Vector3.up*0.5f);
		pos = UICamera.mainCamera.ViewportToWorldPoint(pos); pos.z = 0;
		Transform tf = csObjectPool.Inst.GetHUD();
		tf.position = pos;
		tf.gameObject.SetActive(true);
		// Order matters: SetColorCode clears the text before SetLabel appends the number.
		tf.SendMessage(colorCodeStr, code, SendMessageOptions.DontRequireReceiver);
		tf.SendMessage(setLabelStr, dmg, SendMessageOptions.DontRequireReceiver);
	}
}
