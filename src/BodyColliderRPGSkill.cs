/*
 * Keeps one or more box volumes attached to caster body markers and, each frame while the skill
 * lives, applies effect once to every actor whose collider overlaps them. Cast builds a runtime
 * record per entry in colliderData. ApplyCollisions turns each volume about world up by
 * additionalRotation degrees per second and uses m_actorsHit to skip repeat hits until a completed
 * turn clears it. For a player caster with playerMoveControll, movement, attacking and turn speed
 * are overridden until CastEnd or RemoveFromScene restore them, and actor switching is blocked
 * meanwhile. With RemovalType.Once, Cast runs a single collision pass and removes the skill.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skill that can hook many different body-parts around the character, and can apply
/// effect on them when those positions are hit.
/// </summary>
[AddComponentMenu("Contoso/RPG/Skills/Body Collider")]
public sealed class BodyColliderRPGSkill : ActiveRPGSkill {
	[Header("Body collider")]
	public RPGEffect effect;
	/// <summary>
	/// Values of 0 or less leave the player's turn speed alone; larger values replace it until the
	/// skill ends.
	/// </summary>
	public float overrideTurnSpeed = -1;
	public float playerMoveSpeed = 1;
	public bool playerMoveControll = false;

	/// <summary>
	/// Degrees per second added to every volume's rotation.
	/// </summary>
	public float additionalRotation = 0;

	/// <summary>
	/// Size of the shared overlap buffer: each volume reports at most this many colliders per
	/// frame.
	/// </summary>
	public int maxHits = 10;

	public BodyColliderData[] colliderData;

	public RemovalType removalType = RemovalType.ExternallyDriven;

	private Collider[] m_results;

	/// <summary>
	/// Runtime state per volume. It is a class, so ApplyCollisions can update rotation and turn
	/// count through the foreach variable.
	/// </summary>
	private class _PrivateBodyColliderData {
		public BodyColliderData data;
		public Transform bone;
		public Vector3 forward;
		public Vector3 offset;
		public float rotation;
		public float initialRotation;
		public int currentTurnCount;
		public bool resetHitsOnTurn;
	}

	private List<_PrivateBodyColliderData> m_privateColliderData = new List<_PrivateBodyColliderData>();
	/// <summary>
	/// Shared by all volumes, so an actor hit by one volume is not hit by another until the set is
	/// cleared.
	/// </summary>
	HashSet<Actor> m_actorsHit = new HashSet<Actor>();
	PlayerController playerCaster = null;
	private float _originalTurnSpeed;
	/// <summary>
	/// Set on removal so Update stops forcing canSwitchActors to false afterwards.
	/// </summary>
	private bool _removed = false;

	public enum BodyColliderType {
		Box,
		Sphere
	}

	[System.Serializable]
	public struct BodyColliderData {
		public BodyColliderType type;
		public Vector3 size;
		public float radius;
		public Vector3 localOffset;
		public float forwardOffset;
		public float initialRotation;
		public Actor.BodyMarker bone;
		public bool resetHitsOnTurn;
	}

	public enum RemovalType {
		ExternallyDriven,
		Once
	}

	public void OnDrawGizmos() {
		foreach (var data in m_privateColliderData) {
			BodyColliderType shape = data.data.type;
			switch (shape) {
				case BodyColliderType.Box:
					Vector3 pos = data.bone.position + data.forward * data.data.forwardOffset + data.data.localOffset;
					DebugExtension.DrawLocalCube(Matrix4x4.TRS(pos, Quaternion.LookRotation(data.forward), Vector3.one), data.data.size);
					break;
				default:
					break;
			}
		}
	}

	public override void Update() {
		base.Update();

		// Apply collisions
		ApplyCollisions();

		// Without directional input the player faces the caster's forward. With gamepad input, or
		// with keyboard/mouse while the path is past its first corner, the player moves at full
		// speed, except during a cutscene or while input is ignored.
		if (playerMoveControll && playerCaster) {
			playerCaster.overrideMove = true;
			if (!playerCaster.IsControlDirection()) {
				playerCaster.Face(m_caster.transform.forward);
			} else if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad && !Game.player.IsIgnoreInput() && !Script.cutscene.isCutscene) {
				playerCaster.Move(1.0f);
			}
			if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && !Game.player.IsIgnoreInput() && !Script.cutscene.isCutscene && 
				playerCaster.input != null && playerCaster.input.pathCurrentCorner > 0) {
				playerCaster.Move(1.0f);
			}
			if (!_removed) {
				Game.canSwitchActors = false;
			}
		}

		// If skill is OneShot, then remove it after casting once.
		if (removalType == RemovalType.Once) {
			RemoveFromScene();
		}
	}

	public override void InstantEffects(ref List<RPGEffect> list) {
		// Do not apply effects immediately.
	}

	public override bool Cast(Actor caster, Transform target) {
		// With no caster there is no bone to attach to, so the skill removes itself and reports
		// failure.
		if (!caster) {
			RemoveFromScene();
			return false;
		}
		base.Cast(caster, target);
		playerCaster = caster as PlayerController;
		_removed = false;
		if (playerCaster && playerMoveControll) {
			playerCaster.overrideMove = true;
			playerCaster.canAttack = false;
			if (overrideTurnSpeed > 0) {
				// The original is saved only when overriding, matching the conditional restore in
				// CastEnd and RemoveFromScene.
				_originalTurnSpeed = playerCaster.turnSpeed;
				playerCaster.turnSpeed = overrideTurnSpeed;
			}
		}
		FXOnCast(caster, target);
		// Prepare colliders
		m_results = new Collider[maxHits];
		foreach (var cd in colliderData) {
			_PrivateBodyColliderData data = new _PrivateBodyColliderData();
			data.bone = caster.GetBodyMarker(cd.bone);
			data.data = cd;
			data.rotation = cd.initialRotation;
			data.initialRotation = cd.initialRotation;
			data.currentTurnCount = 0;
			data.resetHitsOnTurn = cd.resetHitsOnTurn;
			data.offset = cd.localOffset;
			m_privateColliderData.Add(data);
		}
		// If skill is OneShot, then remove it after casting once.
		if (removalType == RemovalType.Once) {
			ApplyCollisions();
			RemoveFromScene();
			// Once casts report false after their single pass, even though hits were already
			// applied.
			return false;
		}
		return true;
	}

	public override void CastEnd(bool forceRemove = false) {
		if (playerCaster && playerMoveControll) {
			playerCaster.overrideMove = false;
			playerCaster.canAttack = true;
			if (overrideTurnSpeed > 0) {
				playerCaster.turnSpeed = _originalTurnSpeed;
			}
			if (playerMoveControll && playerCaster) {
				Game.canSwitchActors = true;
			}
		}
		// Externally driven skills are removed here; Once skills only when forced.
		if (removalType == RemovalType.ExternallyDriven || forceRemove) {
			RemoveFromScene();
		}
	}

	protected override void RemoveFromScene() {
		// Player state is restored on every removal path. Turn speed is restored only if it was
		// overridden.
		if (playerCaster) {
			playerCaster.overrideMove = false;
			playerCaster.canAttack = true;
			Game.canSwitchActors = true;
			if (overrideTurnSpeed > 0 && playerMoveControll) {
				playerCaster.turnSpeed = _originalTurnSpeed;
			}
		}
		_removed = true;
		base.RemoveFromScene();
	}

	void ApplyCollisions() {
		foreach (var data in m_privateColliderData) {
			// Check for targets.
			int resultsNum = 0;
			int originalTurnCount = data.currentTurnCount;
			data.rotation += additionalRotation * Time.deltaTime;
			// Whole turns since the start, e.g. initial 0 and rotation 725 gives 725/360 = 2. The
			// int cast truncates toward zero, so rotations between -359 and 359 all count as 0.
			data.currentTurnCount = (int)(data.rotation - data.initialRotation) / 360;
			// A change in turn count clears every recorded hit, including those of other volumes,
			// so actors can be hit again once per turn.
			if (data.resetHitsOnTurn && data.currentTurnCount != originalTurnCount) {
				m_actorsHit.Clear();
			}

			data.forward = Quaternion.AngleAxis(data.rotation, Vector3.up) * data.bone.forward;
			// forwardOffset follows the rotated forward, while localOffset is added in world axes
			// without rotation.
			Vector3 boxPos = data.bone.position + data.forward * data.data.forwardOffset + data.offset;
			BodyColliderType shape = data.data.type;
			switch (shape) {
				case BodyColliderType.Box:
					// size is used as half extents. Sphere entries run no test and so never hit.
					resultsNum = Physics.OverlapBoxNonAlloc(boxPos, data.data.size, m_results, Quaternion.LookRotation(data.forward), AttackMask(m_caster));
					break;
				default:
					break;
			}
			for (int i = 0; i < resultsNum; ++i) {
				var r = m_results[i];
				// The actor is searched in parents, so colliders on child objects count as hits.
				Actor actor = r.gameObject.GetComponentInParent<Actor>();
				if (actor) {
					if (m_actorsHit.Contains(actor)) {
						continue;
					}
					actor.AddRPGEffect(effect, m_caster.gameObject);
					m_actorsHit.Add(actor);
				}
			}
		}
	}
}
