/// <summary>
/// Unit classes: 0 is the hero, 1 to 7 the mercenaries. The lower-cased name names the Text/ file
/// of the class and its sprites (name plus look).
/// </summary>
public enum CLASS_TYPE
{
    HERO = 0,
    NINJA,
    RANGER,
    SOLDIER,
    KNIGHT,
    WARRIOR,
    SAMURAI,
    MAGICIAN = 7,
    END = 8
}
