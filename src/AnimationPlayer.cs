/*
 * Declares an Animator reference and private camera fields, with no methods.
 */
using UnityEngine;

public class AnimationPlayer : MonoBehaviour {

	public Animator animator;

	private IsometricCamera m_camera = null;
	private float m_orignalDistance = 0f;
	private Vector3 m_originalForward = Vector3.zero;

}
