/*
 * Red wraith of the first sub-quest. Aggro moves the sub-quest from 2 to 3. Death moves it to 4
 * and hands over the red chromaton heart and its note.
 */
using UnityEngine;

//foot typename="dlc_arc_wraith_1" guid="050d91b6-616e-40a5-b710-cddbbdf67b75"
public class dlc_arc_wraith_1 : ActorScript
{
	public override void OnInteract ()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
        // The state is only raised, never lowered. A state already at 4 or above is left alone,
        // but the two items below are still granted on every death.
        if (Script.quest.getQuestState("arcanum_secret_sub_1") < 4)
        {
            Script.quest.setQuestState("arcanum_secret_sub_1", 4);
        }
        ScriptShadows.add_item("special_dlc_arc_chromaton_heart_red");
        ScriptShadows.add_item("note_dlc_arc_red");
	}

	public override void OnAgro()
	{
		base.OnAgro();
        // Only state 2 advances, so aggro at 0, 1, 3 or 4 changes nothing.
        if (Script.quest.getQuestState("arcanum_secret_sub_1") == 2)
        {
            Script.quest.setQuestState("arcanum_secret_sub_1", 3);
        }
	}
}
