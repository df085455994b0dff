/*
 * Applies effects to RPG actors while they stay inside this object's trigger collider, and takes
 * them off again when an actor leaves, dies, is destroyed or is no longer the current player, or
 * when the aura switches off. m_victims records who currently carries the effects. Update and
 * RemoveAllVictims first copy that set into a reusable array, because RemoveVictim changes the set
 * during the loop. Cast fetches the collider and enables it according to alwaysActive. Disabling
 * the aura through AuraSetActive, OnDisable or RemoveFromScene strips the effects from every
 * tracked victim.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Skill can emit aura that applies assigned effect on target.
/// </summary>
[RequireComponent(typeof(Collider))]
[AddComponentMenu("Contoso/RPG/Skills/Active Aura Skill")]
public sealed class AuraRPGSkill : ActiveRPGSkill {
	[Header("Aura")]
	public RPGEffect effect;
	public RPGEffect secondaryEffect;
	public LayerMask secondaryEffectMask;

	public SkillEvent startEvent;
	public SkillEvent endEvent;

	public bool alwaysActive = true;

	private Collider m_collider;

	/// <summary>
	/// Actors that currently hold this aura's effects. Because it is a set, an actor that re-enters
	/// the trigger while tracked gets no second copy.
	/// </summary>
	HashSet<RPGActor> m_victims = new HashSet<RPGActor>();
	/// <summary>
	/// Snapshot buffer reused across frames, where the first null slot ends the live entries. When
	/// too small it grows to twice the victim count, e.g. 9 victims with 8 slots gives 18.
	/// </summary>
	RPGActor[] m_victimsIteration = new RPGActor[8];

    private LayerMask SecondaryAttackMask(Actor caster)
    {
        // An empty secondary mask (value 0) falls back to the caster's attack mask, or to mask 0
        // when there is no caster.
        return secondaryEffectMask.value != 0 ? secondaryEffectMask : caster != null ? caster.attackMask : (LayerMask)0;
    }

	void OnTriggerEnter(Collider col) {
		RPGActor actor = col.GetComponent<RPGActor>();
		if (actor && !m_victims.Contains(actor)) {
            // The primary and secondary layer tests are independent, so an actor matching both
            // masks gets both effects but is tracked once.
            if(UnityUtils.IsInLayer(actor.gameObject.layer, AttackMask(m_caster)))
            {
                // The source is the caster's GameObject, or the aura itself without a caster;
                // RemoveVictim uses the same expression when removing.
                actor.AddRPGEffect(effect, m_caster ? m_caster.gameObject : gameObject);
                m_victims.Add(actor);
            }

            if (secondaryEffect != null && UnityUtils.IsInLayer(actor.gameObject.layer, SecondaryAttackMask(m_caster)))
            {
                actor.AddRPGEffect(secondaryEffect, m_caster ? m_caster.gameObject : gameObject);
                m_victims.Add(actor);
            }
		}
	}

	void OnTriggerExit(Collider col) {
		RPGActor actor = col.GetComponent<RPGActor>();
		RemoveVictim(actor);
	}

	void OnDisable() {
		RemoveAllVictims();
	}

	void RemoveVictim(RPGActor a) {
		// Only tracked actors are touched, so exits by actors that never qualified do nothing.
		if (a && m_victims.Contains(a)) {
			a.RemoveRPGEffect(effect, m_caster ? m_caster.gameObject : gameObject);
            if(secondaryEffect != null)
            {
                a.RemoveRPGEffect(secondaryEffect, m_caster ? m_caster.gameObject : gameObject);
            }
			m_victims.Remove(a);
		}
	}

	public override void Update() {
		base.Update();
		// Iterates over a snapshot because RemoveVictim and Remove modify m_victims during the
		// loop.
		_PrepareVictimsForIteration();
		for (int i = 0; i < m_victimsIteration.Length; ++i) {
			// ReferenceEquals detects a real null slot (end of snapshot), while the next check
			// uses Unity's overloaded bool, which is also false for destroyed objects.
			if (ReferenceEquals(m_victimsIteration[i], null)) {
				break;
			}
			// A destroyed victim cannot have effects removed, so only its entry is dropped.
			if (!m_victimsIteration[i]) {
				m_victims.Remove(m_victimsIteration[i]);
				continue;
			}
			if (m_victimsIteration[i].isDead) {
				RemoveVictim(m_victimsIteration[i]);
			}
			// If other player has been switched on, remove him from the aura.
			PlayerController pc = m_victimsIteration[i] as PlayerController;
			if (pc && Game.player != pc) {
				RemoveVictim(m_victimsIteration[i]);
			}
		}
		_ClearVictimsForIteration();
	}

	public override void InstantEffects(ref List<RPGEffect> list) {
		// Do not apply effects immediately.
	}

	public override bool Cast(Actor caster, Transform target) {
		base.Cast(caster, target);
		FXOnCast(transform.position);
		m_collider = GetComponent<Collider>();
		AuraSetActive(alwaysActive);
		return true;
	}

	public void AuraSetActive(bool value) {
		if (!m_collider) {
			m_collider = GetComponent<Collider>();
		}
		if (m_collider) {
			// Effects are stripped only when an enabled collider is being turned off.
			if (!value && m_collider.enabled) {
				RemoveAllVictims();
			}
			m_collider.enabled = value;
		}
	}

	public void Remove() {
		RemoveFromScene();
	}

	private void _PrepareVictimsForIteration() {
		if (m_victimsIteration.Length < m_victims.Count) {
			m_victimsIteration = new RPGActor[m_victims.Count * 2];
		}
		int i = 0;
		foreach (RPGActor victim in m_victims) {
			m_victimsIteration[i] = victim;
			++i;
		}
		// Clears the tail left by an earlier, larger snapshot so the null terminator sits right
		// after the live entries.
		System.Array.Clear(m_victimsIteration, i, m_victimsIteration.Length - i);
	}

	private void _ClearVictimsForIteration() {
		System.Array.Clear(m_victimsIteration, 0, m_victimsIteration.Length);
	}
 
	void RemoveAllVictims() {
		_PrepareVictimsForIteration();
		for (int i = 0; i < m_victimsIteration.Length; ++i) {
			if (ReferenceEquals(m_victimsIteration[i], null)) {
				break;
			}
			RemoveVictim(m_victimsIteration[i]);
			// RemoveVictim skips destroyed actors because they test false, so this extra Remove
			// still drops their entries.
			m_victims.Remove(m_victimsIteration[i]);
		}
		_ClearVictimsForIteration();
	}

	protected override void RemoveFromScene() {
		base.RemoveFromScene();
		RemoveAllVictims();
	}

}
