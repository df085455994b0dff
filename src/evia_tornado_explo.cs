/*
 * Drives a tornado skill object that, once cast, follows the caster or its target for duration
 * seconds. While it runs, it keeps an RPG effect on each attackable actor inside radius and
 * removes the effect when that actor leaves. OnCast resets the per-cast lists and timer, sets the
 * first NavMeshAgent destination and starts TornadoPhysics; Update then does all per-frame work
 * until the timer runs out. Each active frame gathers in-range actors into m_validActors and
 * compares them with m_hitEnemies to add or remove the effect. It also bends phase-following
 * projectiles while the tornado is near the caster and fades the physics strength during the
 * pre-end phase.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using brireto;
using System.Linq;

public class evia_tornado_explo : SkillScript {
	public enum TornadoMovement {
		TowardsPlayer,
		TowardsTarget
	}

	public float duration = 4f;
	public float radius = 2f;

	[Header("Damage rpg effect")]
	public RPGEffect effect;

	[Header("FXs")]
	public FX onHitFx;
	public FX onEndFx;
	public FX onPreEndFx;

	public TornadoMovement tornadoMovement;
	public bool fadeOutChildFxsOnPreEnd;
	public float preEndTime = 3f;

	[ShowWhenAttribute("fadeOutChildFxsOnPreEnd")]
	public FX[] childFxs;
	public LayerMask projectileLayer;

	private Actor m_caster;
	private float m_lifeTimer;
	private bool m_tornadoMoveStarted;
	private Vector3 m_startPosition;
	private NavMeshAgent m_agent;
	private bool m_preEndFxSpawned;
	private float m_distanceToPlayer;

	private List<IPickable> m_hitEnemies = new List<IPickable>();
	private Dictionary<PhaseFollowingProjectile, int> m_phasedProjectiles = new Dictionary<PhaseFollowingProjectile, int>();
	private List<Actor> m_hitActors = new List<Actor>();
	private List<IPickable> m_validActors = new List<IPickable>();
	
	private Transform _target;
	private TornadoPhysics _tornado;

	/// <summary>
	/// Warms the LeanPool with one instance of each assigned FX, so the first spawn during the
	/// skill comes from the pool.
	/// </summary>
	public override void Preload() {
		base.Preload();
		
		if (onHitFx) {
			Lean.LeanPool.Preload(onHitFx, 1);
		}
		
		if (onEndFx) {
			Lean.LeanPool.Preload(onEndFx, 1);
		}

		if (onPreEndFx) {
			Lean.LeanPool.Preload(onPreEndFx, 1);
		}
		
		for (int i = 0; i < childFxs.Length; ++i) {
			if (childFxs[i]) {
				Lean.LeanPool.Preload(childFxs[i], 1);
			}
		}
	}

	public void Update() {
		if (!m_tornadoMoveStarted) {
			return;
		}

		if (m_lifeTimer < duration) {
			m_lifeTimer += Time.deltaTime;

			// target destination
			Vector3 destination = m_caster.transform.position;

			switch (tornadoMovement) {
				case TornadoMovement.TowardsPlayer: {
					// nothing change
					destination = m_caster.transform.position;
					break;
				}
				case TornadoMovement.TowardsTarget: {
					destination = _target ? _target.transform.position : m_caster.transform.position;
					break;
				}
			}



			// The agent only gets a new path when the wanted point is more than 0.5 units from its
			// current destination, so a target that barely moves does not cause a path request
			// every frame. The same check gates the direct MoveTowards fallback used when the
			// agent is off the nav mesh.
			if (Vector3.Distance(m_agent.destination, destination) > 0.5f) {
				if (m_agent.isOnNavMesh) {
					m_agent.SetDestination(destination);
				} else {
					transform.position = Vector3.MoveTowards(transform.position, destination, m_agent.speed * Time.deltaTime);
				}
			}
			
			// With duration 4 and preEndTime 3, the pre-end phase starts once m_lifeTimer passes
			// 1. The flag is only set when onPreEndFx is assigned, so the child FX fade-out also
			// depends on that FX being present.
			if (m_lifeTimer > (duration - preEndTime) && !m_preEndFxSpawned) {
				if (onPreEndFx) {
					m_preEndFxSpawned = true;
					FX.Spawn(onPreEndFx, transform.position, Quaternion.identity);

					if (fadeOutChildFxsOnPreEnd && childFxs != null) {
						for (int i = 0; i < childFxs.Length; ++i) {
							childFxs[i].FadeOut(FX.ComponentMask.All, 3f);
						}
					}
				}
			}
			
			// Collects each actor in Game.Instance.actors whose position is strictly within
			// radius; the Contains check skips duplicates in the source list.
			var numberOfHit = 0;
			var enemies = Game.Instance.actors;
			var actors = new List<IPickable>();

			for (int i = 0; i < enemies.Count; ++i) {
				var enemy = enemies[i];
				
				if (!actors.Contains(enemy) && Vector3.Distance(transform.position, enemy.transform.position) < radius) {
					actors.Add(enemy);
				}
			}
			
			numberOfHit = actors.Count;
			
			for (int i = 0; i < numberOfHit; ++i) {
				if (actors[i] == null) {
					continue;
				}
				
				if (!m_validActors.Contains(actors[i])) {
					m_validActors.Add(actors[i]);
				}
			}

			// for hit effect
			Actor hitActor = null;

			// m_validActors holds only this frame's in-range actors because it is cleared at the
			// end of each active frame. The effect is added once on entry, and only to actors on
			// the parent's attack mask for the caster.
			for (int i = 0; i < m_validActors.Count; ++i) {
				hitActor = m_validActors[i] as Actor;
				if (hitActor == null) {
					continue;
				}

				if(!UnityUtils.IsInLayer(hitActor.gameObject.layer, parent.AttackMask(m_caster))){
					continue;
				}

				// check for enemy is dead 
				// and for not dead enemies
				if (!hitActor.isDead) {
					// check for If the enemies are alive and do not exist in the list, we will add them to the list and apply the RPG effect to them
					if (!m_hitEnemies.Contains(hitActor)) {
						m_hitEnemies.Add(hitActor);

						// for object
						ObjectController objectController = hitActor as ObjectController;
						if (objectController) {
							objectController.AddRPGEffect(effect, m_caster.gameObject);
						}

						// for pawn
						PawnController pawnController = hitActor as PawnController;
						if (pawnController) {
							pawnController.AddRPGEffect(effect, m_caster.gameObject);
						}

						// this is for hit fx
						if (!m_hitActors.Contains(hitActor)) {
							// m_hitActors is never pruned during the skill; it records every actor
							// that received the effect, so the end-of-skill cleanup can remove the
							// effect from all of them.
							m_hitActors.Add(hitActor);
						}

						if (onHitFx) {
							FX.Spawn(onHitFx, hitActor.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
						}
					}
				} else {
					// If enemies that already have the affect become dead, we removed them from the list
					if (m_hitEnemies.Contains(hitActor)) {
						m_hitEnemies.Remove(hitActor);
					}
				}
			}
			
			// Actors still in m_hitEnemies but absent from this frame's m_validActors have left
			// the radius, so their effect is removed and they are dropped. Re-entering later adds
			// the effect again.
			var hitsOutsideOfRadius = m_hitEnemies.Except(m_validActors).ToList();
			foreach (var enemy in hitsOutsideOfRadius) {
				if (enemy != null) {
					(enemy as Actor).RemoveRPGEffect(effect, m_caster.gameObject);
				}
			}
			m_hitEnemies = m_hitEnemies.Except(hitsOutsideOfRadius).ToList();





			// Projectile bending depends on how close the tornado is to the caster, not on where
			// the projectiles are.
			m_distanceToPlayer = Vector3.Distance(transform.position, m_caster.transform.position);

			// with near projectiles (default attack etc)
			if (m_distanceToPlayer < radius) {
				foreach (var proj in Game.Instance.projectiles) {
					// for phase following projectile
					PhaseFollowingProjectile p = proj.Key.GetComponent<PhaseFollowingProjectile>();

					// The first time a matching projectile is seen, its current multiplier is
					// stored as the dictionary value; after that it is forced to the external
					// maximum every frame.
					if (p && m_caster && p.targetMask == m_caster.attackMask && p.canBeAfflictedByExternalSources) {
						if (!m_phasedProjectiles.ContainsKey(p)) {
							m_phasedProjectiles.Add(p, p.moveAroundAngleMultiplier);
						}
						p.moveAroundAngleMultiplier = p.maximumMoveAroundAngleMultiplierExternal;
					}
				}
			} else {
				// When the tornado is radius or more from the caster, bent projectiles are reset
				// to their initial multiplier, not the stored value, and then forgotten.
				if (m_phasedProjectiles!=null && m_phasedProjectiles.Count > 0) {
					foreach (var t in m_phasedProjectiles) {
						t.Key.moveAroundAngleMultiplier = t.Key.InitialMoveAroundAngleMultiplier;
					}
					m_phasedProjectiles.Clear();
				}
			}
			
			if (_tornado != null) {
				var preEndStart = duration - preEndTime;
				
				if (m_lifeTimer > preEndStart) {
					// Strength falls linearly to zero over one second from the pre-end start.
					// Example: duration 4 and preEndTime 3 give preEndStart 1; at m_lifeTimer 1.5
					// strength is 0.5, and from 2 onward it stays 0.
					_tornado.strengthPercent = 1f - Mathf.Clamp01((m_lifeTimer - preEndStart) / 1f);
				} else {
					_tornado.strengthPercent = 1f;
				}
			}
		} else {
			// end of skill

			foreach (var item in m_phasedProjectiles) {
				item.Key.moveAroundAngleMultiplier = item.Key.InitialMoveAroundAngleMultiplier;
			}

			if (onEndFx) {
				FX.Spawn(onEndFx, transform.position, Quaternion.identity);
			}

			// Unity's bool check skips actors destroyed during the skill, including those already
			// cleaned up when they left the radius.
			for (int i = 0; i < m_hitActors.Count; ++i) {
				if (m_hitActors[i]) {
					m_hitActors[i].RemoveRPGEffect(effect, m_caster.gameObject);
				}
			}

			// for Destroy skill
			Destroy(gameObject);
			// Returning here skips the m_validActors.Clear below, which only matters for active
			// frames.
			return;
		}

		// Clearing every frame keeps m_validActors a snapshot of the current radius, which the
		// exit detection above depends on.
		m_validActors.Clear();
	}

	/// <summary>
	/// Resets the per-cast state and starts movement. Update reads the caster and agent set here,
	/// so this must run before the first active frame.
	/// </summary>
	public override bool OnCast(Actor caster, Transform target) {
		// this is for pre end fx spawn
		m_preEndFxSpawned = false;

		// caster in here
		m_caster = caster;

		// this is for nav mesh
		m_agent = GetComponent<NavMeshAgent>();

		m_hitActors.Clear();
		m_hitEnemies.Clear();
		
		// for move action
		m_tornadoMoveStarted = true;

		// for timer
		m_lifeTimer = 0f;
		
		// for target
		_target = target;
		
		// for set NavMeshAgent destination
		if (m_agent.isOnNavMesh) {
			// set player position for target
			Vector3 destination = m_caster.transform.position;
			
			switch (tornadoMovement) {
				case TornadoMovement.TowardsPlayer: {
					// nothing change
					destination = m_caster.transform.position;
					break;
				}
				case TornadoMovement.TowardsTarget: {
					destination = _target ? _target.transform.position : m_caster.transform.position;

					break;
				}
			}
			
			// Only an agent already on the nav mesh gets an initial destination; otherwise Update
			// moves the transform directly.
			m_agent.SetDestination(destination);
		}

		// TornadoPhysics is optional; when it is absent, the strength fade in Update is skipped.
		if (_tornado == null) {
			_tornado = GetComponent<TornadoPhysics>();
		}
		
		if (_tornado != null) {
			_tornado.Spawn();
		}

		return false;
	}
}
