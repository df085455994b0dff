/*
 * Runs one overlap test, box or sphere, at a point in front of a source and applies effect plus
 * every bonus effect to the actors found, then removes the skill. Cast places the skill at the
 * source (a caster body marker or its own transform) pushed forwardOffset along the source's
 * forward axis, spawns the pre-blast FX and then calls _DoCast at once or through _CastDelayed
 * after delay seconds. The delayed path recomputes the point from the caster, so the blast follows
 * a caster that moved during the wait. Pre-blast FX are kept in m_preBlastFXs and faded out in
 * RemoveFromScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill that checks for victims inside defined volume, and applies effect on them.
/// </summary>
[AddComponentMenu("Contoso/RPG/Skills/Blast Skill")]
public sealed class BlastRPGSkill : ActiveRPGSkill {
	[Header("Blast")]
	[Tooltip("Effect applied on the target")]
	public RPGEffect effect;

	[Tooltip("Effect applied on the target")]
	public RPGEffect[] effectBonus;

	/// <summary>
	/// Distance along the source's forward axis, e.g. a source at (0,0,0) facing +Z with offset 2
	/// puts the blast centre at (0,0,2).
	/// </summary>
	public float forwardOffset = 0.0f;
	public float delay = 0.0f;

	public BlastShape shape = BlastShape.Box;

	[ShowWhen("shape", ShowWhenAttribute.Condition.Equals, (int)BlastShape.Box)]
	public Vector3 boxSize;

	[ShowWhen("shape", ShowWhenAttribute.Condition.Equals, (int)BlastShape.Sphere)]
	public float sphereRadius;

	public bool throwFromSource = true;
	public Actor.BodyMarker throwSource = Actor.BodyMarker.WeaponOffset;

	/// <summary>
	/// Size of the overlap result buffer and therefore a hard cap on hits; 0 gives no hits.
	/// </summary>
	public int maxTargets = 1;
	/// <summary>
	/// -1 turns the level cap off; otherwise actors above this level are skipped.
	/// </summary>
	public int maximumLevel = -1;

	public List<AttachFx> onPreBlast = new List<AttachFx>();
	public List<AttachFx> onBlast = new List<AttachFx>();

	private List<FX> m_preBlastFXs = new List<FX>();

	public enum BlastShape {
		Box,
		Sphere
	}

    public override void Preload()
    {
        base.Preload();
        foreach(var fx in onBlast)
        {
            // Preloads one pooled instance per on-blast effect so the first blast can take it from
            // the pool.
            Lean.LeanPool.Preload(fx.fx, 1);
        }
    }

    public override void InstantEffects(ref List<RPGEffect> list) {
		// Do not apply effects immediately.
	}

	public override bool Cast(Actor caster, Transform target) {
		// Detect new caster if previous was deactivated, and use it.
		AIController nc = caster as AIController;
		// When an AI caster has been deactivated but its owner is active, the owner becomes the
		// caster, so the attack mask and effect source come from the owner.
		if (nc && nc.owner && !nc.gameObject.activeSelf && nc.owner.gameObject.activeSelf) {
			caster = nc.owner;
			m_caster = caster;
		}
		// Determine source and calculate positions.
		Transform source = throwFromSource ? caster.GetBodyMarker(throwSource) : transform;
		Vector3 dstSource = source.position;
		Vector3 dstDir = source.forward.normalized;
		dstSource += dstDir * forwardOffset;
		// Spawn skill instance.
		Transform xform = this.transform;
		xform.position = dstSource;
		// base.Cast receives the skill's own transform as target, already moved to the blast
		// point.
		base.Cast(caster, xform);
		FXOnCast(caster, xform);
		// Spawn pre-blast VFX.
		foreach (AttachFx fx in onPreBlast) {
			Transform attachToXform = this.gameObject.transform;
			if (caster) {
				attachToXform = RPGSkill.GetAttachTransform(caster, fx.attach);
			}
			GameObject go = FX.Spawn(fx.fx, attachToXform, fx.stay, true);
			m_preBlastFXs.Add(go.GetComponent<FX>());
		}
		// Actual hit delayed.
		if (delay > 0) {
			// The caster is passed along so the coroutine can repeat the owner check after the
			// wait.
			StartCoroutine(_CastDelayed(dstSource, dstDir, delay, caster));
		} else {
			_DoCast(dstSource, dstDir);
		}
		return true;
	}

	System.Collections.IEnumerator _CastDelayed(Vector3 source, Vector3 dir, float delay, Actor caster) {
		yield return new WaitForSeconds(delay);
		// Detect new caster if previous was deactivated, and use it.
		AIController nc = caster as AIController;
		if (nc && nc.owner && !nc.gameObject.activeSelf && nc.owner.gameObject.activeSelf) {
			caster = nc.owner;
			m_caster = caster;
		}
		// Determine source and calculate positions.
		Vector3 dstSource = source;
		Vector3 dstDir = dir;
		// Without a caster the point and direction captured at cast time are used unchanged.
		if (caster) {
			Transform throwSource = throwFromSource ? caster.GetBodyMarker(this.throwSource) : this.transform;
			dstSource = throwSource.position;
			dstDir = throwSource.forward.normalized;
			dstSource += dstDir * forwardOffset;
		}
		_DoCast(dstSource, dstDir);
	}

	private void _DoCast(Vector3 source, Vector3 dir) {
		Quaternion q = Quaternion.identity;
		// LookRotation of a near-zero vector is not usable, so the box keeps identity rotation;
		// the sphere test ignores q.
		if (dir.sqrMagnitude > 0.00001f) {
			q = Quaternion.LookRotation(dir);
		}
		// Spawn VFX.
		foreach (AttachFx fx in onBlast) {
			if (fx.attach == RPGSkill.AttachType.SpellPosition) {
				// SpellPosition effects spawn unrotated at the skill's position instead of being
				// attached.
				FX.Spawn(fx.fx, this.transform.position, Quaternion.identity);
			} else {
				Transform attachToXform = this.gameObject.transform;
				if (m_caster) {
					attachToXform = RPGSkill.GetAttachTransform(m_caster, fx.attach);
				}
				FX.Spawn(fx.fx, attachToXform, fx.stay, true);
			}
		}
		// Check for targets.
		Collider[] results = new Collider[maxTargets];
		int resultsNum = 0;
		switch (shape) {
			case BlastShape.Box:
				resultsNum = Physics.OverlapBoxNonAlloc(source, boxSize, results, q, AttackMask(m_caster));
				break;
			case BlastShape.Sphere:
				resultsNum = Physics.OverlapSphereNonAlloc(source, sphereRadius, results, AttackMask(m_caster));
				break;
		}
		for (int i = 0;i < resultsNum && i < maxTargets; ++i) {
			// A collider without an Actor on the same object is skipped but still used up one of
			// the maxTargets slots.
			Actor actor = results[i].GetComponent<Actor>();
			if (actor) {
				if (maximumLevel != -1 && actor.level > maximumLevel) {
                    continue;
                }
				GameObject casterGO = m_caster ? m_caster.gameObject : gameObject;
				if (effect) {
					actor.AddRPGEffect(effect, casterGO, results[i].transform.position, null);
				}
				if (effectBonus != null && effectBonus.Length > 0) {
					for (int ef = 0; ef < effectBonus.Length; ef++) {
						actor.AddRPGEffect(effectBonus[ef], casterGO, results[i].transform.position, null);
					}
				}
			}
		}
		// Every blast ends the skill after its single check.
		RemoveFromScene();
	}

	protected override void RemoveFromScene() {
		foreach (FX fx in m_preBlastFXs) {
			// Pre-blast FX fade out, and the list is cleared so a later removal does not fade them
			// again.
			fx.FadeOut(FX.ComponentMask.All);
		}
		m_preBlastFXs.Clear();
		base.RemoveFromScene();
	}
}
