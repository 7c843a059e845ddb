/*
 * Bestiary entry for one boss, whose index is its GameObject name. Set darkens it and shows "???"
 * until the given count exceeds that index.
 */
using UnityEngine;

public class csBestiaryBoss : MonoBehaviour
{
    Color hide = new Color(0.078431375f, 0.078431375f, 0.078431375f);
    const string questionStr = "???";
    private UILabel textLbl;
    private tk2dSprite tk2dspr;


    private void Awake()
    {
        var tf = transform;
        textLbl = tf.FindChild("Text").GetComponent<UILabel>();
        tk2dspr = tf.FindChild("tk2dspr").GetComponent<tk2dSprite>();
    }

    public void Set(int num)
    {
        int nthBoss = int.Parse(gameObject.name);
        // With num 3, bosses 0 to 2 show their names and boss 3 onward stays hidden.
        if (num <= nthBoss)
        {
            tk2dspr.color = hide;
            textLbl.text = questionStr;
        }
        else
        {
            textLbl.text = csInfo.Inst.GetBossName(nthBoss);
        }
    }
}
