/*
 * Sets up the ice caverns map from the stored quest state each time it starts. It shows or hides
 * travel points, actors and the Sahur treasure. When main5_4X is 2, it also moves that quest to 3
 * and plays a set of player barks. Every check reads saved quest values, so each load lays out the
 * map to match the stored progress.
 */
using UnityEngine;

public class ch5_ice_caverns_mapscript : MapScript
{
    override public void Start()
    {
        base.Start();
        ScriptShadows.map_entering("#2501");
        // The treasure stays non-interactable until the ic_sahur_completed helper reaches 2; once
        // it has, nothing here touches the treasure, so its scene default applies.
        if (Script.quest.getQuestHelperState("ic_sahur_completed") != 2) {
            Script.obj.makeInteractable("sahur_treasure", false);
        }

        if (Script.quest.getQuestState("main5_4X") == 2) {
            // Moving the quest to 3 before barking means the barks play on one entry only. The
            // third bark depends on the learned companion, with kalig_meta checked before
            // evia_meta.
            Script.quest.setQuestState("main5_4X", 3);
            Script.showBark(Game.player, 18900, 2f);

            Script.showBark(Game.player, 18901, 2f);
            if (ScriptShadows.is_learned_player("kalig_meta")) {
                Script.showBark(Game.player, 18902, 2f);
            } else if (ScriptShadows.is_learned_player("evia_meta")) {
                Script.showBark(Game.player, 18903, 2f);
            } else {
                Script.showBark(Game.player, 18904, 2f);
            }
        }
        // The travel point is interactable for main5_4X states 2 to 4. A state of 2 has just been
        // raised to 3 above, which is still inside that range.
        if (Script.quest.getQuestState("main5_4X") > 1 && Script.quest.getQuestState("main5_4X") < 5) {
            Script.obj.makeInteractable("ch5_ic_travelpoint_rsc", true);
        } else {
            Script.obj.makeInteractable("ch5_ic_travelpoint_rsc", false);
        }
        // The it7 travel point is disabled until side5_101 reaches 12, and also whenever that
        // quest has failed; otherwise the actor keeps its scene state.
        if(Script.quest.getQuestState("side5_101") < 12 || Script.quest.isQuestFailed("side5_101")) {
            Script.actor.enableActor(false, "ch5_ic_travelpoint_it7");
        }
        // hell_gate and the demon boss version of Aknush are switched off on every load, whatever
        // the quest state.
        Script.actor.fadeOut("hell_gate", 0.1f);
        Script.actor.enableActor(false, "hell_gate");
        if(Script.quest.getQuestState("side5_105") == 2) {
            Script.actor.enableActor(true, "ch5_aknush");
        }
        else {
            Script.actor.enableActor(false, "ch5_aknush");
        }
        Script.actor.enableActor(false, "ch5_aknush_demon_boss");

        if(Script.quest.getQuestHelperState("ch5bastionicegate") == 2) {
            Script.actor.enableActor(true, "ch5_ic_travelpoint_mb");
            Script.obj.makeInteractable("ch5_ic_travelpoint_mb", true);
        }else {
            Script.obj.makeInteractable("ch5_ic_travelpoint_mb", false);
            Script.actor.enableActor(false, "ch5_ic_travelpoint_mb");
        }

        MusicPlayer.Play("common");
    }
}
