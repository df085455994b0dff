/*
 * Blade trap that applies an RPG effect to the player or allies standing in it, but only while the
 * blade animation's progress lies inside one of the configured windows. Each hit actor gets a
 * cooldown entry in a timer list; OnTriggerStay skips actors that still have an entry, and Update
 * counts entries down and drops expired ones. The trap registers itself as a world switchable in
 * Start and unregisters in OnDestroy. In the dream world the blade animation is frozen at speed 0
 * and no hits are applied.
 */
using UnityEngine;
using System.Collections.Generic;

public class ch3_dur_blade_trap : Trigger, brireto.ISwitchable {

    public ObjectAnimator bladeAnimator;
    public RPGEffect effect;
    public float delay = 0.5f;
    /// <summary>
    /// Each entry is an inclusive progress range, x to y, that counts as a hit.
    /// </summary>
    public Vector2[] triggerProgress;

    /// <summary>
    /// Actors hit recently, each with the seconds left before it can be hit again.
    /// </summary>
    private List<TrapActorTimer> m_timers = new List<TrapActorTimer>();
    /// <summary>
    /// Expired entries are collected here first so m_timers is not changed while it is being looped
    /// over.
    /// </summary>
    private List<TrapActorTimer> m_timersToRemove = new List<TrapActorTimer>();
    private RPGActor m_tempActor;

    /// <summary>
    /// Pairs an actor with its remaining cooldown in seconds.
    /// </summary>
    private class TrapActorTimer
    {
        public RPGActor actor;
        public float timer;

        public TrapActorTimer(RPGActor actor, float timer)
        {
            this.actor = actor; this.timer = timer;
        }
    }

	public override void Start ()
    {
        base.Start();
        RegisterSwitchable();
        // Starts the blade animation as soon as the trap exists, so its progress is live for the
        // hit check.
        bladeAnimator.PlayAnimation("activate", true);
	}

    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveSwitchable();
    }

	public void Update ()
    {
        // Counts every cooldown down by the frame time and marks the ones that reached zero or
        // below.
        for(int i = 0; i < m_timers.Count; i++)
        {
            m_timers[i].timer -= Time.deltaTime;

            if (m_timers[i].timer <= 0)
            {
                m_timersToRemove.Add(m_timers[i]);
            }
        }

        for(int i = 0; i < m_timersToRemove.Count; i++)
        {
            m_timers.Remove(m_timersToRemove[i]);
        }
        m_timersToRemove.Clear();
	}

    /// <summary>
    /// Runs every physics step while a collider stays inside. An actor is hit at most once per
    /// delay seconds.
    /// </summary>
    public void OnTriggerStay(Collider col)
    {
        if (Game.isDreamworld) { return; }
        if (IsPlayerTag(col) || col.CompareTag("ally"))
    	{
            m_tempActor = col.GetComponent<RPGActor>();
            if(m_tempActor != null && !m_tempActor.isDead)
            {
                // An actor that is still on cooldown is skipped.
                for (int i = 0; i < m_timers.Count; i++)
                {
                    if (m_timers[i].actor == m_tempActor)
                    {
                        return;
                    }
                }

                // progress check
                for (int i = 0; i < triggerProgress.Length; i++)
                {
                    // For example, with a range of (0.2, 0.4) and progress 0.3, the effect is
                    // applied and a 0.5 s cooldown starts; at progress 0.5 nothing happens and the
                    // next physics step checks again.
                    if (bladeAnimator.progress >= triggerProgress[i].x && bladeAnimator.progress <= triggerProgress[i].y)
                    {
                        m_tempActor.AddRPGEffect(effect, gameObject);
                        m_timers.Add(new TrapActorTimer(m_tempActor, delay));
                        // Returns after the first matching range, so overlapping ranges never hit
                        // twice.
                        return;
                    }
                }
            }
		}
    }

    public void SwitchToRealworld()
    {
        bladeAnimator.speed = 1.0f;
    }

    public void SwitchToDreamworld()
    {
        // Speed 0 freezes the blade in the dream world; SwitchToRealworld restores normal speed.
        bladeAnimator.speed = 0.0f;
    }

    public void RegisterSwitchable()
    {
        if (Game.Instance)
        {
            Game.Instance._AddSwitchableObject(this);
        }
    }

    public void RemoveSwitchable()
    {
        if (Game.Instance)
        {
            Game.Instance._RemoveSwitchableObject(this);
        }
    }

    public WorldType switcher
    {
        // BOTH means the trap receives switch calls in either world.
        get { return WorldType.BOTH; }
    }
}
