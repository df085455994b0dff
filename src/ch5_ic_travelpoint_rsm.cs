/*
 * Travel point whose interaction loads ch5_red_smoke_mountain at the ch5_rsm_travelpoint_ic_flag
 * spot; while the ch5icegate helper state is not 2, the first interaction shows two player barks
 * instead.
 */
using UnityEngine;

public class ch5_ic_travelpoint_rsm : ObjectScript
{
    bool m_barked;

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("ch5icegate") != 2 && !m_barked) {
            // Once this is set, later interactions take the else branch and load the level,
            // whatever the gate state is.
            m_barked = true;
            Script.showBark(Game.player, 18910, 2f);
            Script.showBark(Game.player, 18911, 2f);
        } else {
            ScriptShadows.load_level("ch5_red_smoke_mountain", "ch5_rsm_travelpoint_ic_flag", true);
        }
    }
}
