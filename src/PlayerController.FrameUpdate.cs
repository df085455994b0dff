/*
 * Per-frame and helper logic for the player pawn: effect lists for a given item set, automatic
 * weapon sheathing, target picking, input and path fallback, light placement, dream-world and area
 * exposure, low-health feedback, movement velocity and state resets. Target picking shares
 * TargetValidityForActor and the range helpers, so a change there affects both GetTargetableArray
 * and GetClosestActor. The exposure methods share m_exposure and the two exposure effect maps.
 * Every effect added when exposure saturates is recorded with its source, so _UpdateExposure and
 * _ClearExposureEffects can later remove exactly what was added. PlayerMove turns m_moveVelocity
 * into agent, transform or rigidbody motion depending on which of these is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LorvoZa.ImageEffects;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using NavMeshExtension;

public sealed partial class PlayerController : PawnController, ISerializationCallbackReceiver
{
    #region Functions

    /// <summary>
    /// Fills the reused m_effectsIteration buffer with one flat list. First come the passive and
    /// rune effects of the given items, then the statuses already in m_effects. Existing statuses
    /// are dropped when their source is one of the given items, or, with excludeCurrentSlotType, an
    /// item equipped in any of the given slots. Sources without an Item component are always kept.
    /// Entries after the last one written are reset to default values.
    /// </summary>
    protected void _PrepareEffectsForIterationForItems(HashSet<Item> items, bool excludeCurrentSlotType, List<Item.Slot> slots)
    {
        List<RPGEffectStatus> itemEffectStatus = new List<RPGEffectStatus>();

        int idx = 0;

        // The set exists only when excludeCurrentSlotType is true, and every later use is guarded
        // by the same flag.
        HashSet<Item.Slot> excludeSlots = excludeCurrentSlotType ? new HashSet<Item.Slot>() : null;

        foreach (var item in items)
        {
            // The same slots are added once per item; the HashSet ignores repeats. With an empty
            // items set nothing is added, so no slot is excluded.
            if (excludeCurrentSlotType)
            {
                for (int j = 0; j < slots.Count; j++)
                {
                    excludeSlots.Add(slots[j]);
                }
            }

            // Rune effects are read only while a RuneManager instance exists. A rune that yields
            // no passive effect (null) adds no status.
            if ((RuneManager.Instance != null))
            {
                foreach (var rune in item.runes)
                {
                    RPGEffect runeEffect = RuneManager.Instance.GetPassiveRPGEffectItem(rune, item);
                    if (runeEffect != null)
                    {
                        RPGEffectStatus status = new RPGEffectStatus();
                        status.source = item.gameObject;
                        status.effect = runeEffect;
                        // Duration comes from GetRealDuration with this player as the holder,
                        // while the timestamp uses unscaled real time.
                        status.timeLeft = runeEffect.GetRealDuration(this);
                        status.timeObtained = Time.realtimeSinceStartup;
                        itemEffectStatus.Add(status);
                    }
                }                
            }

            
            foreach (var e in item.effectsPassive)
            {
                RPGEffectStatus status = new RPGEffectStatus();
                status.source = item.gameObject;
                status.effect = e;
                status.timeLeft = e.GetRealDuration(this);
                status.timeObtained = Time.realtimeSinceStartup;

                itemEffectStatus.Add(status);
            }
        }

        // The buffer must hold the new item statuses plus the stored statuses; exclusions below
        // can only lower the number actually written.
        int totalCount = m_effects.GetCount() + itemEffectStatus.Count;

        if (m_effectsIteration.Length < totalCount)
        {
            // The buffer grows to twice the required size and never shrinks. For example, 7
            // entries needed with a length of 5 gives a length of 14, so slowly growing counts do
            // not reallocate every call. The old contents are discarded, which is harmless because
            // filling restarts at index 0.
            m_effectsIteration = new RPGEffectStatus[totalCount * 2];
        }

        for (int i = 0; i < itemEffectStatus.Count; i++)
        {
            m_effectsIteration[idx] = itemEffectStatus[i];
            idx++;
        }

        foreach (var kv in m_effects)
        {           
            //Source
            GameObject src = kv.Key;
            // GetComponent returns null for non-item sources such as skills or areas, so their
            // statuses skip both exclusion checks.
            Item srcItem = src.GetComponent<Item>();
            if (srcItem)
            {                
                // The given items' own effects were already added from their definitions above, so
                // their live statuses are skipped to avoid counting them twice.
                if (items.Contains(srcItem))
                {
                    continue;
                } else if (excludeCurrentSlotType && excludeSlots.Contains(srcItem.eqiuppedSlot))
                {
                    continue;
                }
                
            }

            // All statuses from one source are collected under its key; a null set means that
            // source currently has none.
            HashSet<RPGEffectStatus> actives = m_effects.GetValues(kv.Key);            
            if (actives != null)
            {
                foreach (var activeStatus in actives)
                {                    
                    m_effectsIteration[idx] = activeStatus;
                    idx++;
                }   
            }
        }

        // Clears the tail so entries left from an earlier, longer fill are not read as live
        // statuses.
        Array.Clear(m_effectsIteration, idx, m_effectsIteration.Length - idx);
    }

    /// <summary>
    /// Runs only for the local player. When fully idle, the timer sheathes the weapon after 5 s.
    /// While moving, it keeps counting but is capped at 4 s, so walking alone never sheathes; once
    /// the player stops, sheathing follows about 1 s later. Attacking, casting or combat this frame
    /// resets it. For example, walking for 10 s leaves the timer at 4.0, and standing still for 1 s
    /// more reaches 5.0 and sheathes.
    /// </summary>
    protected void UpdateAutoSheath()
    {
        if (Game.player != this)
        {
            return;
        }
        
        if (!isAttacking && !isAttackMove && !isCasting && !m_inCombatThisFrame && !isMoving)
        {
            // Once sheathed, the timer stops growing, so SetWeaponSheathed is not called again
            // every frame.
            if (!isWeaponSheated)
            {
                m_autoSheatheTimer += Time.deltaTime;
                if (m_autoSheatheTimer >= 5.0f)
                {
                    SetWeaponSheathed(true, false);
                }
            }
        }
        else if(isMoving)
        {
            if (!isWeaponSheated)
            {
                m_autoSheatheTimer += Time.deltaTime;
                m_autoSheatheTimer = Mathf.Min(m_autoSheatheTimer, 4.0f);
            }            
        }
        else
        {
            m_autoSheatheTimer = 0.0f;
        }
    }

    /// <summary>
    /// Only unseen items ever counted toward the notificator, so only they are decremented. The
    /// counter decides through shouldHideNotificator whether the badge should go. The inventory
    /// notificator itself is switched off only for quest rarity, while the top bar is refreshed for
    /// any rarity.
    /// </summary>
    private void HideNotificatorOnRemoveQuestItem(Item item)
    {
        if(!item.isSeen && GuiMain.Instance && GuiSlots.Instance)
        {
            bool shouldHideNotificator;
            GuiMain.Instance.notificatorItemCounter.Decrement(item.slotType, item.itemRarity, out shouldHideNotificator);

            if(shouldHideNotificator)
            {
                if (item.itemRarity == IItem.ItemRarity.QUEST)
                    GuiSlots.Instance.inventory.notificator.SetActive(false);

                GuiMain.Instance.inventory.topBar.RefreshNotificators();
            }
        } 
    }

    /// <summary>
    /// Looks up the first item in the helm slot and the model node that shows it. item_helm is
    /// always reset, to null when the slot is empty. item_model and helm_slot keep their incoming
    /// values unless the lookups succeed.
    /// </summary>
    private void FindHelm(ref Transform item_model, ref Transform helm_slot, ref Item item_helm)
    {
        var item_helm_arr = GetInventoryBySlot(Item.Slot.Helm);

        item_helm = null;
        if (item_helm_arr.Length > 0)
        {
            item_helm = item_helm_arr[0];
        }

        if (item_helm)
        {

            string model_name = item_helm.meshName;
            // Items with an empty meshName are shown by a node named after the item itself.
            if (model_name.Equals(string.Empty))
            {
                model_name = item_helm.name;
            }

            helm_slot = m_slotNode.Find("slot_helm");

            if (helm_slot)
            {
                item_model = helm_slot.Find(model_name);
            }
        }
    }

    protected override void _OnProjectileHitPassed()
    {
        // Each projectile hit that passes counts toward the combo before the base class handles
        // the hit.
        IncreaseCombo();
        base._OnProjectileHitPassed();
    }

    protected float InteractRangeForNPC(Actor a)
    {
        return interactRange + a.interactRangeBonus;
    }

    /// <summary>
    /// Destroyable objects are reached at attack range and other objects at interact range; the
    /// object's own bonus is added in both cases.
    /// </summary>
    protected float InteractRangeForObject(ObjectController a)
    {
        return (a.CheckDestroyable() ? attackRange : interactRange) + a.interactRangeBonus;
    }

    /// <summary>
    /// Same rule as InteractRangeForObject when the actor carries an object controller. Any other
    /// actor gets plain attackRange with no bonus.
    /// </summary>
    protected float InteractRangeForPrioObjectAttack(Actor a)
    {
        if (a.objController)
        {
            float attackRangeWithBonus = attackRange + a.objController.interactRangeBonus;
            float defaultRange = interactRange + a.objController.interactRangeBonus;
            return a.objController.CheckDestroyable() ? attackRangeWithBonus : defaultRange;
        }
        
        return attackRange;
    }

    /// <summary>
    /// Decides whether an actor may be picked as a target. Non-targettable AI is rejected. So is
    /// non-hostile AI that can be interacted with and has not switched into this world. Every other
    /// actor must have a clear line from this player's body centre to its hit point, except hostile
    /// birds, which skip that check.
    /// </summary>
    protected bool TargetValidityForActor(Actor actor)
    {
        AIController ai_controller = actor as AIController;

        bool needs_raycast = true;
        if (ai_controller != null)
        {
            if (!ai_controller.targettable)
            {
                return false;
            }

            if (!ai_controller.isHostile && ai_controller.canInteract && !ai_controller.switchedInThisWorld)
            {
                return false;
            }

            if (ai_controller.isHostile && ai_controller.aiType == AIController.AIType.Bird)
            {
                needs_raycast = false;
            }
        }

        if (needs_raycast)
        {
            //Check if there is anything between us and the Actor
            Vector3 mypos = GetBodyMarker(BodyMarker.BodyCenter).position;
            // Aiming at the actor's hit point instead of its pivot keeps the test independent of
            // how high the pivot sits.
            Vector3 hitpoint = actor.GetHitPoint(transform);//Get a point on the actor.
                                                            //This way it should not matter if the pivot is raised or lowered (beyond the ground)

            Vector3 diff = (hitpoint - mypos);
            float dist = Utils.Distance(mypos, hitpoint);

            // The ray is limited to the distance to the hit point, so colliders behind the actor
            // do not count; any hit on Game.ColliderLayers before that rejects the target.
            bool hit = Physics.Raycast(mypos, diff, dist, Game.ColliderLayers);

            if (hit)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Ranges come from the per-type range checkers, and every candidate uses the same angle. NPCs
    /// are searched first, and objects are searched only when no NPC qualifies, so an object is
    /// never returned while an enemy is pickable. The pick origin is m_origWeaponOffset when set,
    /// otherwise attackOrigin.
    /// </summary>
    protected override brireto.IPickable[] GetTargetableArray(float range, float angle, Vector3 forward, Actor.PickSortType sort, out int size)
    {
        Transform weaponOffset = m_origWeaponOffset == null ? attackOrigin : m_origWeaponOffset;

        brireto.IPickable[] enemies = PickCollidersFromArray(
            new RangeChecker<AIController>(InteractRangeForNPC),
            new ValidityChecker<AIController>(TargetValidityForActor),
            new AngleChecker<AIController>((actor) => { return angle; }),
            forward,
            ref Game.Instance.npc,
            sort,
            out size,
            weaponOffset
            );

        if (size == 0)
        {
            //Last chance for objects to save us!
            brireto.IPickable[] obj = PickCollidersFromArray(
                new RangeChecker<ObjectController>(InteractRangeForObject),
                new ValidityChecker<ObjectController>(TargetValidityForActor),
                new AngleChecker<ObjectController>((actor) => { return angle; }),
                forward,
                ref Game.Instance.objects,
                sort,
                out size,
                weaponOffset
                );

            return obj;
        }
        return enemies;
    }

    public Actor GetClosestActor(float range, RangeChecker<Actor> priorityRange, float angle, Vector3 testForward)
    {
        int count;
        // Results are sorted closest first, so the loops below see nearer actors before farther
        // ones.
        brireto.IPickable[] pickables = GetTargettableArrayPriority(
            range,
            priorityRange,
            TargetValidityForActor,
            angle,
            testForward,
            Actor.PickSortType.Closest,
            out count
        );

        // First pass: finds the closest pickable actor in the player's world or in both worlds. If
        // none exists, the index stays 0.
        int firstInSameWorld = 0;
        for (int i = 0; i < count; i++)
        {
            Actor actor = pickables[i] as Actor;
            if (actor != null && actor.gameObject.activeSelf && _CanPickActor(actor, this))
            {
                if (actor.switcherType == switcherType || actor.switcherType == WorldType.BOTH)
                {
                    firstInSameWorld = i;
                    break;
                }
            }
        }

        // Second pass: starts at that index and returns the first pickable actor. The result is
        // therefore the closest valid actor in the player's world, or, failing that, the closest
        // valid actor in any world. For example, with sorted [A (other world), B (same world)], B
        // is returned; with [A (other world), C (other world)], A is returned.
        for (int i = firstInSameWorld; i < count; i++)
        {
            Actor actor = pickables[i] as Actor;
            if (actor && actor.gameObject.activeSelf)
            {
                if (!_CanPickActor(actor, this))
                {
                    continue;
                }
                return actor;
            }
        }

        return null;
    }

    /// <summary>
    /// Tries the queued cast each call. It is cleared only after Cast succeeds, so a failed attempt
    /// is retried on the next call. If the skill cannot be cast and nothing is being cast now, the
    /// queue is dropped; while a cast is still running, it waits.
    /// </summary>
    protected void CastEnqueued()
    {
        if (m_queuedCast.skill != null)
        {
            if (m_queuedCast.skill.CanCast(this, m_queuedCast.target))
            {

                if (Cast(m_queuedCast.target, m_queuedCast.skill, true, false, m_queuedCast.castEvent))
                {
                    ResetQueuedCast();
                }
            }
            else if (!isCasting)
            {
                ResetQueuedCast();
            }
        }
    }

    protected void UpdateInput()
    {
        //Make sure we move even if IsIgnoreInput is true
        Move(0.0f, true, true, true);

        // Move above still runs on paused, ignored-input and dead frames; only input reading is
        // skipped.
        if (Game.Instance.paused || IsIgnoreInput(true) || isDead)
        {
            return;
        }

        //Games are not controlled by player during player cutscenes
        if (Game.Instance.isometricCamera.isCutsceneMode)
        {
            StopMovement(); //different than to reset the current target in ResetInteraction()
            return;
        }

        // The idle timers advance only on frames where input is processed, not while paused, dead
        // or in a cutscene.
        m_idleTimer += Time.deltaTime;
        m_barkIdleTimer += Time.deltaTime;
        
        // The input source is switched before m_input.Update so this frame is read from the most
        // recently used device.
        SwitchInputSource(VInput.lastActiveDevice);
        m_input.Update();
    }

    /// <summary>
    /// Fills m_input.path with a NavMesh path toward target_point. When no path is found, the
    /// target is moved to the player's height, pulled to 75% of the way, and the search repeats. It
    /// gives up once the flattened target is within 0.5 units. For example, a target 10 units away
    /// is retried at 7.5, 5.625 and so on, about 11 retries before the distance falls below 0.5.
    /// </summary>
    protected bool FindPath(Vector3 target_point)
    {
        if (m_input.path == null)
        {
            return false;
        }

        if (NavMesh.CalculatePath(transform.position, target_point, NavMesh.AllAreas, m_input.path)) // -1 -> NavMesh.AllAreas
        {
            return true;
        }

        Vector3 new_target;
        // The fallback is done on the horizontal plane; new_target.y therefore always equals the
        // player's y.
        target_point.y = transform.position.y;
        new_target.x = transform.position.x + (target_point.x - transform.position.x) * 0.75f;
        new_target.y = transform.position.y + (target_point.y - transform.position.y) * 0.75f;
        new_target.z = transform.position.z + (target_point.z - transform.position.z) * 0.75f;

        if (Vector3.Distance(target_point, transform.position) < 0.5f)
        {
            return false;
        }
        return FindPath(new_target);
    }

    /// <summary>
    /// Places each light on a sphere around a point raised by its offset above the player. The
    /// pitch tilts forward about the x axis first, then the yaw turns it about world up. Only
    /// position is set; the light's rotation is left unchanged.
    /// </summary>
    protected void UpdatePlayerLights()
    {
        if (playerLight)
        {
            Vector3 direction = (Quaternion.AngleAxis(playerLightYaw, Vector3.up) * Quaternion.AngleAxis(playerLightPitch, Vector3.right) * Vector3.forward);

            playerLight.transform.position = transform.position + Vector3.up * playerLightOffset + direction * playerLightDistance;
        }

        if (environmentLight)
        {
            Vector3 direction = (Quaternion.AngleAxis(environmentLightYaw, Vector3.up) * Quaternion.AngleAxis(environmentLightPitch, Vector3.right) * Vector3.forward);

            environmentLight.transform.position = transform.position + Vector3.up * environmentLightOffset + direction * environmentLightDistance;
        }
    }

    /// <summary>
    /// This function is a temporary thingie to tweak the dreamworld exposure update, this is temporary and should be handled with the new altered effect assets
    /// </summary>
    protected void _UpdateDreamWorldExposure()
    {
        // The dream-world exposure is frozen during cutscenes and dialogue.
        if (Script.cutscene.isCutscene || Script.dialogue.isDialogue || Game.Instance.isometricCamera.isCutsceneMode)
        {
            return;
        }

        if (this != Game.player)
        {
            // Players other than the local one lose exposure at 0.05 per second, and their
            // exposure types are cleared.
            m_exposure -= 0.05f * Time.deltaTime;
            m_exposureType = VisualEffectType.None;
            effectExposureVisualType = VisualEffectType.None;
            m_exposure = Mathf.Clamp(m_exposure, 0.0f, 1.0f);
            return;
        }

        m_exposureType = VisualEffectType.None;

        if (Game.isDreamworld)
        {
            m_exposureType = VisualEffectType.Lightning;
            effectExposureVisualType = VisualEffectType.Lightning;
            // In the dream world, exposure rises by 0.05 per second, so it takes 20 s to go from 0
            // to 1.
            m_exposure += 0.05f * Time.deltaTime;
            // Because the value is clamped to 1 at the end of each call, it exceeds 1 here on
            // every frame once saturated, and the damage timer runs on those frames only.
            if (m_exposure > 1.0f)
            {
                m_dreamDamageTimer += Time.deltaTime;
                if (m_dreamDamageTimer > 1)
                {
                    DamageConfig cfg = new DamageConfig();
                    cfg.damageType = DamageType.Pure;
                    // Roughly once a second, the player takes 10% of maximum life as pure damage;
                    // with 200 maximum life, that is 20 per tick.
                    DealDamage(maximumLife * 0.1f, null, cfg);
                    m_dreamDamageTimer = 0f; 
                }
            }
            else
            {
                m_dreamDamageTimer = 0f;
            }
        }
        else
        {
            m_dreamDamageTimer = 0f;
            m_exposureType = VisualEffectType.None;
            effectExposureVisualType = VisualEffectType.None;
            // Outside the dream world, exposure falls 20 times faster, at 1.0 per second.
            m_exposure -= 1.0f * Time.deltaTime;
        }

        m_exposure = Mathf.Clamp(m_exposure, 0.0f, 1.0f);
    }

    /// <summary>
    /// Updates area exposure from three sources: the scene-wide area from NavMeshManager, the area
    /// passed in, and effect-based exposure. The summed level is reduced by the matching elemental
    /// resistance and then moves m_exposure. At full exposure, the areas' RPG effects are applied
    /// once; below 0.99 they are removed again. For the visual type, the last source present wins:
    /// effects override the passed area, which overrides the scene area.
    /// </summary>
    protected override void _UpdateExposure(ExposureArea area)
    {
        // Captured before anything changes, so it reflects the area the player was in before this
        // update.
        VisualEffectType previousExposure = VisualEffectType.None;

        if (IsImmuneAgainst(ImmunityType.Exposure))
        {
            // Immunity removes applied exposure effects but leaves m_exposure untouched.
            _ClearExposureEffects();
            return;
        } 
        else if (m_currentExposureArea)
        {
            previousExposure = m_currentExposureArea.exposureType;
        }

        if (Script.cutscene.isCutscene || Script.dialogue.isDialogue || Game.Instance.isometricCamera.isCutsceneMode)
        {
           _ClearExposureEffects();
            return;
        }

        float currentExposureLevel = 0f;

        RPGEffect[] sceneEffects = null;
        RPGEffect[] areaEffects = null;

        ExposureArea exposureArea = NavMeshManager.Instance.exposureArea;
        if (exposureArea != null)
        {
            currentExposureLevel = exposureArea.exposureIndex;

            if (exposureArea.exposureIndex > 0f)
            {
                // The scene area sets the exposure type only when its index is positive.
                m_exposureType = exposureArea.exposureType;
            }

            sceneEffects = exposureArea.rpgEffects;
            m_exposureVisualType = exposureArea.visualType;
        }

        if (area != null)
        {
            currentExposureLevel += area.exposureIndex;
            areaEffects = area.rpgEffects;
            m_exposureVisualType = area.visualType;
        }

        if (effectExposureIndex != 0f)
        {
            currentExposureLevel += effectExposureIndex;
            m_exposureVisualType = effectExposureVisualType;
        }
        
        bool healingExposure = false;

        // Switching between frozen and burning while some exposure remains counts as healing. The
        // compared type is the one set by the scene area this call, or the value left from
        // earlier.
        if ((previousExposure == VisualEffectType.Frozen && m_exposureType == VisualEffectType.Burning ||
            previousExposure == VisualEffectType.Burning && m_exposureType == VisualEffectType.Frozen) && m_exposure > 0.0f)
        {
            healingExposure = true;
        }
        else
        {
            healingExposure = false;
            if (area != null)
            {
                // Outside the healing case, a passed area's type overrides the scene type.
                m_exposureType = area.exposureType;
            }
        }

        // Rage cancels positive exposure gain; negative levels still apply.
        if (isRaging && currentExposureLevel > 0)
        {
            currentExposureLevel = 0f;
        }

        if (currentExposureLevel > 0f)
        {
            float resistValue = 0.0f;

            switch (m_exposureType)
            {
                case VisualEffectType.Burning: resistValue = GetElementResistance(ElementType.Fire); break;
                case VisualEffectType.Frozen: resistValue = GetElementResistance(ElementType.Ice); break;
                case VisualEffectType.Lightning: resistValue = GetElementResistance(ElementType.Lightning); break;
                case VisualEffectType.Poison: resistValue = GetElementResistance(ElementType.Poison); break;
                case VisualEffectType.Dark: resistValue = GetElementResistance(ElementType.Dark); break;
                default: break;
            }
            
            // Resistance is read as a percentage. For example, a level of 20 with 25 fire
            // resistance becomes 15. Resistance of 100 or more gives 0, and negative resistance is
            // capped by Clamp01, so it never raises the level.
            currentExposureLevel *= Mathf.Clamp01(1f - resistValue / 100f);
        }

        if (Mathf.Abs(currentExposureLevel) > 0.001f)
        {
            float exposureSpeed;
            if (healingExposure)
            {
                // Healing reverses direction and is 12 times faster than normal gain.
                exposureSpeed = currentExposureLevel * (-12.0f) * Mathf.Clamp01(1 - (exposure * 0.01f)) * 0.01f;
            }
            else
            {
                // The gain falls off linearly as the exposure property nears 100 and is zero from
                // there on. For example, a level of 15 with exposure at 0 gives 0.15 per second
                // before exposureRate, so saturating takes about 6.7 s.
                exposureSpeed = currentExposureLevel * Mathf.Clamp01(1 - (exposure * 0.01f)) * 0.01f;
            }

            float previousExposureValue = m_exposure;

            m_exposure += exposureSpeed * Time.deltaTime * Game.Instance.exposureRate;
           
            if (m_exposure >= 1.0f)
            {
                m_exposure = 1f;

                if (sceneEffects != null)
                {
                    foreach (var effect in sceneEffects)
                    {
                        // The maps make each effect apply once per saturation and remember its
                        // source GameObject for later removal.
                        if (!m_exposureSceneEffects.ContainsKey(effect))
                        {
                            AddRPGEffect(effect, exposureArea.gameObject);
                            m_exposureSceneEffects.Add(effect, exposureArea.gameObject);
                        }
                    }
                }

                if (areaEffects != null)
                {
                    foreach (var effect in areaEffects)
                    {
                        if (!m_exposureAreaEffects.ContainsKey(effect))
                        {
                            AddRPGEffect(effect, area.gameObject);
                            m_exposureAreaEffects.Add(effect, area.gameObject);
                        }
                    }
                }
                else
                {
                    // Without area effects, that is when no area was passed or it has none, any
                    // effects left from a previous area are removed while the scene effects stay.
                    foreach (var kv in m_exposureAreaEffects)
                    {
                        RemoveRPGEffect(kv.Key, kv.Value);
                    }

                    m_exposureAreaEffects.Clear();
                }
            }
        }

        // Removal starts below 0.99, not at 1.0. This band keeps effects from being removed and
        // added again when exposure hovers around full.
        if (m_exposure < 0.99f)
        {
            if (m_exposureAreaEffects.Count > 0)
            {
                foreach (var kv in m_exposureAreaEffects)
                {
                    RemoveRPGEffect(kv.Key, kv.Value);
                }

                m_exposureAreaEffects.Clear();
            }

            if (m_exposureSceneEffects.Count > 0)
            {
                foreach (var kv in m_exposureSceneEffects)
                {
                    RemoveRPGEffect(kv.Key, kv.Value);
                }

                m_exposureSceneEffects.Clear();
            }

            if (m_exposure <= 0.0f)
            {
                m_exposure = 0f;
            }
        }
    }

    /// <summary>
    /// Removes every tracked exposure effect from the source it was added with, then empties both
    /// maps so a later saturation can add them again. m_exposure itself is not changed.
    /// </summary>
    private void _ClearExposureEffects()
    {
        if (m_exposureAreaEffects.Count > 0)
        {
            foreach (var kv in m_exposureAreaEffects)
            {
                RemoveRPGEffect(kv.Key, kv.Value);
            }

            m_exposureAreaEffects.Clear();
        }
        
        if (m_exposureSceneEffects.Count > 0)
        {
            foreach (var kv in m_exposureSceneEffects)
            {
                RemoveRPGEffect(kv.Key, kv.Value);
            }

            m_exposureSceneEffects.Clear();
        }
    }

    protected void SetItemAnimLayer(Item item, bool activate = true)
    {
        // Every layer is reset first, so the weapon layer state depends only on whether the weapon
        // is sheathed.
        ResetAnimationLayers();

        SetAnimationLayerWeight("noweapon", isWeaponSheated ? 1.0f : 0.0f, true);
    }

    protected override void TriggerKnockback()
    {
        // The bool is written before the trigger so the transition the trigger fires can read the
        // current knockback state.
        SetAnimatorBool("in_knockback", isKnockback);
        SetAnimatorTrigger("knockback");
    }

    /// <summary>
    /// Initialize the stacks node
    /// </summary>
    protected void InitBackSlots()
    {
        // Iterating a Transform visits only its direct children, so only immediate children of
        // slot_back become back slots, keyed by their names.
        Transform back_slots = UnityUtils.Search(transform, "slot_back", true);

        if (back_slots == null)
        {
            return;
        }

        foreach (Transform child in back_slots)
        {
            m_backSlots.Add(child.name, child);
        }
    }

    /// <summary>
    /// Shows or hides the model of an item carried on the back. The node name is "b_", then "m_"
    /// for the main hand or "o_" for any other slot, then meshName or, if that is empty, the item
    /// name. For example, a main-hand item with meshName "axe" maps to "b_m_axe". Unknown node
    /// names are ignored.
    /// </summary>
    protected void SetVisibleBackItemModel(Item item, Item.Slot slot, bool visible)
    {
        if (item == null)
        {
            return;
        }

        string searched_node = "b_";
        if (slot == Item.Slot.Mainhand)
        {
            searched_node += "m_";
        }
        else
        {
            searched_node += "o_";
        }

        if (item.meshName.Length > 0)
        {
            searched_node += item.meshName;
        }
        else
        {
            searched_node += item.name;
        }

        if (!m_backSlots.ContainsKey(searched_node))
        {
            return;
        }

        if (visible)
        {
            // Materials are applied only when showing, before the node is activated.
            SetMaterialModel(item, m_backSlots[searched_node]);
        }

        m_backSlots[searched_node].gameObject.SetActive(visible);
    }

    protected void InitLowHP()
    {
        //Only create one instance of the sound (per player class...)
        if (Game.Instance && Game.Instance.lowHpSound && !m_lowHpSound)
        {
            // The instance is parented to the player so it follows them, and stopped at once so
            // UpdateLowHP alone controls playback.
            m_lowHpSound = Instantiate(Game.Instance.lowHpSound);
            m_lowHpSound.transform.SetParent(gameObject.transform);
            m_lowHpSound.Stop();
        }
    }

    /// <summary>
    /// Drives the low-health sound volume and the pulsing screen effect from the share of life
    /// left. Inside cutscenes, the sound is stopped and the screen effect is left unchanged.
    /// </summary>
    protected void UpdateLowHP()
    {
        if (Game.Instance == null)
            return;

        if (Script.cutscene.isCutscene)
        {
            if (m_lowHpSound != null && m_lowHpSound.isPlaying)
            {
                m_lowHpSound.Stop();
            }
            return;
        }

        float life_percent = life / maximumLife;

        float durationNormalized = 0f;

        if(!isDead)
        {
            if (life_percent < AttackAnimTurnLockPercent && life_percent > 0.05f)
            {
                // Intensity ramps up as life falls toward 5%. For example, life at 15% gives 1 -
                // (0.15 - 0.05) / 0.2 = 0.5.
                durationNormalized = 1f - (life_percent - 0.05f) / 0.2f;
            }
            else if (life_percent < 0.05f)
            {
                durationNormalized = 1f;
            }
        }

        if (life_percent < AttackAnimTurnLockPercent) 
        {
            // The pulse timer runs only below the threshold and restarts from 0 when health
            // recovers, so each new low-health phase starts at the same pulse phase.
            m_lowHpTimer += Time.deltaTime;
        }
        else 
        {
            m_lowHpTimer = 0f;
        }

        if (m_lowHpSound != null)
        {
            if (durationNormalized > 0.01f && !isDead)
            {
                if (!m_lowHpSound.isPlaying)
                {
                    m_lowHpSound.Play();
                }

                // Volume follows intensity, so at 15% life it plays at half volume.
                m_lowHpSound.volume = durationNormalized;
            }
            else
            {
                if (m_lowHpSound.isPlaying)
                {
                    m_lowHpSound.Stop();
                }
            }
        }

        // smooth pulse motion
        float f = 10.0f;
        // A sine wave and a cosine at twice its frequency are each mapped to 0..1 and multiplied,
        // giving an uneven heartbeat-like pulse. At timer 0, this is 0.5 × 1 = 0.5, and strength
        // is Lerp(0.6, 1, 0.5) × intensity = 0.8 × intensity.
        float pulse = ((Mathf.Sin(m_lowHpTimer * f) + 1) / 2) * ((Mathf.Cos(m_lowHpTimer * f * 2) + 1) / 2);
        PostFX.lowHpStrength = Mathf.Lerp(0.6f, 1.0f, pulse) * durationNormalized;
    }

    /// <summary>
    /// Returns the player to a neutral state. It clears pending attack input and animator attack
    /// and knockback triggers, interrupts casts and forces idle, and restarts the attack sequence
    /// at the main hand. It also stops movement, drops the target, tells the selection listener
    /// nothing is selected, and clears the attack, cast and roll flags.
    /// </summary>
    protected void ResetInteraction()
    {
        if (m_input != null)
        {
            m_input.ResetAttack();
        }

        ResetAnimatorTrigger("attack");
        ResetAnimatorTrigger("knockback");

        SetAnimatorTrigger("cast_interrupt");
        SetAnimatorTrigger("idle");

        SetAnimatorBool("attack_action", false);
        m_currentAttackSequence = AttackSequence.Mainhand;

        StopMovement();

        if (InfobarController.Instance && Game.player == this)
        {
            // The infobar belongs to the local player only, so other players leave it alone.
            InfobarController.Instance.SetActor(null);
        }

        SetTarget(null);

        if (onSelectActorDelegate != null)
        {
            onSelectActorDelegate(null, false);
        }

        isAttacking = false;
        isAttackSequence = false;
        isCasting = false;

        m_rolling = false;
        ResetAnimatorTrigger("roll");
    }

    protected void ResetRageEffect(bool inRage)
    {
        if (Game.Instance == null)
        {
            return;
        }

        if (inRage)
        {
            // The time scale is restored only when leaving rage, and not during the kill cam, so
            // the kill cam's own time scale is not overridden.
            if (Game.Instance.isometricCamera.mode != IsometricCamera.CameraMode.KillCam)
            {
                Game.timeScale = 1f;
            }

            for (int i = 0; i < Game.Instance.enemies.Count; i++)
            {
                AIController enemy = Game.Instance.enemies[i];
                enemy.SetMaterialFloat(Uniforms._RimRage, 0f, true);
            }
        }

        PostFX.rageStrength = 0.0f;
        m_rageOverburnTimer = 0f;
        Shader.SetGlobalFloat(Uniforms._RimRageGlobal, 0f);
        SetMaterialFloat(Uniforms._RimRage, 0f, true);

        // The reverb lives on the game's audio listener, not on this player, and is switched off
        // whenever rage visuals are reset.
        AudioReverbFilter localPlayerReverbFilter = Game.Instance.gameAudioListener.GetComponent<AudioReverbFilter>();
        if (localPlayerReverbFilter)
        {
            localPlayerReverbFilter.enabled = false;
        }
    }

    /// <summary>
    /// When the kill window timer crosses its maximum, exactly 3 kills shows one message and 7 or
    /// more shows another; 4 to 6 kills show nothing. The count is reset either way. The timer is
    /// not reset here, so each window fires at most once.
    /// </summary>
    protected void UpdateMultikillMessage()
    {
        //Quad kill messages
        if (m_enemyKillTimer < m_enemyMaxTimer)
        {
            m_enemyKillTimer += Time.deltaTime;

            if (m_enemyKillTimer >= m_enemyMaxTimer)
            {
                if (m_enemyKillCount == 3)
                {
                    GuiScreenCaption.Instance.DisplayMessageIco("", GFLanguageManager.GetTextValue(202828), "", 4f, GuiResources.Instance.comboKillIco, UtilsGui.GetItemRarityBackground(IItem.ItemRarity.NONE));
                }
                else if (m_enemyKillCount >= 7)
                {
                    GuiScreenCaption.Instance.DisplayMessageIco("", GFLanguageManager.GetTextValue(202829), "", 4f, GuiResources.Instance.comboKillIco, UtilsGui.GetItemRarityBackground(IItem.ItemRarity.NONE));
                }

                m_enemyKillCount = 0;
            }
        }
    }

    protected void PlayerMove()
    {
        // Movement uses the capped frame time so long frames do not produce large jumps.
        var deltatime = Utils.deltaTimeCap;

        Vector3 temp_pos = transform.position - m_previousPosition;
        temp_pos.y = 0.0f;

        // Horizontal speed is measured from the actual position change. The 1/120 s floor keeps
        // tiny frames from inflating it; for example, 0.05 units in 1/240 s reads as 6 units per
        // second, not 12.
        float current_speed = temp_pos.magnitude / Mathf.Max(deltatime, 1.0f / 120.0f);

        m_previousPosition = transform.position;

        // Speed rises instantly but falls smoothly over about 0.07 s, so brief stalls do not
        // flicker the measured speed.
        if (current_speed > m_currentSpeed)
        {
            m_currentSpeed = current_speed;
        }
        else
        {
            m_currentSpeed = Mathf.SmoothDamp(m_currentSpeed, current_speed, ref m_currentSpeedVel, 0.07f);
        }

        // The checks below override the measured speed in order, and later ones win. Casting with
        // a gamepad direction forces 4, but a repeating cast skill still forces 0 afterwards.
        if (Game.Instance.paused)
        {
            m_currentSpeed = 0.0f;
        }

        if (!isMoving && !manualMoveToDestination)
        {
            if (isStanding || isCasting)
            {
                m_currentSpeed = 0.0f;
            }
        }
        if (isAttacking)
        {
            m_currentSpeed = 0.0f;
        }
        if (!IsControlDirection() && isRolling)
        {
            m_currentSpeed = 0.0f;
        }
        if (isHitSlide)
        {
            m_currentSpeed = 0.0f;
        }
        if (m_currentInput == VInput.InputDevice.Gamepad && isCasting && IsControlDirection() && m_queuedCast.skill == null)
        {
            m_currentSpeed = 4.0f;
        }
        if (m_castSkill && m_castSkill.numRepeats > 0)
        {
            m_currentSpeed = 0.0f;
        }

        if (!isDead && canMove && !isHitSlide && !isHit)
        {
            // Motion is applied when movement is forced, when not casting, or when an attack
            // carries its own move speed.
            if (overrideMove || !isCasting || m_attackMoveSpeed > 0.001f)
            {
                Vector3 temp = m_moveVelocity * moveSpeedFactor;

                if (m_agent)
                {
                    if (m_agent.enabled)
                    {
                        if (m_agent.updatePosition)
                        {

                            if (!manualMoveToDestination)
                            {
                                if (_jumpAttack && target)
                                {
                                    FaceTarget(target);
                                    // The step toward the jump-attack plane is scaled down so it
                                    // does not pass the plane. For example, a step of 6 with 3
                                    // left halves the velocity.
                                    float jumpLeft = _jumpAttackPlane.GetDistanceToPoint(transform.position);

                                    float jumpStep = Mathf.Min(m_agent.speed, temp.magnitude);
                                    if (jumpStep > 0.001f && jumpLeft < jumpStep)
                                    {
                                        float jumpStepMax = jumpLeft / jumpStep;
                                        temp *= jumpStepMax;
                                    }


                                    temp.y = 0.0f;

                                    //This is a temporary fix to get around a problem with rootmotion delta position when attacking
                                    if ((!hasHumanRig) || (rootMotionMode == RootMotionMode.Partial && bwu.deltaPosition.magnitude < 0.001f))
                                    {
                                        // Agent velocity is written only for rigs where root
                                        // motion does not already move the character.
                                        m_agent.velocity = temp * maxMoveFactor * _wallSlideFactor;
                                    }
                                }
                                else
                                {
                                    temp.y = 0.0f;

                                    //This is a temporary fix to get around a problem with rootmotion delta position when attacking
                                    if ( (!hasHumanRig) || ( rootMotionMode == RootMotionMode.Partial && bwu.deltaPosition.magnitude < 0.001f) )
                                    {
                                        m_agent.velocity = temp * maxMoveFactor * _wallSlideFactor;
                                    }
                                }

                                var desired = temp.sqrMagnitude;
                                var moving = m_agent.velocity.sqrMagnitude;

                                // If no motion is wanted but the agent keeps moving for 0.1 s, it
                                // is stopped hard.
                                if(desired <= 0.001f && moving > desired)
                                {
                                    m_stopAgentTimer += deltatime;

                                    if (m_stopAgentTimer >= 0.1f)
                                    {
                                        m_stopAgentTimer = 0;
                                        m_agent.velocity = Vector3.zero;
                                        m_agent.Stop();
                                    }
                                }
                                else
                                {
                                    m_stopAgentTimer = 0;
                                }
                            }
                            else // manual move to destination
                            {
                                if (!m_agent.pathPending)
                                {
                                    if (AgentReachedDestination())
                                    {
                                        manualMoveToDestination = false;
                                        if (m_agent.isActiveAndEnabled)
                                        {
                                            m_agent.velocity = Vector3.zero;
                                            m_agent.Stop();
                                            // Without ResetPath, the agent could keep following
                                            // the finished path on later frames.
                                            m_agent.ResetPath(); //This is important!
                                        }
                                    }
                                    else
                                    {
                                        Face2D(m_agent.velocity);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When the agent does not drive the position, the transform is moved
                            // directly on the horizontal plane.
                            transform.position += new Vector3(temp.x * deltatime, 0.0f, temp.z * deltatime);
                        }
                    }
                }
                else
                {
                    // Without an agent, the rigidbody is driven instead, and its vertical velocity
                    // is kept so gravity still applies.
                    m_body.velocity = new Vector3(temp.x, m_body.velocity.y, temp.z);
                }
            }
            else if (!manualMoveToDestination && m_agent && m_agent.isActiveAndEnabled)
            {
                m_agent.velocity = Vector3.zero;
                m_agent.Stop();
            }

        }
        else if (!manualMoveToDestination && m_agent && m_agent.isActiveAndEnabled)
        {
            m_agent.velocity = Vector3.zero;
            m_agent.Stop();
        }

        _UpdateWalkRunMovement();
    }

    /// <summary>
    /// Shows the failure message for 4 s and sets failedGame at once. After 3 s of scaled time it
    /// asks for a respawn 4 s later, so the respawn comes at least 7 s after the call.
    /// </summary>
    protected IEnumerator _FailGame(int reasonFirstLine, int reasonSecondLine)
    {
        GuiScreenCaption.Instance.DisplayMessage(GuiScreenCaption.DisplayType.TwoLines, reasonFirstLine, reasonSecondLine, 4f, GuiScreenCaption.AnimationType.SideFade);
        failedGame = true;
        yield return new WaitForSeconds(3.0f);
        Game.Instance.RespawnPlayerAfterDelay(4.0f);
    }

    protected override void _AddSkill(RPGSkillHelper helper)
    {
        base._AddSkill(helper);
        // Passive skills are registered after the base class has added the skill.
        RegisterPassiveSkill(helper);
    }

    #endregion

    #region Private functions

    private void InitGameplay()
    {
        Game.isStartLocalPlayer = true;
        StopMovement();
    }

    /// <summary>
    /// Returns true only when the global inventory is full and the item is an ordinary one: not
    /// quest rarity, not a note or book, and without an ItemResource component.
    /// </summary>
    private bool ReadyToTake(Item item)
    {
        bool collectable = false;
        collectable = item.GetComponent<ItemResource>() != null;

        return item.itemRarity != IItem.ItemRarity.QUEST && item.itemType != Item.ItemType.NOTE && item.itemType != Item.ItemType.BOOK && m_globalInventory.isFullInventory && !collectable;
    }

    protected override void RestoreItems(Item.Slot slot, ref RPGActor.SerializableItem[] items)
    {
        // A null array restores nothing, not even the base slot.
        if (items == null)
        {
            return;
        }

        // Inventory items skip the base restore, which builds meshes, but are still placed in the
        // global inventory below.
        if (slot != Item.Slot.Inventory)
        {
            base.RestoreItems(slot, ref items);
        }

        // Base restore has already run here for non-inventory slots; this flag gates only the
        // global inventory copies.
        if (!canDeserializeGlobalInventory)
        {
            return;
        }
        
        foreach (var it in items)
        {
            // Empty or unnamed entries are skipped, and so are names with no prefab.
            if (it == null || string.IsNullOrEmpty(it.name))
            {
                continue;
            }

            Item prefab = Items.Instance.GetItem(it.name);

            if (prefab != null)
            {
                Item newItem = _CreateItemFromSerializable(prefab, it);

                // Each item goes back to its saved index within the slot.
                m_globalInventory.SetItem(slot, newItem, it.index);

                if (newItem.junked)    // Change appearance of the item
                {
                    // Junk state is not restored by the item data, so its appearance is set again
                    // here.
                    JunkItem(newItem);
                }
            }
        }
    }

    #endregion
}
