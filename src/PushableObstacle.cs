using System.Collections;
using UnityEngine;
using UnityEngine.AI;


[RequireComponent(typeof(NavMeshAgent))]
[SelectionBase]
public class PushableObstacle : UniqueMonoBehaviour {

    public enum MovementType {
        Roll,   // roll or rotate like a ball
        Push    // move forward/backward and side to side as a column or dolly
    }

    /// <summary>
    /// A block counts as moving only after more than 0.15 s of continuous displacement, so small
    /// nudges do not start the move effect.
    /// </summary>
    public const float MovementDetectionThreshold   = 0.15f;
    public const float MovementFakePhysicsTreshold  = 1.0f;
    
    #region public fields
    public WorldType world;

    public float rotationSpeed = 0.15f;

    /// <summary>
    /// How the obstacle should move.
    /// </summary>
    [Tooltip("How the obstacle should move.")]
    public MovementType pushType;


    [Header("Rotation")]
    /// <summary>
    /// Transform of the rolling objects.
    /// Rotation root must be child of this obstacle.
    /// </summary>
    [Tooltip("Transform of the rolling objects.\nRotation root must be child of this obstacle.")]
    public Transform rotationRoot;


    [Header("Freeze Movement Axis")]
    /// <summary>
    /// Freeze X axis movement
    /// </summary>
    public bool freezeX;


    /// <summary>
    /// Freeze Z axis movement
    /// </summary>
    public bool freezeZ;


    [Header("FXs")]
    /// <summary>
    /// FX played during movement (attached to transform).
    /// </summary>
    [Tooltip("FX played during movement (attached to transform).")]
    public FX onMoveFX;
    #endregion

    #region private fields
    /// <summary>
    /// Public so it can be set per instance; when false, loading a save leaves the active state of
    /// the object unchanged.
    /// </summary>
    public bool serializeWasActive = true;

    private Vector3 m_prevPosition;

    private bool m_isMoving         = false;
    private FX m_onMoveFX           = null;
    private float m_movingTime      = 0.0f;

    private bool m_enemiesAreInTrigger  = false;

    private NavMeshAgent m_agent;
    private bool _wasActive;
    #endregion

    #region unity callbacks
    void Awake() {
        m_agent = GetComponent<NavMeshAgent>();
    }

    void Start() {
        m_prevPosition = transform.position;
    }

    void OnEnable() {
        // Set on every enable and never cleared, so the saved value records whether the block has
        // been active at least once.
        _wasActive = true;
    }

    void Update() {
        // While enemies overlap the trigger, the block is put back at its last position and its
        // agent stops, so it cannot be shoved. The lower avoidance priority number of 20 makes it
        // more important than at 60 in the agent's avoidance.
        if (m_agent.isActiveAndEnabled && m_agent.isOnNavMesh) {
            if (m_enemiesAreInTrigger) {
                transform.position = m_prevPosition;
                m_agent.avoidancePriority = 20;
                m_agent.Stop();
                return;
            } else {
                m_agent.avoidancePriority = 60;
                m_agent.Resume();
            }
        } else {
            // Without an active agent on the NavMesh, any movement effect fades out and no
            // movement is tracked.
            if (m_onMoveFX != null) {
                m_onMoveFX.FadeOut(FX.ComponentMask.All, 3.0f);
                m_onMoveFX = null;
            }
            return;
        }

        // rotation must be set
        if (rotationRoot == null) {
            return;
        }
    
        // apply freeze
        Vector3 newPosition = transform.position;
        if (freezeX) {
            newPosition.x = m_prevPosition.x;
            transform.position = newPosition;
        }

        if (freezeZ) {
            newPosition.z = m_prevPosition.z;
            transform.position = newPosition;
        }


        // get translation
        Vector3 positionDiff = newPosition - m_prevPosition;
        float sqrMagnitude = positionDiff.sqrMagnitude;
        // Moves under 0.01 units (0.0001 squared) are treated as still.
        if (sqrMagnitude > 0.0001f) {
            // set threshold
            float magnitude = Mathf.Sqrt(sqrMagnitude);

            // based on current move
            switch (pushType) {
            case MovementType.Roll: {
                    // rotate the child (this must rotate bounce, not collider as the degrees are proportional)
                    Vector3 axis = Vector3.Cross(positionDiff.normalized, Vector3.up);
                    float degrees = rotationSpeed / magnitude;

                    // The roll angle is sin(distance × rotationSpeed × 2π) converted to degrees,
                    // so it stays within ±57.3° per frame. For example, a distance of 0.1 with a
                    // speed of 0.15 gives about 5.4°.
                    rotationRoot.RotateAround(rotationRoot.position, axis, -Mathf.Sin(positionDiff.magnitude * rotationSpeed * 2 * Mathf.PI) * Mathf.Rad2Deg);
                }
                break;

            case MovementType.Push: {
                    // not needed as we are using NavMesh.
                }
                break;
            }

            // reset threshold
            m_prevPosition = newPosition;

            // on move start
            m_movingTime += Time.deltaTime;
            if (!m_isMoving && m_movingTime > MovementDetectionThreshold) {
                m_isMoving = true;

                // spawn fx and stick to transform
                if (m_onMoveFX == null && onMoveFX != null) {
                    m_onMoveFX = FX.Spawn<FX>(onMoveFX, transform, true);
                }

                if (m_onMoveFX) {
                    OnSpawnMoveFxDelayed(m_onMoveFX);
                }
            }
        }


        // on move stop
        else if (m_isMoving && m_movingTime > MovementDetectionThreshold) {
            m_isMoving = false;
            m_movingTime = 0.0f;

            // despawn fx
            if (m_onMoveFX != null) {
                m_onMoveFX.FadeOut(FX.ComponentMask.All, 3.0f);
                m_onMoveFX = null;
            }
        } else {
            // on frame stop
            m_movingTime = 0.0f;
        }
    }


    void OnDisable() {
        // despawn fx
        if (m_onMoveFX != null) {
            m_onMoveFX.FadeOut(FX.ComponentMask.All, 3.0f);
            m_onMoveFX = null;
        }
    }


    void FixedUpdate() {
        // Cleared at the start of every physics step. OnTriggerStay runs later in the same step and
        // sets it again while an enemy is still inside, so the flag holds until the next physics step.
        m_enemiesAreInTrigger = false;
    }


    void OnTriggerStay(Collider collider) {
        if (collider.gameObject.layer == LayerMask.NameToLayer("enemy")) {
            AIController ai = collider.GetComponentInParent<AIController>();
            // An enemy-layer collider with no AIController always blocks the push. Otherwise the
            // enemy must be targettable, and if it is a summon it blocks only once it is fully
            // summoned.
            if (ai == null || (ai != null && (!ai.summons || (ai.summons && ai.summonState == AIController.SummonState.Summoned)) && ai.targettable)) {
                m_enemiesAreInTrigger = true;
            }
        }
    }
    #endregion


    #region Methods
    /// <summary>
    /// Returns if this object is moving.
    /// </summary>
    public bool IsMoving {
        get { return m_isMoving; }
    }


    /// <summary>
    /// Returns moving time in seconds.
    /// </summary>
    public float MovingTime {
        get { return m_movingTime; }
    }

    /// <summary>
    /// returns if this object can be pushed.
    /// </summary>
    public bool CanBePushed {
        get { return !m_enemiesAreInTrigger; }
    }


    protected void OnSpawnMoveFxDelayed(FX fxToFadeIn) {
        StartCoroutine(OnMoveSpawnFxAsync(fxToFadeIn));
    }


    protected IEnumerator OnMoveSpawnFxAsync(FX _fxOnMove){
        // OnSpawn is delayed to the end of the frame, after the spawn has attached the effect to
        // this transform.
        yield return new WaitForEndOfFrame();
        _fxOnMove.OnSpawn();
    }
    #endregion

    #region serialization
    public override bool Serialize(ref SaveList data) {
        SerializationStorage store = new SerializationStorage();
        store.set("pos", (SerializableVector3)transform.position);
        store.set("rot", (SerializableQuaternion)transform.rotation);

        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        store.set("agent_enabled", agent && agent.enabled);

        store.set("was_active_once", _wasActive);
        return Serialization.Serialize(store, ref data);
    }


    public override bool Deserialize(ref SaveList data) {
        SerializationStorage store = Serialization.Deserialize<SerializationStorage>(ref data);
        if (store != null) {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            if (agent != null) {
                // The agent is turned off while the position is written, because an active agent
                // would otherwise keep the object on its own NavMesh position. It is re-enabled
                // afterwards from the saved state.
                agent.enabled = false;
            }

            transform.position = store.get<SerializableVector3>("pos", transform.position);
            transform.rotation = store.get<SerializableQuaternion>("rot", transform.rotation);

            if (agent != null) {
                agent.enabled = store.get("agent_enabled", true);
            }

            if (serializeWasActive) {
                gameObject.SetActive(store.get("was_active_once", false));
            }

            return true;
        }
        return false;
    }
    #endregion
}
