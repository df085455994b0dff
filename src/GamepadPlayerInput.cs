/*
 * Turns gamepad stick and button state into the player's movement direction, attack requests and
 * interactions each frame. Stick input becomes a camera-relative control direction. The fire
 * button raises an attack request that attackInputTimer and a continuation flag keep alive, and
 * the attack update turns it into a melee or ranged attack, or into an interaction for NPCs and
 * non-destroyable objects. The interaction target and the position where it began are stored so
 * the interaction can end when the player moves away, changes target, releases fire or dies.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class GamepadPlayerInput : PlayerInput
{
	/// <summary>
	/// Compared against a squared distance, so moving about 0.707 units from m_interactPosition
	/// ends a held interaction.
	/// </summary>
	private static readonly float InteractThreshold = 0.5f;

	private Vector3 m_interactPosition = Vector3.zero;

	private Actor m_interactTarget;

	private bool _continueAttackAction;

	private float _actorFoundTime;

	public GamepadPlayerInput(PlayerController player)
		: base(player)
	{
	}

	public void UpdateControlDirection()
	{
		Vector3 moveInput = new Vector3(VInput.Move.X, 0f, VInput.Move.Y);
		m_player.controlDirection = moveInput;
		// When the move stick is near rest (squared length at most 0.1) and rolling is not
		// allowed, the roll stick steers instead, but only past half its range; for example, a
		// roll stick at (0.6, 0.3) has length about 0.67 and is used.
		if (m_player.controlDirection.sqrMagnitude <= 0.1f && !m_player.canRoll)
		{
			Vector3 rollInput = new Vector3(VInput.Roll.X, 0f, VInput.Roll.Y);
			float magnitude = rollInput.magnitude;
			if (magnitude > 0.5f)
			{
				m_player.controlDirection = rollInput;
			}
		}
	}

	public override bool PreCast(ActiveRPGSkill skill, GameObject target)
	{
		if (skill)
		{
			m_player.EnqueueCast(target, skill, null);
			return true;
		}
		return false;
	}

	protected override void _UpdateMovement()
	{
		UpdateControlDirection();
		// Stick values are converted into world space through the camera's transform, so "up"
		// follows the view.
		m_player.controlDirection = Game.camera.transform.TransformDirection(m_player.controlDirection);
	}

	protected override void _UpdateCastingActions()
	{
	}

	protected override void _UpdateAttack()
	{
		// Cleared every frame and set again only while fire is held, so the animator sees a
		// release immediately.
		m_player.SetAnimatorBool("attack_pressed", value: false);
		UpdateControlDirection();
		Animator animator = m_player.animator;
		if (m_player.isDead)
		{
			ResetAttack();
			CancelInteract();
		}
		else
		{
			if (VInput.Fire1.WasReleased)
			{
				if (attackInputTimer <= 0f)
				{
					m_player.SetAnimatorTrigger("stop_attack");
				}
				CancelInteract();
			}
			else if (VInput.Fire1.IsPressed)
			{
				// Pressing a switch button while holding fire ends the attack. While a switch
				// button stays held, fire neither requests attacks nor ends interactions.
				if (VInput.SwitchActor.WasPressed || VInput.SwitchItemActivation.WasPressed)
				{
					if (attackInputTimer <= 0f)
					{
						m_player.SetAnimatorTrigger("stop_attack");
					}
					CancelInteract();
				}
				else if (!VInput.SwitchActor.IsPressed && !VInput.SwitchItemActivation.IsPressed)
				{
					if (m_inputAttackAllowed)
					{
						attackInputTimer = KeepWantAttackDuration;
						inputWantAttack = true;
						// Queues one more swing when fire is held between swings of a sequence,
						// once enough time has passed since the last fire event. The flag stays
						// set until the next swing starts.
						if (m_player.isAttackSequence && !m_player.isAttacking && Time.time - m_player.lastFireEventTime > AllowAttackAfterFireEventTreshold)
						{
							_continueAttackAction = true;
						}
					}
					else if (m_interactTarget != null && (m_interactPosition - m_player.transform.position).sqrMagnitude > InteractThreshold)
					{
						m_interactTarget.OnInteractEnd(m_player);
						m_interactTarget = null;
					}
				}
				m_player.SetAnimatorBool("attack_pressed", value: true);
			}
			else
			{
				inputWantAttack = false;
				m_inputAttackAllowed = true;
			}
			// Keeps the request alive for KeepWantAttackDuration after the last held frame, so a
			// brief tap still reaches the attack check below.
			if (attackInputTimer > 0f)
			{
				inputWantAttack = true;
				attackInputTimer -= Time.deltaTime;
			}
			if (_continueAttackAction)
			{
				inputWantAttack = true;
				if (m_player.isAttacking)
				{
					_continueAttackAction = false;
				}
			}
		}
		// This check runs for dead players too, so a target change always ends the interaction.
		if (m_interactTarget != null && m_player.target != m_interactTarget)
		{
			m_interactTarget.OnInteractEnd(m_player);
			m_interactTarget = null;
		}
		m_player.SetAnimatorBool("attack_action", inputWantAttack);
		m_player.SetAnimatorBool("attack_move", m_player.isAttackMove);
		m_player.SetAnimatorBool("attack_firing", m_player.isAttacking || m_player.isAttackMove);
		// Uses real time, so game time scaling does not change the spacing; m_player.bat is the
		// minimum gap between attacks.
		float timeSinceAttack = Time.realtimeSinceStartup - m_attackTime;
		bool attackReady = timeSinceAttack >= m_player.bat;
		if (inputWantAttack && !m_player.isAttackSequence && m_player.canAttack && !m_player.isHit && attackReady)
		{
			m_player.ResetAnimatorTrigger("stop_attack");
			// NPCs and non-destroyable objects are interacted with instead of attacked, unless a
			// message box is showing.
			bool interactInstead = m_player.target && (m_player.target.type == Actor.ActorType.NPC || (m_player.target is ObjectController && !(m_player.target as ObjectController).destroyable));
			if (MessageBox.visible)
			{
				interactInstead = false;
			}
			if (interactInstead)
			{
				// Blocks new attack requests until fire is released, so holding the button after
				// an interaction does not start a swing.
				m_inputAttackAllowed = false;
				m_player.SetAnimatorBool("attack_action", value: false);
				m_interactTarget = m_player.target;
				m_interactPosition = m_player.transform.position;
				m_interactTarget.OnInteract(m_player);
				attackInputTimer = 0f;
				_continueAttackAction = false;
				inputWantAttack = false;
				m_player.currentAttackSequence = PawnController.AttackSequence.Mainhand;
				if (m_interactTarget == null)
				{
					VInput.ResetInput();
				}
			}
			else
			{
				if (m_player.ranged)
				{
					m_player.Attack(PawnController.AttackType.Ranged);
				}
				else
				{
					m_player.Attack(PawnController.AttackType.Melee);
				}
				m_attackTime = Time.realtimeSinceStartup;
			}
		}
		else if (inputWantAttack && !m_player.isAttackSequence)
		{
			// When an attack is wanted but not allowed yet (cooldown, hit or cannot attack),
			// priority-search non-destroyable objects are still interacted with.
			ObjectController objectController = m_player.target as ObjectController;
			if (objectController != null && !objectController.destroyable && objectController.prioritySearch)
			{
				m_interactTarget = m_player.target;
				m_interactPosition = m_player.transform.position;
				m_interactTarget.OnInteract(m_player);
				if (objectController.resetInputOnInteract)
				{
					VInput.ResetInput();
				}
			}
		}
		if (inputWantAttack || m_player.isCasting)
		{
			m_player.controlDirection = Game.camera.transform.TransformDirection(m_player.controlDirection);
		}
	}

	/// <summary>
	/// Gives the range limit for each candidate in the closest-actor search: attack range for
	/// destroyable objects, interact range for other objects, plus the object's bonus, and maximum
	/// range for non-objects.
	/// </summary>
	private float InteractRangeForPrioObjectMax(Actor a)
	{
		if (a.objController)
		{
			return (a.objController.destroyable ? m_player.attackRange : m_player.interactRange) + a.objController.interactRangeBonus;
		}
		return m_player.maximumRange;
	}

	protected override Actor _ClickActor()
	{
		Vector3 searchDirection = m_player.transform.forward;
		if (m_player.IsControlDirection() && !m_player.isCasting)
		{
			searchDirection = m_player.controlDirection;
			searchDirection.y = 0f;
			searchDirection.Normalize();
		}
		// Keeps a freshly found object target for 0.15 s during an attack, so the swing is not
		// retargeted.
		if (m_player.target is ObjectController && !m_player.target.isDead && m_player.isAttacking && Time.time - _actorFoundTime < 0.15f)
		{
			return m_player.target;
		}
		if (m_player.ranged)
		{
			// A ranged shot keeps its target once it is in the attack, or more than 80% through
			// the wind-up.
			PlayerController.AttackAnimState attackAnimState = m_player.GetAttackAnimState();
			if (attackAnimState == PlayerController.AttackAnimState.InAttack)
			{
				return m_player.target;
			}
			if (attackAnimState == PlayerController.AttackAnimState.PreAttack && m_player.GetPreAttackFactor() > 0.8f && m_player.ranged)
			{
				return m_player.target;
			}
			Actor closestActor = m_player.GetClosestActor(m_player.maximumRange, InteractRangeForPrioObjectMax, 90f, searchDirection);
			if (closestActor != null)
			{
				// During a sequence, a candidate that cannot be attacked does not replace the
				// current target.
				if (m_player.isAttackSequence && !CanAttack(closestActor))
				{
					return m_player.target;
				}
				_actorFoundTime = Time.time;
			}
			return closestActor;
		}
		Actor closestMeleeActor = m_player.GetClosestActor(m_player.maximumRange, InteractRangeForPrioObjectMax, 90f, searchDirection);
		if (closestMeleeActor != null)
		{
			if (m_player.isAttackSequence && !CanAttack(closestMeleeActor))
			{
				return m_player.target;
			}
			_actorFoundTime = Time.time;
		}
		return closestMeleeActor;
	}

	protected override void _ClickItems(ref List<IItem> list)
	{
		// Items are gathered in a full circle within Game.ShowItemRange, regardless of facing.
		m_player.GetClosestItems(ref list, Game.ShowItemRange, 360f, m_player.transform.forward);
	}

	public override void CancelInteract()
	{
		if (m_interactTarget != null)
		{
			m_interactTarget.OnInteractEnd(m_player);
			m_interactTarget = null;
		}
	}

	public override void ResetAttack()
	{
		base.ResetAttack();
		// Also clears the continuation flag, so a reset cannot queue a follow-up swing.
		_continueAttackAction = false;
	}
}
