/*
 * Death handler for the medlar fight: when every AIController in archons is dead, it spawns end fx
 * on the player, shows barks 22125 and 22126, and starts RootsOpen. RootsOpen sets "side4_101" to
 * 7 and stops the riddlestone's teleport cycle. After 1 s it opens the "tay_jungle_root_anim" root
 * with fx and music. After 2 more seconds it lifts the "medlar_barrier" obstacle and re-enables
 * saving.
 */
using System.Collections;
using UnityEngine;

public class ch3_gl_medlar_enemy : ActorScript
{
    public override void OnDeath()
    {
        bool allArchonsDead = true;
        // An empty archons array counts as all archons dead.
        foreach (AIController aicontroller in this.archons)
        {
            if (!aicontroller.isDead)
            {
                allArchonsDead = false;
                break;
            }
        }
        if (allArchonsDead)
        {
            Script.fx.spawnFXOnActor("fx_archon_fight_end_spawner", Game.player, false);
            Script.showBark(Game.player, 22125, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 22126, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Game.DoCoroutine(this.RootsOpen());
        }
    }

    public IEnumerator RootsOpen()
    {
        Script.quest.setQuestState("side4_101", 7);
        (Script.actor.getActor("ch4_gl_riddlestone")).GetComponent<ch4_gl_riddlestone>().StopBossFight();
        yield return new WaitForSeconds(1f);
        Script.actor.setHelperAnimatorTrigger("tay_jungle_root_anim", "open");
        Script.fx.spawnFX("fx_root_opening_spawner", "tay_jungle_root_anim", false);
        MusicPlayer.Play("common");
        yield return new WaitForSeconds(2f);
        Script.actor.setNavMeshObstacleEnabled("medlar_barrier", false);
        ScriptShadows.enable_save();
        yield break;
    }

    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public AIController[] archons;
}
