/*
 * Defines a spherical area around this object, drawn in the editor when selected and used to test
 * whether a point lies inside.
 */
using UnityEngine;

public class QuestArea : MonoBehaviour
{
	public DisplayType displayType;
	public float radius = 10f;

	public enum DisplayType
	{
		WhenPlayerInside = 0x0,
		Always = 0x1,
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, radius);
	}

	public bool IsPointInside(Vector3 position)
	{
		// The boundary counts as inside.
		return Utils.Distance(transform.position, position) <= radius;
	}
}
