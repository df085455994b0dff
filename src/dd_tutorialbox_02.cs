using UnityEngine;

/// <summary>
/// Shows the Realms tutorial the first time the player enters this trigger.
/// </summary>
public class dd_tutorialbox_02 : Trigger
{
	private bool m_entered;

	public dd_tutorialbox_02()
	{
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag != "player" || m_entered)
		{
			return;
		}
		m_entered = true;
		TutorialManager.Show(TutorialMessageType.Realms);
	}
}
