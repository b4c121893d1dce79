/*
 * Runs one enemy in a Unity battle as a per-frame state machine. It waits out an attack cooldown,
 * plays an attack or skill animation, takes damage and plays out its death. Update moves the
 * machine along, and during an attack it passes the animation's normalized progress to an
 * EventTimeLine track. The ef* methods each read one EventFrame's parameters to deal damage or
 * spawn blasts and effects. Damage comes in through HitMe, either directly, from SetAirborne, or
 * from delayed DamageReserved entries that HitMeGlobalSkill queues and Update drains. InitMonster
 * is the only place anim is assigned, and DonePosition records the pivot position that shaking and
 * airborne landing return to.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hit queued to land after a countdown: the owning controller ticks it each frame and applies
/// its damage once it fires.
/// </summary>
public class DamageReserved
{
    public ProgressAttackAttribute atkAttribute;
    public float delay;
    public double damage;
    public bool isBreakMotion;
    /// <summary>
    /// Set when the countdown fires. It tells the owner the entry can be removed, and it stops
    /// Update from firing a second time.
    /// </summary>
    public bool bReservDestroy = false;

    public DamageReserved(ProgressAttackAttribute _atkAttribute, double _damage, bool _isBreakMotion, float _delay)
    {
        atkAttribute = _atkAttribute;
        damage = _damage;
        isBreakMotion = _isBreakMotion;
        delay = _delay;
    }

    /// <summary>
    /// Subtracts the frame time from delay and returns true exactly once, on the first frame delay
    /// reaches zero or below. For example, delay 0.5 with 60 fps frames fires on about the 30th
    /// call, and every call after that returns false.
    /// </summary>
    public bool Update()
    {
        delay -= Time.deltaTime;

        if (delay <= 0 && !bReservDestroy)
        {
            bReservDestroy = true;
            return true;
        }

        return false;
    }
}

/// <summary>
/// The enemy's state-driven behaviour: the cooldown, attacks, timeline events, incoming damage,
/// stun, airborne knock-up, shake and death.
/// </summary>
public class ProgressMonsterController : MonoBehaviour
{
    public ProgressAttackType attackType = ProgressAttackType.NearOne;
    public ProgressAttackAttribute attackAttribute = ProgressAttackAttribute.Physical;
    public int monsterID; 
    private double atkPerOnce = 1000f;
    /// <summary>
    /// Threshold that tickCurrentMotion must reach before a normal attack starts.
    /// </summary>
    private double delayPerOnceAttack = 4f;         // 공격 딜레이
    /// <summary>
    /// Seconds spent in eDying before the monster switches to eDead and is hidden.
    /// </summary>
    public double delayDead = 0.5f;
    public float scaleShadow = 1.5f;
    /// <summary>
    /// Progress per second of the eShowing lerp, so 0.5 covers firstPosition to destPosition in 2
    /// seconds.
    /// </summary>
    private float moveSpeed = 0.5f;
    /// <summary>
    /// A value of -1 or below means no single target, and the attack code then uses
    /// multiTargetToPlayer instead.
    /// </summary>
    public int targetPlayer = -1;                   // 단일 공격 타겟
    /// <summary>
    /// Four player slots; -1 marks an empty slot. FindTargetPlayerMultiple replaces the whole
    /// array.
    /// </summary>
    public int[] multiTargetToPlayer = new int[4];

    /// <summary>
    /// When true, Update only animates the scale-in and skips all combat logic.
    /// </summary>
    bool bPortraitMode = false;

    // FX 이름
    public string nameVFXBlaster;
    public string nameVFXBlasterHIT;
    public string nameVFXBlasterLaunch;

    // 몬스터 상태
    public ProgressMonsterState state;
    public DeadType deadType;
    public string prefabName_Dead;
    public Color colorMain;

    double delayPerSkill = 0.0f;

    public int GroupSlot;
    public ProgressFomationLine FomationLine;

    // 몬스터 스테이틀,,스.. :D
    public double maxHP;
    public double curHP;
    public int curLevel;
    public double curAttackPerOne;

    public bool isBossMonster = false;
    public bool isMimic = false;

    // 위치정보
    public Vector3 firstPosition;
    public Vector3 destPosition;
    /// <summary>
    /// Lerp factor from 0 to 1 for the eShowing approach.
    /// </summary>
    private float moveRatio;

    /// <summary>
    /// Shared timer. It is the attack cooldown in eBattle_WaitAttack and the elapsed time in
    /// eDying, so every state change resets it.
    /// </summary>
    private float tickCurrentMotion;
    private Animator anim;

    /// <summary>
    /// Rest position captured by DonePosition; shaking offsets from it and airborne motion lands
    /// back on it.
    /// </summary>
    private Vector3 currentPivotPosition;
    /// <summary>
    /// Upward speed of the knock-up, set from SetAirborne's power and reduced by 2 per second while
    /// airborne.
    /// </summary>
    private float airBorneVelocity;
    private float tickAirborne;

    // 그림자 처리
    private GameObject ShadowObject;
    
    private double goldForDestroy;                  // 몬스터를 때려잡았을때 준다.


    // 컬러 표시 부분
    private ShaderController shaderController;

    public EventTimeLine etlAttack;
    public EventTimeLine etlSkill_01;
    public EventTimeLine etlSkill_02;

    /// <summary>
    /// Seconds since the current attack or skill animation was started; m_etlPrevTime holds the
    /// normalized progress already passed to the timeline.
    /// </summary>
    private float m_etlNowTime;
    private float m_etlPrevTime;


    // 총구 화염 
    public GameObject blasterShootPoint;
    public WeaponController weaponController;

    /// <summary>
    /// Shake state: setShake sets power and time, and updateShake decays both.
    /// </summary>
    float m_shakePower = 0;
    float m_shakeDecay = 0;
    float m_shakeTime = 0;

    // 예약된 데미지
    private List<DamageReserved> listDamageReserve;
    /// <summary>
    /// Remaining stun seconds; while positive, the waiting state only counts down and does nothing
    /// else.
    /// </summary>
    private float StunedRemainTime;
    public bool hasSkill;
    public bool isFlyingMonster;
    /// <summary>
    /// Cooldown speed multiplier from the level formula; 2 halves the time between attacks, so 4
    /// seconds becomes 2.
    /// </summary>
    private float waitSpeedForAttack = 1f;

    /// <summary>
    /// Marks all four target slots empty and gets the shader controller. The null check leaves
    /// alone a controller that SetPortraitMode already initialised.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < 4; i++)
        {
            multiTargetToPlayer[i] = -1;
        }

        if (shaderController == null)
        {
            shaderController = GetComponent<ShaderController>();
            shaderController.Init();
        }

        // The weapon, if there is one, supplies the blast origin in efStartBlast.
        weaponController = GetComponentInChildren<WeaponController>();

        // 예약된 데미지
        listDamageReserve = new List<DamageReserved>();
    }

    /// <summary>
    /// Call once the monster is in its final spot, because the pivot saved here is the base for
    /// shaking and for airborne landing.
    /// </summary>
    public void DonePosition()
    {
        // 초기 포지션 셋팅이 되었다.
        currentPivotPosition = transform.position;

        // 그림자 프리팹을 하나 만들어서 관리
        ShadowObject = Instantiate(ProgressManager.instance.GetVFX("ShadowPlane"));
        // The shadow is a separate object tied to this transform, so DestroyAll and the death code
        // must remove it themselves.
        ShadowObject.GetComponent<ProgressShadowController>().SetShadow(this.transform, transform.position, scaleShadow);
    }

    /// <summary>
    /// The bActive guard makes repeat calls do nothing. Clearing bActive also stops the combat part
    /// of Update for this instance.
    /// </summary>
    public void DestroyAll()
    {
        if (bActive == true)
        {
            if( listDamageReserve != null )
            {
                listDamageReserve.Clear();
            }

            if (ShadowObject != null)
            {
                DestroyObject(ShadowObject);
            }

            ShadowObject = null;

            if (gameObject != null)
            {
                DestroyObject(gameObject);
            }

            bActive = false;
        }
    }

    /// <summary>
    /// Moves the whole hierarchy to layer 30 and grows the model from scale 0 to its current x
    /// scale times _scale. For example, x scale 2 with _scale 1.5 gives a final scale of 3; over
    /// 0.5 seconds that grows at 6 per second. A time of 0 applies the final scale at once.
    /// </summary>
    public void SetPortraitMode(bool _bProtraitMode = true, float _scale = 1.0f, float _scalingEffectTime = 0.0f)
    {
        ChangeLayers(this.gameObject, 30);
        bPortraitMode = _bProtraitMode;
        portraitFinalScale = transform.localScale.x * _scale;
        portraitCurScale = 0.0f;

        if (_scalingEffectTime == 0.0f)
        {
            portraitCurScale = portraitFinalScale;
        }
        else
        {
            portraitScalingSpeed = portraitFinalScale/_scalingEffectTime;
        }

        transform.localScale = new Vector3(portraitCurScale, portraitCurScale, portraitCurScale);

        // Portrait mode can be turned on before Start runs, so the shader controller may need to
        // be set up here.
        if (shaderController == null)
        {
            shaderController = GetComponent<ShaderController>();
            shaderController.Init();
        }

        shaderController.SetAmbientOff(true);
    }

    // 레이어 바뀜.
    public static void ChangeLayers(GameObject go, int layer)
    {
        // Sets the layer on this object and then recurses into each child, so the whole subtree
        // ends up on the same layer.
        go.layer = layer;

        foreach (Transform child in go.transform)
        {
            ChangeLayers(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Scale-in state for portrait mode; the same value is applied to all three axes.
    /// </summary>
    float portraitFinalScale;
    float portraitCurScale;
    float portraitScalingSpeed;

    /// <summary>
    /// Defaults to true. While it is true, the waiting state never starts an attack or a skill.
    /// </summary>
    public bool bTest_DoNotAttack = true;
    public float test_time = 0.1f;
    public float test_power = 0.1f;
    public float test_speed = 20.0f;

    /// <summary>
    /// Seconds between skill uses. The pet slowdown and waitSpeedForAttack do not scale this timer.
    /// </summary>
    private float maxCooltime_Skill = 3.0f;		// 스킬의 쿨타임
	/// <summary>
	/// Cleared by DestroyAll; Update stops here when it is false, after the portrait check.
	/// </summary>
	private bool bActive = true;

    /// <summary>
    /// Runs portrait scaling, then the delayed hits, then the state machine. Only one state branch
    /// runs per frame.
    /// </summary>
    void Update()
    {
        if (bPortraitMode)
        {
            if (portraitCurScale < portraitFinalScale)
            {
                portraitCurScale += Time.deltaTime * portraitScalingSpeed;

                if (portraitCurScale >= portraitFinalScale)
                {
                    portraitCurScale = portraitFinalScale;
                }

                transform.localScale = new Vector3(portraitCurScale, portraitCurScale, portraitCurScale);
            }
            return;
        }

        if (bActive == false)
        {
            return;
        }

        // 예약데미지 업데이트
        if (listDamageReserve != null && listDamageReserve.Count > 0)
        {
            // Each entry fires at most once. The hit uses attacker -1, so hero enchant bonuses and
            // instant-kill rolls do not apply to it.
            for (int iLoop = 0; iLoop < listDamageReserve.Count; iLoop++)
            {
               if( listDamageReserve[iLoop].Update() == true)
               {
                   HitMe(-1, ProgressAttackType.AllRangeOne, listDamageReserve[iLoop].atkAttribute, listDamageReserve[iLoop].damage, listDamageReserve[iLoop].isBreakMotion);
               }
            }

            // Removes at most one fired entry per frame. Fired entries that are still in the list
            // return false from Update, so they do not hit again.
            for (int iLoop = 0; iLoop < listDamageReserve.Count; iLoop++)
            {
                if (listDamageReserve[iLoop].bReservDestroy)
                {
                    listDamageReserve.RemoveAt(iLoop);
                    break;
                }
            }
        }

		if( curHP <= 0 )
		{
			// Counts the time spent at zero HP; InitMonster resets it.
			deadTimer += Time.deltaTime;
		}

        switch (state)
        {
            case ProgressMonsterState.eAirBorne:
                // Moves up by velocity times frame time, then sinks by the accumulated airborne
                // time. Frame by frame, the fall speeds up until the monster drops below the
                // pivot.
                transform.position += new Vector3(0, Time.deltaTime * airBorneVelocity, 0);
                transform.position -= new Vector3(0, tickAirborne * 0.98f, 0);

                airBorneVelocity -= Time.deltaTime * 2;
                tickAirborne += Time.deltaTime;
                // Landing snaps the monster back to the pivot, resets the cooldown to 0 and shakes
                // the camera.
                if (transform.position.y <= currentPivotPosition.y)
                {
					state = ProgressMonsterState.eBattle_WaitAttack;
                    tickCurrentMotion = 0.0f;
                    transform.position = currentPivotPosition;

                    Camera.main.GetComponent<ProgressMainCamera>().setShakeCamera(0.2f, 0.1f, 20.0f);
                }
                break;
			case ProgressMonsterState.eShowing:
				// At moveSpeed 0.5 the ratio reaches 1 after 2 seconds. The monster then starts
				// waiting to attack and its move animation parameter is set to 0.
				moveRatio += Time.deltaTime * moveSpeed;
				if (moveRatio >= 1.0f)	
				{
					moveRatio = 1.0f;
                    state = ProgressMonsterState.eBattle_WaitAttack;
					anim.SetFloat("MoveSpeed", 0);
				}
				transform.position = Vector3.Lerp(firstPosition, destPosition, moveRatio);
				break;
            case ProgressMonsterState.eBattle_WaitAttack:
                // These two checks return before the shake update, so the monster freezes in
                // place. When the game is merely out of the battle state, it still shakes.
                if (ProgressManager.instance.bWaitResetooparts)
                {
                    return;
                }

                if (ProgressManager.instance.StopAllGame)
                {
                    return;
                }

                if( m_shakeTime > 0.0f )
                {
                    transform.position = currentPivotPosition;
                    transform.position += updateShake();
                }

                if (ProgressManager.instance.gameState != ProgressGameState.eBattle)
                {
                    return;
                }

                // Stun pauses the cooldown and the death check until it runs out.
                if (StunedRemainTime > 0)
                {
                    StunedRemainTime -= Time.deltaTime;
                    return;
                }

                // 움직이는 동작들어가며 안된다
                // 그전에 사망검사를 해야한다. 
                if (curHP <= 0)
                {
                    // Handles HP at or below zero while waiting, without the gold and kill counts
                    // that HitMe grants, and then hands over to eDying.
                    if (deadType == DeadType.VoxelBomb)
                    {
                        shaderController.SetVisible(false);
                        Instantiate(ProgressManager.instance.GetVFX(prefabName_Dead), transform.position, Quaternion.Euler(-90, 0, 0));
                        if (ShadowObject != null)
                        {
                            ShadowObject.GetComponent<ProgressShadowController>().DistroyShadow();
                        }
                    }
                    else
                    {
						anim.Play("Dead_1", 0, 0.0f);
                    }

                    state = ProgressMonsterState.eDying;
                    tickCurrentMotion = 0.0f;
                    return;
                }

                // 아무런 액션을 취하지않을 때
                if (bTest_DoNotAttack)
                {
                    // Stops here, so neither the cooldown nor the skill timer advances.
                    return;
                }

                //마신의 부채
                if (ProgressGlobalData.instance.FindPetLevel(3) > 0)				// 마신의 부채
                {
                    // While the checked pet level is positive, the cooldown runs slower. For
                    // example, main_value 10, value_curve_main 2 and level 3 give 1 - (10 +
                    // 2*2)*0.01 = 0.86. A 4-second attack then takes about 4.65 seconds. Results
                    // at or below 0 are clamped to 0.1.
                    xmlProgressPetSkillData pet = ProgressGlobalData.instance.FindPetSkill(5);
                    int petLevel = ProgressGlobalData.instance.FindPetLevel(3);
                    double increaseValue = 1f - (pet.main_value + pet.value_curve_main * (petLevel - 1)) *  0.01;

                    if (increaseValue <= 0)
                    {
                        increaseValue = 0.1;
                    }

                    tickCurrentMotion += Time.deltaTime * (float)increaseValue * waitSpeedForAttack;

                    // The skill check comes first and returns, so on a frame where both timers are
                    // ready, the skill wins. Starting the skill also resets the normal cooldown.
                    if(hasSkill)
                    {
                        curCooltime_skill += Time.deltaTime;		// 스킬의 쿨은 너프를 안함
                        if( curCooltime_skill >= maxCooltime_Skill )
                        {
                            CurrentAttack_Skill = true;
                            curCooltime_skill = 0;
                            tickCurrentMotion = 0.0f;
						    state = ProgressMonsterState.eBattle_Attack;

                            anim.Play("Skill_01", 0, 0.0f);

                            m_etlPrevTime = 0;
                            m_etlNowTime = 0;

                            // A negative single target means the attack type wants several
                            // players, so the multi-target array is filled instead.
                            targetPlayer = ProgressManager.instance.FindTargetPlayer(attackType);
                            if (targetPlayer < 0)
                            {
                                multiTargetToPlayer = ProgressManager.instance.FindTargetPlayerMultiple(attackType);
                            }

                            return;
                        }
                    }
                    // Starts a normal attack: it resets the timeline progress, plays Attack_01
                    // from the start and picks targets the same way the skill branch does.
                    if (tickCurrentMotion >= delayPerOnceAttack)
                    {
                        CurrentAttack_Skill = false;
						tickCurrentMotion = 0.0f;
						state = ProgressMonsterState.eBattle_Attack;

                        anim.Play("Attack_01", 0, 0.0f);

                        m_etlPrevTime = 0;
                        m_etlNowTime = 0;

                        targetPlayer = ProgressManager.instance.FindTargetPlayer(attackType);
                        if (targetPlayer < 0)
                        {
                            multiTargetToPlayer = ProgressManager.instance.FindTargetPlayerMultiple(attackType);
                        }
                    }

                }
                else
                {
                    // Same flow as the pet branch, without the pet slowdown factor.
                    tickCurrentMotion += Time.deltaTime * waitSpeedForAttack;

                    // 스킬 쿨타임
                    if (hasSkill)
                    {
                        // The skill timer runs on raw frame time, so waitSpeedForAttack does not
                        // affect it.
                        curCooltime_skill += Time.deltaTime;		// 스킬의 쿨은 너프를 안함
                        if (curCooltime_skill >= maxCooltime_Skill)
                        {
                            CurrentAttack_Skill = true;
                            curCooltime_skill = 0;
                            tickCurrentMotion = 0.0f;
                            state = ProgressMonsterState.eBattle_Attack;

                            anim.Play("Skill_01", 0, 0.0f);

                            m_etlPrevTime = 0;
                            m_etlNowTime = 0;
                            
                            targetPlayer = ProgressManager.instance.FindTargetPlayer(attackType);
                            if (targetPlayer < 0)
                            {
                                multiTargetToPlayer = ProgressManager.instance.FindTargetPlayerMultiple(attackType);
                            }

                            return;
                        }
                    }

                    if (tickCurrentMotion >= delayPerOnceAttack)
                    {
                        CurrentAttack_Skill = false;
                        tickCurrentMotion = 0.0f;
                        state = ProgressMonsterState.eBattle_Attack;

						anim.Play("Attack_01", 0, 0.0f);

                        m_etlPrevTime = 0;
                        m_etlNowTime = 0;

                        targetPlayer = ProgressManager.instance.FindTargetPlayer(attackType);
                        if (targetPlayer < 0)
                        {
                            multiTargetToPlayer = ProgressManager.instance.FindTargetPlayerMultiple(attackType);
                        }
                    }
                }
                break;
            case ProgressMonsterState.eBattle_Attack:
                {
                    // During tutorial pages below 11, the attack is held frozen partway through.
                    if (ProgressManager.instance.isTutorial == true && ProgressManager.instance.tutorialPage < 11)
                    {
                        return;
                    }
                    if (m_shakeTime > 0.0f)
                    {
                        transform.position = currentPivotPosition;
                        transform.position += updateShake();
                    }

                    // CurrentAttack_Skill, set when the attack started, decides which timeline and
                    // animation state this frame follows.
                    m_etlNowTime += Time.deltaTime;
                    if (CurrentAttack_Skill)
                    {
                        // Dividing by the clip length gives normalized progress. Passing the
                        // previous and current values makes the timeline handle only events inside
                        // that slice, so each event fires once.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Skill_01") && etlSkill_01 != null)
                        {
                            float value = m_etlNowTime / anim.GetCurrentAnimatorStateInfo(0).length;

                            // proc한 시간까지 eventframe 의 트랙을 차례대로 돌린다. // start end 
                            etlSkill_01.UpdateTrack(this.gameObject, m_etlPrevTime, value);

                            m_etlPrevTime = value;
                        }
                        else if( m_etlNowTime > 0.1f || etlSkill_01 == null)
                        {
                            // PlayAnimation이 끝난것이다. 
                            state = ProgressMonsterState.eBattle_WaitAttack;
                            // Returns to waiting once the animator has left Skill_01 and more than
                            // 0.1 seconds have passed, which gives the animator time to enter the
                            // clip after Play. With no timeline, the second condition alone ends
                            // the attack.
                            anim.speed = 1.0f;
                        }
                    }
                    else
                    {
                        // Same progress and ending logic as the skill branch, for Attack_01 and
                        // etlAttack.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Attack_01") && etlAttack != null)
                        {
                            float value = m_etlNowTime / anim.GetCurrentAnimatorStateInfo(0).length;

                            // proc한 시간까지 eventframe 의 트랙을 차례대로 돌린다. // start end 
                            etlAttack.UpdateTrack(this.gameObject, m_etlPrevTime, value);

                            m_etlPrevTime = value;
                        }
                        else if (m_etlNowTime > 0.1f || etlAttack == null)
                        {
                            // PlayAnimation이 끝난것이다. 
                            state = ProgressMonsterState.eBattle_WaitAttack;
                            anim.speed = 1.0f;
                        }
                    }
                }
                break;
            case ProgressMonsterState.eBattle_Skill:
                break;
            case ProgressMonsterState.eDying:
                // After delayDead seconds the monster is hidden and its shadow removed. A boss
                // also adds one to the daily boss-kill count.
                tickCurrentMotion += Time.deltaTime;
                if (tickCurrentMotion > delayDead)
                {
                    state = ProgressMonsterState.eDead;
                    shaderController.SetVisible(false);
                    if (ShadowObject != null)
                    {
                        ShadowObject.GetComponent<ProgressShadowController>().DistroyShadow();
                    }

					if( isBossMonster )
					{
						ProgressGlobalData.instance.dailyQuestManager.AddCountKillBoss(1);
					}
                }
                break;
        }
    }

     /// <summary>
     /// Param1, if present, scales the damage, read with the invariant culture so that "1.5" always
     /// parses with a dot. For example, 1.5 times curAttackPerOne 200 gives 300 per target. With no
     /// single target, each filled slot of multiTargetToPlayer is hit separately.
     /// </summary>
     public void efAttackNormal(EventFrame _ef)
     {
         double ratio = 1.0f;
         if (_ef.Param1 != string.Empty)
         {
             ratio = System.Convert.ToDouble(_ef.Param1, System.Globalization.CultureInfo.InvariantCulture);
         }

         if (targetPlayer < 0)
         {
             for (int i = 0; i < 4; i++)
             {
                 if (multiTargetToPlayer[i] >= 0)
                 {
                     ProgressManager.instance.HitPlayerAtTarget(gameObject, attackAttribute, multiTargetToPlayer[i], curAttackPerOne * ratio);
                 }
             }
         }
         else
         {
             ProgressManager.instance.HitPlayer(gameObject, attackType, attackAttribute, curAttackPerOne * ratio);
         }
     }

    /// <summary>
    /// Spawns the hit effect where the blast is now and deals curAttackPerOne times the blast's
    /// ratioDamage to its destination object.
    /// </summary>
    public void BlasterHit(BlasterData _data)
    {
        Instantiate(ProgressManager.instance.GetVFX(nameVFXBlasterHIT), _data.curPosition, Quaternion.identity);
        ProgressManager.instance.HitPlayerAtTarget(gameObject, _data.destObject, attackAttribute, curAttackPerOne * _data.ratioDamage);
    }

    /// <summary>
    /// Fires a blast from the weapon's muzzle, or from the monster if it has no weapon. The target
    /// is the first filled multi-target slot, then targetPlayer; with neither, nothing is spawned.
    /// </summary>
    public void efStartBlast(EventFrame _ef)
    {
        Vector3 gunPos = this.transform.position;
        if (weaponController)
        {
            gunPos = weaponController.getBlastPosition();
        }

        GameObject player_target = null;
        for (int i = 0; i < 4; i++)
        {
            if(multiTargetToPlayer[i] >= 0)
            {
               player_target = ProgressManager.instance.GetPlayerObject(multiTargetToPlayer[i]);
               break;
            }
        }

        if (player_target == null)
        {
            player_target = ProgressManager.instance.GetPlayerObject(targetPlayer);
        }

        if( player_target == null )
        {
            return;
        }

        // Param2 sets the delay, Param3 the speed (10 by default) and Param4 the multi-attack
        // count; each empty parameter keeps its default.
        float delayLazerEffect = 0.0f;			                // 이펙트가 진행되는 동안 딜레이가 존재하는지
        if (_ef.Param2 != string.Empty)
        {
            delayLazerEffect = (float)System.Convert.ToDouble(_ef.Param2, System.Globalization.CultureInfo.InvariantCulture);
        }

        float speedLazerEffect = 10.0f;			                // 이펙트의 스피드
        if (_ef.Param3 != string.Empty)
        {
            speedLazerEffect = (float)System.Convert.ToDouble(_ef.Param3, System.Globalization.CultureInfo.InvariantCulture);
        }

        int multiAttackCount = 0;					            // 멀티 어택을 할 수도 있다
        if (_ef.Param4 != string.Empty)
        {
            multiAttackCount = System.Convert.ToInt32(_ef.Param4);
        }
        
        GameObject attack_blast = null;
        // Param1 replaces the default blaster effect name.
        if (_ef.Param1 != string.Empty)
        {
            attack_blast = Instantiate(ProgressManager.instance.GetVFX(_ef.Param1), gunPos, Quaternion.identity);
        }
        else
        {
            attack_blast = Instantiate(ProgressManager.instance.GetVFX(nameVFXBlaster), gunPos, Quaternion.identity);
        }

        // Levelling the look point to the blast's own height keeps its rotation horizontal, with
        // no pitch.
        Vector3 lookingTarget = player_target.transform.position;
        lookingTarget.y = attack_blast.transform.position.y;

        attack_blast.transform.LookAt(lookingTarget);

        bool bHeaddingAttack = false;
        // Param5 turns on the heading flag only for the exact strings "true" or "True".
        if(_ef.Param5 == "true" || _ef.Param5 == "True")
        {
            bHeaddingAttack = true;
        }

		attack_blast.GetComponent<ProgressBlasterController>().SetData(this.gameObject, player_target.gameObject, multiAttackCount, speedLazerEffect, delayLazerEffect, false, bHeaddingAttack);
        // Parenting the blast under blasterManager groups all live blasts under that one object.
        attack_blast.transform.parent = ProgressManager.instance.blasterManager.transform;
    }

    // 호밍 미사일
    public void efBlasterHoming(EventFrame _ef)
    {
        // 가장 가까운 놈을 찾는다.
        int targetPlayer = ProgressManager.instance.FindTargetPlayer(attackType);
        // This local targetPlayer hides the field, so firing a homing missile does not change the
        // monster's current attack target.
        if (targetPlayer < 0)
        {
            return;
        }

        GameObject effect = Instantiate(ProgressManager.instance.GetVFX(nameVFXBlaster), this.transform.position, Quaternion.identity);
        effect.transform.forward = this.transform.forward;

        if (blasterShootPoint != null)
        {
            // The shot point overrides the spawn position when it is assigned; the facing stays
            // the monster's forward.
            effect.transform.position = blasterShootPoint.transform.position;
        }

        effect.transform.parent = ProgressManager.instance.blasterManager.transform;
        
        // 타겟은 플레이어
        GameObject playerRoot = ProgressManager.instance.playerCharacters[targetPlayer].gameObject;
        
        // ParamVector1 bends the launch direction away from forward before it is normalized.
        Vector3 shotDirection = _ef.ParamVector1 + this.transform.forward;
        shotDirection.Normalize();

        if (nameVFXBlasterLaunch != string.Empty)
        {
            Instantiate(ProgressManager.instance.GetVFX(nameVFXBlasterLaunch), effect.transform.position, effect.transform.rotation);
        }

        // Param5 is parsed as a double and cut down to an integer, so "3.7" becomes 3. Params 1 to
        // 3 become floats.
        effect.GetComponent<ProgressBlasterHoming>().SetHomingMissile(this.gameObject, playerRoot, (int)System.Convert.ToDouble(_ef.Param5, System.Globalization.CultureInfo.InvariantCulture), (float)System.Convert.ToDouble(_ef.Param1, System.Globalization.CultureInfo.InvariantCulture), (float)System.Convert.ToDouble(_ef.Param2, System.Globalization.CultureInfo.InvariantCulture), (float)System.Convert.ToDouble(_ef.Param3, System.Globalization.CultureInfo.InvariantCulture), shotDirection, false, false);		// 나, 맞은놈, 벽난사, 이펙트 이동속도, 폭발거리, 속도변경 버스트효과타임, 방향벡터x
    }

    /// <summary>
    /// Sets up a fresh monster. HP is the level base times _hpRatio, then times the ooparts
    /// reduction for bosses or for normal enemies, then doubled for a mimic. isMimic must therefore
    /// be set before this call.
    /// </summary>
    public void InitMonster(int _mobID, int _level, float _atkRatio, float _hpRatio, int _slotNumber, ProgressFomationLine _fomationPos = ProgressFomationLine.fomationNear, bool _isBoss = false, bool _isFlyMonster = false)
    {
		deadTimer = 0.0f;
        isBossMonster = _isBoss;
        monsterID = _mobID;
        anim = GetComponent<Animator>();
        moveRatio = 0;
        state = ProgressMonsterState.eBattle_WaitAttack;

        maxHP = ProgressFomulaManager.calculateBaseHP_Monster(_level, _isBoss) * _hpRatio;
        curAttackPerOne = ProgressFomulaManager.calculateBaseAttack_Monster(_level, _isBoss) * _atkRatio;

        // 아티팩트(몬스터 감소)
        if (isBossMonster == false)
        {
            maxHP *= ProgressGlobalData.instance.oopartsManager.GetDecreaseEnemyHP();
        }
        
        if(isBossMonster == true)
        {
            maxHP *= ProgressGlobalData.instance.oopartsManager.GetDecreaseBossHP();
        }

        if (isMimic == true)
        {
            maxHP *= 2;
        }
        
        curHP = maxHP;
        
        isFlyingMonster = _isFlyMonster;

        // hp, 공격력을 설정
        curLevel = _level;
        GroupSlot = _slotNumber;
        FomationLine = _fomationPos;
        
        // Bosses start by playing their skill animation.
        if (_isBoss)
        {
			anim.Play("Skill_01", 0, 0.0f);
        }
        // A random start between -0.5 and 0.5 offsets the first attacks of monsters spawned
        // together.
        tickCurrentMotion = Random.Range(-0.5f, 0.5f);

        waitSpeedForAttack = (float)ProgressFomulaManager.GetMonsterAttackCooltime(_level);
    }

    /// <summary>
    /// Spawns the Param1 effect above each of players 0 to 3, offset by ParamVector1.
    /// </summary>
    public void efVFX_TargetAll(EventFrame _ef)
    {
        for (int i = 0; i < 4; i++)
        {
            Vector3 posTarget = ProgressManager.instance.playerCharacters[i].transform.position;
            Instantiate(ProgressManager.instance.GetVFX(_ef.Param1), posTarget + _ef.ParamVector1, Quaternion.identity);
        }
    }

    /// <summary>
    /// With Param2 "UsePosition" the effect appears at blasterShootPoint, and takes its facing only
    /// if Param3 is "UseRotation". Otherwise it uses the monster's position and facing.
    /// </summary>
    public void efSetVFX(EventFrame _ef)
    {
        if (_ef.Param1 == string.Empty)
        {
            return;
        }

        GameObject attack_fx = null;
        if (_ef.Param2 == "UsePosition")
        {
            attack_fx = Instantiate(ProgressManager.instance.GetVFX(_ef.Param1));
            attack_fx.transform.position = blasterShootPoint.transform.position;
            if (_ef.Param3 == "UseRotation")
            {
                attack_fx.transform.forward = blasterShootPoint.transform.forward;
            }
        }
        else
        {
            attack_fx = Instantiate(ProgressManager.instance.GetVFX(_ef.Param1));
            attack_fx.transform.position = transform.position;
            attack_fx.transform.forward = this.transform.forward;
        }
    }

    /// <summary>
    /// Splits the damage into 30%, 30% and 40% magic hits landing after 0.5, 1.0 and 1.5 seconds.
    /// For example, 1000 becomes 300, 300 and 400. _index and _delay are not read.
    /// </summary>
    public void HitMeGlobalSkill(int _index, double _damage, float _delay = 0.0f)
    {
        double damage = _damage * 0.1f;
        DamageReserved first = new DamageReserved(ProgressAttackAttribute.Magic, damage*3, true, 0.5f);
        DamageReserved second = new DamageReserved(ProgressAttackAttribute.Magic, damage*3, true, 1.0f);
        DamageReserved thrid = new DamageReserved(ProgressAttackAttribute.Magic, damage*4, true, 1.5f);
        listDamageReserve.Add(first);
        listDamageReserve.Add(second);
        listDamageReserve.Add(thrid);

        Instantiate(ProgressManager.instance.GetVFX("VFX_PlayerSKill01"), this.transform.position + new Vector3(0,0.8f,0), Quaternion.identity);
    }

    /// <summary>
    /// Returns the item's option_value1 as a fraction when its option matches this monster's flying
    /// status, boss flag or formation line. An item has one convertedOption, so at most one branch
    /// adds to the result; for example, 25 on a flying monster gives 0.25.
    /// </summary>
    float _ProcessHeroEnchantIncreaseAttack(int _attackerID, xmlProgressEquipItems _itemDB)
    {
        float increaseRate = 0.0f;

        if (_itemDB.convertedOption == EquipEnchantOptions.IncreaseAttack_AirMonster)
        {
            if (isFlyingMonster == true)
            {
                increaseRate += ((float)_itemDB.option_value1 / 100.0f);
            }
        }

        if (_itemDB.convertedOption == EquipEnchantOptions.IncreaseAttack_LandMonster)
        {
            if (isFlyingMonster == false)
            {
                increaseRate += ((float)_itemDB.option_value1 / 100.0f);
            }
        }

        if (_itemDB.convertedOption == EquipEnchantOptions.IncreaseAttack_BossMonster)
        {
            if (isBossMonster == true)
            {
                increaseRate += ((float)_itemDB.option_value1 / 100.0f);
            }
        }

        if (_itemDB.convertedOption == EquipEnchantOptions.IncreaseAttack_FarLineMonster)
        {
            if (FomationLine == ProgressFomationLine.fomationFar)
            {
                increaseRate += ((float)_itemDB.option_value1 / 100.0f);
            }
        }

        if (_itemDB.convertedOption == EquipEnchantOptions.IncreaseAttack_NearLineMonster)
        {
            if (FomationLine == ProgressFomationLine.fomationNear)
            {
                increaseRate += ((float)_itemDB.option_value1 / 100.0f);
            }
        }

        return increaseRate;
    }

    // attacker로부터 던져지는 공격은 enchant에 의해서 변경되어 들어온다.
    public float ProcessHeroEnchantIncreaseAttack(int _attackerID)
    {
        // Adds the accessory and helmet bonuses; an item id of 0 or below means nothing is
        // equipped. For example, 0.25 plus 0.10 gives 0.35, which HitMe turns into 135% damage.
        float enchantAttack = 0.0f;
        if (ProgressGlobalData.instance.GetHeroInfo(_attackerID).equipAcc > 0)
        {
            xmlProgressEquipItems acce_item = ProgressGlobalData.instance.FindEquipItemInfo_Acce(ProgressGlobalData.instance.GetHeroInfo(_attackerID).equipAcc);
            enchantAttack += _ProcessHeroEnchantIncreaseAttack(_attackerID, acce_item);
        }

        if (ProgressGlobalData.instance.GetHeroInfo(_attackerID).equipHelmet > 0)
        {
            xmlProgressEquipItems helmet_item = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(ProgressGlobalData.instance.GetHeroInfo(_attackerID).equipHelmet);
            enchantAttack += _ProcessHeroEnchantIncreaseAttack(_attackerID, helmet_item);
        }

        return enchantAttack;
    }

	/// <summary>
	/// Sums the RateMustKill chances from the accessory and helmet; 5 and 3 give 0.08, an 8% chance
	/// per hit.
	/// </summary>
	public float ProcessHeroEnchantPowerWordKill(int _attackerID)
	{
        float percent = 0.0f;

		if( ProgressGlobalData.instance.GetHeroInfo(_attackerID).equipAcc > 0 )
		{
			xmlProgressEquipItems acce_item = ProgressGlobalData.instance.FindEquipItemInfo_Acce(ProgressGlobalData.instance.GetHeroInfo(_attackerID).equipAcc);
			if( acce_item.convertedOption == EquipEnchantOptions.RateMustKill )
			{
				percent += (float)acce_item.option_value1 / 100.0f;
			}
		}

		if( ProgressGlobalData.instance.GetHeroInfo(_attackerID).equipHelmet > 0 )
		{
			xmlProgressEquipItems helmet_item = ProgressGlobalData.instance.FindEquipItemInfo_Helmet(ProgressGlobalData.instance.GetHeroInfo(_attackerID).equipHelmet);
			if( helmet_item.convertedOption == EquipEnchantOptions.RateMustKill )
			{
				percent += (float)helmet_item.option_value1 / 100.0f;
			}
		}
		
		return percent;
	}

    /// <summary>
    /// Applies one hit. It works out the hero bonuses, adds ±10% variance, shows the number,
    /// subtracts HP and starts stun, death, flinch or shake. Attacker IDs below 0 skip every hero
    /// lookup, and -2 also changes the damage text style.
    /// </summary>
    public void HitMe(int _attackerID, ProgressAttackType _damageType, ProgressAttackAttribute _attribute, double _damage, bool _isBreakingMotion, bool _isCritical = false, bool _bBreakAttackReady = false, float _stunTime = 0)
    {
        // 색상변경
        if (shaderController)
        {
            // Flashes the added colour on every hit, including hits that kill.
            shaderController.SetColor("_AddColor", 0.4f, 0.0f, 0.3f);
        }

        // 공격력을 증가시킨다 
        float ratioForIncreaseAttack = 0.0f;
        // Attacker enchants raise the damage. An accessory with GainGold_At_Attack also pays gold
        // scaled by option_value1 percent on every hit.
        if (_attackerID >= 0)
        {
            ratioForIncreaseAttack = ProcessHeroEnchantIncreaseAttack(_attackerID);

            // 골드파워를 장비하고 있는지 검사한다.
            int found_acce_index = ProgressGlobalData.instance.FindHeroPacket(_attackerID).equipAcc;
            if (found_acce_index > 0)
            {
                xmlProgressEquipItems item = ProgressGlobalData.instance.FindEquipItemInfo_Acce(found_acce_index);
                if (item.convertedOption == EquipEnchantOptions.GainGold_At_Attack)
                {
                    ProgressManager.instance.AddGold_DestroyMonster_Ratio(curLevel, false, (float)item.option_value1 * 0.01f);
                    Instantiate(ProgressManager.instance.GetVFX("VFX_Coinpop"), transform.position, Quaternion.Euler(-90, 0, 0));
                }
            }
        }

        // 미믹
		if( isMimic == true )
		{
            // A mimic pays a full gold share and scatters a coin effect on every hit it takes.
            ProgressManager.instance.AddGold_DestroyMonster_Ratio(curLevel, false, 1.0f);

			Instantiate(ProgressManager.instance.GetVFX("VFX_Coinpop"), transform.position + new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f)), Quaternion.Euler(-90, 0, 0));
		}

        _damage += _damage * ratioForIncreaseAttack;

        // 10%의 편차 -10~10%
        double tenPercent = _damage * 0.1f;
        // For example, 1000 raised by 0.2 becomes 1200, and the variance is drawn between -120 and
        // 120. The same offset goes into the text and into the HP loss.
        float plusMinus = (float)tenPercent;
        float damageFixedRate = Random.Range(-plusMinus, plusMinus);

        if (_attackerID >= 0 && isBossMonster == false)
        {
			float percent = ProcessHeroEnchantPowerWordKill(_attackerID);
			// 인챈트에 따른 즉사 확률체크
			if( Random.Range(0.0f, 1.0f) <= percent)
			{
				// An instant kill applies exactly curHP with no variance and shows as a critical
				// hit. Bosses are never rolled for it.
				damageFixedRate = 0;
				_damage = curHP;
				_isCritical = true;
			}
        }

        Vector3 dispEffect = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));
        if (_attackerID == -2)
        {
            ProgressManager.instance.uiManager.SetDamageText(_damage + damageFixedRate, transform.position + dispEffect, _isCritical, 2);
        }
        else
        {
            ProgressManager.instance.uiManager.SetDamageText(_damage + damageFixedRate, transform.position + dispEffect, _isCritical, 0);
        }
        curHP -= _damage + damageFixedRate;

        if (_bBreakAttackReady)
        {
            // A break-attack hit restarts the attack cooldown from 0.
            tickCurrentMotion = 0;
        }

        if (_stunTime > 0)
        {
            GameObject fx_stunned = Instantiate(ProgressManager.instance.GetVFX("VFX_Stunned"));
            fx_stunned.transform.parent = transform;
            fx_stunned.transform.localPosition = Vector3.one;
            fx_stunned.GetComponent<AutoDestroy>().SetTimer(_stunTime);

            // A new stun only extends the remaining time and never shortens it, though each stun
            // spawns its own effect.
            if (StunedRemainTime < _stunTime)
            {
                StunedRemainTime = _stunTime;
            }
        }

        // 만약 현재체력이 0이하도 줄어든다면,-> 파괴량을 증가시킨다.
        if (curHP <= 0)
        {
            // HP is clamped to 0. The state check means gold, the kill counts and the death
            // animation happen once, even if later hits land while the monster is dying.
            curHP = 0;

            if (state != ProgressMonsterState.eDying && state != ProgressMonsterState.eDead)
            {
				// 해당 몬스터의 스테이지 정보로부터 불러온다.
				ProgressManager.instance.AddGold_DestroyMonster(curLevel, isBossMonster);
                // Rewards are based on the monster's level and boss flag.
                Instantiate(ProgressManager.instance.GetVFX("VFX_Coinpop"), transform.position, Quaternion.Euler(-90, 0, 0));

                if (isBossMonster)
                {
                    ProgressGlobalData.instance.playingInfomation.totalKilledBoss_Count++;
                }
                else
                {
                    ProgressGlobalData.instance.playingInfomation.totalKilledMonster_Count++;
                }

                if (deadType == DeadType.VoxelBomb)
                {
                    if (shaderController != null)
                    {
                        shaderController.SetVisible(false);
                    }

                    Instantiate(ProgressManager.instance.GetVFX(prefabName_Dead), transform.position, Quaternion.Euler(-90, 0, 0));
                    if (ShadowObject != null)
                    {
                        ShadowObject.GetComponent<ProgressShadowController>().DistroyShadow();
                    }
                }
                else
                {
					anim.Play("Dead_1", 0, 0.0f);
                }

                state = ProgressMonsterState.eDying;
                tickCurrentMotion = 0.0f;
            }
        }
        else if (_isBreakingMotion)
        {
            // Attack, skill and airborne animations are not interrupted by a flinch; a normal hit
            // only shakes the monster.
            if (state == ProgressMonsterState.eAirBorne || state == ProgressMonsterState.eBattle_Attack
                || state == ProgressMonsterState.eBattle_Skill)
            {
                return;
            }

            anim.Play("Damaged", 0, 0.0f);
        }
        else
        {
            setShake(0.1f, 0.08f);
        }
    }

    /// <summary>
    /// True only after the dying delay has ended. During eDying both this and isAlive return false.
    /// </summary>
    public bool isDead()
    {
        if (state != ProgressMonsterState.eDead)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Goes by HP alone, so it turns false the moment a hit brings HP to 0, before any state
    /// change.
    /// </summary>
    public bool isAlive()
    {
        if (curHP <= 0)
        {
            return false;
        }

        return true;
    }
    
	/// <summary>
	/// Seconds since HP reached 0, counted in Update.
	/// </summary>
	public float deadTimer = 0.0f;

    float curCooltime_skill = 0.0f;
    /// <summary>
    /// Chosen when an attack starts; it selects the skill timeline instead of the normal attack
    /// timeline.
    /// </summary>
    bool CurrentAttack_Skill = false;

    // 몬스터 에이리언
    public void SetAirborne(float _power, double _damage)
    {
        // Deals the damage first, as attacker 1, so that hero's enchant bonuses apply. If that hit
        // kills, the knock-up is skipped and the monster stays in eDying.
        if( state == ProgressMonsterState.eDead || state == ProgressMonsterState.eDying )
        {
            return;
        }

        HitMe(1, ProgressAttackType.AllRangeAll, ProgressAttackAttribute.Physical, _damage, true);
        if( state == ProgressMonsterState.eDying )
        {
            return;
        }
        anim.Play("Damaged", 0, 0.0f);

        state = ProgressMonsterState.eAirBorne;
        airBorneVelocity = _power;
        tickAirborne = 0.0f;
    }

    // shake
    public void setShake(float _time, float _power)
    {
        // The decay is power divided by time, so power falls linearly to 0 as the time runs out.
        // For example, 0.1 seconds at 0.08 decays at 0.8 per second.
        m_shakePower = _power;
        m_shakeTime = _time;
        m_shakeDecay = _power / _time;
    }

    /// <summary>
    /// Returns a random x/z offset within the current power and then decays both values. It uses
    /// unscaled time, so the shake follows real time even when the game's timeScale is changed.
    /// </summary>
    Vector3 updateShake()
    {
        if (m_shakeTime <= 0.0f)
        {
            return Vector3.zero;
        }
        else if (m_shakeTime > 0.0f)
        {
            Vector3 offset = Vector3.zero;

            offset.x = Random.Range(-m_shakePower, m_shakePower);
            offset.z = Random.Range(-m_shakePower, m_shakePower);

            m_shakeTime -= Time.unscaledDeltaTime;
            m_shakePower -= (m_shakeDecay * Time.unscaledDeltaTime);

            if (m_shakePower < 0.0f)
            {
                m_shakePower = 0.0f;
            }
            return offset;
        }
        return Vector3.zero;
    }
}

/// <summary>
/// Holds three values in fixed slots.
/// </summary>
public class groupTest
{
    public int[] groups = new int[3];
    public groupTest()
    {
    }

    /// <summary>
    /// Omitted values are stored as -1.
    /// </summary>
    public void SetGroup(int mob1, int mob2 = -1, int mob3 = -1)
    {
        groups[0] = mob1;
        groups[1] = mob2;
        groups[2] = mob3;
    }
}
