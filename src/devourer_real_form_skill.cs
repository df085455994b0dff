/*
 * Turns the casting player into an alternate real-world form for skillDuration seconds and drags
 * nearby summoned dreamworld enemies into the real world with it. OnCast only accepts a
 * PlayerController, and OnCastEnd does the transformation and arms m_timer once. Update counts the
 * timer down, then sends the pulled enemies back and restores the caster's mesh, skill set and
 * interaction flags. It also switches the world or the active character. If no switch is possible
 * yet, m_waitingForSwitch holds the cleanup until Game.canSwitchWorlds allows it, and only then is
 * the skill removed from the scene.
 */
using UnityEngine;
using System.Collections.Generic;

using LorvoZa.ImageEffects;

public class devourer_real_form_skill : SkillScript
{
	public float skillDuration = 10;
	public float pullRadius = 10;
	public RPGEffect effect;
	public FX onEnemySwitchEffect;

	protected PlayerController m_caster;
	protected bool m_castEnded = false;
	private float m_timer;
	private List<Actor> m_pulledEnemies = new List<Actor>();
	private bool m_waitingForSwitch = false;

	public void Update()
	{
		// m_timer is only positive after OnCastEnd has armed it.
		if (m_timer > 0)
		{
			m_timer-=Time.deltaTime;

			// Runs on the single frame the countdown crosses zero.
			if (m_timer <= 0)
			{
				for(int i = 0; i < m_pulledEnemies.Count; ++i)
				{
					if(m_pulledEnemies[i] != null)
					{
						m_pulledEnemies[i].switcherType = WorldType.DREAMWORLD;

						// Dead enemies keep their dreamworld type but are not switched.
						if(!m_pulledEnemies[i].isDead && !Game.isDreamworld)
						{
							m_pulledEnemies[i].SwitchToRealworld();

							FX.Spawn(onEnemySwitchEffect, m_pulledEnemies[i].transform, false, true);
						}
					}
				}

				if(m_caster)
				{
					// SWITCH THE PLAYER BACK TO DREAMWORLD AND RESTORE HIS MESH AND SKILLSET
					if(Game.player == m_caster)
					{
						if(Game.canSwitchWorlds)
						{
							m_caster.canInteract = true;
							m_caster.switcherType = WorldType.DREAMWORLD;
							m_caster.canDialogue = true;
							m_caster.SwitchToMeshVariation(0);
							m_caster.ChangeSkillSet(RPGActor.SkillSet.Set1);

							Game.Instance.SwitchToDreamworld(true, DreamWorldPostFX.TransitionMode.IntoDreamWorldAlt);
							if(Game.Instance.onCharacterSwitch != null)
								FX.Spawn(Game.Instance.onCharacterSwitch, Game.player.transform, true, true);
							
							m_caster.isCasting = false;
							m_caster = null;
						}
						else
						{
							bool found = false;
							// Tries each non-empty usable slot other than the caster's own and
							// stops at the first one SwitchPlayer accepts.
							for(int i = 0; i < Game.usableActors.Length; ++i)
							{
								if(!string.IsNullOrEmpty(Game.usableActors[i]) && m_caster.uniqueName != Game.usableActors[i])
								{
									if(Game.Instance.SwitchPlayer(i,false,true,true))
									{
										found = true;
										break;
									}
								}
							}

							if(!found)
							{
								// Returning here skips the scene removal below; the else branch of
								// Update retries on later frames.
								m_waitingForSwitch = true;
								return;
							}
							else
							{
								m_caster.canInteract = true;
								m_caster.switcherType = WorldType.DREAMWORLD;
								m_caster.canDialogue = true;
								m_caster.SwitchToMeshVariation(0);
								m_caster.ChangeSkillSet(RPGActor.SkillSet.Set1);

								m_caster.isCasting = false;
								m_caster = null;
							}
						}
					}
					else
					{
						// A caster who is no longer the active player is restored, but the world
						// goes to the real world.
						m_caster.canInteract = true;
						m_caster.switcherType = WorldType.DREAMWORLD;
						m_caster.canDialogue = true;
						m_caster.SwitchToMeshVariation(0);
						m_caster.ChangeSkillSet(RPGActor.SkillSet.Set1);

						Game.Instance.SwitchToRealworld(true, DreamWorldPostFX.TransitionMode.None);
						if(Game.Instance.onCharacterSwitch != null)
							FX.Spawn(Game.Instance.onCharacterSwitch, Game.player.transform, true, true);

						m_caster.isCasting = false;
						m_caster = null;
					}
				}	

				if(!m_waitingForSwitch)
				{	
					m_castEnded = false;

					ScriptedRPGSkill script = parent as ScriptedRPGSkill;
					script.HardRemoveFromScene();
				}
			}
		}
		else
		{
			// Reached only after the countdown finished with no character to switch to.
			if(m_waitingForSwitch && Game.canSwitchWorlds)
			{
				m_caster.canInteract = true;
				m_caster.switcherType = WorldType.DREAMWORLD;
				m_caster.canDialogue = true;
				m_caster.SwitchToMeshVariation(0);
				m_caster.ChangeSkillSet(RPGActor.SkillSet.Set1);
				m_waitingForSwitch = false;

				if(m_caster == Game.player)
				{
					Game.Instance.SwitchToDreamworld(true, DreamWorldPostFX.TransitionMode.IntoDreamWorldAlt);
					if(Game.Instance.onCharacterSwitch != null)
						FX.Spawn(Game.Instance.onCharacterSwitch, Game.player.transform, true, true);
				}
				else
				{
					Game.Instance.SwitchToRealworld(true, DreamWorldPostFX.TransitionMode.None);
					if(Game.Instance.onCharacterSwitch != null)
						FX.Spawn(Game.Instance.onCharacterSwitch, Game.player.transform, true, true);
				}

				m_caster.isCasting = false;
				m_caster = null;
				m_castEnded = false;

				ScriptedRPGSkill script = parent as ScriptedRPGSkill;
				script.HardRemoveFromScene();
			}
		}
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		m_caster = caster as PlayerController;
		// Non-player casters return true and never enter the transformation.
		if(m_caster == null)
		{
			return true;
		}

		return false;
	}

	public override void OnCastEnd()
	{
		if (m_caster == null)
		{
			return;
		}

		m_caster.SwitchToMeshVariation(1);
		m_caster.ChangeSkillSet(RPGActor.SkillSet.Set2);
		m_caster.canInteract = false;
		m_caster.switcherType = WorldType.REALWORLD;
		m_caster.canDialogue = false;
		
		// Store all the dreamworld enemies in range for reset later
		m_pulledEnemies.Clear();
		if(Game.Instance)
		{
			for(int i = 0; i < Game.Instance.enemies.Count; ++i)
			{
				// Only summoned enemies whose switcher is the dreamworld are candidates.
				if(!Game.Instance.enemies[i].isSummoned || Game.Instance.enemies[i].switcher != WorldType.DREAMWORLD)
					continue;
				// The distance check is strict, and enemies immune to WorldPull are left behind.
				if(Vector3.Distance(Game.Instance.enemies[i].transform.position, m_caster.transform.position) < pullRadius && !Game.Instance.enemies[i].IsImmuneAgainst(Actor.ImmunityType.WorldPull))
					m_pulledEnemies.Add(Game.Instance.enemies[i]);
			}
		}

		// Pull enemies into the physical realm
		for(int i = 0; i < m_pulledEnemies.Count; ++i)
		{
			m_pulledEnemies[i].switcherType = WorldType.REALWORLD;
			FX.Spawn(onEnemySwitchEffect, m_pulledEnemies[i].transform, false, true);
		}
		
		Game.Instance.SwitchToRealworld(true, DreamWorldPostFX.TransitionMode.IntoRealWorldAlt);
		if(Game.Instance.onCharacterSwitch != null)
			FX.Spawn(Game.Instance.onCharacterSwitch, Game.player.transform, true, true);

		m_caster.AddRPGEffect(effect, m_caster.gameObject);

		// Stops a second OnCastEnd from restarting the countdown; Update clears the flag when the
		// skill finishes.
		if(m_castEnded == false)
		{
			m_castEnded = true;
			m_timer = skillDuration;
		}

		base.OnCastEnd();
	}
}
