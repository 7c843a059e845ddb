/*
 * A background tile that registers with csSpawn and swaps its sprite by map number. Once a second
 * it checks whether the player is more than 30 units to its right, and if so it deactivates
 * itself, which also ends this check.
 */
using UnityEngine;
using System.Collections;

public class csBackground : MonoBehaviour
{
    public string prefix;
    private Transform bgTf;
    private GameObject bgGo;
    private tk2dSprite mapSpr;
    private readonly WaitForSeconds wait = new WaitForSeconds(1f);

    private void Awake()
    {
        bgGo = gameObject;
        bgTf = transform;
    }
    // Use this for initialization
    void Start()
    {
        mapSpr = GetComponent<tk2dSprite>();
        csSpawn.Inst.AddBackGround(this);
    }

    private void OnEnable()
    {
        StartCoroutine(Check());
    }

    public void MapChange(int backNum)
    {
        // There are only five variants, so map 7 uses the sprite prefix+"2".
        int num = backNum % 5;
        mapSpr.SetSprite(prefix+num);
    }



    
    private IEnumerator Check()
    {
        while (true)
        {
            yield return wait;
            if (csHeroManager.Inst.playerSc.chTf.position.x - bgTf.position.x > 30)
            {
                bgGo.SetActive(false);
            }
        }
    }
    
}
