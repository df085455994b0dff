/*
 * Holds the control box for the tile puzzle and the static steps the tiles call. TriggerTrap arms
 * the damage trap and unlocks the box. Interacting with the box calls ResetPuzzle, which disarms
 * the trap and locks the box again. CompletePuzzle marks the puzzle done, locks the box and lowers
 * the spears.
 */
using UnityEngine;

public class sc_puzzlebox_paka : ObjectScript
{
    public override void Start()
    {
        base.Start ();

        // The trap starts disarmed only when the damage state is 1. Any other value, including 0,
        // starts it armed.
        if (Script.quest.getQuestHelperState ("ch2_cs_puzzlebox_damage_active") == 1)
        {
            Script.getHelper ("sc_puzzlebox_damage").GetComponent<TrapController> ().TrapSetActive (false);
        }
        else
        {
            Script.getHelper ("sc_puzzlebox_damage").GetComponent<TrapController> ().TrapSetActive (true);
        }
    }
    

    /// <summary>
    /// Plays the activate animation, locks the box and resets, so state 1 lets the tiles run the
    /// puzzle again.
    /// </summary>
    public override void OnInteract()
    {
        Script.cutscene.playObjectAnimation ("sc_puzzlebox_paka", "activate", true);
        ScriptShadows.disable_interaction ("sc_puzzlebox_paka");
        ResetPuzzle ();
     
    }

    public void OnClickOnce()
    {
        ScriptShadows.disable_RPG ("sc_puzzlebox_damage");
    }

    public override void OnHit(float damage) {}

    public override void OnDeath() {}

    /// <summary>
    /// Called from the first tile. Setting the state to 2 stops the tile checks from firing again
    /// until a reset. Unlocking the box is what lets the player reset.
    /// </summary>
    public static void TriggerTrap()
    {
        Script.quest.setQuestHelperState ("ch2_cs_puzzlebox_damage_active", 2);
        Script.getHelper ("sc_puzzlebox_damage").GetComponent<TrapController> ().TrapSetActive (true);

        ScriptShadows.enable_interaction ("sc_puzzlebox_paka");
        Script.cutscene.playObjectAnimation ("sc_puzzlebox_paka", "deactivate", true);
     }


    /// <summary>
    /// Sets the damage state back to 1 and disarms the trap. Not called on the tile path.
    /// </summary>
    public static void ResetPuzzle()
    {
        Script.quest.setQuestHelperState ("ch2_cs_puzzlebox_damage_active", 1);
        Script.getHelper ("sc_puzzlebox_damage").GetComponent<TrapController> ().TrapSetActive (false);
    }

    /// <summary>
    /// The damage state goes to 1 and the done state to 2. After this, no tile check passes, and
    /// the box stays locked.
    /// </summary>
    public static void CompletePuzzle()
    {
        Script.quest.setQuestHelperState ("ch2_cs_puzzlebox_damage_active", 1);
        Script.quest.setQuestHelperState ("ch2_cs_tile_puzzle_done", 2);
        ScriptShadows.disable_interaction ("sc_puzzlebox_paka");

        Script.playHelperAnimation ("KopieAnim", "down");
        Script.fx.spawnFX ("fx_spears_slidein_spawner", "KopieAnim", false);
    }
}
