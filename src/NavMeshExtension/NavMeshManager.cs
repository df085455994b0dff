/*
 * Keeps a scene-wide registry of NavMeshObjects. Awake collects them by name, and Start builds a
 * quadtree over the union of their rects. SampleObjects uses the tree to find active objects that
 * contain a point. SetObjectActive records the frame of each real change, which isDirty reports.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NavMeshExtension {
	public class NavMeshManager : MonoBehaviour {
		private NavMeshObject[]					m_objects;
		private QuadTree<NavMeshObject>			m_objectTree;
		private Dictionary<string, NavMeshObject> m_namedObjects = new Dictionary<string, NavMeshObject>();
		
		private NavMeshObject[]					m_sampleArray;

		[HideInInspector]
		public ExposureArea						exposureArea;
		[HideInInspector]
		public RPGEffect[]						rpgEffects;
		[HideInInspector]
		public bool								rendererToggle		= true;

		public Material meshMaterial;

		private static NavMeshManager				m_instance			= null;
		
		private int									m_dirtyFrame		= 0;

		private void Awake() {
			m_instance		= this;
			
			m_objects		= FindObjectsOfType<NavMeshObject>();
			if (m_objects != null && m_objects.Length > 0) {
				foreach (NavMeshObject obj in m_objects) {
					Debug.Log("NavMesh adding: " + obj.name);
					// Names are dictionary keys, so two objects with the same name make Add throw.
					m_namedObjects.Add(obj.name, obj);
				}
			}

			exposureArea	= GetComponent<ExposureArea>();
			rpgEffects		= GetComponents<RPGEffect>();
		}


		private void Start() {
			if (m_objects != null && m_objects.Length > 0) {
				// Sized to the object count so one tree query can return every object.
				m_sampleArray		= new NavMeshObject[m_objects.Length];

				// Seeded with the first rect, then widened to the union of all rects.
				Rect rect			= m_objects[0].GetRect();
				foreach (NavMeshObject obj in m_objects) {
					Rect r			= obj.GetRect();
					if (r.xMin < rect.xMin) rect.xMin = r.xMin;
					if (r.xMax > rect.xMax) rect.xMax = r.xMax;
					if (r.yMin < rect.yMin) rect.yMin = r.yMin;
					if (r.yMax > rect.yMax) rect.yMax = r.yMax;
				}

				m_objectTree		= new QuadTree<NavMeshObject>(0, rect);
				foreach (NavMeshObject obj in m_objects) {
					m_objectTree.Insert(obj);
				}
			}
		}

		public void OnDrawGizmos() {
		}
		public static NavMeshManager Instance {
			get {
				return m_instance;
			}
		}

		public bool isDirty {
			get {
				// A change at frame 100 reads dirty at frames 100 and 101 (0 and 1 < 2), not 102.
				return Time.frameCount - m_dirtyFrame < 2;
			}
		}

		public NavMeshObject GetObject(string name) {
			if (m_namedObjects.ContainsKey(name))
				return m_namedObjects[name];
			return null;
		}
		public int SampleObjects(Vector3 position, int maxAreas, ref NavMeshObject[] output) {
			// Returns 0 before Start or with no objects; output needs room for maxAreas entries.
			if (m_objectTree == null) return 0;
			Vector2 flatPos = new Vector2(position.x, position.z);
			int nItems = m_objectTree.Get(flatPos, m_sampleArray.Length, ref m_sampleArray, 0);

			int nOutput = 0;
			for (int i = 0; i < nItems; ++i) {
				// The tree narrows only by x/z; inactive objects are skipped and the exact test
				// decides.
				if (!m_sampleArray[i].gameObject.activeSelf) continue;
				if (m_sampleArray[i].IsPointInsideNoBoundsCheck(position)) {
					output[nOutput] = m_sampleArray[i];
					++nOutput;
					if (nOutput >= maxAreas) return nOutput;
				}
			}

			return nOutput;

		}

		public bool SetObjectActive(string name, bool active) {
			if (!m_namedObjects.ContainsKey(name)) return false;
			// Only a real state change marks the frame dirty.
			if (m_namedObjects[name].gameObject.activeSelf != active) {
				m_dirtyFrame = Time.frameCount;
			}
			m_namedObjects[name].gameObject.SetActive(active);
			return true;
		}
		protected void OnDestroy() {
			m_instance			= null;
		}
	}
}
