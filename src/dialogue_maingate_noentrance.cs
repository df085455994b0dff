/*
 * The player character and the gate guard exchange lines. The opening line depends on which
 * character is being played, and Main02 records ch2noentrance before End closes the dialogue.
 */
using UnityEngine;


public class dialogue_maingate_noentrance
{

    public static void Start()
    {
        ScriptShadows.follow_player();
        Script.actor.actorLookatPlayer("ch3_bc_gateguard");
        Script.actor.playerLookatActor("ch3_bc_gateguard");

        // The three checks are separate ifs. If none of Kalig, eria or archer matches,
        // dialogue_init is not called before the option is added.
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#5800");
        } //Kalig

       if (ScriptShadows.is_player("eria")) 
        {
            ScriptShadows.dialogue_init("#100001", "#5801");
        } //Eria

       if (ScriptShadows.is_player("archer")) 
        {
            ScriptShadows.dialogue_init("#100022", "#5802");
        } //Archer

        ScriptShadows.dialogue_add_question("#111", "Main01");
    }

    public static void Main01()
    {
        ScriptShadows.follow_actor("ch3_bc_gateguard");
        ScriptShadows.dialogue_init("#100052", "#5803");
        ScriptShadows.dialogue_add_question("#111", "Main02");
    }

    public static void Main02()
    {
        ScriptShadows.follow_actor("ch3_bc_gateguard");
        ScriptShadows.dialogue_init("#100052", "#5804");
        ScriptShadows.dialogue_add_question("#111", "End");
        Script.quest.setQuestHelperState("ch2noentrance", 2);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
    }

}
