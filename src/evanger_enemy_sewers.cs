/// <summary>
/// Like the sewer devourer but with a 0.75 threshold. It sets ch4_defeatevanger to 2, plays
/// "common" music, blocks saving and starts the shared defeat dialogue, without leaving the
/// dreamworld.
/// </summary>
public class evanger_enemy_sewers : ActorScript
{
    [UnityEngine.Range(0f, 1f)]
	public float dialogueWhenLifeUnderPercent = 0.75f;

    public override void Start()
    {
        base.Start();

        m_actor.minimumLifePercent = 0.1f;
    }

    public override void OnHit(float damage)
    {
        // Both Evanger scripts test the same helper state, so whichever reaches its threshold
        // first starts the dialogue, and the other then does nothing.
        if (m_actor.lifePercent <= dialogueWhenLifeUnderPercent && Script.quest.getQuestHelperState("ch4_defeatevanger") == 1)
		{	
			Script.quest.setQuestHelperState( "ch4_defeatevanger", 2 );
            MusicPlayer.Play("common");

            ScriptShadows.disable_save();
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
