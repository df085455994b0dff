/*
 * On map load this hides falon_soul, runs the shared OnEnter setup and reveals the map. OnEnter
 * plays the common music and sets travel_check to 10. Once main4_7 is past state 4, it also
 * enables fourteen named map players. Picking up special_protectorseal while main4_7 is exactly 5
 * advances that quest to 6.
 */
using UnityEngine;

public class ch4_house_malfagon_mapscript : MapScript
{
    public override void Start()
    {
        base.Start();
        Script.actor.enableActor(false, "falon_soul");

        OnEnter();
        Script.RevealMap();

    }

    /// <summary>
    /// Because this is public and static and reads only quest state, other code can repeat the
    /// entry setup without a map instance.
    /// </summary>
    public static void OnEnter()
    {
        MusicPlayer.Play("common");
        Script.quest.setQuestHelperState("travel_check", 10);
        if (Script.quest.getQuestState("main4_7") > 4)
        {
            ScriptShadows.enable_map_player("kalig_meta");
            ScriptShadows.enable_map_player("evia_meta");
            ScriptShadows.enable_map_player("zaar_meta");
            ScriptShadows.enable_map_player("ishkai_meta");
            ScriptShadows.enable_map_player("ironclad_meta");
            ScriptShadows.enable_map_player("sebekan_meta");
            ScriptShadows.enable_map_player("woodman_meta");
            ScriptShadows.enable_map_player("wasp_meta");
            ScriptShadows.enable_map_player("darius_meta");
            ScriptShadows.enable_map_player("falon_meta");
            ScriptShadows.enable_map_player("draconite_meta");
            ScriptShadows.enable_map_player("shadowhand_meta");
            ScriptShadows.enable_map_player("necromancer_meta");
            ScriptShadows.enable_map_player("chromaton_meta");
        }
    }

    public override void OnPickItem(string name)
    {
        base.OnPickItem(name);
        if (name == "special_protectorseal" && Script.quest.getQuestState("main4_7") == 5)
        {
            Script.quest.setQuestState("main4_7", 6);
        }
    }
}
