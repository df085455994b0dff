/*
 * Sets up the map on load. The three fight barriers start switched off, and ch5_aknush starts
 * disabled until ch5_st_startbox reveals it. The trails and the later camp renegades are then set
 * from saved quest state.
 */
using UnityEngine;

public class ch5_sinter_tol_mapscript: MapScript
{
    public override void Start()
    {
        base.Start();
        Script.fx.enableFX(false, "fx_barrier_magic_sura_fight");
        Script.fx.enableFX(false, "fx_barrier_magic_aknush_fight");
        Script.fx.enableFX(false, "fx_barrier_magic_aknush_fight2");
        Script.actor.enableActor(false, "ch5_aknush");
        // State 1 means ch5_st_change_trail has not yet picked a trail, so all three trail helpers
        // are hidden and their obstacles enabled, leaving every trail blocked.
        if (Script.quest.getQuestHelperState("ch5_st_trail_choosen") == 1)
        {
            Script.actor.setNavMeshObstacleEnabled("sura_trail_1_obstacle", true);
            Script.actor.setNavMeshObstacleEnabled("sura_trail_2_obstacle", true);
            Script.actor.setNavMeshObstacleEnabled("sura_trail_3_obstacle", true);
            Game.Instance.GetHelper("sura_trail_1").gameObject.SetActive(false);
            Game.Instance.GetHelper("sura_trail_2").gameObject.SetActive(false);
            Game.Instance.GetHelper("sura_trail_3").gameObject.SetActive(false);
        }
        // Until side5_104 reaches state 4, camp renegades 05 to 09 are disabled and made
        // non-hostile.
        if (Script.quest.getQuestState("side5_104") < 4)
        {
            Script.actor.enableActor(false, "ch5_renegade_sura_camp_05");
            Script.actor.enableActor(false, "ch5_renegade_sura_camp_06");
            Script.actor.enableActor(false, "ch5_renegade_sura_camp_07");
            Script.actor.enableActor(false, "ch5_renegade_sura_camp_08");
            Script.actor.enableActor(false, "ch5_renegade_sura_camp_09");
            Script.actor.makeHostile("ch5_renegade_sura_camp_05", false);
            Script.actor.makeHostile("ch5_renegade_sura_camp_06", false);
            Script.actor.makeHostile("ch5_renegade_sura_camp_07", false);
            Script.actor.makeHostile("ch5_renegade_sura_camp_08", false);
            Script.actor.makeHostile("ch5_renegade_sura_camp_09", false);
        }
    }
}
