/// <summary>
/// Only while ch2kiricaptured is 1, starts the Kiri dialogue, first switching to the main character
/// unless one of the five listed meta characters is the player.
/// </summary>
public class ch2_un_kiri2 : ActorScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch2kiricaptured") == 1)
		{
			if (ScriptShadows.is_player("kalig_meta") || ScriptShadows.is_player("evia_meta") || ScriptShadows.is_player("jasker_meta") || ScriptShadows.is_player("zaar_meta") || ScriptShadows.is_player("carissa_meta"))
			{
				ScriptShadows.start_dialogue("dialogue_kiri", false);
			}
			else
			{
				ScriptShadows.switch_to_main_char();
				ScriptShadows.start_dialogue("dialogue_kiri", false);
			}
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
