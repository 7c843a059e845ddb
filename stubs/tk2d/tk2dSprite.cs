// Stand-in for tk2d's sprites (the 2D Toolkit plug-in is not on this machine): tk2dBaseSprite, tk2dSprite and
// tk2dClippedSprite hold the sprite set, colour, scale and clip rectangle; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int spriteId;
    public string spriteName = "";

    public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}
