/*
 * Opens the burial ground gate with the special key. If the key is held, the door's interaction is
 * disabled, one key is removed, tile FX spawn and the door plays "open". RemoveObstacle is
 * scheduled two seconds later, and the key slot becomes non-interactable. Without the key the
 * player barks "locked".
 */
using UnityEngine.AI;

public class bg_gate_key : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if (ScriptShadows.has_item("special_bg_gate_key"))
		{
			ScriptShadows.disable_interaction("bg_gate_door");
			ScriptShadows.remove_item("special_bg_gate_key", 1);
			Script.fx.spawnFX("fx_stone_tile_down", "fx_stone_tile_down", false);
			Script.playHelperAnimation("bg_gate_door", "open");
			Script.CallWithDelay(2f, new Game.MethodNoArgs(bg_gate_key.RemoveObstacle));
			this.m_object.isInteractable = false;
		}
		else
		{
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
		}
	}

	/// <summary>
	/// Runs through CallWithDelay, so the door's nav obstacle stays active for two seconds after
	/// the open animation starts.
	/// </summary>
	private static void RemoveObstacle()
	{
		Script.actor.setNavMeshObstacleEnabled("bg_gate_door_obstacle", false);
	}
}
