/*
 * A pressure tile of the box puzzle. Any live actor or the player pushes it down. It rises only
 * when no actor is recorded on it and no player is on it. Entering tile index 0 arms the trap
 * through sc_puzzlebox_paka, and entering the final tile completes the puzzle; both need both
 * quest states at 1. Death callbacks clear actors who die on the tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class sc_puzzlebox_tile : Trigger
{
    /// <summary>
    /// Tile 0 arms the trap. The index check comes before isFinalTile, so a tile with index 0 never
    /// completes the puzzle.
    /// </summary>
    public int index;
    public bool isFinalTile;

    private ObjectAnimator tileAnimator;
    /// <summary>
    /// Stops the down animation and effect from replaying while the tile is already down.
    /// </summary>
    private bool m_isDown = false;
    private PlayerController m_player;
    /// <summary>
    /// A set, so an actor entering twice is counted once. The player is tracked apart in m_player
    /// and never goes in here.
    /// </summary>
    private HashSet<RPGActor> m_actorOnTile = new HashSet<RPGActor>();

    public void Start()
    {
        base.Start ();
        tileAnimator = GetComponent<ObjectAnimator>();
    }

    public void OnTriggerEnter(Collider col)
    {
        RPGActor act = col.GetComponent<RPGActor>();
        if(act is PlayerController)
        {
            if(index == 0)
            {
                // Example: with states (done 1, damage 1), stepping on tile 0 sets damage to 2, so
                // the final tile will not complete until the box resets it to 1.
                if(Script.quest.getQuestHelperState("ch2_cs_tile_puzzle_done") == 1 && Script.quest.getQuestHelperState("ch2_cs_puzzlebox_damage_active") == 1)
                {
                    sc_puzzlebox_paka.TriggerTrap ();
                }
            }
            else if(isFinalTile)
            {
                if(Script.quest.getQuestHelperState("ch2_cs_tile_puzzle_done") == 1 && Script.quest.getQuestHelperState("ch2_cs_puzzlebox_damage_active") == 1)
                {
                    sc_puzzlebox_paka.CompletePuzzle ();
                }
            }

            if(tileAnimator && !m_isDown)
            {        
                Script.fx.spawnFX("fx_tile_down_spawner", gameObject.name, false);
                tileAnimator.PlayAnimation("down", true);
                m_isDown = true;
            }

            m_player = act as PlayerController;

            // Removing before adding keeps a single subscription even when the same actor enters
            // again.
            act.onDeathDelegateSource -= RemoveActor;
            act.onDeathDelegateSource += RemoveActor;
        }
        else if(act && !act.isDead)
        {
            if(index == 0)
            {
                if(Script.quest.getQuestHelperState("ch2_cs_tile_puzzle_done") == 1 && Script.quest.getQuestHelperState("ch2_cs_puzzlebox_damage_active") == 1)
                {
                    sc_puzzlebox_paka.TriggerTrap ();
                }
            }
            else if(isFinalTile)
            {
                if(Script.quest.getQuestHelperState("ch2_cs_tile_puzzle_done") == 1 && Script.quest.getQuestHelperState("ch2_cs_puzzlebox_damage_active") == 1)
                {
                    sc_puzzlebox_paka.CompletePuzzle ();
                }
            }
               

            if(tileAnimator && !m_isDown)
            {        
                Script.fx.spawnFX("fx_tile_down_spawner", gameObject.name, false);
                tileAnimator.PlayAnimation("down", true);
                m_isDown = true;
            }

            m_actorOnTile.Add(act);

            act.onDeathDelegateSource -= RemoveActor;
            act.onDeathDelegateSource += RemoveActor;
        }
    }

    public void OnTriggerExit(Collider col)
    {
        RPGActor act = col.GetComponent<RPGActor>();
        if(act)
        {
            act.onDeathDelegateSource -= RemoveActor;
        }

        // m_player is cleared first, so the tile rises only if no other actor is still in the set.
        if(act is PlayerController)
        {
            m_player = null;

            if(tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
            {
                Script.fx.spawnFX("fx_tile_up_spawner", gameObject.name, false);
                tileAnimator.PlayAnimation("up", true);
                m_isDown = false;
            }
        }
        else if(act)
        {
            // Removing an actor that is not in the set does nothing, so an exit without a matching
            // enter is harmless.
            m_actorOnTile.Remove(act);

            if(tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
            {
                Script.fx.spawnFX("fx_tile_up_spawner", gameObject.name, false);
                tileAnimator.PlayAnimation("up", true);
                m_isDown = false;
            }
        }
    }

    /// <summary>
    /// Death callback that clears a dead actor, the same way an exit would. Example: the player and
    /// actor A stand on the tile and the player leaves, so the tile stays down. When A dies, the
    /// set empties and the tile rises.
    /// </summary>
    public void RemoveActor(Actor actor)
    {
        if(actor is PlayerController)
        {
            m_player = null;
            actor.onDeathDelegateSource -= RemoveActor;

            if(tileAnimator && m_isDown && m_actorOnTile.Count == 0 && m_player == null)
            {
                Script.fx.spawnFX("fx_tile_up_spawner", gameObject.name, false);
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
                Script.fx.spawnFX("fx_tile_up_spawner", gameObject.name, false);
                tileAnimator.PlayAnimation("up", true);
                m_isDown = false;
            }
        }
    }
}
