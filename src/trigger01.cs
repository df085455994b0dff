/*
 * Starts dialogue_krenze whenever a collider tagged "player" enters while quest_ulfung is at state
 * 0. There is no guard, so every such entry starts it again.
 */
using UnityEngine;

public class trigger01 : Trigger
{
    public virtual void OnTriggerEnter(Collider col)
    {
        if (col.tag == "player")
        {
            if(Script.quest.getQuestState("quest_ulfung") == 0)
                Script.dialogue.startDialogue("dialogue_krenze");
        }
    }

    public void OnTriggerExit(Collider col){
    }
}
