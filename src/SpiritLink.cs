/*
 * Links a caster to a target AI so that part of each hit on the target is taken off and dealt to
 * the caster. OnCast applies the effect, hooks the target's damage callback and both actors' death
 * callbacks, and spawns trail and target effects that Update keeps in place. When either actor
 * dies, _CasterDeath unhooks everything and queues removal of the parent skill, which Update
 * carries out. As a registered switchable, the effects fade with the world switch when the caster
 * belongs to the dream world.
 */
using UnityEngine;

public class SpiritLink : SkillScript, brireto.ISwitchable
{
	public bool faceTarget;
	public FX fx;
	public FX fxTarget;
	public RPGEffect effect;

	[Range(0f, 1f)]
	public float linkReduction = 0.5f;

	[Range(0f, 1f)]
	public float distribution = 1f;

	public int pingIndex = -1;

	[Tooltip("Carefully with enabled, onDeath from ActorScript will be called 2x")]
	public bool dieOnTargetDeath;

	AIController m_target;
	FX m_fx;
	FX m_fxTarget;
	/// <summary>
	/// Set by _CasterDeath so that the parent is removed on the next Update rather than inside the
	/// death callback.
	/// </summary>
	bool m_destroyQueued;

	public WorldType switcher
	{
		get { return parent.caster.switcherType; }
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		// A null target or a successful link returns false; a target with no AIController parent
		// returns true.
		if (target == null)
			return false;

		var ai = target.GetComponentInParent<AIController>();
		if (ai)
		{
			m_target = ai;
			ai.AddRPGEffect(effect,caster.gameObject);
			ai.onBeforeDamageDelegate += _DamageAttemptLinked;
			// The same handler serves both deaths, so the link breaks when either side dies.
			ai.onDeathDelegate += _CasterDeath;
			caster.onDeathDelegate += _CasterDeath;
		}
		else return true;

		if (fx)
		{
			m_fx = FX.Spawn(fx, caster.GetBodyMarker(Actor.BodyMarker.ItemA2)).GetComponent<FX>();
			ConnectTrail();
		}

		if (fxTarget)
		{
			m_fxTarget = FX.Spawn(fxTarget, m_target.GetBodyMarker(Actor.BodyMarker.ItemA2)).GetComponent<FX>();
		}

		RegisterSwitchable();

		return false;
	}

	public void Update()
	{
		if (faceTarget && m_target)
		{
			var pc = parent.caster as PawnController;
			pc.Face2D(m_target.transform.position - pc.transform.position);
		}

		ConnectTrail();
		UpdateFxTarget();

		if (m_destroyQueued)
		{
			ScriptedRPGSkill ss = parent as ScriptedRPGSkill;
			ss.HardRemoveFromScene();
			m_destroyQueued = false;
		}
	}
	
	public void OnDestroy()
	{
		RemoveSwitchable();
	}

	void ConnectTrail()
	{
		if (m_fx)
		{
			m_fx.simpleTrail.origin = parent.caster.GetBodyMarker(Actor.BodyMarker.ItemA2);
			m_fx.simpleTrail.target = m_target.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
		}
	}

	void UpdateFxTarget()
	{
		if (m_fxTarget)
		{
			m_fxTarget.transform.position = m_target.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
		}
	}

	void _CasterDeath()
	{
		if (m_fx)
		{
			m_fx.FadeOut();
			m_fx.RemoveFromScene();
			m_fx = null;
		}

		if (m_fxTarget)
		{
			m_fxTarget.FadeOut();
			m_fxTarget.RemoveFromScene();
			m_fxTarget = null;
		}

		m_target.RemoveRPGEffect(effect,parent.caster.gameObject);
		m_target.onBeforeDamageDelegate -= _DamageAttemptLinked;
		m_target.onDeathDelegate -= _CasterDeath;
		parent.caster.onDeathDelegate -= _CasterDeath;
		if (dieOnTargetDeath)
		{
			parent.caster.Kill(null);
		}

		m_destroyQueued = true;
	}

	float _DamageAttemptLinked(float damage, GameObject damager, DamageConfig cfg)
	{
		int effNum = 0;
		// Counts every SpiritLinkRPGEffect on the target, from any source, so several links share
		// the damage.
		foreach (var obj in m_target.effects.Keys)
			foreach (var eff in m_target.effects[obj])
				if (eff.effect is SpiritLinkRPGEffect)
					effNum++;

		// Example: with damage 100, two links and linkReduction 0.5, damage becomes 50 and
		// toAbsorb is 25. With distribution 1 the caster takes 25, and the method returns -25.
		damage /= Mathf.Max(effNum, 1);

		float toAbsorb = damage * linkReduction;

		// The copied config keeps the caster's share from being blocked, returned, missed, pushed,
		// comboed or animated.
		var newCfg = new DamageConfig(cfg);
		newCfg.hitAnimation = false;
		newCfg.canBeBlocked = false;
		newCfg.canBeReturned = false;
		newCfg.canCombo = false;
		newCfg.noMiss = true;
		newCfg.noPush = true;

		if (distribution != 0 && toAbsorb != 0)
			parent.caster.DealDamage(toAbsorb * distribution, damager, newCfg);

		if (m_fx && m_fx.simpleTrail && pingIndex >= 0)
		{
			m_fx.simpleTrail.Ping(pingIndex);
		}
			
		return -toAbsorb;
	}


	#region Interface: brireto.ISwitchable 

	public void SwitchToRealworld()
	{
		// Only a dream-world caster's effects react; they hide in the real world and reappear in
		// the dream world.
		if (switcher == WorldType.DREAMWORLD)
		{
			if (m_fx) m_fx.FadeOut();
			if (m_fxTarget)m_fxTarget.FadeOut();
		}
	}

	public void SwitchToDreamworld()
	{
		if (switcher == WorldType.DREAMWORLD)
		{
			if (m_fx) m_fx.FadeIn();
			if (m_fxTarget)m_fxTarget.FadeIn();
		}
	}

	public void RegisterSwitchable()
	{
		if (Game.Instance != null)
			Game.Instance._AddSwitchableObject(this);
	}

	public void RemoveSwitchable()
	{
		if (Game.Instance != null)
			Game.Instance._RemoveSwitchableObject(this);
	}

	#endregion
}
