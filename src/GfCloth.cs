/*
 * Caches this object's Cloth in Awake and registers with Game in Start, so the cloth is already
 * fetched when Game first sees it. It unregisters in OnDestroy whenever Game still exists.
 */
using UnityEngine;

public class GfCloth : MonoBehaviour 
{
	private Cloth _cloth;
	
	private void Awake()
	{
		_cloth = GetComponent<Cloth>();
	}

	private void Start()
	{
		if (Game.Instance)
			Game.Instance._AddGfCloth(this);
	}
	
	private void OnDestroy()
	{
		if (Game.Instance)
		   Game.Instance._RemoveGfCloth(this);
	}

	public Cloth Cloth
	{
		get
		{
			return _cloth;
		}
	}
}
