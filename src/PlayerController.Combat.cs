/*
 * Combat side of the player character: each frame it drives the rage screen and audio effects, the
 * pumpkin hex aura and the pickup of nearby blood and items. It also works out damage, tracks
 * combos and levels, and starts attacks, casts and rolls. Animation events (fire, cast, roll,
 * steps) and health changes (damage, heal, death, revive) come back in as overrides of the pawn
 * base class. Much of the state it touches is shared with the base class and the input object:
 * isAttacking, isCasting, m_rolling, m_attackActor and the input path.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using brireto;
using static Script;
using Random = UnityEngine.Random;
using XInputDotNetPure;
using UnityEngine.Serialization;

public sealed partial class PlayerController : PawnController, ISerializationCallbackReceiver
{
	#region Methods
	/// <summary>
	/// Runs the base regeneration first, so rage and death state are current before the rage
	/// visuals are applied. When rage has just ended (it was raging before the base call and is not
	/// now), the effect is reset once.
	/// </summary>
	protected override void UpdateRegeneration()
	{
		var oldRaging = isRaging;
		var oldRaginTimer = m_ragingTimer;

		base.UpdateRegeneration();

		if (isDead)
		{
			return;
		}

		// Strength is 1 between factors 0.2 and 0.9. It ramps up from 0 below 0.2: a factor of 0.1
		// gives 0.5. It climbs above 0.9 at 20 per unit: 0.95 gives 2.0 and 1.0 gives 3.0.
		if (isRaging)
		{
			var strength = 1.0f;
			var oldFactor = rageFactor;
			
			if (oldFactor <= 0.2f)
			{
				strength *= Mathf.Clamp01(oldFactor) * (1.0f / 0.2f);
			}
			else
			{
				if (oldFactor > 0.9f)
				{
					strength += (oldFactor - 0.9f) * 10.0f * 2.0f;
				}
			}
			LorvoZa.ImageEffects.PostFX.rageStrength = strength;

			const float overburnLimit = 1.6f;
			const float overburnMag = 11.0f;
			const float overburnDiv = 0.04f;
			var overburnTime = m_rageOverburnTimer;
			// A sine times a narrow Gaussian, scaled by 11, so the overburn is a short pulse. At a
			// timer of 0.1 it is about 0.86, at 0.2 about 0.80, and by 0.5 it is close to 0. The
			// timer advances 1.6 per second, so the pulse lasts a fraction of a second.
			var overburnVal = Mathf.Sin(overburnTime) * Mathf.Exp(-(overburnTime * overburnTime) / overburnDiv) * overburnMag;
			
			m_rageOverburnTimer += Time.deltaTime * overburnLimit;

			// The first half second of rage uses the full pulse; after that it is halved.
			if (m_ragingTimer < 0.5f)
			{
				LorvoZa.ImageEffects.PostFX.rageOverburn = overburnVal;
			}
			else
			{
				LorvoZa.ImageEffects.PostFX.rageOverburn = overburnVal * 0.5f;
			}

			// Game speed only slows once rage has run over a second and the kill camera is not
			// active. An overburn of 0.86 would give a time scale of about 0.31.
			if (m_ragingTimer > 1.0f && Game.Instance.isometricCamera.mode != IsometricCamera.CameraMode.KillCam)
			{
				Game.timeScale = 1.0f - overburnVal * (0.8f);
			}

			//Set rage color
			var enemies = Game.Instance.enemies;
			// Every enemy and the player get the same rim strength, so the whole scene is tinted
			// together.
			for (var e = 0; e < enemies.Count; e++)
			{
				var enemy = enemies[e];
				enemy.SetMaterialFloat(Actor.Uniforms._RimRage, strength);
			}
			SetMaterialFloat(Actor.Uniforms._RimRage, strength);
			Shader.SetGlobalFloat(Actor.Uniforms._RimRageGlobal, 1.0f);

			var reverb = Game.Instance.gameAudioListener.GetComponent<AudioReverbFilter>();
			if (reverb)
			{
				reverb.enabled = true;
				// Mathf.Lerp clamps its factor, so any strength of 1 or more gives -2200, and a
				// strength of 0.5 gives -6100.
				reverb.room = Mathf.Lerp(-10000.0f, -2200.0f, strength);
			}
		}
		else if (oldRaging)
		{
			ResetRageEffect(true);
		}
	}

	/// <summary>
	/// Only summoned minions count, and only when they are alive, targettable and within
	/// PumpkinHexAuraRadius. Enemies already in _pumpkinHexActorsProcessed are skipped, so each one
	/// is handled at most once while that set holds it. Nothing happens once the hex duration falls
	/// to 0.01 or below.
	/// </summary>
	protected void UpdatePumpkinHexAura()
	{
		if (pumpkinHexDuration <= 0.01f || !isEnabled)
		{
			return;
		}
		var enemies = Game.Instance.enemies;
		for(int i = 0; i < enemies.Count; ++i)
		{
			var enemy = enemies[i];
			if(enemy == null)
			{
				continue;
			}
			if(enemy.isDead || !enemy.targettable)
			{
				continue;
			}
			if(enemy.rpgCategory != RPGCategory.Minion)
			{
				continue;
			}
			// A minion that summons must have finished being summoned before it can be hexed.
			if(enemy.summons)
			{
				if(enemy.summonState != AIController.SummonState.Summoned)
				{
					continue;
				}
			}
			if(_pumpkinHexActorsProcessed.Contains(enemy))
			{
				continue;
			}

			if(Vector3.Distance(enemy.transform.position, transform.position) > PumpkinHexAuraRadius)
			{
				continue;
			}

			ProcessPumpkinHex(enemy);
		}
	}

	protected void ProcessSphericalCollisions()
	{
		_ProcessSphericalCollisionsBlood();
		// Blood is always gathered. Automatic item pickup is skipped when the NoItemPicking
		// capability is set.
		if(UnityUtils.Unmask(capabilities, (uint)PlayerCapabilities.NoItemPicking))
		{
			return;
		}
		_ProcessSphericalCollisionsItems();
	}

	protected void _ProcessSphericalCollisionsItems()
	{
		// The count is read once before the loop. The loop ends at the first pickable Item or Gem
		// within reach, so at most one pickup happens per call.
		for (int i = Game.Instance.droppedItems.Count, j = 0; j < i; j++)
		{
			var item = Game.Instance.droppedItems[j];

			var diff = item.GetHitPoint(transform) - transform.position;
			var sqrMag = diff.sqrMagnitude;
			// The reach is the inner sphere plus the pick radius. It is squared so it can be
			// compared with the squared distance without a square root.
			var sphereMag = GetInnerSphere() + IItem.PickRadiusSq;
			sphereMag *= sphereMag;
			if (sqrMag > sphereMag)
			{
				continue;
			}

			// Anything that is neither an Item nor a Gem is passed over.
			var it = item as Item;
			if(it)
			{
				if(it.pickable)
				{
					Take(it, true);
					break;
				}
			}
			else
			{
				var gem = item as Gem;
				if(gem && gem.pickable)
				{
					Take(gem, 1);
					break;
				}
			}
		}
	}

	protected void _ProcessSphericalCollisionsBlood()
	{
		// Unlike items, every piece of blood in reach is claimed in the same call.
		for (int i = Game.Instance.droppedBlood.Count, j = 0; j < i; j++)
		{
			var blood = Game.Instance.droppedBlood[j];

			var diff = blood.transform.position - transform.position;
			var sqrMag = diff.sqrMagnitude;
			var sphereMag = GetInnerSphere() + Blood.PickRadiusSq;
			sphereMag *= sphereMag;
			if (sqrMag > sphereMag)
			{
				continue;
			}

			// Only idle blood (not in a merge) is pulled in. The blood then moves to this player
			// on its own.
			if (blood.mergeStatus == Blood.MergeStatus.Idle)
			{
				blood.activateMove = true;
				blood.target = gameObject;
			}
		}
	}

	public void GetDamageMinMax(out float min, out float max, DamageSlot slot)
	{
		// Without a weapon in the slot, the range is ±10% of base damage plus level growth. For
		// example, base 10, level 3, multiplier 0.1 and 2 per level give min 9+2+4=15 and max
		// 11+2+4=17.
		var min_damage = baseDamage * 0.9f + baseDamage * (level - 1) * BaseDamagePerLevelMultiplier + baseDamagePerLevel * (level - 1);
		var max_damage = baseDamage * 1.1f + baseDamage * (level - 1) * BaseDamagePerLevelMultiplier + baseDamagePerLevel * (level - 1);

		// In dual wield, a weapon in the requested slot replaces the base range. An empty slot
		// keeps the level-based range.
		if (isDualWield)
		{
			if (offhand && slot == DamageSlot.Offhand)
			{
				GetWeaponDamageMinMax(out min_damage, out max_damage, slot);
			}

			if (mainhand && slot == DamageSlot.Mainhand)
			{
				GetWeaponDamageMinMax(out min_damage, out max_damage, slot);
			}
		}
		else
		{
			if (mainhand && slot == DamageSlot.Mainhand)
			{
				GetWeaponDamageMinMax(out min_damage, out max_damage, slot);
			}
			else if (slot == DamageSlot.Offhand)
			{
				min = 0.0f;
				max = 0.0f;
				return;
			}
		}

		// Flat bonuses are added before the multipliers, so the multipliers also scale the
		// bonuses.
		min_damage += damageBonus + damageFromClass;
		min_damage *= damageMultiplier * damageModifier * m_specialAttackMultiplier;

		max_damage += damageBonus + damageFromClass;
		max_damage *= damageMultiplier * damageModifier * m_specialAttackMultiplier;

		min = min_damage;
		max = max_damage;
	}

	public override float damageFromClass
	{
		get
		{
			return GetModifier(RPGActor.ModifierType.WarriorDamage);
		}
	}

	/// <summary>
	/// Same formula as GetDamageMinMax, but it rolls once in 0.9–1.1 unless noRandom is set. Which
	/// hand's damage applies follows the current attack sequence instead of a slot argument.
	/// </summary>
	public override float GetDamage(bool noRandom = false)
	{
		float damage = baseDamage * (!noRandom ? Random.Range(0.9f, 1.1f) : 1.0f) + baseDamage * (level - 1) * BaseDamagePerLevelMultiplier + baseDamagePerLevel * (level - 1);

		float plusDamage = 0f;
		if (offhand && m_currentAttackSequence == AttackSequence.Offhand)
		{
			plusDamage = damageOffhand;
		}
		else
		{
			plusDamage = damageMainhand;
		}
		// A positive weapon damage replaces the whole base and level figure; it is not added to
		// it.
		if (plusDamage > 0.0f)
		{
			damage = plusDamage;
		}

		damage += damageBonus + damageFromClass;
		damage *= damageMultiplier * damageModifier * m_specialAttackMultiplier;
		
		if (GuiConsole.megaDamage)
		{
			damage = 100000f;
		}

		return damage;
	}

	/// <summary>
	/// Each hit restarts a three second window. The highest count reached is kept in
	/// m_maxComboCount even after a reset.
	/// </summary>
	public void IncreaseCombo()
	{
		++m_comboCount;
		m_comboTimer = 3.0f;

		if (m_comboCount > m_maxComboCount)
		{
			m_maxComboCount = m_comboCount;
		}
	}

	/// <summary>
	/// Meant to be called each frame; the combo drops to zero once the three second window runs
	/// out.
	/// </summary>
	public void UpdateCombo()
	{
		m_comboTimer -= Time.deltaTime;
		if (m_comboTimer <= 0.0f)
		{
			ResetCombo();
		}
	}

	public void ResetCombo()
	{
		m_comboCount = 0;
		m_comboTimer = 0.0f;
	}

	/// <summary>
	/// The thresholds 100, 50 and 20 are scaled by comboTresholdMultiplier and then cut to whole
	/// numbers. A multiplier of 0.5 gives 50, 25 and 10. Below the lowest threshold the multiplier
	/// is 1, and the bonus is not added.
	/// </summary>
	public override float GetComboBloodMultiplier()
	{
		float comboBloodMultiplier = 1f;
		if (m_comboCount >= (int)(100f * comboTresholdMultiplier))
		{
			comboBloodMultiplier = 3 + comboBloodMultiplierBonus;
		}
		else
		{
			if (m_comboCount >= (int)(50f * comboTresholdMultiplier))
			{
				comboBloodMultiplier = 2 + comboBloodMultiplierBonus;
			}
			else
			{
				if (m_comboCount >= (int)(20f * comboTresholdMultiplier))
				{
					comboBloodMultiplier = MaximumWaterDepth + comboBloodMultiplierBonus;
				}
			}
		}

		// The returned value is kept in m_prevBloodMultiplier as well.
		m_prevBloodMultiplier = comboBloodMultiplier;

		return comboBloodMultiplier;
	}

	/// <summary>
	/// Compares the shared experience total with the amount needed at the current level. At exactly
	/// the maximum level it always returns false.
	/// </summary>
	public bool CanLevelUp()
	{
		if (level == GameStats.maxActorLevel)
		{
			return false;
		}

		var exp = GameStats.GetActorLevelExperience(level);
		if (GameStats.experience >= exp)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Lower or equal levels are ignored and higher ones are capped at the maximum. Points are
	/// granted per level gained, so going from 2 to 5 grants three levels' worth of skill and
	/// attribute points.
	/// </summary>
	public void LevelUp(int newLevel)
	{
		if (newLevel <= level)
		{
			return;
		}

		if (newLevel > GameStats.maxActorLevel)
		{
			newLevel = GameStats.maxActorLevel;
		}

		var prevLevel = level;
		level = newLevel;

		rpgStrength.ResetModifiers(level);
		rpgAgility.ResetModifiers(level);
		rpgEndurance.ResetModifiers(level);
		rpgWillpower.ResetModifiers(level);

		skillPoints += GameStats.skillPointsPerLevel * (level - prevLevel);
		attributePoints += GameStats.attributePointsPerLevel * (level - prevLevel);

		lvlupNotificators[0] = true;
		lvlupNotificators[1] = true;
		// The third notifier is switched on only when the new level is a multiple of three. Going
		// from 2 to 4 leaves it as it was.
		lvlupNotificators[2] = ((level % 3) == 0 ? true : lvlupNotificators[2]);

		if (GuiCharactersManager.Instance)
		{
			GuiCharactersManager.Instance.RefreshNotificators();
		}
	}

	public void FaceTarget(Actor target)
	{
		if (target)
		{
			var origin = attackTransform.position;
			var direction = attackTransform.forward;
			// With directional control input, the stick direction is used instead of the attack
			// transform's facing.
			if (IsControlDirection())
			{
				direction = controlDirection;
			}
			var hitPoint = target.GetHitPoint(origin, direction); //direction is essential because we can attack with controller omnidirectionally
			var face = hitPoint - transform.position;
			// The height difference is dropped so the character only turns around the vertical
			// axis.
			face.y = 0.0f;
			Face(face.normalized);
		}
	}

	/// <summary>
	/// Bit i is set when layer i has a weight above 0.99. Returns 0 before Awake or without an
	/// animator.
	/// </summary>
	public uint GetAnimatorLayerMask()
	{
		if(!awakeWasCalled)
		{
			return 0;
		}
		if(bwu == null)
		{
			return 0;
		}
		uint mask = 0;
		for(int i = 0; i < bwu.layerCount; ++i)
		{
			if(bwu.GetLayerWeight(i) > 0.99f)
			{
				mask |= 1u << i;
			}
		}
		return mask;
	}

	/// <summary>
	/// Counterpart of GetAnimatorLayerMask: set bits give a weight of 1, clear bits give 0. Partial
	/// weights are not restored, so a layer at 0.5 comes back as 0 after a round trip.
	/// </summary>
	public void ApplyAnimatorLayerMask(uint mask)
	{
		if(!awakeWasCalled)
		{
			return;
		}
		if(bwu == null)
		{
			return;
		}
		for(int i = 0; i < bwu.layerCount; ++i)
		{
			var state = (((ulong)mask & (1u << i)) == 0) ? false : true;
			bwu.SetLayerWeight(i, state ? 1.0f : 0.0f);
		}
	}

	public void Attack(AttackType type)
	{
		// A skill still repeating blocks new attacks.
		if (m_castSkill && m_castSkill.numRepeats > 0)
		{
			return;
		}

		if (isAttacking || isKnockback || isBlockingDamage)
			{ return; }

		// Trails are turned off before the canAttack and pre-cast checks, so they go off even when
		// the attack is refused.
		SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
		SetWeaponTrailEnabled(false, AttackSequence.Offhand);
		if (!canAttack || m_castingState == CastingState.PreCast)
			{ return; }

		isCasting = false;
		isAttacking = true;
		isAttackSequence = true;

		// The two attack variants are picked at random. Index 2 is the destroy-object animation,
		// used when a melee attack targets an object.
		int parameter_index = UnityEngine.Random.value < 0.5f ? 0 : 1;
		if(type == AttackType.Melee)
		{
			if(_hasDestroyItemAttackAnim)
			{
				if(target is ObjectController)
				{
					parameter_index = 2;
				}
				else
				{
					var mousePlayerInput = m_input as MousePlayerInput;
					if(mousePlayerInput != null && mousePlayerInput.clickActor is ObjectController)
					{
						parameter_index = 2;
					}
				}
			}
		}

		SetAnimatorInteger("cast_sequence", parameter_index);
		SetAnimatorTrigger("attack");
		SetAnimatorBool("attack_action", true);
		SetAnimatorBool("attack_firing", true);

		// Attack animations cycle 0, 1, … attackAnimationsCount-1, then back to 0.
		if (++m_currentAttackAnim >= attackAnimationsCount)
		{
			m_currentAttackAnim = 0;
		}

		m_attackType = type;
		m_autoSheatheTimer = 0f;
		SetWeaponSheathed(false);
	}

	/// <summary>
	/// Any pending arrow-bone coroutine is stopped before a new one starts, so only one runs at a
	/// time. OnFireEvent also stops it.
	/// </summary>
	public override void OnAttack()
	{
		base.OnAttack();

		if(_enableArrowBoneDelayedImpl != null)
		{
			Game.DoStopCoroutine(_enableArrowBoneDelayedImpl);
			_enableArrowBoneDelayedImpl = null;
		}
		_enableArrowBoneDelayedImpl = Game.DoCoroutine(EnableArrowBoneDelayed());
	}

	/// <summary>
	/// Builds a helper for the skill and adds it to the skill list. It then registers it through
	/// _AddSkill and tells skillRefresh listeners, if any.
	/// </summary>
	public RPGSkillHelper AddSkill(RPGSkill skill, RPGSkillHelper.SlotPosition slotPosition, float animationSpeed = 1f, RPGActor.SkillSet skillSet = RPGActor.SkillSet.Set1)
	{
		var helper = new RPGSkillHelper(skill);
		helper.slotPosition = slotPosition;
		helper.animationSpeed = animationSpeed;
		helper.skillSet = skillSet;
		skills.list.Add(helper);
		_AddSkill(helper);
		if (skillRefresh != null)
		{
			skillRefresh();
		}
		return helper;
	}

	public void AddTalent(CraftingTalentType talentType, int value)
	{
		craftingTalents.Add(talentType, value);
	}

	/// <summary>
	/// Remove the skill from skill list
	/// </summary>
	public void RemoveSkill(RPGSkill skill)
	{
		if (!skill)
		{
			return;
		}

		// All list entries for this skill are removed, as well as its passive registration and its
		// helper in the skill set.
		skills.list.RemoveAll((RPGSkillHelper sh) => sh.skill == skill);

		UnregisterPassiveSkill(skill);
		if (m_skillHelpers.ContainsKey(skill))
		{
			var helper = m_skillHelpers[skill];
			m_skills.Remove(helper.skillSet, helper);
		}
		m_skillHelpers.Remove(skill);
	}

	/// <summary>
	/// Refuses to queue the skill already being cast. A failed CanCast shows a silenced message or
	/// a low-mana message and sound. A null skill goes straight to the base method.
	/// </summary>
	public override bool EnqueueCast(GameObject target, ActiveRPGSkill skill, OnSkillCast castEvent = null)
	{
		if (m_castSkill == skill)
		{
			return false;
		}

		if (skill && !skill.CanCast(this, target))
		{
			if (isSilenced)
			{
				ShowSilencedMsg();
			}
			if (skill.manaCost > mana)
			{
				if (GuiMain.Instance)
				{
					GuiMain.Instance.panel.PlaySkillCooldownSound();
				}
				ShowLowManaMsg();
			}
			return false;
		}

		return base.EnqueueCast(target, skill, castEvent);
	}

	public override bool Cast(GameObject target, ActiveRPGSkill skill, bool callRPC = true, bool ignoreCheck = false, OnSkillCast castEvent = null)
	{
		if (isKnockback)
		{
			return false;
		}

		// While rolling or casting, only the same skill can be cast again, unless ignoreCheck is
		// set.
		if (!ignoreCheck && (isRolling || isCasting) && m_castSkill != skill)
		{
			return false;
		}

		// An interrupting skill first leaves any running attack animation, then triggers the cast
		// interrupt.
		if (isAttacking && skill.interrupt)
		{
			SetAnimatorTrigger("exit_attack");
		}

		if (skill.interrupt)
		{ 
			SetAnimatorTrigger("cast_interrupt");
		}

		// Only when the base cast succeeds does it reset the path corner, end the attack state and
		// unsheathe.
		if (base.Cast(target, skill, callRPC, ignoreCheck, castEvent))
		{
			m_input.pathCurrentCorner = 0;
			isAttacking = false;
			isAttackSequence = false;
			SetWeaponSheathed(false);
			return true;
		}

		return false;
	}

	public override void DoAttack(DamageConfig damageCfg)
	{
		int priorityOut;
		// Targets inside attackRange and attackAngle around the current facing, with every actor
		// accepted. The priority index found is passed on with them.
		var targets = GetTargettableArrayPriority(
			attackRange,
			new Actor.RangeChecker<Actor>(InteractRangeForPrioObjectAttack),
			(actor)=>{ return true; },
			attackAngle,
			transform.forward,
			Actor.PickSortType.None,
			out priorityOut
			);
		_ProcessAttack(priorityOut, targets, damageCfg);
	}

	/// <summary>
	/// Ignored while already moving unless checkMove is false. Velocity is still set during
	/// knockback, but the moving flag and cast interruption are not.
	/// </summary>
	public void Move(float speed, bool checkMove = true, bool canInteruptAttack = true, bool canInteruptCasting = true)
	{
		if (m_moving && checkMove)
		{
			return;
		}

		m_moveVelocity = transform.forward * speed * realMoveSpeed;
		if (speed > 0.0f)
		{
			m_idleTimer = 0.0f;
			m_barkIdleTimer = 0.0f;

			if (isKnockback)
			{
				return;
			}

			isMoving = true;

			// An attack-move does not interrupt casting.
			if (isCasting && canInteruptCasting && !isAttackMove)
			{
				SetAnimatorTrigger("cast_interrupt");
				isCasting = false;
			}
		}
	}

	public void SetSwitchedPlayer(PlayerController other)
	{
		m_switchedPlayer = other;
		// The name is kept next to the reference, so the switched player can be looked up by name
		// later.
		m_switchedPlayerName = other != null ? other.uniqueName : null;
	}

	public void ClearPath()
	{
	} 

	public override void StopMovement(bool resetTargets = false)
	{
		// A manual move to a destination is not stopped by this call.
		if (manualMoveToDestination)
		{
			return;
		}
		base.StopMovement(resetTargets);

		if(m_input == null)
		{
			return;
		}

		// The path is rewound and its corners cleared, so movement does not resume along the old
		// route.
		m_input.pathCurrentCorner = 0;

		if (m_input.path != null)
		{
			m_input.path.ClearCorners();
		}

		if (isAttacking)
		{
			SetAnimatorTrigger("stop_attack");
		}

		SetAnimatorBool("attack_action", false);
		m_currentAttackSequence = AttackSequence.Mainhand;

		m_currentSpeed = 0.0f;
		SetAnimatorFloat("move_speed", 0.0f);

		// Storing the current position keeps the next frame from seeing a jump.
		m_previousPosition = transform.position;

		m_moveVelocity = Vector3.zero;

		if (resetTargets)
		{
			m_attackActor = null;
			m_interactActor = null;
		}

		overrideMove = false;
	}

	public override void OnCastEvent(AnimationEvent evt)
	{
		base.OnCastEvent(evt);

		if (m_attackActor)
		{
			m_attackActor = null;
		}

		// The bark goes through Game.player, not necessarily this character.
		Game.player.Bark(BarkType.BARK_SKILL_USE);
	}

	public override void OnFireEvent(AnimationEvent evt)
	{
		///NOTE: due to how animation events are executed (IK animation playing order), two actions can happen during event "OnFire":
		///1. skill cast + skill animation under IK
		///2. a item destroy + item destroy animation under IK
		///
		///In this case, item animation is played after skill animation as intended. But item destroy is processed BEFORE skill event cast and no effect get spawned.
		///To handle it somehow we protect ProcessAttack for multiple enter in the same frame.
		if(Time.frameCount == m_attackFrame)
		{
			return;
		}
		m_attackFrame = Time.frameCount;
		if(!ProcessAnimationEvent(evt, true))
		{
			return;
		}
		// Runs only when ProcessAnimationEvent accepts the event. The arrow bone is then hidden
		// and the fire time recorded.
		base.OnFireEvent(evt);
		if (m_attackActor)
		{
			m_attackActor = null;
		}
		isAttacking = false;

		if(_enableArrowBoneDelayedImpl != null)
		{
			Game.DoStopCoroutine(_enableArrowBoneDelayedImpl);
			_enableArrowBoneDelayedImpl = null;
		}
		if(arrowBone != null)
		{
			arrowBone.SetActive(false);
		}

		_lastFireEventTime = Time.time;
	}

	public override void OnFirePrepareEvent(AnimationEvent evt)
	{
		base.OnFirePrepareEvent(evt);
	}

	protected override bool OnDamage(float damage, GameObject damager, DamageConfig cfg)
	{
		// No damage is taken during cutscenes, dialogue, ignored input, cutscene camera mode or
		// record mode. Base attacks are also ignored while roll immunity is on.
		if (cutscene.isCutscene || dialogue.isDialogue || IsIgnoreInput(true) || Game.Instance.isometricCamera.isCutsceneMode)
		{
			return false;
		}

		if(Game.gameType == Game.GAME_TYPE.RECORD)
		{
			return false;
		}

		if (cfg.baseAttack && rollImmunity)
		{
			return false;
		}

		var oldLifeRealValue = life;

		if (!base.OnDamage(damage, damager, cfg))
		{
			return false;
		}

		if (damage < maximumLife * 0.05f && !cfg.isContinual)
		{
			Bark(BarkType.BARK_DAMAGE_LOW);
		}

		if (damage > maximumLife * m_enemyMaxTimer && !cfg.isContinual)
		{
			Bark(BarkType.BARK_DAMAGE_HIGH);
		}

		// Measured from life before and after the base call, so it is the life actually lost,
		// which can differ from the damage passed in.
		var realDamage = oldLifeRealValue - life;
		if (GameStats.IsInCombat())
		{
			GameStats.combatDamage += realDamage;
		}

		// Vibration strength follows raw damage: 5 damage gives 0.5 for 0.12 seconds.
		VInput.Vibrate(damage / 10.0f, 0.12f);

		if (cfg.hitAnimation)
		{
			SpawnHitEffect(0.12f, 0.7f);
		}

		m_autoSheatheTimer = 0.0f;

		if ((lifePercent <= m_enemyMaxTimer) && (oldLifeRealValue > m_enemyMaxTimer) && !isDead)
		{
			Game.player.Bark(BarkType.BARK_LOW_HP);
		}

		// The low-health tutorial is shown once, below 20% life. The quest helper state 2 marks it
		// as done.
		if (lifePercent < 0.2f && !isDead && Script.quest.getQuestHelperState("tutorial_lowhp") != 2)
		{
			Script.quest.setQuestHelperState("tutorial_lowhp", 2);
			TutorialManager.Show(TutorialMessageType.Ress_onLowHP, false);
		}

		return true;
	}

	public override void OnHeal(float value)
	{
		base.OnHeal(value);
		if (GameStats.IsInCombat())
		{
			GameStats.combatHealing += value;
		}
	}

	/// <summary>
	/// Heals exactly the missing life through the path that does not reset the combo.
	/// </summary>
	public override void FullHeal()
	{
		var fullHealing = (maximumLife - m_life);
		OnHealNoComboReset(fullHealing);
	}

	public void OnHealNoComboReset(float value)
	{
		_OnHeal(value, true);
		if (GameStats.IsInCombat())
		{
			GameStats.combatHealing += value;
		}
	}

	public override void OnDeath(GameObject killer, DamageConfig cfg)
	{
		// Effects not granted by items are removed before the base death handling runs.
		RemoveAllRPGEffects(RemoveRPGEffectsType.NotFromItem);
		base.OnDeath(killer, cfg);
		ResetRageEffect(LorvoZa.ImageEffects.PostFX.rageStrength > 0.001f);

		if (GuiCharactersManager.Instance != null)
		{
			GuiCharactersManager.Instance.RefreshDeathIcons();
		}

		// The dream player's death ends the run straight away. For other players, the camera
		// switches to the closest survivor if this was the active player. The death menu opens
		// only when no other playable actor is alive.
		switch (switcherType)
		{
			case WorldType.REALWORLD:
			{
				if (this == Game.dreamPlayer)
				{
					Game.player.FadeOut(MaximumWaterDepth);

					if (Game.Instance.mapScript)
					{
						Game.Instance.mapScript.OnPlayerDeath(this);
					}

					if (Game.Instance.wipeHappened != null)
					{
						Game.Instance.wipeHappened();
					}
					Game.DoCoroutine(Game.OpenDeathMenuWithDelay(1.0f));
				}
				else
				{
					if (Game.player == this)
					{
						if (Game.Instance.deathFX != null)
						{
							FX.Spawn(Game.Instance.deathFX, Game.player.CheckBodyMarker(BodyMarker.BodyCenter), false, true);
						}
						Game.player.MakeVisible(false);
						Game.DoCoroutine(Game.SwitchToClosestPlayerWithDelay(1.0f));
						if(Scenes.GetCurrentSceneName() != "ch3_ziggurat_test_02")
						{
							ShadowNetwork.SendEvent(ShadowNetwork.EventType.LOSER, NetworkManager.EventValueOp.Add);
						}
					}

					Game.lastDeadPlayer = uniqueName;

					if (Game.Instance.mapScript)
					{
						Game.Instance.mapScript.OnPlayerDeath(this);
					}

					bool allPlayersDead = true;
					if (Game.playableActors != null)
					{
						// The scan starts at index 1, so slot 0 is not checked. In the real world
						// a survivor only counts if its switcher is also the real world.
						for (int i = 1; i < Game.playableActors.Length; ++i)
						{
							if (Game.playableActors[i] != null && !Game.playableActors[i].isDead && Game.playableActors[i].switcher == WorldType.REALWORLD)
							{
								allPlayersDead = false;
							}
						}
					}

					if (allPlayersDead)
					{
						if (Game.Instance.wipeHappened != null)
						{
							Game.Instance.wipeHappened();
						}

						Game.player.Bark(BarkType.BARK_PUPPET_DEAD_ALL);

						Game.DoCoroutine(Game.OpenDeathMenuWithDelay(1.0f));
					}
					else
					{
						Game.player.Bark(BarkType.BARK_PUPPET_DEAD);
					}
				}
				break;
			}
			case WorldType.DREAMWORLD:
			{
				if (Game.Instance.mapScript)
				{
					Game.Instance.mapScript.OnPlayerDeath(this);
				}

				if (this == Game.dreamPlayer)
				{
					Game.player.FadeOut(MaximumWaterDepth);
					if (Game.Instance.wipeHappened != null)
					{
						Game.Instance.wipeHappened();
					}
					Game.DoCoroutine(Game.OpenDeathMenuWithDelay(MaximumWaterDepth));
				}
				else
				{
					if (Game.player == this)
					{
						if (Game.Instance.deathFX != null)
						{
							FX.Spawn(Game.Instance.deathFX, Game.player.CheckBodyMarker(BodyMarker.BodyCenter), false, true);
						}
						Game.player.MakeVisible(false);
						Game.DoCoroutine(Game.SwitchToClosestPlayerWithDelay(1.0f));
						if(Scenes.GetCurrentSceneName() != "ch3_ziggurat_test_02")
						{
							ShadowNetwork.SendEvent(ShadowNetwork.EventType.LOSER, NetworkManager.EventValueOp.Add);
						}
					}

					Game.lastDeadPlayer = uniqueName;

					bool allPlayersDead = true;
					if (Game.playableActors != null)
					{
						// In the dream world any living playable actor from index 1 on counts as a
						// survivor.
						for (int i = 1; i < Game.playableActors.Length; ++i)
						{
							if (Game.playableActors[i] != null && !Game.playableActors[i].isDead)
							{
								allPlayersDead = false;
							}
						}
					}
					if (allPlayersDead)
					{
						if (Game.Instance.wipeHappened != null)
						{
							Game.Instance.wipeHappened();
						}
						Game.DoCoroutine(Game.OpenDeathMenuWithDelay(1.0f));
					}
					else
					{
						Game.player.Bark(BarkType.BARK_PUPPET_DEAD);
					}
				}
				break;
            }
		}

		if (onSelectActorDelegate != null)
		{
			onSelectActorDelegate(null, false);
		}

		// Movement and targets are cleared, rolling and attack-move stop, and animator speed
		// returns to 1. The queued cast is dropped and visual overrides are removed.
		StopMovement(true);
		m_clickActor = null;
		m_rolling = false;
		ResetAnimatorTrigger("roll");
		StopAttackMove();
		bwu.speed = 1.0f;

		ResetQueuedCast();
		HideAllVisualEffects();
		_RestoreOriginalRendererMaterials();
		SetOverlay(null, 0.0f, true);

		++deathCount;
		GameAnalytics.OnPlayerDeath(this, killer, cfg);

		if (GuiMain.Instance)
		{
			GuiMain.Instance.CloseAllWindow();
		}
	}

	/// <summary>
	/// failedGame is cleared even when the base revive refuses.
	/// </summary>
	public override bool Revive(bool onlyWhenDead = true)
	{
		failedGame = false;

		if (!base.Revive(onlyWhenDead))
		{
			return false;
		}

		m_exposure = 0;
		ResetInteraction();

		// Movement, attacks, casting and the immunity stack are reset, so a revived player starts
		// with no leftover restrictions.
		canMove = true;
		canAttack = true;
		canCastSpells = true;

		m_immunityStack = 0;

		SetItemAnimLayer(mainhand, true);
		SetItemAnimLayer(offhand, true);

		m_rolling = false;
		ResetAnimatorTrigger("roll");
		StopAttackMove();

		Game.Instance.isometricCamera.ResetInstantly();

		if (GuiMain.Instance && GuiMain.Instance.panel && GuiMain.Instance.panel.life)
		{
			GuiMain.Instance.panel.life.GetComponent<GuiLife>().fastChangeProgress = true;
		}

		if (skillRefresh != null)
		{
			skillRefresh();
		}

		SetOverlay(null, 0.0f, false);

		GuiCharactersManager.Instance.RefreshDeathIcons();
		return true;
	}

	public void Roll(Vector3 direction)
	{
		// A queued cast blocks rolling. So do death, knockback, hit slide, no movement, or too
		// little stamina.
		if (m_queuedCast.skill != null) //prevent to roll while casting spell
			return;

		if (isDead || isKnockback || !canMove || isHitSlide || !canRoll)
			{ return; }

		// A new roll only starts when none is running. OnRollEnd clears m_rolling so the next one
		// can begin.
		if (!m_rolling)
		{
			m_rollTimer = rollDelay;
			SpendStamina(m_rollPrice);

			if (isAttacking)
			{
				SetAnimatorTrigger("exit_attack");
			}

			isAttackMove = false;
			// Rolling cancels any attack, cast, attack input and damage block, so the roll takes
			// over the animator.
			m_input.ResetAttack();
			SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
			SetWeaponTrailEnabled(false, AttackSequence.Offhand);
			isAttacking = false;
			isAttackSequence = false;
			isCasting = false;
			m_input.attackInputTimer = 0.0f;

			if (isBlockingDamage)
			{
				BlockDamage(false);
			}

			m_rolling = true;

			ResetQueuedCast();

			SetAnimatorTrigger("roll");
			bwu.speed = 1.0f;

			Face(direction);

			// A sink area's roll effect takes the place of the default one.
			if (m_currentSinkArea != null && m_currentSinkArea.rollFX != null)
			{
				FX.Spawn(m_currentSinkArea.rollFX, transform, false, true);
			}
			else if (onRollEffect)
			{
				FX.Spawn(onRollEffect, transform, true, true);
			}

			GameStats.SetStatistic(GameStats.StatisticType.DEPRECATED_5, GameStats.GetStatistic(GameStats.StatisticType.DEPRECATED_5) + 1);
		}
	}

	public bool canRoll
	{
		get
		{
			// Rolling needs at least one roll's worth of stamina.
			return stamina >= m_rollPrice;
		}
	}

	public float rollDelay
	{
		get
		{
			return m_rollDelay;
		}
	}

	public void RollInterrupt()
	{
		if (isRolling && bwu)
		{
			SetAnimatorTrigger("roll_interrupt");
		}
	}

	/// <summary>
	/// Ignored when the animation event is not valid. A sink area's roll-event effect takes the
	/// place of the default one.
	/// </summary>
	public void OnRollEvent(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
			{ return; }

		if (m_currentSinkArea != null && m_currentSinkArea.rollEventFX != null)
		{
			FX.Spawn(m_currentSinkArea.rollEventFX, transform, false, true);
		}
		else if (onRollEventEffect != null)
		{
			FX.Spawn(onRollEventEffect, transform, false, true);
		}
	}

	public void OnRollEnd()
	{
		m_rolling = false;
	}

	public override void DoStep(int foot)
	{
		if (m_tesselationMasks != null)
		{
			for (int i = m_tesselationMasks.Length, j = 0; j < i; j++)
			{
				var tesselationMask = m_tesselationMasks[j];
				// Foot 1 drives the left-foot mask and foot 0 the right-foot mask. Only the first
				// matching mask applies a step.
				if (((foot == 1) && (tesselationMask.style == TesselationMask.Style.LeftFoot)) || ((foot == 0) && (tesselationMask.style == TesselationMask.Style.RightFoot)))
				{
					tesselationMask.ApplyStep();
					break;
				}
			}
		}
		base.DoStep(foot);
	}
	#endregion
}
