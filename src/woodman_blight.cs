/*
 * Throws a blight projectile that applies an RPGEffect to each pawn it hits; on its first hit it
 * fires extra projectiles at nearby targettable enemies. Every projectile comes from
 * _SpawnProjectile, which registers the damage and finish handlers and counts spawns. ProjFinished
 * counts finishes and destroys the skill object once the two counts match.
 * DealDamageOnHitProjectile records the first pawn hit, which removes that pawn from the bounce
 * search. It also makes ShootProjectile start later projectiles at that pawn's body center instead
 * of at the caster.
 */
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.AI;

public class woodman_blight : SkillScript
{

	public Projectile blight_projectile;
    public Actor.BodyMarker projectileThrowSource = Actor.BodyMarker.BodyCenter;
	public bool bonusOnlyBehind = false;
	public float maximumDistance = 5;
	public int maxTargets = 3;

	public RPGEffect effect;

	private Actor m_caster;
	/// <summary>
	/// Set by the first successful damage hit; it decides both the bounce origin and the excluded
	/// enemy.
	/// </summary>
	private Transform m_firstHitActorTransform;
	private bool _firstHitted;
	private int _finishedProjectiles;
	private int _spawnedProjectiles;
	
	public override bool OnCast(Actor caster, Transform target)
	{
		if (!caster)
		{
			return true;
		}

		m_caster = caster;
		m_firstHitActorTransform = null;
		_firstHitted = false;
		_spawnedProjectiles = 0;
		_finishedProjectiles = 0;
		var projectile = ShootProjectile(caster, target);
		projectile.hitOnlyTarget = false;
		projectile.hitDelegate -= OnHitFirstProjectile;
		// This handler is added after the damage handler registered in _SpawnProjectile, so by the
		// time it runs on a hit, the first pawn has already been recorded.
		projectile.hitDelegate += OnHitFirstProjectile;

		return false;
	}

	public void OnHitFirstProjectile(Projectile proj, GameObject go)
	{

		// Only the first hit spawns follow-up projectiles; the follow-ups themselves never
		// register this handler.
		if (_firstHitted)
		{
			return;
		}
		
		_firstHitted = true;
		List<PawnController> ls = new List<PawnController>();

		for (int i = 0; i < Game.Instance.enemies.Count; i++)
		{
			AIController pawnController = Game.Instance.enemies[i];

			if (pawnController == null)
			{
				continue;
			}


			// Skips pawns that are untargettable, summons not yet summoned, or the pawn already
			// hit first.
			if ((!pawnController.targettable) || pawnController.summons && pawnController.summonState != AIController.SummonState.Summoned ||  pawnController.transform == m_firstHitActorTransform)
			{
				continue;
			}

			float size = Vector3.Distance(pawnController.transform.position, go.transform.position);

			if (size <= maximumDistance)
			{
				if (bonusOnlyBehind)
				{
					Vector3 fwd = go.transform.TransformDirection(Vector3.forward);
					Vector3 toPawn = pawnController.transform.position - go.transform.position;
					// The dot product uses the unnormalized offset, so it also grows with
					// distance. For example, a pawn 2 units straight ahead gives 2 and is skipped,
					// while one behind gives a negative value and is kept.
					if (Vector3.Dot(fwd, toPawn) > .5f)
					{
						continue;
					}

				}

				if (!ls.Contains(pawnController))
				{
					ls.Add(pawnController);
				}
			}
		}

		for (int i = 0; i < ls.Count; i++)
		{
			// Only the first maxTargets - 1 gathered enemies get a projectile, because the first
			// projectile counts as one target. With maxTargets 3, at most two follow-ups fly,
			// chosen in enemy-list order rather than by distance.
			if (i < maxTargets - 1)
			{
				Projectile p = ShootProjectile(m_caster, ls[i].transform);
				p.hitOnlyTarget = true;
			}
		}
	}

    Projectile ShootProjectile(Actor caster, Transform target)
    {
        // Follow-ups start at the first-hit pawn's body center; before any hit, projectiles start
        // at the caster's chosen body marker.
        Transform inTransform = null;
        if(m_firstHitActorTransform != null)
        {
            Actor actor = m_firstHitActorTransform.GetComponentInParent<Actor>();
            if(actor)
                inTransform = actor.GetBodyMarker(Actor.BodyMarker.BodyCenter);
        }
        else
            inTransform = caster.GetBodyMarker(projectileThrowSource);
        
        var pos = inTransform.position;
        var dir = inTransform.forward.normalized;
        
        var distance = 0f;
        var rotation = Quaternion.identity;

        if (target)
        {
            var targetPawn = target.GetComponent<AIController>();

            if (targetPawn)
            {
	            dir = targetPawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position - pos;
            }
            else
            {
	            dir = target.position - pos;
            }
            
            // distance holds the squared length. Below 2, which is about 1.41 units, the aim falls
            // back to the start transform's forward, since a very short offset gives an unstable
            // direction.
            distance = dir.sqrMagnitude;

            if (distance < 2f)
            {
	            dir = inTransform.forward.normalized;
            }
            else
            {
	            dir.Normalize();
            }
        }

        // Guards LookRotation against a zero-length direction.
        if (dir.sqrMagnitude > 0.00001f)
        {
	        rotation = Quaternion.LookRotation(dir);
        }

        // Index and count of -1 leave the projectile's own index fields untouched.
        var proj = _SpawnProjectile(blight_projectile.gameObject, distance, dir, pos, rotation, caster, target, -1, -1, true);
        return proj;
        
    }
    
    Projectile _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target, int projectileIndex = -1, int projectilesCount = -1, bool registerOnHit = false)
		{

			var spawnedGo = LeanPool.Spawn(pgo, pos, rotation);
			spawnedGo.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, caster ? caster.name : "<no caster>", target ? target.name : "<no target>");
			var proj = spawnedGo.GetComponent<Projectile>();

			proj.target = target;
			proj.launchDirection = dir;

			if (projectileIndex != -1 && projectilesCount != -1)
			{
				proj.projectileIndex = projectileIndex;
				proj.projectilesCount = projectilesCount;
			}

			if (target)
			{
				var targetActor = target.GetComponentInParent<Actor>();
				// Aims at the owning Actor's body center when the target belongs to one, otherwise
				// at the raw transform.
				proj.target = targetActor != null ? targetActor.transform : target;
				proj.targetPosition = targetActor != null ? targetActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;
				
				var targetPawn = targetActor as AIController;
				// Projectiles aimed at bird-type AI stop copying the terrain.
				if (targetPawn && targetPawn.aiType == AIController.AIType.Bird)
				{
					var forwardProjectile = proj as ForwardProjectile;
					if (forwardProjectile)
					{
						forwardProjectile.copyTerrain = false;
					}
				}
			}
			else
			{
				// With no target, the projectile flies toward a point 15 units ahead of its spawn
				// rotation.
				var pos2 = proj.transform.position + proj.transform.forward * 15f;
				proj.targetPosition = pos2;
			}

			proj.hitOnlyTarget = false;

			//Setup events
			proj.hitDelegate -= DealDamageOnHitProjectile;
			proj.hitDelegate += DealDamageOnHitProjectile;
			proj.finishedDelegate -= ProjFinished;
			proj.finishedDelegate += ProjFinished;

			// Counted before Launch, so every projectile is included by the time it can report
			// finishing.
			_spawnedProjectiles += 1;
			proj.targetMask = AttackMask(caster);
			proj.Launch(caster);

			return proj;
		}

		void ProjFinished(Projectile p)
		{
			_finishedProjectiles += 1;

			// Follow-ups are counted too: one first projectile and two follow-ups give 3 spawned,
			// and the object is destroyed on the third finish.
			if (_finishedProjectiles >= _spawnedProjectiles)
			{
				Destroy(gameObject);
			}
		}

		void DealDamageOnHitProjectile(Projectile proj, GameObject go)
		{
			if (effect && go)
			{
				var pawnController = go.GetComponent<PawnController>();
				if (pawnController)
				{
					// Uses the caster as the effect source, or this skill object once the caster
					// is gone.
					pawnController.AddRPGEffect(effect, m_caster ? m_caster.gameObject : gameObject);

					if (m_firstHitActorTransform == null)
					{
						m_firstHitActorTransform = pawnController.transform;
					}
				}
			}
		}

		public LayerMask AttackMask(Actor caster)
		{
			// A nonzero override mask on the parent skill wins; otherwise the caster's attack mask
			// is used, or an empty mask if there is no caster.
			return parent.overrideAttack.value != 0 ? parent.overrideAttack : caster != null ? caster.attackMask : (LayerMask)0;
		}
	}
