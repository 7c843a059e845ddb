/*
 * One icon in the costume grid. SetIcon records the look id, shows its sprite and grade-coloured
 * frame, and loads its stored upgrade count, which csLookManager reads and raises through Up.
 */
using UnityEngine;

public class csLookTemplate : MonoBehaviour
{
    public UISprite accSpr;
    public UISprite frameSpr;

    private int up;
    private int essentialID;
    private Transform tmpltTf;

    public int Up { get { return up; } set { up = value; } }
    public int EssentialID { get { return essentialID; } }
    public Transform TmpltTf { get { return tmpltTf; } }

    void Awake()
    {
        tmpltTf = transform;
    }

    public void SetIcon(int type, int id)
    {
        essentialID = id;
        accSpr.spriteName = ((CLASS_TYPE)type).ToString().ToLower() + id;
        frameSpr.color = csInfo.Inst.GetMercGradeColor(id);
        up = csData.Inst.GetInt(csWords.COSTUME_UP + type + id);
    }
}
