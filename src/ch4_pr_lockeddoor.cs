/*
 * Plays the locked bark on interaction at most once every four seconds, using the
 * pr_rsm_imptombbark helper state as a gate.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_pr_lockeddoor : ObjectScript
{
    public static void Reset()
    {
        Script.quest.setQuestHelperState("pr_rsm_imptombbark", 1);
    }

    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
    override public void OnInteract()
    {
        // State 1 allows the bark. It is set to 2 at once, and Reset, called by name after 4
        // seconds, puts it back to 1.
        if (Script.quest.getQuestHelperState("pr_rsm_imptombbark") == 1)
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);

            Script.quest.setQuestHelperState("pr_rsm_imptombbark", 2);

            ScriptShadows.wait(4.0f, "ch4_pr_lockeddoor", "Reset");
        }
    }
}
