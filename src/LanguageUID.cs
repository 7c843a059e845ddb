/// <summary>
/// Languages of the string table; the names are the language elements of Text/StringDictionary.
/// </summary>
public enum LanguageUID
{
    ENGLISH = 0,
    KOREAN = 1
}
