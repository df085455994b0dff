/*
 * One of four seal pillars, told apart by index. The first interaction with any pillar moves the
 * curse quest to 5, locks all four pillars and hands out a note. After that, a pillar whose seal
 * helper is at 2 takes the seal item, plays an effect, shows its seal, locks itself and sets the
 * helper to 3. Once all four helpers reach 3, PuzzleCutscene raises the puzzle starter and sets
 * the quest to 10.
 */
using UnityEngine;
using System.Collections;
//foot typename="dlc_necro_seal_pillar" guid="de32c428-0faf-4f36-8c90-bd29b985a891"

public class dlc_necro_seal_pillar : ObjectScript
{
    /* Public variables */
    public int index;

    //------------------------------------------
	public override void OnInteract ()
	{
        // init check for item placing
        if (Script.quest.getQuestState("necrophage_curse_4_201") < 5)
        {
           // This first interaction only starts the placing stage. No seal is placed on the same
           // interaction.
           Script.quest.setQuestState("necrophage_curse_4_201", 5);

            //disable all the pillars
            Script.obj.makeInteractable("dlc_necro_seal_pillar_01", false);
            Script.obj.makeInteractable("dlc_necro_seal_pillar_02", false);
            Script.obj.makeInteractable("dlc_necro_seal_pillar_03", false);
            Script.obj.makeInteractable("dlc_necro_seal_pillar_04", false);

            //note
            ScriptShadows.add_item("note_dlc_necro_01");
        }
        else //item check
        {
            // The four cases differ only in the seal item, pillar name, seal helper and helper
            // flag. A change to one case must be repeated in the others.
            switch (index)
            {
                case 1:
                    // Only helper value 2 allows placing. Value 3 means this seal is already
                    // placed, so interacting again does nothing here.
                    if (Script.quest.getQuestHelperState("dlc_necro_seal_1_done") == 2) //item pieced
                    {
                        // The seal is removed only if it is carried, but placement goes ahead on
                        // helper 2 either way.
                        if (ScriptShadows.has_item("special_dlc_necro_seal_01"))
                        {
                            ScriptShadows.remove_item("special_dlc_necro_seal_01", 1);
                        }

                        Script.fx.spawnFXOnActor("sfx_seal_place_spawner", m_object);
                        Script.obj.makeInteractable("dlc_necro_seal_pillar_01", false);
                        Script.enableHelper("necro_seal_a", true);
                        // Setting 3 prevents a second placement and counts toward the all-seals
                        // check below.
                        Script.quest.setQuestHelperState("dlc_necro_seal_1_done", 3);
                    }
                    break;

                case 2:
                    if (Script.quest.getQuestHelperState("dlc_necro_seal_2_done") == 2) //item pieced
                    {
                        if (ScriptShadows.has_item("special_dlc_necro_seal_02"))
                        {
                            ScriptShadows.remove_item("special_dlc_necro_seal_02", 1);
                        }

                        Script.fx.spawnFXOnActor("sfx_seal_place_spawner", m_object);
                        Script.obj.makeInteractable("dlc_necro_seal_pillar_02", false);
                        Script.enableHelper("necro_seal_b", true);
                        Script.quest.setQuestHelperState("dlc_necro_seal_2_done", 3);
                    }
                    break;

                case 3:
                    if (Script.quest.getQuestHelperState("dlc_necro_seal_3_done") == 2) //item pieced
                    {
                        if (ScriptShadows.has_item("special_dlc_necro_seal_03"))
                        {
                            ScriptShadows.remove_item("special_dlc_necro_seal_03", 1);
                        }

                        Script.fx.spawnFXOnActor("sfx_seal_place_spawner", m_object);
                        Script.obj.makeInteractable("dlc_necro_seal_pillar_03", false);
                        Script.enableHelper("necro_seal_c", true);
                        Script.quest.setQuestHelperState("dlc_necro_seal_3_done", 3);
                    }
                    break;

                case 4:
                    if (Script.quest.getQuestHelperState("dlc_necro_seal_4_done") == 2) //item pieced
                    {
                        if (ScriptShadows.has_item("special_dlc_necro_seal_04"))
                        {
                            ScriptShadows.remove_item("special_dlc_necro_seal_04", 1);
                        }

                        Script.fx.spawnFXOnActor("sfx_seal_place_spawner", m_object);
                        Script.obj.makeInteractable("dlc_necro_seal_pillar_04", false);
                        Script.enableHelper("necro_seal_d", true);
                        Script.quest.setQuestHelperState("dlc_necro_seal_4_done", 3);
                    }
                        break;
            }

            // Checked after every later interaction, so placing the last of the four seals, in any
            // order, starts the cutscene.
            if (Script.quest.getQuestHelperState("dlc_necro_seal_1_done") == 3 && Script.quest.getQuestHelperState("dlc_necro_seal_2_done") == 3 &&
                Script.quest.getQuestHelperState("dlc_necro_seal_3_done") == 3 && Script.quest.getQuestHelperState("dlc_necro_seal_4_done") == 3)
            {
                Game.DoCoroutine(PuzzleCutscene());
            }
        }
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
    //------------------------------------------
    //HELPERS

    public IEnumerator PuzzleCutscene()
    {
        // camera to the puzzle starter
        Script.camera.cameraTransition("dlc_necro_puzzle_cam_helper", 1.0f, 2.5f, 1.0f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1.5f);

        //plays the animation of the puzzle starter
        Script.cutscene.playObjectAnimation("dlc_necro_puzzle_starter", "activate", true);
        Script.fx.spawnFX("sfx_stone_slideout_switch_spawner", "dlc_necro_puzzle_cam_helper");

        yield return new WaitForSeconds(0.5f);

        yield return CutsceneWait.WaitForSeconds(2.5f);

        // The quest advance, the ready flag and the starter unlock happen only after the 0.5 s and
        // 2.5 s waits.
        Script.quest.setQuestState("necrophage_curse_4_201", 10);
        Script.quest.setQuestHelperState("dlc_necro_puzzle_ready", 2);
        Script.obj.makeInteractable("dlc_necro_puzzle_starter", true);

        yield break;
    }
}
