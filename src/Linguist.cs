/*
 * Loads a localized string table from an XML text resource once in Awake and answers lookups by
 * string key and language. Each child of the root DICTIONARY element is named after a StringUID
 * value. Each of that child's own children is named after a LanguageUID value, and its inner text
 * is the translation. Unknown names and repeated entries are skipped with a warning, so the first
 * occurrence wins. The one-argument GetString uses currentLanguage, which only SetLanguage
 * changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class Linguist : MonoBehaviour
{
    private static Linguist inst;
    public static Linguist Inst
    {
        get
        {
            // The first access searches the scene and caches what it finds. If nothing is found,
            // an error is logged and null is returned, so the next access searches again.
            if (inst == null)
            {
                inst = (Linguist)FindObjectOfType(typeof(Linguist));
                if (inst == null)
                {
                    Debug.LogError("An instance of " + typeof(Linguist) + " is needed in the scene, but there is none.");
                }
            }
            
            return inst;
        }
    }

    /// <summary>
    /// The outer key is the string and the inner key is the language. Only InitializeDictionary
    /// fills it.
    /// </summary>
    private Dictionary<StringUID, Dictionary<LanguageUID, string>> dictionary;
    /// <summary>
    /// Until SetLanguage is called, this holds the enum's zero value.
    /// </summary>
    public LanguageUID currentLanguage { get; private set; }

    void Awake()
    {
        InitializeDictionary();
        
    }

    private void InitializeDictionary()
    {
		dictionary = new Dictionary<StringUID, Dictionary<LanguageUID, string>>();

		TextAsset dictionaryAsset = Resources.Load<TextAsset>("Text/StringDictionary");

		XmlDocument dictionaryXmlDoc = new XmlDocument();
        dictionaryXmlDoc.LoadXml(dictionaryAsset.text);

        XmlNode xmlRootNode = dictionaryXmlDoc.SelectSingleNode("DICTIONARY");
        foreach (XmlNode xmlNode in xmlRootNode.ChildNodes)
        {
            // Comments in the XML show up as child nodes, so they are skipped to avoid being read
            // as keys.
            if (xmlNode.GetType() == typeof(XmlComment))
            {
                continue;
            }
            

            // IsDefined with a string matches enum names exactly, so the Enum.Parse below it
            // cannot fail.
            if (!Enum.IsDefined(typeof(StringUID), xmlNode.Name))
            {
                Debug.LogWarning(string.Format("<{0}> StringUID {1} specified in the stringTable is an invalid StringUID enum value. Ignoring.", typeof(Linguist), xmlNode.Name));
                continue;
            }

            StringUID stringUID = (StringUID)Enum.Parse(typeof(StringUID), xmlNode.Name);
            if (dictionary.ContainsKey(stringUID))
            {
                Debug.LogWarning(string.Format("<{0}> StringUID {1} specified in the stringTable is already defined. Ignoring.", typeof(Linguist), xmlNode.Name));
                continue;
            }

            // The inner table is created before the language entries are read, so a key whose
            // languages are all invalid still exists with no translations.
            dictionary.Add(stringUID, new Dictionary<LanguageUID, string>());

            foreach (XmlNode textNode in xmlNode.ChildNodes)
            {
                if (textNode.GetType() == typeof(XmlComment))
                {
                    continue;
                }

                if (!Enum.IsDefined(typeof(LanguageUID), textNode.Name))
                {
                    Debug.LogWarning(string.Format("<{0}> LanguageUID {1} specified in the stringTable for variable {2} is an invalid LanguageUID enum value. Ignoring.", typeof(Linguist), textNode.Name, Enum.GetName(typeof(StringUID), stringUID)));
                    continue;
                }

                LanguageUID languageUID = (LanguageUID)Enum.Parse(typeof(LanguageUID), textNode.Name);
                if (dictionary[stringUID].ContainsKey(languageUID))
                {
                    Debug.LogWarning(string.Format("<{0}> LanguageUID {1} specified in the stringTable for variable {2} is already defined. Ignoring.", typeof(Linguist), textNode.Name, Enum.GetName(typeof(StringUID), stringUID)));
                    continue;
                }
                dictionary[stringUID].Add(languageUID, textNode.InnerText);
            }


        }

    }


    public string GetString(StringUID stringUID)
    {
        return GetString(stringUID, currentLanguage);
    }

    public string GetString(StringUID stringUID, LanguageUID languageUID)
    {
        // Throws KeyNotFoundException when the key or the language is absent, including entries
        // skipped while loading.
        return dictionary[stringUID][languageUID];
    }



    public void SetLanguage(LanguageUID languageUID)
    {
        currentLanguage = languageUID;
    }
}
