/*
 * Puts the party into a fixed state for whichever of eight named scenes is loaded, picking one
 * branch by comparing the current scene name. In most branches it moves the player to a named
 * marker and sets quest states. It then raises experience up to a floor, learns and enables
 * characters by id in numbered slots, and hands each character a list of item ids. Each branch
 * ends by reviving the party and filling souls to the current cap. Everything happens inside one
 * call to Start, with no fields and no state kept between calls, so a scene missing from the chain
 * gets no changes at all.
 */
using UnityEngine;

/// <summary>
/// Holds no fields, and every effect goes through static helpers (Script, ScriptShadows, GameStats,
/// Game, Scenes), so the result does not depend on which instance Start is called on.
/// </summary>
public class boss1
{
    /// <summary>
    /// Runs at most one branch of the else-if chain. Each test calls GetCurrentSceneName again and
    /// needs an exact match, because string == in C# is ordinal and case-sensitive.
    /// </summary>
    public void Start ()
    {
        // This script is used to set starting stats for the player
        if (Scenes.GetCurrentSceneName () == "ch1_lower_crypts") {
            // Only this branch gates its whole setup on the marker lookup. If getHelper fails the
            // test, nothing here runs, not even the experience top-up, revive or soul refill. The
            // later branches teleport without such a check.
            if (Script.getHelper ("boss1_helper")) {
                Script.actor.actorTeleport (Game.player, "boss1_helper");
                // The quest state is set before the quest is made active, the same order used for
                // every quest pair in this method.
                Script.quest.setQuestState ("quest_tomeofsmithery", 6);
                Script.quest.setQuestActive ("quest_tomeofsmithery", true);
                // This item is granted with a null receiver and false. The per-character gear
                // further down names a receiver from GetUsablePlayer and passes true.
                ScriptShadows.add_item ("special04", "", null, false);
                // Interaction is turned off on the body and on the door. The barrier's navmesh
                // obstacle is disabled before the door's open animation plays, so the door is left
                // open and not interactable.
                Script.obj.makeInteractable ("dd_deadbody02", false);
                Script.actor.setNavMeshObstacleEnabled ("dd_barrier_key01_02", false);
                Script.cutscene.playObjectAnimation ("dd_key01door", "open", true);
                Script.obj.makeInteractable ("dd_key01door", false);
                
                // Experience floor: only a player below level 5 is topped up, by the gap to
                // GetExperienceFromLevel(4). For example, if that returned 900 and experience were
                // 400, tolvl becomes 500 and 500 is passed to AddExperience. Players at level 5 or
                // above are left unchanged.
                if (Game.player.level < 5) {
                    ulong tolvl = GameStats.GetExperienceFromLevel (4);
                    tolvl -= GameStats.experience;
                    GameStats.AddExperience (tolvl, true);
                }
                
                // evia_meta is learned and put into slot 1 only when it is not already enabled, so
                // an enabled copy keeps its current placement. Every other character in these
                // branches is learned and enabled unconditionally.
                if (!ScriptShadows.is_enabled_player ("evia_meta")) {
                    ScriptShadows.learn_player ("evia_meta");
                    Game.Instance.EnablePlayerAtPosition ("evia_meta", 1);
                }
                
                ScriptShadows.learn_player ("ishkai_meta");
                Game.Instance.EnablePlayerAtPosition ("ishkai_meta", 2);
                
                // Each item id goes to the character returned by GetUsablePlayer for the named id.
                // The lookup is repeated for every item rather than stored once.
                ScriptShadows.add_item ("rune_body_03", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
                ScriptShadows.add_item ("rune_helm_03", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
                ScriptShadows.add_item ("rune_melee_03_a", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
                ScriptShadows.add_item ("soulstone_06", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
                
                ScriptShadows.add_item ("heavy_armor_03", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
                ScriptShadows.add_item ("heavy_boots_03", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
                ScriptShadows.add_item ("heavy_helm_03", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
                ScriptShadows.add_item ("heavy_gloves_03", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
                ScriptShadows.add_item ("staff_03", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
                
                ScriptShadows.add_item ("ishkai_body_03", "", Game.Instance.GetUsablePlayer ("ishkai_meta"), true);
                ScriptShadows.add_item ("ishkai_head_03", "", Game.Instance.GetUsablePlayer ("ishkai_meta"), true);
                ScriptShadows.add_item ("light_bow_03", "", Game.Instance.GetUsablePlayer ("ishkai_meta"), true);
            
                // The revive and soul refill come after all gear is handed out. SetSouls receives
                // maxSouls as read at this moment, so souls are filled to whatever cap is in force
                // after the steps above.
                ScriptShadows.revive_players (false);
                GameStats.SetSouls (GameStats.maxSouls);
                
            }
        } else if (Scenes.GetCurrentSceneName () == "ch4_fallen_eagle_pass") {
            // Unlike the first branch, the teleport here is unconditional, and this branch changes
            // no quest state.
            Script.actor.actorTeleport (Game.player, "boss_helper");
           
            // Below level 16 the player gets the gap to GetExperienceFromLevel(15). In this branch
            // and the next, the raw gap is passed to AddExperience without the experienceModifier
            // division used in the branches after them.
            if (Game.player.level < 16) {
                ulong tolvl = GameStats.GetExperienceFromLevel (15);
                tolvl -= GameStats.experience;
                GameStats.AddExperience (tolvl, true);
            }
            
            if (!ScriptShadows.is_enabled_player ("evia_meta")) {
                ScriptShadows.learn_player ("evia_meta");
                Game.Instance.EnablePlayerAtPosition ("evia_meta", 1);
            }
            
            ScriptShadows.learn_player ("ishkai_meta");
            Game.Instance.EnablePlayerAtPosition ("ishkai_meta", 2);
            
            // ironclad_meta takes slot 3, so this is the first branch that fills slots 1, 2 and 3.
            ScriptShadows.learn_player ("ironclad_meta");
            Game.Instance.EnablePlayerAtPosition ("ironclad_meta", 3);
            
            ScriptShadows.add_item ("rune_body_09", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_helm_09", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_melee_09_a", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("soulstone_16", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_09", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_boots_09", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_helm_09", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_09", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("staff_09", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            
            ScriptShadows.add_item ("ishkai_body_10", "", Game.Instance.GetUsablePlayer ("ishkai_meta"), true);
            ScriptShadows.add_item ("ishkai_head_10", "", Game.Instance.GetUsablePlayer ("ishkai_meta"), true);
            ScriptShadows.add_item ("light_bow_09", "", Game.Instance.GetUsablePlayer ("ishkai_meta"), true);
            
            // This character gets only two item ids, a body piece and fists, with no helm or
            // weapon list like the others.
            ScriptShadows.add_item ("ironclad_body_07", "", Game.Instance.GetUsablePlayer ("ironclad_meta"), true);
            ScriptShadows.add_item ("fists_07", "", Game.Instance.GetUsablePlayer ("ironclad_meta"), true);
            
            ScriptShadows.revive_players (false);
            GameStats.SetSouls (GameStats.maxSouls);
        } else if (Scenes.GetCurrentSceneName () == "ch4_sewers2") {
            // The player is moved to this branch's own marker name rather than boss_helper.
            Script.actor.actorTeleport (Game.player, "bossfight_door_b_kolizia");
           
            // Floor for this scene: below level 20, raised by the gap to
            // GetExperienceFromLevel(19).
            if (Game.player.level < 20) {
                ulong tolvl = GameStats.GetExperienceFromLevel (19);
                tolvl -= GameStats.experience;
                GameStats.AddExperience (tolvl, true);
            }
            
            if (!ScriptShadows.is_enabled_player ("evia_meta")) {
                ScriptShadows.learn_player ("evia_meta");
                Game.Instance.EnablePlayerAtPosition ("evia_meta", 1);
            }
            
            // zaar_meta is enabled in slot 3 before carissa_meta takes slot 2. Each call passes
            // its slot explicitly, so call order does not decide the slot.
            ScriptShadows.learn_player ("zaar_meta");
            Game.Instance.EnablePlayerAtPosition ("zaar_meta", 3);

            ScriptShadows.learn_player ("carissa_meta");
            Game.Instance.EnablePlayerAtPosition ("carissa_meta", 2);
            
            ScriptShadows.add_item ("rune_body_12", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_helm_12", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_melee_12_a", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("soulstone_20", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_12", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_boots_12", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_helm_12", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_12", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("staff_12", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            
            // zaar_meta receives the same armor ids as evia_meta, with a blunt weapon in place of
            // the staff.
            ScriptShadows.add_item ("heavy_armor_12", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_boots_12", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_helm_12", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_12", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            // light_blunt_23 is requested twice for this character, so add_item is called twice
            // with identical arguments.
            ScriptShadows.add_item ("light_blunt_23", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("light_blunt_23", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            
            // carissa_meta gets the same armor set, one light_blunt_23 and a shield_12.
            ScriptShadows.add_item ("heavy_armor_12", "", Game.Instance.GetUsablePlayer ("carissa_meta"), true);
            ScriptShadows.add_item ("heavy_boots_12", "", Game.Instance.GetUsablePlayer ("carissa_meta"), true);
            ScriptShadows.add_item ("heavy_helm_12", "", Game.Instance.GetUsablePlayer ("carissa_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_12", "", Game.Instance.GetUsablePlayer ("carissa_meta"), true);
            ScriptShadows.add_item ("light_blunt_23", "", Game.Instance.GetUsablePlayer ("carissa_meta"), true);
            ScriptShadows.add_item ("shield_12", "", Game.Instance.GetUsablePlayer ("carissa_meta"), true);
            
            ScriptShadows.revive_players (false);
            GameStats.SetSouls (GameStats.maxSouls);
        } else if (Scenes.GetCurrentSceneName () == "ch5_ice_caverns") {
            // main5_4X is set to state 4 and activated. The travel point is then made interactable
            // (true here, where the first branch passed false) before the player is moved.
            Script.quest.setQuestState ("main5_4X", 4);
            Script.quest.setQuestActive ("main5_4X", true);
            Script.obj.makeInteractable ("ch5_ic_travelpoint_rsc", true);
            
            Script.actor.actorTeleport (Game.player, "ch5_ic_rsc_helper");
           
            // From this branch on, the gap is divided by experienceModifier before it is granted.
            // For example, a gap of 1000 with a modifier of 3 gives 1000/3f ≈ 333.33; the ulong
            // cast truncates that to 333, and the +1 makes 334. With a modifier of 1 the grant is
            // one more than the gap.
            if (Game.player.level < 24) {
                ulong tolvl = GameStats.GetExperienceFromLevel (23);
                tolvl -= GameStats.experience;
                
                // A zero modifier skips the division, because float division by zero gives
                // infinity and the result of casting that to ulong is unspecified in C#. Gaps
                // above 2^24 (about 16.7 million) also lose exact integer precision in the float
                // step.
                if (Game.Instance.experienceModifier != 0)
                    tolvl = (ulong)((float)tolvl / Game.Instance.experienceModifier) + 1;
                
                GameStats.AddExperience (tolvl, true);
            }
            
            if (!ScriptShadows.is_enabled_player ("evia_meta")) {
                ScriptShadows.learn_player ("evia_meta");
                Game.Instance.EnablePlayerAtPosition ("evia_meta", 1);
            }
            
            ScriptShadows.learn_player ("zaar_meta");
            Game.Instance.EnablePlayerAtPosition ("zaar_meta", 3);

            // darius_meta fills slot 2 in this scene, next to evia_meta in 1 and zaar_meta in 3.
            ScriptShadows.learn_player ("darius_meta");
            Game.Instance.EnablePlayerAtPosition ("darius_meta", 2);
            
            ScriptShadows.add_item ("rune_body_14", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_helm_14", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_melee_14", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("soulstone_24", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_boots_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_helm_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("staff_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_14", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_boots_14", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_helm_14", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_14", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            // As in the sewers branch, the same light_blunt id is requested twice for zaar_meta.
            ScriptShadows.add_item ("light_blunt_28", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("light_blunt_28", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_14", "", Game.Instance.GetUsablePlayer ("darius_meta"), true);
            ScriptShadows.add_item ("heavy_boots_14", "", Game.Instance.GetUsablePlayer ("darius_meta"), true);
            ScriptShadows.add_item ("heavy_helm_14", "", Game.Instance.GetUsablePlayer ("darius_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_14", "", Game.Instance.GetUsablePlayer ("darius_meta"), true);
            // darius_meta gets heavy_blunt_28 and shield_14, where zaar_meta's weapon entries are
            // light_blunt.
            ScriptShadows.add_item ("heavy_blunt_28", "", Game.Instance.GetUsablePlayer ("darius_meta"), true);
            ScriptShadows.add_item ("shield_14", "", Game.Instance.GetUsablePlayer ("darius_meta"), true);
            
            ScriptShadows.revive_players (false);
            GameStats.SetSouls (GameStats.maxSouls);
        } else if (Scenes.GetCurrentSceneName () == "ch5_border_defences") {
            // The teleport comes before the quest change here. main5_4Y is set to state 2 and
            // activated.
            Script.actor.actorTeleport (Game.player, "boss_helper");
            Script.quest.setQuestState ("main5_4Y", 2);
            Script.quest.setQuestActive ("main5_4Y", true);
            // Same level 24 floor and modifier handling as the ice caverns branch, with the same
            // +1 after truncation.
            if (Game.player.level < 24) {
                ulong tolvl = GameStats.GetExperienceFromLevel (23);
                tolvl -= GameStats.experience;
                
                if (Game.Instance.experienceModifier != 0)
                    tolvl = (ulong)((float)tolvl / Game.Instance.experienceModifier) + 1;
                
                GameStats.AddExperience (tolvl, true);
            }
            
            if (!ScriptShadows.is_enabled_player ("evia_meta")) {
                ScriptShadows.learn_player ("evia_meta");
                Game.Instance.EnablePlayerAtPosition ("evia_meta", 1);
            }
            
            ScriptShadows.learn_player ("zaar_meta");
            Game.Instance.EnablePlayerAtPosition ("zaar_meta", 3);

            // falon_meta takes slot 2. Its gear below is the tier-14 armor set plus heavy_bow_14.
            ScriptShadows.learn_player ("falon_meta");
            Game.Instance.EnablePlayerAtPosition ("falon_meta", 2);
            
            ScriptShadows.add_item ("rune_body_14", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_helm_14", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_melee_14", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("soulstone_24", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_boots_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_helm_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("staff_14", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_14", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_boots_14", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_helm_14", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_14", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("light_blunt_28", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("light_blunt_28", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_14", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_boots_14", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_helm_14", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_14", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_bow_14", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            
            ScriptShadows.revive_players (false);
            GameStats.SetSouls (GameStats.maxSouls);
        } else if (Scenes.GetCurrentSceneName () == "ch5_imperial_tomb_VI") {
            // The player goes to boss_helper1, a separate marker name from the boss_helper used by
            // the other branches.
            Script.actor.actorTeleport (Game.player, "boss_helper1");
          
            // Here the floor is level 23, with target GetExperienceFromLevel(22). This is lower
            // than the two branches before it, and the item ids below use tier 13.
            if (Game.player.level < 23) {
                ulong tolvl = GameStats.GetExperienceFromLevel (22);
                tolvl -= GameStats.experience;
                
                if (Game.Instance.experienceModifier != 0)
                    tolvl = (ulong)((float)tolvl / Game.Instance.experienceModifier) + 1;
                
                GameStats.AddExperience (tolvl, true);
            }
            
            if (!ScriptShadows.is_enabled_player ("evia_meta")) {
                ScriptShadows.learn_player ("evia_meta");
                Game.Instance.EnablePlayerAtPosition ("evia_meta", 1);
            }
            
            ScriptShadows.learn_player ("zaar_meta");
            Game.Instance.EnablePlayerAtPosition ("zaar_meta", 3);

            ScriptShadows.learn_player ("falon_meta");
            Game.Instance.EnablePlayerAtPosition ("falon_meta", 2);
            
            ScriptShadows.add_item ("rune_body_13", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_helm_13", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_melee_13", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("soulstone_22", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_13", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_boots_13", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_helm_13", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_13", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("staff_13", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_13", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_boots_13", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_helm_13", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_13", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            // zaar_meta again receives its light_blunt id twice in this branch.
            ScriptShadows.add_item ("light_blunt_26", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("light_blunt_26", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_13", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_boots_13", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_helm_13", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_13", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_bow_13", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            
            ScriptShadows.revive_players (false);
            GameStats.SetSouls (GameStats.maxSouls);
        } else if (Scenes.GetCurrentSceneName () == "ch3_roots_dream") {
            // After the teleport, the quest helper currentchapter is set to 6, and main6_9 is set
            // to state 3 and activated.
            Script.actor.actorTeleport (Game.player, "island_6_point");
            Script.quest.setQuestHelperState ("currentchapter", 6);
            Script.quest.setQuestState ("main6_9", 3);
            Script.quest.setQuestActive ("main6_9", true);
            
            // The as-cast yields null when the actor is not found or is not an AIController. The
            // implicit bool test below then skips the boost.
            AIController jail = (Script.actor.getActor ("graabak") as AIController);
            if (jail) {
                // bonusLevel is assigned before FullHeal is called, so the heal runs with the new
                // bonus level already set.
                jail.bonusLevel = 15;
                jail.FullHeal ();
            }
        
            // This branch adds a second condition: experience must not exceed
            // GetExperienceFromLevel(29). That keeps the unsigned subtraction below from going
            // negative. With experience exactly at the target, tolvl is 0, and with a nonzero
            // modifier the grant becomes 0 plus 1, which is 1.
            if (Game.player.level < 30 && GameStats.experience <= GameStats.GetExperienceFromLevel (29)) {
                ulong tolvl = GameStats.GetExperienceFromLevel (29);
                tolvl -= GameStats.experience;        
                
                if (Game.Instance.experienceModifier != 0)
                    tolvl = (ulong)((float)tolvl / Game.Instance.experienceModifier) + 1;
                
                GameStats.AddExperience (tolvl, true);
            }
            
            if (!ScriptShadows.is_enabled_player ("evia_meta")) {
                ScriptShadows.learn_player ("evia_meta");
                Game.Instance.EnablePlayerAtPosition ("evia_meta", 1);
            }
            
            // The party layout and all gear below match the villa branch: slots 1–3 and tier-17
            // ids.
            ScriptShadows.learn_player ("zaar_meta");
            Game.Instance.EnablePlayerAtPosition ("zaar_meta", 3);

            ScriptShadows.learn_player ("falon_meta");
            Game.Instance.EnablePlayerAtPosition ("falon_meta", 2);
            
            ScriptShadows.add_item ("rune_body_17", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_helm_17", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_melee_17", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("soulstone_29", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_boots_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_helm_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("staff_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_17", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_boots_17", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_helm_17", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_17", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("light_blunt_34", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("light_blunt_34", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_boots_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_helm_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_bow_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            
            ScriptShadows.revive_players (false);
            GameStats.SetSouls (GameStats.maxSouls);
        } else if (Scenes.GetCurrentSceneName () == "ch6_civil_mage_villa_des") {
            // This branch has no teleport. main6_6 is set to 7 and activated, while main6_9 is
            // only moved to state 4 without a setQuestActive call.
            Script.quest.setQuestState ("main6_6", 7);
            Script.quest.setQuestActive ("main6_6", true);
            Script.quest.setQuestState ("main6_9", 4);
            // Only this item has a has_item guard, so it is requested only when the player does
            // not already hold it. The gear calls below have no such guard.
            if (!ScriptShadows.has_item ("special_moonchalice"))
                ScriptShadows.add_item ("special_moonchalice", "", null, false);
            // Three quest helper states are set directly, without any check of their current
            // values.
            Script.quest.setQuestHelperState ("ch6graabakwaiting", 2);
            Script.quest.setQuestHelperState ("ch6graabakdefeated", 1);
            Script.quest.setQuestHelperState ("ch6boon", 2);
        
            // The same two-part floor as the roots_dream branch, so the subtraction stays
            // non-negative and a player already at the target still receives 1 when a modifier is
            // set.
            if (Game.player.level < 30 && GameStats.experience <= GameStats.GetExperienceFromLevel (29)) {
                ulong tolvl = GameStats.GetExperienceFromLevel (29);
                tolvl -= GameStats.experience;        
                
                if (Game.Instance.experienceModifier != 0)
                    tolvl = (ulong)((float)tolvl / Game.Instance.experienceModifier) + 1;
                
                GameStats.AddExperience (tolvl, true);
            }
            
            // As in every branch, evia_meta is placed only when it is not yet enabled.
            if (!ScriptShadows.is_enabled_player ("evia_meta")) {
                ScriptShadows.learn_player ("evia_meta");
                Game.Instance.EnablePlayerAtPosition ("evia_meta", 1);
            }
            
            ScriptShadows.learn_player ("zaar_meta");
            Game.Instance.EnablePlayerAtPosition ("zaar_meta", 3);

            ScriptShadows.learn_player ("falon_meta");
            Game.Instance.EnablePlayerAtPosition ("falon_meta", 2);
            
            ScriptShadows.add_item ("rune_body_17", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_helm_17", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("rune_melee_17", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            ScriptShadows.add_item ("soulstone_29", "", Game.Instance.GetUsablePlayer ("devourer_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_boots_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_helm_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            ScriptShadows.add_item ("staff_17", "", Game.Instance.GetUsablePlayer ("evia_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_17", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_boots_17", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_helm_17", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_17", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            // The light_blunt_34 id is requested twice for zaar_meta, as in roots_dream.
            ScriptShadows.add_item ("light_blunt_34", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            ScriptShadows.add_item ("light_blunt_34", "", Game.Instance.GetUsablePlayer ("zaar_meta"), true);
            
            ScriptShadows.add_item ("heavy_armor_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_boots_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_helm_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_gloves_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            ScriptShadows.add_item ("heavy_bow_17", "", Game.Instance.GetUsablePlayer ("falon_meta"), true);
            
            // This is the same ending as every other branch: revive after gear, then fill souls to
            // maxSouls.
            ScriptShadows.revive_players (false);
            GameStats.SetSouls (GameStats.maxSouls);
        }
    }
}
