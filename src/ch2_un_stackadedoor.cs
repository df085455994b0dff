/// <summary>
/// While ch2stockadedoor is 1, interacting with the slaver key in the inventory opens the door. It
/// sets state 2, plays the open animation and effect, consumes one key, disables interaction and
/// moves main2_12 to 2 when main4_5 is 1. After 1.5 seconds, Obstacle switches off the door's
/// navmesh obstacle. Without the key, a refusal popup plays by active character: Zaar's line alone,
/// otherwise one line each for Kalig, eria and archer if enabled. The archer's line depends on
/// whether main1_5C is 3.
/// </summary>
public class ch2_un_stackadedoor : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch2stockadedoor") == 1)
		{
			if (ScriptShadows.has_item("special_slaverkey"))
			{
				Script.quest.setQuestHelperState("ch2stockadedoor", 2);
				Script.playHelperAnimation("doorSebekanBoss", "open");
				Script.fx.spawnFX("fx_sebekan_gate_open", "ch2_un_stockadedoor_helper", false);
				ScriptShadows.remove_item("special_slaverkey", 1);
				ScriptShadows.disable_interaction("ch2_un_stackadedoor");
				if (Script.quest.getQuestState("main4_5") == 1)
				{
					Script.quest.setQuestState("main2_12", 2);
				}
				Script.CallWithDelay(1.5f, new Game.MethodNoArgs(ch2_un_stackadedoor.Obstacle));
				return;
			}
			if (ScriptShadows.is_enabled_player("Zaar"))
			{
				ScriptShadows.add_player_popup("#5653", 2f, VoiceoverManager.Priority.High, null, true);
				return;
			}
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.add_player_popup("#5649", 2f, VoiceoverManager.Priority.High, null, true);
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.add_player_popup("#5650", 2f, VoiceoverManager.Priority.High, null, true);
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				if (Script.quest.getQuestState("main1_5C") == 3L)
				{
					ScriptShadows.add_player_popup("#5651", 2f, VoiceoverManager.Priority.High, null, true);
					return;
				}
				ScriptShadows.add_player_popup("#5652", 2f, VoiceoverManager.Priority.High, null, true);
			}
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public static void Obstacle()
	{
		Script.actor.setNavMeshObstacleEnabled("ch2_un_stockadedoor_kolizia", false);
	}

	private static Game.MethodNoArgs obstacleCallback;
}
