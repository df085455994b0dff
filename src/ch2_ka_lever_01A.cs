/*
 * Lever that briefly raises th_cage_03 and opens its obstacle, but only when its helper state is
 * 1. It shares that cage with lever 04B, so it disables both levers and sets its own state to 2.
 * After 7 s the static timer restores the obstacle and lowers the cage. One second later both
 * levers are re-enabled and the state returns to 1.
 */
using UnityEngine;

public class ch2_ka_lever_01A : ObjectScript
{
	private const string KOLIZIA = "ch2_ka_leverroom_kolizia03";
	private const string CAGE = "th_cage_03";
	
	public override void OnInteract()
    {
		if( Script.quest.getQuestHelperState("dd_lever01A_active") == 1 )
		{
			Script.playHelperAnimation("ch2_ka_lever_01A", "pull");
			Script.playHelperAnimation(CAGE, "up");
			Script.fx.spawnFX("sfx_metal_bridge_up", CAGE);
			// State 2 makes further interactions do nothing until Lever_01A_Timer02 sets it back
			// to 1.
			Script.quest.setQuestHelperState("dd_lever01A_active", 2);
			ScriptShadows.disable_interaction("ch2_ka_lever_01A");
			ScriptShadows.disable_interaction("ch2_ka_lever_04B");
			ScriptShadows.remove_obstacle(KOLIZIA);
			Script.CallWithDelay(7f, Lever_01A_Timer);
		}
    }

    /// <summary>
    /// The timer methods are static, so they reach the scene only through the name constants.
    /// </summary>
    public static void Lever_01A_Timer()
    {
    	ScriptShadows.create_obstacle(KOLIZIA);
        Script.playHelperAnimation("ch2_ka_lever_01A", "push");
        Script.playHelperAnimation(CAGE, "down");
        Script.fx.spawnFX("sfx_metal_bridge_down", CAGE);
        Script.CallWithDelay(1f, Lever_01A_Timer02);
    }

    public static void Lever_01A_Timer02()
    {
        ScriptShadows.enable_interaction("ch2_ka_lever_01A");
        ScriptShadows.enable_interaction("ch2_ka_lever_04B");
        Script.quest.setQuestHelperState("dd_lever01A_active", 1);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
