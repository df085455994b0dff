/*
 * Drives a spinning trap through a repeating cycle. It speeds up, spins at peak speed for a random
 * time, slows down, then idles with its lasers on, optionally firing a projectile from each origin
 * transform as idle begins. Update only advances while Active is true, and clearing Active sends
 * the cycle back to START with the lasers off. Projectiles come from a pool and carry
 * OnProjectileHit as their hit callback, which gives onHitEffect to an RPGActor they strike. Awake
 * records the tuned speed and timings so that Deserialize can restore them after a load.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpinnerTrapController : ObjectScript {
	public enum SpinnerPhase {
		START,
		PEAK,
		END,
		IDLE
	}

	#region Exposed variables
	/// <summary>
	/// Rotation speed in degrees per second around the up axis, since Rotate receives speed
	/// multiplied by deltaTime.
	/// </summary>
	public int peakSpeed = 180;
	/// <summary>
	/// Minimum and maximum seconds of the PEAK phase; a new length is drawn from this range each
	/// time START finishes.
	/// </summary>
	public Vector2 spinnerPeakTimeSpread = new Vector2(2, 3);
	public float spinnerStartTime = 0.5f;
	/// <summary>
	/// Awake does not capture this, so Deserialize leaves it as it is.
	/// </summary>
	private float spinnerEndTime = 2;
	public float spinnerIdleTime = 0.5f;

	public List<Transform> direction;
	public List<ch4_it4_laser> lasers;
	public int Speed { get; set; }

	public bool shootProjectile;

	[ShowWhenAttribute("shootProjectile", ShowWhenAttribute.Condition.Equals, true)]
	[Header("On hit RPG Effect")]
	public RPGEffect onHitEffect;

	[ShowWhenAttribute("shootProjectile", ShowWhenAttribute.Condition.Equals, true)]
	[Header("Projectile used for shooting")]
	public ForwardProjectile projectile;

    [ShowWhenAttribute("shootProjectile", ShowWhenAttribute.Condition.Equals, true)]
    [Tooltip("Value >= 0 overrides projectile's lifeTime")]
    public float projectileLifeTime = -1;

	public List<Transform> originProjectiles;
	#endregion
	private bool active;
	private SpinnerPhase phase;
	/// <summary>
	/// time counts seconds inside the current phase. The initial spinnerPeakTime of 3 is replaced
	/// before PEAK first runs.
	/// </summary>
	private float time, spinnerPeakTime = 3;

	public bool Active {
		get {
			return active;
		}
		// Disabling resets the cycle and lasers, so the next enable starts from START. Enabling
		// while already active continues where it was.
		set {
			if (!value) {
				time = 0;
				phase = SpinnerPhase.START;

				foreach (ch4_it4_laser l in lasers) {
					l.DisableLaser();
				}
			}

			active = value;
		}
	}

	#region Serialization
	[System.NonSerialized]
	private int _initPeakSpeed;
	[System.NonSerialized]
	private Vector2 _initSpinnerPeakTimeSpread;
	[System.NonSerialized]
	private float _initSpinnerStartTime;
	[System.NonSerialized]
	private float _initSpinnerIdleTime;
	#endregion

	/// <summary>
	/// Captures the values before any save data is applied, for Deserialize to restore.
	/// </summary>
	public override void Awake() {
		base.Awake();
		_initPeakSpeed = peakSpeed;
		_initSpinnerIdleTime = spinnerIdleTime;
		_initSpinnerPeakTimeSpread = spinnerPeakTimeSpread;
		_initSpinnerStartTime = spinnerStartTime;
	}

    // Use this for initialization
    public void Start () {
		base.Start();
		time = 0;
		phase = SpinnerPhase.START;

		foreach (ch4_it4_laser l in lasers) {
			l.DisableLaser();
		}
	}

	// Update is called once per frame
	public void Update () {
		if(!active)
        {
            return;
        }

		time += Time.deltaTime;

		switch(phase) {
			case SpinnerPhase.START:
			{
				if (time < spinnerStartTime)
				{
					// Sine ease-in from 0 up to peakSpeed: with the defaults, at time 0.25 of 0.5
					// the speed is 180 * sin(π/4), about 127.
					float s = peakSpeed * Mathf.Sin(Mathf.PI / 2 * (time / spinnerStartTime));
					gameObject.transform.Rotate(Vector2.up, s * Time.deltaTime);
				}
				else
				{
					// Subtracting the phase length instead of zeroing carries any overshoot from a
					// long frame into the next phase.
					time -= spinnerStartTime;
					phase = SpinnerPhase.PEAK;
					spinnerPeakTime = Random.Range(spinnerPeakTimeSpread.x, spinnerPeakTimeSpread.y);
				}
			}
			break;

			case SpinnerPhase.PEAK:
			{
				if (time < spinnerPeakTime)
				{
					gameObject.transform.Rotate(Vector2.up, peakSpeed * Time.deltaTime);
				}
				else
				{
					time -= spinnerPeakTime;
					phase = SpinnerPhase.END;
				}
			}
			break;

			case SpinnerPhase.END:
			{
				if (time < spinnerEndTime)
				{
					// Speed falls tenfold per second: at 1 s it is 18 and near 2 s about 1.8, so
					// the spin stops abruptly when IDLE begins.
					float s = peakSpeed * Mathf.Pow(0.1f, time);
					gameObject.transform.Rotate(Vector2.up, s * Time.deltaTime);
				}
				else
				{
					time -= spinnerEndTime;
					phase = SpinnerPhase.IDLE;

					foreach (ch4_it4_laser l in lasers) {
						l.EnableLaser();
					}

                    // Unity's object test requires the projectile prefab to be assigned and not
                    // destroyed.
                    if (shootProjectile && projectile)
                    {
                        foreach (Transform t in originProjectiles)
                        {
                            Shoot(t);
                        }
                    }
				}
			}
			break;

			case SpinnerPhase.IDLE:
			{
				if (time > spinnerIdleTime)
				{
					time -= spinnerIdleTime;
					phase = SpinnerPhase.START;

					foreach (ch4_it4_laser l in lasers) {
						l.DisableLaser();
					}
				}
			}
			break;
		}
	}

	public virtual void OnProjectileHit(Projectile proj, GameObject go)
    {
		Actor actor = go.GetComponent<Actor>();

		// Looks for the Actor on the hit object first, then on its parents.
		if (actor || (actor = go.GetComponentInParent<Actor>()) != null)
		{
			DamageConfig damageCfg = new DamageConfig();

			damageCfg.hitAnimation = true;
			damageCfg.source = DamageSource.Ranged;
			damageCfg.damageType = RPGActor.DamageType.Magic;
			damageCfg.elementType = RPGActor.ElementType.Fire;
			damageCfg.noMiss = true;
			damageCfg.canBeBlocked = false;
			damageCfg.projectile = proj;
			damageCfg.ray.direction = proj.transform.forward;
			damageCfg.ray.origin = proj.transform.position;

			RPGActor rpgActor = actor as RPGActor;

			if (onHitEffect != null && rpgActor != null && proj != null)
			{
				rpgActor.AddRPGEffect(onHitEffect, proj.gameObject);
			}
        }
	}

	public void Shoot(Transform transformDirection)
    {
		#region Shoot
		// No shot is fired during a dialogue or cutscene.
		if (Script.dialogue.isDialogue || Script.cutscene.isCutscene)
			return;

		// The instance is pooled, so every setting below is assigned again on each shot.
		ForwardProjectile p = Lean.LeanPool.Spawn(projectile, transformDirection.position, Quaternion.identity);
		p.name = string.Format("Projectile (script) - ({0}_{1})", gameObject.name, transformDirection.gameObject.name);

		p.hitRadius = 1.0f;
		p.launchDirection = transformDirection.forward;
		p.transform.forward = transformDirection.forward;
		p.passthrough = false;

        // Only a positive value replaces the prefab's lifeTime; zero or the default -1 keeps it.
        if (projectileLifeTime > 0.0f)
        {
            p.lifeTime = projectileLifeTime;
        }

		p.hitDelegate += new Projectile.HitDelegate(OnProjectileHit);

		// An attackMask of 0 keeps the projectile's own targetMask.
		if (m_object.attackMask != 0)
			p.targetMask = m_object.attackMask;

		p.Launch();
		#endregion
	}

	/// <summary>
	/// After base loading, the captured values overwrite the tuning fields, so saved data cannot
	/// change them.
	/// </summary>
	public override bool Deserialize(ref SaveList data) {
		bool res = base.Deserialize(ref data);
		
		peakSpeed = _initPeakSpeed;
		spinnerIdleTime = _initSpinnerIdleTime;
		spinnerPeakTimeSpread = _initSpinnerPeakTimeSpread;
		spinnerStartTime = _initSpinnerStartTime;

		return res;
	}

    /// <summary>
    /// The trap ignores hits, death and interaction.
    /// </summary>
    public override void OnHit(float damage)
    {
        
    }

    public override void OnDeath()
    {
        
    }

    public override void OnInteract()
    {
        
    }
}
