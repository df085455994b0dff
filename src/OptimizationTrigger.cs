/*
 * A trigger volume that switches on or off the first child of listed GameObjects when their
 * colliders enter and leave. Awake copies the two arrays into hash sets, leaving a set null when
 * its array is empty. Entering enables children for insideEnabled and disables them for
 * insideDisabled; leaving reverses this. An object in both lists ends up off on entry and on at
 * exit, because the disabled-list step runs second.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public sealed class OptimizationTrigger : MonoBehaviour 
{
	public GameObject[] insideEnabled;
	public GameObject[] insideDisabled;
	public Color color = new Color(1.0f, 0.0f, 0.0f, 0.5f);

	private Collider m_collider;
	private HashSet<GameObject> m_insideEnabledHash;
	private HashSet<GameObject> m_insideDisabledHash;

	//===============================================================================
	//===============================================================================
	//===============================================================================

	public void Awake()
	{
		// Fetches the collider and makes it a trigger before any trigger event.
		AssignCollider();

		if (insideEnabled.Length > 0)
		{
			m_insideEnabledHash = new HashSet<GameObject>();

			for (int i = 0; i < insideEnabled.Length; ++i)
			{
				m_insideEnabledHash.Add(insideEnabled[i]);
			}
		}

		if (insideDisabled.Length > 0)
		{
			m_insideDisabledHash = new HashSet<GameObject>();

			for (int i = 0; i < insideDisabled.Length; ++i)
			{
				m_insideDisabledHash.Add(insideDisabled[i]);
			}
		}
	}

	/// <summary>
	/// Lazy, because gizmo drawing in the editor can run without Awake; it also sets isTrigger in
	/// edit mode.
	/// </summary>
	void AssignCollider()
	{
		if (m_collider == null)
		{
			m_collider = GetComponent<Collider>();

			if (m_collider != null)
			{
				m_collider.isTrigger = true;
			}
		}
	}

	private void OnDrawGizmos()
	{
		AssignCollider();

		if (m_collider)
		{
			UnityUtils.DrawColliderGizmos(transform, m_collider, color);
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		AssignCollider();
		
		if (m_collider)
		{
			UnityUtils.DrawColliderGizmos(transform, m_collider, color, true);
		}
	}

	public void OnTriggerEnter(Collider colider)
	{
		// Matches the collider's own GameObject, so listed objects must carry the collider
		// themselves and have at least one child.
		if (m_insideEnabledHash != null && m_insideEnabledHash.Contains(colider.gameObject))
		{
			colider.gameObject.transform.GetChild(0).gameObject.SetActive(true);
		}

		if (m_insideDisabledHash != null && m_insideDisabledHash.Contains(colider.gameObject))
		{
			colider.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	public void OnTriggerExit(Collider colider)
	{
		if (m_insideEnabledHash != null && m_insideEnabledHash.Contains(colider.gameObject))
		{
			colider.gameObject.transform.GetChild(0).gameObject.SetActive(false);
		}

		if (m_insideDisabledHash != null && m_insideDisabledHash.Contains(colider.gameObject))
		{
			colider.gameObject.transform.GetChild(0).gameObject.SetActive(true);
		}
	}
}
