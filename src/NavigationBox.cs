/*
 * A box volume that marks navigation attributes. noGo and cantSwitchWorld are tagged with ShowWhen
 * on walkable. Start turns the box into a trigger so it never blocks physics. The box is drawn in
 * color as a gizmo.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class NavigationBox : MonoBehaviour 
{
	public bool walkable;
	[ShowWhen("walkable")] public bool noGo;
	[ShowWhen("walkable")] public bool cantSwitchWorld;

	public Color color = new Color(0.5f, 0.5f, 0.0f, 0.5f);
	

	//===============================================================================
	//===============================================================================
	//===============================================================================

	private void Start()
	{
		// Set at runtime, so the collider may still be solid in the editor.
		GetComponent<BoxCollider>().isTrigger = true;
	}

	//===============================================================================

	private void Update()
	{

	}

	//===============================================================================

	private void OnDrawGizmos()
	{
		// Draws the required BoxCollider, even when the object is not selected.
		UnityUtils.DrawColliderGizmos(transform, GetComponent<BoxCollider>(), color);
	}
}
