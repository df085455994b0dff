/*
 * Yellow wraith of the fourth sub-quest. Aggro moves the sub-quest from 2 to 3. Death moves it to
 * 4, unlocks the fourth lesser chromaton object and grants the yellow heart and note.
 */
using UnityEngine;

//foot typename="dlc_arc_wraith_4" guid="833cca8c-7ec9-469b-a3ec-1e81ab6c24b3"
public class dlc_arc_wraith_4 : ActorScript
{
	public override void OnInteract ()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		if (Script.quest.getQuestState("arcanum_secret_sub_4") < 4)
        {
            Script.quest.setQuestState("arcanum_secret_sub_4", 4);
            // Done here because the map script's InitChromatons enables this object only on map
            // start. It runs only when this death raised the state.
            Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_04", true);
        }
        ScriptShadows.add_item("special_dlc_arc_chromaton_heart_yellow");
        ScriptShadows.add_item("note_dlc_arc_yellow");
    }

    public override void OnAgro()
	{
		base.OnAgro();
		// Advances only from exactly 2. Later aggro at 3 leaves the state unchanged.
		if (Script.quest.getQuestState("arcanum_secret_sub_4") == 2)
        {
            Script.quest.setQuestState("arcanum_secret_sub_4", 3);
        }
	}
}
