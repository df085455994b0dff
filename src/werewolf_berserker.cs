/// <summary>
/// The first hit while "ch3demonduratyr" is 1 sets it to 2, so later hits do nothing. "ch3demon"
/// moves from 1 to 2 only if it was 1, and barks 11642 and 11643 play on this actor.
/// </summary>
public class werewolf_berserker : ActorScript
{
    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
        if (Script.quest.getQuestHelperState("ch3demonduratyr") == 1)
        {
            if (Script.quest.getQuestHelperState("ch3demon") == 1)
            {
                Script.quest.setQuestHelperState("ch3demon", 2);
            }
            Script.quest.setQuestHelperState("ch3demonduratyr", 2);
            Script.showBark(this.m_actor, 11642, 3f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(this.m_actor, 11643, 3f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
    }

    public override void OnDeath()
    {
    }
}
