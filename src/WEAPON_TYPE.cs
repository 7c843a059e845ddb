/// <summary>
/// Weapon types; type i is the weapon of CLASS_TYPE i. The lower-cased name names the Text/ file
/// of the type and its sprites (name plus look, e.g. "sword3").
/// </summary>
public enum WEAPON_TYPE
{
    SWORD = 0,
    SHURIKEN,
    BOW,
    SPEAR,
    LANCE,
    AXE,
    KATANA,
    STAFF,
    END = 8
}
