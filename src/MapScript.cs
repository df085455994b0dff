/*
 * Base behaviour for a per-map script. On Awake it zeroes static gameplay fields whose names start
 * with the prefix before the first underscore in the concrete class name, then resets static state
 * held by several skill classes. Start runs quest setup, calls StartAfterTravel when the map was
 * entered from an exit point, and starts a coroutine that matches DLC quest progress to which DLCs
 * are installed. Most other virtual methods are empty hooks for game events that subclasses
 * override. MapEnd clears GUI characters and resets skill state again, and OnPlayersReady decides
 * from quest states whether actors may be switched.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class MapScript : MonoBehaviour 
{
	/// <summary>
	/// When a subclass sets this to false before base Awake runs, the map-prefixed static fields
	/// keep their values from the previous load.
	/// </summary>
	protected bool autoZeroStaticFields = true;

    /// <summary>
    /// Overrides must call base.Awake, or static fields and skill state left over from a previous
    /// map are not reset.
    /// </summary>
    public virtual void Awake()
    {
        if (autoZeroStaticFields)
        {
            ZeroStaticGameplayFields();
        }

        // Skill state is reset whether or not the static-field zeroing ran.
        ResetAdvancedSkills();
    }

	public virtual void StartSetQuests() {
	}

    /// <summary>
    /// StartSetQuests runs first, so StartAfterTravel overrides see quests already set up.
    /// </summary>
    public virtual void Start()
    {
        StartSetQuests();

        if (Game.IsMapLoadedFromExitPoint)
        {
            StartAfterTravel();
        }

        // The DLC check runs as a coroutine through Game.DoCoroutine, so its waits and quest
        // changes happen over later frames after Start returns.
        Game.DoCoroutine(DLCCheck());
    }

    public virtual void OnDestroy()
    {
    }

    public virtual void OnBuildMeadhall(string name)
    {
    }

	public virtual void CloseMeadhall (VisualLevel.BuildingCategory buildingCategory)
	{
	}

	public virtual void CloseShop (Item.ShopTypeMask shopType)
	{
	}
	
	/// <summary>
	/// The manager is checked with Unity's bool conversion, so a missing or destroyed instance is
	/// skipped instead of throwing.
	/// </summary>
	public virtual void MapEnd()
    {
        if (GuiCharactersManager.Instance)
        {
            GuiCharactersManager.Instance.ClearCharacters();
        }
        
        ResetAdvancedSkills();
    }

    public virtual void OnCraftItem(string name)
    {
    }

    public virtual void OnGiftLearned(string name)
    {
    }

    /// <summary>
    /// Trap for player death
    /// </summary>
    public virtual void OnPlayerDeath ( PlayerController player )
    {
    }

	/// <summary>
	/// Trap item pickup
    /// </summary>
	public virtual void OnPickItem(string name)
    {
    }

	public virtual void OnSaveDataLoaded ()
	{
	}

	public virtual void OnPlayerAddLevel ()
	{
	}
		
	public virtual void OnPlayersReady()
	{
		// Only while quest main3_7 or main3_6 is active does the helper state limit switching: a
		// helper value of 0 or 2 allows it and any other value, such as 1, forbids it. Outside
		// those quests switching is always allowed.
		if(Script.quest.getQuestState("main3_7") == (int)QuestManager.STATE.ACTIVE || Script.quest.getQuestState("main3_6") == (int)QuestManager.STATE.ACTIVE)
		{		
			Game.canSwitchActors = (Script.quest.getQuestHelperState("canSwitchActors") == 2 || Script.quest.getQuestHelperState("canSwitchActors") == 0) ? true : false;
		}
		else
		{
			Game.canSwitchActors = true;
		}
	}

	public virtual void OnPlayersChanged ( PlayerController oldPlayer, PlayerController newPlayer )
	{
	}

	public virtual void StartAfterTravel()
	{
	}

    /// <summary>
    /// Static fields survive scene loads, so spawned-object references and counters from the
    /// previous map are cleared here. This runs from both Awake and MapEnd. Note that the
    /// cursed-ground use value goes back to 1, not 0.
    /// </summary>
    private void ResetAdvancedSkills()
    {
        // evia
        evia_curse_of_the_desert_skill.spawnsCount = 0;

        // urshak
        urshak_land_mine.spawn = null;
        urshak_land_mine.spawnedObject = null;

        // falon
		falon_bear_trap.spawn = null;
        falon_hunters_net.spawn = null;
        falon_hunters_net.spawnedProjectile = null;

        // shadowhand
        shadowhand_cursed_ground.rootSpawn = null;
        shadowhand_cursed_ground.spawns = null;
        shadowhand_cursed_ground.use = 1;

        // vampiric totem
        if (shadowhand_vampiric_totem_skill.skillInstance)
        {
            shadowhand_vampiric_totem_skill.skillInstance.Clear();
        }

        //draconite
        draconite_time_stop.isTimeStopped = false;
    }

    /// <summary>
    /// Takes the class name up to its first underscore and zeroes static fields with that prefix.
    /// For a class named Forest_Script, fields starting with "Forest_" are zeroed. A name with no
    /// underscore (IndexOf gives -1) or one that starts with an underscore (0) zeroes nothing.
    /// </summary>
    private void ZeroStaticGameplayFields()
    {
        Type type = GetType();
        string typeName = type.Name;

        // Strip out the map name from our local typename
        int separator = type.Name.IndexOf("_");
        if (separator > 0)
        {
            string mapName = type.Name.Substring(0, separator);
            VikingSerialization.ZeroStaticGameplayFields(mapName + "_");
        }
    }

    /// <summary>
    /// Handles two DLCs in turn. If a DLC is installed, the coroutine waits and then raises its
    /// entry quest to at least state 2. If it is not installed but the save has the quest at 2 or
    /// higher, the coroutine either leaves the DLC scene or rolls back the quests, helper states,
    /// items, books and saved scene entry.
    /// </summary>
    IEnumerator DLCCheck()
    {
        // DLC_ARCANUM
        if (DLCManager.IsDLCAvailable("dlc_arcanum"))
        {
            // The quest is raised only after a 2-second wait, and only upward: a state already at
            // 2 or higher is left as it is.
            yield return new WaitForSeconds(2.0f);
            if (Script.quest.getQuestState("arcanum_secret_1_201") < 2)
                Script.quest.setQuestState("arcanum_secret_1_201", 2);			
        }
        else
        {
            // Only saves whose quest reached state 2 or higher are rolled back. Lower states need
            // nothing.
            if (Script.quest.getQuestState("arcanum_secret_1_201") >= 2) 
            {
                if (Scenes.GetCurrentSceneName() == "dlc_arcanum")
                {
                    // When the missing DLC's own scene is loaded, the game moves to a fixed level
                    // and travel flag. The yield break ends the whole coroutine, so neither the
                    // reset below nor the necropolis check runs in this pass.
                    ScriptShadows.load_level("ch1_thole", "ht_travelpoint_arcanum_lab_flag", true);
                    yield break;
                }

                // The quest goes back to state 1 without a message, and the DLC scene is dropped
                // from the saved scene block. The scene-block removal is guarded, since no save
                // may be loaded.
                Script.quest.setQuestStateNoMessage("arcanum_secret_1_201", 1); // RESET QUESTS
                if (VikingSerialization.gameSave != null && VikingSerialization.gameSave.sceneBlock != null)
                {
                    VikingSerialization.gameSave.sceneBlock.RemoveScene("dlc_arcanum", SceneManager.GetActiveScene().name);
                }
                if (QuestManager.Instance)
                {
                    // The cached Quest object is cleared as well, so it is not failed, completed,
                    // active or shown. The same pattern repeats for each sub quest below.
                    Quest q = QuestManager.Instance.GetQuest("arcanum_secret_1_201");
                    if (q != null)
                    {
                        q.Failed = false;
                        q.Completed = false;
                        q.Active = false;
                        q.show = false;
                    }
                }

                Script.quest.setQuestStateNoMessage("arcanum_secret_sub_1", 1); 
                if (QuestManager.Instance)
                {
                    Quest q = QuestManager.Instance.GetQuest("arcanum_secret_sub_1");
                    if (q != null)
                    {
                        q.Failed = false;
                        q.Completed = false;
                        q.Active = false;
                        q.show = false;
                    }
                }

                Script.quest.setQuestStateNoMessage("arcanum_secret_sub_2", 1); 
                if (QuestManager.Instance)
                {
                    Quest q = QuestManager.Instance.GetQuest("arcanum_secret_sub_2");
                    if (q != null)
                    {
                        q.Failed = false;
                        q.Completed = false;
                        q.Active = false;
                        q.show = false;
                    }
                }

                Script.quest.setQuestStateNoMessage("arcanum_secret_sub_3", 1); 
                if (QuestManager.Instance)
                {
                    Quest q = QuestManager.Instance.GetQuest("arcanum_secret_sub_3");
                    if (q != null)
                    {
                        q.Failed = false;
                        q.Completed = false;
                        q.Active = false;
                        q.show = false;
                    }
                }

                Script.quest.setQuestStateNoMessage("arcanum_secret_sub_4", 1);
                if (QuestManager.Instance)
                {
                    Quest q = QuestManager.Instance.GetQuest("arcanum_secret_sub_4");
                    if (q != null)
                    {
                        q.Failed = false;
                        q.Completed = false;
                        q.Active = false;
                        q.show = false;
                    }
                }

                // Helper flags are set to 1, while the counter and the lever index go to 0.
                Script.quest.setQuestHelperState("dlc_arc_generator_room_opened", 1);

                Script.quest.setQuestHelperState("dlc_arc_chromaton_table", 1);
                Script.quest.setQuestHelperState("dlc_arc_chromaton_counter", 0);
                Script.quest.setQuestHelperState("dlc_arc_lever_puzzle_index", 0);

                Script.quest.setQuestHelperState("dlc_arc_wraith_st_init", 1);
                Script.quest.setQuestHelperState("dlc_arc_wraith_bg_init", 1);
                Script.quest.setQuestHelperState("dlc_arc_wraith_h_init", 1);

                Script.quest.setQuestHelperState("dlc_arc_legs_placed", 1);
                Script.quest.setQuestHelperState("dlc_arc_arms_placed", 1);
                Script.quest.setQuestHelperState("dlc_arc_torso_placed", 1);
                Script.quest.setQuestHelperState("dlc_arc_head_placed", 1);
                Script.quest.setQuestHelperState("dlc_arc_legs_picked", 1);
                Script.quest.setQuestHelperState("dlc_arc_arms_picked", 1);
                Script.quest.setQuestHelperState("dlc_arc_torso_picked", 1);
                Script.quest.setQuestHelperState("dlc_arc_head_picked", 1);
                Script.quest.setQuestHelperState("dlc_arc_fuse_placed", 1);

                // Each item is removed only if held, and just one unit of it.
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_arms")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_arms", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_head")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_head", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_heart")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_heart", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_heart_blue")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_heart_blue", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_heart_green")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_heart_green", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_heart_red")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_heart_red", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_heart_yellow")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_heart_yellow", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_legs")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_legs", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_chromaton_torso")) { ScriptShadows.remove_item("special_dlc_arc_chromaton_torso", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_generator_key")) { ScriptShadows.remove_item("special_dlc_arc_generator_key", 1); }
                if (ScriptShadows.has_item("special_dlc_arc_fuse")) { ScriptShadows.remove_item("special_dlc_arc_fuse", 1); }

                // Books are removed without first checking whether they are present.
                GameStats.RemoveBook("note_dlc_arc_01");
                GameStats.RemoveBook("book_dlc_arc_01");
                GameStats.RemoveBook("book_dlc_arc_02");
                GameStats.RemoveBook("book_dlc_arc_03");

                GameStats.RemoveBook("note_dlc_arc_blue");
                GameStats.RemoveBook("note_dlc_arc_green");
                GameStats.RemoveBook("note_dlc_arc_red");
                GameStats.RemoveBook("note_dlc_arc_yellow");
            }
        }
        // END DLC_ARCANUM

        // DLC_NECROPOLIS
        if (DLCManager.IsDLCAvailable("dlc_necropolis"))
        {
            // The curse is applied after 0.5 seconds when the quest state is strictly between 3
            // and 13. For example, state 5 applies it, while states 3 and 13 do not. The further
            // 1.5-second wait matches the arcanum branch's 2 seconds before the quest is raised.
            yield return new WaitForSeconds(0.5f);
            if (Script.quest.getQuestState("necrophage_curse_4_201") > 3 && Script.quest.getQuestState("necrophage_curse_4_201") < 13)
            {
                DLCnecroApplyCurse();
            }
            yield return new WaitForSeconds(1.5f);

            if (Script.quest.getQuestState("necrophage_curse_4_201") < 2)
                Script.quest.setQuestState("necrophage_curse_4_201", 2);
        }
        else
        {
            if (Script.quest.getQuestState("necrophage_curse_4_201") >= 2)
            {
                if (Scenes.GetCurrentSceneName() == "dlc_necropolis")
                {
                    // Chapter 6 returns to a different Kyallisar level than the other chapters do.
                    if (Script.quest.getQuestHelperState("currentchapter") != 6)
                    {
                        ScriptShadows.load_level("ch4_kyallisar", "ch4_kya_travelpoint_necro_flag", true);
                    }
                    else
                    {
                        ScriptShadows.load_level("ch6_kyallisar_des", "ch6_kya_travelpoint_necro_flag", true);
                    }
                    yield break;
                }

                Script.quest.setQuestStateNoMessage("necrophage_curse_4_201", 1); // RESET QUESTS
                if (VikingSerialization.gameSave != null && VikingSerialization.gameSave.sceneBlock != null)
                {
                    VikingSerialization.gameSave.sceneBlock.RemoveScene("dlc_necropolis", SceneManager.GetActiveScene().name);
                }
                if (QuestManager.Instance)
                {
                    Quest q = QuestManager.Instance.GetQuest("necrophage_curse_4_201");
                    if (q != null)
                    {
                        q.Failed = false;
                        q.Completed = false;
                        q.Active = false;
                        q.show = false;
                    }
                }

                Script.quest.setQuestHelperState("dlc_necro_puzzle_done", 1);
                Script.quest.setQuestHelperState("dlc_necro_puzzle_ready", 1);
                Script.quest.setQuestHelperState("dlc_necro_seal_counter", 0);

                Script.quest.setQuestHelperState("dlc_necro_outland_init", 1);
                Script.quest.setQuestHelperState("dlc_necro_kog_init", 1);
                Script.quest.setQuestHelperState("dlc_necro_it4_init", 1);
                Script.quest.setQuestHelperState("dlc_necro_duratyr_init", 1);

                Script.quest.setQuestHelperState("dlc_necro_seal_1_done", 1);
                Script.quest.setQuestHelperState("dlc_necro_seal_2_done", 1);
                Script.quest.setQuestHelperState("dlc_necro_seal_3_done", 1);
                Script.quest.setQuestHelperState("dlc_necro_seal_4_done", 1);

                if (ScriptShadows.has_item("special_dlc_necro_seal_01")) { ScriptShadows.remove_item("special_dlc_necro_seal_01", 1); }
                if (ScriptShadows.has_item("special_dlc_necro_seal_02")) { ScriptShadows.remove_item("special_dlc_necro_seal_02", 1); }
                if (ScriptShadows.has_item("special_dlc_necro_seal_03")) { ScriptShadows.remove_item("special_dlc_necro_seal_03", 1); }
                if (ScriptShadows.has_item("special_dlc_necro_seal_04")) { ScriptShadows.remove_item("special_dlc_necro_seal_04", 1); }

                GameStats.RemoveBook("note_dlc_necro_01");
                GameStats.RemoveBook("book_dlc_necro_01");
            }
        }
        // END DLC_NECROPOLIS
    }

    /// <summary>
    /// Queues a cast of the game's curse skill on the dream player, passing null as the first
    /// argument. It does so only when both the player and the skill exist.
    /// </summary>
    public void DLCnecroApplyCurse()
    {
        if (Game.dreamPlayer && Game.Instance.dlcCurseSkill)
        {
            Game.dreamPlayer.EnqueueCast(null, Game.Instance.dlcCurseSkill);
        }
    }

    /// <summary>
    /// Lifts the curse through the skill's static instance. Nothing happens if no instance exists.
    /// </summary>
    public void DLCnecroRemoveCurse()
    {
        if (dlc_necro_curse_skill.Instance != null)
        {
            dlc_necro_curse_skill.Instance.RemoveCurse();
        }
    }
}
