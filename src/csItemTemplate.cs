/*
 * Shows one weapon as an inventory icon. SetIcon stores the id and type, reads the weapon's look
 * and plus level from csData using keys built from the id, derives the star count from the look,
 * and fills the sprite and labels.
 */
using UnityEngine;


public class csItemTemplate : MonoBehaviour
{
    public UISprite accSpr;

    public UILabel starLbl;
    public UILabel plusLbl;


    private int essentialID;
    private int weaponType;
    private int weaponLook;
    private int weaponStar;
    private int weaponPlus;


    private Transform tmpltTf;


    private const string plusStr = "+";


    public int EssentialID { get { return essentialID; } }
    public int WeaponType { get { return weaponType; } }
    public int WeaponLook { get { return weaponLook; } }
    public int WeaponStar { get { return weaponStar; } }
    public Transform TmpltTf { get { return tmpltTf; } }


    private void Awake()
    {
        tmpltTf = transform;
    }

    public void SetIcon(int id, WEAPON_TYPE type)
    {
        essentialID = id;
        weaponType = (int)type;

        weaponLook = csData.Inst.GetInt(csWords.WEAPON_LOOK + essentialID);
        weaponPlus = csData.Inst.GetInt(csWords.WEAPON_PLUS + essentialID);

        weaponStar = csData.Inst.GetWeaponStar(weaponLook);

        // The sprite name is the lowercase type name followed by the look number.
        accSpr.spriteName = type.ToString().ToLower() + weaponLook;
        starLbl.text = weaponStar.ToString();
        // A plus level of 0 shows nothing, while 3 shows "+3".
        plusLbl.text = (weaponPlus == 0) ? string.Empty : plusStr + weaponPlus;
    }
}
