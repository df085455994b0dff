using UnityEngine;
using Lean;
using System.Collections.Generic;

/** This class handle spawning footsteps, when pawn's animation
 * requires so.
 * 
 * In Editor you must provide at least default footsteps for each
 * pawn. This class also handle deferred footsteps (for diferent surface).
 * To achieve deferred effect you can put on TERRAIN FootstepController
 * script in which you can set type of the footstep for each layer
 * in the terrain.
 * 
 * You can use .FX file to set position of spawned footstep, rotation,
 * and lifetime.
 * 
*/
public sealed class FootstepManager : MonoBehaviour {
	[System.Serializable]
	public class PlatformFootstepEffect {
		public FX effect;
		public Platforms platform = Platforms.PC;
	}

    [System.Serializable]
	public class FootstepData {
		public FootstepType type;
		public FX effect;

		public PlatformFootstepEffect[] platformOverride;

		public void DoOverride() {
			foreach (var p in platformOverride) {
				if (p.platform == Utils.CurrentPlatform() && p.effect) {
					effect = p.effect;
					break;
				}
			}
		}
	}

    [System.Serializable]
	public class Footstep {
		[Tooltip("Pawn's unique name")]
		public string pawn;

		[Tooltip("One effect in the list per layer. At most 4 of them with deferred.")]
		public FootstepData[] effects = new FootstepData[4];
	}

	public enum FootstepType {
        Default,
        Gravel,
        Sand,
        Mud,
        Snow_Shallow,
        Snow_Deep,
        Dirt,
        Stone,
        Wood,
        Grass,
        Water,
        Ice,
        Metal
    }

	[Tooltip("One footstep in the list per pawn.")]
	public List<Footstep> footsteps = new List<Footstep>();

	[HideInInspector]
	public Dictionary<string, Dictionary<FootstepType, FootstepData>> _footsteps 
		= new Dictionary<string, Dictionary<FootstepType, FootstepData>>();

	private Dictionary<string, string> m_cachedConnections = new Dictionary<string, string>();

	public static FootstepManager Instance = null;
	public static LinkedList<FX> s_footstepQueue = new LinkedList<FX>();

	private static Dictionary<FX, LinkedListNode<FX>> s_footstepIndexer = new Dictionary<FX, LinkedListNode<FX>>();

	/// <summary>
	/// Builds the per-pawn lookup once; a duplicate FootstepType within one pawn's effects throws
	/// from Dictionary.Add, and a pawn name listed twice keeps only the last entry.
	/// </summary>
	void Start () {
		Instance = this;
        foreach (var footstep in footsteps) {
			if (footstep.effects.Length <= 0)
				continue;

			_footsteps[footstep.pawn] = new Dictionary<FootstepType, FootstepData>();
			foreach(var effect in footstep.effects) {
				_footsteps[footstep.pawn].Add(effect.type, effect);
				// Platform override runs before preloading, so the pool is warmed with the effect
				// actually used on this platform.
				effect.DoOverride();
				// Twenty instances per effect are preloaded so early footsteps do not allocate.
				LeanPool.Preload(effect.effect, 20);
			}
		}
	}

	/// <summary>
	/// The queue and indexer are static, so they are cleared here to avoid holding FX from a
	/// destroyed scene.
	/// </summary>
	void OnDestroy() {
        s_footstepQueue.Clear();
		s_footstepIndexer.Clear();
		Instance = null;
	}

	/** Spawn footstep at specific position
     * 
     * @param type type of the footstep 
     * @param pawn pawn from which call was issued
     * @param position position in WORLD SPACE of the new footstep 
     * @param rotation rotation in LOCAL SPACE of the new footstep
    */
	public void Spawn(FootstepType type, PawnController pawn, Vector3 position, Quaternion rotation) {
		// Group lookup order: cached result for this pawn, exact footstepGroup match, first key
		// that prefixes footstepGroup, then "default"; with none of these nothing spawns.
		Dictionary<FootstepType, FootstepData> footsteps = null;

		if (m_cachedConnections.ContainsKey(pawn.uniqueName)) {
			footsteps = _footsteps[m_cachedConnections[pawn.uniqueName]];
		} 
		else if (!_footsteps.ContainsKey(pawn.footstepGroup)) {
			// Prefix matching depends on dictionary enumeration order, so overlapping keys such as
			// "wolf" and "wolf_big" may resolve either way.
			foreach(string key in _footsteps.Keys) {
				if (pawn.footstepGroup.StartsWith(key)) {
					m_cachedConnections[pawn.uniqueName] = key;
					footsteps = _footsteps[key];
					break;
				}
			}

			if (footsteps == null) {
				if (!_footsteps.ContainsKey("default"))
					return;
				m_cachedConnections[pawn.uniqueName] = "default";
				footsteps = _footsteps["default"];
			}
		} else {
			m_cachedConnections[pawn.uniqueName] = pawn.footstepGroup;
			footsteps = _footsteps[pawn.footstepGroup];
		}
		
		// An unknown surface type falls back to Default; a group lacking Default spawns nothing.
		if (!footsteps.ContainsKey(type)) {
			type = FootstepType.Default;
			if (!footsteps.ContainsKey(type))
				return;
		}

		if (footsteps[type].effect == null)
			return;

		var instance = LeanPool.Spawn(footsteps[type].effect.gameObject, position, rotation);
		instance.name = $"Footstep ({footsteps[type].effect.name}) [by: {pawn.uniqueName}]";

		var fx = instance.GetComponent<FX>();
		fx.temporary = true;

		// The expiry callback removes the FX from the queue when it finishes on its own, keeping
		// the count accurate.
		fx.onFinishedDelegate += FootstepExpired;
		s_footstepIndexer[fx] = s_footstepQueue.AddLast(fx);

		// Caps live footsteps: once the count exceeds MaxFootsteps the oldest fades over 3 seconds
		// and leaves the queue at once, so it no longer counts while fading.
		if (s_footstepQueue.Count > PlatformSettings.MaxFootsteps) {
			var footstep = s_footstepQueue.First.Value;
			footstep.FadeOut(FX.ComponentMask.All, 3f);
			s_footstepIndexer.Remove(footstep);
			s_footstepQueue.RemoveFirst();
		}

	}

	public void Spawn(FootstepType type, PawnController pawn, int foot) {
		// Clamps the foot index to the last foot, e.g. foot 3 on a two-footed pawn uses foot 1.
		foot = Mathf.Min(pawn.feet.Count - 1, foot);
		Transform transform = pawn.feetTransform[foot];
		if (transform == null) {
			Utils.Assert(false, $"Missing foot transform ({foot}) for pawn: {pawn.uniqueName}");
			return;
		}
		
		// Keeps only the foot's yaw plus the pawn's feetRotation offset, so marks lie flat
		// regardless of foot pitch or roll.
		Quaternion rot = transform.rotation;
		var euler = rot.eulerAngles;
		euler.x = 0;
		euler.z = 0;
		euler.y += pawn.feetRotation;
		rot.eulerAngles = euler;
		Spawn(type, pawn, transform.position, rot);

	}

	void FootstepExpired(FX instance) {
		if (s_footstepIndexer.ContainsKey(instance)) {
			s_footstepQueue.Remove(s_footstepIndexer[instance]);
			s_footstepIndexer.Remove(instance);
		}
	}

}
