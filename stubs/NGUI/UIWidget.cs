// Stand-in for NGUI's widgets (the NGUI plug-in is not on this machine): UIWidget and its kinds UILabel, UISprite,
// UITexture hold what the game sets (text, sprite name, colour, alpha, fill...); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16, maxLineCount;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
