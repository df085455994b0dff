/*
 * On interaction, plays the "open" animation on every ObjectAnimator under the object, turns off
 * further interaction, marks the chest open in m_isOpen and disables its x-ray display.
 */
using UnityEngine;

public class open_chest : ObjectScript
{
	protected bool m_isOpen;

	public override void OnInteract()
	{
		ObjectAnimator[] componentsInChildren = GetComponentsInChildren<ObjectAnimator>();
		if (componentsInChildren != null)
		{
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].PlayAnimation("open", true);
			}
		}
		Script.obj.makeInteractable(m_object, interactable: false);
		Vector3 position = base.transform.position + base.transform.forward.normalized * 1f;
		position.y += 0.5f;
		m_isOpen = true;
		Game.SetXRayEnabled(base.gameObject, enable: false);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
