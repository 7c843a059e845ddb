/*
 * A mercenary unit that attacks on clicks rather than on its own timer. When addEvent is set, it
 * listens for the click event and fires a pooled projectile on every atkNum-th click, or when an
 * extra attack is pending. GetAtk builds the damage from stats, the guardian and book factors, the
 * angel buff from csMove, and a luck-based critical. An awakening roll then applies an effect
 * chosen by npcID. Last, scale, penetration, critical and damage are sent to the projectile.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class csNPC : csUnit 
{
    [SerializeField] int npcID;
    [SerializeField] bool addEvent;
    /// <summary>
    /// Clicks between attacks, taken from csNPCManager.GetActionNumber. That method never returns
    /// less than 1, so the modulo below is defined.
    /// </summary>
    [SerializeField] ObscuredInt atkNum;
    [SerializeField] Transform projectilePoint;
    Transform casheProjectile;

    // Animation component
    Animation anim;

    const string setDmgStr = "SetDmg";
    const string setCriStr = "SetCritical";
    const string setPenetStr = "SetPenetration";
    const string setScaleStr = "SetScale";

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animation>();
    }

    protected override void Start()
    {
        base.Start();

        if(addEvent)
        {
            csEventManager.Inst.StartListening(csGameController.clickEvent, OnClickIncrease);
        }
        SetAtkNum();
    }

    public void SetAtkNum()
    {
        // The value is cached here, so call this again after stats or looks change.
        atkNum = (ObscuredInt)csNPCManager.Inst.GetActionNumber(npcID);
    }

    protected override int GetAtk(ref bool critical)
    {
        // With the guardian: (ATK × ADATK + WeaponATK) × factor; without it: (ATK + WeaponATK) ×
        // factor. ATK 100, weapon 20 and factor 1 give 120 without the guardian.
        float atk = csItemManager.Inst.GuardianEnabled ? (statSc.ATK * csBookManager.Inst.ADATK + statSc.WeaponATK) * csGameController.Inst.adATKIncreaseFactor : (statSc.ATK + statSc.WeaponATK) * csGameController.Inst.adATKIncreaseFactor;

        if(csAngel.Inst.AngelLook == 2)
        {
            atk += csMove.Inst.AtkBuff;
        }

        // LCK works as a percent. With LCK 10, a roll below 10 on 0 to 100 is a critical and
        // multiplies by 1.5 plus the rebirth bonus, so 120 becomes 180 when the bonus is 0.
        float percent = Random.Range(0.0f, 100.0f);
        if (percent < statSc.LCK)
        {
            critical = true;
            csAchievement.Inst.AddCriticaHit();
            atk *= 1.5f + csRebirthManager.Inst.CriticalDMGIncFactor;
        }
        return Mathf.RoundToInt(atk);
    }
    
    void OnClickIncrease()
    {    
        // A hidden unit ignores clicks.
        if(!chGo.activeSelf)
        {
            return;
        }

        // With atkNum 7, attacks fire on ClickNum 7, 14, 21 and so on. A pending extra attack
        // fires on the next click and is cleared.
        if(csGameController.Inst.ClickNum % atkNum == 0 || csBookManager.Inst.AdditionalAttack)
        {
            if (csBookManager.Inst.AdditionalAttack)
            {
                csBookManager.Inst.AdditionalAttack = false;
            }
            if(!csData.Inst.isBatterySave)
            {
                anim.Play();
            }

            casheProjectile = csObjectPool.Inst.GetProjectile(npcID);
            casheProjectile.position = projectilePoint.position;
            casheProjectile.gameObject.SetActive(true);

            // 각성기 사용조건 충족시 각성기 사용
            bool critical = false;
            bool penetration = false;
            int damage = GetAtk(ref critical);
            int projScale = 0;

            float awakingPercent = Random.Range(0.0f, 1.0f);
            if (awakingPercent < statSc.AwakeingPercent)
            {
                projScale = 1;
                switch(npcID)
                {
                    // 텔레포트 -> 스킬 쿨 타임 다 채우기
                    case 1:
                        csMove.Inst.ActivateSkill();
                        break;
                    // 관통
                    case 2:
                        // Penetration is set only for ID 2.
                        if(!penetration)
                        {
                            penetration = true;
                        }
                        break;
                    // 적에게 3배 마법 데미지
                    case 3:
                        // ID 3 triples the damage, for example 180 becomes 540.
                        damage *= 3;
                        break;
                    // 추가 공격
                    case 4:
                        // ID 4 queues an extra attack only on a regular count hit, so an extra
                        // attack cannot queue another.
                        if(csGameController.Inst.ClickNum % atkNum == 0)
                        {
                            csBookManager.Inst.AdditionalAttack = true;
                        }
                        break;
                    // 체력 흡수
                    case 5:
                        csBookManager.Inst.IsTaster = true;
                        break;
                    // 방어력 5% 가중
                    case 6:
                        csBookManager.Inst.IsShield = true;
                        break;
                    // 체력 3.0% 강제 회복
                    case 7:
                        // ID 7 heals 3 percent through HealPotion, while the HUD shows 3 percent
                        // of the damage, rounded; damage 200 shows 6.
                        float forceRecoveryHealthPercent = 0.03f;
                        int forceRecoveryHealthPoint = Mathf.RoundToInt(damage * forceRecoveryHealthPercent);
                        csHeroManager.Inst.playerSc.HealPotion(forceRecoveryHealthPercent);
                        csHUDManager.Inst.HUDUpdate(csHeroManager.Inst.playerSc.chTf.position, 3, forceRecoveryHealthPoint);
                        break;
                }
                Transform particle = csObjectPool.Inst.GetParticle(6);
                particle.parent = chTf;
                particle.localPosition = Vector3.zero;
                particle.gameObject.SetActive(true);
            }

            // Sent in this order with no receiver required, and damage goes last.
            casheProjectile.SendMessage(setScaleStr, projScale, SendMessageOptions.DontRequireReceiver);
            casheProjectile.SendMessage(setPenetStr, penetration, SendMessageOptions.DontRequireReceiver);
            casheProjectile.SendMessage(setCriStr, critical, SendMessageOptions.DontRequireReceiver);
            casheProjectile.SendMessage(setDmgStr, damage, SendMessageOptions.DontRequireReceiver);
        }
    }
}
