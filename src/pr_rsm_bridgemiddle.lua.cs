using UnityEngine;

/// <summary>
/// Shows popup "#62025" the first time the player enters. m_entered is kept on this instance only.
/// </summary>
public class pr_rsm_bridgemiddle : Trigger {
	private bool m_entered;
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (!m_entered)
			{
				m_entered = true;
				ScriptShadows.add_player_popup("#62025", 3f, VoiceoverManager.Priority.High, null, true);
			}
		}

	}
}
