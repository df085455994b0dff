using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Melee attack state. Ground units stop and face their target, while birds run a dive loop that
/// also drives the attack/chase transitions.
/// </summary>
public sealed class ai_attack : ai_base
{
    float m_attackSpeed = 1.0f;

    bool m_birdChasing;
    Vector3 m_birdSrcPos;
    Vector3 m_birdTarget;
    bool m_birdDamagedActor;
    float m_birdAngleVel;
    float m_birdRollVel;
    float m_birdStateTime;
    Actor[] m_birdTargettables;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // Range with an int upper bound is exclusive, so only 0 to 2 occur and the default branch
        // is never reached.
        int attackIndex = UnityEngine.Random.Range(0, 3);
        switch (attackIndex)
        {
            case 0:
                m_pawn.previousAttackAnimation = RPGSkill.AttackAnimation.Attack_01;
                break;
             case 1:
                m_pawn.previousAttackAnimation = RPGSkill.AttackAnimation.Attack_02;
                break;
            case 2:
                m_pawn.previousAttackAnimation = RPGSkill.AttackAnimation.Attack_03;
                break;
            default:
                m_pawn.previousAttackAnimation = RPGSkill.AttackAnimation.None;
                break;
        }
        m_pawn.SetAnimatorInteger("attack_index", attackIndex);
        m_pawn.ResetAnimatorTrigger("chase");

        // Stretches the clip so one playthrough lasts the base attack time, e.g. a 2 s clip with
        // bat 1 plays at speed 2, then scaled by attack speed and difficulty. The 0.01 floor
        // avoids division by zero.
        m_attackSpeed = stateInfo.length / Mathf.Max(0.01f, m_pawn.bat);
        m_attackSpeed *= m_pawn.attackSpeed;
        m_attackSpeed /= GameStats.getDifficultyAttackIntervalModifier();

        if (m_pawn.isEnabled)
        {
            animator.speed = m_attackSpeed;
        }

        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            // Buffer sized once and reused by the targetable lookup to avoid per-frame allocation.
            if (m_birdTargettables == null)
                m_birdTargettables = new Actor[5];
            
            // Birds fly by transform, so the nav agent must stay off for the whole state.
            m_agent.enabled = false;
            if (m_pawn.canTurn)
                m_pawn.canTurn = false;
            
            m_birdChasing = false;
            m_birdDamagedActor = false;
            m_birdAngleVel = 0.0f;
            m_birdStateTime = 0.0f;

            // A bird without a target leaves the state here, patrolling if it can move and idling
            // otherwise.
            if (!m_pawn.target)
            {
                m_pawn.SetAnimatorTrigger(m_pawn.canMove ? "patrol" : "idle");
                return;
            }

            // The dive is measured from where the state started, so this origin must be set on
            // every entry.
            m_birdSrcPos = m_pawn.transform.position;
            m_birdTarget = m_pawn.target.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;

            if (m_pawn.aiType == AIController.AIType.Bird)
                m_pawn.StartBirdTrails();
        }
        else if (m_pawn.target)
        {
            m_pawn.StopMovement();

            if (!m_pawn.agent || m_pawn.agent.enabled)
            {
                m_pawn.Face2D(Utils.DirectionTo(m_pawn.transform.position, m_pawn.target.transform.position));
            }
        }
    }

    // OnStateUpdate is called before OnStateUpdate is called on any state inside this state machine
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!m_pawn)
            return;

        // Handle bird attack first - it's in charge of deciding attack <--> chase transitions
        if (m_pawn.aiType == AIController.AIType.Bird && m_pawn.isEnabled)
        {
            if (!m_pawn.target)
            {
                if (m_pawn.canMove)
                    m_pawn.SetAnimatorTrigger("patrol");
                else
                    m_pawn.SetAnimatorTrigger("idle");
                return;
            }

            UpdateBirdAttack();
            return;
        }
        
        // Ignore OnStateUpdates for all other attack animations after transitioning to the initial state
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!m_pawn.isEnabled)
            return;

        NavMeshAgent agent = m_pawn.agent;
        if (agent && agent.isOnNavMesh && agent.isActiveAndEnabled && !m_pawn.manualMoveToDestination)
        {
            agent.velocity = Vector3.zero;
            agent.Stop();
        }

        animator.speed = m_attackSpeed;

        if (m_pawn.ranged && m_pawn.target)
        {
            Vector3 dir = m_pawn.target.transform.position - m_pawn.transform.position;
            m_pawn.Face2D(dir);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!m_pawn)
            return;
        
        if (m_pawn.isEnabled)
        {
            animator.speed = 1.0f;
        }

        if (m_pawn.aiType == AIController.AIType.Bird)
            m_pawn.StopBirdTrails();

        // Manually targeted pawns never retreat; others retreat with retreatAfterAttackChance
        // percent odds (0 to 99 roll).
        if (!m_pawn.hasManualTarget && !m_pawn.isDead)
        {
            if (UnityEngine.Random.Range(0, 100) < m_pawn.retreatAfterAttackChance)
            {
                if (m_agent.isOnNavMesh)
                {
                    m_agent.Stop();
                    m_agent.ResetPath();
                }

                m_agent.velocity = Vector3.zero;
                m_pawn.ResetAnimatorTrigger("idle");
                m_pawn.SetAnimatorTrigger("retreat");
                m_pawn.fearTimer = m_pawn.retreatAfterAttackDuration;
            }
        }

        m_pawn.FadeOutSpawnedAnimFx();
    }

    void UpdateBirdAttack()
    {
        m_agent.enabled = false;
        if (m_pawn.canTurn)
            m_pawn.canTurn = false;

        // Only update the 'attack' state of the bird - start attacks from
        // the 'chase' state (fly command is issued from the latter)
        if (!m_pawn.canMove)
            return;

        // A bird with no move permission returns earlier, so its state time does not advance.
        m_birdStateTime += Time.deltaTime;

        // Update bird movement and attack behavior
        if (m_pawn.target)
        {
            Vector3 delta = m_pawn.target.transform.position - m_pawn.transform.position;
            delta.y = 0.0f;
            float dist = delta.magnitude;
            // Horizontal distance ignores height; within 0.5 m the aim point is frozen to avoid
            // jitter directly above the target.
            if (dist > 0.5f)
                m_birdTarget = m_pawn.target.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
        }

        // Calculate dive direction and target position (defined 20 units away from origin [m_birdOrig], very flat trajectory)
        Vector3 birdDivePos = m_birdTarget - m_birdSrcPos;
        birdDivePos.y = 0.0f;
        // Clamps the lateral offset to 10, then doubles it, so the dive point is at most 20 units
        // from the origin.
        if (birdDivePos.magnitude > 10.0f)
        {
            birdDivePos /= birdDivePos.magnitude;
            birdDivePos *= 10.0f;
        }
        // Unity units are rather large .. 2x scale here
        birdDivePos = m_birdSrcPos + birdDivePos * 2.0f;
        Vector3 birdHorPos = m_pawn.transform.position;
        birdHorPos.y = m_birdSrcPos.y;

        // Compute the total and current distance in lateral plane, from m_birdPos to horPos/divePos
        float lateralDivePath = (birdDivePos - m_birdSrcPos).magnitude;
        // Fraction of the dive covered so far, 0 at origin and 1 at the dive point. This divides
        // by zero if the target is directly below the origin.
        float currLateralDivePathPerc = (birdHorPos - m_birdSrcPos).magnitude / lateralDivePath;

        // Now we actually handle the attack/chase behaviour:
        //   attack: fly to attack-dive position (defined 20 units away from origin @ target height)
        //   chase:  fly toward target 

        // Bird goes from its original height to attack position and back up to original height
        float attackEndThreshold = 0.8f;
        // Height curve that is 1 at both ends and 0 midway, e.g. 0.5 progress gives
        // cos(pi)*0.5+0.5 = 0, so the bird is lowest in the middle of the dive.
        float fadeInOutPath = Mathf.Cos(Mathf.Sin(Mathf.Clamp(currLateralDivePathPerc * Mathf.PI, 0.0f, Mathf.PI)) * Mathf.PI) * 0.5f + 0.5f;
        float birdFlyHeight = m_pawn.birdFlyHeight * fadeInOutPath;

        if (m_birdChasing)
        {
            // Overshoot the diving position while chasing
            birdDivePos = m_birdTarget - m_birdSrcPos;
            birdDivePos.y = 0.0f;
            // Pushing the goal ten times past the target keeps the bird flying through instead of
            // stopping on it.
            birdDivePos = m_birdSrcPos + birdDivePos * 10.0f;
        }

        // Start diving and target chasing
        bool atDiveStartPos = FlyTo(birdDivePos, 0.1f, birdFlyHeight, 4.5f);

        // If target has died during attack setup - attack and then fly away
        if (m_birdChasing)
        {
            return;
        }

        // Diving position is within 1m of the entity, initiate attack sequence
        if (lateralDivePath < 1.0f)
        {
            m_pawn.SetAnimatorTrigger("chase");
            m_birdChasing = true;
            return;
        }

        // Lateral movement - make sure we're not faster than 2x the flyspeed (so we progress faster when not aerial)
        Vector3 pos = m_pawn.transform.position;
        pos.y = Mathf.Lerp(m_birdTarget.y, m_birdSrcPos.y, fadeInOutPath);
        m_pawn.transform.position = pos;

        // Diving the dive position or approximately as close to the target as possible?
        if (!atDiveStartPos || (currLateralDivePathPerc > attackEndThreshold))
        {
            m_pawn.SetAnimatorTrigger("chase");
            m_birdChasing = true;
        }
        else
        {
            Vector3 ang = m_pawn.transform.localEulerAngles;

            // Pitches up to 45 degrees following one sine period over the first half of the dive,
            // then levels to 0.
            float attackAngle = currLateralDivePathPerc < 0.5f ? Mathf.Sin(currLateralDivePathPerc * 6.28f) * 45.0f : 0.0f;
            ang.x = Mathf.SmoothDampAngle(ang.x, attackAngle, ref m_birdAngleVel, 0.1f);

            // Rolls toward whichever of 0 or 360 is nearer so it never spins the long way round.
            float flyRoll = ang.z > 180.0f ? 360.0f : 0.0f;
            ang.z = Mathf.SmoothDampAngle(ang.z, flyRoll, ref m_birdRollVel, 0.1f);

            m_pawn.transform.localEulerAngles = ang;
        }

        // On contact with player/actor, damage them
        if (!m_birdDamagedActor)
        {
            int targetableCount;
            int targetables = RPGActor.GetTargetableArrayBasedOnAttackMask(m_pawn.attackMask, ref m_birdTargettables, out targetableCount);
            for (int i = 0; i < targetables; i++)
            {
                Actor targettable = m_birdTargettables[i];
                PlayerController pc = targettable as PlayerController;
                // A rolling player is skipped, which lets a dodge avoid the dive.
                if (pc && pc.isRolling)
                    continue;

                Vector3 tgtPos = targettable.transform.position;
                Vector3 botPos = m_pawn.transform.position;
                float maxPawnTargetContactDist = 2.5f;
                float maxPawnTargetContactDistSq = maxPawnTargetContactDist * maxPawnTargetContactDist;

                float dampAttackDistSq = (tgtPos - botPos).sqrMagnitude;
                // Contact is a 2.5 unit sphere compared squared to avoid a square root, and only
                // the first actor in range is hit.
                if (dampAttackDistSq <= maxPawnTargetContactDistSq)
                {
                    DamageConfig dc = new DamageConfig();
                    dc.mpOverridePeerPlayerDamage = true;
                    dc.hitEffect = true;
                    dc.damageType = m_pawn.baseDamageType;
                    dc.elementType = m_pawn.baseElementType;
                    targettable.DealDamage(m_pawn.GetDamage(), m_pawn.gameObject, dc);
                    m_birdDamagedActor = true;
                    break;
                }
            }
        }
    }
}
