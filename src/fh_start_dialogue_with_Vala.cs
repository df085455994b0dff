/*
 * Plays a short scripted talk with the actor "vala" once the quest helper state is 3, moving it to
 * 4 first. Each dialogue question passes the name of the next step to run, ending at End_Intro.
 */
using UnityEngine;

public class fh_start_dialogue_with_Vala 
{

	public fh_start_dialogue_with_Vala() 
	{
	}

	public static void Start () 
	{
		if ( Script.quest.getQuestHelperState("hahofn_defense_progress") == 3 )
		{
			// Raising the state before the dialogue starts stops a second Start call from
			// replaying the talk.
			Script.quest.setQuestHelperState("hahofn_defense_progress", 4);
			Script.actor.playerLookatActor("vala");
			Script.actor.actorLookatPlayer("vala");
			Script.camera.cameraFollow("vala");
			intro_4();
		}
	}
	
	public static void intro_4 () 
	{
		Script.dialogue.addDialogueQuestion(6475, "intro_5");
	}

	public static void intro_5 () 
	{
		Script.dialogue.addDialogueQuestion(6475, "intro_6");
	}

	public static void intro_6 () 
	{
		Script.camera.cameraFollowPlayer();
		Script.dialogue.addDialogueQuestion(6475, "End_Intro");
	}

	public static void End_Intro ()
	{
		Script.dialogue.endDialogue (true);
	}

	void Update()
	{

   	}
}
