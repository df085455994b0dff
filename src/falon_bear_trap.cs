/*
 * Places a single trap on the nav mesh in front of the caster. The trap arms after initialDelay
 * seconds, then explodes when an actor on the caster's attack mask stays in its trigger, applying
 * each configured effect within radius. The static spawn field holds the current trap so that a
 * new cast destroys the old one first. A trap that never goes off removes itself after duration
 * seconds.
 */
using UnityEngine;
using brireto;


public class falon_bear_trap : SkillScript {
	public static falon_bear_trap spawn = null;

	public float duration = 30f;
	public float radius = 2f;
	public float initialDelay = 0.714f;

	public Vector2 spawnRange;

	public RPGEffect[] effects = null;


	[Header("FXs")]
	public FX onExplodeFx;
	public FX onDestroyFx;

	private bool m_exploded;
	private Actor m_caster;
	private float m_timer;
	private float m_delayTimer;
	private bool m_trapSetupedAndActivated;

	private System.Collections.Generic.List<IPickable> m_hitEnemies = new System.Collections.Generic.List<IPickable>();

	// for go ahead
	public void Update() {
		// Once armed, after 0.714 seconds by default, the trap waits for OnTriggerStay; timing
		// stops after it has exploded.
		if (!m_exploded) {
			// for active time of a spawn
			if (m_timer < duration) {
				m_timer += Time.deltaTime;
			} else {
				FX.Spawn(onDestroyFx, base.transform.position, Quaternion.identity);
				Destroy(gameObject);
			}
			
			// for initial delay
			if (m_delayTimer < initialDelay) {
				m_delayTimer += Time.deltaTime;
			} else {
				// trap is setup
				if (!m_trapSetupedAndActivated) {
					m_trapSetupedAndActivated = true;
				}
			}
		}
	}

	// place the trap in front of the caster
	public override bool OnCast(Actor caster, Transform target) {
		m_caster = caster;
		m_trapSetupedAndActivated = false;
		
		DestroyPreviousSpawn();
		
		// point in front of the caster on the nav mesh
		transform.position = UnityUtils.GetForwardPointOnNavMeshOrEdge(m_caster.transform.position, m_caster.transform.forward, spawnRange.x, spawnRange.y);

		spawn = this;
		
		GuiMain.Instance.panel.skills.UpdateSkills();

		return false;
	}


	private void DestroyPreviousSpawn() {
		// destroy old spawned skill if exist
		if (spawn && spawn.gameObject != null) {
			FX.Spawn(onDestroyFx, spawn.transform.position, Quaternion.identity);
			Destroy(spawn.gameObject);
			spawn = null;
		}
	}

	public void OnTriggerStay(Collider collision) {
		var enemyActor = collision.GetComponentInParent<Actor>();

		// The trigger does nothing until the arming delay has passed, and m_exploded keeps a
		// lingering collider from exploding the trap twice.
		if (!m_exploded && m_trapSetupedAndActivated && enemyActor != null && UnityUtils.IsInLayer(enemyActor.gameObject.layer, m_caster.attackMask)) {
			ExplodeAddEffect();
		}
	}


	// set explosion
	public void ExplodeAddEffect() {
		if (!m_exploded) {
			if (onExplodeFx) {
				FX.Spawn(onExplodeFx, transform.position, Quaternion.identity);
			}
			
			m_exploded = true;

			for (int i = 0; i < effects.Length; ++i) {
				// Each effect is applied through the parent skill at the trap's position with the
				// same radius.
				parent.ApplyEffects(effects[i], transform.position, radius);
			}

			// And destroy ourself
			Destroy(gameObject);
		}
	}
}
