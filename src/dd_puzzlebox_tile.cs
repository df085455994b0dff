/*
 * Pressure tile of the puzzle. Any actor that steps on it presses it down. The tile at index 0
 * springs the trap and the final tile completes the puzzle, both only while the trap is armed and
 * the puzzle unsolved. The tile rises again only when nothing is left on it. The player is tracked
 * in m_player and other actors in m_actorOnTile, and an exit or a death reported through
 * onDeathDelegateSource clears them.
 */
using System.Collections.Generic;
using UnityEngine;

public class dd_puzzlebox_tile : Trigger
{
  /// <summary>
  /// Optional. Without an animator the tile keeps no down/up state and only the quest checks run.
  /// </summary>
  public ObjectAnimator tileAnimator;
  /// <summary>
  /// Index 0 springs the trap, and isFinalTile is only checked for tiles with a non-zero index.
  /// </summary>
  public int index;
  public bool isFinalTile;
  /// <summary>
  /// True while the down animation shows, so a second actor stepping on does not replay the effect
  /// or the animation.
  /// </summary>
  private bool m_isDown;
  private PlayerController m_player;
  /// <summary>
  /// Non-player actors standing on the tile. Because it is a set, the same actor entering twice
  /// counts once.
  /// </summary>
  private HashSet<RPGActor> m_actorOnTile = new HashSet<RPGActor>();
  public void OnTriggerEnter(Collider col)
  {
    RPGActor actor = col.GetComponent<RPGActor>();
    // The player and other actors run the same trap checks, so any actor can spring or complete
    // the puzzle; only the bookkeeping differs.
    if (actor is PlayerController)
    {
      if (index == 0)
      {
        if (Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1 && Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1)
        {
          dd_puzzlebox_paka.TriggerTrap();
        }
      }
      else
      {
        if (isFinalTile && Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1 && Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1)
        {
          dd_puzzlebox_paka.CompletePuzzle();
        }
      }
      // The first actor to arrive plays the effect and the animation, and later arrivals only
      // register themselves.
      if ((tileAnimator) && !m_isDown)
      {
        Script.fx.spawnFX("fx_tile_down_spawner", this.gameObject.name, false);
        tileAnimator.PlayAnimation("down", true);
        m_isDown = true;
      }
      // The player is held apart from the set, so the rise check needs both the set to be empty
      // and m_player to be null.
      m_player = actor as PlayerController;

      // Unsubscribing before subscribing keeps one handler per actor when the same actor enters
      // again.
      actor.onDeathDelegateSource -= RemoveActor;
      actor.onDeathDelegateSource += RemoveActor;
    }
    else if ((actor))
    {
      if (index == 0)
      {
        if (Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1 && Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1)
        {
          dd_puzzlebox_paka.TriggerTrap();
        }
      }
      else
      {
        if (isFinalTile && Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1 && Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1)
        {
          dd_puzzlebox_paka.CompletePuzzle();
        }
      }
      if ((tileAnimator) && !m_isDown)
      {
        Script.fx.spawnFX("fx_tile_down_spawner", this.gameObject.name, false);
        tileAnimator.PlayAnimation("down", true);
        m_isDown = true;
      }
      // For example, with two enemies on the tile the count is 2, and the tile rises only after
      // both have left or died.
      m_actorOnTile.Add(actor);
      actor.onDeathDelegateSource -= RemoveActor;
      actor.onDeathDelegateSource += RemoveActor;
    }
  }

  public void OnTriggerExit(Collider col)
  {
    RPGActor actor = col.GetComponent<RPGActor>();
    if ((actor))
    {
      // Unsubscribing happens before the branches, so the death of an actor that has already left
      // does not touch this tile.
      actor.onDeathDelegateSource -= RemoveActor;
    }
    if (actor is PlayerController)
    {
      // The player is cleared first, so the tile rises here only if no other actor is still on it.
      m_player = null;
      if ((tileAnimator) && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
      {
        Script.fx.spawnFX("fx_tile_up_spawner", this.gameObject.name, false);
        tileAnimator.PlayAnimation("up", true);
        m_isDown = false;
      }
    }
    else if ((actor))
    {
      // Removing an actor that is not in the set does nothing, so an exit without a matching enter
      // leaves the count unchanged.
      m_actorOnTile.Remove(actor);
      if ((tileAnimator) && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
      {
        Script.fx.spawnFX("fx_tile_up_spawner", this.gameObject.name, false);
        tileAnimator.PlayAnimation("up", true);
        m_isDown = false;
      }
    }
  }

  /// <summary>
  /// Death handler. It clears the dead actor the way an exit would, so a tile held down by an actor
  /// that dies on it still rises once nothing else is there.
  /// </summary>
  public void RemoveActor(Actor actor)
  {
    if (actor is PlayerController)
    {
      m_player = null;
      actor.onDeathDelegateSource -= this.RemoveActor;
      if ((tileAnimator) && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
      {
        Script.fx.spawnFX("fx_tile_up_spawner", this.gameObject.name, false);
        tileAnimator.PlayAnimation("up", true);
        m_isDown = false;
      }
    }
    else if (actor is RPGActor)
    {
      m_actorOnTile.Remove(actor as RPGActor);
      actor.onDeathDelegateSource -= this.RemoveActor;
      if ((tileAnimator) && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
      {
        Script.fx.spawnFX("fx_tile_up_spawner", this.gameObject.name, false);
        tileAnimator.PlayAnimation("up", true);
        m_isDown = false;
      }
    }
  }
}
