/// <summary>
/// Evanger form with a minimum life fraction of 0.1. Once life falls to the threshold while
/// ch4_defeatevanger is 1, it sets that state to 2, leaves the dreamworld and starts the defeat
/// dialogue.
/// </summary>
public class evanger_devourer_sewers : ActorScript
{
    [UnityEngine.Range(0f, 1f)]
	public float dialogueWhenLifeUnderPercent = 0.5f;

    public override void Start()
    {
        base.Start();

        m_actor.minimumLifePercent = 0.1f;
    }

    public override void OnHit(float damage)
    {
        // With the default 0.5, a hit leaving 0.49 life triggers it. The state change to 2 stops
        // any repeats.
        if (m_actor.lifePercent <= dialogueWhenLifeUnderPercent && Script.quest.getQuestHelperState("ch4_defeatevanger") == 1)
		{	
			Script.quest.setQuestHelperState( "ch4_defeatevanger", 2 );

            if (ScriptShadows.is_dreamworld())
                ScriptShadows.switch_to_main_char();

            ScriptShadows.start_dialogue("dialogue_sewers_evanger_defeated", true);
		}
    }

    public override void OnInteract()
    {
    }

    public override void OnDeath()
    {
    }
}
