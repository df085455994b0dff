/// <summary>
/// Start acts only in ch3_roots_dream. It sets chapter 6 quest states, raises graabak to bonus
/// level 15 and heals it, and learns and places the three meta party members. It also equips them,
/// revives the party, fills souls and teleports the player. The experience top-up runs only when
/// experience is at most the level 29 amount, so the unsigned subtraction cannot wrap. The gap is
/// divided by a nonzero experienceModifier and 1 is added: a gap of 8000 with modifier 2 adds 4001.
/// A modifier of 0 adds the raw gap.
/// </summary>
public class boss2
{
	public void Start()
	{
		if (Scenes.GetCurrentSceneName() == "ch3_roots_dream")
		{
			Script.quest.setQuestHelperState("currentchapter", 6);
			Script.quest.setQuestState("main6_9", 4);
			Script.quest.setQuestActive("main6_9", true);
			Script.quest.setQuestHelperState("ch6graabakrescue", 2);
			Script.quest.setQuestHelperState("ch6graabakwaiting", 2);
			AIController graabakController = Script.actor.getActor("graabak") as AIController;
			if (graabakController)
			{
				graabakController.bonusLevel = 15;
				graabakController.FullHeal();
			}
			if (Game.player.level < 30 && GameStats.experience <= GameStats.GetExperienceFromLevel(29))
			{
				// Example: if level 29 needs 50000 and the player has 42000, experienceGap is 8000 before
				// the modifier.
				ulong experienceGap = GameStats.GetExperienceFromLevel(29);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)(experienceGap / Game.Instance.experienceModifier) + 1UL;
				}
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("zaar_meta");
			Game.Instance.EnablePlayerAtPosition("zaar_meta", 3);
			ScriptShadows.learn_player("falon_meta");
			Game.Instance.EnablePlayerAtPosition("falon_meta", 2);
			ScriptShadows.add_item("rune_body_17", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_17", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_17", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_29", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_17", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_17", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_17", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_17", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_17", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_17", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_17", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_17", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_17", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_34", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_34", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_17", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_boots_17", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_helm_17", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_gloves_17", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_bow_17", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.revive_players(false);
			GameStats.SetSouls(GameStats.maxSouls);
			Script.actor.actorTeleport(Game.player, "ch3_r_dialoguebox");
		}
	}
}
