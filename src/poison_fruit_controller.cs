/*
 * Runs a trap that, once set off, plays a grow animation and casts a skill after `delay` seconds.
 * SetActiveTimer disables the sphere collider, and Update turns it back on when the arm timer runs
 * out. While that timer is pending, touches are ignored. A touch by an actor in the attack mask
 * sets it off with that actor as the target. SetTimeToLive can also make it go off with no target.
 * Both paths call Prepare, which schedules Explode. Explode casts a copy of the skill and may
 * remove the object.
 */
using UnityEngine;

public class poison_fruit_controller : ObjectScript
{
	public ActiveRPGSkill skill;
	public bool	destroyOnExplosion = true;
	public float delay;
	public FX prepareFX;
	public Transform prepareFXPoint;
	
	private bool m_exploded;
	private FX m_prepareFX;
	private Actor m_castTarget;
	private Animator m_animator;
	private float m_activateTimer = 0f;
	/// <summary>
	/// A negative value means no lifetime. Update counts it down only while it is positive.
	/// </summary>
	private float m_timeToLive = -1f;
	
	// Use this for initialization
	public override void Awake()
	{
		base.Awake();

		m_animator = GetComponentInChildren<Animator>();
	}

	// Update is called once per frame
	void Update ()
	{
		if (m_activateTimer > 0f)
		{
			m_activateTimer -= Time.deltaTime;
			if (m_activateTimer <= 0f)
			{
                GetComponent<SphereCollider>().enabled = true;
			}
		}
		if(m_timeToLive > 0f)
		{
			m_timeToLive -= Time.deltaTime;
			// Checking m_exploded stops a second Prepare when a touch has already set the fruit
			// off before the lifetime ends.
			if (m_timeToLive <= 0f && !m_exploded)
			{
				m_exploded = true;
				m_castTarget = null;
				Prepare();
			}
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (m_exploded || m_activateTimer > 0f)
			return;
			
		var a = col.gameObject.GetComponent<RPGActor>();
		if (a && UnityUtils.IsInLayer(a.gameObject.layer, m_object.attackMask))
		{
			m_exploded = true;
			m_castTarget = a;
			Prepare();
		}
	}
	
	public void OnSpawn()
	{
		m_exploded = false;
		m_castTarget = null;
		m_activateTimer = 0f;
		m_timeToLive = -1f;
	}
	
	public void RandomizeIdle()
	{
		// The integer overload of Random.Range excludes its upper bound, so idle_index is 1 to 4.
		m_animator.SetInteger("idle_index", Random.Range(1,5));
	}
	
	public void Prepare()
	{
		// The effect is spawned at most once per explosion, because Explode clears the reference
		// after fading it out.
		if (prepareFX != null && m_prepareFX == null)
		{
			m_prepareFX = FX.Spawn(prepareFX,
									prepareFXPoint != null? prepareFXPoint : transform,
									true,
									true).GetComponent<FX>();
		}

		if (m_animator)
		{
			m_animator.SetTrigger("grow");
		}

		Invoke("Explode", delay);
	}
	
	public void SetActiveTimer(float time)
	{
		m_activateTimer = time;
		GetComponent<SphereCollider>().enabled = false;
	}
	
	public void SetTimeToLive(float time)
	{
		m_timeToLive = time;
	}

	void Explode()
	{
		if (m_prepareFX)
		{
			m_prepareFX.FadeOut(FX.ComponentMask.All, 3f);
			m_prepareFX = null;
		}

		_DoExplode();
	}

	void _DoExplode()
	{
		CastSkill();
		if (destroyOnExplosion)
		{
			m_object.Kill(null);
			m_object.RemoveFromScene();
		}
	}
	
	void CastSkill()
	{
		if (skill == null)
		{
			return;
		}
		
		GameObject inst_fireball = (GameObject)Instantiate(skill.gameObject, transform.position, transform.rotation);
		if (inst_fireball)
		{
			inst_fireball.name = string.Format("Skill ({0}) [by: {1}] [to: {2}]", skill.name, name, m_castTarget != null ? m_castTarget.name : "<nothing>");
			
			var fb = inst_fireball.GetComponent<ActiveRPGSkill>();
			// The spawned skill uses this object's attack mask, not the targets set on the skill
			// prefab.
			fb.overrideAttack = m_object.attackMask;
			fb.Cast(m_object, null);
		}
	}
	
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
