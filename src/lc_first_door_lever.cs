/*
 * Pulling the lever releases a boulder that rolls into a switch, opens the boulder door and clears
 * the spider wall, with camera moves along the way. OnInteract gates this on lc_spiderwall_destroy
 * and starts BoulderRelease, which times the effects and ends with an autosave.
 */
using UnityEngine;
using System.Collections;
public class lc_first_door_lever : ObjectScript {
        /// <summary>
        /// Holds the rolling effect between its spawn and its fade-out.
        /// </summary>
        private FX m_rollFX;
        
        public lc_first_door_lever(){}
        public override void OnHit(float damage) {
        }
        public override void OnDeath() {
        }
        public override void OnInteract() {
    // State 1 is required and 2 is written at once, and the lever is made non-interactable, so the
    // sequence runs once.
    if (Script.quest.getQuestHelperState("lc_spiderwall_destroy") == 1)
    {
	    Script.quest.setQuestHelperState("lc_spiderwall_destroy", 2);
	    this.GetComponent<ObjectAnimator>().PlayAnimation("pullpush",true);
	    Script.camera.cameraTransition("boulder_01", 1.0f, 7.0f, 1.0f, 1.0f, true, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
	    Script.obj.makeInteractable(this.m_object, false);
	    Game.DoCoroutine(this.BoulderRelease());
    }
}
        /// <summary>
        /// Timeline: the boulder rolls at 1 s and the switch effect plays at 4.5 s. The roll fades
        /// and the impact plays at 5 s, and the door opens at 5.5 s. The camera moves and the
        /// spider wall obstacle goes at 6 s, the quest is checked at 8 s and the autosave runs at
        /// 10 s.
        /// </summary>
        public IEnumerator BoulderRelease(){
            yield return new WaitForSeconds(1.0f);
	        Script.playHelperAnimation("boulder_01", "go");
	        this.m_rollFX = Script.fx.spawnFX("boulderRollShortFx_spawner", "boulder_01", true);
            yield return new WaitForSeconds(3.5f);
	        Script.fx.spawnFX("boulderActivatingSwitchFx_spawner", "boulder_01", false);
            yield return new WaitForSeconds(0.5f);
	        // The fade is skipped when spawnFX returned no effect.
	        if (this.m_rollFX != null)
	        {
	            this.m_rollFX.FadeOut(FX.ComponentMask.All, 3.0f);
	        }
	        Script.fx.spawnFX("boulderCollideFx_spawner", "boulder_1_impact_point", false);
            yield return new WaitForSeconds (0.5f);
	        Script.playHelperAnimation("boulder_door_1", "open");
	        Script.fx.spawnFX("fx_door2_open_spawner", "boulder_door_1", false);
            yield return new WaitForSeconds(0.5f);
	        Script.camera.cameraTransition("lc_spiderwall_obstacle", 1.0f, 2.0f, 1.0f, 1.0f, true, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
	        Script.actor.setNavMeshObstacleEnabled("lc_spiderwall_obstacle", false);
            yield return new WaitForSeconds(2.0f);
	        // Raises main1_7 to 4 only from a lower stage.
	        if (Script.quest.getQuestState("main1_7") < 4)
	        {
	            Script.quest.setQuestState("main1_7", 4);
	        }
            yield return new WaitForSeconds(2.0f);
	        Script.autosave();
        }
}
