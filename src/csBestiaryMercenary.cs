/*
 * Fills one mercenary bestiary cell on Awake from its GameObject names. The parent name is the
 * class index and its own name is a second number, so parent "3" and name "2" give ID 3*1000 +
 * 2*10 = 3020.
 */
using UnityEngine;

public class csBestiaryMercenary : MonoBehaviour
{
	Transform thisTf;
	UISprite iconSpr;
	UILabel textLbl;

	int id;
	public int ID{ get{ return id; } }

	const string questionStr = "???";
	const string lineStr = "\r\n";

	void Awake()
	{
		thisTf = transform;
		iconSpr = thisTf.FindChild("Icon").GetComponent<UISprite>();
		textLbl = thisTf.FindChild("Text").GetComponent<UILabel>();

		int i = int.Parse(thisTf.parent.name);
		int j = int.Parse(name);

		id = i * 1000 + j * 10;

		iconSpr.spriteName = ((CLASS_TYPE)i).ToString().ToLower() + j;

		// A locked entry shows only "???" and keeps the prefab's icon color. SetWhite later shows
		// the revealed text without checking this flag.
		bool canView = csData.Inst.GetBool(csWords.HERO_LOOK_UNLOCK + i + j);

		if( canView )
		{
			iconSpr.color = Color.white;
			textLbl.text = csInfo.Inst.GetMercGradeLabelColor(j);
			textLbl.text += lineStr + csInfo.Inst.GetMercTraitString(j);
		}
		else
		{
			textLbl.text = questionStr;
		}
	}

	public void SetWhite()
	{
		int j = int.Parse(name);

		iconSpr.color = Color.white;
		textLbl.text = csInfo.Inst.GetMercGradeLabelColor(j);
		textLbl.text += lineStr + csInfo.Inst.GetMercTraitString(j);
	}
}
