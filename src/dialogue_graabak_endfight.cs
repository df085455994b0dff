/*
 * Plays the conversation with graabak_npc after the fight, then opens a portal in a short timed
 * sequence. Start pins the NPC, sets a camera offset and picks an entry point: the defeat lines
 * when ch3_nofight is 1, otherwise straight to Outro_02. Each step plays the talk animation, shows
 * one line and names the next step by method name, so renaming a step breaks its caller's string.
 * End closes the dialogue, updates world and quest state, starts PortalOpenCs as a coroutine and
 * autosaves. The coroutine finally unpins the NPC that Start pinned.
 */
using System.Collections;
using UnityEngine;

public class dialogue_graabak_endfight
{
	/// <summary>
	/// This camera follow offset is applied to graabak_npc in Start and again in Outro_02.
	/// </summary>
	private static readonly float grabaakDialogueOffset = 7f;
	
	public static void Start()
	{
		Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
		Script.actor.pinTo("graabak_npc", "graabak_pin_point", false);
		dialogue_graabak_main.PlayGraabakTalkAnim();
		if (Script.quest.getQuestHelperState("ch3_nofight") == 1)
		{
			// On this branch, souls are refilled to GameStats.maxSouls and the players are healed
			// before the defeat lines.
			GameStats.SetSouls(GameStats.maxSouls);
			ScriptShadows.heal_players();
			// When ch3devoureronly is 2, two extra lines (DefeatIntroA_01, then DefeatIntro_03)
			// come before DefeatIntro_04. Any other value starts directly at DefeatIntro_04.
			if (Script.quest.getQuestHelperState("ch3devoureronly") == 2)
			{
				ScriptShadows.dialogue_init("#100059", "#11163");
				ScriptShadows.dialogue_add_question("#111", "DefeatIntroA_01");
			}
			else
			{
				ScriptShadows.dialogue_init("#100059", "#11165");
				ScriptShadows.dialogue_add_question("#111", "DefeatIntro_04");
			}
		}
		else
		{
			// This branch shows #11169, the same line Outro_01 shows, and then continues at
			// Outro_02. DefeatIntro_05's quest finish and its 50000 experience are therefore
			// granted only when ch3_nofight is 1.
			ScriptShadows.dialogue_init("#100059", "#11169");
			ScriptShadows.dialogue_add_question("#111", "Outro_02");
		}
	}
	
	public static void DefeatIntroA_01()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11164");
		ScriptShadows.dialogue_add_question("#111", "DefeatIntro_03");
	}
	
	public static void DefeatIntro_03()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11166");
		ScriptShadows.dialogue_add_question("#111", "DefeatIntro_04");
	}
	
	public static void DefeatIntro_04()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11167");
		ScriptShadows.dialogue_add_question("#111", "DefeatIntro_05");
	}
	
	public static void DefeatIntro_05()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11168");
		ScriptShadows.dialogue_add_question("#111", "Outro_01");
		Script.quest.setQuestFinished("main3_15", 3);
		ScriptShadows.add_exp(50000uL);
	}
	
	public static void Outro_01()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11169");
		ScriptShadows.dialogue_add_question("#111", "Outro_02");
	}
	
	public static void Outro_02()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		// This reapplies the offset Start set; the step is reached on both entry paths.
		Script.camera.cameraFollowOffset("graabak_npc", grabaakDialogueOffset);
		ScriptShadows.dialogue_init("#100059", "#11170");
		ScriptShadows.dialogue_add_question("#111", "Outro_03");
	}
	
	public static void Outro_03()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11171");
		ScriptShadows.dialogue_add_question("#111", "Outro_04");
	}
	
	public static void Outro_04()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11172");
		ScriptShadows.dialogue_add_question("#111", "Outro_05");
	}
	
	public static void Outro_05()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11173");
		ScriptShadows.dialogue_add_question("#111", "Outro_06");
	}
	
	public static void Outro_06()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11174");
		ScriptShadows.dialogue_add_question("#111", "Outro_07");
		// Every path passes through Outro_06, so main2_8 is always set to 4.
		Script.quest.setQuestState("main2_8", 4);
	}
	
	public static void Outro_07()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11175");
		// If either g3ally or g4equal is 2, Outro_08 and Outro_09 are added; both checks lead to
		// the same step. Otherwise the conversation skips to Outro_10.
		if (Script.quest.getQuestHelperState("g3ally") == 2)
		{
			ScriptShadows.dialogue_add_question("#111", "Outro_08");
		}
		else if (Script.quest.getQuestHelperState("g4equal") == 2)
		{
			ScriptShadows.dialogue_add_question("#111", "Outro_08");
		}
		else
		{
			ScriptShadows.dialogue_add_question("#111", "Outro_10");
		}
	}
	
	public static void Outro_08()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11176");
		ScriptShadows.dialogue_add_question("#111", "Outro_09");
	}
	
	public static void Outro_09()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11177");
		ScriptShadows.dialogue_add_question("#111", "Outro_10");
	}
	
	public static void Outro_10()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11178");
		ScriptShadows.dialogue_add_question("#111", "Outro_11");
	}
	
	public static void Outro_11()
	{
		dialogue_graabak_main.PlayGraabakTalkAnim();
		ScriptShadows.dialogue_init("#100059", "#11179");
		ScriptShadows.dialogue_add_question("#111", "End");
	}
	
	public static void End()
	{
		Script.dialogue.endDialogue(true);
		Script.actor.enableObjects(true, "ch3_tr_travelpoint_ealgepass");
		// The switch to spirit happens only outside the dreamworld. Player switching is then
		// disabled in both cases, so the player keeps whichever form is active.
		if (!ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_player("spirit", false);
		}
		ScriptShadows.enable_playerswitch(false);
		ScriptShadows.enable_save();
		Script.quest.setQuestHelperState("ch3_graabak_portal", 2);
		ShadowNetwork.SendEvent(ShadowNetwork.EventType.TO_BE_CONTINUED, NetworkManager.EventValueOp.Add, new object[0]);
		Script.actor.setTrigger("graabak_npc", "sleep");
		Game.DoCoroutine(PortalOpenCs());
		// Autosave comes last, after enable_save and the travel point, helper and quest changes
		// are in place. It runs before the portal sequence finishes, because PortalOpenCs
		// continues for about 5.5 seconds.
		ScriptShadows.autosave(false);
	}
	
	/// <summary>
	/// Timed from the start of the coroutine: the camera moves toward kya_portal_spawn_point, the
	/// portal init effect appears at 1 s and the main portal effect at 1.5 s. At 5.5 s (1 + 0.5 + 3
	/// + 1), sleep is cleared and graabak_npc is unpinned.
	/// </summary>
	public static IEnumerator PortalOpenCs()
	{
		Script.camera.cameraTransition("kya_portal_spawn_point", 1f, 3.5f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		// Clearing the wakeup, talk and backup triggers leaves sleep as the only trigger End set
		// on graabak_npc.
		Script.actor.resetTrigger("graabak_npc", "wakeup");
		Script.actor.resetTrigger("graabak_npc", "talk");
		Script.actor.resetTrigger("graabak_npc", "backup");
		
		yield return new WaitForSeconds(1f);
		
		// Sleep is set again after each wait, so it stays set through the whole sequence until the
		// final reset.
		Script.actor.setTrigger("graabak_npc", "sleep");
		Script.fx.spawnFX("fx_kya_portal_init_spawner", "kya_portal_spawn_point", false);
		
		yield return new WaitForSeconds(0.5f);
		
		Script.actor.setTrigger("graabak_npc", "sleep");
		Script.fx.spawnFX("fx_kya_portal_spawner", "kya_portal_spawn_point", false);
		
		yield return new WaitForSeconds(3f);
		
		Script.actor.setTrigger("graabak_npc", "sleep");
		
		yield return new WaitForSeconds(1f);
		
		Script.actor.resetTrigger("graabak_npc", "sleep");
		Script.actor.unpin("graabak_npc");
	}
}
