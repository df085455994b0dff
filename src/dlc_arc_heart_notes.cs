/*
 * Gives the player the note and the fuse, then disables the notes actor so they cannot be taken
 * again. If the quest is below state 7, it also raises the quest to 7 and makes the generator
 * interactable.
 */
using UnityEngine; 

public class dlc_arc_heart_notes : ObjectScript 
{
	public override void OnInteract()
	{
		ScriptShadows.add_item("note_dlc_arc_01", "", null, false);
		ScriptShadows.add_item("special_dlc_arc_fuse", "", null, false);
		ScriptShadows.disable_actor("dlc_arc_heart_notes");
		if(Script.quest.getQuestState("arcanum_secret_1_201") < 7)
		{
			Script.quest.setQuestState("arcanum_secret_1_201", 7);
			Script.obj.makeInteractable("dlc_arc_generator", true);
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	
	
}
