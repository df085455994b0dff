/*
 * Rebuilds the lab map from saved quest and helper states each time the map starts. When the DLC
 * is missing, it sends the player back to the chemist lab and sets up nothing. Otherwise Start
 * sets the main quest to at least 2 and then brings each part of the lab in line with its state.
 * That covers the lightning puzzle, chromaton table, generator room, cutscene wraith, lesser
 * chromatons, golem lever, armour slots and golem rack. OnPickItem advances the main quest when
 * the generator key is taken and marks the head part as picked. The four static ReadyToPlace
 * properties tell whether a part has been picked but not yet placed.
 */
using UnityEngine;

public class dlc_arcanum_mapscript : MapScript
{
    public FollowingProjectile soulEatProjectile;

    public override void Start()
    {
        // if dlc is not active, load chem lab, do not setup quest states and return
        if (!DLCManager.IsDLCAvailable("dlc_arcanum"))
        {
            // Returns before base.Start, so none of the map setup below runs without the DLC.
            ScriptShadows.load_level("ch1_thole", "ht_travelpoint_arcanum_lab_flag", true);
            return;
        }

        //ensure the base started
        base.Start();

        // init state on quest (1)
        if (Script.quest.getQuestState("arcanum_secret_1_201") < 2)
        {
            // Entering the map lifts the main quest to at least 2. OnPickItem relies on that,
            // since it branches on states 2 and 3.
            Script.quest.setQuestState("arcanum_secret_1_201", 2);
        }
        // enable proper states on lightning module puzzle
        if (Script.quest.getQuestState("arcanum_secret_1_201") < 7)
        {
            // Below state 7 the six levers and the generator are all locked. Above 7 this block
            // leaves them as they already are.
            Script.obj.makeInteractable("dlc_arc_lightning_lever_01", false);
            Script.obj.makeInteractable("dlc_arc_lightning_lever_02", false);
            Script.obj.makeInteractable("dlc_arc_lightning_lever_03", false);
            Script.obj.makeInteractable("dlc_arc_lightning_lever_04", false);
            Script.obj.makeInteractable("dlc_arc_lightning_lever_05", false);
            Script.obj.makeInteractable("dlc_arc_lightning_lever_06", false);
            Script.obj.makeInteractable("dlc_arc_generator", false);
        }
        else if (Script.quest.getQuestState("arcanum_secret_1_201") == 7)
        {
            // At state 7 exactly one side of the puzzle opens. With the fuse placed (helper 2) the
            // six levers unlock. Without it the generator unlocks so the fuse can be placed. The
            // other side is not touched.
            if (Script.quest.getQuestHelperState("dlc_arc_fuse_placed") == 2) // fuse is in place
            {
                Script.obj.makeInteractable("dlc_arc_lightning_lever_01", true);
                Script.obj.makeInteractable("dlc_arc_lightning_lever_02", true);
                Script.obj.makeInteractable("dlc_arc_lightning_lever_03", true);
                Script.obj.makeInteractable("dlc_arc_lightning_lever_04", true);
                Script.obj.makeInteractable("dlc_arc_lightning_lever_05", true);
                Script.obj.makeInteractable("dlc_arc_lightning_lever_06", true);
            }
            else
            {
                Script.obj.makeInteractable("dlc_arc_generator", true);
            }
        }

        // change chromaton table state
        if (Script.quest.getQuestHelperState("dlc_arc_chromaton_table") != 3)
        {
            // Helper value 3 hides the heart. Every other value shows it, but it is only
            // interactable and beating at value 2. For example, 0 or 1 gives a visible heart that
            // cannot be used.
            Script.actor.enableActor(true, "dlc_arc_chromaton_heart");

            if (Script.quest.getQuestHelperState("dlc_arc_chromaton_table") == 2)
            {
                Script.obj.makeInteractable("dlc_arc_chromaton_heart", true);
                Script.fx.spawnFXOnActor("sfx_heart_beating_spawner", "dlc_arc_chromaton_heart", "fx_beating_chrom_heart", false);
            }
            else
            {
                Script.obj.makeInteractable("dlc_arc_chromaton_heart", false);
            }
        }
        else
        {
            Script.actor.enableActor(false, "dlc_arc_chromaton_heart");
        }

        // open generator room
        if (Script.quest.getQuestHelperState("dlc_arc_generator_room_opened") == 2)
        {
            // Helper 2 means the room is open: the nav mesh obstacle is removed so units can path
            // inside, and the doors stop being interactable. Any other value closes it again.
            Script.actor.setNavMeshObstacleEnabled("generator_room_obstacle", false);
            Script.obj.makeInteractable("dlc_arc_generator_doors", false);
        }
        else
        {
            Script.actor.setNavMeshObstacleEnabled("generator_room_obstacle", true);
            Script.obj.makeInteractable("dlc_arc_generator_doors", true);
        }

        // init cutscene wraith
        if (Script.quest.getQuestState("arcanum_secret_sub_4") > 1 && Script.quest.getQuestState("arcanum_secret_sub_4") < 4) // 2, 3
        {
            // Shown only while the fourth sub-quest is at 2 or 3, between its trigger and the
            // wraith's death. At 4 or above the actor's enabled state is left as it is.
            Script.actor.enableActor(true, "dlc_arc_wraith_04");
        }
        else if (Script.quest.getQuestState("arcanum_secret_sub_4") < 2) // 1
        {
            Script.actor.enableActor(false, "dlc_arc_wraith_04");
        }

        // init chromaton state
        InitChromatons();

        // activate chromatons start lever
        if (Script.quest.getQuestState("arcanum_secret_1_201") == 11)
        {
            // The golem lever is usable only at main quest state 11. Every other state locks it.
            Script.obj.makeInteractable("dlc_arc_chromaton_golem_lever", true);
        }
        else
        {
            Script.obj.makeInteractable("dlc_arc_chromaton_golem_lever", false);
        }

        // init arm parts
        if (Script.quest.getQuestHelperState("dlc_arc_legs_placed") == 2) // legs are in place
        {
            // Each armour slot helper shows only when its placed flag is exactly 2. The four
            // checks are independent, so any mix of placed parts is rebuilt correctly.
            Script.enableHelper("slot_boots", true);
        }
        else
        {
            Script.enableHelper("slot_boots", false);
        }
        if (Script.quest.getQuestHelperState("dlc_arc_head_placed") == 2) // head is in place
        {
            Script.enableHelper("slot_helm", true);
        }
        else
        {
            Script.enableHelper("slot_helm", false);
        }
        if (Script.quest.getQuestHelperState("dlc_arc_torso_placed") == 2) // torso is in place
        {
            Script.enableHelper("slot_body", true);
        }
        else
        {
            Script.enableHelper("slot_body", false);
        }
        if (Script.quest.getQuestHelperState("dlc_arc_arms_placed") == 2) // hands are in place
        {
            Script.enableHelper("slot_hands", true);
        }
        else
        {
            Script.enableHelper("slot_hands", false);
        }

        // init slot state
        if (legsReadyToPlace || torsoReadyToPlace || armsReadyToPlace || headReadyToPlace)
        {
            // The rack is interactable while at least one part has been picked but not placed. For
            // example, legs picked and placed with head picked but not placed still unlocks it,
            // because headReadyToPlace is true.
            Script.obj.makeInteractable("dlc_arc_chromaton_golem_rack", true);
        }
        else
        {
            Script.obj.makeInteractable("dlc_arc_chromaton_golem_rack", false);
        }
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
        // The generator key moves state 2 to 5 and state 3 to 4. Any other state is left
        // unchanged.
        if (name == "special_dlc_arc_generator_key")
        {
            if (Script.quest.getQuestState("arcanum_secret_1_201") == 2)
            {
                Script.quest.setQuestState("arcanum_secret_1_201", 5);
            }
            else if (Script.quest.getQuestState("arcanum_secret_1_201") == 3)
            {
                Script.quest.setQuestState("arcanum_secret_1_201", 4);
            }
        }

        if (name == "special_dlc_arc_head_part")
        {
            // The head is the only part whose picked flag is set in this file.
            Script.quest.setQuestHelperState("dlc_arc_head_picked", 2);
        }
    }

    public override void StartAfterTravel()
    {
        base.StartAfterTravel();
    }

    /// <summary>
    /// Each of the four sub-quests is handled the same way. At state 4 the lesser chromaton object
    /// becomes interactable, and below 4 it is locked. In both cases its actor is made
    /// untargettable. A state above 4 leaves both untouched. Wraith 4's death unlocks object 04
    /// directly, since this method runs only from Start.
    /// </summary>
    public static void InitChromatons()
    {
        // Follower 2
        if (Script.quest.getQuestState("arcanum_secret_sub_1") == 4) // scene completed
        {
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_01", true);
            Script.actor.makeTargettable("dlc_arc_lesser_chromaton_01", false);
        }
        else if (Script.quest.getQuestState("arcanum_secret_sub_1") < 4) // disable chrom object
        {
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_01", false);
            Script.actor.makeTargettable("dlc_arc_lesser_chromaton_01", false);
        }

        // Follower 1 (Quen)
        if (Script.quest.getQuestState("arcanum_secret_sub_2") == 4) // scene completed
        {
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_02", true);
            Script.actor.makeTargettable("dlc_arc_lesser_chromaton_02", false);
        }
        else if (Script.quest.getQuestState("arcanum_secret_sub_2") < 4) // disable chrom object
        {
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_02", false);
            Script.actor.makeTargettable("dlc_arc_lesser_chromaton_02", false);
        }

        // Follower 3
        if (Script.quest.getQuestState("arcanum_secret_sub_3") == 4) // scene completed
        {
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_03", true);
            Script.actor.makeTargettable("dlc_arc_lesser_chromaton_03", false);
        }
        else if (Script.quest.getQuestState("arcanum_secret_sub_3") < 4) // disable chrom object
        {
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_03", false);
            Script.actor.makeTargettable("dlc_arc_lesser_chromaton_03", false);
        }

        // Follower 4
        if (Script.quest.getQuestState("arcanum_secret_sub_4") == 4) // scene completed
        {
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_04", true);
            Script.actor.makeTargettable("dlc_arc_lesser_chromaton_04", false);
        }
        else if (Script.quest.getQuestState("arcanum_secret_sub_4") < 4) // disable chrom object
        {
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_04", false);
            Script.actor.makeTargettable("dlc_arc_lesser_chromaton_04", false);
        }
    }

    public static bool legsReadyToPlace
    {
        get
        {
            // True only when the part was picked (helper 2) and not yet placed. For example,
            // picked 2 and placed 0 gives true, while picked 2 and placed 2 gives false. The other
            // three properties follow the same rule.
            return Script.quest.getQuestHelperState("dlc_arc_legs_picked") == 2 && Script.quest.getQuestHelperState("dlc_arc_legs_placed") != 2;
        }
    }

    public static bool armsReadyToPlace
    {
        get
        {
            return Script.quest.getQuestHelperState("dlc_arc_arms_picked") == 2 && Script.quest.getQuestHelperState("dlc_arc_arms_placed") != 2;
        }
    }

    public static bool torsoReadyToPlace
    {
        get
        {
            return Script.quest.getQuestHelperState("dlc_arc_torso_picked") == 2 && Script.quest.getQuestHelperState("dlc_arc_torso_placed") != 2;
        }
    }

    public static bool headReadyToPlace
    {
        get
        {
            return Script.quest.getQuestHelperState("dlc_arc_head_picked") == 2 && Script.quest.getQuestHelperState("dlc_arc_head_placed") != 2;
        }
    }
}
