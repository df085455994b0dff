/// <summary>
/// Puts the game into a ready-to-fight state for the boss encounter of whichever scene is loaded,
/// so that encounter can be reached without playing up to it. Start reads the current scene name
/// and runs the first branch of an if/else-if chain whose name matches; a scene with no branch
/// leaves everything untouched. Most branches follow the same order: teleport the player to a named
/// helper, write a quest state and mark the quest active, top experience up toward a fixed level,
/// learn companions and place them in party slots, hand each party member a fixed gear set, then
/// revive the party and set souls to their maximum. Every change goes through the static Game,
/// GameStats, Script and ScriptShadows objects, and the class keeps no fields, so repeated calls
/// start from whatever state the game is in.
/// </summary>
public class boss
{
	/// <summary>
	/// The scene name is fetched again for each comparison, and each comparison is an exact,
	/// case-sensitive string match, so a name that differs only in case reaches no branch. Branches
	/// share no helper method: each repeats the experience, party and gear steps with its own level
	/// numbers, slot numbers and item ids. Editing one scene's block therefore never changes
	/// another scene. Branch order does not follow chapter order; for example ch2_sun_queen_chamber
	/// comes after several ch3 scenes. Only one branch runs per call.
	/// </summary>
	public void Start()
	{
		if (Scenes.GetCurrentSceneName() == "ch1_sacred_tombs")
		{
			// The three chapter-one branches do their work only when getHelper finds the named
			// helper. That same name is the teleport target a few lines later, so when the marker
			// is missing the whole setup is skipped and quests, experience and items are left as
			// they are.
			if (Script.getHelper("final_rift_obstacle_back"))
			{
				// The quest state is written before the quest is marked active. Most branches that
				// touch a quest use this same pair of calls in this order.
				Script.quest.setQuestState("main1_2", 3);
				Script.quest.setQuestActive("main1_2", true);
				// The player is moved onto the helper that the guard above checked for, so this
				// teleport has a known target whenever it runs.
				Script.actor.actorTeleport(Game.player, "final_rift_obstacle_back");
				// Experience is raised only while the player is below level 2. The gap is the
				// value GetExperienceFromLevel(1) returns minus the current GameStats.experience.
				// With an illustrative threshold of 500 and current experience of 120, the gap is
				// 380. That amount is passed to AddExperience, and the second argument is true.
				if (Game.player.level < 2)
				{
					ulong experienceGap = GameStats.GetExperienceFromLevel(1);
					experienceGap -= GameStats.experience;
					GameStats.AddExperience(experienceGap, true);
				}
				// The first companion is learned and put in slot 1 only if is_enabled_player
				// reports she is not already enabled. A save that already has her keeps her as she
				// is, rather than learning her again or moving her.
				if (!ScriptShadows.is_enabled_player("evia_meta"))
				{
					ScriptShadows.learn_player("evia_meta");
					Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
				}
				// The tier-01 gear set. devourer_meta receives body and helm runes, a melee rune
				// and a soulstone, and evia_meta receives four heavy armour pieces and a staff.
				// Each call looks up its recipient through GetUsablePlayer at the moment of the
				// call. Her items are handed out after the block above that learns and enables
				// her.
				ScriptShadows.add_item("rune_body_01", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("rune_helm_01", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("rune_melee_01_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("soulstone_01", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("heavy_armor_01", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_boots_01", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_helm_01", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_gloves_01", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("staff_01", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				// Every branch in Start ends its core setup with these two calls: the party is
				// revived, and souls are set to GameStats.maxSouls. The fight therefore begins at
				// full strength, whatever state the party was in before.
				ScriptShadows.revive_players();
				GameStats.SetSouls(GameStats.maxSouls);
			}
		}
		else if (Scenes.GetCurrentSceneName() == "ch1_crypts")
		{
			// The crypts setup needs the helper boss_helper to exist. The name is checked here and
			// then used as the teleport destination, so without it nothing in this branch runs.
			if (Script.getHelper("boss_helper"))
			{
				Script.actor.actorTeleport(Game.player, "boss_helper");
				// The side quest queen_side1_1023 is moved to state 4 and activated.
				Script.quest.setQuestState("queen_side1_1023", 4);
				Script.quest.setQuestActive("queen_side1_1023", true);
				// The experience top-up applies below level 5 and aims at the value
				// GetExperienceFromLevel(4) returns. A level 5 player is left alone. For example,
				// a level 3 player with 900 experience against an illustrative threshold of 2,000
				// gets a gap of 1,100.
				if (Game.player.level < 5)
				{
					ulong experienceGap = GameStats.GetExperienceFromLevel(4);
					experienceGap -= GameStats.experience;
					GameStats.AddExperience(experienceGap, true);
				}
				if (!ScriptShadows.is_enabled_player("evia_meta"))
				{
					ScriptShadows.learn_player("evia_meta");
					Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
				}
				// Two more companions are learned and placed in slots 2 and 3, with no enabled
				// check. Slot 1 is reserved for evia_meta by the conditional block above.
				ScriptShadows.learn_player("ishkai_meta");
				Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
				ScriptShadows.learn_player("ironclad_meta");
				Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
				// The tier-03 set for devourer_meta and evia_meta. Compared with the sacred tombs
				// branch, the soulstone jumps to soulstone_06 while the other items go up from 01
				// to 03.
				ScriptShadows.add_item("rune_body_03", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("rune_helm_03", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("rune_melee_03_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("soulstone_06", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("heavy_armor_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_boots_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_helm_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_gloves_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("staff_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				// The two companions added in this branch get their own gear: ishkai_meta a body
				// piece, a head piece and a light bow, and ironclad_meta a body piece and fists.
				// These lookups come after both were learned and enabled above.
				ScriptShadows.add_item("ishkai_body_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				ScriptShadows.add_item("ishkai_head_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				ScriptShadows.add_item("light_bow_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				ScriptShadows.add_item("ironclad_body_01", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
				ScriptShadows.add_item("fists_01", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
				ScriptShadows.revive_players();
				GameStats.SetSouls(GameStats.maxSouls);
			}
		}
		else if (Scenes.GetCurrentSceneName() == "ch1_lower_crypts")
		{
			// The lower-crypts branch is guarded by its own helper, which is also the teleport
			// target. When that helper is absent, no item, quest or party change is made.
			if (Script.getHelper("lc_cheat_boss_helper"))
			{
				Script.actor.actorTeleport(Game.player, "lc_cheat_boss_helper");
				// A key02 item is given at COMMON drop rarity through Script.actor.addPlayerItem,
				// a different call from the ScriptShadows.add_item used for gear.
				Script.actor.addPlayerItem("key02", IItem.DropRarity.COMMON);
				// This branch writes state 15 to main1_7 and marks queen_side1_1023 active, so the
				// quest it activates is not the quest whose state it set.
				Script.quest.setQuestState("main1_7", 15);
				Script.quest.setQuestActive("queen_side1_1023", true);
				// Same top-up rule as the crypts: below level 5, experience is raised to the value
				// GetExperienceFromLevel(4) returns.
				if (Game.player.level < 5)
				{
					ulong experienceGap = GameStats.GetExperienceFromLevel(4);
					experienceGap -= GameStats.experience;
					GameStats.AddExperience(experienceGap, true);
				}
				if (!ScriptShadows.is_enabled_player("evia_meta"))
				{
					ScriptShadows.learn_player("evia_meta");
					Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
				}
				// Only ishkai_meta joins here, in slot 2; unlike the crypts branch, ironclad_meta
				// is not learned, so slot 3 keeps whatever it already held.
				ScriptShadows.learn_player("ishkai_meta");
				Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
				ScriptShadows.add_item("rune_body_03", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("rune_helm_03", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("rune_melee_03_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("soulstone_06", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
				ScriptShadows.add_item("heavy_armor_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_boots_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_helm_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("heavy_gloves_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				// The staff id is staff_03_a rather than the staff_03 used in the crypts. The rest
				// of this tier-03 set matches that branch.
				ScriptShadows.add_item("staff_03_a", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
				ScriptShadows.add_item("ishkai_body_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				ScriptShadows.add_item("ishkai_head_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				ScriptShadows.add_item("light_bow_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
				ScriptShadows.revive_players();
				GameStats.SetSouls(GameStats.maxSouls);
			}
		}
		else if (Scenes.GetCurrentSceneName() == "ch2_nomads_camp")
		{
			// From here on most branches have no helper guard, so the quest, teleport and gear
			// steps run whenever the scene name matches.
			Script.quest.setQuestState("main2_1", 3);
			Script.quest.setQuestActive("main2_1", true);
			Script.actor.actorTeleport(Game.player, "boss_helper");
			// The top-up applies below level 6 and aims at the value GetExperienceFromLevel(5)
			// returns.
			if (Game.player.level < 6)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(5);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			ScriptShadows.add_item("rune_body_03", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_03", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_03_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			// Items that differ from the crypts set: soulstone_07 instead of soulstone_06, and
			// staff_leg_02 instead of staff_03. Armour and rune tiers stay at 03.
			ScriptShadows.add_item("soulstone_07", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_leg_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_01", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_01", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch2_hexapod_cave")
		{
			// In this branch the teleport comes before the quest update, the reverse of the nomads
			// camp branch. Nothing in Start depends on one of these orders.
			Script.actor.actorTeleport(Game.player, "bossfight_obstacle");
			Script.quest.setQuestState("scorpionking_side_2_101", 2);
			Script.quest.setQuestActive("scorpionking_side_2_101", true);
			// The top-up applies below level 7 and aims at the value GetExperienceFromLevel(6)
			// returns; the gap is threshold minus current experience.
			if (Game.player.level < 7)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(6);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			ScriptShadows.add_item("rune_body_03", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_03", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_03_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			// The only item change from the nomads camp set is the soulstone, which becomes
			// soulstone_08.
			ScriptShadows.add_item("soulstone_08", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_03", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_leg_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_01", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_01", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch2_shrine")
		{
			// The shrine branch puts reaper_side2_104_1 at state 4 and marks it active, then moves
			// the player onto ch2_sh_famulus_playerbox.
			Script.quest.setQuestState("reaper_side2_104_1", 4);
			Script.quest.setQuestActive("reaper_side2_104_1", true);
			Script.actor.actorTeleport(Game.player, "ch2_sh_famulus_playerbox");
			// The top-up applies below level 8 and aims at the value GetExperienceFromLevel(7)
			// returns. The next two branches, ruins and oasis, repeat this exact level pair.
			if (Game.player.level < 8)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(7);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			// The tier-05 set: runes, armour, bow and body pieces move to 05, ironclad_meta's
			// items move to 02, and the soulstone becomes soulstone_09. The staff stays
			// staff_leg_02.
			ScriptShadows.add_item("rune_body_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_05_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_leg_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch2_ruins")
		{
			// The ruins branch sets quest_ruins to state 3, activates it, and teleports the player
			// to boss_helper.
			Script.quest.setQuestState("quest_ruins", 3);
			Script.quest.setQuestActive("quest_ruins", true);
			Script.actor.actorTeleport(Game.player, "boss_helper");
			// special_fusesilver is added through the one-argument overload of add_item. No
			// recipient is passed, unlike the per-character gear calls below.
			ScriptShadows.add_item("special_fusesilver");
			if (Game.player.level < 8)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(7);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			ScriptShadows.add_item("rune_body_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_05_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_leg_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch2_oasis")
		{
			// The oasis setup writes state 2 to main2_9 and activates it before any actors are
			// arranged.
			Script.quest.setQuestState("main2_9", 2);
			Script.quest.setQuestActive("main2_9", true);
			// After the player is moved into the fight area, the navmesh obstacle
			// ch2_o_magicwallvalkarin_kolizia is enabled.
			Script.actor.actorTeleport(Game.player, "ch2_oa_valkarin_fightbox2");
			Script.actor.setNavMeshObstacleEnabled("ch2_o_magicwallvalkarin_kolizia", true);
			// Both devourer_evanger and evanger_npc are placed on ch2_oa_evangerbox_fightstart
			// through ScriptShadows.teleport_to, which takes actor and helper names rather than
			// the player object.
			ScriptShadows.teleport_to("devourer_evanger", "ch2_oa_evangerbox_fightstart");
			ScriptShadows.teleport_to("evanger_npc", "ch2_oa_evangerbox_fightstart");
			// evanger_npc is enabled, then stopped, then turned to face ch2_o_bridge_kolizia, then
			// set non-hostile. Enabling comes first, so the stop, look and hostility calls act on
			// an actor that is already enabled.
			Script.actor.enableActor(true, "evanger_npc");
			Script.actor.stopActor("evanger_npc");
			Script.actor.actorLookatHelper("evanger_npc", "ch2_o_bridge_kolizia");
			Script.actor.makeHostile("evanger_npc", hostile: false);
			// valkarin_npc is enabled through ScriptShadows and ch1_h_krenze_real is disabled
			// through Script.actor.
			ScriptShadows.enable_actor("valkarin_npc");
			Script.actor.enableActor(false, "ch1_h_krenze_real");
			// The quest helper ch2_o_bossfight_ready is set to state 2.
			Script.quest.setQuestHelperState("ch2_o_bossfight_ready", 2);
			// This level pair is identical to the shrine and ruins branches: below level 8,
			// experience is topped up to the value GetExperienceFromLevel(7) returns.
			if (Game.player.level < 8)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(7);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			ScriptShadows.add_item("rune_body_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_05_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_leg_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch2_underground")
		{
			// The underground branch puts main2_11 at state 2, activates it, and sends the player
			// to bf_barrier_helper_01.
			Script.quest.setQuestState("main2_11", 2);
			Script.quest.setQuestActive("main2_11", true);
			Script.actor.actorTeleport(Game.player, "bf_barrier_helper_01");
			// This guard adds a second condition, so a top-up happens only when experience is also
			// strictly below the value GetExperienceFromLevel(8) returns. With an illustrative
			// threshold of 8,000, a level 8 player holding 8,200 is skipped, while one holding
			// 7,500 receives a gap of 500. With this check in place, the subtraction below never
			// starts from an experience value above the threshold.
			if (Game.player.level < 9 && GameStats.experience < GameStats.GetExperienceFromLevel(8))
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(8);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			ScriptShadows.add_item("rune_body_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_05", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_05_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_05", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_leg_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_05", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_02", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch3_hermits_cavern")
		{
			// The hermits cavern branch sets no quest. It only teleports the player to
			// bossfight_obstacle_1 before the usual top-up.
			Script.actor.actorTeleport(Game.player, "bossfight_obstacle_1");
			// The top-up applies below level 11 and aims at the value GetExperienceFromLevel(10)
			// returns.
			if (Game.player.level < 11)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(10);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			// Here zaar_meta takes slot 3. ironclad_meta is not learned in this branch, so its
			// items are not handed out either.
			ScriptShadows.learn_player("zaar_meta");
			Game.Instance.EnablePlayerAtPosition("zaar_meta", 3);
			ScriptShadows.add_item("rune_body_07", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_07", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_07_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_11", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_07", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_07", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_07", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_07", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			// The tier-07 set for devourer_meta and evia_meta, with the staff id staff_07_a and
			// soulstone_11.
			ScriptShadows.add_item("staff_07_a", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_07", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_07", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_07", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			// zaar_meta gets the same four heavy armour pieces as evia_meta, and add_item is
			// called twice with light_blade_13. Every zaar_meta setup in Start uses this pattern
			// of two weapon calls.
			ScriptShadows.add_item("heavy_armor_07", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_07", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_07", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_07", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blade_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blade_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch3_hidden_fortress")
		{
			// The player is teleported to ch3_hid_travelpoint_boss_flag, and
			// ch3_hid_travelpoint_boss is made interactable through the one-argument
			// makeInteractable overload.
			Script.actor.actorTeleport(Game.player, "ch3_hid_travelpoint_boss_flag");
			Script.obj.makeInteractable("ch3_hid_travelpoint_boss");
			// Every ObjectAnimator component on the ch3_boss_door helper's GameObject is collected
			// with Unity's GetComponents. If the object has no such component, the array is empty
			// and the loop below does nothing.
			ObjectAnimator[] components = Script.getHelper("ch3_boss_door").gameObject.GetComponents<ObjectAnimator>();
			foreach (ObjectAnimator objectAnimator in components)
			{
				// Each animator collected from the door object plays its open animation.
				objectAnimator.PlayAnimation("open");
			}
			// The top-up applies below level 12 and aims at the value GetExperienceFromLevel(11)
			// returns.
			if (Game.player.level < 12)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(11);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("zaar_meta");
			Game.Instance.EnablePlayerAtPosition("zaar_meta", 3);
			ScriptShadows.add_item("rune_body_07", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_07", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_07_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			// The gear is the same as the hermits cavern set except for the soulstone, which
			// becomes soulstone_12.
			ScriptShadows.add_item("soulstone_12", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_07", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_07", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_07", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_07", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_07_a", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_07", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_07", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_07", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("heavy_armor_07", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_07", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_07", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_07", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blade_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blade_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch3_conclave")
		{
			// The conclave branch teleports to boss_helper and then puts main3_8 at state 9 and
			// activates it.
			Script.actor.actorTeleport(Game.player, "boss_helper");
			Script.quest.setQuestState("main3_8", 9);
			Script.quest.setQuestActive("main3_8", true);
			// The top-up applies below level 14 and aims at the value GetExperienceFromLevel(13)
			// returns.
			if (Game.player.level < 14)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(13);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			// This branch has no enabled check for evia_meta, and the slot order is swapped:
			// ishkai_meta goes to slot 3 and zaar_meta to slot 2.
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 3);
			ScriptShadows.learn_player("zaar_meta");
			Game.Instance.EnablePlayerAtPosition("zaar_meta", 2);
			ScriptShadows.add_item("rune_body_08", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_08", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_08_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			// evia_meta still receives tier-08 armour and staff_08_a here, even though this branch
			// does not learn or enable her.
			ScriptShadows.add_item("heavy_armor_08", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_08", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_08", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_08", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_08_a", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_08", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_08", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_08", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("heavy_armor_08", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_08", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_08", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_08", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			// As in the other zaar_meta setups, add_item is called twice with the same blade id,
			// here light_blade_15.
			ScriptShadows.add_item("light_blade_15", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blade_15", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch3_roots_dream")
		{
			// The roots dream branch sends the player to island_6_point and puts main3_14 at state
			// 3.
			Script.actor.actorTeleport(Game.player, "island_6_point");
			Script.quest.setQuestState("main3_14", 3);
			Script.quest.setQuestActive("main3_14", true);
			// The top-up applies below level 15 and aims at the value GetExperienceFromLevel(14)
			// returns.
			if (Game.player.level < 15)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(14);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			// The tier-09 set, with soulstone_15 and the staff id staff_09_e. ironclad_meta jumps
			// to body and fists 06.
			ScriptShadows.add_item("rune_body_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_09_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_15", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_09_e", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_09", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_09", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_09", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_06", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_06", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch2_sun_queen_chamber")
		{
			// This branch has no teleport and no quest change. Only experience, party, gear,
			// revive and souls are set up.
			if (Game.player.level < 16)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(15);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			ScriptShadows.add_item("rune_body_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_09_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_09_e", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			// ishkai_meta's body and head move to tier 10 while the bow stays light_bow_09.
			// ironclad_meta moves to tier 07 and the soulstone becomes soulstone_16.
			ScriptShadows.add_item("ishkai_body_10", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_10", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_09", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_07", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_07", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch4_fallen_eagle_pass")
		{
			// This block repeats the sun queen chamber setup, including the level 16 /
			// GetExperienceFromLevel(15) top-up. The one difference is that the staff is staff_09
			// instead of staff_09_e.
			if (Game.player.level < 16)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(15);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			ScriptShadows.learn_player("ironclad_meta");
			Game.Instance.EnablePlayerAtPosition("ironclad_meta", 3);
			ScriptShadows.add_item("rune_body_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_09", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_09_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_09", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_10", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_10", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_09", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ironclad_body_07", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.add_item("fists_07", string.Empty, Game.Instance.GetUsablePlayer("ironclad_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch4_house_malfagon")
		{
			// The malfagon branch teleports to tiberius_fight_player_point and then sets main4_7
			// to state 2.
			Script.actor.actorTeleport(Game.player, "tiberius_fight_player_point");
			Script.quest.setQuestState("main4_7", 2);
			Script.quest.setQuestActive("main4_7", true);
			// The top-up applies below level 18 and aims at the value GetExperienceFromLevel(17)
			// returns. The glade branch below uses the same pair.
			if (Game.player.level < 18)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(17);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 3);
			// ishkai_meta goes to slot 3 and carissa_meta to slot 2, neither with an enabled
			// check.
			ScriptShadows.learn_player("carissa_meta");
			Game.Instance.EnablePlayerAtPosition("carissa_meta", 2);
			ScriptShadows.add_item("rune_body_11", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_11", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_11_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_18", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_11", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_11", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_11", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			// carissa_meta gets the same heavy armour tier as evia_meta, plus light_blunt_21 and
			// shield_11. Every carissa_meta setup in Start pairs a weapon with a shield.
			ScriptShadows.add_item("heavy_armor_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_boots_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_helm_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_gloves_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("light_blunt_21", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("shield_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch3_glade")
		{
			// The glade branch teleports to ch4_gl_riddle_summonbox_05 and sets side4_101 to state
			// 5.
			Script.actor.actorTeleport(Game.player, "ch4_gl_riddle_summonbox_05");
			Script.quest.setQuestState("side4_101", 5);
			Script.quest.setQuestActive("side4_101", true);
			if (Game.player.level < 18)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(17);
				experienceGap -= GameStats.experience;
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			// The party here is zaar_meta in slot 3 and carissa_meta in slot 2, with evia_meta in
			// slot 1 only if she is not already enabled. ishkai_meta is not learned.
			ScriptShadows.learn_player("zaar_meta");
			Game.Instance.EnablePlayerAtPosition("zaar_meta", 3);
			ScriptShadows.learn_player("carissa_meta");
			Game.Instance.EnablePlayerAtPosition("carissa_meta", 2);
			ScriptShadows.add_item("rune_body_11", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_11", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_11_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_18", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_11", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_11", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_11", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_11", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_11", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			// zaar_meta receives two light_blunt_21 calls, the same weapon id carissa_meta gets
			// below.
			ScriptShadows.add_item("light_blunt_21", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_21", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_boots_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_helm_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_gloves_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("light_blunt_21", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("shield_11", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch4_sewers2")
		{
			// The sewers branch sets no quest. It only teleports to ch4_evanger_end before the
			// top-up.
			Script.actor.actorTeleport(Game.player, "ch4_evanger_end");
			if (Game.player.level < 20)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(19);
				experienceGap -= GameStats.experience;
				// From here on the gap is scaled by Game.Instance.experienceModifier before
				// AddExperience. The gap is cast to float and divided by the modifier, the cast
				// back to ulong truncates toward zero, and 1 is added. For example, a gap of 1,000
				// with a modifier of 4 gives 250 + 1 = 251, and a gap of 1,001 gives 250.25,
				// truncated to 250, plus 1, also 251. With a modifier of 1 the result is the gap
				// plus one. The zero check leaves the gap undivided when the modifier is 0.
				if (Game.Instance.experienceModifier != 0f)
				{
					// Gaps above about sixteen million lose their low digits when cast to float,
					// so for large gaps the result is only close to gap divided by modifier.
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			ScriptShadows.learn_player("carissa_meta");
			Game.Instance.EnablePlayerAtPosition("carissa_meta", 2);
			ScriptShadows.add_item("rune_body_12", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_12", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_12_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_20", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_12", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_12", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_12", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_12", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_12", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_12", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_12", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_12", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_12", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_23", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_23", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_boots_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_helm_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_gloves_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("light_blunt_23", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("shield_12", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch5_ice_caverns")
		{
			// The ice caverns branch disables the frozen_gate_obstacle navmesh obstacle, updates
			// side5_105, teleports the player, enables ch5_aknush, and plays the open animation on
			// frozen_gate_anim_helper.
			Script.actor.setNavMeshObstacleEnabled("frozen_gate_obstacle", false);
			Script.quest.setQuestState("side5_105", 2);
			Script.quest.setQuestActive("side5_105", true);
			Script.actor.actorTeleport(Game.player, "ch5_ic_before_bf_helper");
			Script.actor.enableActor(true, "ch5_aknush");
			Script.playHelperAnimation("frozen_gate_anim_helper", "open");
			// The top-up applies below level 24 and aims at the value GetExperienceFromLevel(23)
			// returns, scaled by the modifier as in the sewers branch.
			if (Game.player.level < 24)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(23);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			// darius_meta joins in slot 2 alongside zaar_meta in slot 3.
			ScriptShadows.learn_player("darius_meta");
			Game.Instance.EnablePlayerAtPosition("darius_meta", 2);
			// The tier-14 set drops the _a suffix from the melee rune: the id is rune_melee_14,
			// paired with soulstone_24.
			ScriptShadows.add_item("rune_body_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_24", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			// darius_meta gets heavy_blunt_28 and shield_14 on top of the tier-14 armour.
			ScriptShadows.add_item("heavy_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("shield_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch5_border_defences")
		{
			// The border defences branch teleports to boss_helper and sets main5_3X to state 2.
			// The party and gear are the same as in the ice caverns branch.
			Script.actor.actorTeleport(Game.player, "boss_helper");
			Script.quest.setQuestState("main5_3X", 2);
			Script.quest.setQuestActive("main5_3X", true);
			// Same level pair as ice caverns: below level 24, the top-up aims at the value
			// GetExperienceFromLevel(23) returns, with modifier scaling.
			if (Game.player.level < 24)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(23);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			ScriptShadows.learn_player("darius_meta");
			Game.Instance.EnablePlayerAtPosition("darius_meta", 2);
			ScriptShadows.add_item("rune_body_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_24", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("shield_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch5_sinter_tol")
		{
			// The sinter tol branch teleports to fx_barrier_magic_sura_fight_helper and sets
			// side5_104 to state 2.
			Script.actor.actorTeleport(Game.player, "fx_barrier_magic_sura_fight_helper");
			Script.quest.setQuestState("side5_104", 2);
			Script.quest.setQuestActive("side5_104", true);
			// The top-up applies below level 25 and aims at the value GetExperienceFromLevel(24)
			// returns. The oracle branch below uses the same pair.
			if (Game.player.level < 25)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(24);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			// falon_meta takes slot 2 in this branch instead of darius_meta.
			ScriptShadows.learn_player("falon_meta");
			Game.Instance.EnablePlayerAtPosition("falon_meta", 2);
			ScriptShadows.add_item("rune_body_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_24", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			// falon_meta's weapon is heavy_bow_14. falon_meta receives no shield.
			ScriptShadows.add_item("heavy_bow_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch5_imperial_tomb_V")
		{
			// The first imperial tomb branch only teleports to it5_bf_area_entrance_obstacle. It
			// sets no quest.
			Script.actor.actorTeleport(Game.player, "it5_bf_area_entrance_obstacle");
			// The top-up applies below level 22 and aims at the value GetExperienceFromLevel(21)
			// returns. This is lower than the surrounding ch5 branches, matching the tier-13 gear
			// below.
			if (Game.player.level < 22)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(21);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			// The tier-13 set: runes and armour at 13, soulstone_22, staff_13, two light_blunt_26
			// calls for zaar_meta, and heavy_bow_13 for falon_meta.
			ScriptShadows.add_item("rune_body_13", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_13", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_13", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_22", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_26", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_26", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_boots_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_helm_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_gloves_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_bow_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch5_imperial_tomb_VI")
		{
			// The second tomb branch has no quest step. It keeps the tier-13 gear and raises the
			// top-up to below level 23, aimed at the value GetExperienceFromLevel(22) returns.
			Script.actor.actorTeleport(Game.player, "boss_helper");
			if (Game.player.level < 23)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(22);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			ScriptShadows.add_item("rune_body_13", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_13", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_13", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_22", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_13", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_13", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_26", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_26", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_boots_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_helm_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_gloves_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_bow_13", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch5_imperial_tomb_VII")
		{
			// The third tomb branch sets side5_101 to state 12 and returns to tier-14 gear, with
			// darius_meta rather than falon_meta in slot 2.
			Script.actor.actorTeleport(Game.player, "boss_helper");
			Script.quest.setQuestState("side5_101", 12);
			Script.quest.setQuestActive("side5_101", true);
			// The top-up applies below level 24 and aims at the value GetExperienceFromLevel(23)
			// returns, with modifier scaling.
			if (Game.player.level < 24)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(23);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			ScriptShadows.learn_player("darius_meta");
			Game.Instance.EnablePlayerAtPosition("darius_meta", 2);
			ScriptShadows.add_item("rune_body_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_24", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("heavy_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.add_item("shield_14", string.Empty, Game.Instance.GetUsablePlayer("darius_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch5_oracle")
		{
			// The oracle branch teleports to valkarin_bf_obstacle and sets main5_5 to state 2. Its
			// party and gear match the sinter tol branch.
			Script.actor.actorTeleport(Game.player, "valkarin_bf_obstacle");
			Script.quest.setQuestState("main5_5", 2);
			Script.quest.setQuestActive("main5_5", true);
			if (Game.player.level < 25)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(24);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			ScriptShadows.add_item("rune_body_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_14", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_24", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_14", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_28", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_boots_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_helm_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_gloves_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_bow_14", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch4_fallen_eagle_fortress")
		{
			// The fortress branch moves the player, sets the quest helper currentchapter to 6, and
			// puts main6_3C at state 6.
			Script.actor.actorTeleport(Game.player, "ch6_fef_bf_obstacle_01");
			Script.quest.setQuestHelperState("currentchapter", 6);
			Script.quest.setQuestState("main6_3C", 6);
			Script.quest.setQuestActive("main6_3C", true);
			// The guard checks for level below 27, but the threshold requested is the value
			// GetExperienceFromLevel(28) returns. For example, with an illustrative threshold of
			// 60,000, experience of 50,000 and a modifier of 1, the amount passed is 10,000 + 1.
			if (Game.player.level < 27)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(28);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
				}
				GameStats.AddExperience(experienceGap, true);
			}
			// jasker_meta takes the slot-1 role here: it is learned and placed at position 1 only
			// if not already enabled, the same pattern other branches use for evia_meta.
			if (!ScriptShadows.is_enabled_player("jasker_meta"))
			{
				ScriptShadows.learn_player("jasker_meta");
				Game.Instance.EnablePlayerAtPosition("jasker_meta", 1);
			}
			ScriptShadows.learn_player("zaar_meta");
			Game.Instance.EnablePlayerAtPosition("zaar_meta", 3);
			ScriptShadows.learn_player("carissa_meta");
			Game.Instance.EnablePlayerAtPosition("carissa_meta", 2);
			ScriptShadows.add_item("rune_body_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_28", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("jasker_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("jasker_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("jasker_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("jasker_meta"), true);
			// jasker_meta gets tier-16 heavy armour and light_bow_16. zaar_meta gets two
			// light_blunt_33 calls, and carissa_meta gets light_blunt_32 and shield_16.
			ScriptShadows.add_item("light_bow_16", string.Empty, Game.Instance.GetUsablePlayer("jasker_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_33", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_33", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("light_blunt_32", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("shield_16", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
			// These two enable_map_player calls come after the revive and souls steps, unlike
			// every earlier branch, which ends with souls.
			ScriptShadows.enable_map_player("carissa_meta");
			ScriptShadows.enable_map_player("jasker_meta");
		}
		else if (Scenes.GetCurrentSceneName() == "ch1_thole")
		{
			// The thole setup first writes the chapter helpers. currentchapter must be set before
			// the modifier line below, which reads it back.
			Script.quest.setQuestHelperState("currentchapter", 6);
			Script.quest.setQuestHelperState("ch2emptythole", 2);
			// The modifier is chosen from the currentchapter value just written: 4 if it reads 6,
			// otherwise 1. The assignment comes before this branch's experience top-up, so the
			// later division uses the new value. For example, a gap of 10,000 becomes 2,501 when
			// the modifier is 4.
			Game.Instance.experienceModifier = ((Script.quest.getQuestHelperState("currentchapter") == 6) ? 4f : 1f);
			// The fight guild obstacle is removed, and the main entrance and fight guild cellar
			// travel points stop being interactable through ScriptShadows.
			ScriptShadows.remove_obstacle("ht_fightguild_kolizia");
			ScriptShadows.disable_interaction("ht_travelpoint_mainentrance");
			ScriptShadows.disable_interaction("ht_travelpoint_fightguildcellar");
			// The town's guards, wardens, captain, named residents and merchants are disabled one
			// by one by actor name. To add or restore an actor, add or remove a line here.
			ScriptShadows.disable_actor("guard_soldier01");
			ScriptShadows.disable_actor("guard_soldier02");
			ScriptShadows.disable_actor("guard_soldier03");
			ScriptShadows.disable_actor("guard_soldier04");
			ScriptShadows.disable_actor("silk_warden_01");
			ScriptShadows.disable_actor("silk_warden_02");
			ScriptShadows.disable_actor("silk_warden_03");
			ScriptShadows.disable_actor("silk_warden_04");
			ScriptShadows.disable_actor("silk_warden_05");
			ScriptShadows.disable_actor("silk_warden_06");
			ScriptShadows.disable_actor("silk_warden_07");
			ScriptShadows.disable_actor("silk_warden_08");
			ScriptShadows.disable_actor("silk_warden_09");
			ScriptShadows.disable_actor("silk_warden_10");
			ScriptShadows.disable_actor("silk_warden_11");
			ScriptShadows.disable_actor("silk_warden_12");
			ScriptShadows.disable_actor("silk_warden_13");
			ScriptShadows.disable_actor("silk_warden_14");
			ScriptShadows.disable_actor("thole_guard_01");
			ScriptShadows.disable_actor("thole_guard_02");
			ScriptShadows.disable_actor("thole_guard_03");
			ScriptShadows.disable_actor("thole_guard_04b");
			ScriptShadows.disable_actor("thole_guard_05");
			ScriptShadows.disable_actor("thole_guard_05b");
			ScriptShadows.disable_actor("thole_guard_06");
			ScriptShadows.disable_actor("thole_guard_06b");
			ScriptShadows.disable_actor("ch1_ht_captain");
			ScriptShadows.disable_actor("ch1_ht_marib");
			ScriptShadows.disable_actor("steel_warden_01");
			ScriptShadows.disable_actor("steel_warden_02");
			ScriptShadows.disable_actor("merch_tesset");
			ScriptShadows.disable_actor("merch_rabbath");
			ScriptShadows.disable_actor("merch_fayruz");
			ScriptShadows.disable_actor("merch_wanion");
			ScriptShadows.disable_actor("ch1_ht_shakkik");
			ScriptShadows.disable_actor("ch1_ht_morphew");
			ScriptShadows.disable_actor("ch1_ht_dione");
			ScriptShadows.disable_actor("ch1_ht_tope");
			ScriptShadows.disable_actor("merch_akram");
			ScriptShadows.disable_actor("ch1_ht_arashad");
			ScriptShadows.disable_actor("merchant1");
			ScriptShadows.disable_actor("merchant2");
			ScriptShadows.disable_actor("merchant3");
			ScriptShadows.disable_actor("merchant4");
			ScriptShadows.disable_actor("merchant5");
			ScriptShadows.disable_actor("merchant6");
			ScriptShadows.disable_actor("merchant7");
			// The townfolk helper is turned off and the dead-guard and dropped-weapon helpers are
			// turned on.
			Script.enableHelper("townfolk", false);
			Script.enableHelper("thole_guard_dead_c_01", true);
			Script.enableHelper("thole_guard_dead_weapon_01", true);
			Script.enableHelper("thole_guard_dead_weapon_02", true);
			Script.enableHelper("thole_guard_dead_a_01", true);
			Script.enableHelper("thole_guard_dead_b_01", true);
			Script.enableHelper("thole_guard_dead_weapon_03", true);
			Script.enableHelper("thole_guard_dead_a_02", true);
			Script.enableHelper("thole_guard_dead_weapon_04", true);
			Script.enableHelper("thole_guard_dead_c_02", true);
			Script.enableHelper("thole_guard_dead_weapon_05", true);
			// The gate ch6_thd_gos_gate is enabled and made interactable, while the main entrance
			// travel point is disabled and it, the cellar travel point and the cellar door are
			// made non-interactable.
			Script.actor.enableActor(true, "ch6_thd_gos_gate");
			Script.obj.makeInteractable("ch6_thd_gos_gate", true);
			Script.actor.enableActor(false, "ht_travelpoint_mainentrance");
			Script.obj.makeInteractable("ht_travelpoint_mainentrance", false);
			Script.obj.makeInteractable("ht_travelpoint_fightguildcellar", false);
			Script.obj.makeInteractable("ht_fightguildcellar_door", false);
			Script.enableHelper("ch6_thd_gos_gate_mesh", true);
			// ch3sparenemek is written as 2 and then read back, so the check below takes its true
			// branch whenever the getter returns the value just set.
			Script.quest.setQuestHelperState("ch3sparenemek", 2);
			if (Script.quest.getQuestHelperState("ch3sparenemek") == 2)
			{
				Script.actor.enableActor(true, "ch6_nemek");
				// main6_3A is read here, before this branch writes state 2 to it further down. The
				// choice between prison and stand point therefore depends on the quest state the
				// save had on entry. For example, an entry state of 3 gives the prison, and 5
				// gives the stand point.
				if (Script.quest.getQuestState("main6_3A") < 4)
				{
					// When main6_3A is below 4, a prison effect is spawned on ch6_nemek and the
					// actor is moved to ch6_nemek_prison_point.
					Script.fx.spawnFXOnActor("fx_nemek_magic_prison_spawner", "ch6_nemek", "fx_nemek_prison", false);
					Script.actor.actorTeleport("ch6_nemek", "ch6_nemek_prison_point");
				}
				else if (Script.quest.getQuestState("main6_3A") >= 4)
				{
					// For quest states of 4 or more, ch6_nemek is moved to ch6_nemek_stand_point
					// and no prison effect is spawned.
					Script.actor.actorTeleport("ch6_nemek", "ch6_nemek_stand_point");
				}
			}
			else
			{
				Script.actor.enableActor(false, "ch6_nemek");
			}
			// The player teleport, the ch6blinddemon helper and main6_3A's new state 2 come after
			// the nemek placement, so that placement still sees the previous quest state.
			Script.actor.actorTeleport(Game.player, "ht_fightguild_helper01");
			Script.quest.setQuestHelperState("ch6blinddemon", 2);
			Script.quest.setQuestState("main6_3A", 2);
			Script.quest.setQuestActive("main6_3A", true);
			// The top-up applies below level 28 and aims at the value GetExperienceFromLevel(27)
			// returns, using the modifier assigned at the start of this branch.
			if (Game.player.level < 28)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(27);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
				}
				GameStats.AddExperience(experienceGap, true);
			}
			// kalig_meta fills slot 1 here, learned only if it is not already enabled, with
			// zaar_meta in slot 3 and falon_meta in slot 2.
			if (!ScriptShadows.is_enabled_player("kalig_meta"))
			{
				ScriptShadows.learn_player("kalig_meta");
				Game.Instance.EnablePlayerAtPosition("kalig_meta", 1);
			}
			ScriptShadows.learn_player("zaar_meta");
			Game.Instance.EnablePlayerAtPosition("zaar_meta", 3);
			ScriptShadows.learn_player("falon_meta");
			Game.Instance.EnablePlayerAtPosition("falon_meta", 2);
			ScriptShadows.add_item("rune_body_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_28", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("kalig_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("kalig_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("kalig_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("kalig_meta"), true);
			// kalig_meta's weapon is heavy_blade_33. The other members keep the tier-16 pattern
			// seen in the fortress branch.
			ScriptShadows.add_item("heavy_blade_33", string.Empty, Game.Instance.GetUsablePlayer("kalig_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_33", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_33", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_bow_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
			// After revive and souls, a list of companions is enabled on the map, including
			// several this branch neither learns nor equips. Each call is independent, so the list
			// can be edited line by line.
			ScriptShadows.enable_map_player("zaar_meta");
			ScriptShadows.enable_map_player("ishkai_meta");
			ScriptShadows.enable_map_player("ironclad_meta");
			ScriptShadows.enable_map_player("sebekan_meta");
			ScriptShadows.enable_map_player("woodman_meta");
			ScriptShadows.enable_map_player("carissa_meta");
			ScriptShadows.enable_map_player("wasp_meta");
			ScriptShadows.enable_map_player("darius_meta");
			ScriptShadows.enable_map_player("falon_meta");
			ScriptShadows.enable_map_player("draconite_meta");
			ScriptShadows.enable_map_player("shadowhand_meta");
			ScriptShadows.enable_map_player("necromancer_meta");
			ScriptShadows.enable_map_player("chromaton_meta");
		}
		else if (Scenes.GetCurrentSceneName() == "ch6_lower_kyallisar_des")
		{
			// The lower kyallisar branch has no teleport and no quest step. It only tops up below
			// level 28 toward the value GetExperienceFromLevel(27) returns, using whatever
			// modifier is already set.
			if (Game.player.level < 28)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(27);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
				}
				GameStats.AddExperience(experienceGap, true);
			}
			// This is the tier-16 party with evia_meta in slot 1. It matches the thole branch's
			// zaar_meta and falon_meta gear, plus staff_16 for evia_meta.
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			ScriptShadows.learn_player("zaar_meta");
			Game.Instance.EnablePlayerAtPosition("zaar_meta", 3);
			ScriptShadows.learn_player("falon_meta");
			Game.Instance.EnablePlayerAtPosition("falon_meta", 2);
			ScriptShadows.add_item("rune_body_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_16", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_28", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_16", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_33", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_33", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_boots_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_helm_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_gloves_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.add_item("heavy_bow_16", string.Empty, Game.Instance.GetUsablePlayer("falon_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "ch6_civil_mage_villa_des")
		{
			// The villa branch sets main6_6 to state 7 and activates it. It does not teleport the
			// player.
			Script.quest.setQuestState("main6_6", 7);
			Script.quest.setQuestActive("main6_6", true);
			// The has_item check adds special_moonchalice only when it is missing, so repeated
			// runs do not pile up copies.
			if (!ScriptShadows.has_item("special_moonchalice"))
			{
				ScriptShadows.add_item("special_moonchalice");
			}
			// This guard uses less-than-or-equal, so experience exactly at the value
			// GetExperienceFromLevel(29) returns still passes. The gap is then 0, and with a
			// nonzero modifier 0 / modifier + 1 gives 1, so one point is added. With a modifier of
			// 0, AddExperience receives 0.
			if (Game.player.level < 30 && GameStats.experience <= GameStats.GetExperienceFromLevel(29))
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(29);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			// The tier-17 set: soulstone_29, staff_17, two light_blunt_34 calls for zaar_meta, and
			// heavy_bow_17 for falon_meta.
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
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName() == "dlc_necropolis")
		{
			// The necropolis puzzle helpers are marked done and ready, and necrophage_curse_4_201
			// is set to state 11.
			Script.quest.setQuestHelperState("dlc_necro_puzzle_done", 2);
			Script.quest.setQuestHelperState("dlc_necro_puzzle_ready", 2);
			Script.quest.setQuestState("necrophage_curse_4_201", 11);
			Script.quest.setQuestActive("necrophage_curse_4_201", true);
			// The puzzle portal actor is enabled and an fx_boss_portal effect is spawned at
			// dlc_necro_portal_puzzle_helper.
			Script.actor.enableActor(true, "dlc_necro_travelpoint_puzzle_portal");
			Script.fx.spawnFX("fx_portal_spawner", "dlc_necro_portal_puzzle_helper", "fx_boss_portal", false);
			// The top-up applies below level 17 and aims at the value GetExperienceFromLevel(16)
			// returns, with modifier scaling.
			if (Game.player.level < 17)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(16);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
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
			ScriptShadows.learn_player("carissa_meta");
			Game.Instance.EnablePlayerAtPosition("carissa_meta", 2);
			// The tier-10 set, with soulstone_19 and rune_melee_10_a.
			ScriptShadows.add_item("rune_body_10", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_10", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_10_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_19", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_10", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_10", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_10", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_10", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_10", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_armor_10", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_boots_10", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_helm_10", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_gloves_10", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			// zaar_meta gets one light_blade_20 and one light_blunt_20 here, not two calls with
			// the same id. carissa_meta also gets light_blade_20 together with shield_10.
			ScriptShadows.add_item("light_blade_20", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("light_blunt_20", string.Empty, Game.Instance.GetUsablePlayer("zaar_meta"), true);
			ScriptShadows.add_item("heavy_armor_10", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_boots_10", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_helm_10", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("heavy_gloves_10", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("shield_10", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.add_item("light_blade_20", string.Empty, Game.Instance.GetUsablePlayer("carissa_meta"), true);
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
		else if (Scenes.GetCurrentSceneName()== "dlc_arcanum")
		{
			// The four body-part helpers are set to 2 and the matching slot helpers are enabled.
			Script.quest.setQuestHelperState("dlc_arc_legs_placed", 2);
			Script.quest.setQuestHelperState("dlc_arc_head_placed", 2);
			Script.quest.setQuestHelperState("dlc_arc_torso_placed", 2);
			Script.quest.setQuestHelperState("dlc_arc_arms_placed", 2);
			Script.enableHelper("slot_boots", true);
			Script.enableHelper("slot_helm", true);
			Script.enableHelper("slot_body", true);
			Script.enableHelper("slot_hands", true);
			// arcanum_secret_1_201 is set to state 11 and activated, and each of the four
			// sub-quests is finished at state 6 through setQuestFinishedNoMessage.
			Script.quest.setQuestState("arcanum_secret_1_201", 11);
			Script.quest.setQuestActive("arcanum_secret_1_201", true);
			Script.quest.setQuestFinishedNoMessage("arcanum_secret_sub_1", 6);
			Script.quest.setQuestFinishedNoMessage("arcanum_secret_sub_2", 6);
			Script.quest.setQuestFinishedNoMessage("arcanum_secret_sub_3", 6);
			Script.quest.setQuestFinishedNoMessage("arcanum_secret_sub_4", 6);
			// The golem rack stops being interactable and the lever becomes interactable, then the
			// player is moved to golem_soul_helper.
			Script.obj.makeInteractable("dlc_arc_chromaton_golem_rack", false);
			Script.obj.makeInteractable("dlc_arc_chromaton_golem_lever", true);
			Script.actor.actorTeleport(Game.player, "golem_soul_helper");
			// This top-up applies below level 5 and aims at the value GetExperienceFromLevel(5)
			// returns, the same number as the level guard. For example, a gap of 300 with a
			// modifier of 1 becomes 301.
			if (Game.player.level < 5)
			{
				ulong experienceGap = GameStats.GetExperienceFromLevel(5);
				experienceGap -= GameStats.experience;
				if (Game.Instance.experienceModifier != 0f)
				{
					experienceGap = (ulong)((float)experienceGap / Game.Instance.experienceModifier) + 1;
				}
				GameStats.AddExperience(experienceGap, true);
			}
			if (!ScriptShadows.is_enabled_player("evia_meta"))
			{
				ScriptShadows.learn_player("evia_meta");
				Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
			}
			// ishkai_meta joins in slot 2, and slot 3 is left as it was.
			ScriptShadows.learn_player("ishkai_meta");
			Game.Instance.EnablePlayerAtPosition("ishkai_meta", 2);
			// Runes, soulstone, evia_meta's armour and the staff are tier 02, while ishkai_meta
			// receives the tier-03 body, head and bow used in the crypts setups.
			ScriptShadows.add_item("rune_body_02", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_helm_02", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("rune_melee_02_a", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("soulstone_02", string.Empty, Game.Instance.GetUsablePlayer("devourer_meta"), true);
			ScriptShadows.add_item("heavy_armor_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_boots_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_helm_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("heavy_gloves_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("staff_02", string.Empty, Game.Instance.GetUsablePlayer("evia_meta"), true);
			ScriptShadows.add_item("ishkai_body_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("ishkai_head_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			ScriptShadows.add_item("light_bow_03", string.Empty, Game.Instance.GetUsablePlayer("ishkai_meta"), true);
			// As in every other branch, the setup finishes by reviving the party and setting souls
			// to their maximum. After this, Start returns with nothing else changed.
			ScriptShadows.revive_players();
			GameStats.SetSouls(GameStats.maxSouls);
		}
	}
}
