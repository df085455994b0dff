/*
 * Lever that briefly raises th_cage_01 and opens obstacle kolizia01, but only when its helper
 * state is 1. It shares that cage with lever 01B, so it disables both levers and sets its own
 * state to 2. After 4 s the static timer restores the obstacle and lowers the cage. One second
 * later both levers are re-enabled and the state returns to 1.
 */
using UnityEngine;

public class ch2_ka_lever_02 : ObjectScript
{
    public override void OnInteract()
    {
		if( Script.quest.getQuestHelperState("dd_lever02_active") == 1 )
		{
			Script.playHelperAnimation("ch2_ka_lever_02", "pull");
			Script.playHelperAnimation("th_cage_01", "up");
			Script.fx.spawnFX("sfx_metal_bridge_up", "th_cage_01");
			// State 2 makes further interactions do nothing until Lever_02_Timer02 sets it back to
			// 1.
			Script.quest.setQuestHelperState("dd_lever02_active", 2);
			ScriptShadows.disable_interaction("ch2_ka_lever_02");
			ScriptShadows.disable_interaction("ch2_ka_lever_01B");
			ScriptShadows.remove_obstacle("ch2_ka_leverroom_kolizia01");
			Script.CallWithDelay(4f, Lever_02_Timer);
		}
    }

    /// <summary>
    /// Static, so it names the cage and obstacle directly instead of using instance data.
    /// </summary>
    public static void Lever_02_Timer()
    {
    	ScriptShadows.create_obstacle("ch2_ka_leverroom_kolizia01");
        Script.playHelperAnimation("ch2_ka_lever_02", "push");
        Script.playHelperAnimation("th_cage_01", "down");
        Script.fx.spawnFX("sfx_metal_bridge_down", "th_cage_01");
        Script.CallWithDelay(1f, Lever_02_Timer02);
    }

    public static void Lever_02_Timer02()
    {
        ScriptShadows.enable_interaction("ch2_ka_lever_02");
        ScriptShadows.enable_interaction("ch2_ka_lever_01B");
        Script.quest.setQuestHelperState("dd_lever02_active", 1);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
