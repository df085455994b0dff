/*
 * Runs one of the two linked forms of the Valkarin boss fight, "ch5_valkarin" and
 * "ch5_valkarin_devourer". Each form reaches the other through AiActor.owner and keeps phase,
 * teleport spot and death flag in step with it. OnHit moves the fight through phases at 75%, 50%
 * and 25% life, limits how low health can fall in each phase, and at random lets both forms
 * teleport again. StartFireHellCo hides both forms, then brings them back at the phase's health in
 * the current world. A hit that leaves under 2 life starts ValkarinDeath, which lets the boss die
 * and opens the outro dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch5_valkarin : ActorScript
{
    /// <summary>
    /// Seconds left before OnHit may roll another teleport cooldown reset. Update counts it down to
    /// 0.
    /// </summary>
    private float _cooldownTimer = 0;
    private int _phase = 0;
    private bool _deathStarted = false;

    /// <summary>
    /// Starts at 4, so the first teleport picks spot 1, 2 or 3.
    /// </summary>
    private int _currentTeleportSpot = 4;
    private AIController _aiActor;
    /// <summary>
    /// Percent chance, compared with an integer roll from 0 to 99, so 20 gives a 1-in-5 chance per
    /// hit.
    /// </summary>
    public float teleportCooldownChance = 20;

    public int CurrentTeleportSpot
    {
        get { return _currentTeleportSpot; }
        set { _currentTeleportSpot = value; }
    }

    public int CurrentPhase
    {
        get { return _phase; }
        set { _phase = value; }
    }

    /// <summary>
    /// Cast once and cached. owner is the partner form this script treats as the other half of the
    /// boss.
    /// </summary>
    private AIController AiActor
    {
        get
        {
            if (_aiActor == null)
            {
                _aiActor = m_actor as AIController;
            }
            return _aiActor;
        }
    }

    public override void Awake()
    {
        base.Awake();

        // A minimum life of 1 keeps the actor from dying from damage alone, so death goes through
        // OnHit and ValkarinDeath.
        if (m_actor.minimumLife == 0)
        {
            m_actor.minimumLife = 1;
        }
    }

    public override void Start()
    {
        base.Start();

        if (m_actor.minimumLife == 0)
        {
            m_actor.minimumLife = 1;
        }

        // If the fight is already past phase 0, this form's health is set to its partner's after
        // 0.5 s.
        if (_phase > 0)
        {
            Game.DoCoroutine(StartCo());
        }

        // The form is deactivated once quest main5_6 reaches state 3.
        if (Script.quest.getQuestState("main5_6") >= 3)
        {
            m_actor.gameObject.SetActive(false);
        }
    }

    private IEnumerator StartCo()
    {
        yield return new WaitForSeconds(0.5f);
        Script.actor.setActorHealthPercentage(m_actor.uniqueName, AiActor.owner.lifePercent);
    }

    private void Update()
    {
        if (_cooldownTimer > 0)
        {
            _cooldownTimer -= Time.deltaTime;
            if (_cooldownTimer <= 0)
            {
                _cooldownTimer = 0;
            }
        }
    }

    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
        // Life under 2 means the floor of 1 has been reached. The flag, which is also set on the
        // partner, makes sure only one death sequence starts.
        if (m_actor.life < 2 && !_deathStarted)
        {
            _deathStarted = true;
            // The partner is the form left to hit after the world switch, so it must not start
            // the death again.
            AiActor.owner.gameObject.GetComponent<ch5_valkarin>()._deathStarted = true;
            Game.DoCoroutine(ValkarinDeath());
        }

        switch (_phase)
        {
            case 0: // start of fight
                if (m_actor.lifePercent < 0.75f)
                {
                    // Phase 1 makes both forms untargettable and unattackable and switches both to
                    // skill set 2. The 0.47 floor stops damage from reaching the next threshold of
                    // 0.5.
                    _phase = 1;
                    Script.actor.makeTargettable("ch5_valkarin", false);
                    Script.actor.makeTargettable("ch5_valkarin_devourer", false);
                    Script.actor.makeAttackable("ch5_valkarin", false);
                    Script.actor.makeAttackable("ch5_valkarin_devourer", false);

                    AiActor.owner.gameObject.GetComponent<ch5_valkarin>().CurrentPhase = _phase;
                    AiActor.ChangeSkillSet(RPGActor.SkillSet.Set2);
                    AiActor.owner.ChangeSkillSet(RPGActor.SkillSet.Set2);
                    // Firehell phase
                    Script.actor.setActorMinimumHealthPercentage("ch5_valkarin", 0.47f);
                    Script.actor.setActorMinimumHealthPercentage("ch5_valkarin_devourer", 0.47f);
                }


                break;
            case 1: // starting the reset
                // Phase 2 works the same way with a 0.23 floor, just below the 0.25 threshold.
                if (m_actor.lifePercent < 0.5f)
                {
                    _phase = 2;
                    Script.actor.makeTargettable("ch5_valkarin", false);
                    Script.actor.makeTargettable("ch5_valkarin_devourer", false);
                    Script.actor.makeAttackable("ch5_valkarin", false);
                    Script.actor.makeAttackable("ch5_valkarin_devourer", false);

                    AiActor.owner.gameObject.GetComponent<ch5_valkarin>().CurrentPhase = _phase;
                    AiActor.ChangeSkillSet(RPGActor.SkillSet.Set2);
                    AiActor.owner.ChangeSkillSet(RPGActor.SkillSet.Set2);
                    // Firehell phase
                    Script.actor.setActorMinimumHealthPercentage("ch5_valkarin", 0.23f);
                    Script.actor.setActorMinimumHealthPercentage("ch5_valkarin_devourer", 0.23f);
                }
                break;
            case 2: // finalizing the reset
                // Phase 3 drops the percentage floors and leaves only the floor of 1, so the next
                // drop below 2 life starts the death.
                if (m_actor.lifePercent < 0.25f)
                {
                    _phase = 3;
                    Script.actor.makeTargettable("ch5_valkarin", false);
                    Script.actor.makeTargettable("ch5_valkarin_devourer", false);
                    Script.actor.makeAttackable("ch5_valkarin", false);
                    Script.actor.makeAttackable("ch5_valkarin_devourer", false);

                    AiActor.owner.gameObject.GetComponent<ch5_valkarin>().CurrentPhase = _phase;
                    AiActor.ChangeSkillSet(RPGActor.SkillSet.Set2);
                    AiActor.owner.ChangeSkillSet(RPGActor.SkillSet.Set2);
                    // minimum health reset
                    m_actor.minimumLife = 1;
                    AiActor.minimumLife = 1;
                }
                break;
            default:
                // Past phase 3 the floor of 1 is set again on every hit.
                m_actor.minimumLife = 1;
                break;
        }

        // The roll happens only when no cooldown is running. Resetting "valkarin_teleport" on both
        // forms lets either one teleport again, and then blocks new rolls for 5 s.
        if (_cooldownTimer <= 0)
        {
            if (Random.Range(0, 100) < teleportCooldownChance)
            {
                AiActor.ResetCooldown("valkarin_teleport");
                AiActor.owner.ResetCooldown("valkarin_teleport");
                _cooldownTimer = 5;
            }
        }
    }

    public override void OnDeath()
    {
        // Stops coroutines started on this component. Those started through Game.DoCoroutine may
        // not belong to it.
        StopAllCoroutines();
    }

    public void StartFireHell()
    {
        Game.DoCoroutine(StartFireHellCo());
    }

    public IEnumerator StartFireHellCo()
    {
        // Both forms fade and are then disabled for 11.2 s while the fire sequence runs without
        // them.
        Script.fx.spawnFXOnActor("fx_valkarin_teleport_spawner", m_actor.uniqueName);
        yield return new WaitForSeconds(0.5f);
        Script.actor.fadeOut("ch5_valkarin", 0.2f);
        Script.actor.fadeOut("ch5_valkarin_devourer", 0.2f);

        m_actor.canAttack = false;
        m_actor.canCastSpells = false;
        AiActor.owner.canAttack = false;
        AiActor.owner.canCastSpells = false;

        yield return new WaitForSeconds(0.3f);
        Script.actor.makeTargettable("ch5_valkarin", false);
        Script.actor.makeTargettable("ch5_valkarin_devourer", false);
        Script.actor.makeAttackable("ch5_valkarin", false);
        Script.actor.makeAttackable("ch5_valkarin_devourer", false);
        Script.actor.enableActor(false, "ch5_valkarin");
        Script.actor.enableActor(false, "ch5_valkarin_devourer");

        yield return new WaitForSeconds(11.2f);

        // Health comes back at the phase's entry threshold. Phase 1 returns at 0.75 and phase 2 at
        // 0.5; any other phase, including 3, returns at 0.25.
        if (_phase == 1)
        {
            Script.actor.setActorHealthPercentage("ch5_valkarin", 0.75f);
            Script.actor.setActorHealthPercentage("ch5_valkarin_devourer", 0.75f);
        }
        else if (_phase == 2)
        {
            Script.actor.setActorHealthPercentage("ch5_valkarin", 0.5f);
            Script.actor.setActorHealthPercentage("ch5_valkarin_devourer", 0.5f);
        }
        else
        {
            Script.actor.setActorHealthPercentage("ch5_valkarin", 0.25f);
            Script.actor.setActorHealthPercentage("ch5_valkarin_devourer", 0.25f);
        }
        Script.actor.enableActor(true, "ch5_valkarin");
        Script.actor.enableActor(true, "ch5_valkarin_devourer");

        Script.fx.spawnFXOnActor("fx_valkarin_teleport_spawner", m_actor.uniqueName);
        yield return new WaitForSeconds(0.2f);

        // In the dreamworld, each form is switched and any form whose switcher is still REALWORLD
        // is deactivated, so only dreamworld forms stay.
        if (Game.isDreamworld)
        {
            m_actor.SwitchToDreamworld();
            AiActor.owner.SwitchToDreamworld();
            if (m_actor.switcher == WorldType.REALWORLD)
            {
                m_actor.gameObject.SetActive(false);
            }

            if (AiActor.owner.switcher == WorldType.REALWORLD)
            {
                AiActor.owner.gameObject.SetActive(false);
            }
        }
        else
        {
            m_actor.SwitchToRealworld();
            AiActor.owner.SwitchToRealworld();
        }

        Script.actor.fadeIn("ch5_valkarin", 0.2f);
        Script.actor.fadeIn("ch5_valkarin_devourer", 0.2f);
        yield return new WaitForSeconds(0.3f);

        Script.actor.makeTargettable("ch5_valkarin", true);
        Script.actor.makeTargettable("ch5_valkarin_devourer", true);
        Script.actor.makeAttackable("ch5_valkarin", true);
        Script.actor.makeAttackable("ch5_valkarin_devourer", true);

        m_actor.canAttack = true;
        m_actor.canCastSpells = true;
        AiActor.owner.canAttack = true;
        AiActor.owner.canCastSpells = true;

        AiActor.ChangeSkillSet(RPGActor.SkillSet.Set1);
        AiActor.owner.ChangeSkillSet(RPGActor.SkillSet.Set1);

        // safety
        if (Game.isDreamworld)
        {
            // The same world check runs again after the forms come back and take their skills.
            if (m_actor.switcher == WorldType.REALWORLD)
            {
                m_actor.gameObject.SetActive(false);
            }

            if (AiActor.owner.switcher == WorldType.REALWORLD)
            {
                AiActor.owner.gameObject.SetActive(false);
            }
        }
        else
        {
            m_actor.SwitchToRealworld();
            AiActor.owner.SwitchToRealworld();
        }

        yield break;
    }

    public IEnumerator ValkarinDeath()
    {
        // The golem is killed only if it exists.
        Script.fx.spawnFXOnActor("fx_valkarin_teleport_spawner", m_actor);

        if (Script.actor.getActor("valkarin_golem"))
        {
            Script.actor.kill("valkarin_golem");
        }

        // Each block switches to the real world while still in the dreamworld and waits 1 s, for
        // up to two tries.
        if (Game.isDreamworld)
        {
            ScriptShadows.switch_to_live_real();
            yield return new WaitForSeconds(1f);
        }

        if (Game.isDreamworld)
        {
            ScriptShadows.switch_to_live_real();
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        MusicPlayer.Play("common");

        Script.cutscene.isCutscene = false;

        // The health floors are cleared first so the kill below can succeed.
        Script.actor.setActorMinimumHealthPercentage("ch5_valkarin", 0);
        Script.actor.setActorMinimumHealthPercentage("ch5_valkarin_devourer", 0);
        if (!Script.actor.isActorDead("ch5_valkarin"))
        {
            Script.actor.kill("ch5_valkarin");
        }

        // The camera is focused on the boss for 4 s before both forms are disabled and the
        // dialogue starts.
        Script.camera.cameraTransition("ch5_valkarin", 1f, 3f, 1f, 0.1f, false, true, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(4f);

        Script.actor.enableActor(false, "ch5_valkarin");
        Script.actor.enableActor(false, "ch5_valkarin_devourer");
        yield return new WaitForSeconds(1f); // delay before dialog basically
        Dialogue();
    }

    /// <summary>
    /// Gives back control, removes the barrier effect and its nav obstacle so the area opens, then
    /// starts the outro dialogue.
    /// </summary>
    private void Dialogue()
    {
        ScriptShadows.enable_controls();
        Script.fx.enableFX(false, "fx_valkarin_barrier");
        Script.actor.setNavMeshObstacleEnabled("valkarin_bf_obstacle", false);
        ScriptShadows.start_dialogue("dialogue_oracle_valkarin_outro");
    }

    private void ValkarinTeleport()
    {
        // Builds the spots 1 to 4 minus the current one, so a teleport always moves. From spot 2
        // the choice is among 1, 3 and 4.
        List<int> ListOfSpots = new List<int>();
        for (int i = 1; i <= 4; ++i)
        {
            if (i != CurrentTeleportSpot)
            {
                ListOfSpots.Add(i);
            }
        }
        CurrentTeleportSpot = ListOfSpots[Random.Range(0, ListOfSpots.Count)];

        // The partner is given the same spot so both forms avoid it next time.
        AiActor.owner.gameObject.GetComponent<ch5_valkarin>().CurrentTeleportSpot = CurrentTeleportSpot;

        Game.DoCoroutine(DoTeleport("valkarin_teleport_helper_0" + CurrentTeleportSpot));
    }

    /// <summary>
    /// Only one form is faded and moved: this one if its object is active, otherwise the partner.
    /// </summary>
    private IEnumerator DoTeleport(string teleportPoint)
    {
        Script.fx.spawnFXOnActor("fx_valkarin_teleport_spawner", m_actor.uniqueName);
        m_actor.canAttack = false;
        m_actor.canCastSpells = false;
        // Records whether this form faded out, so it still fades back in if it was deactivated
        // before the fade-in.
        bool fadedOut = false;
        yield return new WaitForSeconds(0.4f);
        if (m_actor.gameObject.activeSelf)
        {
            m_actor.FadeOut(0.2f);
            fadedOut = true;
        }
        else
        {
            AiActor.owner.FadeOut(0.2f);
        }
        yield return new WaitForSeconds(0.2f);

        Script.fx.spawnFX("fx_valkarin_teleport_spawner", teleportPoint);

        // Checks activeSelf again because the active form can change during the waits.
        if (m_actor.gameObject.activeSelf)
        {
            Script.actor.actorTeleport(m_actor, teleportPoint);
        }
        else
        {
            Script.actor.actorTeleport(AiActor.owner, teleportPoint);
        }
        yield return new WaitForSeconds(0.4f);

        if (m_actor.gameObject.activeSelf)
        {
            m_actor.FadeIn(0.2f);
        }
        else
        {
            AiActor.owner.FadeIn(0.2f);
            if (fadedOut)
            {
                m_actor.FadeIn(0.2f);
            }
        }

        m_actor.canCastSpells = true;
        m_actor.canAttack = true;
        // After a teleport, another cooldown reset can be rolled only after 3 s.
        _cooldownTimer = 3;
    }
}
