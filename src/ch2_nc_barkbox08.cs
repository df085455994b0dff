/*
 * Shows '#4627' over nomad_warrior_bark03 once; the same name serves as both the actor and the
 * quest state, which moves from 1 to 2.
 */
using UnityEngine;

public class ch2_nc_barkbox08 : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && Script.quest.getQuestHelperState("nomad_warrior_bark03")==1)
        {
            ScriptShadows.add_actor_popup("nomad_warrior_bark03", "#4627", 2.0f);
            Script.quest.setQuestHelperState("nomad_warrior_bark03",2);
        }
    }
}
