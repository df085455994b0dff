/*
 * A one-shot trap that prepares in Start when explodeOnSpawn is set, or when a qualifying actor
 * enters its collider once the base attack timer reaches attackInterval.x. Prepare plays the
 * prepare trigger and FX and schedules Explode after delay. Explode fades that FX and either
 * spawns a wreck and waits for its onDestroyed event or explodes at once. _DoExplode casts a fresh
 * instance of skill with the trap as caster and, when destroyOnExplosion is set, kills and removes
 * the trap. m_isActive keeps repeated entries from rescheduling the explosion, and OnSpawn clears
 * the per-instance state.
 */
using UnityEngine;

public sealed class ExplosionTrap : TrapBase
{
    public ActiveRPGSkill skill;

    /// <summary>
    /// Seconds between Prepare and the Explode call.
    /// </summary>
    public float delay;
    public bool destroyOnExplosion = true;
    public bool explodeOnSpawn;

    public FX prepareFX;
    public Transform prepareFXPoint;

    public WreckSpawner wreck;
    public Transform wreckFXPoint;

    /// <summary>
    /// Set by Prepare and cleared only at the end of CastSkill, which returns early when skill is
    /// null, so in that case it stays set until OnSpawn.
    /// </summary>
    private bool m_isActive;

    private FX m_prepareFX;
    /// <summary>
    /// The spawned wreck instance; non-null while the explosion waits for it to be destroyed.
    /// </summary>
    private WreckSpawner m_wreck;

    public override void Start()
    {
        base.Start();

        if (explodeOnSpawn)
        {
            this.Prepare();
        }
    }

    public override void OnSpawn()
    {
        base.OnSpawn();

        m_isActive = false;
        m_wreck = null;
        m_prepareFX = null;
    }

    public override void Update()
    {
        base.Update();
    }

    private void OnTriggerEnter(Collider col)
    {
        RPGActor actor = col.gameObject.GetComponent<RPGActor>();
        if (actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
        {
            // Example: with attackInterval.x at 2, an actor entering while m_attackTimer is 1.5 is
            // ignored.
            if (m_attackTimer >= attackInterval.x)
            {
                this.Prepare();
            }
        }
    }

    private void OnTriggerStay(Collider col)
    {
    }

    private void OnTriggerExit(Collider col)
    {
    }

    public void Prepare()
    {
        // Further entries during the countdown do nothing, so the delay is not restarted.
        if (m_isActive)
        {
            return;
        }

        if (bwu)
        {
            bwu.SetTrigger("prepare");
        }

        m_isActive = true;

        if (prepareFX != null && m_prepareFX == null)
        {
            Transform spawnPoint = (prepareFXPoint != null) ? prepareFXPoint : transform;
            m_prepareFX = FX.Spawn(prepareFX, spawnPoint, true, true).GetComponent<FX>();
        }

        // Invoke finds the method by its name string, so renaming Explode breaks this without a
        // compile error.
        base.Invoke("Explode", delay);
    }

    private void _WreckDestroyed(GameObject go)
    {
        // Unsubscribed first so this callback runs only once for this wreck.
        m_wreck.onDestroyed -= this._WreckDestroyed;
        m_wreck = null;
        this._DoExplode();
    }

    private void Explode()
    {
        if (m_prepareFX)
        {
            m_prepareFX.FadeOut(FX.ComponentMask.All, 3.0f);
            m_prepareFX = null;
        }

        // When no wreck prefab is set, or a wreck is already pending, this explodes at once
        // instead of spawning another.
        if (wreck != null && m_wreck == null)
        {
            Transform spawnPoint = (wreckFXPoint != null) ? wreckFXPoint : transform;
            m_wreck = GameObject.Instantiate(wreck.gameObject, spawnPoint.position, spawnPoint.rotation).GetComponent<WreckSpawner>();
            m_wreck.onDestroyed += this._WreckDestroyed;
        }
        else
        {
            this._DoExplode();
        }
    }

    private void _DoExplode()
    {
        this.CastSkill();
        if (destroyOnExplosion)
        {
            this.Kill(null);
            this.RemoveFromScene();
        }
    }

    private void CastSkill()
    {
        if (skill == null)
        {
            return;
        }

        m_castSkill = skill;
        // The skill is a new instance placed at the trap's position and rotation and cast with the
        // trap as caster.
        GameObject go = GameObject.Instantiate(m_castSkill.gameObject, transform.position, transform.rotation);
        if (go)
        {
            // The name records skill, trap and the base class's m_castTarget, or "<nothing>" when
            // that is null.
            go.name = string.Format("Skill ({0}) [by: {1}] [to: {2}]", m_castSkill.name, this.name, (m_castTarget != null ? m_castTarget.name : "<nothing>"));
            ActiveRPGSkill castSkill = go.GetComponent< ActiveRPGSkill>();
            castSkill.Cast(this, null);
        }

        m_isActive = false;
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
