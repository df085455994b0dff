/*
 * Crypt trigger that, on each Start, sets four quest helper flags to 1. It shows the barrel
 * placement spot only while dispute_side1_106 is at 4 or 7 and ch1_bg_barrelcheck is not 2.
 * CutsceneEnd returns control and, one second later, calls MapName by name through
 * ScriptShadows.wait.
 */
using UnityEngine;

/*!
 * \brief Script for start cutscene box in Crypts.
 *
 */
public class bg_start_cutscene_box : Trigger
{
    public bg_start_cutscene_box() { }
    
    public override void Start()
    {
        base.Start();
        // These writes run on every Start, so the bridge puzzle flags go back to 1 each time this
        // trigger starts.
        Script.quest.setQuestHelperState("bg_start_cutscene_done",1);
        
        Script.quest.setQuestHelperState("bg_bridgepuzzle",1);
        
        Script.quest.setQuestHelperState("bg_bridgepuzzle_counter1",1);
        
        Script.quest.setQuestHelperState("bg_bridgepuzzle_counter3",1);
        
        if( (Script.quest.getQuestState("dispute_side1_106") == 4 || Script.quest.getQuestState("dispute_side1_106") == 7)
            && Script.quest.getQuestHelperState("ch1_bg_barrelcheck") != 2)
        {
            ScriptShadows.show_object("ch1_bg_barrel_placement");
            ScriptShadows.enable_interaction("ch1_bg_barrel_placement");
        }
        else
        {
            ScriptShadows.hide_object("ch1_bg_barrel_placement");
            ScriptShadows.disable_interaction("ch1_bg_barrel_placement");
        
        }
    }
    
    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag != "player")
        {
            return;
        }
    }

    public static void CutsceneEnd()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.wait(1, "bg_start_cutscene_box", "MapName");

    }
    public static void MapName()
    {
        ScriptShadows.map_entering("#2507");
    }
}
