/*
 * Green wraith of the second sub-quest. Aggro moves the sub-quest from 2 to 3. Death moves it to 4
 * and grants the green heart and its note.
 */
using UnityEngine;

//foot typename="dlc_arc_wraith_2" guid="4205ffe7-f155-4861-ac26-5768cc5b3114"
public class dlc_arc_wraith_2 : ActorScript
{
	public override void OnInteract ()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		// Raises the state only when it is below 4. The items below are added whatever the state
		// was.
		if (Script.quest.getQuestState("arcanum_secret_sub_2") < 4)
        {
            Script.quest.setQuestState("arcanum_secret_sub_2", 4);
        }
        ScriptShadows.add_item("special_dlc_arc_chromaton_heart_green");
        ScriptShadows.add_item("note_dlc_arc_green");
    }

	public override void OnAgro()
	{
		base.OnAgro();
		// Advances only from exactly 2. Later aggro at 3 leaves the state unchanged.
		if (Script.quest.getQuestState("arcanum_secret_sub_2") == 2)
        {
            Script.quest.setQuestState("arcanum_secret_sub_2", 3);
        }
	}
}
