/*
 * Plays a closing conversation. Start and Start01 each show one line and pass the next step as a
 * delegate. Start02 picks the last speaker and line from which meta the player has learned. End
 * closes the dialogue, finishes kogog_side2_105, grants 30000 experience and autosaves.
 */
using UnityEngine;

public class dialogue_sunqueen_dead
{
    //Called when the script is started.
    public static void Start()
    {
        Script.camera.cameraFollowPlayer();
        ScriptShadows.dialogue_init_add_question("#100049", "#10826", "#111", new Game.MethodNoArgs(Start01));
    }

    public static void Start01()
    {
        ScriptShadows.dialogue_init_add_question("#100049", "#10827", "#111", new Game.MethodNoArgs(Start02));
    }

    public static void Start02()
    {
        // Order matters: a player who has learned both metas gets the kalig_meta line, and the
        // final branch covers a player who has learned neither.
        if (ScriptShadows.is_learned_player("kalig_meta"))
        {
            ScriptShadows.dialogue_init("#100027", "#10798");
            ScriptShadows.dialogue_add_question("#21001", "End");
        }
        else if (ScriptShadows.is_learned_player("evia_meta"))
        {
            ScriptShadows.dialogue_init("#100001", "#10789");
            ScriptShadows.dialogue_add_question("#21001", "End");
        }
        else
        {
            ScriptShadows.dialogue_init("#100022", "#10780");
            ScriptShadows.dialogue_add_question("#21001", "End");
        }
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        Script.quest.setQuestFinished("kogog_side2_105", 19);
        ScriptShadows.add_exp(30000);
        ScriptShadows.autosave(false);
    }
}
