/*
 * Tracks dragon encounters in the dungeon as a singleton. DragonCheck advances dragonNum and
 * raises isDragon at fixed distance marks, and the getters turn dragonNum into a look key, HP and
 * attack. It also owns per-id pools of breath effects that csDragon draws from, and toggles a lock
 * object by player level. Init, called when a dragon dies, clears isDragon and summoned but keeps
 * both counters.
 */
using System;
using UnityEngine;

public class csDragonDungeon : MonoBehaviour
{
    [Serializable]
    public class Pool
    {
        public GameObject pooledObject;
        public BetterList<Transform> pooledObjects = new BetterList<Transform>();
    }

    [SerializeField]
    private Pool[] breathPools;

    public GameObject dungeonLock;

    /// <summary>
    /// Holds -1 until the first DragonCheck hit, so the first dragon is number 0.
    /// </summary>
    private int dragonNum = -1;
    private int rareDragonNum;
    private bool isDragon;
    private bool summoned;

    private static csDragonDungeon inst;

    public int DragonNum { get { return dragonNum; } }

    public int RareDragonNum { get { return rareDragonNum; } }

    public bool IsDragon { get { return isDragon; } }

    public bool Summoned
    {
        get
        {
            return summoned;
        }
        set
        {
            summoned = value;
        }
    }

    public static csDragonDungeon Inst { get { return inst; } }

    private void Awake()
    {
        inst = this;
    }

    public void Init()
    {
        isDragon = false;
        summoned = false;
    }

    public void ShowEgg()
    {
        csGameController.Inst.EggMeatChanger(false);
    }

    /// <summary>
    /// A hit happens when MoveX % 650 is one of 50, 100 ... 600. For example, MoveX 1350 gives mod
    /// 50 and dragonNum rises by one. Mod 0 and 601–649 match nothing, and at most one i can match
    /// per call.
    /// </summary>
    public void DragonCheck()
    {
        int mod = csMove.Inst.MoveX % 650;

        for (int i = 0; i < 12; i++)
        {
            if (mod == i * 50 + 50)
            {
                dragonNum++;
                isDragon = true;
            }
        }
    }

    public void CheckLock()
    {
        // The lock is hidden at level 100 and above; the activeSelf checks skip SetActive calls
        // when the state would not change.
        if (csHeroManager.Inst.playerSc.statSc.LEVEL >= 100)
        {
            if(dungeonLock.activeSelf)
                dungeonLock.SetActive(false);
        }
        else
        {
            if (!dungeonLock.activeSelf)
                dungeonLock.SetActive(true);
        }
    }

    /// <summary>
    /// Index 11 of every 12 is the rare dragon, and each call in that case increments
    /// rareDragonNum, so repeated calls alternate drag0 and drag1. Other indices return 2000 + mod,
    /// for example dragonNum 3 gives "2003".
    /// </summary>
    public string GetDragonLook()
    {
        int mod = dragonNum % 12;
        if (mod == 11)
        {
            rareDragonNum++;

            if (rareDragonNum % 2 == 0)
                return "drag1";
            else
                return "drag0";
        }
        else
            return (2000 + mod).ToString();
    }

    /// <summary>
    /// Rises by 51000 per dragon, for example dragonNum 0 gives 50000 and dragonNum 2 gives 152000.
    /// </summary>
    public int GetDragonHP()
    {
        return 50000 * ( 1 + dragonNum) + dragonNum * 1000;
    }

    public int GetDragonATK()
    {
        return csSpawn.Inst.GetMonsterAtk(csMove.Inst.MoveX);
    }

    public Transform GetBreath(int id)
    {
        // Scans linearly for an inactive pooled object. If every one is active, a new copy is
        // instantiated and added, so a pool only grows. An id outside breathPools throws.
        for (int i = 0; i < breathPools[id].pooledObjects.size; ++i)
        {
            if (!breathPools[id].pooledObjects[i].gameObject.activeInHierarchy)
            {
                return breathPools[id].pooledObjects[i];
            }
        }

        GameObject obj = Instantiate(breathPools[id].pooledObject);
        breathPools[id].pooledObjects.Add(obj.transform);

        return obj.transform;
    }
}
