/*
 * On map start, plays the common music, raises quest main6_6 to at least 5, and hides both evanger
 * actors once main6_2 is past 2.
 */
using UnityEngine;

public class ch6_lower_kyallisar_des_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();
		MusicPlayer.Play("common");
		if(Script.quest.getQuestState("main6_6") < 5)
			Script.quest.setQuestState("main6_6", 5);

		if(Script.quest.getQuestState("main6_2") > 2) {
			Script.actor.enableActor(false, "ch6_evanger");
			Script.actor.enableActor(false, "ch6_devourer_evanger");
		}
	}
}
