/*
 * Decides which static scene objects (meshes, point and spot lights, FX, particles, decals and
 * audio sources) are switched on, based on camera visibility, with a separate set for the real and
 * dream worlds. Initialize must run first: it gathers the objects into one dictionary keyed by
 * GameObject, widens mesh bounds along directional-light shadows, and deactivates every tracked
 * object. It then feeds one bounding sphere per object into two Unity CullingGroups, one per
 * world. Their callbacks turn objects on or off in the current world and queue those of the other
 * world until ChangeCullingCamera switches worlds. Update separately toggles audio sources by
 * distance to the listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VisibilityCuller {
    /// <summary>
    /// Used as the full box size, not a radius: the particle bounds get extents of 5, so their
    /// culling sphere radius is about 8.66 (the length of (5,5,5)).
    /// </summary>
    private static readonly float ParticleCullingRadius = 10f;

    private bool m_staticMeshCullingEnabled;
    /// <summary>
    /// One entry per tracked object; the InitializeStatics overloads can hit the same GameObject
    /// more than once, and AddStaticObject merges those hits into this entry.
    /// </summary>
    private Dictionary<GameObject, VisObject> m_staticObjects = new Dictionary<GameObject, VisObject>();

    /// <summary>
    /// Dream-world objects that became visible while the real world was active; ChangeCullingCamera
    /// activates them when the player enters the dream world.
    /// </summary>
    private HashSet<GameObject> m_dreamSet = new HashSet<GameObject>();
    /// <summary>
    /// Real-world objects that became visible while the dream world was active; handled the same
    /// way on the switch back.
    /// </summary>
    private HashSet<GameObject> m_realSet = new HashSet<GameObject>();

    private List<GameObject> m_statics;
    /// <summary>
    /// Index-aligned with m_cullingSpheres: sphere i in that array belongs to object i here, which
    /// is how CullingGroupStateChanged maps an event index back to a GameObject.
    /// </summary>
    private List<GameObject> m_staticsReal;
    /// <summary>
    /// Index-aligned with m_cullingSpheresDream in the same way.
    /// </summary>
    private List<GameObject> m_staticsDream;

    private List<GameObject> m_dreamList = new List<GameObject>();
    private List<GameObject> m_realList = new List<GameObject>();


    //keep a map of the static objects visibility when the player moves between worlds
    private Dictionary<GameObject, bool> m_visibilityMap = new Dictionary<GameObject, bool>();

    private CullingGroup m_cullingGroup;
    private CullingGroup m_cullingGroupDream;
    private BoundingSphere[] m_cullingSpheres;
    private BoundingSphere[] m_cullingSpheresDream;
    /// <summary>
    /// Audio-type objects whose active state Update sets from the listener distance.
    /// </summary>
    private VisObject[] m_distCheckedAudios;
    private Light[] m_sceneLights;
    private bool m_isDream;

    /// <summary>
    /// Culling record for one object: it holds either a box (bounds) or a radius around the
    /// object's position, and isRadius tells Initialize which shape to turn into a bounding sphere.
    /// </summary>
    internal class VisObject {
        public GameObject gameObject;
        public Bounds bounds;
        public float radius;
        public float radiusSq;
        public Type type = Type.Mesh;
        public bool isRadius { get; private set; }

        public VisObject(Type type, GameObject go, Bounds bounds) {
            this.gameObject = go;
            this.type = type;
            this.bounds = bounds;
            this.isRadius = false;
        }

        public VisObject(Type type, GameObject go, float radius) {
            this.gameObject = go;
            this.type = type;
            this.radius = radius;
            this.radiusSq = radius * radius;
            this.isRadius = true;
        }
    }

    /// <summary>
    /// Mesh objects are the only ones whose bounds are widened for shadows, and Audio objects are
    /// the only ones added to distance checking.
    /// </summary>
    public enum Type {
        Mesh,
        Particle,
        Light,
        FX,
        Decal,
        Audio,
    }

    public VisibilityCuller() {

    }

    /// <summary>
    /// Returns at once until Initialize has filled m_distCheckedAudios.
    /// </summary>
    public void Update(Vector3 audioListenerPos) {
        //check distance audio sources
        if (m_distCheckedAudios != null) {
            for (int ai = 0; ai < m_distCheckedAudios.Length; ai++) {
                VisObject vobj = m_distCheckedAudios[ai];

                if (vobj == null || vobj.gameObject == null)
                    continue;

                float distSq = (vobj.gameObject.transform.position - audioListenerPos).sqrMagnitude;

                // Compares squared lengths to avoid a square root; with a maxDistance of 20
                // (radiusSq 400), a listener 15 units away gives 225, so the source is switched
                // on.
                bool isActive = distSq <= vobj.radiusSq;

                // Calls SetActive only when the state actually changes.
                if (isActive != vobj.gameObject.activeSelf) {
                    vobj.gameObject.SetActive(isActive);
                }
            }
        }
    }

    /// <summary>
    /// Classifies each object tagged "static" and records its bounds or culling radius.
    /// </summary>
    private void InitializeStatics(IEnumerable<GameObject> staticObjs) {
        foreach (GameObject go in staticObjs) {

            Light light = go.GetComponentInChildren<Light>();

            if (light) {
                // Only non-baked point lights count here; spot lights are added by the Light
                // overload.
                if (light.type != LightType.Point || light.isBaked) {
                    light = null;
                }
            }

            FX fx = go.GetComponentInChildren<FX>();

            bool parentIsStatic = false;

            Transform parent = go.transform.parent;

            // Walks every ancestor, so only the topmost "static" object in a hierarchy is tracked
            // and a nested one is not toggled a second time.
            while (parent) {
                if (parent.tag == "static") {
                    parentIsStatic = true;
                    break;
                }

                parent = parent.parent;
            }

            if (parentIsStatic)
                continue;

            if (go.GetComponentInParent<Actor>() != null || go.GetComponentInParent<Wreck>() != null)
                continue;

            ParticleSystem particleSystem = go.GetComponentInChildren<ParticleSystem>();

            MeshRenderer[] renderers = go.GetComponentsInChildren<MeshRenderer>();

            //don't add static meshes that won't never be culled
            if (!m_staticMeshCullingEnabled && fx == null && renderers != null && renderers.Length > 0)
                continue;

            Type type = Type.Mesh;
            bool radius = false;

            // Light and FX objects get a radius only when they are alone, with no renderers; an
            // object that mixes them keeps the Mesh type and uses merged bounds.
            if (light && fx == null && (renderers == null || renderers.Length == 0)) {
                type = Type.Light;
                radius = true;
            } else if (fx && light == null && (renderers == null || renderers.Length == 0)) {
                type = Type.FX;
                radius = true;
            } else if (light == null && fx == null && particleSystem != null) {
                type = Type.Particle;
            }

            ManuallyCulledObject manuallyCulledObject = go.GetComponent<ManuallyCulledObject>();

            // A manual culling sphere replaces every size computed below but keeps the type chosen
            // above.
            if (manuallyCulledObject && manuallyCulledObject.cullingSphere) {
                AddStaticObject(go, type, manuallyCulledObject.cullingSphere.radius);
                continue;
            }

            if (type == Type.Particle) {
                var particleBnd = new Bounds(go.transform.position, Vector3.one * ParticleCullingRadius);
                AddStaticObject(go, Type.Particle, particleBnd);
                continue;
            }

            // A one-unit cube at the object's position, replaced by the first renderer's bounds.
            Bounds bnd = new Bounds(go.transform.position, Vector3.one);

            bool hasRenderer = false;

            if (renderers != null) {
                foreach (MeshRenderer renderer in renderers) {
                    if (hasRenderer == false) {
                        bnd = renderer.bounds;
                        hasRenderer = true;
                    }
                    else {
                        bnd.Encapsulate(renderer.bounds);
                    }
                }
            }

            // Objects with no renderer, light or FX are never tracked.
            if (hasRenderer || light || fx) {
                float lightRadius = 0f;
                if (light) {
                    // Bounds take a size, so a light of range 8 adds a box of extents 4 around the
                    // light.
                    Vector3 lightBndSize = new Vector3(light.range, light.range, light.range);

                    Bounds lightBnd = new Bounds(light.gameObject.transform.position, lightBndSize);

                    bnd.Encapsulate(lightBnd);

                    lightRadius = light.range * 2f;//ignore "darkness" part of the light
                }

                if (fx) {
                    Vector3 lightBndSize = Vector3.one * fx.cullingRadius;

                    Bounds lightBnd = new Bounds(fx.gameObject.transform.position, lightBndSize);

                    bnd.Encapsulate(lightBnd);

                    // When an object has both a light and an FX, the FX radius overwrites the
                    // light's; such an object is never a radius object, so the value goes unused.
                    lightRadius = fx.cullingRadius;
                }

                if (radius) {
                    AddStaticObject(go, type, lightRadius);
                }
                else {
                    AddStaticObject(go, type, bnd);
                }
            }
        }
    }

    /// <summary>
    /// Runs over every light in the scene, not only the "static" ones, and first applies the
    /// platform's shadow rule to each of them.
    /// </summary>
    private void InitializeStatics(IEnumerable<Light> staticLights) {
        int layer_player = LayerMask.NameToLayer("player");
        foreach (Light light in staticLights) {
            if (light.type != LightType.Directional &&
                light.gameObject.layer != layer_player &&
                !PlatformSettings.NonDirectionalLightsCanCastShadows) {
                light.shadows = LightShadows.None;
            }

            // Only non-baked spot and point lights outside the player layer are culled.
            if ((light.type != LightType.Spot && light.type != LightType.Point) || light.gameObject.layer == layer_player || light.isBaked)
                continue;

            var switcherFX = light.GetComponentInParent<SwitcherFX>();//don't include switcherfx's lights

            if (switcherFX) {
                continue;
            }

            // When the GameObject overload already added this object, AddStaticObject keeps the
            // larger of the two radii.
            AddStaticObject(light.gameObject, Type.Light, light.range * 2f);
        }
    }

    private void InitializeStatics(IEnumerable<Decal> staticDecals) {
        foreach (Decal decal in staticDecals) {
            if (decal.tag != "static" || decal.GetComponentInParent<PawnController>())
                continue;

            AddStaticObject(decal.gameObject, Type.Decal, decal.decalBounds);
        }
    }

    private void InitializeStatics(IEnumerable<AudioSource> statisAudios) {
        int layer_player = LayerMask.NameToLayer("player");
        foreach (AudioSource audioSource in statisAudios) {
            if (audioSource.gameObject.layer == layer_player)
                continue;

            // Looks on the source's own object as well as on its ancestors, so any script there
            // excludes the source.
            if (audioSource.GetComponentInParent<MonoBehaviour>())//don't add audio sources attached to things (machines etc)
                continue;

            AddStaticObject(audioSource.gameObject, Type.Audio, audioSource.maxDistance);
        }
    }

    /// <summary>
    /// Registers both the real-world and dream-world FX of every switch entry.
    /// </summary>
    private void InitializeStatics(IEnumerable<SwitcherFX> switcherFXs) {
        foreach (SwitcherFX switcherFX in switcherFXs) {
            for (int i = 0; i < switcherFX.entry.Length; i++) {
                SwitcherFX.FxSwitchEntry entry = switcherFX.entry[i];

                if (entry.realworldFx != null) {
                    // Takes FX that are inactive or not tagged "static"; the GameObject overload
                    // only sees "static"-tagged objects.
                    if (!entry.realworldFx.gameObject.activeSelf || entry.realworldFx.tag != "static")
                        AddStaticObject(entry.realworldFx.gameObject, Type.FX, entry.realworldFx.cullingRadius);
                }

                if (entry.dreamworldFx != null) {
                    if (!entry.dreamworldFx.gameObject.activeSelf || entry.dreamworldFx.tag != "static")
                        AddStaticObject(entry.dreamworldFx.gameObject, Type.FX, entry.dreamworldFx.cullingRadius);
                }
            }
        }
    }

    private void AddStaticObject(GameObject go, Type type, Bounds bnd) {
        if (!m_staticObjects.ContainsKey(go)) {
            m_staticObjects.Add(go, new VisObject(type, go, bnd));
        }
        else {
            // A Mesh hit turns the merged entry into a Mesh; any other type keeps the entry's
            // first type, and the box always grows.
            if (type == Type.Mesh) {
                m_staticObjects[go].type = type;
            }

            m_staticObjects[go].bounds.Encapsulate(bnd);
        }
    }

    private void AddStaticObject(GameObject go, Type type, float radius) {
        if (!m_staticObjects.ContainsKey(go)) {
            m_staticObjects.Add(go, new VisObject(type, go, radius));
        }
        else {
            // A second radius can only enlarge the entry; radiusSq keeps the value from the first
            // hit.
            m_staticObjects[go].radius = Mathf.Max(m_staticObjects[go].radius, radius);
        }
    }

    /// <summary>
    /// Counts only lights found by Initialize, so it must be called after Initialize; a light must
    /// be active, enabled and have a positive range to count.
    /// </summary>
    public int GetActiveLightCount() {
        int total = 0;

        foreach (Light light in m_sceneLights) {
            if (light != null) {
                if (light.gameObject.activeSelf &&
                    light.isActiveAndEnabled &&
                    light.range > 0f) {
                    total++;
                }
            }
        }

        return total;
    }

    /// <summary>
    /// Must run once, after the scene is loaded and Game.camera exists, before Update, the
    /// callbacks or Destroy do anything useful.
    /// </summary>
    public void Initialize(bool staticMeshCullingEnabled) {
        m_staticMeshCullingEnabled = staticMeshCullingEnabled;

        int layer_player = LayerMask.NameToLayer("player");

        m_sceneLights = GameObject.FindObjectsOfType<Light>();

        Decal[] staticDecals = GameObject.FindObjectsOfType<Decal>();

        var audioSources = GameObject.FindObjectsOfType<AudioSource>();

        var switcherFXs = GameObject.FindObjectsOfType<SwitcherFX>();

        List<GameObject> staticMeshChildren = new List<GameObject>(GameObject.FindGameObjectsWithTag("static"));

        // The GameObject pass runs first, so later passes merge into entries it made.
        InitializeStatics(staticMeshChildren);
        InitializeStatics(m_sceneLights);
        InitializeStatics(staticDecals);
        InitializeStatics(audioSources);
        InitializeStatics(switcherFXs);

        // Fixes the order of all tracked objects; the loops below split it into the per-world
        // lists.
        m_statics = new List<GameObject>(m_staticObjects.Keys);
        m_staticsReal = new List<GameObject>();
        m_staticsDream = new List<GameObject>();

        m_visibilityMap = new Dictionary<GameObject, bool>();

        // Each shadow-casting directional light widens the bounds in turn, so several lights add
        // up.
        foreach (Light light in m_sceneLights) {
            if (light.type != LightType.Directional || light.shadows == LightShadows.None || light.gameObject.layer == layer_player)
                continue;

            if (light.GetComponentInParent<Actor>())
                continue;

            Vector3 forward = light.transform.forward;

            // A light pointing straight down (forward.y = -1) gives 0, and a nearly flat one
            // approaches 0.75.
            float castAmount = (1f - Mathf.Abs(forward.y)) * 0.75f;

            foreach (GameObject go in m_statics) {
                VisObject vobj = m_staticObjects[go];

                if (vobj.type != Type.Mesh)
                    continue;

                // Looks only at a Renderer on the object itself, not on its children.
                Renderer renderer = go.GetComponent<Renderer>();

                if (!renderer || renderer.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.Off) {
                    continue;
                }

                Bounds bnd = vobj.bounds;

                // Casts from the top corner of the box along the light down to the box's floor; a
                // light pointing upward or level gives no hit and leaves the box unchanged.
                Plane plane = new Plane(Vector3.up, bnd.min);
                Ray ray = new Ray(bnd.max, forward);

                float dist = 0f;
                if (plane.Raycast(ray, out dist)) {
                    Vector3 shadowPoint = ray.GetPoint(dist);

                    Vector3 shadowDelta = shadowPoint - ray.origin;

                    // Example: forward (0.6,-0.8,0) gives castAmount 0.15; for a box 4 high the
                    // hit is 5 away, shadowDelta is (3,-4,0), scaled to (3,-0.6,0), so the box
                    // grows 3 along x and 0.6 down.
                    shadowDelta.y *= castAmount;//lower values cast more shadow

                    Bounds shadowBounds = bnd;
                    shadowBounds.min += shadowDelta;
                    shadowBounds.max += shadowDelta;

                    bnd.Encapsulate(shadowBounds);
                    // Bounds is a struct, so the widened copy must be written back.
                    vobj.bounds = bnd;
                }
            }
        }

        m_cullingGroup = new CullingGroup();
        m_cullingGroup.targetCamera = Game.camera.GetComponent<Camera>();

        m_cullingGroupDream = new CullingGroup();
        m_cullingGroupDream.targetCamera = Game.camera.GetComponent<Camera>();

        List<VisObject> physObjs = new List<VisObject>();
        List<VisObject> audioObjs = new List<VisObject>(); ;

        List<BoundingSphere> cullingSpheresList = new List<BoundingSphere>();
        List<BoundingSphere> cullingSpheresDreamList = new List<BoundingSphere>();

        // Each object added to a world list gets exactly one sphere in that world's array in the
        // same step, which keeps the lists index-aligned.
        for (int i = 0; i < m_statics.Count; i++) {
            VisObject vobj = m_staticObjects[m_statics[i]];

            if (vobj.type == Type.Audio) {
                audioObjs.Add(vobj);
            }
            else {
                physObjs.Add(vobj);
            }

            brireto.ISwitchable switchable = m_statics[i].GetComponent<brireto.ISwitchable>();

            if (switchable != null) {
                switch (switchable.switcher) {
                    case WorldType.REALWORLD:
                        m_staticsReal.Add(m_statics[i]);

                        if (vobj.isRadius) {
                            cullingSpheresList.Add(new BoundingSphere(vobj.gameObject.transform.position, vobj.radius));
                        }
                        else {
                            var bnd = vobj.bounds;

                            // A box becomes the sphere that encloses it: its radius is the
                            // half-diagonal.
                            cullingSpheresList.Add(new BoundingSphere(bnd.center, bnd.extents.magnitude));
                        }

                        break;
                    case WorldType.DREAMWORLD:
                        m_staticsDream.Add(m_statics[i]);

                        if (vobj.isRadius) {
                            cullingSpheresDreamList.Add(new BoundingSphere(vobj.gameObject.transform.position, vobj.radius));
                        }
                        else {
                            var bnd = vobj.bounds;

                            cullingSpheresDreamList.Add(new BoundingSphere(bnd.center, bnd.extents.magnitude));
                        }
                        break;
                    // A switchable with any other world value is treated like an unswitched object
                    // and goes into both worlds.
                    default:
                        m_staticsReal.Add(m_statics[i]);
                        m_staticsDream.Add(m_statics[i]);

                        if (vobj.isRadius) {
                            cullingSpheresDreamList.Add(new BoundingSphere(vobj.gameObject.transform.position, vobj.radius));
                            cullingSpheresList.Add(new BoundingSphere(vobj.gameObject.transform.position, vobj.radius));
                        }
                        else {
                            var bnd = vobj.bounds;
                            cullingSpheresDreamList.Add(new BoundingSphere(bnd.center, bnd.extents.magnitude));
                            cullingSpheresList.Add(new BoundingSphere(bnd.center, bnd.extents.magnitude));
                        }

                        break;
                }
            }
            else {
                m_staticsReal.Add(m_statics[i]);
                m_staticsDream.Add(m_statics[i]);

                if (vobj.isRadius) {
                    cullingSpheresDreamList.Add(new BoundingSphere(vobj.gameObject.transform.position, vobj.radius));
                    cullingSpheresList.Add(new BoundingSphere(vobj.gameObject.transform.position, vobj.radius));
                }
                else {
                    var bnd = vobj.bounds;
                    cullingSpheresDreamList.Add(new BoundingSphere(bnd.center, bnd.extents.magnitude));
                    cullingSpheresList.Add(new BoundingSphere(bnd.center, bnd.extents.magnitude));
                }
            }


            // Every tracked object, audio included, starts inactive and is shown only once a
            // CullingGroup reports it visible; audio sources are also toggled by Update.
            m_statics[i].SetActive(false);//start statics off!

            m_visibilityMap.Add(m_statics[i], false);
        }

        m_distCheckedAudios = audioObjs.ToArray();

        m_cullingSpheres = cullingSpheresList.ToArray();
        m_cullingSpheresDream = cullingSpheresDreamList.ToArray();

        m_cullingGroup.SetBoundingSpheres(m_cullingSpheres);
        m_cullingGroup.SetBoundingSphereCount(m_cullingSpheres.Length);

        m_cullingGroupDream.SetBoundingSpheres(m_cullingSpheresDream);
        m_cullingGroupDream.SetBoundingSphereCount(m_cullingSpheresDream.Length);

        // Callbacks are attached last, after both sphere arrays are set.
        m_cullingGroup.onStateChanged = CullingGroupStateChanged;

        m_cullingGroupDream.onStateChanged = CullingGroupStateChangedDream;
    }

    /// <summary>
    /// Frees the native CullingGroups; Initialize must have run, and a second call throws because
    /// the groups are then null.
    /// </summary>
    public void Destroy() {
        m_cullingGroup.Dispose();
        m_cullingGroup = null;

        m_cullingGroupDream.Dispose();
        m_cullingGroupDream = null;
    }

    /// <summary>
    /// Retargets both groups to the current camera and sets m_isDream from Game.isDreamworld;
    /// m_isDream stays false until this is called.
    /// </summary>
    public void ChangeCullingCamera() {
        m_cullingGroup.targetCamera = Game.camera.GetComponent<Camera>();
        m_cullingGroupDream.targetCamera = Game.camera.GetComponent<Camera>();

        //make sure things always get put away on change
        if (Game.isDreamworld) {
            m_isDream = true;
            // Activates the objects of the new world that became visible while the other world was
            // active, then empties that queue.
            foreach (var go in m_dreamSet) {
                if (go != null && go.activeSelf == false) {
                    go.SetActive(true);
                }
            }
            m_dreamSet.Clear();
        }
        else {
            m_isDream = false;
            foreach (var go in m_realSet) {
                if (go != null && go.activeSelf == false) {
                    go.SetActive(true);
                }
            }
            m_realSet.Clear();
        }
    }

    /// <summary>
    /// Returns false for objects that are not tracked, leaving result false.
    /// </summary>
    public bool TryGetObjectVisibility(GameObject obj, out bool result) {
        return m_visibilityMap.TryGetValue(obj, out result);
    }

    /// <summary>
    /// Untracked objects count as visible.
    /// </summary>
    public bool IsObjectVisible(GameObject obj) {
        bool result = false;

        if (m_visibilityMap.TryGetValue(obj, out result)) {
            return result;
        }

        return true;
    }

    /// <summary>
    /// Handles real-world sphere events; evt.index is a position in m_staticsReal.
    /// </summary>
    void CullingGroupStateChanged(CullingGroupEvent evt) {
        GameObject go = m_staticsReal[evt.index];

        if (go == null) {
            return;
        }

        if (evt.hasBecomeVisible) {
            // Objects in both worlds share one map entry, so whichever group reported last decides
            // it.
            m_visibilityMap[go] = true;

            if (!m_isDream) {
                go.SetActive(true);
            }
            else {
                // While in the dream world, a real-world object that becomes visible is only
                // queued, not activated.
                m_realSet.Add(go);
            }
        }
        else if (evt.hasBecomeInvisible) {
            m_visibilityMap[go] = false;

            if (!m_isDream) {
                go.SetActive(false);
            }
            else {
                // A queued object that turns invisible again is dropped, so the switch does not
                // activate it.
                if (m_realSet.Contains(go)) {
                    m_realSet.Remove(go);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of CullingGroupStateChanged for dream-world spheres, indexed into m_staticsDream.
    /// </summary>
    void CullingGroupStateChangedDream(CullingGroupEvent evt) {
        GameObject go = m_staticsDream[evt.index];

        if (go == null) {
            return;
        }

        if (evt.hasBecomeVisible) {
            m_visibilityMap[go] = true;

            if (m_isDream) {
                go.SetActive(true);
            }
            else {
                m_dreamSet.Add(go);
            }
        }
        else if (evt.hasBecomeInvisible) {
            m_visibilityMap[go] = false;

            if (m_isDream) {
                go.SetActive(false);
            }
            else {
                if (m_dreamSet.Contains(go)) {
                    m_dreamSet.Remove(go);
                }
            }
        }
    }
}
