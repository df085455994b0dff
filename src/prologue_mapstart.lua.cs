using UnityEngine;

/// <summary>
/// Map script for the prologue area. Start runs OnEnter and OnPostEnter and then registers this
/// object with Game for world switches. OnPostEnter rebuilds obstacles and interaction from
/// main0_1, so a reload restores doors, wall, chest and bridge. OnPlayersReady, when
/// ch1startposition is 1, replaces the listed players with carissa and teleports her to
/// teleport_start. The world switch handlers move main0_1 through its switch steps and toggle the
/// bridge and oracle obstacles.
/// </summary>
public class prologue_mapstart : MapScript, brireto.ISwitchable {
    public prologue_mapstart() {
    }

    public override void Start() {
        base.Start();
        // Both steps run before registering, so the map is in the right state before any world
        // switch arrives.
        OnEnter();
        OnPostEnter();
        RegisterSwitchable();
    }

    public override void MapEnd() {
        base.MapEnd();
    }

    public override void OnSaveDataLoaded() {

    }

    public override void OnPickItem(string name) {
        base.OnPickItem(name);
    }

    public override void OnPlayersReady() {
        base.OnPlayersReady();
        // Setting the helper to 2 at the end makes this block run once.
        if (Script.quest.getQuestHelperState("ch1startposition") == 1) {
            ScriptShadows.disable_player("Kalig");
            ScriptShadows.disable_player("archer");
            ScriptShadows.disable_player("eria");
            ScriptShadows.disable_player("ishkai");

            ScriptShadows.unlearn_player("Kalig");
            ScriptShadows.unlearn_player("archer");
            ScriptShadows.unlearn_player("eria");
            ScriptShadows.unlearn_player("ishkai");

            ScriptShadows.learn_player("carissa");
            ScriptShadows.enable_player("carissa", false);
            ScriptShadows.set_player("carissa");
            ScriptShadows.disable_player("spirit");
            ScriptShadows.unlearn_player("spirit");
            ScriptShadows.teleport_player("teleport_start");
            Script.quest.setQuestHelperState("ch1startposition", 2);
        }
    }

    public static void OnEnter() {
        // main0_1 above 1 means the opening dialogue's End step has run. The map name it showed is
        // shown again here.
        if (Script.quest.getQuestState("main0_1") > 1) {
            ScriptShadows.map_entering("#2538");
        }
    }

    public static void OnPostEnter() {
        if (Script.quest.getQuestState("main0_1") < 4) {
            ScriptShadows.create_obstacle("pr_rsm_door01_kolizia");
        } else {
            ScriptShadows.remove_obstacle("pr_rsm_door01_kolizia");
        }


        // The wall is interactive only at exactly state 7 with pr_rsm_wall01_broken at 1. For
        // example, state 5 disables it, and so does state 7 with the helper at 2.
        if (Script.quest.getQuestState("main0_1") < 7) {
            ScriptShadows.disable_interaction("pr_rsm_wall01");
        } else if (Script.quest.getQuestState("main0_1") > 7) {
            ScriptShadows.disable_interaction("pr_rsm_wall01");
        } else if (Script.quest.getQuestHelperState("pr_rsm_wall01_broken") == 1) {
            ScriptShadows.enable_interaction("pr_rsm_wall01");
        } else {
            ScriptShadows.disable_interaction("pr_rsm_wall01");
        }

        // The chest follows the same rule, using pr_rsm_chest01_open. Opening it sets state 11,
        // which then keeps it disabled.
        if (Script.quest.getQuestState("main0_1") < 7) {
            ScriptShadows.disable_interaction("pr_rsm_chest01");
        } else if (Script.quest.getQuestState("main0_1") > 7) {
            ScriptShadows.disable_interaction("pr_rsm_chest01");
        } else if (Script.quest.getQuestHelperState("pr_rsm_chest01_open") == 1) {
            ScriptShadows.enable_interaction("pr_rsm_chest01");
        } else {
            ScriptShadows.disable_interaction("pr_rsm_chest01");
        }

        // The thresholds match the scripts that open each way: door01 at 4, the wall at 7 and
        // door02 at 12.
        if (Script.quest.getQuestState("main0_1") < 7) {
            ScriptShadows.create_obstacle("pr_rsm_wall01_kolizia");
        } else {
            ScriptShadows.remove_obstacle("pr_rsm_wall01_kolizia");
        }


        if (Script.quest.getQuestState("main0_1") < 12) {
            ScriptShadows.create_obstacle("pr_rsm_door02_kolizia");
        } else {
            ScriptShadows.remove_obstacle("pr_rsm_door02_kolizia");
        }

        // The bridge is open only at state 19 or more and only in the dream world. Any other case
        // blocks it.
        if (Script.quest.getQuestState("main0_1") > 18) {
            if (ScriptShadows.is_dreamworld()) {
                ScriptShadows.remove_obstacle("pr_rsm_bridge_kolizia");
            } else {
                ScriptShadows.create_obstacle("pr_rsm_bridge_kolizia");
            }
        } else {
            ScriptShadows.create_obstacle("pr_rsm_bridge_kolizia");
        }

        // The oracle obstacle exists only in the dream world, matching the two switch handlers.
        if (!ScriptShadows.is_dreamworld()) {
            ScriptShadows.remove_obstacle("pr_rsm_oracle_kolizia");
        } else {
            ScriptShadows.create_obstacle("pr_rsm_oracle_kolizia");
        }

    }

    public void SwitchToRealworld() {
        // State 15, which the demon deaths set in the dream world, becomes its real-world step 16.
        if (Script.quest.getQuestState("main0_1") == 15) {
            Script.quest.setQuestState("main0_1", 16);
        }


        // From state 19 on, the bridge and its dream floor are closed off in the real world.
        if (Script.quest.getQuestState("main0_1") > 18) {
            ScriptShadows.create_obstacle("pr_rsm_bridge_kolizia");
            ScriptShadows.hide_object("900 dream_floor_a_w");
        }
        ScriptShadows.remove_obstacle("pr_rsm_oracle_kolizia");
    }

    public void SwitchToDreamworld() {
        // State 13, set by pr_rsm_quest13, moves to 14 on the first switch into the dream world.
        if (Script.quest.getQuestState("main0_1") == 13) {
            Script.quest.setQuestState("main0_1", 14);
        }

        if (Script.quest.getQuestState("main0_1") > 18) {
            ScriptShadows.remove_obstacle("pr_rsm_bridge_kolizia");
            ScriptShadows.show_object("900 dream_floor_a_w");
        }
        ScriptShadows.create_obstacle("pr_rsm_oracle_kolizia");
    }


    public void RegisterSwitchable() {
        // Registration is skipped when no Game instance exists.
        if (Game.Instance != null) {
            Game.Instance._AddSwitchableObject(this);
        }
    }

    public void RemoveSwitchable() {
        if (Game.Instance != null) {
            Game.Instance._RemoveSwitchableObject(this);
        }
    }


    public WorldType switcher {
        get {
            // BOTH makes this object receive switches to both worlds.
            return WorldType.BOTH;
        }
    }
}
