/// <summary>
/// Boss actor whose death opens the arena; OnInteract and OnHit do nothing. OnDeath blocks saving,
/// sets the quest helper "ch4_sw2_demon_boss_killed" to 2 and starts resetCamera. After a
/// one-second wait, resetCamera opens three grates and door b and lifts that door's obstacle. One
/// second later it plays "common" music and allows saving again.
/// </summary>
public class ch4_sw2_demon_boss : ActorScript
{
	public override void OnInteract()
	{
	}

	protected override void OnDamageAttempt(Actor source, float damage, UnityEngine.GameObject damager, DamageConfig cfg)
	{
		RPGActor actor = damager.GetComponent<RPGActor>();	
		if (actor is PlayerController) return;
	}
	
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
        // Saving stays blocked for about two seconds, until resetCamera finishes.
        ScriptShadows.disable_save();
        Script.quest.setQuestHelperState( "ch4_sw2_demon_boss_killed", 2 );
        Game.DoCoroutine( resetCamera( 1f ) );
	}
    
    static System.Collections.IEnumerator resetCamera(float delay)
    {
        yield return new WaitForRealSeconds(delay);

        Script.playHelperAnimation("mreze_1", "open");
        Script.fx.spawnFX("sfx_metal_door_open_1sec", "mreze_1", false);
        Script.playHelperAnimation("mreze_2", "open");
        Script.fx.spawnFX("sfx_metal_door_open_1sec", "mreze_2", false);
        Script.playHelperAnimation("mreze_3", "open");
        Script.fx.spawnFX("sfx_metal_door_open_1sec", "mreze_3", false);

        Script.actor.setNavMeshObstacleEnabled("bossfight_door_b_kolizia", false);
        Script.playHelperAnimation("bossfight_door_b", "open");
        Script.fx.spawnFX("sfx_metal_door_open_1sec", "bossfight_door_b", false);

        yield return new WaitForRealSeconds(1f);

        MusicPlayer.Play("common");

		ScriptShadows.enable_save();
    }    
}
