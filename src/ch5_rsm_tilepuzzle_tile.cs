/*
 * Makes a floor tile sink while any actor stands on it and rise when the last one leaves or dies.
 * The player is held in m_player and other actors in m_actorOnTile, and the tile rises only when
 * both are empty. Entering tile index 0 arms the trap, and entering the final tile completes the
 * puzzle; both happen only while the done and active helper states are 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class ch5_rsm_tilepuzzle_tile : Trigger 
{
	public ObjectAnimator tileAnimator;
	public int index;
	public bool isFinalTile;
	private bool m_isDown;
	private PlayerController m_player;
	/// <summary>
	/// The HashSet holds each non-player actor once, however many times it enters.
	/// </summary>
	private HashSet<RPGActor> m_actorOnTile = new HashSet<RPGActor>();
	
	public void OnTriggerEnter(Collider col)
	{
		RPGActor actor = col.GetComponent<RPGActor>();
		// A collider with no RPGActor matches neither branch and is ignored.
		if(actor is PlayerController)
		{
			if(index != 0)
			{
				if(isFinalTile && Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_done") == 1 && Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_active") == 1)
				{
					ch5_rsm_tilepuzzle_lever.CompletePuzzle();
				}
			}
			else
			{
				if(Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_done") == 1 && Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_active") == 1)
				{
					ch5_rsm_tilepuzzle_lever.TriggerTrap();
				}
			}
			// m_isDown makes the sink effect and animation play only once while the tile is down.
			if(tileAnimator && !m_isDown)
			{
				Script.fx.spawnFX("fx_tile_down_spawner", this.gameObject.name);
				tileAnimator.PlayAnimation("down", true);
				m_isDown = true;
			}
			m_player = actor as PlayerController;
			// Removing the handler before adding it keeps repeated entries from subscribing it
			// more than once.
			actor.onDeathDelegateSource -= RemoveActor;
			actor.onDeathDelegateSource += RemoveActor;
		}
		else if(actor)
		{
			if(index != 0)
			{
				if(isFinalTile && Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_done") == 1 && Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_active") == 1)
				{
					ch5_rsm_tilepuzzle_lever.CompletePuzzle();
				}
			}
			else
			{
				if(Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_done") == 1 && Script.quest.getQuestHelperState("rsm_tilepuzzle_damage_active") == 1)
				{
					ch5_rsm_tilepuzzle_lever.TriggerTrap();
				}
			}
			if(tileAnimator && !m_isDown)
			{
				Script.fx.spawnFX("fx_tile_down_spawner", this.gameObject.name);
				tileAnimator.PlayAnimation("down", true);
				m_isDown = true;
			}
			m_actorOnTile.Add(actor);
			actor.onDeathDelegateSource -= RemoveActor;
			actor.onDeathDelegateSource += RemoveActor;
		}
	}
	
	public void OnTriggerExit(Collider col)
	{
		RPGActor actor = col.GetComponent<RPGActor>();
		if(actor)
		{
			actor.onDeathDelegateSource -= RemoveActor;
		}
		if(actor is PlayerController)
		{
			m_player = null;
			// m_player was just cleared, so this test reduces to no other actors remaining. For
			// example, with the player and one NPC on the tile, the tile stays down when the
			// player leaves and rises only when the NPC also leaves.
			if(tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
			{
				Script.fx.spawnFX("fx_tile_up_spawner", this.gameObject.name);
				tileAnimator.PlayAnimation("up", true);
				m_isDown = false;
			}
		}
		else if(actor)
		{
			m_actorOnTile.Remove(actor);
			if(tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
			{
				Script.fx.spawnFX("fx_tile_up_spawner", this.gameObject.name);
				tileAnimator.PlayAnimation("up", true);
				m_isDown = false;
			}
		}
	}

	/// <summary>
	/// Runs on an occupant's death and does the same cleanup as OnTriggerExit, including
	/// unsubscribing itself.
	/// </summary>
	public void RemoveActor(Actor actor)
	{
		if(actor is PlayerController)
		{
			m_player = null;
			actor.onDeathDelegateSource -= RemoveActor;
			if(tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
			{
				Script.fx.spawnFX("fx_tile_up_spawner", this.gameObject.name);
				tileAnimator.PlayAnimation("up", true);
				m_isDown = false;
			}
		}
		else if(actor is RPGActor)
		{
			m_actorOnTile.Remove(actor as RPGActor);
			actor.onDeathDelegateSource -= RemoveActor;
			if(tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
			{
				Script.fx.spawnFX("fx_tile_up_spawner", this.gameObject.name);
				tileAnimator.PlayAnimation("up", true);
				m_isDown = false;
			}
		}
	}
}
