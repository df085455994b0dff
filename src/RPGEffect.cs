/*
 * Defines one status effect as inspector-edited data and carries it out on an actor. CheckActor
 * gates every entry point on the passive trigger condition. Apply runs once when the effect lands:
 * it writes control flags such as canMove and isSilenced, seeds a per-attribute countdown in the
 * status object and spawns one FX keyed by guid. Tick is driven with Time.deltaTime and does two
 * jobs: it fires periodic damage, healing and mana drain from those countdowns, and it folds stat
 * modifiers into the actor's accumulator fields. Hit applies the one-shot attributes (period at or
 * below zero), and Remove undoes the flags Apply set and removes the FX by the same guid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// A MonoBehaviour, so every effect is a scene or prefab object with a GameObject name, which
/// ToString prints. Its behaviour comes from the attributes list, read in order by Apply, Tick, Hit
/// and Remove. Each of those methods switches on the attribute type and ignores any type it has no
/// case for.
/// </summary>
[Serializable]
public class RPGEffect : MonoBehaviour {

    // world anchor = where to display visuals
    public enum Position {
        Nowhere,
        OverHead
    }

    /// <summary>
    /// Conditions evaluated by CheckActor. None, and any value without a case there, passes
    /// unconditionally. Cloth never passes. PlayerHasActiveSkill looks at Game.player and not at
    /// the actor the effect sits on.
    /// </summary>
    public enum Trigger {
        None, Rage, Dualwield, LowHealth, Evade,
        OneHanded, NotFullHealth, Sword, Axe, Hammer,
        Bow, Staff, Shield, TwoHanded, Cloth, LightArmor,
        HighExposure, HeavyArmor, PlayerHasActiveSkill
    }

    [Tooltip("Where to display the visuals.")]
    public Position position;

    /// <summary>
    /// Identity shared by every copy of this effect. Apply and Remove use it as the key for the
    /// actor's effect FX, so stacked instances of one effect share a single spawned FX. It is
    /// filled lazily by EnsureGUID, and an assigned value is never regenerated.
    /// </summary>
    [ReadOnly]
    public string guid = string.Empty;

    [Tooltip("Icon to be used in GUI.")]
    public Sprite icon;

    [Tooltip("The instances of this effect coming from the SAME SOURCE stack, adding the effect multiple times. If false, they just refresh the duration.")]
    public bool stacks = true;
    /// <summary>
    /// Read together with stacks: -1 means no cap on the number of stacks.
    /// </summary>
    [ShowWhen("stacks")]
    [Tooltip("Set -1 for infinite maximum stacks")]
    public int maxStacks = -1;

    // Extra Effects Type
    public RPGEffectStatus.RPGEffectSource effectSource;

    /// <summary>
    /// FX prefab and attach point spawned by Apply. Nothing is spawned when its fx is null.
    /// </summary>
    public AttachFx attachedApplyFX;
    /// <summary>
    /// When true, the FX is spawned at the attach transform's current position and rotation and
    /// parented to it. When false, it goes through the Spawn overload that takes the attach
    /// transform, the stay flag and whether the actor's GameObject is inactive in the hierarchy.
    /// </summary>
    public bool followAttachedTransformFx = false;

    [Tooltip("Name to be used in GUI.")]
    public TranslatableText effectName;
    [Tooltip("Description to be used in GUI.")]
    public TranslatableText effectDescription;

    /// <summary>
    /// Base seconds. GetRealDuration adds an attribute-scaled amount to it and clamps the sum at
    /// zero. Heal, HealPercent and DealManaDamage divide by that result to spread a total over the
    /// effect's lifetime.
    /// </summary>
    [Tooltip("Duration in seconds.")]
    public float duration = 0.0f;

    /// <summary>
    /// Zero disables scaling. Only Strength, Agility, Endurance and Willpower change the duration.
    /// Any other non-zero value falls through the switch in GetRealDuration and leaves the base
    /// duration.
    /// </summary>
    [Tooltip("Attribute modifying the skill duration")]
    public RPGActor.DamageAttribute durationAttribute = 0;
    [Tooltip("Attribute Modifier modifying the skill duration")]
    public float durationAttributeModifier = 0;

    [Tooltip("The effect lasts forever.")]
    public bool infinite = false;

    /// <summary>
    /// Copied into the DamageConfig of instant damage dealt by Hit. Together with
    /// applyVisualEffectDeath, it goes to the target for its hit or death visuals.
    /// </summary>
    [Tooltip("Visual effect (condition) to trigger if the actor this effect is active on has defined an FX for the given type.")]
    public VisualEffectType visualEffect = VisualEffectType.None;

    public bool applyVisualEffectDeath = false;

    /// <summary>
    /// Checked by CheckActor at the start of Apply, Tick and Hit. When it fails, Apply returns
    /// false, Tick returns true having done nothing, and Hit does nothing.
    /// </summary>
    [Tooltip("Condition for passive skills (PASSIVE ONLY)")]
    public Trigger trigger = 0;

    /// <summary>
    /// Passed unchanged to Game.player.HasActiveSkill along with requireActiveSkillName when the
    /// trigger is PlayerHasActiveSkill.
    /// </summary>
    [ShowWhen("trigger", ShowWhenAttribute.Condition.Equals, (int)Trigger.PlayerHasActiveSkill)]
    public bool equalName = false;

    [HideInInspector]
    public bool allPuppetsAffected = false;

    [HideInInspector]
    public bool givenByAddedActorAllPuppetsEffect = false;

    [HideInInspector]
    public float timeObtainedOverride = 0.0f;

    [HideInInspector]
    public bool additionalEffect = false;

    [ShowWhen("trigger", ShowWhenAttribute.Condition.Equals, (int)Trigger.PlayerHasActiveSkill)]
    public string requireActiveSkillName = string.Empty;

    /// <summary>
    /// Percentage kept within 0 to 100 by the inspector range.
    /// </summary>
    [Tooltip("Chance to add this effect")]
    [Range(0, 100)]
    public int chance = 100;

    /// <summary>
    /// Hidden from the default inspector. Order matters: attributes are handled in list order, and
    /// Tick stops at the first Invisibility or Sleep attribute that returns false.
    /// </summary>
    [HideInInspector]
    public List<RPGEffectAttribute> attributes = new List<RPGEffectAttribute>();

    /// <summary>
    /// Assigns a fresh Guid string only when guid is empty, so a value saved with the asset
    /// survives reloads. Calling it again is harmless.
    /// </summary>
    public void EnsureGUID() {
        if (guid.Length == 0) {
            guid = System.Guid.NewGuid().ToString();
        }
    }

    /// <summary>
    /// Makes sure the FX key exists before any Apply or Remove on this instance uses it.
    /// </summary>
    public void Awake() {
        EnsureGUID();
    }

    /// <summary>
    /// Linear scan that stops at the first attribute whose type matches. An empty list gives false.
    /// </summary>
    public bool ContainsAttributeOfType(RPGEffectAttribute.RPGAttributeType type) {
        for (int i = 0; i < attributes.Count; i++) {
            if (attributes[i].type == type)
                return true;
        }
        return false;
    }

    public override string ToString() {
        return string.Format("{0} ({1}) [{2}]", effectName._key > 0 ? effectName._key.ToString() : "<none>", infinite ? "infinite" : duration + "s", gameObject.name);
    }

    /// <summary>
    /// Starts from the base duration and adds the owning attribute's GetModifier for the configured
    /// scale factor. Example: duration 5 with a modifier of 3 gives 8 seconds. A modifier of -7
    /// gives -2, which is clamped to 0. With a null actor only the base duration, after clamping,
    /// is returned.
    /// </summary>
    public float GetRealDuration(RPGActor actor) {
        float time = duration;

        // All three must hold. A zero attribute or a zero modifier skips scaling entirely, without
        // calling GetModifier.
        if (actor && durationAttribute != 0 && durationAttributeModifier != 0) {
            switch (durationAttribute) {
                case RPGActor.DamageAttribute.Strength:
                    time += actor.rpgStrength.GetModifier(durationAttributeModifier);
                    break;
                case RPGActor.DamageAttribute.Agility:
                    time += actor.rpgAgility.GetModifier(durationAttributeModifier);
                    break;
                case RPGActor.DamageAttribute.Endurance:
                    time += actor.rpgEndurance.GetModifier(durationAttributeModifier);
                    break;
                case RPGActor.DamageAttribute.Willpower:
                    time += actor.rpgWillpower.GetModifier(durationAttributeModifier);
                    break;
            }
        }

        // Never returns a negative duration. Tick divides by this value, and a result of 0 makes
        // that divisor 0.
        if (time < 0)
            time = 0;

        return time;
    }

    /// <summary>
    /// Starts the effect on an actor. It walks every attribute, seeds its countdown and applies
    /// control-type attributes (Sleep, Stun, Freeze, Root, Silence, Hook, Imprisonment and others)
    /// that can be resisted or refused. It copies effectSource into the status and spawns the
    /// shared FX when at least one attribute took. It returns false when the trigger check fails,
    /// when the list is empty, or when every attribute was blocked.
    /// </summary>
    public virtual bool Apply(RPGActor actor, RPGEffectStatus status) {
        if (actor && !CheckActor(actor))
            return false;

        // Counts refused attributes. Each case increments it at most once before breaking, so it
        // never exceeds attributes.Count. Types without a case here, such as damage or stat
        // modifiers, never count as blocked.
        int blockApply = 0;
        PlayerController actorPlayerC = actor.GetComponent<PlayerController>();

        for (int i = 0; i < attributes.Count; i++) {
            RPGEffectAttribute attrib = attributes[i];
            // Seeds the countdown Tick reads for periodic attributes. Because it starts at the
            // full period, the first periodic tick fires only after one period has elapsed, not on
            // the frame of application. This happens even for attributes that are blocked below.
            if (attrib.period > 0)
                status.periods[attrib] = attrib.period;


            // The actor is notified before the type-specific handling, so it is called for every
            // attribute, including ones that end up blocked.
            actor.OnRpgAttributeApply(attrib);

            switch (attrib.type) {
                // Sleep is refused by Sleep immunity or by an actor whose cast cannot be
                // interrupted. Otherwise it cancels a player's roll and an AI's attack move, locks
                // turning, moving, attacking and casting, stops movement and plays the stun
                // animation. Unlike Stun there is no random resist and the rest of the party is
                // untouched.
                case RPGEffectAttribute.RPGAttributeType.Sleep: {
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Sleep)) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(203931), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (!actor.isCastingInterruptable) {
                            blockApply++;
                            break;
                        }
                        if (actorPlayerC && actorPlayerC.isRolling) {
                            actorPlayerC.RollInterrupt();
                        }

                        AIController actorAI = actor as AIController;
                        if (actorAI) {
                            actorAI.StopAttackMove();
                        }

                        actor.canTurn = false;
                        actor.canMove = false;
                        actor.canAttack = false;
                        actor.canCastSpells = false;
                        actor.StopMovement(false);
                        actor.isCasting = false;
                        actor.ApplyStunAnimation();

                        InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetText(204248), GuiInfoBarText.TextType.Info, false);

                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Stun: {
                        // Three gates, in order: hard Stun immunity; a random resist, where
                        // Random.Range(0, 100) yields 0 to 99 so a stunImunity of 25 resists on 25
                        // of the 100 outcomes (25%); and an actor whose cast cannot be
                        // interrupted. The first two show the same localized info text. The third
                        // blocks silently.
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Stun)) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(203925), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (UnityEngine.Random.Range(0, 100) < actor.stunImunity) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(203925), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (!actor.isCastingInterruptable) {
                            blockApply++;
                            break;
                        }
                        if (actorPlayerC && actorPlayerC.isRolling) {
                            actorPlayerC.RollInterrupt();
                        }

                        AIController actorAI = actor as AIController;
                        if (actorAI) {
                            actorAI.StopAttackMove();
                        }

                        // Stunning a player character also freezes every other playable character
                        // in Game.playableActors and disables actor switching. Remove for Stun
                        // reverses both across the same array.
                        if (actorPlayerC) {
                            Game.canSwitchActors = false;
                            PlayerController[] p =  Game.playableActors;
                            for (int k = 0; k < p.Length; k++) {
                                if (p[k] != actorPlayerC) {
                                    p[k].canTurn = false;
                                    p[k].canMove = false;
                                    p[k].canAttack = false;
                                    p[k].canCastSpells = false;
                                    p[k].StopMovement(false);
                                    p[k].isCasting = false;
                                    p[k].ApplyStunAnimation();
                                }
                            }
                        }

                        actor.canTurn = false;
                        actor.canMove = false;
                        actor.canAttack = false;
                        actor.canCastSpells = false;
                        actor.StopMovement(false);
                        actor.isCasting = false;
                        actor.ApplyStunAnimation();

                        InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(204243), GuiInfoBarText.TextType.Info, false);

                        // Runs after the actor is fully locked, so skills triggered by being
                        // stunned see the stunned state.
                        actor.ProcessTriggeredSkills(RPGSkill.SkillEvent.Stunned);

                        break;
                    }
                // Same three gates as Stun, with freezeImmunityPercent as the random resist.
                // Unlike Stun it also clears canAnim and plays no stun animation. Remove for
                // Freeze restores the Animator speed.
                case RPGEffectAttribute.RPGAttributeType.Freeze: {
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Freeze)) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(203927), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (UnityEngine.Random.Range(0, 100) < actor.freezeImmunityPercent) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(203927), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (!actor.isCastingInterruptable) {
                            blockApply++;
                            break;
                        }
                        if (actorPlayerC && actorPlayerC.isRolling) {
                            actorPlayerC.RollInterrupt();
                        }

                        AIController actorAI = actor as AIController;
                        if (actorAI) {
                            actorAI.StopAttackMove();
                        }

                        // For a player the lock spreads to the other party members as in Stun,
                        // with canAnim cleared for them too. No animation trigger is set on them.
                        if (actorPlayerC) {
                            Game.canSwitchActors = false;
                            PlayerController[] p = Game.playableActors;
                            for (int k = 0; k < p.Length; k++) {
                                if (p[k] != actorPlayerC) {
                                    p[k].canTurn = false;
                                    p[k].canMove = false;
                                    p[k].canAttack = false;
                                    p[k].canCastSpells = false;
                                    p[k].isCasting = false;
                                    p[k].canAnim = false;
                                    p[k].StopMovement(false);
                                }
                            }
                        }

                        actor.canTurn = false;
                        actor.canMove = false;
                        actor.canAttack = false;
                        actor.canCastSpells = false;
                        actor.canAnim = false;
                        actor.StopMovement(false);
                        actor.isCasting = false;

                        InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(204244), GuiInfoBarText.TextType.Info, false);

                        break;
                    }
                // A rolling player is refused before immunity is checked and without any info
                // text. Since that path breaks out of the case, no roll is interrupted below. Root
                // only clears canMove and stops movement, leaving turning, attacking and casting
                // available.
                case RPGEffectAttribute.RPGAttributeType.Root: {
                        if (actorPlayerC && actorPlayerC.isRolling) {
                            blockApply++;
                            break;
                        } else if (actor.IsImmuneAgainst(Actor.ImmunityType.Root)) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(203928), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        }

                        if (actorPlayerC && actorPlayerC.isRolling) {
                            actorPlayerC.RollInterrupt();
                        }

                        AIController actorAI = actor as AIController;
                        if (actorAI) {
                            actorAI.StopAttackMove();
                        }

                        actor.canMove = false;
                        actor.StopMovement(false);

                        InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(204245), GuiInfoBarText.TextType.Info, false);

                        break;
                    }

                // Resisted like Stun, using silenceImmunityPercent. On success only spellcasting
                // is disabled and any current cast is dropped. The info text is shown only when
                // the actor is a PlayerController and the info bar instance exists.
                case RPGEffectAttribute.RPGAttributeType.Silence: {
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Silence)) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(203926), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (UnityEngine.Random.Range(0, 100) < actor.silenceImmunityPercent) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(203926), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (!actor.isCastingInterruptable) {
                            blockApply++;
                            break;
                        }
                        actor.canCastSpells = false;
                        actor.isSilenced = true;
                        actor.isCasting = false;

                        PlayerController playerT = actor as PlayerController;
                        if (playerT && InfobarController.Instance) {
                            InfobarController.Instance.AddInfobarText(playerT, GFLanguageManager.GetTextValue(200802), GuiInfoBarText.TextType.Info, false);
                        }
                        break;
                    }
                // Immunity, DamageImmunity, Invisibility and Reflect only raise actor flags. Their
                // cases in Remove lower the same flags. Invisibility raises isImmune as well.
                case RPGEffectAttribute.RPGAttributeType.Immunity: {
                        actor.isImmune = true;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.DamageImmunity: {
                        actor.isImmuneToDamage = true;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Invisibility: {
                        actor.isImmune = true;
                        actor.isInvisible = true;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Reflect: {
                        actor.isReflecting = true;
                        break;
                    }
                // Strips the actor's skill buff statuses immediately. Remove has no matching case,
                // so nothing is restored when this effect ends.
                case RPGEffectAttribute.RPGAttributeType.Debuff: {
                        actor.RemoveSkillsBuffsRPGEffectStatuses();
                        break;
                    }
                // Hook is refused by Hook immunity or an uninterruptible cast. It locks the actor
                // and, for any PlayerController, blocks actor switching. Other party members are
                // not affected.
                case RPGEffectAttribute.RPGAttributeType.Hook: {
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Hook)) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(2171), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (!actor.isCastingInterruptable) {
                            blockApply++;
                            break;
                        }
                        AIController actorAI = actor as AIController;
                        if (actorAI) {
                            actorAI.StopAttackMove();
                        }

                        actor.canTurn = false;
                        actor.canMove = false;
                        actor.canAttack = false;
                        actor.canCastSpells = false;
                        if (actor as PlayerController) {
                            Game.canSwitchActors = false;
                        }
                        actor.StopMovement(false);
                        actor.isCasting = false;
                        break;
                    }
                // Adds the immunity type carried by the attribute. Remove takes away the same
                // type.
                case RPGEffectAttribute.RPGAttributeType.SetImmunity: {
                        actor.AddImmunity(attrib.immunity);
                        break;
                    }
                // Adds to the absorb fraction and caps it at 1.0. Example: an existing 0.7 plus
                // 0.5 becomes 1.0, not 1.2. Remove subtracts the attribute value and floors the
                // result at 0.
                case RPGEffectAttribute.RPGAttributeType.SetAbsorbDamage: {
                        actor.absorbDamageValue += attrib.value;
                        actor.absorbDamageValue = Mathf.Min(actor.absorbDamageValue, 1.0f);
                        break;
                    }
                // Refused by Imprisonment immunity, by an uninterruptible cast, or when the target
                // is an AI of category MiniBoss or Boss. The boss refusal shows the same text as
                // the immunity one.
                case RPGEffectAttribute.RPGAttributeType.Imprisonment: {
                        AIController actorAI = actor as AIController;
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Imprisonment)) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(204308), GuiInfoBarText.TextType.Info, false);
                            blockApply++;
                            break;
                        } else if (!actor.isCastingInterruptable) {
                            blockApply++;
                            break;
                        } else if (actorAI) {
                            if (actorAI.rpgCategory == RPGActor.RPGCategory.MiniBoss || actorAI.rpgCategory == RPGActor.RPGCategory.Boss) {
                                InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(204308), GuiInfoBarText.TextType.Info, false);
                                blockApply++;
                                break;
                            }
                        }
                        if (actorPlayerC && actorPlayerC.isRolling) {
                            actorPlayerC.RollInterrupt();
                        }

                        // For AI targets this also makes them neither targetable nor attackable
                        // through Script.actor. Remove for Imprisonment turns both back on.
                        if (actorAI) {
                            actorAI.StopAttackMove();
                            Script.actor.makeTargettable(actorAI, false);
                            Script.actor.makeAttackable(actorAI, false);
                        }

                        // The collider is switched off while imprisoned and re-enabled by Remove.
                        if (actor.actorCollider)
                            actor.actorCollider.enabled = false;

                        actor.canTurn = false;
                        actor.canMove = false;
                        actor.canAttack = false;
                        actor.canCastSpells = false;
                        actor.canAnim = false;
                        actor.StopMovement(false);
                        actor.isCasting = false;

                        InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(204309), GuiInfoBarText.TextType.Info, false);
                        break;
                    }
            }
        }

        // Written whether or not any attribute took, so the status always reports this effect's
        // source.
        status.effectSource = effectSource;

        // Example: three attributes where only a Stun is resisted gives 1 < 3, so the result is
        // true. An empty list gives 0 < 0, so the result is false.
        bool result = blockApply < attributes.Count;
        // One FX per guid per actor. A second stack of the same effect finds the guid already
        // registered and spawns nothing.
        if (result && attachedApplyFX.fx != null && !actor.ContainsEffectFX(guid)) {

            FX FX = null;
            // Following mode calls GetAttachTransform three times (position, rotation, parent).
            // All three must resolve to the same transform for the FX to sit on it.
            if (followAttachedTransformFx == true) {
                FX = FX.Spawn(attachedApplyFX.fx, RPGSkill.GetAttachTransform(actor, attachedApplyFX.attach).position, RPGSkill.GetAttachTransform(actor, attachedApplyFX.attach).rotation, RPGSkill.GetAttachTransform(actor, attachedApplyFX.attach)).GetComponent<FX>();
            } else {
                FX = FX.Spawn(attachedApplyFX.fx, RPGSkill.GetAttachTransform(actor, attachedApplyFX.attach), attachedApplyFX.stay, !actor.gameObject.activeInHierarchy).GetComponent<FX>();
            }
            // Registers the FX under this effect's guid so Remove can take it down by the same
            // key.
            actor.AddRPGEffectFX(guid, FX);
        }

        return result;
    }

    /// <summary>
    /// Undoes what Apply and Tick set on the actor. It runs over every attribute regardless of
    /// whether Apply blocked it, then removes the guid-keyed FX. Types that only feed Tick's
    /// accumulators have no case here.
    /// </summary>
    public virtual void Remove(RPGActor actor) {
        PlayerController playerC = actor as PlayerController;
        for (int i = 0; i < attributes.Count; i++) {
            RPGEffectAttribute attrib = attributes[i];
            actor.OnRpgAttributeRemove(attrib);
            switch (attrib.type) {
                // Sleep and Stun share this release, including re-enabling every other playable
                // character and actor switching when the actor is a player.
                case RPGEffectAttribute.RPGAttributeType.Stun:
                case RPGEffectAttribute.RPGAttributeType.Sleep: {
                        actor.canTurn = true;
                        actor.canMove = true;
                        actor.canAttack = true;
                        actor.canCastSpells = true;
                        // Fires the animator trigger that ends the stun pose, on the actor and on
                        // each other party member.
                        actor.SetAnimatorTrigger("stun_end");

                        if (playerC) {
                            Game.canSwitchActors = true;
                            PlayerController[] p = Game.playableActors;
                            for (int k = 0; k < p.Length; k++) {
                                if (p[k] != playerC) {
                                    p[k].canTurn = true;
                                    p[k].canMove = true;
                                    p[k].canAttack = true;
                                    p[k].canCastSpells = true;
                                    p[k].SetAnimatorTrigger("stun_end");
                                }
                            }
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Freeze: {
                        actor.canTurn = true;
                        actor.canMove = true;
                        actor.canAttack = true;
                        actor.canCastSpells = true;
                        actor.canAnim = true;

                        // Freeze cleared canAnim, so the Animator speed is reset here. Enabled
                        // actors return to 1, and disabled ones get a near-zero speed instead of
                        // 0.
                        Animator anim = actor.GetComponent<Animator>();
                        if (anim) {
                            anim.speed = actor.isEnabled ? 1.0f : 0.000001f;
                        }

                        if (playerC) {
                            Game.canSwitchActors = true;
                            PlayerController[] p = Game.playableActors;
                            for (int k = 0; k < p.Length; k++) {
                                if (p[k] != playerC) {
                                    p[k].canTurn = true;
                                    p[k].canMove = true;
                                    p[k].canAttack = true;
                                    p[k].canCastSpells = true;
                                    p[k].canAnim = true;
                                    Animator anim1 = p[k].GetComponent<Animator>();
                                    if (anim1) {
                                        anim1.speed = p[k].isEnabled ? 1.0f : 0.000001f;
                                    }
                                }
                            }
                        }

                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Root: {
                        actor.canMove = true;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Silence: {
                        actor.isSilenced = false;
                        actor.canCastSpells = true;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Immunity: {
                        actor.isImmune = false;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.DamageImmunity: {
                        actor.isImmuneToDamage = false;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Invisibility: {
                        actor.isImmune = false;
                        actor.isInvisible = false;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Reflect: {
                        actor.isReflecting = false;
                        break;
                    }
                // Subtracts the same amount Tick adds to reflectChance for this attribute.
                case RPGEffectAttribute.RPGAttributeType.AddReflectChance: {
                        actor.reflectChance -= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Hook: {
                        actor.canTurn = true;
                        actor.canMove = true;
                        actor.canAttack = true;
                        actor.canCastSpells = true;
                        if (actor as PlayerController) {
                            Game.canSwitchActors = true;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetImmunity: {
                        actor.RemoveImmunity(attrib.immunity);
                        break;
                    }
                // Resets the minimum health floor to 0 through Script.actor, not to a previous
                // value.
                case RPGEffectAttribute.RPGAttributeType.SetMinimumLifePercent: {
                        Script.actor.setActorMinimumHealthPercentage(actor, 0);
                        break;
                    }
                // Example: an absorb of 0.3 minus 0.5 floors at 0 rather than going negative.
                case RPGEffectAttribute.RPGAttributeType.SetAbsorbDamage: {
                        actor.absorbDamageValue -= attrib.value;
                        actor.absorbDamageValue = Mathf.Max(actor.absorbDamageValue, 0.0f);
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Imprisonment: {
                        actor.canTurn = true;
                        actor.canMove = true;
                        actor.canAttack = true;
                        actor.canCastSpells = true;
                        actor.canAnim = true;

                        if (actor.actorCollider)
                            actor.actorCollider.enabled = true;

                        AIController actorAI = actor as AIController;
                        if (actorAI) {
                            Script.actor.makeTargettable(actorAI, true);
                            Script.actor.makeAttackable(actorAI, true);
                        }
                        break;
                    }
                // Clears the pumpkin hex duration that Hit set from the attribute value.
                case RPGEffectAttribute.RPGAttributeType.HexPumpkin: {
                        RPGActor enemy = actor;
                        if (enemy) {
                            enemy.pumpkinHexDuration = 0.0f;
                        }
                        break;
                    }
            }
        }

        // Takes down the FX registered under this effect's guid. When several stacks share the
        // guid, removing one stack removes the shared FX.
        actor.RemoveRPGEffectFX(guid);
    }

    /// <summary>
    /// Handles the per-frame work of an active effect. It steps the periodic countdowns seeded by
    /// Apply and fires damage, healing or mana drain when one runs out, and it writes stat
    /// modifiers into the actor's accumulator fields. Returns false only when an Invisibility
    /// attribute sees the actor attack this frame or a Sleep attribute sees it take damage. Every
    /// other path, including a failed trigger check, returns true.
    /// </summary>
    public bool Tick(RPGActor actor, RPGEffectStatus status, int filter) {
        // When the trigger no longer holds, nothing is processed for this frame but the effect is
        // still reported as alive.
        if (!CheckActor(actor))
            return true;


        for (int i = 0; i < attributes.Count; i++) {
            RPGEffectAttribute attrib = attributes[i];

            // attrib.Filter decides, for the caller's filter value, which attributes this call
            // handles. Rejected ones are skipped entirely, countdown included.
            if (!attrib.Filter(filter))
                continue;

            switch (attrib.type) {
                // The early return stops the loop, so attributes after this one are not processed
                // in the frame that returns false.
                case RPGEffectAttribute.RPGAttributeType.Invisibility: {
                        if (actor.attackedThisFrame == true) {
                            return false;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Sleep: {
                        if (actor.takenDamageThisFrame == true) {
                            return false;
                        }
                        break;
                    }
                // Periodic flat damage. When the countdown reaches zero or below, it rolls a value
                // between min and max, scales it by the source actor's finalSkillDamageMultiplier,
                // deals it and resets the countdown. The countdown then drops by this frame's
                // deltaTime either way. Example: period 1 and deltaTime 0.25 fire on the fourth
                // frame after Apply and every fourth frame after that.
                case RPGEffectAttribute.RPGAttributeType.DealDamage: {
                        if (attrib.period > 0) {
                            if (status.periods[attrib] <= 0) {
                                DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                                damageConfig.hitEffect = true;

                                // value4 is the final multiplier, and 0 is treated as 1 so an
                                // unset value does not zero the damage.
                                damageConfig.finalDamageMultiplier = attrib.value4;
                                if (damageConfig.finalDamageMultiplier == 0) {
                                    damageConfig.finalDamageMultiplier = 1;
                                }

                                float min, max;
                                attrib.ComputeDamage(out min, out max);
                                // Random.Range with float arguments can return either bound. A
                                // null or non-actor source leaves the roll unscaled.
                                float damage = UnityEngine.Random.Range(min, max);
                                // Additional buff damage multipliers
                                if (status.source) {
                                    RPGActor rPGActorRef = null;
                                    rPGActorRef = status.source.GetComponent<RPGActor>();
                                    if (rPGActorRef) {
                                        damage *= rPGActorRef.finalSkillDamageMultiplier;
                                    }
                                }
                                actor.DealDamage(damage, status.source, damageConfig);

                                status.periods[attrib] = attrib.period;
                            }
                            status.periods[attrib] -= Time.deltaTime;
                        }
                        break;
                    }
                // The roll is a percentage of the target's maximum life. Example: maximumLife 400
                // and a roll of 5 give 20 damage, before the source's skill multiplier.
                case RPGEffectAttribute.RPGAttributeType.DealDamage_PercFullHP: {
                        if (attrib.period > 0) {
                            if (status.periods[attrib] <= 0) {
                                DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                                damageConfig.hitEffect = true;

                                damageConfig.finalDamageMultiplier = attrib.value4;
                                if (damageConfig.finalDamageMultiplier == 0) {
                                    damageConfig.finalDamageMultiplier = 1;
                                }

                                float min, max;
                                attrib.ComputeDamage(out min, out max);
                                float damage = actor.maximumLife * (UnityEngine.Random.Range(min, max) * 0.01f);
                                // Additional buff damage multipliers
                                if (status.source) {
                                    RPGActor rPGActorRef = null;
                                    rPGActorRef = status.source.GetComponent<RPGActor>();
                                    if (rPGActorRef) {
                                        damage *= rPGActorRef.finalSkillDamageMultiplier;
                                    }
                                }
                                actor.DealDamage(damage, status.source, damageConfig);

                                status.periods[attrib] = attrib.period;
                            }
                            status.periods[attrib] -= Time.deltaTime;
                        }
                        break;
                    }
                // Same as the full-health variant but based on current life, so each tick shrinks
                // as the target loses health. Example: life 200 and a roll of 10 give 20.
                case RPGEffectAttribute.RPGAttributeType.DealDamage_PercActHP: {
                        if (attrib.period > 0) {
                            if (status.periods[attrib] <= 0) {
                                DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                                damageConfig.hitEffect = true;

                                damageConfig.finalDamageMultiplier = attrib.value4;
                                if (damageConfig.finalDamageMultiplier == 0) {
                                    damageConfig.finalDamageMultiplier = 1;
                                }

                                float min, max;
                                attrib.ComputeDamage(out min, out max);
                                float damage = actor.life * (UnityEngine.Random.Range(min, max) * 0.01f);
                                // Additional buff damage multipliers
                                if (status.source) {
                                    RPGActor rPGActorRef = null;
                                    rPGActorRef = status.source.GetComponent<RPGActor>();
                                    if (rPGActorRef) {
                                        damage *= rPGActorRef.finalSkillDamageMultiplier;
                                    }
                                }
                                actor.DealDamage(damage, status.source, damageConfig);

                                status.periods[attrib] = attrib.period;
                            }
                            status.periods[attrib] -= Time.deltaTime;
                        }
                        break;
                    }
                // With a source actor, the roll is a percentage of its GetDamage(false), times its
                // finalSkillDamageMultiplier. Without one, the raw roll is dealt as flat damage.
                case RPGEffectAttribute.RPGAttributeType.DealDamage_PercActorDamage: {
                        if (attrib.period > 0) {
                            if (status.periods[attrib] <= 0) {
                                DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                                damageConfig.hitEffect = true;
                                damageConfig.finalDamageMultiplier = attrib.value4;
                                if (damageConfig.finalDamageMultiplier == 0) {
                                    damageConfig.finalDamageMultiplier = 1;
                                }
                                RPGActor rPGActorRef = null;
                                if (status.source) {
                                    rPGActorRef = status.source.GetComponent<RPGActor>();
                                }
                                float min, max;
                                attrib.ComputeDamage(out min, out max);
                                float damage = 0.0f;
                                if (rPGActorRef) {
                                    damage = rPGActorRef.GetDamage(false) * (UnityEngine.Random.Range(min, max) * 0.01f) * rPGActorRef.finalSkillDamageMultiplier;
                                } else {
                                    damage = UnityEngine.Random.Range(min, max);
                                }
                                actor.DealDamage(damage, status.source, damageConfig);

                                status.periods[attrib] = attrib.period;
                            }
                            status.periods[attrib] -= Time.deltaTime;
                        }
                        break;
                    }
                // Needs an actor source. The break below leaves the switch before the countdown is
                // reset or decremented, so without a source the countdown stays expired and the
                // tick is retried on each call.
                case RPGEffectAttribute.RPGAttributeType.DealDamage_PercWeaponDamage: {
                        if (attrib.period > 0) {
                            if (status.periods[attrib] <= 0) {
                                DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                                damageConfig.hitEffect = true;
                                RPGActor rPGActorRef = null;
                                if (status.source) {
                                    rPGActorRef = status.source.GetComponent<RPGActor>();
                                }
                                if (!rPGActorRef) {
                                    break;
                                }
                                float min, max;
                                attrib.ComputeDamage(out min, out max);
                                float damage = rPGActorRef._oldDamageMainhandWeapon * (UnityEngine.Random.Range(min, max) * 0.01f) * rPGActorRef.finalSkillDamageMultiplier;

                                if (rPGActorRef) {
                                    // The offhand weapon's damage replaces the mainhand figure
                                    // when the source dual-wields, or holds only an offhand
                                    // weapon, and its current attack sequence is Offhand. The
                                    // source must carry a PawnController for this check.
                                    if (rPGActorRef.hasEquippedTwoSingleWeapons || (rPGActorRef.mainhand == null && rPGActorRef.offhand && rPGActorRef.offhand.isWeapon)) {
                                        if (rPGActorRef.GetComponent<PawnController>().currentAttackSequence == PawnController.AttackSequence.Offhand) {
                                            damage = rPGActorRef._oldDamageOffhandWeapon * (UnityEngine.Random.Range(min, max) * 0.01f) * rPGActorRef.finalSkillDamageMultiplier;
                                        }
                                    }
                                }
                                actor.DealDamage(damage, status.source, damageConfig);

                                status.periods[attrib] = attrib.period;
                            }
                            status.periods[attrib] -= Time.deltaTime;
                        }
                        break;
                    }
                // Spreads the value over the effect's lifetime. Example: value 100, duration 10,
                // period 2 give 5 ticks, so each heals 100 / 5 = 20. The Min caps a tick at the
                // full value when the duration is shorter than one period. A duration of 0 divides
                // by zero, giving infinity, so Min yields the whole value.
                case RPGEffectAttribute.RPGAttributeType.Heal: {

                        if (attrib.period > 0) {
                            if (status.periods[attrib] <= 0) {
                                actor.OnHeal(Mathf.Min(attrib.value, attrib.value / (GetRealDuration(actor) / attrib.period)));
                                status.periods[attrib] = attrib.period;
                            }
                            status.periods[attrib] -= Time.deltaTime;
                        }

                        break;
                    }
                // The value is a fraction of maximum life here, not a percent. Example: 0.1 on 500
                // max life totals 50, spread as in Heal. With duration 10 and period 2 that is 10
                // per tick.
                case RPGEffectAttribute.RPGAttributeType.HealPercent: {
                        if (attrib.period > 0) {
                            if (status.periods[attrib] <= 0) {
                                actor.OnHeal(Mathf.Min(attrib.value * actor.maximumLife, (attrib.value * actor.maximumLife) / (GetRealDuration(actor) / attrib.period)));
                                status.periods[attrib] = attrib.period;
                            }
                            status.periods[attrib] -= Time.deltaTime;
                        }
                        break;
                    }
                // From here most cases fold a modifier into the actor on every call: Multiply
                // cases multiply, Add cases add, and Set cases keep the larger of the current and
                // new value.
                case RPGEffectAttribute.RPGAttributeType.MultiplyDamage: {
                        actor.damageMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplySkillDamage: {
                        actor.skillDamageMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyStaminaRegen: {
                        actor.staminaRegenMultiplier *= attrib.value;
                        break;
                    }
                // Slow-immune actors ignore factors below 1 but still take speed-ups. Example: 0.5
                // is skipped, 1.2 is applied.
                case RPGEffectAttribute.RPGAttributeType.MultiplyMovement: {
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Slow) && attrib.value < 1) {
                            break;
                        }
                        actor.speedFactor *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyMaxHealth: {
                        actor.healthMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddMaxHealth: {
                        actor.healthBonus += attrib.value;
                        break;
                    }
                // With no creature mask, a bonus rolled between min and max goes to whichever hand
                // holds the source item. An item that is in neither hand, or a source without an
                // Item, adds nothing. With a mask, the midpoint is added against those creature
                // types. Example: min 4 and max 10 add 7.
                case RPGEffectAttribute.RPGAttributeType.AddDamage: {
                        if (attrib.creatureTypeMask == 0) {
                            float min, max;
                            attrib.ComputeDamage(out min, out max);

                            Item item = status.source.GetComponent<Item>();

                            // Guards against an inverted range: if min exceeds max, max is raised
                            // to min before rolling.
                            max = min > max ? min : max;
                            if (item != null) {
                                if (actor.mainhand == item) {
                                    actor.damageMainhandBonus += UnityEngine.Random.Range(min, max);
                                } else if (actor.offhand == item) {
                                    actor.damageOffhandBonus += UnityEngine.Random.Range(min, max);
                                }
                            }
                        } else {
                            float min, max;
                            attrib.ComputeDamage(out min, out max);
                            Item item = status.source.GetComponent<Item>();

                            max = min > max ? min : max;
                            actor.AddDamageAgainst(attrib.creatureTypeMask, (min + max) / 2);
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddArmor: {
                        if (attrib.creatureTypeMask == 0) {
                            actor.armorBonus += attrib.value;
                        } else {
                            actor.AddArmorAgainst(attrib.creatureTypeMask, attrib.value);
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyArmor: {
                        actor.armorMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddMagicResistance: {
                        actor.magicResistanceBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyMagicResistance: {
                        actor.magicResistanceMultiplier *= attrib.value;
                        break;
                    }
                // SetBlockArc and SetBlockStrength only ever raise the value, so the strongest
                // active effect wins.
                case RPGEffectAttribute.RPGAttributeType.SetBlockArc: {
                        if (actor.blockArcValue < attrib.value) {
                            actor.blockArcValue = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetBlockStrength: {
                        if (actor.baseBlock < attrib.value) {
                            actor.baseBlock = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddBlockStrength: {
                        actor.blockBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddHealthRegen: {
                        actor.healthRegenBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddManaRegen: {
                        actor.manaRegenBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddReturnDamage: {
                        actor.returnDamageBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddLifesteal: {
                        actor.lifestealBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddCriticalLifesteal: {
                        actor.criticalLifestealBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddManaSteal: {
                        actor.manastealBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddSlay: {
                        actor.slayBonus += attrib.value;
                        break;
                    }
                // Critical chance and critical multiplier are set per hand, by the equipped slot
                // of the source item. Sources in any other slot, or without an Item, change
                // nothing.
                case RPGEffectAttribute.RPGAttributeType.SetCriticalChance: {
                        Item itemB = status.source.GetComponent<Item>();
                        if (itemB != null) {
                            if (itemB.eqiuppedSlot == Item.Slot.Mainhand) {
                                actor.criticalChanceValueMainhand = attrib.value;
                            } else if (itemB.eqiuppedSlot == Item.Slot.Offhand) {
                                actor.criticalChanceValueOffhand = attrib.value;
                            }
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetCriticalMultiplier: {
                        Item itemB = status.source.GetComponent<Item>();
                        if (itemB != null) {
                            if (itemB.eqiuppedSlot == Item.Slot.Mainhand) {
                                actor.criticalMultiplierValueMainhand = attrib.value;
                            } else if (itemB.eqiuppedSlot == Item.Slot.Offhand) {
                                actor.criticalMultiplierValueOffhand = attrib.value;
                            }
                        }
                        break;
                    }
                // This attribute's period field serves as the stun duration, raised only when
                // larger.
                case RPGEffectAttribute.RPGAttributeType.SetStunChance: {
                        if (actor.stunChanceValue < attrib.value) {
                            actor.stunChanceValue = attrib.value;
                        }
                        if (actor.stunDurationValue < attrib.period) {
                            actor.stunDurationValue = attrib.period;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetStunDuration: {
                        if (actor.stunDurationValue < attrib.value) {
                            actor.stunDurationValue = attrib.value;
                        }
                        break;
                    }
                // value, value2 and value3 carry the slow strength, duration and chance. Each is
                // raised independently, so the result can mix values from different effects.
                case RPGEffectAttribute.RPGAttributeType.SetEnemySlow: {
                        if (actor.enemySlowValue < attrib.value) {
                            actor.enemySlowValue = attrib.value;
                        }
                        if (actor.enemySlowDurationValue < attrib.value2) {
                            actor.enemySlowDurationValue = attrib.value2;
                        }
                        if (actor.enemySlowChanceValue < attrib.value3) {
                            actor.enemySlowChanceValue = attrib.value3;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetEnemySlowChance: {
                        if (actor.enemySlowChanceValue < attrib.value) {
                            actor.enemySlowChanceValue = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetEnemySlowDuration: {
                        if (actor.enemySlowDurationValue < attrib.value) {
                            actor.enemySlowDurationValue = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetKnockbackChance: {
                        if (actor.knockbackChanceValue < attrib.value) {
                            actor.knockbackChanceValue = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetKnockbackValue: {
                        if (actor.knockbackValue < attrib.value) {
                            actor.knockbackValue = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyAttackSpeed: {
                        actor.attackSpeedMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyCriticalChance: {
                        actor.criticalChanceMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyCriticalMultiplier: {
                        actor.criticalMultiplierMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddCriticalChance: {
                        actor.criticalChanceBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyCooldown: {
                        actor.cooldownMultiplierMultiplier *= attrib.value;
                        break;
                    }
                // The opposite of the Set cases: the smaller value wins, and slow-immune actors
                // are skipped entirely.
                case RPGEffectAttribute.RPGAttributeType.Slow: {
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Slow)) {
                            break;
                        }
                        if (actor.slowValue > attrib.value) {
                            actor.slowValue = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyEvasion: {
                        actor.evasionMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyMissChance: {
                        actor.missChanceMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetCriticalImmunity: {
                        if (actor.criticalImunityValue < attrib.value) {
                            actor.criticalImunityValue = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddCriticalImmunity: {
                        actor.criticalImunityValue += attrib.value;
                        break;
                    }
                // elementType is cast to an index into the actor's per-element arrays.
                // MultiplyAllResistances below applies its factor to every index up to
                // ElementTypeCount.
                case RPGEffectAttribute.RPGAttributeType.AddElementalResistance: {
                        actor.elementResistanceBonus[(int)attrib.elementType] += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyElementalResistance: {
                        actor.elementResistanceMultiplier[(int)attrib.elementType] *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyAllResistances: {
                        for (int t = 0; t < RPGActor.ElementTypeCount; t++) {
                            actor.elementResistanceMultiplier[t] *= attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyRoll: {
                        actor.baseRollMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddElementalDamage: {
                        actor.elementDamageBonus[(int)attrib.elementType] += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyElementalDamage: {
                        actor.elementDamageMultiplier[(int)attrib.elementType] *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyDamageAgainstCreature: {
                        actor.MultiplyDamageAgainst(attrib.creatureTypeMask, attrib.value);
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddCriticalMultiplier: {
                        actor.criticalMultiplierBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyExperience: {
                        actor.experienceMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyGoldDrop: {
                        actor.goldMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddRange: {
                        actor.rangeBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.ArmorMovementMultiplier: {
                        actor.armorSpeedFactor *= attrib.value;
                        break;
                    }
                // A current value of 0 counts as unset, so the first effect assigns and later ones
                // multiply. Example: 0, then 0.8, then 0.5 leave 0.8 and then 0.4. The shield roll
                // penalty case below follows the same rule.
                case RPGEffectAttribute.RPGAttributeType.MultiplyArmorMovementPenalty: {
                        if (actor.armorSpeedPenaltyMultiplier == 0) {
                            actor.armorSpeedPenaltyMultiplier = attrib.value;
                        } else {
                            actor.armorSpeedPenaltyMultiplier *= attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.ShieldRollMultiplier: {
                        actor.shieldRollMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyShieldRollPenalty: {
                        if (actor.shieldRollPenaltyMultiplier == 0) {
                            actor.shieldRollPenaltyMultiplier = attrib.value;
                        } else {
                            actor.shieldRollPenaltyMultiplier *= attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddHealthRegenPercent: {
                        actor.healthRegenPercent += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddManaRegenPercent: {
                        actor.manaRegenPercent += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.ReturnDamageRandom: {
                        // Both values are overwritten, not accumulated, so the last attribute
                        // processed decides.
                        actor.randomReturnDamageBonus = attrib.value;
                        actor.randomReturnDamageChance = attrib.value2;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetStunImunity: {
                        if (actor.stunImmunityValue < attrib.value) {
                            actor.stunImmunityValue = attrib.value;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddStunImmunity: {
                        actor.stunImmunityValue += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyHealthRegen: {
                        actor.healthRegenMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyManaRegen: {
                        actor.manaRegenMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddStrength: {
                        actor.rpgStrength._add += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddAgility: {
                        actor.rpgAgility._add += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddEndurance: {
                        actor.rpgEndurance._add += attrib.value;
                        break;
                    }
                // AddIntelligence feeds the rpgWillpower stat's additive part.
                case RPGEffectAttribute.RPGAttributeType.AddIntelligence: {
                        actor.rpgWillpower._add += attrib.value;
                        break;
                    }
                // A negative bonus is dropped for slow-immune actors. Positive bonuses always
                // apply.
                case RPGEffectAttribute.RPGAttributeType.MovementSpeedBonus: {
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Slow) && attrib.value < 0) {
                            break;
                        }
                        actor.moveSpeedBonus += attrib.value;
                        break;
                    }
                // The value is in percent. Example: 20 adds 0.2 to the received damage multiplier.
                case RPGEffectAttribute.RPGAttributeType.RecieveDamageMultiplier: {
                        actor.recieveDamageMultiplier += attrib.value * .01f;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddEvasion: {
                        actor.evasionBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddMissChance: {
                        actor.missChanceBonus += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyHealing: {
                        actor.healingMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetMinimumLifePercent: {
                        Script.actor.setActorMinimumHealthPercentage(actor, attrib.value);
                        break;
                    }
                // The immunity percentages are integers, so fractional values are truncated.
                // Example: 12.9 adds 12.
                case RPGEffectAttribute.RPGAttributeType.AddHexImmunityPercent: {
                        actor.hexImmunityPercent += (int)attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddSilenceImmunityPercent: {
                        actor.silenceImmunityPercent += (int)attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddFreezeImmunityPercent: {
                        actor.freezeImmunityPercent += (int)attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.SetTripleDamageChance: {
                        if (actor.tripleDamageChanceValue < attrib.value) {
                            actor.tripleDamageChanceValue = attrib.value;
                        }
                        break;
                    }
                // Chance and amount are raised separately, each to the larger of the current and
                // attribute value.
                case RPGEffectAttribute.RPGAttributeType.SetManaShield: {
                        if (actor.manaShieldChance < attrib.value) {
                            actor.manaShieldChance = attrib.value;
                        }
                        if (actor.manaShieldValue < attrib.value2) {
                            actor.manaShieldValue = attrib.value2;
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.MultiplyManaPerSoul: {
                        actor.manaPerSoulMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.AddReflectChance: {
                        actor.reflectChance += attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.EnchantPriceMultiplier: {
                        actor.enchantPriceMultiplier *= attrib.value;
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.InventoryCapBonus: {
                        actor.inventoryCapBonus += attrib.value;
                        break;
                    }
                // Drains mana on the same schedule and spreading rule as Heal. Example: value 60,
                // duration 6, period 1 drain 10 per tick.
                case RPGEffectAttribute.RPGAttributeType.DealManaDamage: {

                        if (attrib.period > 0) {
                            if (status.periods[attrib] <= 0) {
                                actor.SpendMana(Mathf.Min(attrib.value, attrib.value / (GetRealDuration(actor) / attrib.period)), true);
                                status.periods[attrib] = attrib.period;
                            }
                            status.periods[attrib] -= Time.deltaTime;
                        }

                        break;
                    }
            }
        }
        return true;
    }

    /// <summary>
    /// Applies one-shot attributes at the moment of a hit. Damage, heal, knockback and fear cases
    /// act only when period is at or below zero and value is above zero. Cases such as FullHeal,
    /// Slay, Hex and Ressurect act regardless. The hit point and projectile, when present, are
    /// copied into the damage config, and the source GameObject supplies the scaling actor. Nothing
    /// here touches status countdowns.
    /// </summary>
    public void Hit(Actor actor, GameObject source, Vector3 point, Projectile proj = null) {
        RPGActor rPGActor = actor as RPGActor;
        AIController actorAI = actor as AIController;
        // Only actors that are RPGActors are trigger-checked. Other Actor types skip CheckActor.
        if (rPGActor && !CheckActor(rPGActor))
            return;

        // AI slaves ignore every hit attribute.
        if (actorAI && actorAI.isSlave)
            return;

        for (int i = 0; i < attributes.Count; i++) {
            RPGEffectAttribute attrib = attributes[i];
            switch (attrib.type) {
                case RPGEffectAttribute.RPGAttributeType.DealDamage: {
                        // Only instant damage is dealt here. Attributes with a period are left to
                        // Tick.
                        if (attrib.period <= 0 && attrib.value > 0) {
                            DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                            damageConfig.ray.origin = point;
                            damageConfig.velocity = proj != null ? proj.velocity.magnitude : 0.0f;
                            damageConfig.projectile = proj;
                            damageConfig.visualEffect = visualEffect;
                            damageConfig.applyVisualEffectOnDeath = applyVisualEffectDeath;
                            damageConfig.hitEffect = true;
                            // value4 works as in Tick: 0 means a multiplier of 1.
                            damageConfig.finalDamageMultiplier = attrib.value4;
                            if (damageConfig.finalDamageMultiplier == 0) {
                                damageConfig.finalDamageMultiplier = 1;
                            }

                            float min, max;
                            attrib.ComputeDamage(out min, out max);
                            float damage = UnityEngine.Random.Range(min, max);
                            // Additional buff damage multipliers
                            if (source) {
                                RPGActor rPGActorRef = null;
                                rPGActorRef = source.GetComponent<RPGActor>();
                                if (rPGActorRef) {
                                    damage *= rPGActorRef.finalSkillDamageMultiplier;
                                }
                            }
                            actor.DealDamage(damage, source, damageConfig);

                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.DealDamage_PercFullHP: {
                        if (attrib.period <= 0 && attrib.value > 0) {
                            DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                            damageConfig.ray.origin = point;
                            damageConfig.velocity = proj != null ? proj.velocity.magnitude : 0.0f;
                            damageConfig.projectile = proj;
                            damageConfig.visualEffect = visualEffect;
                            damageConfig.hitEffect = true;
                            damageConfig.applyVisualEffectOnDeath = applyVisualEffectDeath;
                            // Full-health percent damage on hit is forced to Pure type. Unlike the
                            // flat case, its finalDamageMultiplier is left as GetDamageConfig
                            // returned it. Example: maximumLife 1000 and a roll of 10 give 100.
                            damageConfig.damageType = RPGActor.DamageType.Pure;

                            float min, max;
                            attrib.ComputeDamage(out min, out max);
                            float damage = actor.maximumLife * (UnityEngine.Random.Range(min, max) * 0.01f);
                            // Additional buff damage multipliers
                            if (source) {
                                RPGActor rPGActorRef = null;
                                rPGActorRef = source.GetComponent<RPGActor>();
                                if (rPGActorRef) {
                                    damage *= rPGActorRef.finalSkillDamageMultiplier;
                                }
                            }
                            actor.DealDamage(damage, source, damageConfig);

                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.DealDamage_PercActHP: {
                        if (attrib.period <= 0 && attrib.value > 0) {
                            DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                            damageConfig.ray.origin = point;
                            damageConfig.velocity = proj != null ? proj.velocity.magnitude : 0.0f;
                            damageConfig.projectile = proj;
                            damageConfig.visualEffect = visualEffect;
                            damageConfig.hitEffect = true;
                            damageConfig.applyVisualEffectOnDeath = applyVisualEffectDeath;

                            float min, max;
                            attrib.ComputeDamage(out min, out max);
                            float damage = actor.life * (UnityEngine.Random.Range(min, max) * 0.01f);
                            // Additional buff damage multipliers
                            if (source) {
                                RPGActor rPGActorRef = null;
                                rPGActorRef = source.GetComponent<RPGActor>();
                                if (rPGActorRef) {
                                    damage *= rPGActorRef.finalSkillDamageMultiplier;
                                }
                            }
                            actor.DealDamage(damage, source, damageConfig);

                        }
                        break;
                    }
                // Needs an actor source. The starting figure from _oldDamageMainhand is replaced
                // by offhand dpsWeapon while a dual-wielder attacks with the offhand, otherwise by
                // mainhand dpsWeapon when a mainhand exists. The initial figure is used only when
                // neither branch matches.
                case RPGEffectAttribute.RPGAttributeType.DealDamage_PercActorDamage: {
                        if (attrib.period <= 0 && attrib.value > 0) {
                            DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                            damageConfig.ray.origin = point;
                            damageConfig.velocity = proj != null ? proj.velocity.magnitude : 0.0f;
                            damageConfig.projectile = proj;
                            damageConfig.visualEffect = visualEffect;
                            damageConfig.hitEffect = true;
                            damageConfig.applyVisualEffectOnDeath = applyVisualEffectDeath;
                            RPGActor rPGActorRef = null;
                            if (source) {
                                rPGActorRef = source.GetComponent<RPGActor>();
                            }
                            if (!rPGActorRef) {
                                break;
                            }
                            float min, max;
                            attrib.ComputeDamage(out min, out max);
                            float damage = rPGActorRef._oldDamageMainhand * (UnityEngine.Random.Range(min, max) * 0.01f) * rPGActorRef.finalSkillDamageMultiplier;

                            if (rPGActorRef.hasEquippedTwoSingleWeapons && rPGActorRef.GetComponent<PawnController>().currentAttackSequence == PawnController.AttackSequence.Offhand && rPGActorRef.offhand) {
                                damage = rPGActorRef.offhand.dpsWeapon * (UnityEngine.Random.Range(min, max) * 0.01f) * rPGActorRef.finalSkillDamageMultiplier;
                            } else if (rPGActorRef.mainhand) {
                                damage = rPGActorRef.mainhand.dpsWeapon * (UnityEngine.Random.Range(min, max) * 0.01f) * rPGActorRef.finalSkillDamageMultiplier;
                            }
                            actor.DealDamage(damage, source, damageConfig);

                        }
                        break;
                    }
                // Same weapon choice as the Tick version: the offhand weapon figure is used for
                // dual-wielders or offhand-only weapon holders whose current attack sequence is
                // Offhand.
                case RPGEffectAttribute.RPGAttributeType.DealDamage_PercWeaponDamage: {
                        if (attrib.period <= 0 && attrib.value > 0) {
                            DamageConfig damageConfig = GetDamageConfigForAttribute(attrib);
                            damageConfig.ray.origin = point;
                            damageConfig.velocity = proj != null ? proj.velocity.magnitude : 0.0f;
                            damageConfig.projectile = proj;
                            damageConfig.visualEffect = visualEffect;
                            damageConfig.hitEffect = true;
                            damageConfig.applyVisualEffectOnDeath = applyVisualEffectDeath;
                            RPGActor rPGActorRef = null;
                            if (source) {
                                rPGActorRef = source.GetComponent<RPGActor>();
                            }
                            if (!rPGActorRef) {
                                break;
                            }
                            float min, max;
                            attrib.ComputeDamage(out min, out max);
                            float damage = rPGActorRef._oldDamageMainhandWeapon * (UnityEngine.Random.Range(min, max) * 0.01f) * rPGActorRef.finalSkillDamageMultiplier;

                            if (rPGActorRef) {
                                if (rPGActorRef.hasEquippedTwoSingleWeapons || (rPGActorRef.mainhand == null && rPGActorRef.offhand && rPGActorRef.offhand.isWeapon)) {
                                    if (rPGActorRef.GetComponent<PawnController>().currentAttackSequence == PawnController.AttackSequence.Offhand) {
                                        damage = rPGActorRef._oldDamageOffhandWeapon * (UnityEngine.Random.Range(min, max) * 0.01f) * rPGActorRef.finalSkillDamageMultiplier;
                                    }
                                }
                            }
                            actor.DealDamage(damage, source, damageConfig);

                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Heal: {
                        if (attrib.period <= 0 && attrib.value > 0) {
                            actor.OnHeal(attrib.value);
                        }
                        break;
                    }
                // As in Tick, the value is a fraction of maximum life. Example: 0.25 on 800 heals
                // 200.
                case RPGEffectAttribute.RPGAttributeType.HealPercent: {
                        if (attrib.period <= 0 && attrib.value > 0) {
                            actor.OnHeal((attrib.value * actor.maximumLife));
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.FullHeal: {
                        actor.FullHeal();
                        break;
                    }
                // Pushes the target away from the source along the ground plane, since y is
                // zeroed, with value and value2 passed to the pawn's HitSlide. It needs a
                // PawnController on the target and an RPGActor on the source.
                case RPGEffectAttribute.RPGAttributeType.HitSlide: {
                        if (attrib.value > 0 && rPGActor && rPGActor.GetComponent<PawnController>()) {
                            RPGActor sourceActor = null;
                            PawnController rpgPawn = rPGActor.GetComponent<PawnController>();
                            if (source) {
                                sourceActor = source.GetComponent<RPGActor>();
                            }
                            if (sourceActor && rpgPawn) {
                                Vector3 dir = rpgPawn.transform.position - sourceActor.transform.position;
                                dir.y = 0.0f;
                                rpgPawn.HitSlide(dir, attrib.value, attrib.value2);
                            }
                        }
                        break;
                    }
                // Kills outright unless the target is immune to Slay, in which case it only shows
                // the info text.
                case RPGEffectAttribute.RPGAttributeType.Slay: {
                        if (actor.IsImmuneAgainst(Actor.ImmunityType.Slay)) {
                            InfobarController.Instance.AddInfobarText(actor, GFLanguageManager.GetTextValue(202851), GuiInfoBarText.TextType.Info, false);
                            break;
                        } else {
                            actor.Kill(null);
                            break;
                        }
                    }
                // All three knockback kinds need vector3.x above zero, which becomes the knockback
                // duration. vector3.y is the distance factor and vector3.z scales the scatter
                // damage. The knockback is sent only to RPGActor targets.
                case RPGEffectAttribute.RPGAttributeType.Knockback:
                case RPGEffectAttribute.RPGAttributeType.PhysicalKnockback:
                case RPGEffectAttribute.RPGAttributeType.Falldown: {
                        if (attrib.period <= 0 && attrib.value > 0 && attrib.vector3.x > 0) {
                            RPGActor.KnockbackConfig config;
                            config = new RPGActor.KnockbackConfig();
                            config.force = attrib.value;
                            config.source = point;
                            config.duration = attrib.vector3.x;
                            config.distanceFactor = attrib.vector3.y;
                            config.origin = source;
                            config.scatterDamage = 0;
                            // Scatter damage sums fresh rolls of every instant damage attribute in
                            // the list, independent of the rolls the damage cases deal. Example: a
                            // flat roll of 14 plus 5% of 400 max life (20) gives 34, and a z of
                            // 0.5 makes 17. Weapon-percent damage is not included.
                            for (int k = 0; k < attributes.Count; k++) {
                                RPGEffectAttribute damageAttrib = attributes[k];
                                if (damageAttrib.period <= 0 && damageAttrib.value > 0) {
                                    switch (damageAttrib.type) {
                                        case RPGEffectAttribute.RPGAttributeType.DealDamage: {
                                                float min, max;
                                                damageAttrib.ComputeDamage(out min, out max);
                                                config.scatterDamage += UnityEngine.Random.Range(min, max);
                                                break;
                                            }
                                        case RPGEffectAttribute.RPGAttributeType.DealDamage_PercFullHP: {
                                                float min, max;
                                                damageAttrib.ComputeDamage(out min, out max);
                                                config.scatterDamage += actor.maximumLife * (UnityEngine.Random.Range(min, max) * 0.01f);
                                                break;
                                            }
                                        case RPGEffectAttribute.RPGAttributeType.DealDamage_PercActHP: {
                                                float min, max;
                                                damageAttrib.ComputeDamage(out min, out max);
                                                config.scatterDamage += actor.life * (UnityEngine.Random.Range(min, max) * 0.01f);
                                                break;
                                            }
                                        case RPGEffectAttribute.RPGAttributeType.DealDamage_PercActorDamage: {
                                                RPGActor rPGActorRef = null;
                                                if (source && source.GetComponent<RPGActor>()) {
                                                    rPGActorRef = source.GetComponent<RPGActor>();
                                                }
                                                if (!rPGActorRef) {
                                                    break;
                                                }
                                                float min, max;
                                                damageAttrib.ComputeDamage(out min, out max);
                                                config.scatterDamage += rPGActorRef._oldDamageMainhand * (UnityEngine.Random.Range(min, max) * 0.01f);
                                                break;
                                            }
                                    }
                                }
                            }
                            config.scatterDamage *= attrib.vector3.z;
                            switch (attrib.type) {
                                case RPGEffectAttribute.RPGAttributeType.Knockback:
                                    config.type = RPGActor.KnockbackType.NavMesh;
                                    break;
                                case RPGEffectAttribute.RPGAttributeType.Falldown:
                                    config.type = RPGActor.KnockbackType.NavMeshFalling;
                                    break;
                                case RPGEffectAttribute.RPGAttributeType.PhysicalKnockback:
                                    config.type = RPGActor.KnockbackType.Physical;
                                    break;
                            }
                            if (rPGActor) {
                                rPGActor.OnKnockback(config);
                            }
                        }
                        break;
                    }
                // The value is the fear strength passed to OnFear. Immune RPGActor targets get a
                // damage-style info text instead.
                case RPGEffectAttribute.RPGAttributeType.Fear: {
                        if (attrib.period <= 0 && attrib.value > 0 && rPGActor) {
                            if (actor.IsImmuneAgainst(Actor.ImmunityType.Fear)) {
                                if (InfobarController.Instance) {
                                    InfobarController.Instance.AddInfobarText(rPGActor, GFLanguageManager.GetTextValue(203924), GuiInfoBarText.TextType.Damage, false);
                                }
                            } else {
                                rPGActor.OnFear(attrib.value);
                            }
                        }
                        break;
                    }
                // Only AI targets are hexed, for this effect's real duration computed against the
                // target.
                case RPGEffectAttribute.RPGAttributeType.Hex: {
                        if (actorAI) {
                            actorAI.Hex(GetRealDuration(rPGActor), false);
                        }
                        break;
                    }
                // Resets the target's cooldowns and also the cooldowns shown in the skills panel
                // of the main GUI.
                case RPGEffectAttribute.RPGAttributeType.ResetCooldown: {
                        actor.ResetCooldowns();
                        GuiMain.Instance.panel.skills.ResetCooldowns();
                        break;
                    }
                // A player target goes through the party revive routine. Any other actor revives
                // itself.
                case RPGEffectAttribute.RPGAttributeType.Ressurect: {
                        PlayerController playerRelivied = actor as PlayerController;
                        if (playerRelivied) {
                            ScriptShadows.revive_players(true);
                        } else {
                            actor.Revive(true);
                        }
                        break;
                    }
                case RPGEffectAttribute.RPGAttributeType.Debuff: {
                        if (rPGActor) {
                            rPGActor.RemoveSkillsBuffsRPGEffectStatuses();
                        }
                        break;
                    }
                // Needs a PawnController on the source and an RPGActor target. It only ever raises
                // the source's life and lowers the target's.
                case RPGEffectAttribute.RPGAttributeType.PercentualLifeSwap: {
                        PawnController sourcePawn = source.GetComponent<PawnController>();
                        if (sourcePawn && rPGActor) {

                            if (rPGActor.IsImmuneAgainst(RPGActor.ImmunityType.LifeSwap)) {
                                if (InfobarController.Instance) {
                                    InfobarController.Instance.AddInfobarText(rPGActor, GFLanguageManager.GetTextValue(2171), GuiInfoBarText.TextType.Damage, false);
                                }
                            } else {
                                // Example: target at 80% and value 0.5 give 0.4. The source is at
                                // 30% with 1000 max life, so its new life is min(500, 400) = 400,
                                // raised from 300. The target, with 2000 max, is capped at 2000 ×
                                // 0.3 = 600.
                                float targetMaster = rPGActor.lifePercent * attrib.value;
                                float targetSlaveL = sourcePawn.lifePercent;
                                float newTargetLifeL = Mathf.Min(sourcePawn.maximumLife * attrib.value, sourcePawn.maximumLife * targetMaster);
                                float newTargetLifeM = rPGActor.maximumLife * targetSlaveL;

                                if (sourcePawn.life < newTargetLifeL) {
                                    sourcePawn.life = newTargetLifeL;
                                }
                                if (rPGActor.life > newTargetLifeM) {
                                    rPGActor.life = newTargetLifeM;
                                }
                            }
                        }
                        break;
                    }
                // Sets the minimum health floor from the attribute value. The matching Remove case
                // resets it to 0.
                case RPGEffectAttribute.RPGAttributeType.SetMinimumLifePercent: {
                        Script.actor.setActorMinimumHealthPercentage(rPGActor, attrib.value);
                        break;
                    }
                // Two independent kill paths. In the first, a non-destroyable, non-interactable
                // object flagged destroyableOnDestroyObjectEffect is killed. In the second, any
                // destroyable object is killed. Both require the object to be alive and not immune
                // to DestroyObject.
                case RPGEffectAttribute.RPGAttributeType.DestroyObject: {
                        ObjectController objectController = actor as ObjectController;
                        if (objectController && !objectController.isDead && !objectController.destroyable && !objectController.IsImmuneAgainst(Actor.ImmunityType.DestroyObject) && !objectController.isInteractable && objectController.destroyableOnDestroyObjectEffect) {
                            objectController.Kill(null);
                        }
                        if (objectController && !objectController.isDead && objectController.destroyable && !objectController.IsImmuneAgainst(Actor.ImmunityType.DestroyObject)) {
                            objectController.Kill(null);
                        }
                        break;
                    }
                // For a player this calls the dead-player revive routine with both flags set.
                // Other actors revive themselves as with Ressurect.
                case RPGEffectAttribute.RPGAttributeType.RessurectBase: {
                        PlayerController playerReliviedBase = actor as PlayerController;
                        if (playerReliviedBase) {
                            ScriptShadows.revive_dead_players(true, true);
                        } else {
                            actor.Revive(true);
                        }
                        break;
                    }
                // RPGActors spend mana through SpendMana. Other actors have their mana lowered
                // directly and floored at 0.
                case RPGEffectAttribute.RPGAttributeType.DealManaDamage: {
                        if (attrib.period <= 0 && attrib.value > 0) {
                            RPGActor actorR = actor as RPGActor;
                            if (actorR) {
                                actorR.SpendMana(attrib.value, true);
                            } else {
                                actor.mana = Mathf.Max(0, actor.mana - attrib.value);
                            }
                        }
                        break;
                    }
                // Stores the attribute value as the pumpkin hex duration. Remove sets it back to
                // 0.
                case RPGEffectAttribute.RPGAttributeType.HexPumpkin: {
                        rPGActor.pumpkinHexDuration = attrib.value;

                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Evaluates the passive trigger against the actor's current state. Each actor-based case
    /// returns false for a null actor. PlayerHasActiveSkill ignores the actor, and None and
    /// unlisted triggers return true.
    /// </summary>
    public bool CheckActor(RPGActor actor) {
        switch (trigger) {
            case Trigger.Rage:
                if (actor && actor.isRaging)
                    return true;
                return false;
            case Trigger.Dualwield:
                if (actor && actor.hasEquippedTwoSingleWeapons)
                    return true;
                return false;
            case Trigger.OneHanded:
                if (actor && actor.hasEquippedSingleWeapon)
                    return true;
                return false;
            // Strictly below a quarter of maximum life. Example: 20 of 100 passes, 25 of 100 does
            // not.
            case Trigger.LowHealth:
                if (actor && (actor.life / actor.maximumLife) < 0.25f)
                    return true;
                return false;
            // The 0.01 margin treats life within a hundredth of maximum as full. Example: 99.995
            // of 100 does not pass.
            case Trigger.NotFullHealth:
                if (actor && actor.life < (actor.maximumLife - 0.01f))
                    return true;
                return false;
            case Trigger.Evade:
                if (actor && actor.GetComponent<PlayerController>() && actor.GetComponent<PlayerController>().isRolling)
                    return true;
                return false;
            case Trigger.Axe:
                if (actor && actor.mainhand && actor.mainhand.experienceCategory == Item.ExperienceCategory.Axe)
                    return true;
                return false;
            case Trigger.Sword:
                if (actor && actor.mainhand && actor.mainhand.experienceCategory == Item.ExperienceCategory.Sword)
                    return true;
                return false;
            case Trigger.Hammer:
                if (actor && actor.mainhand && actor.mainhand.experienceCategory == Item.ExperienceCategory.Hammer)
                    return true;
                return false;
            case Trigger.Bow:
                if (actor && actor.mainhand && actor.mainhand.experienceCategory == Item.ExperienceCategory.Bow)
                    return true;
                return false;
            case Trigger.Staff:
                if (actor && actor.mainhand && actor.mainhand.experienceCategory == Item.ExperienceCategory.Staff)
                    return true;
                return false;
            // Passes for an equipped shield or for a player flagged isDefaultShield.
            case Trigger.Shield:
                if (actor) {
                    if (actor.hasEquippedShield || (actor.GetComponent<PlayerController>() && actor.GetComponent<PlayerController>().isDefaultShield))
                        return true;
                }
                return false;
            // Heavy swords, heavy weapons and staves all count as two-handed.
            case Trigger.TwoHanded:
                if (actor) {
                    if (actor.hasEquippedHeavySword || actor.hasEquippedHeavyWeapon || actor.hasEquippedStaff)
                        return true;
                }
                return false;
            case Trigger.Cloth:
                return false;
            case Trigger.LightArmor:
                if (actor && actor.bodyArmor && actor.bodyArmor.itemType == Item.ItemType.LIGHT_ARMOR)
                    return true;
                return false;
            // Only players qualify, and exposure must lie strictly between 0.75 and 1, so an
            // exposure of exactly 1 fails.
            case Trigger.HighExposure:
                if (actor && actor is PlayerController && (actor as PlayerController).currentExposure > 0.75f && (actor as PlayerController).currentExposure < 1)
                    return true;
                return false;
            case Trigger.HeavyArmor:
                if (actor && actor.bodyArmor && Item.IsHeavyArmor(actor.bodyArmor.itemType))
                    return true;
                return false;
            // Asks the current player, not the given actor, whether a skill matching
            // requireActiveSkillName is active. equalName is passed along with the name.
            case Trigger.PlayerHasActiveSkill:
                return Game.player.HasActiveSkill(requireActiveSkillName, equalName);
            default:
                return true;
        }
    }

    /// <summary>
    /// Hook for derived effects. The base version returns the attribute's own damage config
    /// unchanged, and Tick and Hit then adjust the returned object per call.
    /// </summary>
    protected virtual DamageConfig GetDamageConfigForAttribute(RPGEffectAttribute attrib) {
        var cfg = attrib.GetDamageConfig();

        return cfg;
    }
}
