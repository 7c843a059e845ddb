/*
 * Drives the hero's advance and melee combat from taps. A per-frame coroutine reads touches and
 * clicks while the UI is idle. Each accepted tap calls Act, which reads the first entry of the
 * spawner's location list and either steps forward, opens a chest, collects a golden knight part,
 * or starts an attack tween on the player and the front enemy. The attack tweens end in OnAttack
 * or OnBossAttack, which deal damage, may fire the skill and tween back to OnOwnMark; that clears
 * dead enemies and returns the player to IDLE so the next tap can attack. Collecting five parts
 * starts fever, during which taps kill the front enemy directly until the player has gone far
 * enough. Distance must change through MoveX, because its setter also refreshes the label and runs
 * the boss or dragon check.
 */
using UnityEngine;
using System.Collections;

public class csMove : MonoBehaviour 
{
    /// <summary>
    /// Distance in whole metres shown on the label. It starts from the player's x position and
    /// grows by one per forward step.
    /// </summary>
    int moveX;
    /// <summary>
    /// World x the character tweens to. It starts equal to moveX and is incremented alongside it in
    /// ForwardPlayer.
    /// </summary>
    int locX;
    /// <summary>
    /// The moveX value at the moment fever started; the Move loop measures fever length from it.
    /// </summary>
    int goldenKnightStartMoveX;
    
    // 플레이어 객체 스크립트
    csPlayer playerSc;
    csSpawn spawnSc;
    csGaugeManager gaugeSc;
    csSkillManager skillSc;
    csBossManager bossSc;

    GameObject camGo;

    public UISprite[] goldenKnightParts;
    public UILabel moveXLbl;
    /// <summary>
    /// One flag per golden knight part, indexed 0 to 4 by CallGoldenKnight. TurnOffGK indexes
    /// goldenKnightParts with this array's length, so both must have the same size.
    /// </summary>
    bool[] isCollectGoldenKnightParts = new bool[5];

    // 캐쉬
    readonly WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

    /// <summary>
    /// Set from outside by the tap button. The Move loop consumes and resets it at most once per
    /// frame, so several clicks in one frame count as one.
    /// </summary>
    [HideInInspector] public bool isClicked;
    /// <summary>
    /// When true, fever lasts twice feverDistance metres; TurnOffGK clears it.
    /// </summary>
    bool feverDouble;

    /// <summary>
    /// Durations in seconds: atkTime for the lunge, backTime for the return tween and the camera
    /// shake, runTime for the forward step.
    /// </summary>
    float atkTime = 0.05f;
    float backTime = 0.05f;
    float runTime = 0.1f;
    /// <summary>
    /// Fever length in metres. With moveX 100 at fever start, fever ends on the frame moveX reaches
    /// 301, or 501 when doubled, because the test is strictly greater than.
    /// </summary>
    int feverDistance = 200;

    const string tapStr = "Tap";
    const string meterStr = "m";
    const string collectMethod = "Collect";
    /// <summary>
    /// Prefix of the argument sent to the fever item, giving golden_0 to golden_4.
    /// </summary>
    const string golden = "golden_";

    LeanTweenType atkEase = LeanTweenType.easeSpring;

    #region Properties

    public bool[] IsCollectGoldenKnightParts
    {
        get
        {
            return isCollectGoldenKnightParts;
        }
        set
        {
            isCollectGoldenKnightParts = value;
        }
    }

    /// <summary>
    /// Assigning a value also updates the label and runs the dungeon dragon check or the boss
    /// check, so every forward step passes through here.
    /// </summary>
    public int MoveX
    {
        get
        {
            return moveX;
        }
        set
        {
            moveX = value;

			// 미터 표기 갱신
            DisplayMoveX();
			
			if(csData.Inst.IntoDungeon)
            {
				csDragonDungeon.Inst.DragonCheck();
			}
            else
            {
				bossSc.BossCheck();
			}
        }
    }

    static csMove inst;
    public static csMove Inst
    {
        get
        {
            return inst;
        }
    }
    
    #endregion

    /// <summary>
    /// Registers the singleton, then caches the managers on this object plus the tagged camera and
    /// player. The starting distance is the player's x truncated toward zero, so 12.7 gives 12.
    /// </summary>
    void Awake()
    {
        inst = this;

        camGo = GameObject.FindWithTag("MainCamera");
        spawnSc = GetComponent<csSpawn>();
        gaugeSc = GetComponent<csGaugeManager>();
        playerSc = GameObject.FindWithTag("Player").GetComponent<csPlayer>();
        skillSc = GetComponent<csSkillManager>();
        bossSc = GetComponent<csBossManager>();

        // 위치값 초기화
        moveX = (int)playerSc.chTf.position.x;
        locX = moveX;
    }

    void Start()
    {
        DisplayMoveX();
        // Starts the input loop, which runs until the game state becomes OVER.
        StartCoroutine("Move");
    }

    /// <summary>
    /// A negative distance leaves the label showing its previous text.
    /// </summary>
    private void DisplayMoveX()
    {
        // 음수는 표시하지 않음
        if(moveX < 0)
        {
            return;
        }
        moveXLbl.text = moveX.ToString() + meterStr;
    }

    /// <summary>
    /// Input is handled only while the UI state is IDLE. Screen touches made in other UI states are
    /// dropped, but isClicked stays set and is handled on the next idle frame.
    /// </summary>
    private IEnumerator Move()
    {
        while(true)
        {
            // Leaving the loop ends the coroutine, and nothing in this class starts it again.
            if (csGameController.Inst.gState == csGameController.GAME_STATE.OVER)
            {
                break;
            }

            switch (csGameController.Inst.uState)
            {
                // 전투일때만 move 함
                case csGameController.UI_STATE.IDLE:
                    {
                        // 피버 타임이라면 
                        if (playerSc.uState == csUnit.UNIT_STATE.FEVER)
                        {
                            // Ends fever by the distance travelled since it began; feverDistance
                            // has the worked numbers.
                            if (feverDouble)
                            {
                                if (moveX - goldenKnightStartMoveX > feverDistance * 2)
                                {
                                    TurnOffGK();
                                }
                            }
                            else if (moveX - goldenKnightStartMoveX > feverDistance)
                            {
                                TurnOffGK();
                            }

                            // 터치시 공격 확인
                            if (isClicked)
                            {
                                // 클릭 입력 초기화
                                isClicked = false;
                                // A fever tap kills the front enemy when slot 1 of the location
                                // list holds a positive code. It then still runs Act, so the
                                // player can advance or collect in the same tap.
                                GoldenKnightAttack();

                                Act();
                            }
                        }
                        else
                        {
                            switch (csGameController.Inst.gState)
                            {
                                // 마을에서는
                                case csGameController.GAME_STATE.TOWN:
                                    {
                                        // 버튼으로 터치를 구현했더니 터치 검출이 잘 되지 않아서
                                        // 강제로 전체화면에서 터치 되도록 구현했습니다.
                                        if (Input.touchCount > 0)
                                        {
                                            // Only touches in their Began phase count, so a held
                                            // finger gives one step. Each such touch on a collider
                                            // tagged Tap advances the player and adds a spawn row.
                                            for (int i = 0; i < Input.touchCount; ++i)
                                            {
                                                if (Input.GetTouch(i).phase == TouchPhase.Began)
                                                {
                                                    // We transform the touch position into word space from screen space and store it.
                                                    Vector2 touchPosWorld = (Vector2)UICamera.mainCamera.ScreenToWorldPoint(Input.GetTouch(i).position);

                                                    // We now raycast with this information. If we have hit something we can process it.
                                                    Collider2D hitCollider = Physics2D.OverlapPoint(touchPosWorld);

                                                    if (hitCollider && hitCollider.tag.Equals(tapStr))
                                                    {
                                                        csAchievement.Inst.AddTap();
                                                        
                                                        ForwardPlayer();
                                                        spawnSc.PlusRow();
                                                    }
                                                }
                                            }
                                        }

                                        // 터치시 공격 확인
                                        if (isClicked)
                                        {
                                            // A button click in town does what a screen tap does,
                                            // but it does not add to the tap achievement.
                                            ForwardPlayer();
                                            spawnSc.PlusRow();

                                            // 클릭 입력 초기화
                                            isClicked = false;
                                        }

                                        break;
                                    }
                                case csGameController.GAME_STATE.BATTLE:
                                    {
                                        // 버튼으로 터치를 구현했더니 터치 검출이 잘 되지 않아서
                                        // 강제로 전체화면에서 터치 되도록 구현했습니다.
                                        if (Input.touchCount > 0)
                                        {
                                            for (int i = 0; i < Input.touchCount; ++i)
                                            {
                                                if (Input.GetTouch(i).phase == TouchPhase.Began)
                                                {
                                                    // We transform the touch position into word space from screen space and store it.
                                                    Vector2 touchPosWorld = (Vector2)UICamera.mainCamera.ScreenToWorldPoint(Input.GetTouch(i).position);

                                                    // We now raycast with this information. If we have hit something we can process it.
                                                    Collider2D hitCollider = Physics2D.OverlapPoint(touchPosWorld);

                                                    // Battle touches go through TouchCheck, which counts
                                                    // the touch and calls Act only if the hit collider
                                                    // has the Tap tag.
                                                    TouchCheck(hitCollider);
                                                }
                                            }
                                        }

                                        // 버튼 터치로 공격할 수 있도록 함
                                        if (isClicked)
                                        {
                                            // A button click raises ClickNum, which drives
                                            // mercenary attacks, but unlike TouchCheck it does not
                                            // count toward the tap achievement.
                                            csGameController.Inst.ClickNum++;
                                            isClicked = false;
                                            Act();
                                        }
                                        break;
                                    }
                            }
                        }     
                        break;
                    }
            }
           
            // Resumes on the next frame, which gives one input poll per frame.
            yield return null;
        }
    }

    // 히트 체크
    void TouchCheck(Collider2D col)
    {
        // A touch on empty space gives a null collider, which fails the first test, so the tag is
        // never read.
        if (col && col.tag.Equals(tapStr))
        {
            csAchievement.Inst.AddTap();
            csGameController.Inst.ClickNum++;
            Act();
        }
    }

    // 주인공 캐릭터를 어떻게 조작할지 결정
    void Act()
    {
        // Does nothing while the hero cannot move, so the gauge is not charged either. Otherwise
        // the front location code chooses the action: 0 is an empty tile and the player steps
        // forward, negative codes mark pickups or special encounters, and any other value is
        // treated as an enemy to attack.
        if (!csHeroManager.Inst.playerSc.CanMove)
        {
            return;
        }

        // 먼저 바닥 생성 체크
        // 전진함.
        if (spawnSc.enemyLocationList[0] == 0)
        {
            RunOnTheBattleGround();
        }
        // 채크 발견시 채크 유닛 소환
        else if (spawnSc.enemyLocationList[0] == -1)
        {
            // The chest is taken from chestList before RunOnTheBattleGround steps on. Codes -2 to
            // -6 map in the same way to part indices 0 to 4; for example, -4 calls
            // CallGoldenKnight(2).
            OpenChest();
            RunOnTheBattleGround();
        }
        // 기사1일 발견시 기사1 소환
        else if (spawnSc.enemyLocationList[0] == -2)
        {
            CallGoldenKnight(0);
            RunOnTheBattleGround();
        }
        // 기사2일 발견시 기사2 소환
        else if (spawnSc.enemyLocationList[0] == -3)
        {
            CallGoldenKnight(1);
            RunOnTheBattleGround();
        }
        // 기사3일 발견시 기사3 소환
        else if (spawnSc.enemyLocationList[0] == -4)
        {
            CallGoldenKnight(2);
            RunOnTheBattleGround();
        }
        // 기사4일 발견시 기사4 소환
        else if (spawnSc.enemyLocationList[0] == -5)
        {
            CallGoldenKnight(3);
            RunOnTheBattleGround();
        }
        // 기사5일 발견시 기사5 소환
        else if (spawnSc.enemyLocationList[0] == -6)
        {
            CallGoldenKnight(4);
            RunOnTheBattleGround();
        }
        // 보스 만났을시
        else if (spawnSc.enemyLocationList[0] == -100)
        {
            // Boss and dragon tiles start an attack instead of a step, so the player does not
            // advance on them.
            BossTrigger();
        }
        // 드래곤 만났을시
        else if (spawnSc.enemyLocationList[0] == -200)
        {
            DragonTrigger();
        }
        // 공격한다.
        else
        {
            AttackTrigger();
        }

        // 스킬 게이지 증가
        gaugeSc.PlusSkillTime();
    }

    /// <summary>
    /// Lights and flags part i, tells the first fever item which part it is through a Collect
    /// message, removes that item, and then checks for a full set. It expects feverList to be
    /// non-empty.
    /// </summary>
    void CallGoldenKnight(int i)
    {
        if (goldenKnightParts[i].color != Color.white)
        {
            goldenKnightParts[i].color = Color.white;
        }

        if (!isCollectGoldenKnightParts[i])
        {
            isCollectGoldenKnightParts[i] = true;
        }

        // With DontRequireReceiver, the message is dropped quietly if the item has no Collect
        // method.
        spawnSc.feverList[0].SendMessage(collectMethod, golden + i, SendMessageOptions.DontRequireReceiver);
        spawnSc.feverList.Remove(spawnSc.feverList[0]);

        // 완성된 조각인지 확인
        CheckGoldenKnight();
    }

    /// <summary>
    /// Returns at once during fever, so a full set cannot restart fever or move its start distance.
    /// </summary>
    public void CheckGoldenKnight()
    {
        // 이미 작동중일 때는 넘김
        if (playerSc.uState == csUnit.UNIT_STATE.FEVER)
        {
            return;
        }

        int collectedCount = 0;
        for (int i = 0; i < isCollectGoldenKnightParts.Length; ++i)
        {
            if (isCollectGoldenKnightParts[i])
            {
                ++collectedCount;
            }
        }

        // 피버 타임 시작
        if (collectedCount == 5)
        {
            // Fever starts only when the count reaches 5; four collected parts do nothing.
            playerSc.uState = csUnit.UNIT_STATE.FEVER;
            playerSc.aura.SetActive(true);
            // 지난 적 모두 해치움
            goldenKnightStartMoveX = moveX;
            StartCoroutine(KillAllTheEnemy());
        }
    }

    IEnumerator KillAllTheEnemy()
    {
        // Waits until the end of the frame, then walks from the last index to the first. Any entry
        // that DeathCheck removes therefore lies at or after the current index, and no index still
        // to be visited shifts.
        yield return waitFrame;

        for (int i = spawnSc.enemyList.size - 1; i >= 0; --i)
        {
            spawnSc.enemyList[i].uState = csUnit.UNIT_STATE.DEATH;
            spawnSc.enemyList[i].DeathCheck();
        }
    }

    void GoldenKnightAttack()
    {
        // 적이 존재함.
        if(spawnSc.enemyLocationList[1] > 0)
        {
            // Slot 1 of the location list is tested, not slot 0. A positive code kills the first
            // enemy outright, and the boss code ends fever instead.
            spawnSc.enemyList[0].uState = csUnit.UNIT_STATE.DEATH;
            spawnSc.enemyList[0].DeathCheck();
        }
        // 보스 만났을시
        else if (spawnSc.enemyLocationList[1] == -100)
        {
            TurnOffGK();
        }

    }

    /// <summary>
    /// Resets fever: clears the doubling and its indicator, hides the aura, returns the player to
    /// IDLE, and darkens and unflags every part so collection starts again.
    /// </summary>
    void TurnOffGK()
    {
        if (feverDouble)
        {
            feverDouble = false;
            csGoldenChest.Inst.feverTrun.spriteName = "reddot";
        }

        playerSc.aura.SetActive(false);
        playerSc.uState = csUnit.UNIT_STATE.IDLE;

        for (int i = 0; i < isCollectGoldenKnightParts.Length; ++i)
        {
            goldenKnightParts[i].color = Color.black;
            isCollectGoldenKnightParts[i] = false;
        }
    }

    /// <summary>
    /// Removes the first chest transform from the list before passing it to UseKey; the list must
    /// not be empty.
    /// </summary>
    void OpenChest()
    {
        Transform tf = spawnSc.chestList[0];
        spawnSc.chestList.Remove(spawnSc.chestList[0]);
               
        csGameController.Inst.itemSc.UseKey(tf);
    }

    void RunOnTheBattleGround()
    {
		// Ground spawns every 3 metres outside the dungeon and every 9 inside it; light spawns
		// every 20 outside and every 9 inside. Both checks read moveX before ForwardPlayer
		// increments it, so at moveX 60 outside both fire and at 61 neither does.
		var interval = csData.Inst.IntoDungeon ? 9 : 3; 
        // 땅을 생성해줄지 검사
        if (moveX % interval == 0)
        {
            spawnSc.SpawnGround();
        }

        // 빛을 생성해줄지 검사
		interval = csData.Inst.IntoDungeon ? 9 : 20;
        if (moveX % interval == 0)
        {
            spawnSc.SpawnLight();
        }

        ForwardPlayer();
        spawnSc.RemoveLocation();
    }

    // 공격 여부 결정
    void AttackTrigger()
    {
        // 피버 타임의 경우 일단 무시
        if (playerSc.uState == csUnit.UNIT_STATE.FEVER)
        {
            return;
        }

        // 적이 존재하고, 공격중이 아니라면
        if (playerSc.uState != csUnit.UNIT_STATE.ATTACK)
        {
            // The ATTACK state is the lock that makes later taps ignored until ResetAttack sets
            // IDLE after the return tween. Both tweens are cancelled first so that a step or
            // return still running does not fight the lunge.
            playerSc.uState = csUnit.UNIT_STATE.ATTACK;
                     
            LeanTween.cancel(playerSc.rootGo);
            LeanTween.cancel(spawnSc.enemyList[0].rootGo);
            // Player and enemy lunge at the same time, the player to 0.4 (1.4 in the dungeon) and
            // the enemy to -0.4. Only the player's tween calls OnAttack, so damage is applied
            // once, when the lunge ends.
            LeanTween.moveLocalX(playerSc.rootGo, GetPlayerAttackLine(), atkTime).setEase(atkEase).setOnComplete(OnAttack);
            LeanTween.moveLocalX(spawnSc.enemyList[0].rootGo, GetEnemyAttackLine(), atkTime).setEase(atkEase);
            // Skips the swing animation while battery saving is on or while a swing is already
            // playing.
            if (!csHeroManager.Inst.playerSc.IsSwing() && !csData.Inst.isBatterySave)
            {
                csHeroManager.Inst.playerSc.Swing();
            }
        }
    }

    void BossTrigger()
    {
        // 피버 타임의 경우 일단 무시
        if (playerSc.uState == csUnit.UNIT_STATE.FEVER)
        {
            return;
        }

        // 적이 존재하고, 공격중이 아니라면
        if (playerSc.uState != csUnit.UNIT_STATE.ATTACK)
        {
            playerSc.uState = csUnit.UNIT_STATE.ATTACK;

            LeanTween.cancel(playerSc.rootGo);
            LeanTween.cancel(spawnSc.enemyList[0].rootGo);
            LeanTween.moveLocalX(playerSc.rootGo, GetPlayerAttackLine(), atkTime).setEase(atkEase).setOnComplete(OnBossAttack);
            // Unlike a normal enemy, the boss is held at local x 0 instead of lunging to -0.4.
            LeanTween.moveLocalX(spawnSc.enemyList[0].rootGo, 0.0f, atkTime).setEase(atkEase);
            if (!csHeroManager.Inst.playerSc.IsSwing() && !csData.Inst.isBatterySave)
            {
                csHeroManager.Inst.playerSc.Swing();
            }
        }
    }

    /// <summary>
    /// Unlike BossTrigger, this has no fever check, tweens only the player, and still finishes
    /// through OnBossAttack.
    /// </summary>
    void DragonTrigger()
    {
        // 적이 존재하고, 공격중이 아니라면
        if (playerSc.uState != csUnit.UNIT_STATE.ATTACK)
        {
            playerSc.uState = csUnit.UNIT_STATE.ATTACK;
            LeanTween.cancel(playerSc.rootGo);
            LeanTween.moveLocalX(playerSc.rootGo, GetPlayerAttackLine(), atkTime).setEase(atkEase).setOnComplete(OnBossAttack);
            if (!csHeroManager.Inst.playerSc.IsSwing() && !csData.Inst.isBatterySave)
            {
                csHeroManager.Inst.playerSc.Swing();
            }
        }
    }

    public void CameraShake()
    {
        LeanTween.moveY(camGo, 1.0f, backTime).setEase(LeanTweenType.easeShake);
    }

    /// <summary>
    /// Called after each hit. It fires the angel skill once the gauge reaches 1.0 and then resets
    /// the gauge, so a hit at 0.98 does nothing and the next hit that reaches 1.0 fires.
    /// </summary>
    void SkillTrigger()
    {
        if(gaugeSc.SkillTime >= 1.0f)
        {
            ActivateSkill();
            gaugeSc.SkillGuageInit();
        }
    }
    
    // 강제 스킬 발동을 위해 public으로 변환
    public void ActivateSkill()
    {
        // Also called by the mercenary with ID 1 in csNPC. It dispatches on AngelLook, and a look
        // outside 0 to 2 only counts the cast.
        csAchievement.Inst.AddCast();
        // 0:에인절 / 1:다크 엔젤 / 2:화이트 엔젤
        switch (csAngel.Inst.AngelLook)
        {
            // 에인절
            case 0:
                StartCoroutine(Thunderbolt());
                break;
            case 1:
                StartCoroutine(Iceball());
                break;
            case 2:
                StartCoroutine(Strengthen());
                break;
        }
    }

    /// <summary>
    /// Hits every non-null enemy, one per frame, then plays the sound, shakes the camera and runs
    /// DeathCheck over the whole list.
    /// </summary>
    IEnumerator Thunderbolt()
    {
        for(int i = 0; i < spawnSc.enemyList.size; ++i)
        {
            if(spawnSc.enemyList[i] != null)
            {
                skillSc.SkillAttack(spawnSc.enemyList[i]);
                yield return waitFrame;
            }
        }
        yield return waitFrame;

        //  사운드 출력
        csGameController.Inst.PlaySound(2);

        CameraShake();

        DeathCheck();           
    }

    /// <summary>
    /// Hits only the first non-null enemy, and one frame later runs the death check on that one
    /// enemy.
    /// </summary>
    IEnumerator Iceball()
    {
        int idx = 0;
        for (int i = 0; i < spawnSc.enemyList.size; ++i)
        {
            if (spawnSc.enemyList[i] != null)
            {
                idx = i;
                skillSc.SkillAttack(spawnSc.enemyList[i]);
                break;
            }
        }
        yield return waitFrame;

        //  사운드 출력
        csGameController.Inst.PlaySound(22);
        spawnSc.enemyList[idx].DeathCheck();
        CameraShake();
    }

    public int AtkBuff
    {
        get
        {
            return atkBuff;
        }
    }
    int atkBuff;

    /// <summary>
    /// Adds the skill power to atkBuff, which csNPC.GetAtk reads while AngelLook is 2, and spawns
    /// an effect on each active hero. The buff is removed once ClickNum has grown by 150 since the
    /// cast: a cast at ClickNum 40 ends on the frame ClickNum reaches 190. Overlapping casts stack.
    /// </summary>
    IEnumerator Strengthen()
    {
        int cur = csGameController.Inst.ClickNum;
        atkBuff += csSkillManager.Inst.GetSkillPower();

        // 사운드 출력
        csGameController.Inst.PlaySound(23);

        for (int i = 0; i < csHeroManager.Inst.statScs.Length; ++i)
        {
            if(csHeroManager.Inst.statScs[i].gameObject.activeSelf)
            {
                csSkillManager.Inst.SkillSpawn(csHeroManager.Inst.statScs[i].transform);
                yield return waitFrame;
            }
        }

        while(true)
        {
            // 클릭카운트가 증가분 이상 충족될 시에 해제
            if (csGameController.Inst.ClickNum - cur >= 150)
            {
                atkBuff -= csSkillManager.Inst.GetSkillPower();
                break;
            }
            yield return waitFrame;
        }
    }

    // 플레이어 전진
    void ForwardPlayer()
    {
        // Setting MoveX fires the label update and the boss check. locX moves the visual; any
        // running step tween is cancelled first, so rapid taps chain toward the newest target.
        MoveX++;
        locX++;
        LeanTween.cancel(playerSc.chGo);
        LeanTween.moveX(playerSc.chGo, locX, runTime).setEase(LeanTweenType.easeOutCubic);
        
        // 사운드 출력
        csGameController.Inst.PlaySound(10);

		// Broadcasts the forward event to listeners registered with the event manager.
		csEventManager.Inst.TriggerEvent(csGameController.forwardEvent);
    }

    // 공격 메소드
    void OnAttack()
    {
		// Runs when the lunge ends. An awakening roll below AwakeingPercent kills the front enemy
		// outright and puts a particle on the player; with 0.1, about one hit in ten does this.
		// Otherwise a normal attack is made. The enemy strikes back in both cases, but during its
		// boss special motion neither side attacks.
		try
		{
	        csGameController.Inst.PlaySound(3);
	        if (spawnSc.enemyList[0] && !spawnSc.enemyList[0].bossSpecialAttackMotion)
	        {
	                float awakingPercent = UnityEngine.Random.Range(0.0f, 1.0f);
	                Transform particle = null;
	                if (awakingPercent < playerSc.statSc.AwakeingPercent)
	                {
	                    csHUDManager.Inst.HUDUpdate(spawnSc.enemyList[0].chTf.position, 5);
	                    particle = csObjectPool.Inst.GetParticle(6);
	                    particle.parent = playerSc.chTf;
	                    particle.localPosition = Vector3.zero;
	                    particle.gameObject.SetActive(true);
	                    spawnSc.enemyList[0].Kill();
	                }
	                else
	                {
	                    playerSc.Attack(spawnSc.enemyList[0]);
	                }
	                
	           
	            spawnSc.enemyList[0].Attack(playerSc);

	            // 적도 되돌아간다.
	            LeanTween.moveLocalX(spawnSc.enemyList[0].rootGo, 0.0f, backTime).setEase(atkEase);


	            if (!csData.Inst.isBatterySave)
	            {
	                particle = csObjectPool.Inst.GetParticle(17);
	                particle.position = spawnSc.enemyList[0].chTf.position;
	                particle.gameObject.SetActive(true);
	            }
	        }

	        // Runs whether or not the enemy block ran, so the return tween that leads to OnOwnMark
	        // and unlocks attacks is still scheduled.
	        SkillTrigger();

	        LeanTween.moveLocalX(playerSc.rootGo, 0.0f, backTime).setEase(atkEase).setOnComplete(OnOwnMark);

	        if (csData.Inst.isShake)
	        {
	            LeanTween.moveY(camGo, 1.0f, backTime).setEase(LeanTweenType.easeShake);
	        }
		}
		catch(System.Exception e)
		{
			// Errors are caught here, and only debug builds display them.
			if(Debug.isDebugBuild)
			{
				AndroidMessage.Create("OnAttack", e.ToString());
			}
		}
    }

    /// <summary>
    /// Works like OnAttack but without the awakening roll or the special-motion check, and the
    /// enemy returns to 0.25 instead of 0.
    /// </summary>
    void OnBossAttack()
    {
        try
        {
            csGameController.Inst.PlaySound(3);

            if (spawnSc.enemyList[0])
            {
                playerSc.Attack(spawnSc.enemyList[0]);

                spawnSc.enemyList[0].Attack(playerSc);

                // 적도 되돌아간다.
                LeanTween.moveLocalX(spawnSc.enemyList[0].rootGo, 0.25f, backTime).setEase(atkEase);

                if (!csData.Inst.isBatterySave)
                {
                    Transform tf = csObjectPool.Inst.GetParticle(17);
                    tf.position = spawnSc.enemyList[0].chTf.position;
                    tf.gameObject.SetActive(true);
                }
            }

            SkillTrigger();

            LeanTween.moveLocalX(playerSc.rootGo, 0.0f, backTime).setEase(atkEase).setOnComplete(OnOwnMark);

            if (csData.Inst.isShake)
            {
                LeanTween.moveY(camGo, 1.0f, backTime).setEase(LeanTweenType.easeShake);
            }
        }
        catch (System.Exception e)
        {
            if (Debug.isDebugBuild)
            {
                AndroidMessage.Create("OnAttack", e.ToString());
            }
        }
    }

    /// <summary>
    /// The index moves past IDLE enemies only. A DEATH enemy is handled at its position and the
    /// same index is read again, so its DeathCheck has to remove it or change its state.
    /// </summary>
    void DeathCheck()
    {
        int i = 0;
        while(i < spawnSc.enemyList.size)
        {
            // dead 일때 소멸처리
            if(spawnSc.enemyList[i].uState == csUnit.UNIT_STATE.DEATH)
            {
                spawnSc.enemyList[i].DeathCheck();
            }
            else if(spawnSc.enemyList[i].uState == csUnit.UNIT_STATE.IDLE)
            {
                ++i;
            }   
        }
    }

    /// <summary>
    /// Ends an attack round: clears dead enemies, then restores IDLE after 0.01 seconds so the next
    /// tap can attack again.
    /// </summary>
    void OnOwnMark()
    {
        DeathCheck();
        Invoke(resetAtk, 0.01f);
    }

    /// <summary>
    /// Invoke finds the method by this name, so it must match ResetAttack.
    /// </summary>
    const string resetAtk = "ResetAttack";
    void ResetAttack()
    {
        playerSc.uState = csUnit.UNIT_STATE.IDLE;
    }

    /// <summary>
    /// Doubles the length of the current or next fever until TurnOffGK clears it.
    /// </summary>
    public void SetFeverDouble()
    {
        feverDouble = true;
    }

	/// <summary>
	/// Local x the player lunges to: 1.4 in the dungeon and 0.4 elsewhere.
	/// </summary>
	float GetPlayerAttackLine()
	{
		if(csData.Inst.IntoDungeon)
        {
			return 1.4f;
		}
                else
        {
			return 0.4f;
		}
	}

	float GetEnemyAttackLine()
	{
                return -0.4f;
	}
}
