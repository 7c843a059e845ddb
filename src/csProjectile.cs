using UnityEngine;

/// <summary>
/// A mercenary's shot. csNPC sends scale, penetration and critical first and the damage last;
/// the damage launches it at the front living enemy, or with penetration through every enemy up
/// to the last one.
/// </summary>
public class csProjectile : MonoBehaviour
{
    int dmg;
    bool critical;
    bool penetration;
    float endX;

    Transform tf;
    GameObject go;

    const float flyTime = 0.2f;

    void Awake()
    {
        tf = transform;
        go = gameObject;
    }

    // 각성기 사용시 투사체 2배 크기
    void SetScale(int scale)
    {
        tf.localScale = Vector3.one * (1 + scale);
    }

    void SetPenetration(bool pene)
    {
        penetration = pene;
    }

    void SetCritical(bool cri)
    {
        critical = cri;
    }

    void SetDmg(int damage)
    {
        dmg = damage;

        csEnemy target = null;
        BetterList<csEnemy> enemyList = csSpawn.Inst.enemyList;
        for (int i = 0; i < enemyList.size; ++i)
        {
            if (enemyList[i].uState == csUnit.UNIT_STATE.DEATH)
            {
                continue;
            }
            target = enemyList[i];
            if (!penetration)
            {
                break;
            }
        }

        // 적이 없으면 사라짐
        if (target == null)
        {
            go.SetActive(false);
            return;
        }

        endX = target.chTf.position.x;
        LeanTween.move(go, target.chTf.position, flyTime).setOnComplete(Hit);
    }

    /// <summary>
    /// Hits the first living enemy, or with penetration every living enemy up to where it flew.
    /// </summary>
    void Hit()
    {
        BetterList<csEnemy> enemyList = csSpawn.Inst.enemyList;
        for (int i = 0; i < enemyList.size; ++i)
        {
            csEnemy enemy = enemyList[i];
            if (enemy.uState == csUnit.UNIT_STATE.DEATH || enemy.chTf.position.x > endX)
            {
                continue;
            }
            enemy.Damage(dmg, critical);
            if (!penetration)
            {
                break;
            }
        }
        go.SetActive(false);
    }
}
