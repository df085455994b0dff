/*
 * Rebuilds the cellar's state each time the map starts by reading quest and helper states and
 * setting the secret wall, the door, the travel point, the sleeping guard and the axe trap to
 * match. Picking up the iron key moves heirloom_side1_103 to 5, a value that later map starts
 * read.
 */
using UnityEngine;

public class ch1_fighter_guild_cellar_mapstart : MapScript
{
    #region Methods

    #region Public Methods

    public override void StartSetQuests()
    {
        base.StartSetQuests();
    }

    public override void Start()
    {
        base.Start();

        if(Script.quest.getQuestHelperState("ti_secret_animwall") == 2)
        {
            Script.playAnimator("ti_secret_animwall", "open");
        }

        // Any state above 5 unblocks the door. A state of 10 or more also passes the travel point
        // check below, so at 10 both blocks run.
        if(Script.quest.getQuestState("heirloom_side1_103") > 5)
        {
            Script.actor.setNavMeshObstacleEnabled("ti_door_kolizia", false);
            ScriptShadows.disable_interaction("ti_door_click");
        }

        if(Script.quest.getQuestState("heirloom_side1_103") >= 10)
        {
            Script.actor.setNavMeshObstacleEnabled("ti_travelpoint_obstacle", false);
            ScriptShadows.enable_interaction("ti_travelpoint_mainfightguild");
            ScriptShadows.disable_interaction("ti_swordbox");
        }
        else
        {
            ScriptShadows.disable_interaction("ti_travelpoint_mainfightguild");
        }

        if(Script.quest.getQuestHelperState("ti_key_dropped") == 1)
        {
            Script.actor.makeHostile("ti_sleepingguard", false);
        }

        if(Script.quest.getQuestHelperState("gos_axetrap") == 1)
        {
            Script.helper.setLoopAnimation("AxeTrap", true);
            Script.helper.playAnimation("AxeTrap", "attack");
            Script.fx.spawnFX("sfx_axe_trap_rotate_spawner", "AxeTrap", "sfx_axe_trap_rotate", false);
            // The axe trap's rotation sound is switched on only outside the dreamworld.
            Script.fx.enableFX(!Game.isDreamworld, "sfx_axe_trap_rotate");
        }
    }

    public override void OnPickItem(string name)
    {
        base.OnPickItem(name);

        if(name == "special_ironkey")
        {
            // A value of 5 does not pass the > 5 check in Start. The cellar door stays blocked on
            // reload until the quest moves past 5.
            Script.quest.setQuestState("heirloom_side1_103", 5);
        }
    }
    #endregion

    #endregion
}
