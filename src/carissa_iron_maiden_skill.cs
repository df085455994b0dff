/*
 * For a fixed duration the caster fires forward projectiles while its mesh is hidden. OnCast
 * applies a self effect, blocks attacking and, for a player, actor switching, and sets three
 * timers. Update hides the mesh after a delay and fires every blastInterval until the duration
 * runs out. It then calls EndSkill, which undoes those changes and removes the parent skill from
 * the scene. OnHit applies the target effects to whatever each projectile hits.
 */
using UnityEngine;
using Lean;
using UnityEngine.UI;

public class carissa_iron_maiden_skill : SkillScript
{
	public Projectile projectile;

	[Header("Target Effects")]
	public RPGEffect effect;
	public RPGEffect[] effectsBonus;

	[Header("Self Effects")]
	public RPGEffect selfEffect;
	public float duration = 5.0f;
	public float blastInterval = 1.0f;
	public float hideMeshDelay = 1.0f;

	public FX blastFx;
	public FX aiFx;

	private float m_blastTimer;
	private float m_durationTimer;
	private float m_hideMeshDelayTimer;
	private PlayerController _playerCaster;
	private RPGActor _caster;
	private AIController _casterAi;
	/// <summary>
	/// These flags record which global changes OnCast made. If the object is destroyed before
	/// EndSkill clears them, OnDestroy uses them to restore those changes.
	/// </summary>
	private bool m_setDisableAttack;
	private bool m_setDisableSwitch;

	private FX _aiFx;

	private bool _active;

	private void EndSkill()
	{
		if (_playerCaster)
		{
			_playerCaster.playerMeshBase.SetActive(true);
			Game.canSwitchActors = true;
			m_setDisableSwitch = false;
		}
		else
		{
			if (_casterAi && _casterAi.meshBase != null)
				_casterAi.meshBase.SetActive(true);

			if (_casterAi && _casterAi.owner && _casterAi.owner.meshBase != null)
				_casterAi.owner.meshBase.SetActive(true);
		}

		if (_caster)
		{
			_caster.canAttack = true;
			m_setDisableAttack = false;
		}

		if (_casterAi && _casterAi.owner)
		{
			_casterAi.owner.canAttack = true;
		}

		_playerCaster = null;
		_caster = null;
		if (_aiFx)
		{
			_aiFx.FadeOut(FX.ComponentMask.All, 3);
		}

		_active = false;
		var scriptedRPGSkillFrom = parent as ScriptedRPGSkill;
		scriptedRPGSkillFrom.HardRemoveFromScene();
	}

	public void Update()
	{
		if (!_active)
			return;

		if (m_hideMeshDelayTimer > 0)
		{
			m_hideMeshDelayTimer -= Time.deltaTime;

			if (m_hideMeshDelayTimer <= 0)
			{
				if (_playerCaster)
				{
					_playerCaster.playerMeshBase.SetActive(false);
				}
				else
				{
					if (_casterAi && _casterAi.meshBase != null)
						_casterAi.meshBase.SetActive(false);

					if (_casterAi && _casterAi.owner && _casterAi.owner.meshBase != null)
						_casterAi.owner.meshBase.SetActive(false);
				}
			}
		}

		if (m_durationTimer > 0)
		{
			m_durationTimer -= Time.deltaTime;

			if (_casterAi && _casterAi.owner && _aiFx)
				_aiFx.followTransform = _casterAi.gameObject.activeSelf ? _casterAi.transform : _casterAi.owner.transform;

			if (_casterAi && _casterAi.owner && _aiFx)
				_aiFx.transform.forward = _casterAi.gameObject.activeSelf ? _casterAi.transform.forward : _casterAi.owner.transform.forward;

			if (m_blastTimer > 0)
			{
				m_blastTimer -= Time.deltaTime;
				if (m_blastTimer <= 0)
				{
					m_blastTimer = 0;
					if (_caster)
					{
						// The projectile comes from the AI caster, or from its owner when the
						// owner is active. The target mask still comes from _caster.
						Actor tmpActor = _caster;

						if (_casterAi)
							tmpActor = _casterAi;

						if (_casterAi && _casterAi.owner && _casterAi.owner.gameObject.activeSelf)
							tmpActor = _casterAi.owner;

						SpawnProjectile(tmpActor, tmpActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position);
						FX.Spawn(blastFx, tmpActor.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
					}

					// The first blast comes blastInterval after the cast. With the defaults of 5
					// and 1, a projectile fires about every second until the duration runs out.
					m_blastTimer = blastInterval;
				}
			}
		}
		else
		{
			EndSkill();
		}
	}

	public void OnDestroy()
	{
		if (m_setDisableSwitch)
			Game.canSwitchActors = true;

		if (m_setDisableAttack && _caster)
		{
			_caster.canAttack = true;

			if (_casterAi && _casterAi.owner)
			{
				_casterAi.owner.canAttack = true;
			}
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		_caster = caster as RPGActor;
		_playerCaster = caster as PlayerController;
		_casterAi = _caster as AIController;

		// Casters that are not RPGActors get none of the setup below; the method returns at once.
		if (_caster == null)
		{
			return true;
		}

		_caster.AddRPGEffect(selfEffect, caster.gameObject);
		if (_casterAi && _casterAi.owner)
		{
			_casterAi.owner.AddRPGEffect(selfEffect, caster.gameObject);
		}

		if (_caster)
		{
			_caster.canAttack = false;
			m_setDisableAttack = true;
		}

		if (_casterAi && _casterAi.owner)
		{
			_casterAi.owner.canAttack = false;
			m_setDisableAttack = true;
		}

		if (_playerCaster)
		{
			Game.canSwitchActors = false;
			m_setDisableSwitch = true;
		}

		// The mesh hide, the total duration and the blast timing all count down from this moment
		// in Update.
		m_hideMeshDelayTimer = hideMeshDelay;
		m_durationTimer = duration;
		m_blastTimer = blastInterval;

		if (aiFx)
		{
			_aiFx = FX.Spawn(aiFx, caster.transform.position, Quaternion.identity, caster.transform).GetComponent<FX>();
		}

		_active = true;
		return false;
	}

	public override void OnCastEnd()
	{
		base.OnCastEnd();
	}

	private void SpawnProjectile(Actor caster, Vector3 spawnPos)
	{
		var proj = LeanPool.Spawn(projectile, spawnPos, Quaternion.identity) as ForwardProjectile;
		proj.name = "Projectile ironmaiden";
		proj.target = caster.transform;
		proj.launchDirection = caster.transform.forward;
		proj.transform.forward = caster.transform.forward;
		proj.targetMask = _caster.attackMask;
		proj.hitDelegate += OnHit;
		proj.Launch(caster);
	}

	public void OnHit(Projectile proj, GameObject go)
	{
		if (effect)
		{
			var actor = go.GetComponent<Actor>();
			if (actor)
			{
				// When EndSkill has cleared _caster, this skill's own object is passed as the
				// effect source instead.
				actor.AddRPGEffect(effect, _caster ? _caster.gameObject : gameObject);
			}
		}

		if (effectsBonus != null)
		{
			for (int i = 0; i < effectsBonus.Length; i++)
			{
				var actor = go.GetComponent<Actor>();
				// Null entries in effectsBonus are skipped; every other entry is applied to the
				// hit actor.
				if (actor && effectsBonus[i])
				{
					actor.AddRPGEffect(effectsBonus[i], _caster ? _caster.gameObject : gameObject);
				}
			}
		}
	}
}
