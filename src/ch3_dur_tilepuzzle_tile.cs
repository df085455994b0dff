using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Floor tile that sinks while any actor stands on it and rises when the last one leaves or dies.
/// Tile index 0 arms the trap and the final tile solves the puzzle.
/// </summary>
public class ch3_dur_tilepuzzle_tile : Trigger
{
	public int index;
	public bool isFinalTile = false;


	private ObjectAnimator _tileAnimator;
	private bool m_isDown = false;
	private PlayerController m_player = null;
	/// <summary>
	/// The player is tracked apart from other actors; the tile only rises when this set is empty
	/// and m_player is null.
	/// </summary>
	HashSet<RPGActor> m_actorOnTile = new HashSet<RPGActor>();

	public override void Awake()
	{
		base.Awake();
		_tileAnimator = GetComponent<ObjectAnimator>();
	}

	public void OnTriggerEnter(Collider col)
	{
		RPGActor actor = col.GetComponent<RPGActor>();
		// The player branch and the other-actor branch run the same puzzle checks, so any actor
		// can arm or finish the puzzle.
		if (actor is PlayerController)
		{
			// 4236 puzzle bounce loader
			if (index == 0)
			{
				// If this is the first trigger
				if (Script.quest.getQuestHelperState("dur_tilepuzzle_damage_done") == 1 && Script.quest.getQuestHelperState("dur_tilepuzzle_damage_active") == 1)
				{
					ch3_dur_tilepuzzle_lever.TriggerTrap();
				}
			}
			else if (isFinalTile)
			{
				// If this is the final tile
				if (Script.quest.getQuestHelperState("dur_tilepuzzle_damage_done") == 1 && Script.quest.getQuestHelperState("dur_tilepuzzle_damage_active") == 1)
				{
					// 4236 puzzle bounce loader   --> have this challenge only if it can be checked as well e.g. "_done == 1 && _active == 1"
					ch3_dur_tilepuzzle_lever.CompletePuzzle();
				}
			}

			// m_isDown keeps the sink effect and animation from replaying when a second actor
			// steps on an already lowered tile.
			if (_tileAnimator && !m_isDown)
			{
				// 4231 fx_tile_down_spawner | 4230 fx_tile_up_spawner | Name of Tile
				Script.fx.spawnFX("fx_tile_down_spawner",this.gameObject.name,false);

				_tileAnimator.PlayAnimation("down", true);
				m_isDown = true;
			}
			m_player = actor as PlayerController;
			// Removing before adding keeps a single death handler even if the actor enters again
			// without a matching exit.
			actor.onDeathDelegateSource -= RemoveActor;
			actor.onDeathDelegateSource += RemoveActor;
		}
		else if (actor)	
		{
			// 4236 puzzle bounce loader
			if (index == 0)
			{
				// If this is the first trigger
				if (Script.quest.getQuestHelperState("dur_tilepuzzle_damage_done") == 1 && Script.quest.getQuestHelperState("dur_tilepuzzle_damage_active") == 1)
				{
					ch3_dur_tilepuzzle_lever.TriggerTrap();
				}
			}
			else if (isFinalTile)
			{
				// If this is the final tile
				if (Script.quest.getQuestHelperState("dur_tilepuzzle_damage_done") == 1 && Script.quest.getQuestHelperState("dur_tilepuzzle_damage_active") == 1)
				{
					// 4236 puzzle bounce loader   --> have this challenge only if it can be checked as well e.g. "_done == 1 && _active == 1"
					ch3_dur_tilepuzzle_lever.CompletePuzzle();
				}
			}

			if (_tileAnimator && !m_isDown)
			{
				// 4231 fx_tile_down_spawner | 4230 fx_tile_up_spawner | Name of Tile
				Script.fx.spawnFX("fx_tile_down_spawner",this.gameObject.name,false);

				_tileAnimator.PlayAnimation("down", true);
				m_isDown = true;
			}
			// HashSet ignores duplicates, so a second enter from the same actor does not raise the
			// count and block the tile from rising.
			m_actorOnTile.Add(actor);
			actor.onDeathDelegateSource -= RemoveActor;
			actor.onDeathDelegateSource += RemoveActor;
		}
	}

	public void OnTriggerExit(Collider col)
	{
		RPGActor actor = col.GetComponent<RPGActor>();
		if (actor)
			actor.onDeathDelegateSource -= RemoveActor;
		// The death handler is dropped for every actor on exit so a later death elsewhere does not
		// touch this tile.
		if (actor is PlayerController)
		{
			m_player = null;
			if (_tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
			{
				// 4231 fx_tile_down_spawner | 4230 fx_tile_up_spawner | Name of Tile
				Script.fx.spawnFX("fx_tile_up_spawner",this.gameObject.name,false);

				_tileAnimator.PlayAnimation("up", true);
				m_isDown = false;
			}
		}
		else if (actor)
		{
			m_actorOnTile.Remove(actor);
			if (_tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
			{
				// 4231 fx_tile_down_spawner | 4230 fx_tile_up_spawner | Name of Tile
				Script.fx.spawnFX("fx_tile_up_spawner",this.gameObject.name,false);

				_tileAnimator.PlayAnimation("up", true);
				m_isDown = false;
			}
		}
	}

	/// <summary>
	/// Death handler: treats a dying actor as leaving the tile, because a dead actor sends no
	/// trigger exit.
	/// </summary>
	public void RemoveActor(Actor actor)
	{
		if (actor is PlayerController)
		{
			m_player = null;
			actor.onDeathDelegateSource -= RemoveActor;
			if (_tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
			{
				// 4231 fx_tile_down_spawner | 4230 fx_tile_up_spawner | Name of Tile
				Script.fx.spawnFX("fx_tile_up_spawner",this.gameObject.name,false);

				_tileAnimator.PlayAnimation("up", true);
				m_isDown = false;
			}
		}
		else if (actor is RPGActor)
		{
			m_actorOnTile.Remove(actor as RPGActor);
			actor.onDeathDelegateSource -= RemoveActor; 
			if (_tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
			{
				// 4231 fx_tile_down_spawner | 4230 fx_tile_up_spawner | Name of Tile
				Script.fx.spawnFX("fx_tile_up_spawner",this.gameObject.name,false);

				_tileAnimator.PlayAnimation("up", true);
				m_isDown = false;
			}
		}
	}
}
