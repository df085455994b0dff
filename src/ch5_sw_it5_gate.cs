/*
 * Gate object whose first interaction only plays the entrance dialogue. Each later interaction
 * starts the opening sequence if the player holds special_bonekey1. OpenDoor runs as a coroutine:
 * it pans the camera, ramps the EmissionUpdater glow up, plays both gate animations and an effect,
 * and ramps the glow back down. It then enables the it5 travelpoint actor in place of this object
 * and raises side5_101 to at least 5.
 */
using UnityEngine;
using System.Collections;

public class ch5_sw_it5_gate : ObjectScript
{
    private bool m_interacted = false;

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        // The first press shows the dialogue even when the key is already held, so opening always
        // needs a second interaction.
        if (!m_interacted)
        {
            m_interacted = true;
            Script.dialogue.startDialogue("dialogue_it5_entrance", true, true);
        }
        else
        {
            if (ScriptShadows.has_item("special_bonekey1"))
            {
                Game.DoCoroutine(OpenDoor());
            }
        }
    }

    private IEnumerator OpenDoor()
    {
        yield return new WaitForSeconds(1f);

        Script.camera.cameraTransition("sw_it5_cam_helper", 1f, 5f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return new WaitForSeconds(0.5f);

        EmissionUpdater em = gameObject.GetComponent<EmissionUpdater>();

        // Without an EmissionUpdater, both glow steps and their waits are skipped. The sequence
        // then takes 1 + 0.5 + 3 = 4.5 s instead of 1 + 0.5 + 1.5 + 1.5 + 3 = 7.5 s.
        if (em)
        {
            em.ClearQueue();
            EmissionUpdaterAction action = new EmissionUpdaterAction();
            action.setParams(1.5f, EmissionUpdaterAction.ActionType.BASE_2_TARGET);
            em.AddAction(action);

            yield return new WaitForSeconds(1.5f);
        }

        Script.playHelperAnimation("it5_left_gate", "open");
        Script.playHelperAnimation("it5_right_gate", "open");
        Script.fx.spawnFX("fx_it5_gate_open_spawner", "sw_it5_fx_helper");

        if (em)
        {
            yield return new WaitForSeconds(1.5f);

            em.ClearQueue();
            EmissionUpdaterAction action = new EmissionUpdaterAction();
            action.setParams(1.4f, EmissionUpdaterAction.ActionType.TARGET_2_BASE);
            em.AddAction(action);
        }

        yield return new WaitForSeconds(3f);

        Script.actor.enableActor(true, "ch5_sw_travelpoint_it5");
        Script.actor.enableActor(false, m_object);

        // This only raises the quest: a state already at 5 or above is left as it is.
        if (Script.quest.getQuestState("side5_101") < 5)
        {
            Script.quest.setQuestState("side5_101", 5);
        }
    }
}
