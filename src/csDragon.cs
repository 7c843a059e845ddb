/*
 * Runs a boss enemy's attacks once it is in place. On enable it polls every frame until the
 * spawner's first enemy location equals -200, then attaches a breath effect chosen by
 * csDragonDungeon.DragonNum modulo 12 and starts periodic damage to the player. Breathe deals 10%
 * of a level-based HP figure every 0.1 s, and for index 11 Magic also deals 20% every second, with
 * a particle and sound picked by RareDragonNum parity. Both loops end by themselves only when the
 * player unit is in the DEATH state.
 */
using System.Collections;
using UnityEngine;

public class csDragon : MonoBehaviour
{
    /// <summary>
    /// Sibling csEnemy; its rootTf is the parent that each breath effect is attached under.
    /// </summary>
    private csEnemy enemySc;
    /// <summary>
    /// Only the latest breath placed by BreathOnPos is kept, so DeathOfDragon can deactivate it. It
    /// stays null until the first breath, which the check in DeathOfDragon allows for.
    /// </summary>
    private GameObject breath;
    /// <summary>
    /// Scratch vector filled by SetStructVector and then assigned to localPosition, so no new
    /// Vector3 is constructed for each placement.
    /// </summary>
    private Vector3 structVec = Vector3.zero;

    private void Awake()
    {
        enemySc = GetComponent<csEnemy>();
    }

    /// <summary>
    /// Reached by SendMessage from csEnemy.DeathCheck when a Boss-tagged enemy dies inside a
    /// dungeon. Deactivating the breath returns it to its pool, because GetBreath hands out only
    /// inactive objects.
    /// </summary>
    private void DeathOfDragon()
    {
        csAchievement.Inst.AddDragon();

        if (breath)
            breath.SetActive(false);

        csSpawn.Inst.BackgroundChange();
        csDragonDungeon.Inst.Init();
    }

    private void OnEnable()
    {
        StartCoroutine(Ready());
    }

    /// <summary>
    /// The loop yields one frame at a time until the condition holds. It then places the effects
    /// and leaves through the break after the switch, so setup happens at most once per enable.
    /// </summary>
    IEnumerator Ready()
    {
        while (true)
        {
            if (csSpawn.Inst.enemyLocationList[0] == -200)
            {
                StartCoroutine(Breathe());

                // DragonNum starts at -1, and a C# remainder of a negative number is negative, so
                // -1 matches no case and no breath is placed, although Breathe still runs. Each
                // case passes its own breath pool index and local offset under rootTf.
                switch (csDragonDungeon.Inst.DragonNum % 12)
                {
                    case 0:
                        BreathOnPos(0, enemySc.rootTf, -0.25f, 2.7f);
                        break;
                    case 1:
                        BreathOnPos(1, enemySc.rootTf, -0.45f, 1.5f);
                        break;
                    case 2:
                        BreathOnPos(2, enemySc.rootTf, -0.83f, 1.61f);
                        break;
                    case 3:
                        BreathOnPos(3, enemySc.rootTf, -1.08f, 2.34f);
                        break;
                    case 4:
                        BreathOnPos(4, enemySc.rootTf, -1.102f, 0.248f);
                        break;
                    case 5:
                        BreathOnPos(5, enemySc.rootTf, -1.228f, 2.544f);
                        break;
                    case 6:
                        BreathOnPos(6, enemySc.rootTf, -0.691f, 1.405f);
                        break;
                    case 7:
                        BreathOnPos(7, enemySc.rootTf, -1.274f, 1.915f);
                        break;
                    case 8:
                        BreathOnPos(8, enemySc.rootTf, -1.174f, 1.745f);
                        break;
                    case 9:
                        BreathOnPos(9, enemySc.rootTf, -0.386f, 2.094f);
                        break;
                    case 10:
                        BreathOnPos(10, enemySc.rootTf, -0.712f, 1.094f);
                        break;
                    case 11:
                        // Pool 12 is used when RareDragonNum is even and pool 11 when it is odd.
                        // This is the same parity GetDragonLook uses to choose drag1 or drag0.
                        if (csDragonDungeon.Inst.RareDragonNum % 2 == 0)
                        {
                            BreathOnPos(12, enemySc.rootTf, -0.497f, 2.833f);
                            StartCoroutine(Magic());
                        }
                        else
                        {
                            BreathOnPos(11, enemySc.rootTf, -0.35f, 1.216f);
                            StartCoroutine(Magic());
                        }
                        break;
                }

                break;
            }

            yield return null;
        }
    }

    IEnumerator Breathe()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // Damage is fixed when the coroutine starts, from the HP figure at the current MoveX. For
        // example, with initHp 100, hpPerLv 2 and MoveX 50 the figure is 200, so each tick deals
        // ceil(20) = 20.
        int mhp = GetTargetHP(csMove.Inst.MoveX);
        int damage = Mathf.CeilToInt(mhp * 0.1f);
        while (true)
        {
            // Apart from player death, the coroutine only ends when Unity stops it with this
            // component's object.
            if (csHeroManager.Inst.playerSc.uState == csUnit.UNIT_STATE.DEATH)
                break;

            // Damage is skipped, not queued, while a UI box is open (the UI is not idle).
            if (csGameController.Inst.uState == csGameController.UI_STATE.IDLE)
                csHeroManager.Inst.playerSc.InevitableDamage(damage);

            yield return wait;
        }
    }

    IEnumerator Magic()
    {
        WaitForSeconds wait = new WaitForSeconds(1f);
        int mhp = GetTargetHP(csMove.Inst.MoveX);
        // This is 20% of the same HP figure, rounded up, applied once per second on top of
        // Breathe's ticks.
        int damage = Mathf.CeilToInt(mhp * 0.2f);
        while (true)
        {
            if (csHeroManager.Inst.playerSc.uState == csUnit.UNIT_STATE.DEATH)
                break;

            // Unlike Breathe, the effect and sound are skipped as well as the damage while a UI
            // box is open.
            if (csGameController.Inst.uState == csGameController.UI_STATE.IDLE)
            {
                if (csDragonDungeon.Inst.RareDragonNum % 2 == 0)
                {
                    // The particle is placed at the player's chTf with zero offset. Its particle
                    // and sound ids follow the RareDragonNum parity used for the breath in Ready.
                    MagicOnPos(19, csHeroManager.Inst.playerSc.chTf, 0, 0);
                    csGameController.Inst.PlaySound(20);
                }
                else
                {
                    MagicOnPos(18, csHeroManager.Inst.playerSc.chTf, 0, 0);
                    csGameController.Inst.PlaySound(19);
                }

                csHeroManager.Inst.playerSc.InevitableDamage(damage);
            }

            yield return wait;
        }
    }

    /// <summary>
    /// Takes an inactive or newly instantiated object from pool id, reparents it under parent and
    /// records it in breath, replacing any earlier reference.
    /// </summary>
    void BreathOnPos(int id, Transform parent, float x, float y)
    {
        Transform tf = csDragonDungeon.Inst.GetBreath(id);
        tf.parent = parent;
        breath = tf.gameObject;
        breath.SetActive(true);
        tf.name = "breath";
        SetStructVector(x, y, 0f);
        tf.localPosition = structVec;
    }

    void MagicOnPos(int id, Transform parent, float x, float y)
    {
        // Unlike BreathOnPos, this particle is not remembered, and it is parented to the player
        // rather than to the dragon.
        Transform tf = csObjectPool.Inst.GetParticle(id);
        tf.parent = parent;
        tf.gameObject.SetActive(true);
        SetStructVector(x, y, 0f);
        tf.localPosition = structVec;
    }

    void SetStructVector(float x, float y, float z)
    {
        structVec.x = x;
        structVec.y = y;
        structVec.z = z;
    }

    /// <summary>
    /// Linear in lvl: initHp plus lvl * hpPerLv rounded to the nearest int. Both callers pass MoveX
    /// as the level.
    /// </summary>
    int GetTargetHP(int lvl)
    {
        int hp = csData.initHp;
        hp += Mathf.RoundToInt(lvl * csData.hpPerLv);

        return hp;
    }
}
