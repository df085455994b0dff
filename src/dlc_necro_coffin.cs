/*
 * Curse cutscene started by interacting with the coffin. OnInteract hands CurseCutscene to
 * Game.DoCoroutine and returns at once. The coroutine moves the camera to the player, plays the
 * curse effect and raises the curse quest to 4. It then unlocks the four seal pillars, shows two
 * barks and asks the map script to apply the curse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//foot typename="dlc_necro_coffin" guid="cb890013-e8cf-4299-bab5-e33443dc2d91"
public class dlc_necro_coffin : ObjectScript
{
    public IEnumerator CurseCutscene()
    {
        Script.camera.cameraTransition(Game.player.gameObject, 1.0f, 2.0f, 1.0f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return new WaitForSeconds(1.5f);

        // Spawned 1.5 s into the camera transition.
        Script.fx.spawnFXOnActor("fx_necrophage_curse_spawner", Game.player, false);

        yield return new WaitForSeconds(0.5f);

        yield return CutsceneWait.WaitForSeconds(2.0f);

        // Raised only from below 4, so running the cutscene again never moves a later state back.
        if (Script.quest.getQuestState("necrophage_curse_4_201") < 4)
        {
            Script.quest.setQuestState("necrophage_curse_4_201", 4);
        }

        //enable the seal pillars
        Script.obj.makeInteractable("dlc_necro_seal_pillar_01", true);
        // The pillars' first interaction moves the quest to 5 and locks them all again.
        Script.obj.makeInteractable("dlc_necro_seal_pillar_02", true);
        Script.obj.makeInteractable("dlc_necro_seal_pillar_03", true);
        Script.obj.makeInteractable("dlc_necro_seal_pillar_04", true);

        Script.showBark(Game.player, 10791, 2f);
        Script.showBark(Game.player, 10990, 2f);

        // The curse is applied only after the quest and pillar updates above.
        Game.Instance.mapScript.DLCnecroApplyCurse();
        yield break;
    }

	//foot region="Object Script" begin
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract ()
	{
        Game.DoCoroutine(CurseCutscene());
	}
	//foot region="Object Script end"
	//foot region="Foot end"
}
