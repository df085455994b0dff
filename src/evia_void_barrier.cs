/*
 * Runs a timed barrier around its own position that slows projectiles aimed at the player's layer.
 * It also applies one RPG effect to enemy AIControllers inside radius and another to playable
 * actors inside it. OnCast clears the tracking lists and starts the timer. Update does the
 * per-frame checks until duration elapses, then restores each hostile projectile's speed, removes
 * both effects and destroys the object. Projectiles and enemies are tracked in lists, so entry
 * work such as hit FX happens once and leaving the radius undoes it.
 */
using UnityEngine;
using System.Collections.Generic;
using brireto;
using System.Linq;

public class evia_void_barrier : SkillScript {
	public float duration = 4f;
	public float radius = 2f;


	[Header("FXs")]
	public FX onHitFx;
	public FX onEndFx;

	[Header("RPG Effect")]
	public RPGEffect effect;

	[Header("RPG Effect puppets")]
	public RPGEffect effectPuppets;

	public float projectilesSpeedMultiplier = 0.5f;

	private float m_lifeTimer = 0f;
	private bool m_inProgress;
	private Actor m_caster;

	private List<Projectile> m_hitProjectiles = new List<Projectile>();
	private List<IPickable> m_hitEnemies = new List<IPickable>();

	// for go ahead
	public void Update() {
		if (!m_inProgress) {
			return;
		}

		// Skill is continue
		if (m_lifeTimer < duration) {
			m_lifeTimer += Time.deltaTime;
			
			// projectiles
			foreach (var p in Game.Instance.projectiles) {
				// A projectile counts as hostile when its target mask includes the player's layer;
				// the barrier leaves other projectiles untouched.
				if (!UnityUtils.IsInLayer(Game.player.gameObject.layer, p.Value.targetMask)) {
					continue;
				}
				
				// The squared distance is compared with the squared radius, so projectiles slow
				// inside the full radius, as actors do.
				if (Utils.DistanceSq(p.Key.transform.position, transform.position) < radius * radius) {
					if (!m_hitProjectiles.Contains(p.Key)) {
						m_hitProjectiles.Add(p.Key);

						// Speed is derived from the registered startSpeed, so repeated slowdowns
						// do not compound: with startSpeed 10 and the default multiplier 0.5 it
						// becomes 5. Setting infinite keeps the projectile alive while the barrier
						// holds it.
						p.Key.speed = p.Value.startSpeed * projectilesSpeedMultiplier;
						p.Key.infinite = true;

						// for hit fx
						if (onHitFx) {
							FX.Spawn(onHitFx, p.Key.transform, true, true);
						}
					}
				} else {
					// Removing a projectile that was never inside leaves the list unchanged, but
					// its speed and infinite flag are still reset every frame.
					m_hitProjectiles.Remove(p.Key);
					p.Key.speed = p.Value.startSpeed;
					p.Key.infinite = false;
				}
			}
			
			// Second pass restores start speed for every hostile projectile outside the barrier.
			// m_hitProjectiles keeps projectiles still inside, so the hit FX spawns once on entry.
			List<Projectile> finalDelayedProjectiles = new List<Projectile>();
			foreach (var p in Game.Instance.projectiles) {
				if (!UnityUtils.IsInLayer(Game.player.gameObject.layer, p.Value.targetMask)) {
					continue;
				} 

				// add to the list if it isn't in final list
				if (!finalDelayedProjectiles.Contains(p.Key) && !m_hitProjectiles.Contains(p.Key)) {
					finalDelayedProjectiles.Add(p.Key);
				}
			}
			
			// reset the speed of projectiles outside the barrier
			for (int i = 0; i < finalDelayedProjectiles.Count; ++i) {
				finalDelayedProjectiles[i].speed = Game.Instance.projectiles[finalDelayedProjectiles[i]].startSpeed;
				finalDelayedProjectiles[i].infinite = false;
			}
			
			// Entries for projectiles that were destroyed or removed from
			// Game.Instance.projectiles are dropped, so the list does not keep stale keys.
			m_hitProjectiles.RemoveAll(hp => hp == null || !Game.Instance.projectiles.ContainsKey(hp));
			
			
			// enemy effects
			if (effect != null) {
				var numberOfHit = 0;
				var enemies = Game.Instance.enemies;
				var actors = new List<IPickable>();

				for (int i = 0; i < enemies.Count; ++i) {
					var enemy = enemies[i];
					
					if (!actors.Contains(enemy) && Vector3.Distance(transform.position, enemy.transform.position) < radius) {
						actors.Add(enemy);
					}
				}
				
				numberOfHit = actors.Count;
				AIController ai = null;
				for (int i = 0; i < numberOfHit; ++i) {
					// Only AIController enemies are added to m_hitEnemies, which is why the later
					// casts from that list to AIController hold.
					ai = actors[i] as AIController;
					if (ai == null) {
						continue;
					}

					if (!ai.isDead) {
						if (!m_hitEnemies.Contains(ai)) {
							m_hitEnemies.Add(ai);

							ai.AddRPGEffect(effect, m_caster.gameObject);

							if (onHitFx) {
								FX.Spawn(onHitFx, ai.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
							}
						}
					} else {
						if (m_hitEnemies.Contains(ai)) {
							m_hitEnemies.Remove(ai);
						}
					}
				}
				
				// Tracked enemies that are not within radius this frame lose the effect and are
				// dropped. A dead enemy was already dropped above without a removal call.
				var hitsOutsideOfRadius = m_hitEnemies.Except(actors).ToList();
				foreach (var enemy in hitsOutsideOfRadius) {
					(enemy as AIController).RemoveRPGEffect(effect, m_caster.gameObject);
				}
				m_hitEnemies = m_hitEnemies.Except(hitsOutsideOfRadius).ToList();
			}
			
			
			// player/puppets effects
			if (effectPuppets != null) {
				for (int i = 0; i < Game.playableActors.Length; ++i) {
					var p = Game.playableActors[i];

					// Playable actors are not tracked. Each frame, an actor at or beyond radius
					// has the puppet effect removed and one inside has AddRPGEffect called again.
					if (Vector3.Distance(p.transform.position, transform.position) >= radius)
					{
						p.RemoveRPGEffect(effectPuppets, m_caster.gameObject);
						continue;
					}
					
					p.AddRPGEffect(effectPuppets, m_caster.gameObject);
				}
			}
		} else { // Time is out
			if (onEndFx) {
				FX.Spawn(onEndFx, transform.position, Quaternion.identity);
			}

			// projectiles
			foreach (var p in Game.Instance.projectiles) {
				if (!UnityUtils.IsInLayer(Game.player.gameObject.layer, p.Value.targetMask)) {
					continue;
				} 

				// reset projectile's speed
				p.Key.speed = p.Value.startSpeed;
				p.Key.infinite = false;
				// Disabling and then re-enabling the projectile component runs its OnDisable and
				// OnEnable callbacks after the speed reset.
				p.Key.enabled = false;
				p.Key.enabled = true;
			}

			// enemy effects
			foreach (var ai in m_hitEnemies) {
				(ai as AIController).RemoveRPGEffect(effect, m_caster.gameObject);
			}
			
			// player/puppets effects
			if (effectPuppets != null) {
				for (int i = 0; i < Game.playableActors.Length; ++i) {
					var p = Game.playableActors[i];
					p.RemoveRPGEffect(effectPuppets, m_caster.gameObject);
				}
			}
			
			Destroy(gameObject);
			m_inProgress = false;
		}
	}

	// set timer and start skill
	public override bool OnCast(Actor caster, Transform target) {
		m_hitProjectiles.Clear();
		m_hitEnemies.Clear();

		m_caster = caster;
		m_inProgress = true;
		m_lifeTimer = 0f;
		return false;
	}
}
