/*
 * Runs gamepad lock-on targeting. Each frame while the gamepad is the last active device,
 * UpdateTargeting toggles the lock from the targeting button, steers it with the stick, and
 * replaces the locked actor when it dies, fades or leaves the targetable list;
 * UpdateNormalTargetGamepadCursor then places the targetFx marker over it. Stick steering uses the
 * vector overload of TargetActorInDirection, which scores candidates in screen space around the
 * current lock and can fall back to the four-way enum overload. GetClosest picks the actor nearest
 * the player. The lock lives in m_gamepadTargetedActor and m_targeting, is mirrored into
 * Game.ManualGamepadTargeting, the selection decal and the boss bar, and DisableTargeting clears
 * all of them together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamepadManualTargeting : MonoBehaviour
{
	/// <summary>
	/// Seconds a stick switch blocks the next one; also the time
	/// GetHybridTargetForMeleeManualTargeting keeps returning an attacked object.
	/// </summary>
	public const float minimumTimeBetweenChangeTarget = 0.25f;

	public enum SwitchTargetDirection
	{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}

	/// <summary>
	/// Pixel distance from the stick ray within which a candidate is accepted in precise mode; it
	/// is multiplied by the iteration count when nothing has qualified yet.
	/// </summary>
	public int coneRadius = 300;
	/// <summary>
	/// Largest angle in degrees between the stick direction and a candidate's screen offset from
	/// the current lock.
	/// </summary>
	public int coneAngle = 75;
	public int abscissaMaxIterations = 2;
	public bool precise = true;
	/// <summary>
	/// When the vector search finds nothing and more than one target exists, the four-way search
	/// with m_lastDirection is tried instead.
	/// </summary>
	public bool fillDeadZones = true;
	/// <summary>
	/// When false, a candidate needs a ray clear of the "wall" layer from either the player's or
	/// the current lock's body center.
	/// </summary>
	public bool targetTroughWalls = true;
	public GameObject targetFx;

	/// <summary>
	/// True while the lock is on; the button flips it, and the stick sets it from whether a lock
	/// exists after a switch.
	/// </summary>
	private bool m_targeting = false;
	/// <summary>
	/// Held false by WaitGamepadManualTargeting during the switch cooldown.
	/// </summary>
	private bool m_canContinueTargetingGamepad = true;
	/// <summary>
	/// Set by SetTargetingActive; while false UpdateTargeting returns at once.
	/// </summary>
	private bool m_targetingActive = true;

	private Camera m_camera;

	private Actor m_gamepadTargetedActor;
	private Actor m_previousTargetedActor;

	/// <summary>
	/// Last stick direction past the dead zone, used by the fillDeadZones fallback.
	/// </summary>
	private SwitchTargetDirection m_lastDirection;
	/// <summary>
	/// Makes the not-targeting branch call DisableTargeting once per off period; it is reset when
	/// the button turns the lock on.
	/// </summary>
	private bool m_disabledTargeting = false;

	/// <summary>
	/// Reassigned from Game.Instance.gamepadTargetables at the start of every UpdateTargeting;
	/// OnWorldChange reads whatever it last held.
	/// </summary>
	private List<Actor> _gamepadTargetables = new List<Actor>();

	/// <summary>
	/// Counts down only while m_targeting is true and is clamped at zero; a positive value keeps
	/// the melee hybrid target on the current object.
	/// </summary>
	private float m_getActorForMeleeHybridTimer = 0f;
	private Actor m_normalTargetActor;

	/// <summary>
	/// Added to the marker position over big enemies so it sits 1.5 units higher.
	/// </summary>
	private Vector3 _bigEnemyOffset;

	//---------------------------------------------------------------

	public static GamepadManualTargeting Instance = null;

	public void Awake()
	{
		Instance = this;

		_bigEnemyOffset = new Vector3(0.0f, 1.5f, 0.0f);
	}

	public void Start()
	{
		if (Game.Instance)
		{
			// Removing the handler before adding it keeps this instance subscribed at most once.
			VInput.onInputDeviceChanged -= new VInput.InputDeviceChanged (_InputDeviceChanged);
			VInput.onInputDeviceChanged += new VInput.InputDeviceChanged (_InputDeviceChanged);

			Game.Instance.worldChanged -= new Game.WorldChangedDelegate (OnWorldChange);
			Game.Instance.worldChanged += new Game.WorldChangedDelegate (OnWorldChange);
		}

		// Both TargetActorInDirection overloads project world positions through this camera.
		m_camera = Game.camera.GetComponent<Camera>();
	}

	public void Update()
	{
		// With another device active the lock state is left untouched; only the marker is hidden.
		if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
		{
			UpdateTargeting();
			UpdateNormalTargetGamepadCursor();
		}
		else
		{
			targetFx.SetActive(false);
		}
	}

	public void OnDestroy()
	{
		// Handlers are detached so the events stop calling into this destroyed component.
		VInput.onInputDeviceChanged -= new VInput.InputDeviceChanged(_InputDeviceChanged);

		if (Game.Instance != null)
		{
			Game.Instance.worldChanged -= new Game.WorldChangedDelegate(OnWorldChange);
		}

		Instance = null;
	}
	//------------------------------------------------------------------------------------------

	private void UpdateTargeting()
	{
		if (!m_targetingActive)
		{
			return;
		}

		_gamepadTargetables = Game.Instance.gamepadTargetables;

		bool gamepadTargetPressed = VInput.EnableGamepadTargeting.WasPressed;
		// Turning the lock on clears the player's target so the acquisition block below chooses
		// afresh; turning it off goes through DisableTargeting.
		if (gamepadTargetPressed && CanRefreshTargeting)
		{
			m_targeting = !m_targeting;
			if(!m_targeting)
			{
				DisableTargeting();
			}
			else
			{
				m_disabledTargeting = false;
				Game.player.SetTarget(null, true);
			}

			if(!m_targeting && m_gamepadTargetedActor != null && m_gamepadTargetedActor is AIController)
			{
				(m_gamepadTargetedActor as AIController).SetHealthBar(false);
			}

			m_gamepadTargetedActor = null;
		}

		// Remembers the lock from before any stick switch this frame, so the old actor's health
		// bar and outline can be cleared after a change.
		if(m_gamepadTargetedActor)
		{
			m_previousTargetedActor = m_gamepadTargetedActor;
		}

		// The stick only moves an existing lock, and only after the cooldown; the first lock comes
		// from the acquisition block below.
		if (_gamepadTargetables.Count > 0 && m_gamepadTargetedActor && m_canContinueTargetingGamepad)
		{
			// 0.4 is the dead zone on each axis.
			if (VInput.GamepadTarget.X > 0.4f || VInput.GamepadTarget.X < -0.4f || VInput.GamepadTarget.Y > 0.4f || VInput.GamepadTarget.Y < -0.4f)
			{
				// Later checks overwrite earlier ones, so the vertical axis wins on diagonals: X
				// 0.7 and Y 0.5 store UP.
				if (VInput.GamepadTarget.X > 0.4f)
				{
					m_lastDirection = SwitchTargetDirection.RIGHT;
				}
				if (VInput.GamepadTarget.X < -0.4f)
				{
					m_lastDirection = SwitchTargetDirection.LEFT;
				}
				if (VInput.GamepadTarget.Y > 0.4f)
				{
					m_lastDirection = SwitchTargetDirection.UP;
				}
				if (VInput.GamepadTarget.Y < -0.4f)
				{
					m_lastDirection = SwitchTargetDirection.DOWN;
				}

				if (CanRefreshTargeting)
				{
					// The cooldown starts whether or not a new actor is found.
					Game.DoCoroutine(WaitGamepadManualTargeting());
					Actor targettedActor = TargetActorInDirection(_gamepadTargetables, new Vector2(VInput.GamepadTarget.X, VInput.GamepadTarget.Y), m_gamepadTargetedActor == null ? Game.player : m_gamepadTargetedActor);
					if (targettedActor != null)
					{
						m_gamepadTargetedActor = targettedActor;

						// The old lock's health bar is hidden through its AIController when it has
						// one, otherwise through the infobar.
						if (m_previousTargetedActor && InfobarController.Instance && m_previousTargetedActor != m_gamepadTargetedActor)
						{
							AIController controller = m_previousTargetedActor as AIController;
							if (controller)
							{
								controller.SetHealthBar(false);
							}
							else
							{
								InfobarController.Instance.HideHealtBar(m_previousTargetedActor);
							}
						}
					}
					m_targeting = m_gamepadTargetedActor != null;
				}
			}
		}

		if (m_targeting)
		{
			// The melee hybrid timer runs down here, so it only expires while the lock is on.
			m_getActorForMeleeHybridTimer -= Time.deltaTime;
			if( m_getActorForMeleeHybridTimer < 0.0f)
			{
				m_getActorForMeleeHybridTimer = 0.0f;
			}

			// A second press while the locked actor has no target of its own, outside cutscene
			// mode, drops the lock.
			if (_gamepadTargetables.Count == 0)
			{
				DisableTargeting();
				return;
			}
			else if(m_gamepadTargetedActor != null && m_gamepadTargetedActor.target == null
				&& !Game.Instance.isometricCamera.isCutsceneMode && VInput.EnableGamepadTargeting.WasPressed)
			{
				m_gamepadTargetedActor = null;
				DisableTargeting();
				return;
			}
			else if (m_gamepadTargetedActor != null && _gamepadTargetables.Count == 0)
			{
				m_gamepadTargetedActor = null;
			}

			// A lock is acquired in this order: the player's current target if the list holds it,
			// then the nearest actor from GetClosest with range ignored, then the first targetable
			// whose own target is the player.
			if (m_gamepadTargetedActor == null)
			{
				// The cast means a target that is not an AIController is searched for as null.
				if (Game.player.target != null && _gamepadTargetables.Contains(Game.player.target as AIController) )
				{
					m_gamepadTargetedActor = Game.player.target;
				}
				else
				{
					m_gamepadTargetedActor = GetClosest(_gamepadTargetables, WorldType.BOTH, true);
				}
			}

			if(m_gamepadTargetedActor == null)
			{
				for (int i = 0; i < _gamepadTargetables.Count; i++)
				{
					if(_gamepadTargetables[i].target != null && _gamepadTargetables[i].target.GetComponent<PlayerController>() != null)
					{
						m_gamepadTargetedActor = _gamepadTargetables[i];
						break;
					}
				}
			}

			// The lock is pushed to the global flag, the decal and the boss bar every frame it
			// exists.
			if (m_gamepadTargetedActor)
			{
				Game.ManualGamepadTargeting = true;

				SelectionDecal.Instance.SetTarget(m_gamepadTargetedActor);
				GuiMain.Instance.bossBar.SetActor(m_gamepadTargetedActor, true);
				GuiMain.Instance.bossBar.Show();
			}
			else
			{
				Game.ManualGamepadTargeting = false;
				SelectionDecal.Instance.Hide();

				// Without a lock, a player target that is a non-destroyable object the player
				// cannot interact with, or a hostile AI that cannot be interacted with, is
				// cleared; && binds tighter than ||.
				ObjectController objController = Game.player.target as ObjectController;
				AIController targetController = Game.player.target as AIController;
				if (objController && !objController.destroyable && !objController.CheckInteract(Game.player) ||
					targetController && targetController.hostile && !targetController.canInteract)
				{
					Game.player.SetTarget(null, true);
					GuiMain.Instance.bossBar.SetActor(null);
				}
			}

			if (m_gamepadTargetedActor && m_previousTargetedActor && m_gamepadTargetedActor != m_previousTargetedActor)
			{
				m_previousTargetedActor.SetOutline(false);
			}

			if (m_gamepadTargetedActor)
			{
				// A dead or fading lock is swapped for the nearest valid actor, which may be null.
				if (m_gamepadTargetedActor.isDead || m_gamepadTargetedActor.visibilityFadeState != Actor.FadeType.None)
				{
					m_gamepadTargetedActor.SetOutline(false);
					InfobarController.Instance.HideHealtBar(m_gamepadTargetedActor);
					m_gamepadTargetedActor = GetClosest(_gamepadTargetables, WorldType.BOTH, true);
				}
			}

			// A lock that has left the targetable list is replaced the same way.
			if (m_gamepadTargetedActor && !_gamepadTargetables.Contains(m_gamepadTargetedActor))
			{
				m_gamepadTargetedActor.SetOutline(false);
				m_gamepadTargetedActor = GetClosest(_gamepadTargetables, WorldType.BOTH, true);
			}

			// With no replacement and no living player target, the lock turns off entirely.
			if (!m_gamepadTargetedActor)
			{
				if (Game.player.target == null || (Game.player.target && Game.player.target.isDead))
				{
					DisableTargeting();
				}
			}
		}
		else
		{
			// The decal is hidden every frame while the lock is off, but DisableTargeting runs
			// only once.
			if (SelectionDecal.Instance)
			{
				SelectionDecal.Instance.Hide();
			}

			if (!m_disabledTargeting)
			{
				DisableTargeting();
				m_disabledTargeting = true;
			}
			else if (Game.ManualGamepadTargeting)
			{
				Game.ManualGamepadTargeting = false;
			}
		}

		// A lock that fails the camera sphere test while the list is empty is dropped.
		if (m_gamepadTargetedActor && !EnemyIsInMaximumRange(m_gamepadTargetedActor) && _gamepadTargetables.Count == 0)
		{
			DisableTargeting();
		}
	}

	/// <summary>
	/// Filters the targets, projects each to screen space relative to the current lock, keeps those
	/// in front of the stick direction and within coneAngle (and, in precise mode, within
	/// coneRadius of the ray), then picks the one nearest the lock in world space that passes the
	/// camera sphere test.
	/// </summary>
	private Actor TargetActorInDirection(IList targets, Vector2 direction, Actor currentTarget)
	{
		List<Actor> possibleTargets = new List<Actor>();
		// Stick X and Y are used directly as screen X and Y, with z zero to match the flattened
		// screen points.
		Vector3 dir = new Vector3(direction.x, direction.y, 0);

		// Skips nulls, dead actors, actors outside the player's attackMask, actors the player
		// cannot pick, the current lock, and AIControllers not summoned or summoning.
		for (int i = 0; i < targets.Count; i++)
		{
			Actor target = targets[i] as Actor;

			if (target == null)
			{
				continue;
			}

			if (target && target.isDead)
			{
				continue;
			}

			if (!UnityUtils.IsInLayer(target.gameObject.layer, Game.player.attackMask))
			{
				continue;
			}

			if (!Game.player._CanPickActor(target))
			{
				continue;
			}

			if (target == currentTarget)
			{
				continue;
			}

			if (!targetTroughWalls)
			{
				bool isVisible = false;
				LayerMask lm = (LayerMask)(1 << LayerMask.NameToLayer("wall"));

				Vector3 targetPos = target.GetHitPoint(transform);
				Vector3 heroPos = Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
				Vector3 targetDirection = targetPos - heroPos;
				float distance = Utils.Distance(heroPos, targetPos);
				RaycastHit hit;
				// Visibility from the player or from the current lock is enough.
				isVisible = isVisible || !Physics.Raycast(heroPos, targetDirection, out hit, distance, lm);

				heroPos = currentTarget.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
				targetDirection = targetPos - heroPos;
				distance = Utils.Distance(heroPos, targetPos);
				isVisible = isVisible || !Physics.Raycast(heroPos, targetDirection, out hit, distance, lm);

				if (!isVisible)
				{
					continue;
				}
			}

			AIController aic = target as AIController;
			if (aic && aic.summonState != AIController.SummonState.Summoned && aic.summonState != AIController.SummonState.Summoning)
			{
				continue;
			}

			possibleTargets.Add(target);
		}

		// Zeroing z leaves pure pixel offsets.
		Vector3 targetScreenPos = m_camera.WorldToScreenPoint(currentTarget.transform.position);
		targetScreenPos.z = 0;

		List<ActorDiretionToPlayer> actorsInDirection = new List<ActorDiretionToPlayer>();
		for (int i = 0; i < possibleTargets.Count; i++)
		{
			Vector3 pointScreenPos = m_camera.WorldToScreenPoint(possibleTargets[i].transform.position);
			pointScreenPos.z = 0;

			Ray camDirectionRay = new Ray(targetScreenPos, dir);
			Vector3 d1 = pointScreenPos - targetScreenPos;
			float d1Mag = d1.magnitude;
			// Division is avoided for a candidate on the same pixel; its dot product stays near
			// zero, so its angle is near 90 and a coneAngle of 75 rejects it.
			if (d1Mag > 0.01f)
			{
				d1 /= d1Mag;
			}

			Vector3 d2 = dir;

			float d2Mag = d2.magnitude;
			if (d2Mag > 0.01f)
			{
				d2 /= d2Mag;
			}
			float dotProduct = Vector3.Dot(d2, d1);
			// If DotProduct is less than 0 then an item is behind.
			if (dotProduct < 0.0f)
			{
				continue;
			}

			// Since negative dot products were skipped above, the angle lies in 0..90, so the lower
			// bound test never fires and a coneAngle of 90 or more accepts every forward candidate.
			float angle = Mathf.Rad2Deg * Mathf.Acos(dotProduct);
			if (angle > coneAngle || angle < -coneAngle)
			{
				continue;
			}

			if (precise)
			{
				// The candidate's distance from the stick ray, in pixels.
				float dist = Utils.Distance(camDirectionRay, pointScreenPos);
				int abscissaIterations = 1;
				// Test at coneRadius, and if nothing at all has been collected yet, widen by one
				// multiple and retest; with the defaults a distance of 450 fails at 300 and passes
				// at 600. Once any candidate is in the list, later ones get only the base radius.
				while (true)
				{
					if (dist < coneRadius * abscissaIterations)
					{
						ActorDiretionToPlayer a = new ActorDiretionToPlayer();
						a._actor = possibleTargets[i];
						a.distance = (pointScreenPos - targetScreenPos).magnitude;
						if (!actorsInDirection.Contains(a))
						{
							actorsInDirection.Add(a);
						}
					}
					if (actorsInDirection.Count == 0 && abscissaIterations < abscissaMaxIterations)
					{
						abscissaIterations++;
					}
					else
					{
						break;
					}
				}
			}
			else
			{
				ActorDiretionToPlayer a = new ActorDiretionToPlayer();
				a._actor = possibleTargets[i];
				a.distance = (pointScreenPos - targetScreenPos).magnitude;
				if (!actorsInDirection.Contains(a))
				{
					actorsInDirection.Add(a);
				}
			}
		}

		Actor actor = null;

		// Squared world distance to the lock is compared; candidates failing TestSphere with
		// radius 2 are never chosen, and if every candidate fails, actor stays null.
		if (actorsInDirection.Count > 0)
		{
			float maxDist = float.MaxValue;
			float dist = 0f;

			int idx = -1;
			for (int i = 0; i < actorsInDirection.Count; i++)
			{
				dist = Utils.DistanceSq(actorsInDirection[i]._actor.transform.position, currentTarget.transform.position);
				if (dist < maxDist)
				{
					if (Game.Instance.isometricCamera.TestSphere(actorsInDirection[i]._actor.gameObject.transform.position, 2.0f))
					{
						maxDist = dist;
						idx = i;
					}
				}
			}

			actor = idx == -1 ? null : actorsInDirection[idx]._actor;
		}

		AIController aic2 = currentTarget as AIController;
		// Leaving a Normal enemy prefers the first non-Normal one among the directional candidates,
		// overriding the nearest one, so the stick steps from Normal enemies up to bigger ones.
		if (aic2 && aic2.enemyType == AIController.EnemyType.Normal)
		{
			for (int i = 0; i < actorsInDirection.Count; i++)
			{
				AIController controller = actorsInDirection[i]._actor as AIController;
				if (controller && controller.enemyType != AIController.EnemyType.Normal)
				{
					actor = controller;
					break;
				}
			}
		}

		// Reached when no directional candidate was picked; the direction-enum overload then
		// falls back to m_lastDirection set from the stick.
		if (targets.Count > 1 && fillDeadZones && actor == null)
		{
			actor = TargetActorInDirection(_gamepadTargetables, m_lastDirection, currentTarget);
		}

		return actor;
	}

	/// <summary>
	/// Four-way search: the same filters without the wall test, then only candidates strictly on
	/// the chosen side of the lock's screen point are kept, sorted so the nearest along that axis
	/// comes first. The current target is returned when nothing qualifies.
	/// </summary>
	private Actor TargetActorInDirection(IList targets, SwitchTargetDirection direction, Actor currentTarget)
	{
		List<Actor> possibleTargets = new List<Actor>();
	
		for (int i = 0; i < targets.Count; i++)
		{
			Actor target = targets[i] as Actor;

			if (target == null)
			{
				continue;
			}

			if (target && target.isDead)
			{
				continue;
			}

			if (!UnityUtils.IsInLayer(target.gameObject.layer, Game.player.attackMask))
			{
				continue;
			}

			if (!Game.player._CanPickActor(target))
			{
				continue;
			}

			if (target == currentTarget)
			{
				continue;
			}

			AIController aic = target as AIController;
			if (aic && aic.summonState != AIController.SummonState.Summoned && aic.summonState != AIController.SummonState.Summoning)
			{
				continue;
			}

			possibleTargets.Add(target);
		}

		if (possibleTargets.Count > 0)
		{
			List<ActorDiretionToPlayer> actorsInDirection = new List<ActorDiretionToPlayer>();
			for (int i = 0; i < possibleTargets.Count; i++)
			{
				Vector3 pointScreenPos = m_camera.WorldToScreenPoint(possibleTargets[i].transform.position);

				// Without a current target no side filter applies and every candidate is kept.
				if (currentTarget)
				{
					Vector3 targetScreenPos = m_camera.WorldToScreenPoint(currentTarget.transform.position);
					switch(direction)
					{
						case SwitchTargetDirection.UP:
						{
							// Inside the switch, continue moves on to the next candidate in the
							// for loop.
							if (pointScreenPos.y <= targetScreenPos.y)
							{
								continue;
							}
						}
						break;
						case SwitchTargetDirection.DOWN:
						{
							if (pointScreenPos.y >= targetScreenPos.y)
							{
								continue;
							}
						}
						break;
						case SwitchTargetDirection.LEFT:
						{
							if (pointScreenPos.x >= targetScreenPos.x)
							{
								continue;
							}
						}
						break;
						case SwitchTargetDirection.RIGHT:
						{
							if (pointScreenPos.x <= targetScreenPos.x)
							{
								continue;
							}
						}
						break;
					}
				}
				ActorDiretionToPlayer a = new ActorDiretionToPlayer();
				a._actor = possibleTargets[i];
				a.screenPos = pointScreenPos;
				actorsInDirection.Add(a);
			}

			// UP sorts by ascending y so the nearest point above comes first: with the lock at y
			// 200, candidates at 250 and 400 give 250. DOWN and LEFT sort descending for the same
			// reason.
			switch(direction)
			{
				case SwitchTargetDirection.UP:
				{
					actorsInDirection.Sort(delegate(ActorDiretionToPlayer c1, ActorDiretionToPlayer c2)
						{
							return c1.screenPos.y.CompareTo(c2.screenPos.y);
						}
					);
				}
				break;
				case SwitchTargetDirection.DOWN:
				{
					actorsInDirection.Sort(delegate(ActorDiretionToPlayer c1, ActorDiretionToPlayer c2)
					   {
						   return -c1.screenPos.y.CompareTo(c2.screenPos.y);
					   }
					   );
				}
				break;
				case SwitchTargetDirection.LEFT:
				{
					actorsInDirection.Sort(delegate(ActorDiretionToPlayer c1, ActorDiretionToPlayer c2)
					   {
						   return -c1.screenPos.x.CompareTo(c2.screenPos.x);
					   }
					   );
				}
				break;
				case SwitchTargetDirection.RIGHT:
				{
					actorsInDirection.Sort(delegate(ActorDiretionToPlayer c1, ActorDiretionToPlayer c2)
					   {
						   return c1.screenPos.x.CompareTo(c2.screenPos.x);
					   }
					   );
				}
				break;
			}

			if (actorsInDirection.Count > 0)
			{
				return actorsInDirection[0]._actor != null ? actorsInDirection[0]._actor : currentTarget;
			}
			else
			{
				return currentTarget; //Nothing found. Return the currently connected one
			}
		}
		return currentTarget;
	}

	/// <summary>
	/// Nearest actor to the player by squared distance among those passing the shared filters, an
	/// optional world match, a range check and TestSphere; returns null when none passes.
	/// </summary>
	private Actor GetClosest(IList targets, WorldType world = WorldType.BOTH, bool ignoreRange = false)
	{
		List<Actor> possibleTargets = new List<Actor>();

		for (int i = 0; i < targets.Count; i++)
		{
			Actor target = targets[i] as Actor;

			if(target == null)
			{
				continue;
			}

			if (target && target.isDead)
			{
				continue;
			}

			if (!UnityUtils.IsInLayer(target.gameObject.layer, Game.player.attackMask))
			{
				continue;
			}

			if (!Game.player._CanPickActor(target))
			{
				continue;
			}

			if (world != WorldType.BOTH)
			{
				if (target.switcherType != world)
				{
					continue;
				}
			}

			// Range is enforced only when ignoreRange is false and the player is out of combat;
			// UpdateTargeting passes true, OnWorldChange leaves it false.
			if (!ignoreRange)
			{
				if (!Game.player.inCombat)
				{
					if (!EnemyIsInTargetingRange(target))
					{
						continue;
					}
				}
			}

			AIController aic = target as AIController;
			if (aic && aic.summonState != AIController.SummonState.Summoned && aic.summonState != AIController.SummonState.Summoning)
			{
				continue;
			}

			possibleTargets.Add(target);
		}

		if (possibleTargets.Count > 0)
		{
			float maxDist = float.MaxValue;
			float dist = 0f;

			int idx = -1;
			for (int i = 0; i < possibleTargets.Count; i++)
			{
				dist = Utils.DistanceSq(possibleTargets[i].transform.position, Game.player.transform.position);
				if (dist < maxDist)
				{
					if (Game.Instance.isometricCamera.TestSphere(possibleTargets[i].gameObject.transform.position, 2.0f))
					{
						maxDist = dist;
						idx = i;
					}
				}
			}

			return idx == -1 ? null : possibleTargets[idx];
		}
		return null;
	}

	private bool EnemyIsInTargetingRange(Actor enemy)
	{
		// A null enemy counts as in range.
		if (enemy != null && Vector3.Distance(Game.player.gameObject.transform.position, enemy.gameObject.transform.position) > Game.player.rangerRange)
		{
			return false;
		}
		return true;
	}

	private bool EnemyIsInMaximumRange(Actor enemy)
	{
		// A null enemy also counts as in range; otherwise the result is the camera sphere test
		// with radius 2.
		if (enemy != null && !Game.Instance.isometricCamera.TestSphere(enemy.gameObject.transform.position, 2.0f))
		{
			return false;
		}
		return true;
	}

	private IEnumerator WaitGamepadManualTargeting()
	{
		// The flag is false for minimumTimeBetweenChangeTarget seconds, blocking further stick
		// switches.
		m_canContinueTargetingGamepad = false;
		yield return new WaitForSeconds(minimumTimeBetweenChangeTarget);
		m_canContinueTargetingGamepad = true;
	}

	private void _InputDeviceChanged(VInput.InputDevice newDevice)
	{
		// Only keyboard and mouse drop the lock; other devices are ignored.
		if(newDevice == VInput.InputDevice.KeyboardMouse)
		{
			DisableTargeting();
		}
	}

	private void OnWorldChange(WorldType _world)
	{
		if (!m_targeting)
		{
			return;
		}

		// Only on entering REALWORLD from another world is a DREAMWORLD lock replaced by the
		// nearest REALWORLD actor within range; it may become null.
		if (Game.Instance.PreviousWorld != _world && _world == WorldType.REALWORLD)
		{
			if (m_gamepadTargetedActor && m_gamepadTargetedActor.switcherType == WorldType.DREAMWORLD)
			{
				m_gamepadTargetedActor = GetClosest(_gamepadTargetables, _world);
			}
		}
	}

	/// <summary>
	/// Range callback for GetClosestActor: destroyable objects use attack range and other objects
	/// interact range, both plus the object's bonus; everything else uses maximumRange.
	/// </summary>
	private float InteractRangeForPrioObjectMax(Actor a)
	{
		if (a.objController)
		{
			return (a.objController.destroyable ? Game.player.attackRange : Game.player.interactRange) + a.objController.interactRangeBonus;
		}
		else
		{
			return Game.player.maximumRange;
		}
	}

	/// <summary>
	/// Reconciles a clicked or hovered actor with the player's target. Without manual targeting it
	/// selects the actor normally. With it on, a non-destroyable object or a friendly interactable
	/// AI takes over as target, anything else restores the gamepad lock, and a null click drops NPC
	/// or non-targetable object targets before restoring the lock.
	/// </summary>
	public void ManageHybridTargeting(Actor clickActor)
	{
		PlayerController player = Game.player;
		if (!Game.ManualGamepadTargeting)
		{
			if (clickActor != Game.player.target)
			{
				if (player.onSelectActorDelegate != null)
				{
					player.onSelectActorDelegate(clickActor, false);
				}

				if (clickActor)
				{
					clickActor.SetOutline(true);
				}

				player.SetTarget(clickActor, false);

				if (clickActor && m_normalTargetActor != clickActor)
				{
					m_normalTargetActor = clickActor;
				}
			} 
			else if (player.target && !player.target.enableTopBar)
			{
				if (player.onSelectActorDelegate != null)
				{
					player.onSelectActorDelegate(player.target, false);
				}

				if (clickActor && m_normalTargetActor != clickActor)
				{
					m_normalTargetActor = clickActor;
				}
			}
		}
		else if (clickActor != null && clickActor != player.target)
		{ 
			ObjectController objController = clickActor as ObjectController;
			AIController targetController = clickActor as AIController;
			if (objController && !objController.destroyable || 
				targetController && !targetController.hostile && targetController.canInteract)
			{
				if (player.onSelectActorDelegate != null)
				{
					player.onSelectActorDelegate(clickActor, false);
				}

				if (clickActor)
				{
					player.SetTarget(clickActor, true);
				}
			}
			else if (m_gamepadTargetedActor != null)
			{
				if (player.onSelectActorDelegate != null)
				{
					player.onSelectActorDelegate(m_gamepadTargetedActor, false);
				}

				player.SetTarget(m_gamepadTargetedActor, true); 
			}
		}
		else if (clickActor == null)
		{
			ObjectController objController = player.target as ObjectController;
			AIController targetController = player.target as AIController;
			// && binds tighter than ||, so a non-gamepad-targetable object or any NPC is dropped.
			if (objController && !objController.gamepadTargetable || targetController && targetController.isNpc)
			{
				player.target.SetOutline(false); 
				player.SetTarget(null, true);
				if (player.onSelectActorDelegate != null)
				{
					player.onSelectActorDelegate(null, false);
				}
			}

			if (m_gamepadTargetedActor) 
			{
				if (player.onSelectActorDelegate != null)
				{
					player.onSelectActorDelegate(m_gamepadTargetedActor, false);
				}

				player.SetTarget(m_gamepadTargetedActor, true); 
			}
		}
	}

	public void UpdateNormalTargetGamepadCursor()
	{
		// The marker shows only while a lock exists and manual targeting is on.
		if (m_gamepadTargetedActor != null && Game.ManualGamepadTargeting)
		{
			targetFx.SetActive(true);
			targetFx.transform.position = m_gamepadTargetedActor.GetBodyMarker(m_gamepadTargetedActor.selectionMarkerPosition, Actor.BodyMarker.Pivot).position + 
				(SelectionDecal.IsBigEnemy ? _bigEnemyOffset : Vector3.zero);
		}
		else
		{
			targetFx.SetActive(false);
		}
	}

	public Actor GetHybridTargetForMeleeManualTargeting()
	{
		PlayerController player = Game.player;

		// Without steering input, or while casting, the player's facing is used; otherwise the
		// control direction is flattened and normalized.
		Vector3 dirVec3 = player.transform.forward;
		if (player.IsControlDirection() && !player.isCasting)
		{
			dirVec3 = player.controlDirection;
			dirVec3.y = 0.0f;
			dirVec3.Normalize();
		}

		// While the player attacks a living object and the timer is running, the same object is
		// returned so melee does not hop targets.
		if(player.target && player.target is ObjectController && !player.target.isDead && player.isAttacking && m_getActorForMeleeHybridTimer > 0.0f)
		{
			return player.target;
		}

		// Searches a 90 degree arc around the direction; a hit restarts the hold timer.
		Actor hybridActor = player.GetClosestActor(player.maximumRange, InteractRangeForPrioObjectMax, 90.0f, dirVec3);
		if (hybridActor != null)
		{
			m_getActorForMeleeHybridTimer = minimumTimeBetweenChangeTarget;
		}

		return hybridActor;
	}

	public void DisableTargeting()
	{
		// The health bar is hidden only at full life, so damaged enemies keep theirs.
		if(m_gamepadTargetedActor && m_gamepadTargetedActor.life == m_gamepadTargetedActor.maximumLife)
		{
			InfobarController.Instance.HideHealtBar(m_gamepadTargetedActor);
		}

		if (m_gamepadTargetedActor)
		{
			m_gamepadTargetedActor.SetOutline(false);
		}

		if (Game.player.onSelectActorDelegate != null)
		{
			Game.player.onSelectActorDelegate(null, true);
		}

		m_gamepadTargetedActor = null;
		m_targeting = false;
		SelectionDecal.Instance.Hide();
		Game.ManualGamepadTargeting = false;
		Game.player.SetTarget(null, true);
		GuiMain.Instance.bossBar.SetActor(null);
		GuiMain.Instance.bossBar.Hide();
	}

	/// <summary>
	/// With no instance the call does nothing; turning targeting off also clears the current lock.
	/// </summary>
	public static void SetTargetingActive(bool active)
	{
		if(!Instance)
		{
			return;
		}
		Instance.m_targetingActive = active;
		if(!active)
		{
			Instance.DisableTargeting();
		}
	}

	/// <summary>
	/// Only replaces the lock; the decal, boss bar and flag catch up on the next UpdateTargeting
	/// while m_targeting is true.
	/// </summary>
	public void SetTarget(Actor newTarget)
	{
		m_gamepadTargetedActor = newTarget;
	}

	public Actor CurrentLockedTarget
	{
		get
		{
			return m_gamepadTargetedActor;
		}
	}

	public bool IsLockingActive
	{
		get
		{
			return m_targeting;
		}
		// Assigning false skips DisableTargeting; UpdateTargeting's not-targeting branch clears
		// state later, but only if it has not already run once for this off period.
		set
		{
			m_targeting = value;
		}
	}

	private bool CanRefreshTargeting
	{
		get
		{
			// Blocked during cutscenes, dialogue or while the GUI is hidden; a missing GuiMain
			// counts as not hidden.
			return !Script.cutscene.isCutscene && !Script.dialogue.isDialogue && (GuiMain.Instance == null || !GuiMain.Instance.GuiHide);
		}
	}
}
