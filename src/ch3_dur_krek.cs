/*
 * Krek responds only after quest main3_8 passes state 3, and before that he shows bark 1001. With
 * Zaar active he starts dialogue_krek_conclave_start. With Zaar enabled and alive but not active,
 * he switches to Zaar and starts dialogue_krek, and otherwise nothing happens. OnCastEvent spawns
 * the ziggurat portal's opening effect at its point.
 */
using UnityEngine;

public class ch3_dur_krek : ActorScript
{
    public override void OnInteract() 
    {
        if (Script.quest.getQuestState("main3_8")>3)
        {
            if (ScriptShadows.is_player("zaar_meta"))
                ScriptShadows.start_dialogue("dialogue_krek_conclave_start", true);
            else
            if (ScriptShadows.is_player_enabled_alive("zaar_meta"))
            {
                ScriptShadows.switch_to_player("zaar_meta", false);
                ScriptShadows.start_dialogue("dialogue_krek", true);
            }
        }
        else
        {
            Script.showBark("ch3_dur_krek", 1001, 2f, VoiceoverManager.Priority.High);
        }
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
    public void OnCastEvent()
    {
        Script.fx.spawnFX("fx_ziggurat_portal_init_spawner", "ziggurat_portal_point", false);
    }
}
