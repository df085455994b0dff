using UnityEngine;

/// <summary>
/// Fully manual singleton. Important notice: do not
/// use "Instance" getter in Awake functions, rather use it in Start.
/// </summary>
public class ManualSingleton <T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// Static fields are per closed type, so each T has its own instance and quitting flag.
	/// </summary>
	private static T _instance;
	
    private static object _lock = new object();
 	private static bool applicationIsQuitting = false;
	protected static bool doNotRecreate = true;

	//===============================================================================
	//===============================================================================
	//===============================================================================

	// Returns if instance was assigned.
	public static bool hasInstance
	{
		get
		{
			return _instance != null;
		}
	}
	
	public static T Instance
	{
		get
		{
			// Once an instance of T is destroyed with doNotRecreate set, this returns null for
			// good.
			if (applicationIsQuitting) 
			{
				return null;
			}
			
			lock(_lock)
			{
				if (_instance == null) 
				{
					_instance = (T) FindObjectOfType(typeof(T));
					
					// With several objects, the first one found is returned without error.
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						return _instance;
					}
					
					// Throws when no active object of type T exists.
					if (_instance == null) 
					{
						throw new System.NullReferenceException("Singleton of type: " + typeof(T).Name + " does not exist in scene!");
					}
				}
				
				return _instance;
			}
		}
	}
	
	public void OnDestroy () 
	{
		_instance = null;
		if (doNotRecreate)
			applicationIsQuitting = true;
	}

	//===============================================================================
	//===============================================================================
	//===============================================================================

	/// <summary>
	/// Destroy (makes invalid) instance of class.
	/// </summary>
	protected void DestroyInstance()
	{
		Destroy(this);
	}
}
