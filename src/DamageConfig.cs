/*
 * Holds the settings for one damage event: flags packed into a uint, plus damage type, element,
 * direction, multipliers and lifesteal overrides. Each bool property reads or writes one bit of
 * `flags` through `_SetFlag` and `_HasFlag`, so the field and the properties always agree. New
 * instances start from default flags, `light` clears the reaction flags, and the copy constructor
 * duplicates every field of another instance.
 */
using UnityEngine;

public class DamageConfig
{
	/// <summary>
	/// Each member is a single bit, so any mix of them fits in `flags` without overlap.
	/// </summary>
	public enum DamageConfigFlag : uint
	{
		None = 0u,
		HitAnimation = 1u,
		HitEffect = 2u,
		NoMiss = 4u,
		CanCombo = 8u,
		NoBlood = 0x10u,
		CanBeBlocked = 0x20u,
		IsContinual = 0x40u,
		ForceCritical = 0x80u,
		CanBeReturned = 0x100u,
		NoPush = 0x200u,
		MP_OverridePeerPlayerDamage = 0x400u,
		NoDeathEffects = 0x800u,
		ApplyVisualEffectOnDeath = 0x1000u,
		IgnoreImmunities = 0x2000u,
		CanOmitRagdoll = 0x4000u,
		DamageFromPeer = 0x8000u,
		CanBeDamageChained = 0x10000u
	}

	/// <summary>
	/// 16683 is 0x412B, which sets HitAnimation, HitEffect, CanCombo, CanBeBlocked, CanBeReturned
	/// and CanOmitRagdoll and leaves the rest clear.
	/// </summary>
	public uint flags = 16683u;

	public int angle;

	public RPGActor.DamageType damageType;

	public RPGActor.ElementType elementType;

	public RPGActor.DamageAttribute damageAttribute;

	public Ray ray = default(Ray);

	public float finalDamageMultiplier = 1f;

	public float velocity;

	public DamageSource source;

	public VisualEffectType visualEffect;

	public float damageMultiplierDamage;

	public Projectile projectile;

	[HideInInspector]
	public float finalDamageDoneOut;

	public int forcedLifestealChance;

	public int forcedLifestealPercentage;

	/// <summary>
	/// One instance created once and shared by every reader, unlike `light`, which builds a new
	/// object on each access.
	/// </summary>
	public static DamageConfig none = new DamageConfig();

	/// <summary>
	/// Starting from the defaults 0x412B, this clears four bits and sets NoPush, giving 0x4208:
	/// only CanCombo, NoPush and CanOmitRagdoll remain.
	/// </summary>
	public static DamageConfig light
	{
		get
		{
			DamageConfig damageConfig = new DamageConfig();
			damageConfig.hitAnimation = false;
			damageConfig.hitEffect = false;
			damageConfig.noPush = true;
			damageConfig.canBeBlocked = false;
			damageConfig.canBeReturned = false;
			return damageConfig;
		}
	}

	public bool hitAnimation
	{
		get
		{
			return _HasFlag(DamageConfigFlag.HitAnimation);
		}
		set
		{
			_SetFlag(DamageConfigFlag.HitAnimation, value);
		}
	}

	public bool hitEffect
	{
		get
		{
			return _HasFlag(DamageConfigFlag.HitEffect);
		}
		set
		{
			_SetFlag(DamageConfigFlag.HitEffect, value);
		}
	}

	public bool chainDamage
	{
		get
		{
			return _HasFlag(DamageConfigFlag.CanBeDamageChained);
		}
		set
		{
			_SetFlag(DamageConfigFlag.CanBeDamageChained, value);
		}
	}

	public bool noMiss
	{
		get
		{
			return _HasFlag(DamageConfigFlag.NoMiss);
		}
		set
		{
			_SetFlag(DamageConfigFlag.NoMiss, value);
		}
	}

	public bool canCombo
	{
		get
		{
			return _HasFlag(DamageConfigFlag.CanCombo);
		}
		set
		{
			_SetFlag(DamageConfigFlag.CanCombo, value);
		}
	}

	public bool noBlood
	{
		get
		{
			return _HasFlag(DamageConfigFlag.NoBlood);
		}
		set
		{
			_SetFlag(DamageConfigFlag.NoBlood, value);
		}
	}

	public bool canBeBlocked
	{
		get
		{
			return _HasFlag(DamageConfigFlag.CanBeBlocked);
		}
		set
		{
			_SetFlag(DamageConfigFlag.CanBeBlocked, value);
		}
	}

	public bool isContinual
	{
		get
		{
			return _HasFlag(DamageConfigFlag.IsContinual);
		}
		set
		{
			_SetFlag(DamageConfigFlag.IsContinual, value);
		}
	}

	public bool forceCritical
	{
		get
		{
			return _HasFlag(DamageConfigFlag.ForceCritical);
		}
		set
		{
			_SetFlag(DamageConfigFlag.ForceCritical, value);
		}
	}

	public bool canBeReturned
	{
		get
		{
			return _HasFlag(DamageConfigFlag.CanBeReturned);
		}
		set
		{
			_SetFlag(DamageConfigFlag.CanBeReturned, value);
		}
	}

	public bool noPush
	{
		get
		{
			return _HasFlag(DamageConfigFlag.NoPush);
		}
		set
		{
			_SetFlag(DamageConfigFlag.NoPush, value);
		}
	}

	public bool mpOverridePeerPlayerDamage
	{
		get
		{
			return _HasFlag(DamageConfigFlag.MP_OverridePeerPlayerDamage);
		}
		set
		{
			_SetFlag(DamageConfigFlag.MP_OverridePeerPlayerDamage, value);
		}
	}

	public bool noDeathEffects
	{
		get
		{
			return _HasFlag(DamageConfigFlag.NoDeathEffects);
		}
		set
		{
			_SetFlag(DamageConfigFlag.NoDeathEffects, value);
		}
	}

	public bool applyVisualEffectOnDeath
	{
		get
		{
			return _HasFlag(DamageConfigFlag.ApplyVisualEffectOnDeath);
		}
		set
		{
			_SetFlag(DamageConfigFlag.ApplyVisualEffectOnDeath, value);
		}
	}

	public bool canOmitRagdoll
	{
		get
		{
			return _HasFlag(DamageConfigFlag.CanOmitRagdoll);
		}
		set
		{
			_SetFlag(DamageConfigFlag.CanOmitRagdoll, value);
		}
	}

	public bool damageFromPeer
	{
		get
		{
			return _HasFlag(DamageConfigFlag.DamageFromPeer);
		}
		set
		{
			_SetFlag(DamageConfigFlag.DamageFromPeer, value);
		}
	}

	/// <summary>
	/// Derived from `source` alone and has no setter, so changing `source` changes this result.
	/// </summary>
	public bool baseAttack
	{
		get
		{
			// True only when the source is Attack or Ranged; any other source gives false.
			if (source != DamageSource.Attack)
			{
				return source == DamageSource.Ranged;
			}
			return true;
		}
	}

	/// <summary>
	/// Setting a bit uses OR and clearing it uses AND with the complement, so no other bit changes.
	/// For example, clearing HitEffect (2) on 0x412B gives 0x4129.
	/// </summary>
	private void _SetFlag(DamageConfigFlag flag, bool present)
	{
		if (present)
		{
			flags |= (uint)flag;
		}
		else
		{
			flags &= ~(uint)flag;
		}
	}

	/// <summary>
	/// Any shared bit counts as present, so passing None (0) always returns false.
	/// </summary>
	private bool _HasFlag(DamageConfigFlag flag)
	{
		return ((uint)flag & flags) != 0;
	}

	public DamageConfig()
	{
	}

	/// <summary>
	/// Passing null leaves every field at its default: flags 16683 and a final multiplier of 1.
	/// </summary>
	public DamageConfig(DamageConfig dmgCfg)
	{
		if (dmgCfg != null)
		{
			flags = dmgCfg.flags;
			angle = dmgCfg.angle;
			damageType = dmgCfg.damageType;
			elementType = dmgCfg.elementType;
			damageAttribute = dmgCfg.damageAttribute;
			ray = dmgCfg.ray;
			source = dmgCfg.source;
			velocity = dmgCfg.velocity;
			finalDamageMultiplier = dmgCfg.finalDamageMultiplier;
			finalDamageDoneOut = dmgCfg.finalDamageDoneOut;
			damageMultiplierDamage = dmgCfg.damageMultiplierDamage;
			// This copies the reference, so both configs point to the same projectile.
			projectile = dmgCfg.projectile;
			visualEffect = dmgCfg.visualEffect;
			forcedLifestealChance = dmgCfg.forcedLifestealChance;
			forcedLifestealPercentage = dmgCfg.forcedLifestealPercentage;
		}
	}
}
