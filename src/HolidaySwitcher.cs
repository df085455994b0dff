/*
 * Registers with the Game on Awake. When Switch is called and the game's current holiday differs
 * from the one this object was authored for, it applies the first entry matching the current
 * holiday: either it spawns a substitute actor that takes over this one's identity, or it swaps
 * the mesh and material in place.
 */
using UnityEngine;

public class HolidaySwitcher : MonoBehaviour
{
	public enum HolidayType
	{
		None,
		Halloween
	}

	public enum SwitcherType
	{
		Prefab,
		Mesh
	}

	[System.Serializable]
	public struct HolidayPrefabEntry
	{
		public HolidayType holiday;

		public GameObject prefabForSwitch;
	}

	[System.Serializable]
	public struct HolidayMeshEntry
	{
		public HolidayType holiday;

		public Mesh meshForSwitch;

		public Material materialForSwitch;
	}

	public HolidayType holiday;

	public SwitcherType switcherType;

	public HolidayPrefabEntry[] prefabEntries;

	public HolidayMeshEntry[] meshEntries;

	private void Awake()
	{
		Register();
	}

	public void Switch()
	{
		HolidayType holidayType = Game.CurrentHolidayType();
		Actor originalActor = GetComponent<Actor>();
		if (holidayType == holiday)
		{
			// No change when the object already belongs to the current holiday.
			return;
		}
		if (switcherType == SwitcherType.Prefab && prefabEntries != null)
		{
			for (int i = 0; i < prefabEntries.Length; i++)
			{
				if (prefabEntries[i].holiday != holidayType)
				{
					continue;
				}
				// Dead actors and objects without an Actor are left alone, but the loop still
				// stops at the first match.
				if (originalActor != null && !originalActor.isDead)
				{
					Actor actor = Game.Spawn(prefabEntries[i].prefabForSwitch, base.transform.position, base.transform.forward);
					// Both actors are unregistered before the guid is copied, and the new one is
					// registered afterward, so serialization tracks the replacement under the
					// original guid.
					VikingSerialization.UnregisterSerializable(actor);
					VikingSerialization.UnregisterSerializable(originalActor);
					actor.guid = originalActor.guid;
					actor.prototype = string.Empty;
					actor.uniqueName = originalActor.uniqueName;
					actor.name = originalActor.name;
					actor.specificItems = originalActor.specificItems;
					actor.ignoreOccluderBoxes = originalActor.ignoreOccluderBoxes;
					VikingSerialization.RegisterSerializable(actor);
					// Only an existing initialGuids entry is pointed at the new instance; none is
					// added.
					if (Game.initialGuids != null && Game.initialGuids.ContainsKey(actor.guid))
					{
						Game.initialGuids[actor.guid] = actor.GetInstanceID();
					}
					Object.Destroy(base.gameObject);
				}
				break;
			}
		}
		else
		{
			// Also reached for the Prefab type with null prefabEntries, which then returns here.
			if (switcherType != SwitcherType.Mesh || meshEntries == null)
			{
				return;
			}
			for (int j = 0; j < meshEntries.Length; j++)
			{
				if (meshEntries[j].holiday != holidayType)
				{
					continue;
				}
				MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
				MeshFilter meshFilter = GetComponent<MeshFilter>();
				if (meshRenderer != null && meshFilter != null)
				{
					meshRenderer.material = meshEntries[j].materialForSwitch;
					meshFilter.mesh = meshEntries[j].meshForSwitch;
					// Reading meshRenderer.material gives the renderer's own material instance,
					// and that instance is registered with Game.
					Game.RegisterInstantiatedMaterial(meshRenderer.material);
				}
				break;
			}
		}
	}

	public void Register()
	{
		// An object that wakes while no Game exists is never registered.
		if (Game.Instance)
		{
			Game.Instance._AddHolidayObject(this);
		}
	}
}
