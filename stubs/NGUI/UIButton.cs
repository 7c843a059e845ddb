// Stand-in for NGUI's UIButton, UIToggle and UIInput (the NGUI plug-in is not on this machine): an "OnClick" message
// runs the button's onClick delegates (when enabled) or flips the toggle.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public Color hover = Color.white;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;

    public bool value
    {
        get => mValue;
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    void OnClick() { if (enabled) value = !value; }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public string value = "";
}
