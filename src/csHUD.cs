using UnityEngine;

/// <summary>
/// 몬스터나 유저가 가하는 데미지를 출력해주는 HUD Class
/// </summary>
public class csHUD : MonoBehaviour
{
	// HUD Component들을 지닌 변수들
	UILabel lbl;
	Transform tf;
	GameObject go;
	private const string missStr = "miss";
	private const string criStr = "critical ";
	private const string blockStr = "block ";
	private const string deathStr = "death ";

	// 색 상수 선언
	readonly Color miss = Color.yellow;
	readonly Color critical = Color.green;
	readonly Color red = Color.red;
	readonly Color heal = Color.white;
	readonly Color death = Color.cyan;
	readonly Color block = Color.magenta;

	readonly LeanTweenType easeType = LeanTweenType.easeOutQuad;

	/// <summary>
	/// 컴포넌트 초기화
	/// </summary>
	void Awake()
	{
		lbl = GetComponent<UILabel>();
		tf = transform;
		go = gameObject;
	}

	/// <summary>
	/// 출력하는 데미지의 종류에 따라 색을 입힌다
	/// </summary>
	/// <param name="code">데미지의 종류</param>
	void SetColorCode(int code)
	{
		// Clearing first matters because the label is pooled and reused; without it SetLabel would
		// append to the previous popup's text. Codes outside 0–5 leave the old color and an empty
		// prefix.
		lbl.text = string.Empty;
		switch(code)
		{
			case 0: // 공격이 Miss났을 때
				lbl.color = miss;
				lbl.text = missStr;
				break;
			case 1: // 공격이 크리티컬을 터졌을 때
				lbl.color = critical;
				lbl.text = criStr;
				break;
			case 2: // 일반 데미지
				lbl.color = red;
				break;
			case 3: // 회복
				lbl.color = heal;
				break;
			case 4: // 상대방이 방어했을 때
				lbl.color = block;
				lbl.text = blockStr;
				break;
			case 5: // 죽었을 때
				lbl.color = death;
				lbl.text = deathStr;
				break;
		}
	}

	/// <summary>
	/// 데미지를 글자로 바꾸어 출력한다
	/// </summary>
	/// <param name="dmg">데미지</param>
	void SetLabel(int dmg)
	{
		// Appends after any prefix set by SetColorCode, so SetColorCode must be sent first; for
		// example code 1 with dmg 250 shows "critical 250".
		lbl.text += dmg.ToString();
	}

	/* HUD Text가 위로 움직이면서 사라짐 */
	void OnEnable()
	{
		// Runs on every activation from the pool, rising 150 local units over 0.5 seconds from
		// wherever the manager placed it.
		float curY = tf.localPosition.y;
		LeanTween.moveLocalY(go, curY + 150.0f, 0.5f)
				 .setEase(easeType)
				 .setOnComplete(OnEnd);
	}

	void OnEnd()
	{
		gameObject.SetActive(false);
	}
}
