/*
 * Sets the attached UILabel's text to the localized string for id when Awake runs.
 */
using UnityEngine;

public class csLocalize : MonoBehaviour
{
    public StringUID id;

    void Awake()
    {
        GetComponent<UILabel>().text = Linguist.Inst.GetString(id);
    }
}
