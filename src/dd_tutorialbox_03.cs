using UnityEngine;

/// <summary>
/// On the player's first entry, shows the Targeting tutorial only if a gamepad is active; otherwise
/// that one chance is spent.
/// </summary>
public class dd_tutorialbox_03 : Trigger
{
	private bool m_entered;

	public dd_tutorialbox_03()
	{
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (col.tag != "player" || m_entered)
		{
			return;
		}
		m_entered = true;
		if (Script.IsActiveGamepad())
		{
			TutorialManager.Show(TutorialMessageType.Targeting);
		}
	}
}
