/*
 * Spot where the salt barrel is placed. An interaction while ch1_bg_barrelcheck is 1 and
 * dispute_side1_106 is at 4 or 7 sets the flag to 2 and shows and arms ch1_bg_barrel. It also
 * takes one special_saltbarrel item, hides and disables the spot and turns the barrel navmesh
 * obstacle on.
 */
using UnityEngine;

public class ch1_bg_barrelplace : ObjectScript
{
    public ch1_bg_barrelplace() { }

    public override void OnDeath()
    {
    }

    public override void OnHit( float damage )
    {
    }

    public override void OnInteract()
    {
        if(Script.quest.getQuestHelperState("ch1_bg_barrelcheck") != 1 )
        {
		    return;
	    }

        if(Script.quest.getQuestState("dispute_side1_106") == 4 || Script.quest.getQuestState("dispute_side1_106") == 7)
        {
            // With the flag at 2, later presses return at the first check.
            Script.quest.setQuestHelperState("ch1_bg_barrelcheck" , 2);
            ScriptShadows.show_object("ch1_bg_barrel");
            ScriptShadows.enable_interaction("ch1_bg_barrel");
            Script.obj.makeAttackable("ch1_bg_barrel", true);
            
            ScriptShadows.remove_item("special_saltbarrel", 1);
            ScriptShadows.hide_object("ch1_bg_barrel_placement");
            m_object.gameObject.GetComponent<BoxCollider>().enabled = false;
            ScriptShadows.disable_interaction("ch1_bg_barrel_placement");
            Script.actor.setNavMeshObstacleEnabled("bg_barrel_obstacle", true);
        }
    }
}
