/*
 * Turns an intact object into its wreck pieces. SpawnWrecks can be triggered by a collision, by a
 * sharp drop in speed, or by a caller. It disables the object's own colliders, activates and
 * unparents the Wreck pieces, hides the renderers, spawns or toggles configured objects and
 * notifies onDestroyed. Awake caches colliders, renderers and wrecks, and records starting values
 * of the chosen material parameters. Update fades those parameters toward zero or black over
 * timeResetParameter seconds, and once spawned polls CheckDestroy to despawn the spawner through
 * LeanPool. Revive restores the intact state, and Serialize and Deserialize persist only the
 * spawned flag, replaying the spawn on load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lean;
using Random = UnityEngine.Random;

/// <summary>
/// Implements brireto.ISerializable through Serialize and Deserialize at the end of the class.
/// </summary>
public class WreckSpawner : MonoBehaviour, brireto.ISerializable
{
    /// <summary>
    /// None keeps the spawner in the scene. OnActivation despawns it in the CheckDestroy call made
    /// at the end of SpawnWrecks. OnWrecksFinished waits until every non-null wreck reports
    /// isDestroyed, checking each Update.
    /// </summary>
    public enum DestroyMethod
    {
        None,
        OnActivation,
        OnWrecksFinished
    }

    /// <summary>
    /// All spawns every prefab in spawnObjects. Random spawns just one of them.
    /// </summary>
    public enum SpawnObjectType
    {
        All,
        Random
    }

    /// <summary>
    /// name is turned into a shader property ID in Awake. type decides whether the value is read as
    /// a float and faded to 0, or read as a Color and faded to black.
    /// </summary>
    [System.Serializable]
    public struct MaterialParameterChangeInfo
    {
        public enum Type
        {
            Float,
            Color
        }

        public string   name;
        public Type     type;
    }

    /// <summary>
    /// bone is a wreck root whose pose is copied from the pawn bone of the same name. slotName
    /// names a pawn child whose active state decides whether wreckParent is shown. childWreck is
    /// filled in Awake from bone's children.
    /// </summary>
    [Serializable]
    public class AttachBone
    {
        public GameObject bone;
        public GameObject wreckParent;
        public string slotName;
        [HideInInspector]
        public Wreck childWreck;
    }

    [Tooltip("Additional (non-child) wrecks that should be spawned by this spawner")]
    public Wreck[] wrecks;                          //!< additional (non-child) wrecks that should get activated on wreck spawn, this is useful to avoid nested prefabs
    [Tooltip("These will be also hidden upon destructions, as if they belonged to this object")]
    [ShowWhen("hideOnSpawn")]
    public Renderer[] compositeRenderers;           //!< these renderers will be also affected by hide on spawn setting
    [Tooltip("When the base object should be destroyed")]
    public DestroyMethod m_destroyMethod = DestroyMethod.OnWrecksFinished;     //!< when the base object should be destroyed
    [Tooltip("When checked will hide spawner after wrecks are spawned")]
    public bool hideOnSpawn = true;                 //!< when true the spawner will hide itself after spawning wreck
    [Tooltip("When defined, wrecks will move away from center of explosion")]
    public Transform centerOfExplosion;             //!< when defined wrecks will move away from the center of explosion
    [Tooltip("Scale applied to the linear velocities of wrecks")]
    [Range(0.0f, 10.0f)]
    public float velocityScale = 1.0f;              //!< verlocity scale to apply to utilize top velocity from the wreck
    [Tooltip("If checked, object can be broken when its velocity rapidly drops (impact with ground etc.)")]
    public bool physicalBreak = false;              //!< false by default
    [Tooltip("Breaking velocity, the lower, the faster object breaks on physical impact")]
    [Range(0.1f, 10.0f)]
    [ShowWhen("instantBreak", ShowWhenAttribute.Condition.Equals, false)]
    public float breakVelocity = 1.0f;              //!< the lower the velocity is the faster object will break on impact
    [Tooltip("If checked, object will be broken upon first collision")]
    [ShowWhen("physicalBreak", ShowWhenAttribute.Condition.Equals, true)]
    public bool instantBreak = false;               //!< instant break on first collision
    [Tooltip("When checked, all Colliders that are not part of Wreck are disabled")]
    public bool disableNonwreckCollidersOnSpawn = true;    //!< when set all colliders that are not part of wreck will be disabled
    [Tooltip("Rigidbodies to activate when WreckSpawner spawns wrecks.")]
    public Rigidbody[] activateRigidbodies;         //!< rigidbodies to activate when wreck spawns
    [Header("Spawn")]
    public GameObject[]     spawnObjects;
    public SpawnObjectType  spawnType;
    [Tooltip("When checked, Spawn Objects will have their scale inherited from this object.")]
    public bool spawnObjectsInheritScale = true;
    [Header("Activate")]
    public GameObject[] activateObjects;
    [Tooltip("Overrides other behaviour and disables the object on spawn / enables on respawn (be careful with this one - behaviour might collide)")]
    public GameObject[] deactivateObjects;
    [Header("Material change")]
    public MaterialParameterChangeInfo[] materialParameters;
    /// <summary>
    /// This is the fade duration in seconds. With the default of 0, the fade never runs, because
    /// m_timeToUpdate starts at 0 and is never below it.
    /// </summary>
    public float                         timeResetParameter = 0.0f;
    public delegate void OnDestroyed(GameObject killer);
    /// <summary>
    /// Invoked once per spawn with the killer, which may be null. Reset clears it, so subscribers
    /// must register again after a revive.
    /// </summary>
    public OnDestroyed          onDestroyed;
    /// <summary>
    /// When this list has entries, SpawnWrecks leaves m_wrecks inactive, and bone wrecks are
    /// handled by AlignWrecksToSkeleton instead. Awake and SpawnWrecks iterate the list without a
    /// null check, so it must be assigned.
    /// </summary>
    public List<AttachBone>     attachToBones;

    protected bool                      m_spawned = false;              //!< prevention from spawning wrecks more than once
    /// <summary>
    /// Holds this object's own colliders plus child colliders without a Wreck.
    /// GetComponentsInChildren also returns this object's colliders, so entries can repeat, which
    /// is harmless when toggling them.
    /// </summary>
    protected List<Collider>            m_colliders = new List<Collider>();
    protected List<Renderer>            m_renderers = new List<Renderer>();     //!< renderers to deactivate after the spawn
    protected HashSet<Wreck>            m_wrecks = new HashSet<Wreck>();        //!< wrecks that are children of spawner
    protected Rigidbody                 m_rigidbody = null;             //!< rigidbody of the component (intialized if needed only)
    protected float                     m_prevVelocity = 0f;            //!< previous velocity of rigidbody (used for break detection)
    /// <summary>
    /// Counts the seconds accumulated by ChangeMaterialParameter. ResetMaterialParameter sets it
    /// back to zero.
    /// </summary>
    protected float                     m_timeToUpdate = 0.0f;

    /// <summary>
    /// Both dictionaries are keyed by material instance. m_prevMaterialParameter keeps the values
    /// captured in Awake, and m_actMaterialParameter is the working set that the fade changes.
    /// </summary>
    protected Dictionary<Material, _MaterialParameterState> m_prevMaterialParameter = new Dictionary<Material, _MaterialParameterState>();
    protected Dictionary<Material, _MaterialParameterState> m_actMaterialParameter = new Dictionary<Material, _MaterialParameterState>();

    protected ActorDamager      m_actorDamager = null;

    #region Unity event functions
    void OnCollisionEnter(Collision col)
    {
        if (physicalBreak && instantBreak)
        {
            SpawnWrecks(null);
        }
    }

    void Awake()
    {
        // Cache colliders and renderers
        m_colliders.AddRange(GetComponents<Collider>());
        m_renderers.AddRange(GetComponents<Renderer>());
        // The composite renderers join the own renderers, so hideOnSpawn hides and Revive shows
        // them together.
        m_renderers.AddRange(compositeRenderers);

        m_rigidbody = GetComponent<Rigidbody>();

        // This damager is re-activated in Revive.
        m_actorDamager = GetComponentInChildren< ActorDamager >();

        // Preload spawning objects
        if (spawnObjects != null)
        {
            foreach (GameObject go in spawnObjects)
            {
                // LeanPool is warmed with 8 instances per prefab, so later spawns can reuse pooled
                // objects.
                LeanPool.Preload(go, 8);
            }
        }

        // Initialize wrecks (inside this object)
        if (wrecks != null && wrecks.Length > 0)
        {
            foreach (Wreck wreck in wrecks)
            {
                if (wreck != null)
                {
                    m_wrecks.Add(wreck);
                }
            }
        }
        else
        {
            // If manual definition is empty, looking for them in children
            Wreck[] childWrecks = gameObject.GetComponentsInChildren<Wreck>(true);
            if (childWrecks != null)
            {
                foreach (Wreck childWreck in childWrecks)
                {
                    m_wrecks.Add(childWreck);
                }
            }
        }

        // Make sure to not disable colliders that are part of wreck (in case colliders were not setup manually)
        Collider[] childColliders = GetComponentsInChildren<Collider>();
        if (childColliders != null)
        {
            foreach (Collider childCol in childColliders)
            {
                // Colliders on Wreck objects are left out, so disabling non-wreck colliders never
                // switches off the pieces themselves.
                if (childCol.GetComponent<Wreck>() == null)
                {
                    m_colliders.Add(childCol);
                }
            }
        }

        foreach (AttachBone ab in attachToBones)
        {
            if ( ab.bone == null )
            {
                continue;
            }

            // GetComponentInChildren also checks bone itself and returns the first Wreck it finds.
            ab.childWreck = ab.bone.GetComponentInChildren<Wreck>();
            if (ab.childWreck)
            {
                // Removing the handler before adding it keeps exactly one subscription, even if
                // this runs for a wreck that is already subscribed.
                ab.childWreck.onRemoveFromSceneDelegate -= OnSkeletonWreckRemovedFromScene;
                ab.childWreck.onRemoveFromSceneDelegate += OnSkeletonWreckRemovedFromScene;
            }
        }

        // For each configured parameter, every activate object's material that has the property
        // gets its current value captured. A material already captured for an earlier parameter is
        // skipped, so only one parameter per material is tracked.
        foreach (MaterialParameterChangeInfo mv in materialParameters)
        {
            int shaderProperty = Shader.PropertyToID(mv.name);


            if ( activateObjects != null )
            {
                foreach ( GameObject activateObject in activateObjects )
                {
                    if ( activateObject == null )
                        continue;

                    MeshRenderer mr = activateObject.GetComponent< MeshRenderer >();

                    if ( mr == null )
                        continue;

                    // Reading renderer.material creates a per-renderer material instance on first
                    // access. That is why this instance, rather than the shared material, is the
                    // dictionary key.
                    if ( mr.material == null )
                        continue;

                    if (m_prevMaterialParameter.ContainsKey(mr.material))
                        continue;

                    if (!mr.material.HasProperty(shaderProperty ) )
                        continue;

                    _MaterialParameterState prevState = new _MaterialParameterState();

                    switch (mv.type)
                    {
                        case MaterialParameterChangeInfo.Type.Float:
                        {
                            prevState.type = _MaterialParameterState.Type.Float;
                            prevState.floatValue = mr.material.GetFloat(shaderProperty);
                            break;
                        }

                        case MaterialParameterChangeInfo.Type.Color:
                        {
                            prevState.type = _MaterialParameterState.Type.Color;
                            prevState.colorValue = mr.material.GetColor(shaderProperty);
                            break;
                        }

                        default:
                            break;
                    }

                    prevState.nameID = shaderProperty;

                    m_prevMaterialParameter.Add(mr.material, prevState);
                }

               
                // The working copy is rebuilt after each parameter pass, so the final rebuild
                // contains every captured material.
                m_actMaterialParameter.Clear();
                Utils.AddDictionaryWithOriginalValues(m_actMaterialParameter, m_prevMaterialParameter );
            }
        }
    }

    void Update()
    {
        // Once spawned, Update only polls CheckDestroy, and the break detection below stops.
        if(m_spawned)
        {
            CheckDestroy();
        }
        else if (physicalBreak)
        {
            // Only a moving, non-kinematic body is watched for a break.
            if (m_rigidbody && !m_rigidbody.isKinematic)
            {
                float velocity = m_rigidbody.velocity.magnitude;
                if (m_prevVelocity > breakVelocity && velocity < m_prevVelocity && velocity <= breakVelocity)
                {
                    // The body is made kinematic before spawning, so the intact object no longer
                    // moves while its wrecks take over.
                    m_rigidbody.isKinematic = true;
                    SpawnWrecks(); // Break it
                }

                // The speed is stored after the check, so the next frame compares against this
                // frame's value.
                m_prevVelocity = m_rigidbody.velocity.magnitude;
            }
        }

        // The fade runs while the accumulated time is below timeResetParameter, whether or not
        // wrecks have been spawned. It requires materialParameters to be assigned.
        if (materialParameters.Length > 0 && activateObjects != null && m_timeToUpdate < timeResetParameter)
        {
            ChangeMaterialParameter();
        }
    }
    #endregion


    /// <summary>
    /// Change Material's Parameter by Time.
    /// </summary>
    public void ChangeMaterialParameter()
    {
        m_timeToUpdate += Time.deltaTime;

        foreach ( GameObject activateObject in activateObjects )
        {
            if ( activateObject == null )
                continue;

            MeshRenderer mr = activateObject.GetComponent< MeshRenderer >();

            if ( mr == null )
                continue;

            if ( mr.material == null )
                continue;

            // Materials that had no state captured in Awake are skipped.
            if ( !m_actMaterialParameter.ContainsKey( mr.material) )
                continue;
            
            _MaterialParameterState _state = m_actMaterialParameter[ mr.material];

            if ( !mr.material.HasProperty( _state.nameID ) )
                continue;

            switch ( _state.type )
            {
                case _MaterialParameterState.Type.Float:
                {
                    // Each step lerps from the already faded value, not the original, with t =
                    // elapsed / duration. Example with duration 1 s and 0.5 s frames: 10 becomes 5
                    // at t = 0.5, then 0 at t = 1, after which Update stops calling this method.
                    _state.floatValue = Mathf.Lerp( _state.floatValue, 0.0f, m_timeToUpdate / timeResetParameter );
                    mr.material.SetFloat( _state.nameID, _state.floatValue );
                    break;
                }

                case _MaterialParameterState.Type.Color:
                {
                     _state.colorValue = Color.Lerp( _state.colorValue, Color.black, m_timeToUpdate / timeResetParameter );
                    mr.material.SetColor(_state.nameID, _state.colorValue);
                    break;
                }

                default:
                    break;
            }

            m_actMaterialParameter[ mr.material] = _state;
        }
    }

    /// <summary>
    /// Spawn all wrecks awaking them from inactive-state.
    /// </summary>
    /// <param name="killer">object that caused the destruction, spawned pawns are turned to face it</param>
    public void SpawnWrecks(GameObject killer = null)
    {
        // This guard makes repeated calls do nothing until Reset clears m_spawned.
        if (m_spawned)
            return;

        m_spawned = true;

        // Disable non-wreck colliders, so wrecks can spread around
        if (disableNonwreckCollidersOnSpawn)
        {
            foreach (Collider col in m_colliders)
            {
                if (col)
                {
                    col.enabled = false;
                }
            }
        }

        // When bone attachments are configured, ordinary wrecks stay inactive here.
        // AlignWrecksToSkeleton activates the bone wrecks instead.
        if ( attachToBones.Count == 0 )
        {
            // Activate wrecks first, since we might be facing some of them at the time of despawn
            foreach (Wreck wreck in m_wrecks)
            {
                if (wreck != null)
                {
                    wreck.Activate(centerOfExplosion, velocityScale);
                    // Each wreck keeps its world pose while leaving this hierarchy, so it stays in
                    // the scene after this object is despawned.
                    wreck.transform.SetParent(null, true);           // leave current parent
                }
            }
        }

        // Hide renderer from first generation
        if (hideOnSpawn)
        {
            if (m_renderers != null)
            {
                foreach (Renderer r in m_renderers)
                {
                    r.enabled = false;
                }
            }
        }

        if (activateRigidbodies != null)
        {
            foreach (var rb in activateRigidbodies)
            {
                if (rb)
                {
                    rb.isKinematic = false;
                }
            }
        }

        // Spawn objects
        if (spawnObjects != null )
        {
            switch (spawnType)
            {
                case SpawnObjectType.All:
                    foreach (GameObject go in spawnObjects)
                    {
                        GameObject spawned = null;
                        if (go.GetComponent<Actor>())     //if spawnprefab is a game entity (has an actor component), need to spawn it via Game.Spawn() so it will be registered into the game correctly 
                        {
                            spawned = Game.Spawn(go, transform.position, transform.forward, false).gameObject;
                        }
                        else
                        {
                            spawned = LeanPool.Spawn(go, transform.position, transform.rotation);
                        }

                        // Inherit scale
                        spawned.transform.localScale = spawnObjectsInheritScale ? transform.localScale : go.transform.localScale;


                        if (killer)
                        {
                            FaceObjectTo(spawned, killer);
                        }
                    }
                    break;
                case SpawnObjectType.Random:
                    GameObject spawnedObject = null;

                    // Random.Range with int arguments excludes the upper bound, so every index
                    // from 0 to Length - 1 can be picked.
                    GameObject prefab = spawnObjects[Random.Range(0, spawnObjects.Length)];

                    if (prefab.GetComponent<Actor>())    //if spawnprefab is a game entity (has an actor component), need to spawn it via Game.Spawn() so it will be registered into the game correctly 
                    {
                        spawnedObject = Game.Spawn(prefab, transform.position, transform.forward, false).gameObject;
                    }
                    else
                    {
                        spawnedObject = LeanPool.Spawn(prefab, transform.position, transform.rotation);
                    }

                    // Inherit scale
                    spawnedObject.transform.localScale = spawnObjectsInheritScale ? transform.localScale : prefab.transform.localScale;

                    if (killer)
                    {
                        FaceObjectTo(spawnedObject, killer);
                    }
                    break;
            }
        }

        // Activate objects
        if (activateObjects != null)
        {
            foreach (GameObject go in activateObjects)
            {
                if (go != null)
                {
                    go.SetActive(true);
                }
            }
        }

        // Deactivate objects
        if (deactivateObjects != null)
        {
            foreach (GameObject go in deactivateObjects)
            {
                if (go != null)
                {
                    go.SetActive(false);
                }
            }
        }

        if (onDestroyed != null)
        {
            // Subscribers are notified before CheckDestroy, which with OnActivation despawns this
            // object within this same call.
            onDestroyed(killer);
        }
        CheckDestroy();
    }

    /// <summary>
    /// aligns wrecks (that are bone wrecks) to the skeleton of character - assumes charactes head / weapon / shield are bones (hidden / active)
    /// </summary>
    public void AlignWrecksToSkeleton(PawnController pawn, GameObject damager )
    {
        // avg is the unit direction from the pawn to the damager. It is only used in the branch
        // that requires a damager.
        Vector3 avg = Vector3.zero;
        if (pawn != null && damager != null)
        {
            avg = damager.transform.position - pawn.transform.position;
            avg.Normalize();
        }

        int boneCount = attachToBones.Count;

        for (int i = 0; i < boneCount; i++)
        {
            var boneInfo = attachToBones[i];

            if (boneInfo.bone == null || string.IsNullOrEmpty(boneInfo.slotName))
            {
                continue;
            }

            // pawn is dereferenced here without a check, so callers must pass a pawn.
            Transform itemTransform = UnityUtils.Search(pawn.transform, boneInfo.slotName);
            if (itemTransform != null)
            {
                // If the pawn's item in this slot is still shown, wreckParent is hidden, the child
                // wreck is reset and removed, and the bone is skipped. Otherwise wreckParent is
                // shown and alignment continues. A missing slot also continues.
                bool visible = itemTransform.gameObject.activeSelf;
                if (boneInfo.wreckParent)
                    boneInfo.wreckParent.SetActive(!visible);

                if (visible)
                {
                    // Destroy it on the next frame (after broken one is activated)
                    if (boneInfo.childWreck)
                    {
                        boneInfo.childWreck.ResetWreck();
                        boneInfo.childWreck.RemoveFromScene();
                    }
                    continue;   // if wreck is visible, we can stop trying for the current boneInfo
                }
            }

            // Search for bone to align destroyed to and position and rotation
            Transform pawnBone = UnityUtils.Search(pawn.transform, boneInfo.bone.name, true);
            if (pawnBone != null)
            {
                // The wreck root takes the pawn bone's world position and rotation.
                boneInfo.bone.transform.position = pawnBone.position;
                boneInfo.bone.transform.rotation = pawnBone.rotation;

                if (boneInfo.childWreck != null)
                {
                    var wreck = boneInfo.childWreck;
                    // Bone wrecks always use a velocity scale of 1, whatever velocityScale is set
                    // to.
                    wreck.Activate(centerOfExplosion, 1.0f);
                    wreck.transform.SetParent(null, true);           // leave current parent

                    // direct the wreck from center of pawn to dieing spot

                    if (wreck.rigidBodies != null)
                    {
                        // With an active ragdoll, each body gets the ragdoll's initial velocity
                        // plus a randomized speed along that direction. Otherwise, each body flies
                        // toward the damager at a randomized speed.
                        if (pawn.ragDoll && pawn.ragDoll.isEnabled)
                        {
                            int bodyCount = wreck.rigidBodies.Length;
                            for (int j = 0; j < bodyCount; j++)
                            {
                                var rb = wreck.rigidBodies[j];
                                if (rb == null)
                                    continue;

                                rb.velocity = pawn.ragDoll.initialVelocity + pawn.ragDoll.initialVelocity.normalized * wreck.linearVelocity.Randomize();
                            }
                        }
                        else if (damager != null)
                        {
                            int bodyCount = wreck.rigidBodies.Length;
                            for (int j = 0; j < bodyCount; j++)
                            {
                                var rb = wreck.rigidBodies[j];
                                if (rb == null)
                                    continue;

                                rb.velocity = avg * wreck.linearVelocity.Randomize();
                            }
                        }
                    }
                }
            }
        }
    }

    void OnSkeletonWreckRemovedFromScene(Wreck wreck)
    {
        // Hides the wreckParent of the first attachment whose child wreck left the scene, so
        // nothing stays visible for that slot.
        int boneCount = attachToBones.Count;
        for (int i = 0; i < boneCount; i++)
        {
            AttachBone boneInfo = attachToBones[i];
            if (boneInfo != null && boneInfo.childWreck == wreck)
            {
                if (boneInfo.wreckParent != null)
                {
                    // Hide parent if there is no wreck to show (quirks / logic stacked in WreckChild component)
                    boneInfo.wreckParent.SetActive(false);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Reset object to the initial state (initializes wrecks)
    /// </summary>
    public void Reset()
    {
        // Only clears the flag and subscribers and resets the wrecks. Colliders, renderers and
        // objects are left as they are, and Revive performs the full restore. Unity also calls a
        // MonoBehaviour method named Reset when the component is reset in the editor.
        m_spawned = false;
        onDestroyed = null;

        foreach (Wreck wreck in m_wrecks)
        {
            if (wreck != null)
            {
                wreck.ResetWreck();
            }
        }
    }

    public void Revive()
    {
        Reset();

        // Restoring the material values also restarts the fade clock, so the fade can run again.
        ResetMaterialParameter();

        foreach (Collider col in m_colliders)
        {
            if (col)
            {
                col.enabled = true;
            }
        }

        if (activateRigidbodies != null)
        {
            foreach (var rb in activateRigidbodies)
            {
                if (rb)
                {
                    rb.isKinematic = true;
                }
            }
        }

        // Ensure all wrecks are revived
        foreach (Wreck wreck in m_wrecks)
        {
            if (wreck != null)
            {
                // Each wreck is returned to its initial state, in addition to the ResetWreck done
                // by Reset.
                wreck.SetInitialState();
            }
        }

        // Activate objects
        if (activateObjects != null)
        {
            foreach (GameObject go in activateObjects)
            {
                if (go != null)
                {
                    // This reverses SpawnWrecks: activate objects are switched off and deactivate
                    // objects back on.
                    go.SetActive(false);
                }
            }
        }

        // Deactivate objects
        if (deactivateObjects != null)
        {
            foreach (GameObject go in deactivateObjects)
            {
                if (go != null)
                {
                    go.SetActive(true);
                }
            }
        }

        if (hideOnSpawn)
        {
            if (m_renderers != null)
            {
                foreach (Renderer r in m_renderers)
                {
                    r.enabled = true;
                }
            }
        }

        if ( m_actorDamager != null )
        {
            m_actorDamager.Activate();
        }
    }

    public void MakeSpawned()
    {
        // The object ends up looking intact, but is marked spawned with its wrecks hidden.
        // SpawnWrecks then does nothing, and Update starts polling CheckDestroy.
        Revive();
        m_spawned = true;

        foreach (Wreck wreck in m_wrecks)
        {
            if (wreck == null)
            {
                continue;
            }
            wreck.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rotates the go object to face the killer object (via Y axis)
    /// </summary>
    /// <param name="go">object to rotate (if it has pawn controller it will instantly do it)</param>
    /// <param name="killer">object to face the go object to</param>
    protected void FaceObjectTo(GameObject go, GameObject killer)
    {
        PawnController pawn = go.GetComponent<PawnController>();
        // Only objects with a PawnController are turned. Other spawned objects keep the spawner's
        // rotation.
        if (pawn)
        {
            // Face it to the killer
            pawn.Face2DInstantly(killer.transform.position - go.transform.position);
        }
    }

    protected void RemoveFromScene()
    {
        // Returns this object to LeanPool. The Actor flag below is set on the object after it has
        // been despawned.
        LeanPool.Despawn(gameObject);              // Deactivate / remove

		Actor actor = GetComponent< Actor >();
		if ( actor )
		{
			actor.ignoreOcclusion = true;
		}
    }

    protected void CheckDestroy()
    {
        switch (m_destroyMethod)
        {
            case DestroyMethod.OnActivation:
                RemoveFromScene();
                break;
            case DestroyMethod.OnWrecksFinished:
                // Check if all wrecks are destroyed
                bool destroyed = true;
                // Null wrecks count as finished, so an empty wreck set despawns the spawner at
                // once.
                foreach (var wreck in m_wrecks)
                {
                    if (wreck == null)
                    {
                        continue;
                    }

                    if (!wreck.isDestroyed)
                    {
                        destroyed = false;
                    }
                }

                if (destroyed)
                {
                    RemoveFromScene();
                }

                break;
            default:
                break;
        }
    }

    private void ResetMaterialParameter()
    {
        // Restarts the fade clock and the working copy, then writes the captured original values
        // back onto each material.
        m_timeToUpdate = 0.0f;

        if ( activateObjects != null )
        {
            m_actMaterialParameter.Clear();
            Utils.AddDictionaryWithOriginalValues(m_actMaterialParameter, m_prevMaterialParameter );

            foreach ( GameObject activateObject in activateObjects )
            {
                if ( activateObject == null )
                    continue;

                MeshRenderer mr = activateObject.GetComponent< MeshRenderer >();

                if ( mr == null )
                    continue;

                if ( mr.material == null )
                    continue;

                if ( !m_prevMaterialParameter.ContainsKey( mr.material ) )
                    continue;

                _MaterialParameterState prevState = m_prevMaterialParameter[ mr.material ];
                if ( !mr.material.HasProperty( prevState.nameID ) )
                    continue;

                switch ( prevState.type )
                {
                    case _MaterialParameterState.Type.Float:
                    {
                        mr.material.SetFloat( prevState.nameID, prevState.floatValue );
                        break;
                    }

                    case _MaterialParameterState.Type.Color:
                    {
                        mr.material.SetColor(prevState.nameID, prevState.colorValue);
                        break;
                    }

                    default:
                        break;
                }
            }
        }
    }

    #region Properties

    public bool spawned     { get { return m_spawned; } }

    #endregion

    /// <summary>
    /// Number of active wrecks in spawner
    /// </summary>
    public int numActiveWrecks
    {
        get
        {
            // Counts wrecks that are non-null and not yet destroyed.
            int numActive = 0;
            foreach(var wreck in m_wrecks)
            {
                if( wreck != null && !wreck.isDestroyed )
                {
                    numActive++;
                }
            }
            return numActive;
        }
    }

    /// <summary>
    /// Stores one captured shader value: nameID comes from Shader.PropertyToID, and only the field
    /// that matches type is meaningful.
    /// </summary>
    protected class _MaterialParameterState
    {
        public enum Type
        {
            Float,
            Color
        }

        public Type     type;

        public float    floatValue;
        public Color    colorValue;

        public int      nameID;
    };

    #region Save/Load data
    [System.Serializable]
    protected class WreckSpawnerStorage
    {
        /// <summary>
        /// Only the spawned flag is persisted. Wreck poses and material values are not saved.
        /// </summary>
        public bool spawned;
    }

    public bool Serialize(ref SaveList data)
    {
        WreckSpawnerStorage storage = new WreckSpawnerStorage();
        storage.spawned = m_spawned;

        return Serialization.Serialize(storage, ref data);
    }

    public bool Deserialize(ref SaveList data)
    {
        WreckSpawnerStorage storage;
        if ((storage = Serialization.Deserialize<WreckSpawnerStorage>(ref data)) != null)
        {
            // Revive runs first, so the object starts intact. The spawn is then replayed only if
            // the saved state was spawned.
            Revive();

            if (storage.spawned)
            {
				// Spawn immediately wrecks that were spawned
                SpawnWrecks();

                // Hide active wreckages, so they will not break on deserialize and will be cleared instantly upon loading data
                foreach (Wreck wreck in m_wrecks)
                {
                    if (wreck != null)
                    {
                        wreck.RemoveFromScene(true);
                    }
                }
            }
            return true;
        }

        // Returns false when no storage could be read, in which case the object is left untouched.
        return false;
    }

    #endregion
}
