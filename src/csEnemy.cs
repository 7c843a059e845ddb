/*
 * Enemy unit built on csUnit that shows its HP through a clipped sprite, rolls critical hits from
 * LCK, and hands out gold, keys and achievements on death. Kill only sets the DEATH state;
 * DeathCheck does the removal and rewards afterwards and returns at once for a living enemy.
 * Boss-tagged enemies forward their death by SendMessage to DeathOfDragon inside a dungeon, or to
 * DeathOfBoss otherwise.
 */
using UnityEngine;

public class csEnemy : csUnit
{
    [SerializeField]
    private int enemyOrder;

    private tk2dClippedSprite hpFore;
    /// <summary>
    /// Only the width of this rect changes, set to the HP ratio and reused on each update.
    /// </summary>
    private Rect hpRect = new Rect(0f, 0f, 1f, 1f);

    [HideInInspector]
    public bool bossSpecialAttackMotion;

    [HideInInspector]
    public bool isWyrmring;

    private const string coinStr = "GenerateCoin";

    private const string bossTagStr = "Boss";

    protected override void Awake()
    {
        base.Awake();
        hpFore = GetComponentInChildren<tk2dClippedSprite>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateHP();
        // rootTf is reset on every enable, so a re-enabled enemy starts with no leftover offset.
        rootTf.localPosition = Vector3.zero;
    }

    protected override void Start()
    {
        base.Awake();
    }

    public override void UpdateHP()
    {
        // Float division of CHP by MHP, for example 30 of 120 gives width 0.25.
        hpRect.width = (float)statSc.CHP / statSc.MHP;
        hpFore.ClipRect = hpRect;
    }

    protected override int GetAtk(ref bool critical)
    {
        float atk = statSc.ATK;

        // A hit is critical when a 0–100 roll falls below LCK, so LCK 25 gives about a 25% chance.
        // Critical damage is 1.5x ATK rounded, so 10 becomes 15.
        float rand = Random.Range(0f, 100f);
        if (rand < statSc.LCK)
        {
            critical = true;
            atk *= 1.5f;
        }

        return Mathf.RoundToInt(atk);
    }

    public override void Kill()
    {
        uState = UNIT_STATE.DEATH;
    }

    public void DeathCheck()
    {
        if (uState != UNIT_STATE.DEATH)
            return;

        csGameController.Inst.spawnSc.ReplaceLocation(enemyOrder);
        csGameController.Inst.spawnSc.RemoveEnemy(this);

        csAchievement.Inst.AddMonsterKill();

        float ran = Random.Range(0f, 1f);
        // Keys can drop only outside dungeons.
        if (ran < csSpawn.Inst.KeyChance && !csData.Inst.IntoDungeon)
            csGameController.Inst.KeyKey(chTf.position);

        // Gold is scaled by GoldIncreaseFactor and truncated to long. A non-boss kill doubles it
        // once while IsTaster is set, and IsTaster is then cleared.
        long targetGold = (long)(statSc.GOLD * csLookManager.Inst.GoldIncreaseFactor);

        if (tag.Equals(bossTagStr))
        {
            if (csData.Inst.IntoDungeon)
                gameObject.SendMessage("DeathOfDragon", SendMessageOptions.DontRequireReceiver);
            else
                gameObject.SendMessage("DeathOfBoss", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            if (isWyrmring)
                csAchievement.Inst.AddWyrmling();

            if (csBookManager.Inst.IsTaster)
            {
                csBookManager.Inst.IsTaster = false;
                targetGold *= 2;
            }
        }

        csGameController.Inst.CoinCoin(targetGold, chTf.position);
        csData.Inst.Gold += targetGold;
        csGameController.Inst.GoldUpdate();
        PopSoul();
        // chGo is deactivated last, after PopSoul has read chTf.position.
        chGo.SetActive(false);
    }

    void PopSoul()
    {
        if (csData.Inst.isBatterySave)
            return;

        Transform tf = csObjectPool.Inst.GetParticle(0);
        tf.position = chTf.position;
        tf.gameObject.SetActive(true);
    }

    public void SetOrder(int row)
    {
        enemyOrder = row;
    }
}
