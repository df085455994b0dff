using UnityEngine;

/// <summary>
/// When the player enters this trigger while quest main1_1 is at state 2, the krenze chamber
/// dialogue starts.
/// </summary>
public class dd_awakening : Trigger
{
	public dd_awakening()
	{
	}

	public override void Start()
	{
		base.Start();
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (!(col.tag != "player") && Script.quest.getQuestState("main1_1") == 2)
		{
			ScriptShadows.start_dialogue("dialogue_krenze_chamber");
		}
	}
}
