/*
 * Runs the Mara boss fight in a series of phases. A static Phase value on ch6_mara_bossfight ties
 * the pieces together: 0 before the fight, 1 for the crucible and ball stage, 2 after the
 * mutation, 3 once the storm is unlocked. The quest helper state ch6_graabak_killmara picks the
 * branch: 2 stages the fight with Graabak, 1 goes straight to the Umbra fight. The small
 * Start-only classes set that state and phase directly and then jump into the matching point of
 * the fight, and the crucible object only responds while Phase is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mara
{
    public void Start()
    {
        // Value 1 makes PrepareBossfight skip the Graabak setup if it runs later.
        Script.quest.setQuestHelperState("ch6_graabak_killmara", 1); // UMBRAL NORMAL
        dialogue_mara.UmbraFightInstant();
    }
}

public class graabak_mara
{
    public void Start()
    {
        // PrepareBossfight reads this value back, so it has to be written before the call.
        Script.quest.setQuestHelperState("ch6_graabak_killmara", 2); // NORMAL
        ch6_cmv_des_mapscript.PrepareBossfight();
    }
}

public class mara_demonic
{
    public void Start()
    {
        Script.quest.setQuestHelperState("ch6_graabak_killmara", 1); // UMBRAL NORMAL
        dialogue_mara.UmbraFightInstant();
        // Phase has to be 1 before the forced crucible interaction, or ch6_crucible.OnInteract
        // returns without doing anything.
        ch6_mara_bossfight.Phase = 1;

        Script.obj.makeInteractable("ch6_cmv_crucible", true);
        // The coroutine waits one second, forces the player to use the crucible, waits another
        // second, then turns off the three shield effects that Phase1 spawns and drops CIRCLE-3.
        Game.DoCoroutine(_DemonicCheat());
    }

    public IEnumerator _DemonicCheat()
    {
        yield return new WaitForSeconds(1.0f);
        Script.obj.getObject("ch6_cmv_crucible").ForceInteract(Game.player);
        yield return new WaitForSeconds(1.0f);
        Script.fx.enableFX(false, "fx_crucible_shield");
        Script.fx.enableFX(false, "fx_crucible_shield_middle");
        Script.fx.enableFX(false, "fx_crucible_shield_outer");
        Script.getHelper("CIRCLE-3").GetComponent<Animator>().SetTrigger("fall");
    }
}

public class mara_death
{
    public void Start()
    {
        Script.quest.setQuestHelperState("ch6_graabak_killmara", 1); // UMBRAL NORMAL
        // Phase 2 before the kill makes ch6_mara.OnDeath play the death scene instead of ignoring
        // the death.
        ch6_mara_bossfight.Phase = 2;
        Script.actor.kill("mara_demonic");
    }
}

public class ch6_cmv_des_mapscript : MapScript
{
    public override void Start()
    {
        base.Start();
        MusicPlayer.Play("common");

        // Only raises main6_6 to 7. A later state is never moved back.
        if (Script.quest.getQuestState("main6_6") < 7)
        {
            Script.quest.setQuestState("main6_6", 7);
        }

        Script.actor.enableActor(false, "graabak_enemy");

        // Runs on every map start, so the current helper state alone decides whether the Graabak
        // scene plays.
        PrepareBossfight();
    }

    public static void PrepareBossfight()
    {
        Script.actor.enableActor(false, "mara_demonic");

        // Only state 2 stages the scene. Any other value just hides Graabak, and mara_demonic
        // stays hidden in both branches.
        if (Script.quest.getQuestHelperState("ch6_graabak_killmara") == 2) // NORMAL
        {
            Script.actor.actorTeleport(Game.player, "ch6_umbra_bf_player_helper");
            Script.actor.actorTeleport("ch6_mara", "ch6_umbra_bf_mara_helper");

            Script.actor.enableActor(true, "ch6_mara");
            Script.actor.enableActor(true, "ch6_graabak");

            AIController actor = Script.actor.getActor("ch6_graabak") as AIController;
            if (actor)
            {
                Animator animator = actor.animator;
                // The wakeup trigger is set only while Graabak is still in his initial animator
                // state, so a second call does not play it again.
                if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("initial"))
                {
                    actor.SetAnimatorTrigger("wakeup");
                }
            }

            ScriptShadows.disable_controls();
            ScriptShadows.follow_actor("ch6_graabak");
            // Controls stay off and the camera stays on Graabak for two seconds before the
            // dialogue starts.
            Script.CallWithDelay(2.0f, MaraDialogue);
        }
        else
        {
            Script.actor.enableActor(false, "ch6_graabak");
        }
    }

    public static void MaraDialogue()
    {
        Script.dialogue.startDialogue("dialogue_mara", true, true);
    }
}

public class ch6_cmv_travelpoint_kyallisar : ObjectScript
{
    public override void OnDeath()
    {

    }

    public override void OnHit(float damage)
    {

    }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch6_kyallisar_des", "ch4_kya_travelpoint_civil_flag");
    }

}

public class ch6_crucible : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        // Interaction does nothing outside Phase 1. When it does act, it locks itself again before
        // starting the mutation, so it fires once until something unlocks it.
        if (ch6_mara_bossfight.Phase != 1)
        {
            return;
        }

        Script.obj.makeInteractable("ch6_cmv_crucible", false);
        ch6_mara_bossfight.Instance.MutationPhase();
    }
}

/// <summary>
/// Mara's behaviour in each phase: the healing cycle with balls and crucible, random teleports when
/// hit, the storm threshold, demon summoning, and the death sequence.
/// </summary>
public class ch6_mara : ActorScript
{
    public bool isMutated;
    public float healingInterval = 1;
    /// <summary>
    /// The value is read as a percentage of maximum life. The 0.5 default heals 0.5 / 100 = 0.005
    /// of max life every healingInterval seconds.
    /// </summary>
    public float healingPercentage = 0.5f;
    /// <summary>
    /// A percent chance, compared against Random.Range(0, 100).
    /// </summary>
    public float teleportChance = 20f;
    public float teleportBlastRange = 3f;

    /// <summary>
    /// True from the moment she drops to the low-health threshold until she is back at full life or
    /// a ball finishes.
    /// </summary>
    private bool m_isHealing = false;
    private float m_healingTimer;
    public FX onDeathInitial;
    public FX onDeathFade;
    private float _teleportResetCooldown;
    private float _distance;
    private bool _canSummonDemons = false;
    /// <summary>
    /// Counts down only while no demons are alive. Summoning happens once it reaches zero.
    /// </summary>
    private float _summonDemonTimer = 10f;

    public override void Awake()
    {
        base.Awake();

        if (isMutated)
        {
            // The handler is removed before it is added, so running Awake again does not register
            // OnBallFinished twice. Only the mutated variant subscribes.
            ch6_mara_bossfight.Instance.onBallFinished -= new ch6_mara_bossfight.BallFinished(OnBallFinished);
            ch6_mara_bossfight.Instance.onBallFinished += new ch6_mara_bossfight.BallFinished(OnBallFinished);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        _canSummonDemons = false;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Re-enabling from Phase 2 onward restarts the ten second demon countdown.
        if (ch6_mara_bossfight.Phase >= 2)
        {
            _summonDemonTimer = 10f;
            _canSummonDemons = true;
        }
    }

    public void OnBallFinished(int index)
    {
        // This method is called from ch6_mara_bossfight, when we need to finalize a ball
        // Index is the index of the finished ball that we need to finalize

        ch6_mara_bossfight script = ch6_mara_bossfight.Instance;
        script.FinalizeBall(index);
        // While healing: the last ball unlocks the crucible and the healing goes on. An earlier
        // ball ends the healing and makes Mara a hostile target again.
        if (m_isHealing)
        {
            // Only last ball should unlock the crucible
            if (script.AreAllBallsFinished())
            {
                Script.obj.makeInteractable("ch6_cmv_crucible", true);
            }
            else
            {
                m_isHealing = false;
                Script.actor.makeHostile("ch6_mara", true);
                Script.actor.makeTargettable("ch6_mara", true);
                Script.actor.makeVulnerable("ch6_mara", false);
                script.HideHealingEffect();
            }
        }
    }

    public override void OnInteract()
    {
        if (ch6_mara_bossfight.Phase == 0)
        {
            if (Game.isDreamworld)
            {
                ScriptShadows.switch_to_live_real();
            }
            Script.dialogue.startDialogue("dialogue_mara", true, true);
        }
    }

    public override void OnHit(float damage)
    {
        // Everything below applies only during Phases 0 and 1.
        if (ch6_mara_bossfight.Phase <= 1) {  // < stage 2
            // Phase1 passes 0.1 to setActorMinimumHealthPercentage, so this 0.105 threshold sits
            // just above that value. The m_isHealing check makes it fire once per healing cycle.
            if (m_actor.lifePercent <= 0.105f && !m_isHealing)
            {
                Script.actor.makeHostile("ch6_mara", false);
                Script.actor.makeTargettable("ch6_mara", false);

                ch6_mara_bossfight script = ch6_mara_bossfight.Instance;

                // Release another ball
                if (!script.AreAllBallsFinished())
                {
                    script.ReleaseBall();
                }
                // Teleport Mara only
                else
                {
                    script.TeleportMaraOnly();

                    // We need to unlock crucible here because all balls were already finished
                    // and the crucible was not unlocked
                    Script.obj.makeInteractable("ch6_cmv_crucible", true);
                }

                m_isHealing = true;
                m_healingTimer = healingInterval;
            }
            else
            {
                if (m_isHealing)
                {
                }
                else if (_teleportResetCooldown <= 0)
                {
                    // The integer Random.Range returns 0 to 99, so a teleportChance of 20 succeeds
                    // on 20 of the 100 values, a 20% chance per hit.
                    if (Random.Range(0, 100) < teleportChance)
                    {
                        _distance = Vector3.Distance(this.transform.position, Game.player.GetBodyMarker(Actor.BodyMarker.Pivot).position);
                        AIController controller = null;
                        controller = m_actor as AIController;
                        // Within teleportBlastRange of the player's pivot she casts the blast
                        // teleport and the cooldown becomes 5 s. Farther away she uses the plain
                        // teleport with a 2.5 s cooldown. The skill's own cooldown is reset so the
                        // cast is not blocked.
                        if (_distance <= teleportBlastRange)
                        {
                            if ((!controller.IsSkillEnqueuedOrCast("mara_blast_teleport")))
                            {
                                controller.ResetCooldown("mara_blast_teleport");
                                Script.actor.cast(controller, "mara_blast_teleport");
                                _teleportResetCooldown = 5f;
                            }
                        }
                        else
                        {
                            if ((!controller.IsSkillEnqueuedOrCast("mara_teleport")))
                            {
                                controller.ResetCooldown("mara_teleport");
                                Script.actor.cast(controller, "mara_teleport");
                                _teleportResetCooldown = 2.5f;
                            }
                        }
                    }
                }
            }
        }
    }

    public void Update()
    {
        ch6_mara_bossfight script = ch6_mara_bossfight.Instance;

        // Does nothing until the bossfight instance exists.
        if (script == null)
            return;

        if (ch6_mara_bossfight.Phase <= 1)
        {
            if(_teleportResetCooldown > 0)
            {
                _teleportResetCooldown -= Time.deltaTime;
            }
            // This is a healing in crucible process
            if (m_isHealing && (!Script.cutscene.isCutscene))
            {
                m_healingTimer -= Time.deltaTime;

                // Reaching full life ends the cycle: the crucible locks and the effect hides. If
                // balls remain the current one is locked; otherwise the normal fight resumes with
                // a teleport toward the player.
                if (m_actor.lifePercent >= 1.0f)
                {
                    m_isHealing = false;
                    Script.obj.makeInteractable("ch6_cmv_crucible", false);
                    script.HideHealingEffect();

                    // Release next ball
                    if (!script.AreAllBallsFinished())
                    {
                        script.LockCurrentBall();
                    }
                    // Return to normal Mara fight
                    else
                    {
                        Script.actor.makeHostile("ch6_mara", true);
                        Script.actor.makeTargettable("ch6_mara", true);
                        Script.actor.makeVulnerable("ch6_mara", false);
                        Script.actor.unpin("ch6_mara");
                        Script.actor.cast("ch6_mara", "mara_teleport", Game.player.gameObject);
                    }
                }
                else
                {
                    // Heal over time in crucible process
                    if (m_healingTimer <= 0)
                    {
                        m_healingTimer = healingInterval;
                        m_actor.OnHeal(m_actor.maximumLife * (healingPercentage / 100.0f));
                    }
                }
            }
        }
        // No ball fight summoning
        else
        {
            // From Phase 2 on, the healing effect is hidden every frame.
            script.HideHealingEffect();
        }

        if (ch6_mara_bossfight.Phase == 2)
        {
            // In Phase 2, dropping to 30% life moves the fight to Phase 3 and sets the mara_storm
            // cast chance to 1.
            if(m_actor.lifePercent <= 0.3f && !m_isHealing)
            {
                ch6_mara_bossfight.Phase = 3;
                Script.actor.setSkillCastChance(m_actor, "mara_storm", 1f);
            }
        }

        if (_canSummonDemons)
        {
            if (!m_actor.isDead)
            {
                // While any demon lives, the timer is held at 10 s. Once all are dead it counts
                // down, and at zero it summons either the normal set or the crucible set,
                // depending on whether she is healing.
                if (ch6_mara_bossfight.Instance.DemonCount() == 0)
                {
                    if (_summonDemonTimer > 0f)
                    {
                        _summonDemonTimer -= Time.deltaTime;
                    }

                    if (!m_isHealing)
                    {
                        if (_summonDemonTimer <= 0f)
                        {
                            ch6_mara_bossfight.Instance.SummonDemons();
                        }
                    }
                    else
                    {
                        if (_summonDemonTimer <= 0f)
                        {
                            ch6_mara_bossfight.Instance.SummonDemonsCrucible();
                        }
                    }
                }
                else
                {
                    _summonDemonTimer = 10f;
                }
            }
        }
    }

    public override void OnDeath()
    {
        // Deaths before Phase 2 play no death scene. Summoning stops either way.
        if (ch6_mara_bossfight.Phase >= 2)
        {
            Game.DoCoroutine(_DeathScene());
        }

        _canSummonDemons = false;
    }

    /// <summary>
    /// Starts the crucible stage. It raises the three shield effects on the crucible, sets Phase 1,
    /// allows summoning, and sets Mara's minimum health to 0.1 so the healing threshold in OnHit is
    /// reached first.
    /// </summary>
    public void Phase1()
    {
        Script.actor.enableActor(false, "mara_demonic");

        Script.fx.spawnFXOnActor("fx_crucible_shield_spawner", "ch6_cmv_crucible", "fx_crucible_shield");
        Script.fx.spawnFXOnActor("fx_crucible_shield_middle_spawner", "ch6_cmv_crucible", "fx_crucible_shield_middle");
        Script.fx.spawnFXOnActor("fx_crucible_shield_outer_spawner", "ch6_cmv_crucible", "fx_crucible_shield_outer");

        ch6_mara_bossfight.Phase = 1;
        _canSummonDemons = true;

        Script.actor.setActorMinimumHealthPercentage("ch6_mara", 0.1f);
        Script.actor.makeHostile("ch6_mara", true);
    }

    /// <summary>
    /// The timeline runs 0.5 s to the first effect, 8 s to the fade-out, 6 s of fading, then 1 s
    /// each for the fade to black, the teleport under black, and the fade back, about 17.5 s in
    /// total. Player input stays off the whole time and is restored just before the dialogue.
    /// </summary>
    IEnumerator _DeathScene()
    {
        m_isHealing = false;

        Game.player.SetIgnoreInput(true);

        ch6_mara_bossfight.Instance.KillSpawns();

        _summonDemonTimer = 20f; // Delay demons

        // The quest is marked finished before any waits, so it is set even if the sequence is
        // interrupted.
        Script.quest.setQuestFinishedNoMessage("main6_8", 9);

        Script.camera.cameraTransition("mara_demonic", 1.0f, 15.0f, 1.0f, 0.05f, true, true, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        AIController mara = Script.actor.getActor("mara_demonic") as AIController;
        // The demonic form is turned to a fixed direction so the camera shot frames her the same
        // way every time.
        mara.Face2D(new Vector3(-0.9913721f, 0f, 0.1310782f));

        yield return new WaitForSeconds(0.5f);

        FX.Spawn(onDeathInitial, m_actor.GetBodyMarker(Actor.BodyMarker.Pivot).position, Quaternion.identity);

        yield return new WaitForSeconds(8f);

        Script.actor.fadeOut(m_actor, 6f);
        FX.Spawn(onDeathFade, m_actor.GetBodyMarker(Actor.BodyMarker.Pivot).position, Quaternion.identity);

        yield return new WaitForSeconds(6f);
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0f, 1f);

        yield return new WaitForSeconds(1f);
        Script.actor.actorTeleport(Game.player, "ch6_umbra_final_cs_helper");
        Script.camera.cameraFollowPlayer();

        yield return new WaitForSeconds(1f);
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0f, 1f);

        yield return new WaitForSeconds(1f);
        Game.player.SetIgnoreInput(false);

        MusicPlayer.Play("common");

        ScriptShadows.enable_save();
        Script.dialogue.startDialogue("dialogue_mara_death", true, true);
    }

    void FadedOutMaraDeath()
    {
        // The camera follows this actor's body centre, and the demonic form snaps to the same
        // fixed facing that _DeathScene turns her to gradually.
        Script.camera.cameraFollowRaw(m_actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).gameObject, 0f, 10f, 1f, -45f);
        AIController mara = Script.actor.getActor("mara_demonic") as AIController;
        mara.Face2DInstantly(new Vector3(-0.9913721f, 0f, 0.1310782f));
    }
}
