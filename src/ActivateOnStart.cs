using UnityEngine;

/// <summary>
/// Children of this object's transform will be activated in Start.
/// </summary>
public class ActivateOnStart : MonoBehaviour {

	/// <summary>
	/// Includes inactive children and this object itself.
	/// </summary>
	void Start () {
		var children = GetComponentsInChildren(typeof(Transform), true);
		foreach (var child in children) {
			child.gameObject.SetActive(true);
		}
	}

	void Update () {
	
	}
}
