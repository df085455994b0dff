/*
 * Each death of an actor with this script adds one to the shared "ch5_aknush_bf" counter and
 * switches ch5_aknush to its second skill set. The third death queues the closing dialogue, while
 * any other count sets quest side5_105 to state 4.
 */
using UnityEngine;

public class ch5_aknush_demon_boss : ActorScript
{
    #region implemented abstract members of ActorScript
    public override void OnInteract() { }
    public override void OnHit(float damage) { }
    #endregion
    #region implemented abstract members of ActorScript
    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch5_aknush_bf", Script.quest.getQuestHelperState("ch5_aknush_bf")+1);
        AIController ai = Script.actor.getActor("ch5_aknush") as AIController;
        if (ai) ai.ChangeSkillSet(RPGActor.SkillSet.Set2);
        if (Script.quest.getQuestHelperState("ch5_aknush_bf") == 3)
            Script.CallWithDelay(1f, Dialogue);
         else  Script.quest.setQuestState("side5_105", 4);
    }
    #endregion
    public static void Dialogue()
    {
        Script.dialogue.startDialogue("dialogue_aknush_dead", true, true);
    }
}
