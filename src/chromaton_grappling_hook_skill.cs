/*
 * Fires a hook projectile. Once it hits, the player caster is pulled toward the hit point on the
 * nav mesh, optionally with a chain trail from caster to hook. OnCast spawns the projectile and
 * the trail. OnHit picks the grapple point or aborts. Update moves the caster each frame and ends
 * the pull. OnFinish applies any area effect, fades the FX and removes the parent skill from the
 * scene. _grapPos stays Vector3.zero until a usable point is found.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Lean;
using UnityEngine.AI;

public class chromaton_grappling_hook_skill : SkillScript
{
	public Projectile hookProjectile;
	public FX projectileFX;
	public bool attachFX;

	public float gettingTotargetSpeed = 1;
	public Actor.BodyMarker fxSpawnPlace = Actor.BodyMarker.BodyCenter;

	public RPGEffect effect;

	public float maxDistance = 10.0f;
	public float actorStoppingDistance = 2.0f;

	public RPGEffect effectAoe;
	public float effectAoeRadius;
	public FX effectAoeFx;

	public GameObject line;
	public float lineTilingMultiplierByDistance = 3.14f;

	protected PawnController _pawnCaster;
	protected Actor m_caster;
	protected Actor m_pulledActor;
	protected Projectile m_proj;
	protected SimpleParticleTrail m_spt;
	protected GameObject m_projectileFX;

	protected bool _active;

	protected Vector3 _grapPos;
	protected Vector3 _closestNavMeshGrapPos;
	protected Vector3 _lastPos;
	private float _fallbackTimer;
	private Vector3 _castPos;
	private float _distanceCheckMax;

	public void Update()
	{
		if (!_active)
			return;

		// The pull runs only for the current player; switching away from the caster ends the skill
		// at once.
		if (Game.player != m_caster)
		{
			OnFinish(m_proj);
			_active = false;
			return;
		}

		if (m_spt)
		{
			if (m_proj)
			{
				m_spt.target = m_proj.transform.position;
			}
			else if (_grapPos != Vector3.zero)
			{
				m_spt.target = _grapPos;
			}

			SetChainTiling(m_caster.GetBodyMarker(fxSpawnPlace).position, m_spt.target, m_spt.lineRenderers[0].material);
		}

		if (_grapPos != Vector3.zero)
		{
			var distance = Vector3.Distance(m_caster.transform.position, _closestNavMeshGrapPos);

			var distanceFac = distance / _distanceCheckMax;
			// Mathf.Lerp clamps its factor, so the timer speed runs from 5 per second at the full
			// hit distance down to 1 near the point. For example, 4 units left of 8 gives 3. Pulls
			// that started under 2 units away use a flat 3.
			var distanceFacLerp = Mathf.Lerp(1, 5, distanceFac);

			_fallbackTimer += Time.deltaTime * (_distanceCheckMax < 2 ? 3 : distanceFacLerp);

			// The pull stops when any of these holds: the caster is within actorStoppingDistance,
			// the timer has reached 1, the distance exceeds maxDistance, or the projectile
			// reference is gone.
			if (distance > actorStoppingDistance && _fallbackTimer < 1 && distance < maxDistance && m_proj)
			{
				var dir = _closestNavMeshGrapPos - transform.position;
				dir.y = 0;
				dir.Normalize();

				_pawnCaster.transform.forward = dir;

				// The move starts from the cast position rather than the current one, so
				// _fallbackTimer alone sets how far along the pull is.
				_pawnCaster.transform.position = Vector3.Lerp(_castPos, _closestNavMeshGrapPos, _fallbackTimer);
			}
			else
			{
				if (m_pulledActor && effect)
				{
					m_pulledActor.AddRPGEffect(effect, m_caster.gameObject);
				}

				_grapPos = Vector3.zero;

				OnFinish(m_proj);

				m_pulledActor = null;

				_active = false;

			}

			_lastPos = _pawnCaster.transform.position;
		}
	}

	public void OnDestroy()
	{
		if (m_spt)
		{
			m_spt.FadeOutTrails();
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		m_pulledActor = null;
		m_caster = caster;
		_pawnCaster = m_caster as PawnController;

		_lastPos = caster.transform.position;

		m_proj = SpawnProjectile(caster, caster.GetBodyMarker(fxSpawnPlace).position);

		_castPos = caster.transform.position;

		if (line != null)
		{
			var lineInstance = Instantiate(line, caster.GetBodyMarker(fxSpawnPlace).position, Quaternion.identity);
			var spt = lineInstance.GetComponent<SimpleParticleTrail>();

			spt.duration = 100;
			spt.target = m_proj.transform.position;

			if (attachFX)
			{
				spt.origin = caster.GetBodyMarker(fxSpawnPlace);
			}
			   
			spt.FadeInTrails();

			SetChainTiling(caster.GetBodyMarker(fxSpawnPlace).position, m_proj.transform.position, spt.lineRenderers[0].material);

			m_spt = spt;
		}

		_grapPos = Vector3.zero;
		_closestNavMeshGrapPos = Vector3.zero;

		_fallbackTimer = 0;

		_active = true;

		return false;
	}

	public override void OnCastEnd()
	{
		base.OnCastEnd();
	}

	private Projectile SpawnProjectile(Actor caster, Vector3 spawnPos)
	{
		var proj = LeanPool.Spawn(hookProjectile, spawnPos, Quaternion.identity) as ForwardProjectile;
		proj.name = "Projectile ironclad hook";
		proj.target = caster.transform;
		proj.launchDirection = caster.transform.forward;
		proj.transform.forward = caster.transform.forward;
		proj.targetMask = m_caster.attackMask;
		proj.hitDelegate += OnHit;
		proj.finishedDelegate += OnFinish;
		proj.Launch(caster);

		if (projectileFX)
			m_projectileFX = FX.Spawn(projectileFX, proj.transform.position, Quaternion.LookRotation(caster.transform.forward), proj.transform);

		return proj;
	}

	public void OnHit(Projectile proj, GameObject go)
	{
		m_pulledActor = go.GetComponent<Actor>();

		if (!m_pulledActor)
		{
			m_pulledActor = go.GetComponentInParent<Actor>();
		}

		m_proj = proj;

		// With both callbacks removed, the projectile no longer reaches OnFinish on its own; from
		// here the pull in Update, or an abort below, ends the skill.
		proj.hitDelegate -= OnHit;
		proj.finishedDelegate -= OnFinish;

		NavMeshHit hit;
		if (NavMesh.SamplePosition(proj.transform.position, out hit, 3f, NavMesh.AllAreas))
		{
			_grapPos = hit.position;
			_closestNavMeshGrapPos = UnityUtils.GetClosestPointOnNavMesh(_grapPos);
		}

		// This caster-to-hit distance is the reference Update divides by to scale the pull speed.
		_distanceCheckMax = Vector3.Distance(m_caster.transform.position, proj.transform.position);

		var path = new NavMeshPath();
		if (NavMesh.CalculatePath(m_caster.transform.position, _grapPos, NavMesh.AllAreas, path))
		{
			// A point at least 1.5 units above this object is kept only if a complete nav path
			// reaches it. A failed path calculation also aborts the grapple.
			if ((_grapPos - transform.position).y >= 1.5f)
			{
				if (path.status != NavMeshPathStatus.PathComplete)
				{
					_grapPos = Vector3.zero;
					_closestNavMeshGrapPos = Vector3.zero;
					OnFinish(proj);
				}
			}
		}
		else
		{
			_grapPos = Vector3.zero;
			_closestNavMeshGrapPos = Vector3.zero;
			OnFinish(proj);
		}

		proj.End(proj.transform.position);
	}

	/// <summary>
	/// Turns the player's nav agent off for a frame and back on, then stops its movement one frame
	/// later.
	/// </summary>
	IEnumerator RefreshAgentImpl(PlayerController p)
	{
		p.agent.enabled = false;
		yield return new WaitForEndOfFrame();
		p.agent.enabled = true;

		yield return new WaitForEndOfFrame();
		p.StopMovement(false);
	}

	public void OnFinish(Projectile proj)
	{
		if (m_projectileFX)
		{
			var fx = m_projectileFX.GetComponent<FX>();
			if (fx)
				fx.FadeOut();
		}

		if (proj)
		{
			proj.finishedDelegate -= OnFinish;
			proj.hitDelegate -= OnHit;
		}

		if (Game.player == m_caster)
		{
			m_caster.agent.enabled = true;
		}

		if (effectAoe)
		{
			parent.ApplyEffects(effectAoe, m_caster.transform.position, effectAoeRadius);

			if (effectAoeFx)
			{
				FX.Spawn(effectAoeFx, m_caster.transform.position, Quaternion.identity);
			}
		}

		// The pull moves the transform directly, so the caster is then teleported to where it now
		// stands.
		m_caster.TeleportTo(m_caster.transform.position);

		m_proj = null;
		if (m_spt)
			m_spt.FadeOutTrails();
		m_spt = null;

		var scriptedRPGSkillFrom = parent as ScriptedRPGSkill;
		scriptedRPGSkillFrom.HardRemoveFromScene();
	}

	private void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
	{
		var tilingValue = Vector3.Distance(from, to);
		// The texture repeats once per lineTilingMultiplierByDistance units of chain: with the
		// default 3.14, a 6.28-unit chain tiles twice.
		instancedMaterial.SetTextureScale("_MainTex", new Vector2(tilingValue / lineTilingMultiplierByDistance, 1f));
	}
}
