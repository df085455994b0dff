/*
 * A trap that, once triggered, damages each qualifying actor inside its collider once per
 * hitInterval until it hides again. With a separate trigger component assigned, a collider staying
 * in it fires the trap and one leaving it hides the trap. With none, Update fires it when
 * m_currentTime reaches the base class's m_currentInterval and hides it after a randomized
 * attackDuration. While triggered, OnTriggerStay registers actors, OnTriggerExit drops them, and
 * _UpdateHits ticks each actor's timer and calls _OnHit. _Hide resets the clock, fades the FX and
 * clears every registration, while Stick can hold the trap triggered.
 */
using System.Collections.Generic;
using UnityEngine;
using Lean;

public sealed class ContinualTrap : TrapBase
{
    /// <summary>
    /// When assigned, its stay and exit events drive triggering and hiding and attackDuration no
    /// longer ends an attack; when null, Update's timer does both.
    /// </summary>
    public TriggerCollisionDelegate trigger;

    public FX activeFX;
    public FX initialFX;
    public Transform activeFXPoint;

    /// <summary>
    /// Rolled in Start and again on every _Hide, so each timed attack lasts a fresh random length.
    /// </summary>
    public RandomFloat attackDuration = new RandomFloat(1.0f, 5.0f);
    /// <summary>
    /// Seconds between hits on one actor; a new actor's timer starts at 0, so its first hit lands
    /// one full interval after it is registered.
    /// </summary>
    public float hitInterval = 1.0f;
    /// <summary>
    /// Window, counted from the moment of triggering, in which newly registered actors also raise
    /// onTrapInitialHit.
    /// </summary>
    public float initialPhaseDuration = 0.2f;

    public delegate void OnTrapHit(ContinualTrap trap, Actor target);
    public OnTrapHit onTrapInitialHit;
    public OnTrapHit onTrapHit;

    /// <summary>
    /// Starts true, so the trap runs without an Activate call; Deactivate clears it and Update then
    /// does nothing.
    /// </summary>
    private bool m_active = true;
    private FX m_activeFX;
    private FX m_initialFX;

    /// <summary>
    /// Counts idle time before a timed trigger and active time after one; _DoTrigger and _Hide both
    /// reset it to 0.
    /// </summary>
    private float m_currentTime = 0.0f;
    private bool m_triggered = false;
    /// <summary>
    /// While set, an attack outlasts attackDuration and ignores trigger exits; Stick sets it and
    /// Activate or Deactivate clear it.
    /// </summary>
    private bool m_stuck = false;

    private Animator m_animator;

    private class HitStatus
    {
        public RPGActor actor;
        public float interval;
    }

    /// <summary>
    /// The set answers membership and the list holds the timers; both are added to, removed from
    /// and cleared together, so each actor has at most one entry.
    /// </summary>
    private HashSet<RPGActor> m_hitActors = new HashSet<RPGActor>();
    private List<HitStatus> m_hitStatus = new List<HitStatus>();

    public override void Start()
    {
        base.Start();

        attackDuration.Randomize();
        LeanPool.Preload(activeFX, 8);

        if (trigger)
        {
            trigger.onTriggerStayDelegate += this._OnTriggerStayDelegated;
            trigger.onTriggerExitDelegate += this._OnTriggerExitDelegated;
        }

        m_animator = GetComponentInChildren<Animator>();
    }

    public override void Update()
    {
        base.Update();
        if (m_active)
        {
            m_currentTime += Time.deltaTime;
            if (m_triggered == false)
            {
                if (trigger == null)
                {
                    // Example: attackInterval of (1, 3) might roll 2.0, so the trap fires 2
                    // seconds after the last reset; the next interval is rolled before _DoTrigger
                    // resets the clock.
                    if (m_currentTime >= m_currentInterval)
                    {
                        m_currentInterval = UnityEngine.Random.Range(attackInterval.x, attackInterval.y);
                        this._DoTrigger();
                    }
                }
            }
            else
            {
                if (trigger == null)
                {
                    // Past the rolled duration the trap hides, unless it is stuck, in which case
                    // it keeps hitting.
                    if (m_currentTime >= attackDuration.value)
                    {
                        if (m_stuck == false)
                        {
                            this._Hide();
                        }
                        else
                        {
                            this._UpdateHits();
                        }
                    }
                    else
                    {
                        this._UpdateHits();
                    }
                }
                else
                {
                    // With a trigger component, duration is ignored and only an exit, Stick(false)
                    // or Deactivate ends the attack.
                    this._UpdateHits();
                }
            }
        }
    }

    public void OnTriggerStay(Collider col)
    {
        // Actors register only while triggered; because Unity sends this every physics step, an
        // actor already standing inside is picked up on the first step after triggering.
        if (m_triggered == true)
        {
            RPGActor actor = col.gameObject.GetComponent<RPGActor>();
            if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
            {
                if (!m_hitActors.Contains(actor))
                {
                    HitStatus status = new HitStatus();
                    status.actor = actor;
                    status.interval = 0.0f;
                    m_hitStatus.Add(status);
                    m_hitActors.Add(actor);
                    // Example: with initialPhaseDuration 0.2, an actor registered 0.15 seconds
                    // after triggering raises onTrapInitialHit and one registered at 0.3 does not;
                    // neither is damaged here.
                    if (m_currentTime < this.initialPhaseDuration)
                    {
                        if (onTrapInitialHit != null)
                        {
                            onTrapInitialHit(this, actor);
                        }
                    }
                }
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        // Not gated on m_triggered, so an exit always drops the actor's registration.
        RPGActor actor = col.gameObject.GetComponent<RPGActor>();
        if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
        {
            for (int i = 0; i < m_hitStatus.Count; ++i)
            {
                if (m_hitStatus[i].actor == actor)
                {
                    m_hitStatus.RemoveAt(i);
                    break;
                }
            }
            m_hitActors.Remove(actor);
        }
    }

    void _OnTriggerStayDelegated(Collider col)
    {
        // Any collider in the trigger fires the trap; no actor or layer check is made on this
        // path.
        if (m_triggered == false)
        {
            this._DoTrigger();
        }
    }

    void _OnTriggerExitDelegated(Collider col)
    {
        if (m_triggered == true && m_stuck == false)
        {
            this._Hide();
        }
    }

    private void _DoTrigger()
    {
        // Repeat calls while triggered do nothing, so stay events every frame cannot restart the
        // clock or respawn FX.
        if (m_triggered == true)
        {
            return;
        }
        // Resetting here makes attackDuration and initialPhaseDuration count from this trigger.
        m_currentTime = 0.0f;
        m_triggered = true;

        if (activeFX)
        {
            // Unity's bool conversion also treats a destroyed FX as absent, so a fresh one is
            // spawned.
            if (m_activeFX == false)
            {
                Transform spawnTransform = (activeFXPoint == null) ? transform : activeFXPoint;
                m_activeFX = FX.Spawn(activeFX, spawnTransform, true, true).GetComponent< FX>();
            }
        }

        if (initialFX)
        {
            if (m_initialFX == false)
            {
                Transform spawnTransform = (activeFXPoint == null) ? transform : activeFXPoint;
                m_initialFX = FX.Spawn(initialFX, spawnTransform, true, true).GetComponent<FX>();
            }
        }

        if (m_animator)
        {
            m_animator.SetTrigger("activate");
        }
    }

    private void _UpdateHits()
    {
        // Example: hitInterval 1.0 at 0.02 seconds per frame hits each actor every 50 frames; the
        // timer is set to 0 rather than reduced, so the hitting frame's overshoot is dropped.
        foreach (var status in m_hitStatus)
        {
            status.interval += Time.deltaTime;
            if (status.interval >= hitInterval)
            {
                status.interval = 0.0f;
                this._OnHit(status.actor);
            }
        }
    }

    public void Activate()
    {
        // Re-enables Update but does not trigger; clearing m_stuck lets the next duration or exit
        // end the attack.
        m_active = true;
        m_stuck = false;
    }

    public void Deactivate()
    {
        m_active = false;
        m_stuck = false;
        this._Hide();
    }

    public void Stick(bool stuck)
    {
        m_stuck = stuck;
        // Sticking triggers the trap if it is idle; unsticking hides it at once, even before
        // attackDuration has elapsed.
        if (m_stuck)
        {
            this._DoTrigger();
        }
        else
        {
            this._Hide();
        }
    }

    private void _Hide()
    {
        // Nothing to undo when not triggered, so the duration is not re-rolled either.
        if (m_triggered == false)
        {
            return;
        }
        m_currentTime = 0.0f;
        attackDuration.Randomize();
        m_triggered = false;

        if (m_activeFX != null)
        {
            // The FX fades over 3 seconds and the reference is dropped so the next trigger spawns
            // a new one.
            m_activeFX.FadeOut(FX.ComponentMask.All, 3.0f);
            m_activeFX = null;
        }

        if (m_initialFX != null)
        {
            m_initialFX.FadeOut(FX.ComponentMask.All, 3.0f);
            m_initialFX = null;
        }

        if (m_animator)
        {
            m_animator.SetTrigger("prepare");
        }

        // Actors must be picked up again by OnTriggerStay after the next trigger.
        m_hitStatus.Clear();
        m_hitActors.Clear();
    }

    private void _OnPreparingFinished()
    {

    }

    private void _OnActiveFinished()
    {

    }

    private void _OnHit(Actor a)
    {
        // Trap hits never miss, cannot be blocked or returned, and use the main-hand damage and
        // element types.
        DamageConfig config = new DamageConfig();
        config.hitAnimation = true;
        config.source = DamageSource.Attack;
        config.damageType = this.damageTypeMainhand;
        config.elementType = this.elementTypeMainhand;
        config.noMiss = true;
        config.canBeBlocked = false;
        config.canBeReturned = false;

        float damage = this.GetDamage(false);

        a.DealDamage(damage, gameObject, config);

        if (onTrapHit != null)
        {
            onTrapHit(this, a);
        }

    }

    #region Resistances
    /// <summary>
    /// All twenty resistance overrides in this region return 0.
    /// </summary>
    public override float _bluntResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _bluntResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _slashResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _slashResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _pierceResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _pierceResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _fireResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _fireResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _iceResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _iceResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _lightningResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _lightningResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _earthResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _earthResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _poisonResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _poisonResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _darkResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _darkResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _divineResistance
    {
        get
        {
            return 0.0f;
        }
    }

    public override float _divineResistancePerLevel
    {
        get
        {
            return 0.0f;
        }
    }
    #endregion
}
