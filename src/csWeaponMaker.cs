/// <summary>
/// Bounds of the forge: ARMS counts the weapon types; HERO marks the looks where a weapon's star
/// (csData.GetWeaponStar) goes up, so looks below ELF have 1 star ... from WARRIOR on 5 stars,
/// and MAX_FORGE is the number of looks.
/// </summary>
public class csWeaponMaker
{
    public enum ARMS { SWORD = 0, SHURIKEN, BOW, SPEAR, LANCE, AXE, KATANA, STAFF, MAX = 8 }
    public enum HERO { ELF = 2, WIZARD = 4, FIGHTER = 7, WARRIOR = 10, MAX_FORGE = 14 }
}
