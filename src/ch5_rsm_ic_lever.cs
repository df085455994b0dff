/*
 * When pulled, the lever sets ch5icegate to IN_PROGRESS and disables itself. It plays its down
 * animation, opens the gate after 1 second and enables the travel point after 4 seconds. The map
 * script reads the same helper on load to restore the lever and travel point.
 */
using UnityEngine;

public class ch5_rsm_ic_lever : ObjectScript
{
    public override void OnHit(float damage)
    {
        // Empty
    }

    public override void OnDeath()
    {
        // Empty
    }

    public override void OnInteract()
    {
        // This state check keeps the lever from firing twice, even after a reload.
        if (Script.quest.getQuestHelperState("ch5icegate") != (int)Quest.QuestHelperState.IN_PROGRESS)
        {
            Script.quest.setQuestHelperState("ch5icegate", (int)Quest.QuestHelperState.IN_PROGRESS);
            Script.obj.makeInteractable("ch5_rsm_ic_lever", false);

            // Start Animation
            GetComponent<ObjectAnimator>().PlayAnimation("down", true);

            // The gate opens at 1 s and the travel point appears at 4 s, both counted from the
            // pull.
            Script.CallWithDelay(1, OpenGate);
            Script.CallWithDelay(4, EnableTravelpoint);
        }
    }

    public static void OpenGate()
    {
        Script.playHelperAnimation("ch5_rsm_ic_gate", "open"); // Play opening animation
        Script.fx.spawnFX("fx_ic_gate_open_spawner", "ic_gate_fx_helper", false); // Play opening fx
    }

    public static void EnableTravelpoint()
    {
        Script.actor.enableActor(true, "ch5_rsm_travelpoint_ic");
    }
}
