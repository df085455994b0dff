/*
 * Marks every child renderer with shader properties saying which world it belongs to. It caches
 * child lights so their brightness can be scaled, and registers with Game.Instance as a
 * switchable. On a world switch the object is activated only when switcherType matches that world;
 * any other type, BOTH included, is deactivated. When activated, its remembered children tagged
 * "static" are re-shown or hidden through the static-object culler. Without a Game instance, Start
 * switches straight to the real world.
 */
using UnityEngine;
using System.Collections.Generic;

public class Switcher : MonoBehaviour, brireto.ISwitchable
{
	private static class Uniforms
	{
		internal static readonly int _RenderMode = Shader.PropertyToID ("_Mode");
	}

	public WorldType switcherType = WorldType.BOTH;
	[Tooltip("When checked, on consoles the carving obstacles can be replaced with lightweight obstacle system.")]
	public bool obstacleOptimisationsAllowed = true;

	private Light[] m_lights = null;
	private float[] m_lightIntensities = null;
	private List<GameObject>	_staticObjects = new List<GameObject>();
	private MaterialPropertyBlock m_propertyBlock ;


	// Awake/Start
	public virtual void Awake() 
	{
		// Inactive children are included, so renderers enabled later still carry the block.
		var renderers = GetComponentsInChildren<Renderer>(true);
		if(renderers != null)
		{
			m_propertyBlock = new MaterialPropertyBlock();
			m_propertyBlock.SetFloat( "_DreamSwitchable", 1.0f );
			// _DreamType is 0 for a dreamworld switcher and 1 for every other type, BOTH included.
			m_propertyBlock.SetFloat( "_DreamType", switcherType == WorldType.DREAMWORLD ? 0.0f : 1.0f );

			foreach( var renderer in renderers )
			{
				renderer.SetPropertyBlock( m_propertyBlock );

				// Only children active at Awake are remembered; ApplyChildsVisibility later
				// re-activates them through the culler.
				if (renderer.gameObject.tag == "static" && renderer.gameObject.activeSelf)
				{
					_staticObjects.Add(renderer.gameObject);
				}
			}
		}
	}

	public virtual void Start()
	{
		m_lights = GetComponentsInChildren<Light>( true );
		if( m_lights != null && m_lights.Length > 0 )
		{
			// Intensities are captured once here, so FadeLights always scales from these Start
			// values instead of compounding earlier fades.
			m_lightIntensities = new float[ m_lights.Length ];
			for( int i = 0; i < m_lights.Length; i++ )
			{
				m_lightIntensities[ i ] = m_lights[ i ].intensity;
			}
		}

		RegisterSwitchable();
	}

	private void OnDestroy()
	{
		RemoveSwitchable();
	}


	public void RemoveSwitchable()
	{
		if( Game.Instance != null )
		{
			Game.Instance._RemoveSwitchableObject( this );
		}
	}

	public void RegisterSwitchable()
	{
		if( Game.Instance != null )
		{
			Game.Instance._AddSwitchableObject( this );
		}
		else
		{
			SwitchToRealworld();
		}
	}


	public void SwitchToRealworld()
	{
		if( switcherType == WorldType.REALWORLD )
		{
			gameObject.SetActive( true );
			ApplyChildsVisibility();
		}
		else
		{
			gameObject.SetActive( false );
		}
	}
	public void SwitchToDreamworld()
	{
		if( switcherType == WorldType.DREAMWORLD )
		{
			gameObject.SetActive( true );
			ApplyChildsVisibility();
		}
		else
		{
			gameObject.SetActive( false );
		}
	}

	public void FadeLights( float factor )
	{
		if( m_lights != null )
		{
			for( int i = 0; i < m_lights.Length; i++ )
			{
				if( m_lights[ i ] != null ) 
				{
					// For example, a light that started at 2.0 faded with factor 0.25 gets 0.5,
					// and factor 1 restores it.
					m_lights[ i ].intensity = m_lightIntensities[ i ] * factor;
				}
			}
		}
	}

	public WorldType switcher { get { return switcherType; } }
	public bool HasFadeableLights { get { return switcherType != WorldType.BOTH && m_lights != null && m_lights.Length > 0; } }

	public MaterialPropertyBlock PropertyBlock { get { return m_propertyBlock; } }

	private void ApplyChildsVisibility()
	{
		VisibilityCuller objCuller = Game.StaticObjectCuller;
		for (int i = 0; i < _staticObjects.Count; i++)
		{
			GameObject obj = _staticObjects[i];
			if (obj != null)
			{
				obj.SetActive(objCuller == null || objCuller.IsObjectVisible(obj));
			}
		}
	}

}
