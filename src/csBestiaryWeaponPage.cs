/*
 * Fills one weapon bestiary cell on Awake from its GameObject names. The parent name gives the
 * weapon type and the own name holds two numbers separated by a dash, so parent "2" and name "3-1"
 * yield ID 2031. Forged entries show the weapon name with a "+1" suffix in that example, and
 * others show "???".
 */
using UnityEngine;

public class csBestiaryWeaponPage : MonoBehaviour
{
	Transform thisTf;
	UISprite iconSpr;
	UILabel textLbl;
	UILabel starLbl;

	int id;
	public int ID{ get{ return id; } }

	const string questionStr = "???";
	const string plusStr = "+";

	void Awake()
	{
		thisTf = transform;
		iconSpr = thisTf.FindChild("Icon").GetComponent<UISprite>();
		textLbl = thisTf.FindChild("Text").GetComponent<UILabel>();
		starLbl = thisTf.FindChild("StarBestiaryLabel").GetComponent<UILabel>();

		int i = int.Parse(thisTf.parent.name);
		// The name needs both parts around the dash, or reading strs[1] throws.
		string[] strs = name.Split('-');
		int j = int.Parse(strs[0]);
		int k = int.Parse(strs[1]);

		id = i * 1000 + j * 10 + k;

		iconSpr.spriteName = ((WEAPON_TYPE)i).ToString().ToLower() + j;
		starLbl.text = csData.Inst.GetWeaponStar(j).ToString();

		bool isForged = csData.Inst.GetBool(csWords.WEAPON_FORGED + i + j + k);

		if( isForged )
		{
			iconSpr.color = Color.white;
			textLbl.text = csInfo.Inst.GetWeaponName(i, j);
			// A second number of 0 adds no suffix, so the plain name is shown.
			textLbl.text += ( k == 0 ? string.Empty : plusStr + k );
		}
		else
		{
			textLbl.text = questionStr;
		}
	}

	/// <summary>
	/// Parses the names again rather than reading id, then shows the forged text whatever the
	/// stored flag holds.
	/// </summary>
	public void SetWhite()
	{
		int i = int.Parse(thisTf.parent.name);
		string[] strs = name.Split('-');
		int j = int.Parse(strs[0]);
		int k = int.Parse(strs[1]);

		iconSpr.color = Color.white;
		textLbl.text = csInfo.Inst.GetWeaponName(i, j);
		textLbl.text += ( k == 0 ? string.Empty : plusStr + k );
	}
}
