/// <summary>
/// Shows a random chant popup over "ch3_dur_krek", rate-limited by quest helper
/// "ch3_krekchanttimer": only state 1 allows a popup, which sets it to 2 and schedules static
/// ResetChant 3 s later to restore 1. Branches match 1, 2 or 3 from random(1, 3). Any other value
/// shows nothing but still starts the cooldown.
/// </summary>
public class ch3_dur_krek7 : ActorScript
{
    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("ch3_krekchanttimer") == 1)
        {
            int chantLineIndex = ScriptShadows.random(1, 3);
            if (chantLineIndex == 1)
            {
                ScriptShadows.add_actor_popup("ch3_dur_krek", "#1023", 2f);
            }
            else if (chantLineIndex == 2)
            {
                ScriptShadows.add_actor_popup("ch3_dur_krek", "#1024", 2f);
            }
            else if (chantLineIndex == 3)
            {
                ScriptShadows.add_actor_popup("ch3_dur_krek", "#1025", 2f);
            }
            Script.quest.setQuestHelperState("ch3_krekchanttimer", 2);
            ScriptShadows.wait(3f, "ch3_dur_krek7", "ResetChant");
        }
    }

    public static void ResetChant()
    {
        Script.quest.setQuestHelperState("ch3_krekchanttimer", 1);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
