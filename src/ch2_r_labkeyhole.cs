/*
 * A lab door keyhole driven by the quest_ruins state. At state 1 it only moves the state to 2 and
 * barks "locked". At state 3 it opens the lab, and at any other state it just barks "locked".
 * Opening sets state 4 and lowers the first door, then two delayed static steps open the cage
 * door, remove both lab door obstacles and autosave.
 */
using UnityEngine;

public class ch2_r_labkeyhole : ObjectScript
{
	public ch2_r_labkeyhole ()
	{
	}

	public override void OnInteract ()
	{
        if (Script.quest.getQuestState("quest_ruins") == 1)
        {
		    Script.quest.setQuestState("quest_ruins", 2);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED); 
        }
        else if (Script.quest.getQuestState("quest_ruins") == 3)
        {
            // Holding the fuse is not required; state 3 alone opens the door, and the fuse is
            // taken only if present.
            if (ScriptShadows.has_item("special_fusesilver"))
            {
                ScriptShadows.remove_item("special_fusesilver");
            }
        	Script.quest.setQuestState("quest_ruins", 4);
	    	ScriptShadows.disable_interaction("ch2_r_labkeyhole");
        	Script.playHelperAnimation("lab_door01", "down");
			Script.fx.spawnFX("fx_lab_gate_down_spawner", "lab_door01");
			foreach (Transform child in transform)
			{
				if (child.GetComponent<ObjectAnimator>() != null)
				{
					child.GetComponent<ObjectAnimator>().PlayAnimation("open", true);			
				}
			}
			Script.fx.spawnFXOnActor("fx_mechanism_sound_spawner", m_object);
        	Script.CallWithDelay(6.0f, Kolizia01);
        }
        else
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED); 
        }
	}
	
	public static void Kolizia01()
	{
		Script.playHelperAnimation("lab_cage_door", "open");
		Script.fx.spawnFX("fx_door_open_spawner", "lab_gate_helper");
		ScriptShadows.disable_interaction("ch2_r_labkeyhole");
        ScriptShadows.remove_obstacle("ch2_r_labdoor01_kolizia");
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.add_player_popup("#10805", 3.0f);
        }
        // The second door's obstacle is removed 8 seconds after the interaction (6 + 2), just
        // before the autosave.
        Script.CallWithDelay(2.0f, Kolizia02);
	}
    public static void Kolizia02()
    {
        ScriptShadows.remove_obstacle("ch2_r_labdoor02_kolizia");
        if (ScriptShadows.is_enabled_player("eria"))
        {
            ScriptShadows.add_player_popup("#10806", 3.0f);
        }
        ScriptShadows.autosave(false);
    }
    public override void OnHit(float damage)
	{
	}
	public override void OnDeath()
	{
	}
}
