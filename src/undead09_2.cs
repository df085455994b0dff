/*
 * Each death of this actor lowers the bossfight_realcounter helper state by one.
 */
using UnityEngine;

public class undead09_2 : ActorScript
{
    public override void Start()
    {
        base.Start();
    }
    
    public override void OnDeath()
    {

        int randomTag = ScriptShadows.random(1,10);
    	
    	// Reads the counter and writes it back one lower, so a counter of 3 becomes 2.
    	int real_counterX = Script.quest.getQuestHelperState("bossfight_realcounter");
    	Script.quest.setQuestHelperState("bossfight_realcounter",real_counterX-1);
    }
    
    public override void OnInteract()
    {
    }
    
    public override void OnHit(float damage)
    {
    }
}
