/*
 * Portal to the necromancer boss area. Interaction locks the controls and fades to black. The fade
 * callbacks branch on curse quest state 13. Below 13, FadeIn sends the player to the boss area and
 * FadeOut starts BossfightStart. From 13 on, FadeIn goes to the back-portal helper and FadeOut
 * just gives the controls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//foot typename="dlc_necro_travelpoint_puzzle_portal" guid="1405203b-fae8-4830-bea5-a645e1b631e8"
public class dlc_necro_travelpoint_puzzle_portal : ObjectScript
{
	//foot region="Foot" begin
	//foot region="Object Script" begin
	public override void OnInteract ()
	{
        ScriptShadows.disable_controls();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, FadeIn, FadeOut);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
    //------------------------------------------
    public void FadeIn()
    {
        // openPortal leaves the quest at 11 and BossfightStart sets 12, so both are below 13 and
        // lead to the boss area.
        if (Script.quest.getQuestState("necrophage_curse_4_201") < 13)
        {
            Script.actor.actorTeleport(Game.player, "travelpoint_boss_area");
        }
        else
        {
            Script.actor.actorTeleport(Game.player, "dlc_necro_back_portal_helper");
        }
    }

    public void FadeOut()
    {
        // Controls stay locked here and are given back at the end of BossfightStart.
        if (Script.quest.getQuestState("necrophage_curse_4_201") < 13) //first usage: bossfight ready --> bossfight start
        {
            Game.DoCoroutine(BossfightStart());
        }
        else
        {
            ScriptShadows.enable_controls();
        }
    }

    /// <summary>
    /// Saving is disabled and the way back is hidden before the boss appears. The boss is enabled
    /// non-hostile and faded in, then after 2.5 s it turns hostile, the quest becomes 12, the
    /// controls return and the boss music starts.
    /// </summary>
    public IEnumerator BossfightStart()
    {
        ScriptShadows.disable_save();
        Script.actor.enableActor(false, "dlc_necro_travelpoint_puzzle_back_portal");

        yield return new WaitForSeconds(1);

        Script.actor.enableActor(true, "dlc_necromancer_enemy");
        Script.actor.makeHostile("dlc_necromancer_enemy", false);
        Script.actor.fadeIn("dlc_necromancer_enemy", 0.7f);

        Script.camera.cameraPin("bf_camera_pin", 50f, 0.6f, 0f, 0.3f);
        Script.camera.cameraSetOtherFollower(Script.actor.getActor("dlc_necromancer_enemy").gameObject);
        Script.actor.getActor("dlc_necromancer_enemy").GetComponent<dlc_necromancer_enemy>().StartBossfight();

        Script.actor.actorTeleport("dlc_necromancer_enemy", "bf_teleport_A");
        Script.camera.set_shake_enabled(false);

        yield return new WaitForSeconds(2.5f);

        Script.actor.makeHostile("dlc_necromancer_enemy", true);
        Script.quest.setQuestState("necrophage_curse_4_201", 12);
        ScriptShadows.enable_controls();
        MusicPlayer.Play("bossfight_necro");
    }
    //------------------------------------------
}
