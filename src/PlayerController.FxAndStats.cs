/*
 * Drives the player's per-frame walk/run animation blending, manages the models, materials and
 * effects of the default hand items, cycles idle-break animations while the inventory camera is
 * shown, and exposes stat and state properties. _UpdateWalkRunMovement turns the agent velocity
 * into a smoothed move factor, slows and deflects the player at navmesh edges or lightweight
 * obstacles, and scales animator playback so clip root motion matches the computed speed.
 * ShowDefaultItems builds the default hand models, records their materials in m_originalMaterials,
 * and registers their FX in the m_itemFX map. SetDefaultItemFxSheathed and RemoveDefaultFx look
 * those FX up again in that map, and the visual-effect hide overrides restore materials from the
 * same dictionary. The critical-hit properties blend mainhand, offhand and base values according
 * to how weapons are equipped, then add bonuses and modifiers.
 */
using UnityEngine;
using UnityEngine.AI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static VInput;

/// <summary>
/// Contains player actor data and functions
/// </summary>
public sealed partial class PlayerController : PawnController, ISerializationCallbackReceiver {

	#region Functions

	/// <summary>
	/// Computes three animator floats each call: dest_speed (the smoothed walk/run factor),
	/// move_speed (the raw speed ratio) and move_scale (a playback multiplier that matches clip
	/// root motion to the intended speed). It may also change agent speed, agent velocity and
	/// transform position.
	/// </summary>
	private void _UpdateWalkRunMovement() {
		// move speed
		float realSpeed = m_moveVelocity.magnitude;
		// The ratio of actual speed to configured speed, clamped to 0..1; for example, a real
		// speed of 3 with moveSpeed 6 gives 0.5. The 0.01 floor keeps a zero moveSpeed from
		// dividing by zero.
		float moveSpeedAnimTarget = Mathf.Clamp01(Mathf.Max(realSpeed, 0) / Mathf.Max(0.01f, moveSpeed));
		// Manual moves always animate at full speed, except during the slow-down near the end of a
		// walk toward a target.
		if( manualMoveToDestination ) {
			moveSpeedAnimTarget = 1f;
			//move smoothly to the end of the destination
			if(_manualMoveWalkNearTarget) {
				float rd = m_agent.remainingDistance;
				if(rd<7) {
					// Maps a remaining distance of 2..7 onto 0..1. At rd = 4.5 this is (4.5-2)/5 =
					// 0.5, and SmoothStep(0.2, 1, 0.5) gives 0.6. At 2 or less the factor bottoms
					// out at 0.2.
					float destSpeed = (rd-2f) / 5f;
					moveSpeedAnimTarget = Mathf.SmoothStep(0.2f, 1f, destSpeed);
					// Update sets the agent speed afresh before PlayerMove each frame, so this
					// scales only that frame's speed and does not compound.
					if(m_agent!=null) m_agent.speed *= moveSpeedAnimTarget;
				}
			}
		}

		// The animation target is capped by maxMoveFactor, which covers speed factor, slow effects
		// and drunkenness; move_speed below still receives the uncapped value.
		float moveSpeedAnimTargetMax = Mathf.Min(moveSpeedAnimTarget, maxMoveFactor); // multiplied by speed factor

		// The default damping time; it grows toward 0.25 when the player presses into a wall, so
		// the factor settles more slowly there.
		float moveFactorVelSmoothTime = 0.1f;

		// wall support
		_wallSlideFactor = 1f;
		MousePlayerInput mouseInput = m_input as MousePlayerInput;
		NavMeshHit nmHit = new NavMeshHit();
		// Wall handling runs for any input that is not a MousePlayerInput, and for mouse input
		// only while it is in continual-move mode.
		if(mouseInput == null || mouseInput.isContinualMove) {
			Vector3 rayStart = transform.position;
			Vector3 rayDir = transform.forward;
			bool didHit = false;
			// A short 0.1-unit probe straight ahead. When it reaches a navmesh boundary,
			// FindClosestEdge supplies the edge position and normal that are used as the wall.
			if(NavMesh.Raycast(rayStart, rayStart+rayDir*0.1f, out nmHit, NavMesh.AllAreas)) {
				if(NavMesh.FindClosestEdge(nmHit.position, out nmHit, NavMesh.AllAreas)) {
					didHit = true;
				}
			}
			// The obstacle sphere is slightly larger than the agent, and the push-back below
			// places the player exactly this radius off the obstacle plane.
			float sphereRadius = m_agent.radius + 0.1f;
			bool isLightweightObstacle = false;

			// A lightweight-obstacle hit replaces any navmesh edge hit, so only the obstacle's
			// normal is used, and only this case triggers the repulsion below.
			if(LightweightObstacleSystem.IsActive()) {
				NavMeshHit nmHitLO;
				if(LightweightObstacleSystem.SphereCast(rayStart, sphereRadius, out nmHitLO)) {
					didHit = true;
					nmHit = nmHitLO;
					isLightweightObstacle = true;
				}
			}

			if(didHit) {

				// dotVal is 1 when facing straight into the wall and 0 when moving along it.
				// Values above 0.9 are snapped to 1 so near head-on pushes stop completely.
				float dotVal = Vector3.Dot(-nmHit.normal, rayDir);
				if(dotVal>0.9f) dotVal = 1f;
				// The steep power keeps movement almost unchanged until the player faces the wall
				// closely. For example, dot 0.8 gives about 0.996, dot 0.89 about 0.946, and above
				// 0.9 the result is 0.
				_wallSlideFactor = 1f-Mathf.Pow(Mathf.Clamp01(dotVal), 25f);

				moveSpeedAnimTargetMax *= _wallSlideFactor;

				// A slide factor of 0 gives 0.25 s of damping and a factor of 1 keeps 0.1 s.
				moveFactorVelSmoothTime = Mathf.Lerp(0.25f, moveFactorVelSmoothTime, _wallSlideFactor);

				// repulse player
				if(isLightweightObstacle) {
					// The two cross products reduce to forward minus its component along the
					// normal. The agent velocity is then redirected along the obstacle surface,
					// and its length is the old speed times the length of that tangential part.
					Vector3 repN = nmHit.normal.normalized;
					Vector3 rayDirN = rayDir.normalized;
					Vector3 crossVec1 = Vector3.Cross(repN, rayDirN);
					float magn = m_agent.velocity.magnitude;
					Trace.Log(Color.green, "PlayerController velocity before repulsion: " + m_agent.velocity + ", crossVector: " + crossVec1);
					m_agent.velocity = Vector3.Cross(crossVec1,repN)*magn;

					// position pushback
					Plane plane = new Plane(repN, nmHit.position);
					// Projects the current position onto the obstacle plane (the signed distance
					// handles either side), then steps out along the normal by the sphere radius
					// plus a small epsilon. The y value is kept so only horizontal position
					// changes.
					Vector3 posPlaneProj = rayStart - repN * plane.GetDistanceToPoint(rayStart);
					Vector3 posPushBack = posPlaneProj + repN*(sphereRadius + 0.001f);
					posPushBack.y = rayStart.y;
					transform.position = posPushBack;
				}
			}
		}

		// smooth move factor
		m_walkRunFactor = Mathf.SmoothDamp(
			m_walkRunFactor,
			moveSpeedAnimTargetMax,
			ref m_walkRunFactorVel,
			moveFactorVelSmoothTime);

		// based on active animation clips, compute multiplier
		AnimatorClipInfo[] currentClip = bwu.GetCurrentAnimatorClipInfo(m_currentAnimationLayer);
		AnimatorClipInfo[] nextClip = bwu.GetNextAnimatorClipInfo(m_currentAnimationLayer);
		AnimatorTransitionInfo transition = bwu.GetAnimatorTransitionInfo(m_currentAnimationLayer);

		float defaultAttackFactor = 1f;

		// The speed the animation should show. For example, realMoveSpeed 4, moveSpeedFactor 1 and
		// walk/run factor 0.5 give 2.
		float rootMotionSpeedCalculated = realMoveSpeed * moveSpeedFactor * m_walkRunFactor;

		float curSpeed = 0;
		float curWeight = 0;
		// Sums the root-motion speed of every playing clip, weighted by its blend weight. Clips
		// missing from m_motionClips contribute 0 speed but still add their weight.
		foreach( var cp in currentClip ) {
			var clip = cp.clip;

			float val = 0;
			m_motionClips.TryGetValue(clip.name, out val);

			curSpeed += val * cp.weight * defaultAttackFactor;
			curWeight += cp.weight;
		}

		float nextSpeed = 0;
		float nextWeight = 0;
		bool defaultMotionClip = true;
		foreach( var nc in nextClip ) {
			var clip = nc.clip;

			float val = 0;
			// After the loop this holds the lookup result of the last next clip only, and stays
			// true when no transition is in progress and nextClip is empty.
			defaultMotionClip = m_motionClips.TryGetValue(clip.name, out val);

			nextSpeed += val * nc.weight * defaultAttackFactor;
			nextWeight += nc.weight;
		}

		// lerp here between animation
		float fract = Mathf.Repeat(transition.normalizedTime, 1f);
		float value1 = 1;
		float value2 = 1;
		// Clips slower than 0.05 keep a neutral scale of 1 to avoid huge ratios. Otherwise the
		// scale is the intended speed over the clip speed; for example, 2 / 4 = 0.5, times the
		// total weight.
		if(curSpeed > 0.05f) {
			value1 = rootMotionSpeedCalculated / curSpeed;
			value1 *= curWeight;
		}
		if(nextSpeed > 0.05f) {
			value2 = rootMotionSpeedCalculated / nextSpeed;
			value2 *= nextWeight;
		}
		// Blends the current and next clip scales by transition progress; outside a transition the
		// normalized time is 0, so value1 is used.
		float scale = Mathf.Lerp(value1, value2, fract);

		// send to anim component
		SetAnimatorFloat("dest_speed", m_walkRunFactor);
		SetAnimatorFloat("move_speed", moveSpeedAnimTarget);
		// A next clip without a registered motion speed disables scaling for this frame.
		SetAnimatorFloat("move_scale", defaultMotionClip ? scale : 1f);
	}

	/// <summary>
	/// Spawns one slot effect on a body marker and registers it in m_itemFX under that marker, so
	/// the sheathe and remove routines can find it later. If spawning fails or the object has no FX
	/// component, nothing is registered.
	/// </summary>
	private void ApplyDefaultFx(SlotFx slotFX, Actor.BodyMarker marker, Item.Slot equipedSlot) {
		Transform fxMarker = GetBodyMarker(marker);

		// ItemSelf refers to the weapon itself, so it is redirected to the hand-specific FX marker
		// when one exists; otherwise the generic body marker is used.
		if(marker == BodyMarker.ItemSelf) {
			if(equipedSlot == Item.Slot.Mainhand && m_mainhandFxMarker != null) {
				fxMarker = m_mainhandFxMarker;
			}
			else if(equipedSlot == Item.Slot.Offhand && m_offhandFxMarker != null) {
				fxMarker = m_offhandFxMarker;
			}
		}
		
		GameObject go = FX.Spawn(slotFX.fx, fxMarker, attach: slotFX.stay);
		
		if (go != null) {
			FX f = go.GetComponent<FX>();
			
			if (f != null) {
				f.OnSpawn();
				// ConditionInventoryFX is passed as the predicate for the inventory_fx layer
				// change.
				f.SetLayer("inventory_fx", ConditionInventoryFX);
				f.detachOnParentActorRemove = false;
				
				m_itemFX.Add(marker, f);
			}
		}
	}

	/// <summary>
	/// Returns true only for transforms named exactly world_trail, world_trail2 or world_trail3.
	/// </summary>
	private bool ConditionInventoryFX(Transform transform) {
		if (transform.name.Equals("world_trail") || transform.name.Equals("world_trail2") || transform.name.Equals("world_trail3")) {
			return true;
		}
		else {
			return false;
		}
	}

	/// <summary>
	/// This iterates the offhand list for Offhand and the mainhand list otherwise.
	/// </summary>
	private void RemoveDefaultFx(Item.Slot equipedSlot) {
		// RemoveFx is called for every slot effect first, and the returned entries are removed
		// from m_itemFX only after the loop finishes.
		List<SlotFx> itemsToRemove = new List<SlotFx>();
		List<SlotFx> defaultSlotFxs = equipedSlot == Item.Slot.Offhand ? defaultOffhandSlotFxs : defaultMainhandSlotFxs;
		for (int i = 0; i < defaultSlotFxs.Count; i++) {
			var body = defaultSlotFxs[i].marker;
			itemsToRemove.AddRange(RemoveFx(defaultSlotFxs[i], body, true));
		}

		foreach (var item in itemsToRemove) {
			m_itemFX.Remove(item.marker, item.fx);
		}
	}

	/// <summary>
	/// Fades out or stops the default-item FX of one hand when it is sheathed, and restarts them
	/// with OnSpawn when it is drawn. Slots other than Mainhand and Offhand return without doing
	/// anything.
	/// </summary>
	private void SetDefaultItemFxSheathed(Item.Slot equipedSlot, bool sheated, bool instantFadeout = false) {
		List<SlotFx> defaultSlotFxs = new List<SlotFx>();

		if (equipedSlot == Item.Slot.Mainhand) {
			defaultSlotFxs = defaultMainhandSlotFxs;
		}
		else if (equipedSlot == Item.Slot.Offhand) {
			defaultSlotFxs = defaultOffhandSlotFxs;
		}
		else {
			return;
		}

		for (int i = 0; i < defaultSlotFxs.Count; i++) {
			var body = defaultSlotFxs[i].marker;
			var fx = defaultSlotFxs[i].fx;

			// Effects flagged stayOnSheated keep running whatever the sheathe state.
			if (defaultSlotFxs[i].stayOnSheated) { continue; }

			HashSet<FX> attachedFX = m_itemFX.GetValues(body);
			if (attachedFX != null) {
				foreach (var frame in attachedFX) {
					// Several effects can share a marker, so only those spawned from this slot's
					// fx are affected.
					if (frame.origin.Equals(fx)) {
						if (sheated) {
							if (!instantFadeout) {
								frame.FadeOut();
							}
							else {
								frame.Stop();
							}
						}
						else {
							frame.OnSpawn();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// This should only be called on 0% PSysStatus
	/// </summary>
	private void ShowDefaultItems() {
		// Each hand is handled only when a default mesh is set. Its renderer's instance materials
		// are recorded, overwriting any earlier entry for the same renderer, so the hide routines
		// can restore them.
		if (defaultMainhandMesh != null) {
			m_mainhandModel = CreateItemModel(defaultMainhandMesh, mainhandAttachSlot, AttackSequence.Mainhand);
			var r = m_mainhandModel.GetComponent<Renderer>();
			if (r) {
				if (m_originalMaterials.ContainsKey(r)) {
					m_originalMaterials[r] = r.materials;
				}
				else {
					m_originalMaterials.Add(r, r.materials);
				}
			}

			for (int i = 0; i < defaultMainhandSlotFxs.Count; i++) {
				ApplyDefaultFx(defaultMainhandSlotFxs[i], defaultMainhandSlotFxs[i].marker, Item.Slot.Mainhand);
			}

			// Spawned effects start active, so the current sheathe state is applied right after
			// spawning; a sheathed weapon then fades its effects.
			SetDefaultItemFxSheathed(Item.Slot.Mainhand, isWeaponSheated, false);
		}

		if (defaultOffhandMesh != null) {
			m_offhandModel = CreateItemModel(defaultOffhandMesh, offhandAttachSlot, AttackSequence.Offhand);

			var r = m_offhandModel.GetComponent<Renderer>();
			if (r) {
				if (m_originalMaterials.ContainsKey(r)) {
					m_originalMaterials[r] = r.materials;
				}
				else {
					m_originalMaterials.Add(r, r.materials);
				}
			}

			for (int i = 0; i < defaultOffhandSlotFxs.Count; i++) {
				ApplyDefaultFx(defaultOffhandSlotFxs[i], defaultOffhandSlotFxs[i].marker, Item.Slot.Offhand);
			}

			SetDefaultItemFxSheathed(Item.Slot.Offhand, isWeaponSheated, false);
		}

		// Runs after both models exist, so attack transforms can refer to the new models.
		RefreshAttackTransforms();
	}

	/// <summary>
	/// After the base class records its renderers, adds or refreshes the shared materials of the
	/// current hand models.
	/// </summary>
	protected override void _StoreOriginalRendererMaterials() {
		base._StoreOriginalRendererMaterials();

		if(m_mainhandModel) {
			Renderer r = m_mainhandModel.GetComponent<Renderer>();
			if(m_originalMaterials.ContainsKey(r)) {
				m_originalMaterials[r] = r.sharedMaterials;
			}
			else {
				m_originalMaterials.Add(r, r.sharedMaterials);
			}
		}
		if(m_offhandModel) {
			Renderer r = m_offhandModel.GetComponent<Renderer>();
			if(m_originalMaterials.ContainsKey(r)) {
				m_originalMaterials[r] = r.sharedMaterials;
			}
			else {
				m_originalMaterials.Add(r, r.sharedMaterials);
			}
		}
	}

	protected override void HideAllVisualEffects() {
		base.HideAllVisualEffects();

		_HideMaterialsFromVisualffects();
	}

	protected override void HideVisualEffects(VisualEffectType type) {
		base.HideVisualEffects(type);

		_HideMaterialsFromVisualffects();
	}

	/// <summary>
	/// Puts back the recorded shared materials on every renderer. Renderers that have been
	/// destroyed compare equal to null under Unity's overloaded equality, so they are skipped.
	/// </summary>
	protected void _HideMaterialsFromVisualffects() {
		if (m_originalMaterials == null) {
			return;
		}
		foreach(var pair in m_originalMaterials) {
			if(pair.Key != null && pair.Value != null) {
				pair.Key.sharedMaterials = pair.Value;
			}
		}
	}

	/// <summary>
	/// The player counts as in combat this frame when at least one attacker is active and switched
	/// into the current world. The search stops at the first match.
	/// </summary>
	protected void CheckCombat() {
		m_inCombatThisFrame = false;
		foreach(Actor key in m_attackers.Keys) {
			if(key.gameObject.activeSelf && key.switchedInThisWorld) {
				// combat state found!
				m_inCombatThisFrame = true;
				break;
			}
		}
	}
	protected override bool HandleAnimEventArgs(string key, string value)
	{
		switch (key)
		{
			case "arrow_visible":
				if(arrowBone != null)
				{
					// Only "true" or "1" shows the arrow; any other value hides it. Returning true
					// marks the key as handled, and other keys go to the base class.
					arrowBone.SetActive(value == "true"|| value == "1");
				}
				return true;
		}
		return base.HandleAnimEventArgs(key, value);
	}

	/// <summary>
	/// Waits until the end of the frame, then checks isEnabled again, so the animator is disabled
	/// only if the player is still inactive by then.
	/// </summary>
	private IEnumerator DisableInactiveAnimatorDelayed()
	{
		yield return new WaitForEndOfFrame();
		if (!isEnabled)
			this.bwu.enabled = false;
	}

	/// <summary>
	/// Uses unscaled time, so idle breaks still play while Time.timeScale is 0. Each time the timer
	/// runs out, the next shuffled break id is sent and the timer is extended by 10–20 seconds.
	/// </summary>
	private void UpdateInventoryAnimations() {
		_inventoryAnimTimer -= Time.unscaledDeltaTime;
		if (_inventoryAnimTimer <= 0) {
	 		_inventoryAnimTimer += UnityEngine.Random.Range(10f, 20f);
			if (_inventoryBreakAnims != null && _inventoryBreakAnims.Length > 0) {
				// The id is read before the index advances. When the last id has been used, the
				// list is reshuffled (and rebuilt) for the next round.
				int animId = _inventoryBreakAnims[_currentInventoryBreakAnim];
				_currentInventoryBreakAnim += 1;
				if (_currentInventoryBreakAnim >= _inventoryBreakAnims.Length) {
					RandomizeInventoryAnimations();
				}
				SetAnimatorInteger("inventory_stand_break", animId);
				SetAnimatorTrigger("inventory_enabled");
			}
		}
	}
	/// <summary>
	/// Builds the shuffled list of idle-break ids from the override controller. It leaves
	/// _inventoryBreakAnims null when the controller is not an override controller or no break
	/// count is found, and UpdateInventoryAnimations then plays nothing.
	/// </summary>
	private void RandomizeInventoryAnimations() {
		_inventoryBreakAnims = null;
		_currentInventoryBreakAnim = 0;
		AnimatorOverrideController aoc = bwu.runtimeAnimatorController as AnimatorOverrideController;
		if (aoc != null) {
		 	List<KeyValuePair<AnimationClip,AnimationClip>> overrides = new List<KeyValuePair<AnimationClip,AnimationClip>>(aoc.overridesCount);
		 	aoc.GetOverrides(overrides);
		 	int maxBreakAnims = 0;
		 	int foundPairs = 0;
		 	for (int i = 0;i < overrides.Count; ++i) {
				string baseClipName = overrides[i].Key.name;
				const string baseClipBegin = "inventory_stand_break_";
				if (baseClipName.StartsWith(baseClipBegin)) {
					const int controllerInventoryAnimationsIdCounter = 1;
					// The last character of the clip name is read as a digit and shifted by one.
					// For example, "inventory_stand_break_2" gives index 3.
					int animationIndex = (int)Char.GetNumericValue(baseClipName[baseClipName.Length - 1]) + controllerInventoryAnimationsIdCounter;

					// if override set to null, limit animations to idx-1
					if (overrides[i].Value == null) {
						maxBreakAnims = Mathf.Min(maxBreakAnims, animationIndex);
					}
					else {
						maxBreakAnims = Mathf.Max(maxBreakAnims, animationIndex);
					}

					++foundPairs;
					// No more than four matching override pairs are examined.
					if (foundPairs == 4) {
						break;
					}
				}
		 	}
		 	// With a count of 3, the array is {1, 2, 3} before shuffling.
		 	if (maxBreakAnims > 0) {
		 		_inventoryBreakAnims = new int[maxBreakAnims];
		 		for (int i = 0; i < maxBreakAnims; ++i) {
		 			_inventoryBreakAnims[i] = i + 1;
		 		}
		 		UnityUtils.Shuffle(_inventoryBreakAnims);
		 	}
		}
	}

    /// <summary>
    /// Turns the arrow bone on after 0.1 seconds of scaled game time.
    /// </summary>
    private IEnumerator EnableArrowBoneDelayed()
    {
        yield return new WaitForSeconds(0.1f);
        if (arrowBone != null) arrowBone.SetActive(true);
    }

	#endregion


	#region Properties

	#region stats

	/// <summary>
	/// With two single weapons, the two weapon chances are averaged; for example, 10 and 20 give
	/// 15. When dual wielding with only one hand equipped, that hand is averaged with the base
	/// chance. Otherwise the mainhand value is used, or the base chance when there is no mainhand.
	/// </summary>
	public override float criticalChance {
		get {
			float result = baseCriticalChance;

			if(hasEquippedTwoSingleWeapons) {
				result = (criticalChanceValueMainhand+criticalChanceValueOffhand)/2f;
			}
			else if(isDualWield) {
				if(mainhand) {
					result = (criticalChanceValueMainhand + baseCriticalChance)/2f;
				}
				else if(offhand) {
					result = (criticalChanceValueOffhand + baseCriticalChance)/2f;
				}
			}
			else if(mainhand) {
				result = criticalChanceValueMainhand;
			}
			// Bonus and modifier are added before the multiplier. For example, (15 + 5 + 0) × 1.5
			// = 30.
			return(result
				+ criticalChanceBonus
				+ GetModifier(ModifierType.CriticalChance))
				* criticalChanceMultiplier;
		}
	}

	/// <summary>
	/// Picks the multiplier in the same order of cases as criticalChance. The modifier is scaled by
	/// 0.01, so a modifier of 50 adds 0.5 before the final multiplication.
	/// </summary>
	public override float criticalMultiplier {
		get {
			float result = baseCriticalMultiplier;

			if(hasEquippedTwoSingleWeapons) {
				result = criticalMultiplierMainhand + criticalMultiplierOffhand;
				result /= 2f;
			}
			else if(isDualWield) {
				if(mainhand) {
					result = criticalMultiplierMainhand + baseCriticalMultiplier;
					result /= 2f;
				}
				else if(offhand) {
					result = criticalMultiplierOffhand + baseCriticalMultiplier;
					result /= 2f;
				}
			}
			else if(mainhand) {
				result = criticalMultiplierMainhand;
			}

			return (result
				+ GetModifier(ModifierType.CriticalMultiplier)*0.01f)
				* criticalMultiplierMultiplier;
		}
	}

	/// <summary>
	/// Weapon-only chance, without bonuses or modifiers. Dual wielding without two single weapons
	/// falls into the mainhand case.
	/// </summary>
	public float criticalChanceWeapon {
		get {
			float result = baseCriticalChance;
			
			if(hasEquippedTwoSingleWeapons) {
				result = (mainhand.criticalChanceWeapon+offhand.criticalChanceWeapon)/2f;
			}
			else if(mainhand) {
				result = mainhand.criticalChanceWeapon;
			}
			return result;
		}
	}

	public float criticalMultiplierWeapon {
		get {
			// When no mainhand is equipped, this falls back to the full criticalMultiplier
			// including modifiers, not to the base value.
			float result = criticalMultiplier;
			
			if(hasEquippedTwoSingleWeapons) {
				result = (mainhand.criticalMultiplierWeapon+offhand.criticalMultiplierWeapon)/2f;
			}
			else if(mainhand) {
				result = mainhand.criticalMultiplierWeapon;
			}

			return result;
		}
	}

	public bool inCombat {
		get {
			return m_inCombatThisFrame;
		}
	}

	/// <summary>
	/// Each resistance override from here to _slashResistancePerLevel returns the matching field of
	/// this class unchanged.
	/// </summary>
	public override float _bluntResistance {
		get {
			return bluntResistance;
		}
	}

	public override float _bluntResistancePerLevel {
        get {
            return bluntResistancePerLevel;
        }
    }

    public override float _darkResistance {
        get {
            return darkResistance;
        }
    }

    public override float _darkResistancePerLevel {
        get {
            return darkResistancePerLevel;
        }
    }

    public override float _divineResistance {
        get {
            return divineResistance;
        }
    }

    public override float _divineResistancePerLevel {
        get {
            return divineResistancePerLevel;
        }
    }

    public override float _earthResistance {
        get {
            return earthResistance;
        }
    }

    public override float _earthResistancePerLevel {
        get {
            return earthResistancePerLevel;
        }
    }

    public override float _fireResistance {
        get {
            return fireResistance;
        }
    }

    public override float _fireResistancePerLevel {
        get {
            return fireResistancePerLevel;
        }
    }

    public override float _iceResistance {
        get {
            return iceResistance;
        }
    }

    public override float _iceResistancePerLevel {
        get {
            return iceResistancePerLevel;
        }
    }

    public override float _lightningResistance {
        get {
            return lightningResistance;
        }
    }

    public override float _lightningResistancePerLevel {
        get {
            return lightningResistancePerLevel;
        }
    }

    public override float _pierceResistance {
        get {
            return pierceResistance;
        }
    }

    public override float _pierceResistancePerLevel {
        get {
            return pierceResistancePerLevel;
        }
    }

    public override float _poisonResistance {
        get {
            return poisonResistance;
        }
    }

    public override float _poisonResistancePerLevel {
        get {
            return poisonResistancePerLevel;
        }
    }

    public override float _slashResistance {
        get {
            return slashResistance;
        }
    }

    public override float _slashResistancePerLevel {
        get {
            return slashResistancePerLevel;
        }
    }

    /// <summary>
    /// Adds the soul-based bonus on top of the base maximum life.
    /// </summary>
    public override float maximumLife {
        get {
            return base.maximumLife + soulHpBonus;
        }
    }
    
	/// <summary>
	/// For example, 50 souls with 10 hitpoints per level give 50 × 10 × 0.002 = 1 extra life.
	/// </summary>
	public float soulHpBonus {
        get {
			return GameStats.soulCount * hitpointsPerLevel * 0.002f;
        }
    }

	public float soulManaRegenBonus {
        get {
			return 0.02f * manaPerSoulMultiplier;
        }
    }

	#endregion

	/// <summary>
	/// Current exposure value (when soul is reclaimed by player, as the effect soul light will be displayed around actor)
	/// </summary>
	public float currentExposure { get { return m_exposure; } }

	/// <summary>
	/// Visual soul reclaim effect (null or empty when there is no visual)
	/// </summary>
	public VisualEffectType exposureVisualType { get { return m_exposureVisualType; } }

	/// <summary>
	/// Returns visual soul type the player gained (None if not caught any)
	/// </summary>
	public VisualEffectType exposureType { get { return m_exposureType; } }

	/// <summary>
	/// Currently used hand
	/// </summary>
	public AttackSequence currentHand {
		get { return m_currentHand; }
		set { m_currentHand = value; }
	}

	/// <summary>
	/// Last input direction (raw, continuous)
	/// </summary>
	public Vector3 controlDirection {
		get { return m_controlDirection; }
		set { m_controlDirection = value; }
	}

	public override Actor target {
		get { return m_clickActor; }
	}

	/// <summary>
	/// Convenient property to setup new target (this sets attackActor)
	/// (when starts attacking, we need different actor type to stop everything we are doing)
	/// WARNING: set this after player attacked...
	/// </summary>
	public Actor attackActor
	{
		get { return m_attackActor; }
		set { m_attackActor = value; }
	}
	public Actor interactActor
	{
		get { return m_interactActor; }
		set { m_interactActor = value; }
	}
	/// <summary>
	/// Player is moving
	/// </summary>
	public bool isMoving {
		get { return m_moving; }
		set { m_moving = value; }
	}

	public bool rollImmunity {
		get { return m_rollImmunity; }
		set { m_rollImmunity = value; }
	}

	/// <summary>
	/// Player is standing (restoring energy etc.)
	/// </summary>
	public bool isStanding {
		get { return m_standing; }
		set { m_standing = value; }
	}

	/// <summary>
	/// Player is attacking
	/// </summary>
	public bool isAttacking {
		get { return m_attacking; }
		set {
			// A dead player can never be marked as attacking, whatever value is assigned.
			if(isDead) value = false;

			m_attacking = value;
		}
	}

	/// <summary>
	/// Player is attacking, targeting? -- unused?
	/// </summary>
	public bool isAttackSequence {
		get { return m_attackSequence; }
		set { m_attackSequence = value; }
	}
	
	public override ActorType type {
		get { return ActorType.Player; }
	}
	
	/// <summary>
	/// Player is rolling (dodging)
	/// </summary>
	public bool isRolling {
		get { return m_rolling; }
	}

	[Obsolete("ignoreInput is deprecated. Use SetIgnoreInput instead.")]
	public bool ignoreInput {
		// Reads through IsIgnoreInput(true) and writes through SetIgnoreInput.
		get { return IsIgnoreInput(true); }
		set { SetIgnoreInput(value);}
	}

	public bool isFemale {
		get { return playerClass == PlayerClass.Female_01; }
	}
	
	/// <summary>
	/// Player attack combo based
	/// </summary>
	public int comboCount {
		get { return m_comboCount; }
	}
	
	/// <summary>
	/// Player max attack combo count (animator capability)
	/// </summary>
	public int maxComboCount {
		get { return m_maxComboCount; }
	}
	
	public float currentSpeed {
		get { return m_currentSpeed; }
	}

	/// <summary>
	/// If enabled, disables mouse/keyboard control
	/// </summary>
	public bool enableInventoryCamera {
		get { return m_inventoryCamera.gameObject.activeSelf; }
		// Both triggers are reset before one is set, so a trigger left pending from an earlier
		// toggle cannot fire as well. Opening the camera resets the break integer and rebuilds the
		// break list.
		set { 
			if (m_inventoryCamera) {
				m_inventoryCamera.gameObject.SetActive(value);

				ResetAnimatorTrigger("inventory_enabled");
				ResetAnimatorTrigger("inventory_disabled");
				SetAnimatorTrigger(value == true ? "inventory_enabled" : "inventory_disabled");

				// randomize idle stand animations for inventory
				if (value) {
					// The first idle break comes after 3–6 seconds; later ones come after 10–20
					// seconds.
					_inventoryAnimTimer = UnityEngine.Random.Range(3f, 6f);
					SetAnimatorInteger("inventory_stand_break", 0);
					RandomizeInventoryAnimations();
				}
			}
		}
	}

	public bool environmentLightActive {
		set {
			// The light is switched on only when requested and neither the shop-buy window nor the
			// stash-take window is open.
			bool hasWindowOpened = GuiMain.Instance && (GuiMain.Instance.shopBuyEnabled || GuiMain.Instance.stashTakeEnabled);
			if (environmentLight)
				environmentLight.gameObject.SetActive(value && !hasWindowOpened);
		}
	}

	public Camera inventoryCamera {
		get { return m_inventoryCamera; }
	}

	public override bool canTurn {
		get {
			return base.canTurn;
		}
		set {
			base.canTurn = value;
		}
	}

	/// <summary>
	/// If true, player is in jump attack 
	/// </summary>
	public bool jumpAttack {
		get { return _jumpAttack; }
		set { _jumpAttack = value; }
	}

	/// <summary>
	/// Player caused game fail, at the end of death sequence, this should be checked and state should be changed (next state)
	/// </summary>
	public bool failedGame { get; set; }

	/// <summary>
	/// If player put out weapons (unused)
	/// </summary>
	public bool isSheathingWeapon {
		set { m_isSheathingWeapon = value; }
		get { return m_isSheathingWeapon; }
	}
	
	public PlayerInput input { get { return m_input; } }

	/// <summary>
	/// If mainhand has weapon, returns its category, if not returns TwoWeapon category (the less will happen on the end)
	/// </summary>
	public Item.ExperienceCategory actualExperiencecategory {
		// Later checks overwrite earlier ones, so bow beats staff, staff beats heavy, and heavy
		// beats light. A light mainhand with a light offhand counts as TwoWeapon, and a light
		// mainhand alone counts as OneHanded.
		get {
			Item.ExperienceCategory result = Item.ExperienceCategory.TwoWeapon;

			if (mainhand) {
				result = mainhand.experienceCategory;

				if (mainhand.isLightWeapon) {
					// skip error when player uses e.g. great axe (TwoHanded without offhand!)
					if (offhand && offhand.isLightWeapon)
						result = Item.ExperienceCategory.TwoWeapon;
					else
						result = Item.ExperienceCategory.OneHanded;
				}
				if (mainhand.isHeavyWeapon) {
					result = Item.ExperienceCategory.TwoHanded;
				}
				if (mainhand.isStaff) {
					result = Item.ExperienceCategory.Staff;
				}
				if (mainhand.isBow) {
					result = Item.ExperienceCategory.Bow;
				}
			}
			return result;
		}
	}
	/// <summary>
	/// if true, notification in ui will be initialized (this is set, but in next frame set to false again, multiple sets won't have effect)
	/// </summary>
	public bool showNotificationsInventoryIsFull {
		// True only while the inventory is full and the timer, after this frame's delta, has
		// dropped below zero.
		get { return m_globalInventory.isFullInventory && m_inventoryIsFullTimer-Time.deltaTime<0f; }
		// Assigning true restarts the 6-second timer; assigning false has no effect.
		set { if(value) m_inventoryIsFullTimer = 6f; }
	}

	/// <summary>
	/// Informs if inventory is full, does not limit picking up items (new item can replace equiped item)
	/// </summary>
	public bool inventoryIsFull { get { return m_globalInventory.isFullInventory; } }

	public Collider currentTrigger { get { return m_currentTrigger; } }
	public int skillPoints {
		get;
		set;
	}
	public int attributePoints {
		get;
		set;
	}

	public Vector3 lastSavePosition {
		get;
		private set;
	}

	public int deathCount {
		get;
		private set;
	}

	/// <summary>
	/// The effective movement cap: the smaller of speedFactor (reduced by drunkenness), the slow
	/// value and the stored MaxMoveFactor.
	/// </summary>
	public float maxMoveFactor {
		get {
			float drunkenSlow = 1;
			// Drunkenness moves the factor from 1 toward PuzzleInteractionMovementFactor.
			// Strengths of 0.001 or less are ignored, and strength is clamped to at most 1.
			if (LorvoZa.ImageEffects.PostFX.drunkenStrength > 0.001f)
				drunkenSlow = Mathf.Lerp(1f, PuzzleInteractionMovementFactor, Mathf.Clamp01(LorvoZa.ImageEffects.PostFX.drunkenStrength));
			return Mathf.Min(speedFactor * drunkenSlow, Mathf.Min(slow, m_maxMoveFactor));
		}
	}

	/// <summary>
	/// Learn gift(s), has preference in next level up
	/// </summary>
	public List<GiftBase> learnGift { 
		get { return m_learnGift; }
		set { m_learnGift = value; }
	}

	/// <summary>
	/// Targeting orientation, movement
	/// </summary>
	public Vector3 targetDirection {
		get { return m_targetDirection; }
	}

	public override uint inventoryCountTakeItem {
		get { return m_globalInventory.countItemInInventory; }
	}

	public override uint inventoryCap {
		get { return m_globalInventory.countCapInventory; }
	}

	public override bool enableInventoryCap {
		set { m_globalInventory.enableInventoryCap = value; }
	}

	public InputDevice currentInputDevice {
		get { return m_currentInput; }
	}

	public bool isWeaponSheated {
		get;
		private set;
	}

    public override float mana {
        get {
            return base.mana;
        }
        set {
            base.mana = value;
        }
    }

    public override bool isSilenced {
        get {
            return base.isSilenced;
        }
        set {
            base.isSilenced = value;
            // The skill panel is updated only when this controller is the active player.
            if (GuiMain.Instance && Game.player == this) {
                GuiMain.Instance.panel.skills.SetPlayerSilenced(isSilenced);
            }
        }
    }

	/// <summary>
	/// The raw stored cap, used as one input of maxMoveFactor above.
	/// </summary>
	public float MaxMoveFactor {
		get {
			return m_maxMoveFactor;
		}
		set {
			m_maxMoveFactor = value;
		}
	}

	/// <summary>
	/// Falls back to defaultWeaponVisualEffect when no mainhand is equipped.
	/// </summary>
	public VisualEffectType weaponVisualEffect {
		get {
			if (mainhand) {
				return mainhand.visualEffect;
			}
			return defaultWeaponVisualEffect;
		}
	}

	// movement player to click actor but manualMoveToDestination used to stop at click actor destination
	public bool manualMoveWalkNearTarget {
		get { return _manualMoveWalkNearTarget; }
		set { _manualMoveWalkNearTarget = value; }
	}
	public bool hasRangedAnimatorController {
		get {
			return _hasRangedAnimatorController;
		}
	}
	public float lastFireEventTime {
		get {
			return _lastFireEventTime;
		}
	}
    #endregion
	#region Properties

	/// <summary>
	/// Stored talents count (when more than 0, user should be informed that talent tree is available)
	/// </summary>
    public Dictionary<int, TalentRPGSkill> storedTalents { get { return m_storedTalents; } }

	/// <summary>
	/// Don't set this in game scripts - it's internal property. See: attackRating.
	/// </summary>
	public double attackRatingOriginal { get; set; }

	#endregion
}
