/*
 * Maps prefab names to their directory paths for lookup at runtime. After load, AutoInitialize
 * creates a persistent register object from Resources. That object's Awake fills the shared static
 * map from parallel name and path arrays, which the static getters then read.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcePrefabs : MonoBehaviour
{
	[Tooltip("Paths to the Resources directories")]
	public string[] resourceDirectories = new string[2] { "Assets/Resources", "Assets/Shadow/Resources" };

	[Tooltip("Folders to ignore")]
	public string[] ignoreDirectories = new string[2] { "items", "_placeholder" };

	[HideInInspector]
	public string[] prefabNames;

	[HideInInspector]
	public string[] prefabPaths;

	private static Dictionary<string, string> _assetPaths = new Dictionary<string, string>();

	[RuntimeInitializeOnLoadMethod]
	protected static void AutoInitialize()
	{
		GameObject gameObject = Resources.Load<GameObject>("SpawnablePrefabsRegister");
		if (gameObject != null)
		{
			GameObject obj = Object.Instantiate(gameObject);
			Object.DontDestroyOnLoad(obj);
			obj.name = "SpawnablePrefabsRegister";
		}
	}

	private void Awake()
	{
		// Missing or mismatched arrays register nothing, and for a duplicate name the first
		// registration is kept.
		if (prefabNames == null || prefabPaths == null || prefabNames.Length != prefabPaths.Length)
		{
			return;
		}
		for (int i = 0; i < prefabNames.Length; i++)
		{
			if (!_assetPaths.ContainsKey(prefabNames[i]))
			{
				_assetPaths.Add(prefabNames[i], prefabPaths[i]);
			}
		}
	}

	public static string GetPrefabPath(string prefabName)
	{
		string value = string.Empty;
		// TryGetValue sets the out value to null for an unknown name, so the empty initial value
		// is never returned.
		_assetPaths.TryGetValue(prefabName, out value);
		return value;
	}

	public static string GetFullPrefabPath(string prefabName)
	{
		string prefabPath = GetPrefabPath(prefabName);
		// An unknown name yields "/" followed by the name, because null concatenates as empty.
		return prefabPath + "/" + prefabName;
	}
}
