/// <summary>
/// Start runs base setup, then OnEnter (map_entering with "#2525", "travel_check" set to 8), then
/// DLC, and then restores the scene from quest values. Both windgears are made non-interactable
/// when "main3_8" is outside 6 to 8, and "ch3_dur_krek" is disabled once "ch3_conclavekrek" is 2.
/// Each windgear whose activate helper is 1 gets its lava splash respawned, skipped if the spawner,
/// its fx or the side helper is missing. DLC, guarded by "dlc_necro_duratyr_init", spawns each
/// absent or dead werewolf once when "necrophage_curse_4_201" is 7, pairing them as mutual owners
/// only if both spawned. Without "dlc_necropolis" it removes living ones. Picking seal 04 advances
/// that quest to 8.
/// </summary>
public class ch3_duratyr_mapscript : MapScript
{
    public override void Start()
    {
        base.Start();
        ch3_duratyr_mapscript.OnEnter();
        this.DLC();
        if (Script.quest.getQuestState("main3_8") < 6 || Script.quest.getQuestState("main3_8") > 8)
        {
            Script.obj.makeInteractable("ch3_dur_windgear_l", false);
            Script.obj.makeInteractable("ch3_dur_windgear_r", false);
        }
        if (Script.quest.getQuestHelperState("ch3_conclavekrek") == 2)
        {
            Script.actor.enableActor(false, "ch3_dur_krek");
        }
        if (Script.quest.getQuestHelperState("ch3_dur_windgear_l_activate") == 1)
        {
            FxSpawner fxSpawner = Script.getHelper("fx_lava_spash_barrier_spawner") as FxSpawner;
            Helper helper = Script.getHelper("ch3_dur_windgear_l_fx_helper");
            if (fxSpawner != null && helper != null && fxSpawner.fx != null)
            {
                FX.Spawn(fxSpawner.fx, helper.transform, "fx_lava_flowsplash_barrier_l", true, false);
            }
        }
        if (Script.quest.getQuestHelperState("ch3_dur_windgear_r_activate") == 1)
        {
            FxSpawner fxSpawner2 = Script.getHelper("fx_lava_spash_barrier_spawner") as FxSpawner;
            Helper helper2 = Script.getHelper("ch3_dur_windgear_r_fx_helper");
            if (fxSpawner2 != null && helper2 != null && fxSpawner2.fx != null)
            {
                FX.Spawn(fxSpawner2.fx, helper2.transform, "fx_lava_flowsplash_barrier_r", true, false);
            }
        }
        Script.quest.setQuestHelperState("ch2emptythole", 2);
    }

    public void DLC()
    {
        if (DLCManager.IsDLCAvailable("dlc_necropolis"))
        {
            if (Script.quest.getQuestState("necrophage_curse_4_201") == 7 && Script.quest.getQuestHelperState("dlc_necro_duratyr_init") != 2)
            {
                Script.quest.setQuestHelperState("dlc_necro_duratyr_init", 2);
                Actor actor = Script.actor.getActor("dlc_necro_werewolf");
                AIController value = null;
                if (actor == null || (actor && actor.isDead))
                {
                    value = (Script.actor.spawner.spawn("dlc_necro_werewolf_helper", "dlc_werewolf_berserker_spawner", "dlc_necro_werewolf", 4, -1) as AIController);
                }
                actor = Script.actor.getActor("dlc_necro_werewolf_dream");
                AIController value2 = null;
                if (actor == null || (actor && actor.isDead))
                {
                    value2 = (Script.actor.spawner.spawn("dlc_necro_werewolf_helper", "dlc_werewolf_berserker_dream_spawner", "dlc_necro_werewolf_dream", 4, -1) as AIController);
                }
                if (value != null && value2 != null)
                {
                    value.SetOwner(value2, AIController.OwnerType.WEREWOLF);
                    value2.SetOwner(value, AIController.OwnerType.WEREWOLF);
                    value.isMaster = true;
                }
            }
        }
        else
        {
            Actor actor2 = Script.actor.getActor("dlc_necro_werewolf");
            if (actor2 && !actor2.isDead)
            {
                actor2.RemoveFromScene();
            }
            actor2 = Script.actor.getActor("dlc_necro_werewolf_dream");
            if (actor2 && !actor2.isDead)
            {
                actor2.RemoveFromScene();
            }
        }
    }

    public static void OnEnter()
    {
        ScriptShadows.map_entering("#2525");
        Script.quest.setQuestHelperState("travel_check", 8);
    }

    public override void OnPickItem(string name)
    {
        base.OnPickItem(name);
        if (DLCManager.IsDLCAvailable("dlc_necropolis") && name == "special_dlc_necro_seal_04")
        {
            Script.quest.setQuestState("necrophage_curse_4_201", 8);
            Script.quest.setQuestHelperState("dlc_necro_seal_4_done", 2);
        }
    }
}
