using UnityEngine;

/// <summary>
/// The hero: shows its stats and level-up cost in the shop, runs on each forward step, swings,
/// can be stunned, drinks potions and ends the run when it dies.
/// </summary>
public class csPlayer : csUnit
{
    // 골드 피버 오라
    public GameObject aura;

    // 영웅 상점 텍스트
    public UILabel lvlLbl, hpLbl, atkLbl, defLbl, lckLbl, costLbl;

    Animation anim;
    tk2dClippedSprite hpFore;
    Rect hpRect = new Rect(0f, 0f, 1f, 1f);

    bool canMove = true;
    float runStart;

    // Each step tweens the hero for 0.1 s; the run state lasts a little longer so the camera lands.
    const float runTime = 0.3f;
    const string movableStr = "Movable";
    const string atkStr = "[FE2E2E](";
    const string atkStr2 = ")[-]";

    public bool CanMove { get { return canMove; } }

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animation>();
        hpFore = GetComponentInChildren<tk2dClippedSprite>();
    }

    protected override void Start()
    {
        base.Start();
        csEventManager.Inst.StartListening(csGameController.forwardEvent, OnForward);
    }

    void Update()
    {
        if (uState == UNIT_STATE.RUN && Time.time - runStart > runTime)
        {
            uState = UNIT_STATE.IDLE;
        }
    }

    // 전진할 때 달리기 상태 (카메라가 따라옴); attack, fever and death keep their state.
    void OnForward()
    {
        if (uState == UNIT_STATE.IDLE || uState == UNIT_STATE.RUN)
        {
            uState = UNIT_STATE.RUN;
            runStart = Time.time;
        }
    }

    public bool IsSwing()
    {
        return anim.isPlaying;
    }

    public void Swing()
    {
        anim.Play();
    }

    /// <summary>
    /// Taps are ignored for sec seconds (csMove.Act checks CanMove).
    /// </summary>
    public void StopForSecond(float sec)
    {
        canMove = false;
        Invoke(movableStr, sec);
    }

    void Movable()
    {
        canMove = true;
    }

    /// <summary>
    /// Heals rate of max HP; for example 0.25 on MHP 1000 gives 250, capped at MHP by csStat.
    /// </summary>
    public void HealPotion(float rate)
    {
        if (uState == UNIT_STATE.DEATH)
        {
            return;
        }
        statSc.CHP += Mathf.RoundToInt(statSc.MHP * rate);
        UpdateHP();
    }

    public override void Damage(float dmg, bool critical)
    {
        // 방어력 5% 가중: the samurai's awakening makes the next hit 5% lighter.
        if (csBookManager.Inst.IsShield)
        {
            csBookManager.Inst.IsShield = false;
            dmg *= 0.95f;
        }
        base.Damage(dmg, critical);
    }

    public override void UpdateHP()
    {
        hpRect.width = (float)statSc.CHP / statSc.MHP;
        hpFore.ClipRect = hpRect;

        // 수호 기사가 있으면 자동으로 물약 사용
        if (statSc.CHP > 0)
        {
            csItemManager.Inst.AutomatedPotion();
        }
    }

    /// <summary>
    /// The hero's death ends the run, once: csMove's ResetAttack may set a dead hero back to IDLE.
    /// </summary>
    public override void Kill()
    {
        if (csGameController.Inst.gState == csGameController.GAME_STATE.OVER)
        {
            return;
        }
        uState = UNIT_STATE.DEATH;
        csGameController.Inst.gState = csGameController.GAME_STATE.OVER;
        csGameController.Inst.BattleOver();
    }

    public void StatUpdate()
    {
        lvlLbl.text = csInfo.Inst.GetLevelLetter() + " : " + statSc.LEVEL;
        hpLbl.text = csInfo.Inst.GetHPLetter() + " : " + statSc.MHP;
        atkLbl.text = csInfo.Inst.GetATKLetter() + " : " + (statSc.ATK + statSc.WeaponATK) + atkStr + statSc.WeaponATK + atkStr2;
        defLbl.text = csInfo.Inst.GetDEFLetter() + " : " + statSc.DEF;
        LuckUpdate();
    }

    public void LuckUpdate()
    {
        lckLbl.text = csInfo.Inst.GetLCKLetter() + " : " + statSc.LCK;
    }

    //영웅 lvup 버튼 비용 업데이트
    public void HeroLevelupCostUpdate()
    {
        costLbl.text = csData.Inst.GetPlayerLevelupCost().ToString();
    }
}
