/*
 * Implements a two-cast net skill. The first cast fires a projectile and makes the next cast free
 * of mana and animation. The second cast, or the projectile finishing on its own, detonates the
 * projectile and applies the effects around the impact point. Static fields carry state between
 * casts: firstUse picks the OnCast branch, spawn holds the first-cast instance and
 * spawnedProjectile the projectile in flight. Detonation restarts the cooldown with the custom
 * value, restores mana cost and animation, and destroys the instance, whose OnDestroy resets the
 * static state.
 */
using UnityEngine;
using brireto;

public class falon_hunters_net : SkillScript {
	public static falon_hunters_net spawn;

	public static Projectile spawnedProjectile;

	[Header("References")]
	public Projectile projectileMain;
	public RPGEffect[] effects = null;
	public FX onExplodeFx;

	[Header("Settings")]
	public float duration = 30f;
	public float radius = 2f;
	public float cooldown = 12f;
	public float explosionYOffsetFromGround = 1.5f;

	[Header("Multiple Skill Use Settings")]
	public float manaCost = 0f;
	public Sprite secondUseIcon;

	private Actor m_caster;
	

	private Vector3 m_hitExploPlace;
	private bool m_exploded;

	private float m_timer;
	// -------------------------
	// Static
	// -------------------------
	public static bool firstUse = true;


	public override bool OnCast(Actor caster, Transform target) {
		m_caster = caster;

		// The second cast runs on a new instance: it destroys the stored first-cast object and
		// detonates the projectile that object fired.
		if (firstUse) {
			// first shoot
			ShootProjectileMain(caster, target);
			firstUse = false;
			spawn = this;
		} else {
			if (spawn) {
				Destroy(spawn.gameObject);
			}

			// second shoot
			ExplodeProjectile(spawnedProjectile);
		}

		GuiMain.Instance.panel.skills.UpdateSkills();

		return false;
	}

	// Called when we're destroyed
	public void OnDestroy() {
		spawn = null;
		firstUse = true;
	}

	// -------------------------
	// Projectile Spawn
	// -------------------------
	public LayerMask AttackMask(Actor caster)
	{
		// A non-zero override mask wins; otherwise the caster's mask is used, and with no caster
		// the mask is 0.
		return (parent.overrideAttack.value != 0) ? parent.overrideAttack : ((caster != null) ? caster.attackMask : (LayerMask)0);
	}

	// for first projectile
	private void ShootProjectileMain(Actor caster, Transform target) {
		Transform thisTransform = transform;
		Vector3 pos = thisTransform.position;
		Vector3 dir = thisTransform.forward.normalized;
		float distance = 0f;

		Transform t = transform;
		t.position = pos;
		Quaternion rotation = Quaternion.identity;

		// The squared length is compared with 2, so a target closer than about 1.41 units falls
		// back to the forward direction.
		if (target) {
			dir = (target.position - pos);
			distance = dir.sqrMagnitude;
			if (distance < 2f) {
				dir = thisTransform.forward.normalized;
			} else {
				dir.Normalize();	
			}
		}
		
		// LookRotation is only used for a non-zero direction; otherwise the identity rotation is
		// kept.
		if (dir.sqrMagnitude > 0.00001f) {
			rotation = Quaternion.LookRotation(dir);
		}

		_SpawnProjectile(projectileMain.gameObject, distance, dir, pos, rotation, caster, target, registerOnHit: true);
		
		// default attack not use mana and default Attack aninmation
		PawnController pawn = m_caster as PawnController;

		if (pawn) {
			pawn.SetSkillManaCost(parent.originalName, 0);
			pawn.SetSkillUseAnimation(parent.originalName, false);
		}	
	}

	// spawns the projectile and registers its finish callback
	private void _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target, int projectileIndex = -1, int projectilesCount = -1, bool registerOnHit = false) {
		// The local spawn here is the pooled projectile object, not the static field.
		GameObject spawn = Lean.LeanPool.Spawn(pgo, pos, rotation);
		spawn.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", 
		                           pgo.name, 
		                           caster ? caster.name : "<no caster>", 
		                           target ? target.name : "<no target>");


		var p = spawn.GetComponent<Projectile>();

		p.target = target;
		p.launchDirection = dir;

		// Index and count are copied only when both are given; this skill's call leaves them at
		// -1.
		if (projectileIndex != -1 && projectilesCount != -1) {
			p.projectileIndex = projectileIndex;
			p.projectilesCount = projectilesCount;
		}

		if (target) {
			Actor targetActor = target.GetComponentInParent<Actor>();
			p.targetPosition = (targetActor != null) ? targetActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;
			AIController ai = targetActor as AIController;

			// keep the projectile in the air for bird enemies
			if (ai && ai.aiType == AIController.AIType.Bird) {
				ForwardProjectile tp = p as ForwardProjectile;
				if (tp) {
					tp.copyTerrain = false;
				}
			}
		} else {
			Vector3 targetPosition = p.transform.position;
			p.targetPosition = targetPosition;
		}

		// Removing the handler before adding it keeps a reused pooled projectile from registering
		// ProjectileFinished twice.
		p.finishedDelegate -= ProjectileFinished;
		p.finishedDelegate += ProjectileFinished;

		p.targetMask = AttackMask(caster);

		p.Launch(caster);
		spawnedProjectile = p;
	}
	
	// -------------------------
	// Explode Projectile
	// -------------------------
	public void ExplodeProjectile(Projectile p) {
		if (!m_exploded && p && p.transform != null) {
			Vector3 hitPlace = p.transform.position;

			RaycastHit hit;
			// The impact point comes from a 20-unit raycast down onto the terrain mask, snapped to
			// the nav mesh and lifted by explosionYOffsetFromGround. With no terrain hit, the
			// projectile's own position is snapped instead.
			if (Physics.Raycast(hitPlace, Vector3.down, out hit, 20f, (int)Game.Instance.terrainMask)) {
				hitPlace = UnityUtils.GetClosestPointOnNavMesh(hit.point, 0.001f, 0.1f) + new Vector3(0, explosionYOffsetFromGround, 0);
			} else {
				hitPlace = UnityUtils.GetClosestPointOnNavMesh(p.transform.position, 0.001f, 0.1f) + new Vector3(0, explosionYOffsetFromGround, 0);
			}

			// Unity defers Destroy to the end of the frame, so a spawn destroyed earlier in the
			// same OnCast still passes this check.
			if (spawn && onExplodeFx) {
				FX.Spawn(onExplodeFx, hitPlace, Quaternion.identity);
			}

			m_exploded = true;

			// -------------------------
			// Apply Effects
			// -------------------------
			for (int i = 0; i < effects.Length; ++i) {
				parent.ApplyEffects(effects[i], hitPlace, radius);
			}

			// Deregister projectile hit event
			spawnedProjectile.finishedDelegate -= ProjectileFinished;
			if (spawn) {
				// The first-cast instance registered the projectile, so that instance's handler is
				// removed as well before End is called.
				spawnedProjectile.finishedDelegate -= spawn.ProjectileFinished;
			}
			spawnedProjectile.End(spawnedProjectile.transform.position);
			spawnedProjectile = null;

			// Set the cooldown time and mana cost for this skill.
			// For multiple casting behaviour the skill uses custom values updated in OnCast
			PawnController pawn = m_caster as PawnController;

			if (pawn) {
				// Resetting before triggering starts a fresh cooldown of the custom length, 12
				// seconds by default. The mana cost and animation that ShootProjectileMain made
				// free are then restored.
				pawn.ResetCooldown(pawn.GetSkill(parent.originalName));
				pawn.TriggerCooldown(pawn.GetSkill(parent.originalName), GetComponent<RPGSkill>(), cooldown);
				pawn.SetSkillManaCost(parent.originalName, manaCost);
				pawn.SetSkillUseAnimation(parent.originalName, true);
			}

			GuiMain.Instance.panel.skills.UpdateSkills();

			// And destroy ourself
			Destroy(gameObject);
		}
	}

	// if Projectile finished explode
	private void ProjectileFinished(Projectile p) {
		// The stored projectile is detonated rather than the argument, and nothing happens once it
		// has been cleared.
		if (spawnedProjectile) {
			ExplodeProjectile(spawnedProjectile);
		}
	}

	// -------------------------
	// Custom Icons, Cooldowns
	// -------------------------
	public override Sprite GetCustomIcon() {
		// Before the first shot the skill shows its normal icon and cooldown; while a net is in
		// flight it shows secondUseIcon and the custom cooldown.
		return firstUse ? base.GetCustomIcon() : secondUseIcon;
	}

	public override bool CanUseCustomIcon() {
		return !firstUse;
	}

	public override float GetCustomCooldown() {
		return firstUse ? base.GetCustomCooldown() : cooldown;
	}


	public override float GetCustomCooldownPopUp() {
		return cooldown;
	}
}
