/*
 * Turns a BallistaRoot in the positive direction for as long as an interaction lasts, tracked
 * through the interact and interact-end delegates hooked in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(ObjectController))]
public class BallistaControl : MonoBehaviour
{
	public float speed = 0.5f;

	public BallistaRoot root;

	public GameObject wheel;

	private bool m_rotating;

	public void Awake()
	{
		ObjectController component = GetComponent<ObjectController>();
		if (component)
		{
			component.onInteractDelegate += _OnInteract;
			component.onInteractEndDelegate += _OnInteractEnd;
		}
	}

	public void Update()
	{
		if (m_rotating && root.RotateBy(speed) && wheel)
		{
			// The wheel's euler z moves by the same step.
			Vector3 eulerAngles = wheel.transform.eulerAngles;
			eulerAngles.z += speed;
			wheel.transform.eulerAngles = eulerAngles;
		}
	}

	private void _OnInteract()
	{
		m_rotating = true;
	}

	private void _OnInteractEnd()
	{
		m_rotating = false;
	}
}
