// Stand-in of the Unity engine: GameObject (components, active state, tag, layer, Find).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // The scene a root object lives in; null for a template (a prefab loaded from Resources),
        // which is in no scene and never runs. A child lives in its root's scene.
        internal SceneData m_Scene;
        private string m_Tag = "Untagged";
        // Made while a scene was being built: its Awake/OnEnable wait until the build is over.
        internal bool m_AwaitingLoad;
        // The template of a prefab that the start builds in code: Instantiate runs this builder.
        internal Func<GameObject> m_Builder;

        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31 and reports an error for
        /// any other value.
        /// </summary>
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            Init(name, typeof(Transform), PlayerLoop.SceneForNewObject());
        }

        internal GameObject(string name, Type transformType, SceneData scene)
        {
            Init(name, transformType, scene);
        }

        private void Init(string name, Type transformType, SceneData scene)
        {
            this.name = name;
            m_Scene = scene;
            m_AwaitingLoad = PlayerLoop.s_Building;
            Transform t = (Transform)Activator.CreateInstance(transformType, true);
            t.m_GameObject = this;
            m_Components.Add(t);
            m_Transform = t;
            PlayerLoop.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }

        internal SceneData SceneOf()
        {
            return m_Transform.root.gameObject.m_Scene;
        }

        // Live: in a loaded scene (not a template) and not destroyed.
        internal bool IsLive { get { return !m_Destroyed && SceneOf() != null; } }

        public string tag
        {
            get { return m_Tag; }
            // Any string is kept as the tag here, whereas Unity throws when the tag is not defined
            // in the project's tag list.
            set { m_Tag = value; }
        }

        /// <summary>
        /// A tag that is not defined simply gives false here, where Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        // ---- active state ----
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) PlayerLoop.OnActiveInHierarchyChanged(this, now);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return PlayerLoop.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        // By the script's type name, as the engine does.
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                Type t = c.GetType();
                if (t.Name == type || t.FullName == type) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, typeof(T), includeInactive, found, true);
            return found.Count > 0 ? (T)(object)found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, typeof(T), includeInactive, found, false);
            T[] result = new T[found.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, includeInactive, found, false);
            return found.ToArray();
        }

        // Walks up from this object; inactive objects are skipped, as in the engine.
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (c is T r) return r;
            }
            return default(T);
        }

        // Depth first, this object first.
        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (!type.IsInstanceOfType(c)) continue;
                found.Add(c);
                if (firstOnly) return;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, type, includeInactive, found, firstOnly);
                if (firstOnly && found.Count > 0) return;
            }
        }

        // Calls the method (no parameters, any access) on every MonoBehaviour of this object.
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            // The message reaches this object's MonoBehaviours even while the object is inactive,
            // whereas Unity sends no message to an inactive object.
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                System.Reflection.MethodInfo m = Messages.FindMethod(mb.GetType(), methodName, 0);
                if (m == null) continue;
                received = true;
                Messages.Call(mb, m, null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- find ----
        // An active object by name, or by path "a/b/c" from a root object.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in PlayerLoop.LiveObjects())
                {
                    if (go.m_Transform.m_Parent != null || go.name != rootName || !go.activeInHierarchy) continue;
                    if (slash < 0) return go;
                    Transform t = go.m_Transform.Find(path.Substring(slash + 1));
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            foreach (GameObject go in PlayerLoop.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.LiveObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
