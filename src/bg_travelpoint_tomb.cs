/*
 * Door to ch1_imperial_tomb_I that opens only for the enabled eria character with main1_4B past 1.
 * At 5 or above it loads the level, and at 2 to 4 it starts a dialogue instead. In every other
 * case a locked sound plays, followed a second later by a locked bark.
 */
using System.Collections;

using UnityEngine;

public class bg_travelpoint_tomb : ObjectScript
{
    public bg_travelpoint_tomb() { }

    public override void OnInteract()
    {
        if (ScriptShadows.is_enabled_player("eria") && Script.quest.getQuestState("main1_4B") > 1)
		{
            if( Script.quest.getQuestState("main1_4B") >=  5 )
            {
            ScriptShadows.load_level("ch1_imperial_tomb_I", "it_travelpoint_burial_flag", true);
			}
			else
			{
			    ScriptShadows.start_dialogue("dialogue_evia_door", true);
			}
		}
		else
		{
            Game.DoCoroutine(lockedSfxBark(0.3f));
		}
    }

    IEnumerator lockedSfxBark(float delay)
    {
        yield return new WaitForSeconds(delay);

        Script.fx.spawnFX("sfx_door_locked_01", "bg_travelpoint_tomb", false);
        
        yield return new WaitForSeconds(1.0f);
        ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
    }

    public override void OnHit( float damage )
    {
    }

    public override void OnDeath()
    {
    }
}
