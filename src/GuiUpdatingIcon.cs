/*
 * Shows and spins an Image while a caller-supplied condition returns true, and hides it when the
 * condition is false or no delegate is set.
 */
using UnityEngine;
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class GuiUpdatingIcon : MonoBehaviour
{
	public delegate bool UpdateConditionDelegate();
	public UpdateConditionDelegate updateConditionDelegate;
	
	protected UnityEngine.UI.Image m_image;
	
	
	private void Start()
	{
		m_image = GetComponent<UnityEngine.UI.Image>();
	}
	
	private void Update()
	{
		if (updateConditionDelegate != null)
		{
			bool updatingIconVisibility = updateConditionDelegate.Invoke();
			m_image.enabled = updatingIconVisibility;
			if (updatingIconVisibility)
			{
				// Real time rather than scaled time keeps it spinning when timeScale is zero; the
				// negative angle turns it clockwise at 200 degrees per second.
				m_image.rectTransform.rotation = Quaternion.AngleAxis(-Time.realtimeSinceStartup * 200f, Vector3.forward);
			}
		}
		else
		{
			m_image.enabled = false;
		}
	}
}
