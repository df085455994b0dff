using UnityEngine;

/// <summary>
/// Attach this to the FX object instance to allow editing its transform parametres in play mode
/// </summary>
[ExecuteInEditMode]
public class EffectPlaymodeEditor : MonoBehaviour 
{
	[HideInInspector]
	public bool playmodeEditing = false;

	[Tooltip("Turn off playmode editing after changes have been loaded")]
	public bool safeMode = true;
}
