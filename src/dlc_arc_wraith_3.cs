/*
 * Blue wraith of the third sub-quest. Aggro moves the sub-quest from 2 to 3. Death moves it to 4
 * and grants the blue heart and its note.
 */
using UnityEngine;

//foot typename="dlc_arc_wraith_3" guid="0360ce98-e7cb-47da-82dc-b2aba5d184dd"
public class dlc_arc_wraith_3 : ActorScript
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
		if (Script.quest.getQuestState("arcanum_secret_sub_3") < 4)
        {
            Script.quest.setQuestState("arcanum_secret_sub_3", 4);
        }
        ScriptShadows.add_item("special_dlc_arc_chromaton_heart_blue");
        ScriptShadows.add_item("note_dlc_arc_blue");
    }

	public override void OnAgro()
	{
		base.OnAgro();
		// Advances only from exactly 2. Later aggro at 3 leaves the state unchanged.
		if (Script.quest.getQuestState("arcanum_secret_sub_3") == 2)
        {
            Script.quest.setQuestState("arcanum_secret_sub_3", 3);
        }
	}
}
