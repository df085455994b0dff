/// <summary>
/// When this enemy dies, the dd_archer_npc actor is enabled and moved to its position, the enemy is
/// destroyed, and the defeat dialogue starts.
/// </summary>
public class player_archer_enemy : ActorScript
{
	public player_archer_enemy()
	{
	}

	public override void Start()
	{
		base.Start();
	}

	public override void OnDeath()
	{
		ScriptShadows.enable_actor("dd_archer_npc");
		ScriptShadows.teleport_to("dd_archer_npc", "player_archer_enemy");
		ScriptShadows.destroy_enemy("player_archer_enemy");
		ScriptShadows.start_dialogue("dialogue_finn-defeated.lua");
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
