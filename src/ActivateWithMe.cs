/*
 * Keeps every GameObject in activatables active exactly when this object is, syncing them on
 * Awake, OnEnable and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivateWithMe : MonoBehaviour
{
	private bool m_activated;

	public List<GameObject> activatables = new List<GameObject>();

	private void Awake()
	{
		m_activated = gameObject.activeSelf;
		Refresh();
	}

	private void OnEnable()
	{
		m_activated = true;
		Refresh();
	}

	private void OnDisable()
	{
		m_activated = false;
		Refresh();
	}

	private void Refresh()
	{
		activatables.ForEach(delegate (GameObject go)
		{
			go.SetActive(m_activated);
		});
	}
}
