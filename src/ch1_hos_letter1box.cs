/*
 * Interacting gives the player the letter note and hides the letter object. It then queues a
 * high-priority popup for each enabled hero, with one text id per hero.
 */
using UnityEngine;

public class ch1_hos_letter1box : ObjectScript {

    public override void OnInteract ()
    {
        Script.actor.addPlayerItem("note_jiishaletter1");
        Script.actor.enableObjects( false, "ch1_hos_jiishaletter1");
        // The three checks are independent, so with several heroes enabled each of their popups is
        // queued.
        if(Script.player.isPlayerEnabled("Kalig"))
        	ScriptShadows.add_player_popup("#4251", 2, VoiceoverManager.Priority.High, null, true);
        if(Script.player.isPlayerEnabled("eria"))
        	ScriptShadows.add_player_popup("#4252", 2, VoiceoverManager.Priority.High, null, true);           
        if(Script.player.isPlayerEnabled("archer"))
        	ScriptShadows.add_player_popup("#4253", 2, VoiceoverManager.Priority.High, null, true);   
    }

    public override void OnHit(float damage){}
    public override void OnDeath(){}
}
