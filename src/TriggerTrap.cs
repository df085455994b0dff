/*
 * Damages every attackMask actor that enters its trigger, using the trap's mainhand damage, with
 * no interval check. The listed colliders can be disabled at start and then switched by index
 * through _MakeColliderActive and _MakeColliderInactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public sealed class TriggerTrap : TrapBase
{
	public List<Collider> colliders = new List<Collider>();

	public bool deactivateCollidersOnStart = true;

	public bool instaKill;

	private NavMeshObstacle m_obstacle;

	private bool m_active;

	public override void Start()
	{
		base.Start();
		m_obstacle = GetComponent<NavMeshObstacle>();
		// When this is set, every listed collider starts disabled, so it stays harmless until
		// switched on by index.
		if (deactivateCollidersOnStart)
		{
			foreach (Collider collider in colliders)
			{
				collider.enabled = false;
			}
		}
	}

	public override void Update()
	{
		base.Update();
	}

	private void OnTriggerEnter(Collider col)
	{
		RPGActor component = col.gameObject.GetComponent<RPGActor>();
		// Every entry deals a hit, so an actor that leaves and comes back is hit again.
		if (component && UnityUtils.IsInLayer(component.gameObject.layer, attackMask))
		{
			_OnHit(component);
		}
	}

	private void _MakeColliderActive(int index)
	{
		// The index must be within the colliders list. Otherwise the List indexer throws
		// ArgumentOutOfRangeException.
		colliders[index].enabled = true;
	}

	private void _MakeColliderInactive(int index)
	{
		colliders[index].enabled = false;
	}

	private void _OnHit(Actor a)
	{
		// The hit plays a hit animation and cannot miss, be blocked or be returned.
		DamageConfig damageConfig = new DamageConfig();
		damageConfig.hitAnimation = true;
		damageConfig.source = DamageSource.Attack;
		damageConfig.damageType = damageTypeMainhand;
		damageConfig.elementType = elementTypeMainhand;
		damageConfig.canBeBlocked = false;
		damageConfig.canBeReturned = false;
		damageConfig.noMiss = true;
		a.DealDamage(GetDamage(false), base.gameObject, damageConfig);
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
