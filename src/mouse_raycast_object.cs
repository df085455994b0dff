/*
 * Tracks whether the mouse cursor is over this object and invokes caller-assigned callbacks for
 * enter, exit, hover, left press, left hold and right press. Each frame, while the last input
 * device is keyboard and mouse, it casts a ray from the main camera through the cursor. A hit
 * counts as hovering when the hit collider's name equals this object's name.
 */
using UnityEngine;

public class mouse_raycast_object : MonoBehaviour
{
	public System.Action MouseEnterAction;

	public System.Action MouseExitAction;

	public System.Action MouseOverAction;

	public System.Action MouseLeftPressAction;

	public System.Action MouseRightPressAction;

	public System.Action MouseLeftHoldAction;

	private bool m_isIn;

	private LayerMask layerMask;

	private void Start()
	{
		// Only this object's own layer is tested, so colliders on other layers never block the
		// ray.
		layerMask = 1 << base.gameObject.layer;
	}

	private void OnEnable()
	{
		// Clearing here makes enter fire again after re-enabling, even though no exit was sent.
		m_isIn = false;
	}

	private void Update()
	{
		if (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse)
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		Physics.Raycast(ray, out var hitInfo, float.PositiveInfinity, layerMask);
		if (hitInfo.collider && hitInfo.collider.name == base.name)
		{
			if (!m_isIn && MouseEnterAction != null)
			{
				MouseEnterAction();
			}
			m_isIn = true;
			if (MouseOverAction != null)
			{
				MouseOverAction();
			}
		}
		else
		{
			if (m_isIn && MouseExitAction != null)
			{
				MouseExitAction();
			}
			m_isIn = false;
		}
		if (!m_isIn)
		{
			return;
		}
		if (VInput.MouseLeftHold())
		{
			// A left press is only seen while left hold is also true.
			if (VInput.MouseLeftPress() && MouseLeftPressAction != null)
			{
				MouseLeftPressAction();
			}
			if (MouseLeftHoldAction != null)
			{
				MouseLeftHoldAction();
			}
		}
		if (VInput.MouseRightPress() && MouseRightPressAction != null)
		{
			MouseRightPressAction();
		}
	}

	public void ResetActions()
	{
		MouseEnterAction = null;
		MouseExitAction = null;
		MouseOverAction = null;
		MouseLeftPressAction = null;
		MouseRightPressAction = null;
		MouseLeftHoldAction = null;
	}
}
