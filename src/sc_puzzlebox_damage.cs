/*
 * Blocks saving while the player is inside this trigger and allows it again on exit. On a world
 * change, it creates the front barrier only in the dreamworld while the puzzle is unsolved and the
 * damage state is not 2.
 */
using UnityEngine;

public class sc_puzzlebox_damage : Trigger
{
    public override void Start()
    {
        base.Start ();
    }

    public void OnTriggerEnter(Collider col)
    {
        if (col.tag == "player")
        {
            ScriptShadows.disable_save();
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (IsPlayerTag(col))
            ScriptShadows.enable_save();
    }

    public override void OnWorldChange(WorldType worldType)
    {
        base.OnWorldChange (worldType);
        // In the dreamworld, the barrier is created only when neither state is 2. In the other
        // world it is always removed.
        if (worldType == WorldType.DREAMWORLD)
        {
            if (Script.quest.getQuestHelperState ("ch2_cs_tile_puzzle_done") == 2 ||
                Script.quest.getQuestHelperState ("ch2_cs_puzzlebox_damage_active") == 2)
            {
                ScriptShadows.remove_obstacle ("sc_puzzlebox_frontbarrier");
            }
            else
            {
                ScriptShadows.create_obstacle ("sc_puzzlebox_frontbarrier");
            }
        }
        else
        {
            ScriptShadows.remove_obstacle ("sc_puzzlebox_frontbarrier");
        }
    }
}
