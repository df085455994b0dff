/*
 * Takes the player through the main gate. After four lines the dialogue hides, the camera shows
 * both gate halves opening, main2_10 is finished at 6 and 3000 experience is granted; after a
 * 3-second wait, Main05 brings the dialogue back. End makes the border travel point usable in both
 * worlds, sets ch2_bordercampentrance and shows a popup.
 */
using UnityEngine;


public class dialogue_maingate_zaar
{

	public static void Start()
	{
        Script.actor.actorLookatPlayer("ch3_bc_gateguard");
        Script.actor.playerLookatActor("ch3_bc_gateguard");
        ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#5809");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}
	
	public static void Main01()
	{
		ScriptShadows.follow_player();
		ScriptShadows.dialogue_init("#100049", "#5810");
		ScriptShadows.dialogue_add_question("#111", "Main02");
	}
	
	public static void Main02()
	{
		ScriptShadows.follow_actor("ch3_bc_gateguard");
		ScriptShadows.dialogue_init("#100052", "#5811");
		ScriptShadows.dialogue_add_question("#111", "Main03");
	}

	public static void Main03()
	{
		ScriptShadows.follow_actor("ch3_bc_gateguard");
		ScriptShadows.dialogue_init("#100052", "#5812");
		ScriptShadows.dialogue_add_question("#111", "Main04");
        Script.quest.setQuestHelperState("ch2entranceonce", 2);
	}

	/// <summary>
	/// Hides the dialogue box while the camera follows the gate helper. The box stays hidden
	/// through the 3-second wait until Main05 calls show_dialogue.
	/// </summary>
	public static void Main04()
	{
        Script.dialogue.hideDialogue();
        Script.camera.cameraFollow("ch3_bc_maingatecamerahelper");
        Script.playHelperAnimation("left_tay_gate", "open");
        Script.playHelperAnimation("right_tay_gate", "open");
        Script.fx.spawnFX("fx_tay_gate_open_spawner", "ch3_bc_maingatecamerahelper", false);
        Script.quest.setQuestFinished("main2_10", 6);
        ScriptShadows.add_exp(3000);
        ScriptShadows.wait(3.0f, "dialogue_maingate_zaar", "Main05");
	}

    public static void Main05()
    {
        ScriptShadows.show_dialogue();
        ScriptShadows.follow_actor("ch3_bc_gateguard");
        ScriptShadows.dialogue_init("#100052", "#5813");
        ScriptShadows.dialogue_add_question("#111", "Main06");
    }

    public static void Main06()
    {
        ScriptShadows.follow_actor("ch3_bc_gateguard");
        ScriptShadows.dialogue_init("#100052", "#5814");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
	
	public static void End()
	{
        // WorldType.BOTH makes the border travel point interactable in either world. The popup is
        // added after endDialogue and lasts 3.0 seconds at High priority.
        Script.obj.setInteractType("ch2_bsp_travelpoint_border", WorldType.BOTH);
		Script.quest.setQuestHelperState("ch2_bordercampentrance", 2);
		Script.dialogue.endDialogue(true);
        ScriptShadows.add_player_popup("#5816", 3.0f, VoiceoverManager.Priority.High, null, true);
	}
}
