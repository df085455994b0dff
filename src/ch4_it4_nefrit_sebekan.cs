/// <summary>
/// Each death of an actor using this script increments ch4_it4_nefrit_sebekan_defeated, which the
/// trigger needs at 1. Once the value reaches 4, which is three deaths later, the barrier and
/// obstacle go away. Music is then reset, saving is re-enabled and the game autosaves.
/// </summary>
public class ch4_it4_nefrit_sebekan : ActorScript
{
	#region MonoBehaviour

	#endregion

    #region ActorScript implementation 
    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch4_it4_nefrit_sebekan_defeated", Script.quest.getQuestHelperState("ch4_it4_nefrit_sebekan_defeated")+1);
        if (Script.quest.getQuestHelperState("ch4_it4_nefrit_sebekan_defeated") >= 4) {            
            Script.fx.enableFX(false, "sebekan_fight_barrier_fx");
            Script.actor.setNavMeshObstacleEnabled("ch4_it4_nefrit_sebekan_obstacle", false);
            MusicPlayer.Play("common");
			ScriptShadows.enable_save ();
            ScriptShadows.autosave(false);
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }
    #endregion
}
