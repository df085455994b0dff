/// <summary>
/// Rebuilds the ziggurat map on load from persisted quest helper states. Start calls OnEnter and
/// then OnPostEnter. OnPostEnter toggles the dream travel point and its particle, and enables each
/// mirror-pair travel point and the sunstone chest only when its two mirrors hold the matching
/// states. It then plays the new-location bark once and finally asks each of the four mirrors to
/// pose its animator. The mirror fields are dereferenced without a check, so all four must be
/// assigned.
/// </summary>
public class ch3_zig_mapstart : MapScript
{
    public ch3_zig_mirror_e mirror_e;
    public ch3_zig_mirror_w mirror_w;
    public ch3_zig_mirror_n mirror_n;
    public ch3_zig_mirror_s mirror_s;

    public override void Start()
    {
        base.Start();
        OnEnter();
        OnPostEnter();
    }

    public void OnEnter()
    {
        ScriptShadows.map_entering("#2545");
        // Written on every entry, whatever value it held before.
        Script.quest.setQuestHelperState("travel_check", 8);
    }

    public void OnPostEnter()
    {
        if (Game.isDreamworld)
        {
            // Gate state 2 is written by the dream gate trigger; the same check and actions run
            // whether or not the player is in the dreamworld.
            if (Script.quest.getQuestHelperState("ch3_gateofdreams_open") == 2)
            {
                ScriptShadows.enable_interaction("ch3_zig_travelpoint_dream");
                ScriptShadows.start_particle("3309 PN_dreamworld_entrance_01");
                Script.quest.setQuestActive("main3_13", true);
            }
            else
            {
                ScriptShadows.disable_interaction("ch3_zig_travelpoint_dream");
                ScriptShadows.stop_particle("3309 PN_dreamworld_entrance_01");
            }
        }
        else
        {
            if (Script.quest.getQuestHelperState("ch3_gateofdreams_open") == 2)
            {
                ScriptShadows.enable_interaction("ch3_zig_travelpoint_dream");
                ScriptShadows.start_particle("3309 PN_dreamworld_entrance_01");
                Script.quest.setQuestActive("main3_13", true);
            }
            else
            {
                ScriptShadows.disable_interaction("ch3_zig_travelpoint_dream");
                ScriptShadows.stop_particle("3309 PN_dreamworld_entrance_01");
            }
        }

        // Anger needs south at 2 and west at 3. The mirror scripts use the same pairs (doubt east
        // 3 with south 3, fear north 2 with west 2, chest east 2 with north 3), so a reload
        // restores what the last rotation produced.
        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3)
        {
            ScriptShadows.enable_actor("ch3_zig_travelpoint_anger");
            Script.quest.setQuestActive("main3_13", true);
        }
        else
        {
            ScriptShadows.disable_actor("ch3_zig_travelpoint_anger");
        }

        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 3)
        {
            ScriptShadows.enable_actor("ch3_zig_travelpoint_doubt");
            Script.quest.setQuestActive("main3_13", true);
        }
        else
        {
            ScriptShadows.disable_actor("ch3_zig_travelpoint_doubt");
        }

        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2)
        {
            ScriptShadows.enable_actor("ch3_zig_travelpoint_fear");
            Script.quest.setQuestActive("main3_13", true);
        }
        else
        {
            ScriptShadows.disable_actor("ch3_zig_travelpoint_fear");
        }

        if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 3)
        {
            Script.enableHelper("special_sunstone_chest", true);
        }
        else
        {
            Script.enableHelper("special_sunstone_chest", false);
        }

        // State 1 plays the new-location bark once and moves to 2; every later entry, and any
        // other value, gets the revisit bark.
        if (Script.quest.getQuestHelperState("new_location_ziggurat") == 1)
        {
            Script.quest.setQuestHelperState("new_location_ziggurat", 2);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
        }
        else
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
        }
        // Posing runs last, after all quest checks. State 1 gives the 'awake' pose and 2 or 3 a
        // left or right pose; any other value leaves the animator untouched.
        mirror_e.InitialCheck();
        mirror_w.InitialCheck();
        mirror_n.InitialCheck();
        mirror_s.InitialCheck();
    }
}
