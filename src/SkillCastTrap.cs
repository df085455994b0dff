/*
 * Casts a new copy of shootSkill from the trap's position and rotation each time a random interval
 * passes. It keeps its own timer instead of TrapBase's attack timer. When requireTrigger is set,
 * it only counts while an attackMask actor is inside the trigger.
 */
using UnityEngine;

public sealed class SkillCastTrap : TrapBase
{
	public RPGSkill shootSkill;

	public float initialDelay;

	public bool requireTrigger;

	private float m_timer;

	private float m_interval;

	private bool m_enabled = true;

	public override void Start()
	{
		base.Start();
		m_timer = 0f;
		// The first interval includes initialDelay. For example, a roll of 3 with initialDelay 1.5
		// gives the first cast at 4.5 s.
		m_interval = Random.Range(attackInterval.x, attackInterval.y) + initialDelay;
		if (requireTrigger)
		{
			// A trap that needs a trigger stays idle until OnTriggerStay enables it.
			m_enabled = false;
		}
	}

	public override void Update()
	{
		base.Update();
		if (m_enabled)
		{
			m_timer += Time.deltaTime;
			// Later intervals are rolled without initialDelay.
			if (m_timer > m_interval)
			{
				m_timer = 0f;
				m_interval = Random.Range(attackInterval.x, attackInterval.y);
				// Each cast makes a new object with Instantiate, and this trap is passed as the
				// caster.
				GameObject gameObject = Object.Instantiate(shootSkill.gameObject, base.transform.position, base.transform.rotation);
				RPGSkill component = gameObject.GetComponent<RPGSkill>();
				component.Cast(this, null);
			}
		}
	}

	public void OnTriggerStay(Collider col)
	{
		RPGActor component = col.gameObject.GetComponent<RPGActor>();
		if (component && UnityUtils.IsInLayer(component.gameObject.layer, attackMask))
		{
			if (!m_enabled)
			{
				// Only on the change from disabled to enabled, the timer is set to m_interval
				// minus initialDelay, so the next cast comes initialDelay seconds later. With an
				// interval of 4.5 and a delay of 1.5 the timer becomes 3.
				m_timer = m_interval - initialDelay;
			}
			m_enabled = true;
		}
	}

	public void OnTriggerExit(Collider col)
	{
		RPGActor component = col.gameObject.GetComponent<RPGActor>();
		if (component && UnityUtils.IsInLayer(component.gameObject.layer, attackMask))
		{
			// Any matching actor that leaves disables casting, even if other matching actors are
			// still inside.
			m_enabled = false;
		}
	}

	/// <summary>
	/// Every resistance and every per-level resistance of this trap is 0.
	/// </summary>
	public override float _bluntResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _bluntResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _slashResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _slashResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _pierceResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _pierceResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _fireResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _fireResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _iceResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _iceResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _lightningResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _lightningResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _earthResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _earthResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _poisonResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _poisonResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _darkResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _darkResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}

	public override float _divineResistance
	{
		get
		{
			return 0f;
		}
	}

	public override float _divineResistancePerLevel
	{
		get
		{
			return 0f;
		}
	}
}
