/*
 * Sets up the ruins map from quest and helper states. Start runs the base setup, then OnEnter,
 * which shows the map name and sets "travel_check" to 2, and then OnPostEnter. OnPostEnter chooses
 * which actors, obstacles and interactions are active from the saved states. Picking up special14
 * enables the travel plane actor. OnLeave returns the eight enemy-spawn helpers from 2 to 1.
 */
using UnityEngine;

public class ch2_ruins_mapscript : MapScript
{
	public ch2_ruins_mapscript()
	{

	}

	public override void Start()
	{
		base.Start();
        OnEnter();
        OnPostEnter();
    }

	public override void MapEnd()
	{
		base.MapEnd();
	}

	public override void OnSaveDataLoaded()
	{
        
	}

	public override void OnPickItem(string name)
	{
		base.OnPickItem(name);
		// Picking up special14 reveals the plane immediately, matching what OnPostEnter would show
		// with the helper at 1.
		if (name == "special14")
		{
			Script.actor.enableActor(true, "travelplane_A3");
		}
	}

	public static void OnEnter()
	{
        ScriptShadows.map_entering("#2514");
        Script.quest.setQuestHelperState("travel_check", 2);
	}

    public static void OnPostEnter()
	{
        // Only helper value 1 shows the plane, and only while the player holds special14. Any
        // other value, such as the 2 set when the rope is attached, shows the rope instead.
        if (Script.quest.getQuestHelperState("travelplane_A3") == 1)
        {
            Script.actor.enableActor(ScriptShadows.has_item("special14"), "travelplane_A3");
            Script.actor.enableActor(false, "travelplane_A3_rope");
        }
        else
        {
            Script.actor.enableActor(false, "travelplane_A3");
            Script.actor.enableActor(true, "travelplane_A3_rope");
        }

        // With "quest_ruins" at 3 only the cutscene skeleton is enabled, at 5 only the fightable
        // one, and at 6 or more neither.
        if (Script.quest.getQuestState("quest_ruins") != 5)
        {
            Script.actor.enableActor(false, "mercurial_skeleton_ruins");

            if (Script.quest.getQuestState("quest_ruins") < 5)
            {
                Script.actor.enableActor(true, "mercurial_skeleton_ruins_cutscene");
            }
            else
            {
                Script.actor.enableActor(false, "mercurial_skeleton_ruins_cutscene");
            }
        }
        else
        {
            Script.actor.enableActor(true, "mercurial_skeleton_ruins");
            Script.actor.enableActor(false, "mercurial_skeleton_ruins_cutscene");
        }

        // Both lab doors block at states 0 to 3 and at 5, and are open at 4 and at 6 or more. For
        // example, at 5 they block during the boss fight, and the boss's death removes the
        // labdoor02 obstacle.
        if (Script.quest.getQuestState("quest_ruins") <= 3 || Script.quest.getQuestState("quest_ruins") == 5)
        {
            ScriptShadows.create_obstacle("ch2_r_labdoor01_kolizia");
            ScriptShadows.create_obstacle("ch2_r_labdoor02_kolizia");
        }
        else
        {
            ScriptShadows.remove_obstacle("ch2_r_labdoor01_kolizia");
            ScriptShadows.remove_obstacle("ch2_r_labdoor02_kolizia");
        }

        // The door object sets this helper to 2 when it is hit open, so the obstacle is only
        // rebuilt while the door is still closed.
        if (Script.quest.getQuestHelperState("or_prisondoor01") == 1)
        {
            ScriptShadows.create_obstacle("door_prison_kolizia");
        }
        else
        {
            ScriptShadows.remove_obstacle("door_prison_kolizia");
        }

        // The travel point stays disabled through state 5 and becomes usable from 6 onward, the
        // same point the boss's death enables directly.
        if (Script.quest.getQuestState("quest_ruins") > 5)
        {
            ScriptShadows.enable_interaction("ch2_r_travelpoint_imptomb");
        }
        else
        {
            ScriptShadows.disable_interaction("ch2_r_travelpoint_imptomb");
        }

        if (Script.quest.getQuestHelperState("ch2_r_bridge") == 1)
        {
            ScriptShadows.create_obstacle("ch2_r_tombbridge_kolizia");
        }
        else
        {
            ScriptShadows.remove_obstacle("ch2_r_tombbridge_kolizia");
        }
	}

    /// <summary>
    /// Each helper is reset to 1 only if it is exactly 2. Values such as 0 or 3 are kept.
    /// </summary>
    public static void OnLeave()
    {
        if (Script.quest.getQuestHelperState("ruins_enemyspawn_01") == 2)
        {
            Script.quest.setQuestHelperState("ruins_enemyspawn_01", 1);
        }

        if (Script.quest.getQuestHelperState("ruins_enemyspawn_02") == 2)
        {
            Script.quest.setQuestHelperState("ruins_enemyspawn_02", 1);
        }

        if (Script.quest.getQuestHelperState("ruins_enemyspawn_03") == 2)
        {
            Script.quest.setQuestHelperState("ruins_enemyspawn_03", 1);
        }

        if (Script.quest.getQuestHelperState("ruins_enemyspawn_04") == 2)
        {
            Script.quest.setQuestHelperState("ruins_enemyspawn_04", 1);
        }

        if (Script.quest.getQuestHelperState("ruins_enemyspawn_05") == 2)
        {
            Script.quest.setQuestHelperState("ruins_enemyspawn_05", 1);
        }

        if (Script.quest.getQuestHelperState("ruins_enemyspawn_06") == 2)
        {
            Script.quest.setQuestHelperState("ruins_enemyspawn_06", 1);
        }

        if (Script.quest.getQuestHelperState("ruins_enemyspawn_07") == 2)
        {
            Script.quest.setQuestHelperState("ruins_enemyspawn_07", 1);
        }

        if (Script.quest.getQuestHelperState("ruins_enemyspawn_08") == 2)
        {
            Script.quest.setQuestHelperState("ruins_enemyspawn_08", 1);
        }
    }
}
