/*
 * Travel plane that takes the player to travelpoint_A2_flag behind a black fade and shows map name
 * "#2514". The first use on this instance also autosaves.
 */
using UnityEngine;

public class travelplane_B2 : ObjectScript
{
    /// <summary>
    /// Set on the first interaction so later uses of this instance do not schedule another
    /// autosave.
    /// </summary>
    private bool m_autosaved;

	public travelplane_B2()
	{

	}

	public override void OnDeath()
	{
		
	}

	public override void OnHit(float damage)
	{
		
	}

	public override void OnInteract()
	{
        ScriptShadows.disable_controls();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1f, 1f, FadeIn, FadeOut);

	    if (!m_autosaved)
	    {
            m_autosaved = true;
	        // The autosave is scheduled 3.1 s after the fade begins.
	        Script.CallWithDelay(3.1f, Autosave);
	    }
	}

    public static void FadeIn()
    {
        ScriptShadows.teleport_player("travelpoint_A2_flag");
        ScriptShadows.map_entering("#2514");
    }

    public static void FadeOut()
    {
        ScriptShadows.enable_controls();
    }

    public static void Autosave()
    {
        ScriptShadows.autosave(false);
    }
}
