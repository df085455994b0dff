/*
 * Shows one line from the guard, with the camera on the guard, and closes the dialogue on
 * continue.
 */
using UnityEngine;


public class dialogue_maingate_guard
{

	public static void Start()
	{
		ScriptShadows.follow_actor("ch3_bc_gateguard");
		ScriptShadows.dialogue_init("#100052", "#5815");
		ScriptShadows.dialogue_add_question("#111", "End");
	}

    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }

}
