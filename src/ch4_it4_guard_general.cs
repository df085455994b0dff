/// <summary>
/// Boss death handler that undoes the setup made by the fight trigger. It sets the defeated helper
/// to 2, hides the barrier effect and disables the nav-mesh obstacle. It also restores common
/// music, re-enables saving and autosaves.
/// </summary>
public class ch4_it4_guard_general : ActorScript
{
    #region MonoBehaviour

    #endregion

    #region ActorScript implementation 
    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch4_it4_guard_general_defeated", 2);
        Script.fx.enableFX(false, "general_fight_barrier_fx");
        Script.actor.setNavMeshObstacleEnabled("ch4_it4_guard_general_obstacle", false);
        MusicPlayer.Play("common");
		ScriptShadows.enable_save ();
		ScriptShadows.autosave (false);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }
    #endregion
}
