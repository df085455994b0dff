/*
 * A droppable, pickable object that plays its effect and sounds, registers with Game when dropped
 * and unregisters when picked. Awake gathers the Rigidbody and all colliders once, and OnSpawn,
 * called from Start, turns them back on. Dropped() lets physics toss the gem where it is, while
 * Dropped(position, dropPosition) also starts a half-second arc that LateUpdate runs before
 * placing it at the drop point with a random yaw. Picked and both Dropped methods restart a
 * cooldown that Update counts down and pickable reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Lean;

public sealed class Gem : IItem
{
    public enum GemType
    {
        None = 0,
        A1,
        A2,
        A3,
        B1,
        B2,
        B3,
        C1,
        C2,
        C3,
        D1,
        D2,
        D3,
        E1,
        E2,
        E3,
        F1,
        F2,
        F3,
        G1,
        G2,
        G3,
        H1,
        H2,
        H3,
        I1,
        I2,
        I3,
        J1,
        J2,
        J3,
        K1,
        K2,
        K3,
        L1,
        L2,
        L3,
        M1,
        M2,
        M3,
        N1,
        N2,
        N3
    }


    public enum GemTier
    {
        Tier1 = 0,
        Tier2,
        Tier3,
        Tier4,
        Tier5
    }


    public enum GemCategory
    {
        None = 0,
        CATEGORY_A,
        CATEGORY_B,
        CATEGORY_C,
        CATEGORY_D,
        CATEGORY_E,
        CATEGORY_F,
        CATEGORY_G,
        CATEGORY_H,
        CATEGORY_I,
        CATEGORY_J,
        CATEGORY_K,
        CATEGORY_L,
        CATEGORY_M,
        CATEGORY_N
    }


    /// <summary>
    /// The value set here is replaced with 0.75 in Awake.
    /// </summary>
    [Tooltip("How long can item not be taken after it was dropped")]
    public float pickDelay = 1.5f;

    public FX spawnFx;
    public FX dropSound;
    public FX pickupSound;

    public GemType runeType;
    public GemTier runeTier;
    public GemCategory runeCategory;
    /// <summary>
    /// Seconds left before pickable turns true; Update counts it down to zero and no lower.
    /// </summary>
    private float m_currentDelay = 0.0f;
    private Rigidbody m_rigidBody = null;
    /// <summary>
    /// Live instance of spawnFx. Null means none is shown, so Picked can remove it and a later drop
    /// spawns a new one.
    /// </summary>
    private FX m_spawnFx = null;
    /// <summary>
    /// Makes _SpawnDropSound play dropSound only once per spawn; OnSpawn clears it.
    /// </summary>
    private bool m_spawnedDropSound = false;

    public int rank;

    [Header("RPG Effects")]
    public List<ItemEffect> rpgEffectsWeapon = new List<ItemEffect>();
    public List<ItemEffect> rpgEffectsArmor = new List<ItemEffect>();
    public List<ItemEffect> rpgEffectsCloth = new List<ItemEffect>();
    public List<ItemEffect> rpgEffectsJewel = new List<ItemEffect>();

    /// <summary>
    /// A set, because GetComponentsInChildren also returns the object's own colliders, which
    /// GetComponents has already added.
    /// </summary>
    private HashSet<Collider> m_colliders = new HashSet<Collider>();


    [HideInInspector]
    public float innerSphere = 1.0f;
    public float interactRange = 2.0f;

    /// <summary>
    /// Set by Dropped(position, dropPosition) and cleared when the snap timer runs out; LateUpdate
    /// only moves the gem while it is set.
    /// </summary>
    private bool m_snapping = false;
    private float m_snapTimer = 0.0f;
    /// <summary>
    /// Length of the arc in seconds. LateUpdate advances m_dropProgress at twice the frame time, so
    /// progress reaches about 1 when this runs out.
    /// </summary>
    private const float m_dropTime = 0.5f;
    private const float m_dropTimeAlt = 2f;

    private UnityEngine.Vector3 m_dropPosition = new UnityEngine.Vector3();
    private float m_dropY = 0.0f;
    private float m_dropProgress = 0;
    private float m_yOffset = 0;
    private UnityEngine.Vector3 m_horizontalPos = new UnityEngine.Vector3();


    // Use this for initialization
    private void Awake()
    {
        // Overrides whatever pickDelay the inspector set.
        pickDelay = 0.75f;

        if (spawnFx != null && m_spawnFx == null)
        {
            m_spawnFx = FX.Spawn<FX>(spawnFx, transform);
            m_spawnFx.transform.rotation = new Quaternion(0, 0, 0, 0);
        }

        m_rigidBody = GetComponent<Rigidbody>();
        if (m_rigidBody == null)
        {
            m_rigidBody = GetComponentInChildren<Rigidbody>();
        }

        // Caps the speed at which physics pushes the gem out of overlapping colliders.
        if (m_rigidBody)
        {
            m_rigidBody.maxDepenetrationVelocity = 1.0f;
        }

		Collider[] selfColliders = GetComponents<Collider>();
		foreach (var c in selfColliders)
		{
			m_colliders.Add(c);
		}
		Collider[] childColliders = GetComponentsInChildren<Collider>();
		foreach (var c in childColliders)
		{
			m_colliders.Add(c);
		}
    }


    private void Start()
    {
        // Keeps eight pooled copies of each effect ready.
        LeanPool.Preload(pickupSound, 8);
        LeanPool.Preload(dropSound, 8);
        LeanPool.Preload(spawnFx, 8);

        OnSpawn();
    }


    /// <summary>
    /// Turns physics and every collider back on and re-arms the one-time drop sound.
    /// </summary>
    public override void OnSpawn()
    {
        base.OnSpawn();
        m_spawnedDropSound = false;
        if (m_rigidBody)
        {
            m_rigidBody.isKinematic = false;
        }
        if (m_colliders != null)
        {
            foreach (var c in m_colliders)
            {
                c.enabled = true;
            }
        }
    }


    private void Update()
    {
        m_currentDelay -= Time.deltaTime;
        m_currentDelay = Mathf.Max(m_currentDelay, 0.0f);
    }


    public void LateUpdate()
    {
        if (m_snapping && m_snapTimer > 0.0f)
        {
            m_snapTimer -= Time.deltaTime;

            if (m_snapTimer <= 0.0f)
            {
                // When the timer ends, the gem jumps to the drop point with up to 0.15 units of
                // random x/z offset and stops snapping. It is then released from ItemSnapper and
                // gets its random yaw and drop sound.
                m_dropPosition.x += UnityEngine.Random.Range(-0.15f, 0.15f);
                m_dropPosition.z += UnityEngine.Random.Range(-0.15f, 0.15f);
                transform.position = m_dropPosition;
                m_snapping = false;

                ItemSnapper.Instance.RemoveDroppedItem(m_dropPosition);

                SnapToNavMesh();
                m_snapTimer = 0.0f;
                m_dropProgress = 0;
            }
            else
            {
                // Progress grows at twice real time, so 0.5 s covers 0 to 1, and Vector3.Lerp
                // clamps t to that range.
                m_dropProgress += Time.deltaTime * 2;
                UnityEngine.Vector3 pos = UnityEngine.Vector3.Lerp(m_horizontalPos, m_dropPosition, m_dropProgress);
                pos.y = m_dropY;
                // Each frame height changes by -cos((1 - p) * PI) * 14 * frame time. That is
                // upward at p = 0, flat at p = 0.5 and downward near p = 1, so it builds an
                // up-then-down arc on the running m_dropY. Example: at 60 frames per second the
                // first step rises about 14 * 0.0167 = 0.23 units.
                float yLerp = -UnityEngine.Mathf.Cos((1 - m_dropProgress) * UnityEngine.Mathf.PI) * (m_yOffset * Time.deltaTime);
                pos.y += yLerp;
                m_dropY = pos.y;
                transform.position = pos;
            }
        }
    }


    /// <summary>
    /// Editor gizmos shown when selected: a circle of interactRange around the gem and a wire
    /// sphere of innerSphere at its hit point.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        DebugExtension.DrawCircle(transform.position, Vector3.up, new Color(1, 0.5f, 0.5f), interactRange);
        DebugExtension.DebugWireSphere(GetHitPoint(this.transform), Color.red, innerSphere);
    }


    /// <summary>
    /// Only gives the gem a random yaw and triggers the drop sound; no navigation mesh is queried
    /// here.
    /// </summary>
    private void SnapToNavMesh()
    {
        transform.rotation = Quaternion.Euler(0.0f, UnityEngine.Random.Range(0, 360), 0.0f);

        _SpawnDropSound();
    }


    /// <summary>
    /// Plays dropSound once per spawn and brings back spawnFx if Picked removed it.
    /// </summary>
    private void _SpawnDropSound()
    {
        if (!m_spawnedDropSound)
        {
            m_spawnedDropSound = true;
            if (dropSound != null)
            {
                FX.Spawn(dropSound, transform);
            }
        }
        if (spawnFx != null && m_spawnFx == null)
        {
            m_spawnFx = FX.Spawn<FX>(spawnFx, transform);
        }
    }


    public bool pickable
    {
        get
        {
            return m_currentDelay <= 0.0f;
        }
    }


    /// <summary>
    /// Restarts the cooldown and plays the pickup sound. It removes the spawn effect and clears its
    /// reference, so a later drop spawns a fresh one. It then turns x-ray on, unregisters the gem
    /// from Game and hides its name label.
    /// </summary>
    public void Picked()
    {
        m_currentDelay = pickDelay;
        if (pickupSound != null)
        {
            FX.Spawn(pickupSound, gameObject.transform, false);
        }
        if (m_spawnFx != null)
        {
            m_spawnFx.RemoveFromScene(true);
            m_spawnFx = null;
        }
        Game.SetXRayEnabled(gameObject, true);

        Game.Instance._RemoveItem(this);
        InfobarController.Instance.HideName(gameObject);
    }


    /// <summary>
    /// Activates and unparents the gem and tosses it up at 1 unit per second with a random spin of
    /// 2 to 5 on each axis. It also re-enables the colliders, restarts the cooldown, plays the
    /// effect and drop sound, turns x-ray off and registers the gem with Game.
    /// </summary>
    public void Dropped()
    {
        gameObject.SetActive(true);
        transform.parent = null;

        if (m_rigidBody)
        {
            m_rigidBody.isKinematic = false;
            m_rigidBody.velocity = new Vector3(0.0f, 1.0f, 0.0f);
            m_rigidBody.angularVelocity = new Vector3(UnityEngine.Random.Range(2.0f, 5.0f), UnityEngine.Random.Range(2.0f, 5.0f), UnityEngine.Random.Range(2.0f, 5.0f));
        }
        foreach(Collider col in m_colliders)
        {
            col.enabled = true;
        }
        m_currentDelay = pickDelay;

        if (spawnFx != null && m_spawnFx == null)
        {
            m_spawnFx = FX.Spawn<FX>(spawnFx, transform);
        }
        if (dropSound != null)
        {
            FX.Spawn(dropSound, transform);
        }

        Game.SetXRayEnabled(gameObject, false);

        Game.Instance._AddItem(this);
    }


    /// <summary>
    /// Does what Dropped() does and also starts the arc. LateUpdate moves the gem from position
    /// toward dropPosition over m_dropTime, starting at the height of position.
    /// </summary>
    public void Dropped(Vector3 position, Vector3 dropPosition)
    {
        gameObject.SetActive(true);
        transform.parent = null;

        if (m_rigidBody)
        {
            m_rigidBody.isKinematic = false;
            m_rigidBody.velocity = new Vector3(0.0f, 1.0f, 0.0f);
            m_rigidBody.angularVelocity = new Vector3(UnityEngine.Random.Range(2.0f, 5.0f), UnityEngine.Random.Range(2.0f, 5.0f), UnityEngine.Random.Range(2.0f, 5.0f));
        }
        m_snapping = true;
        m_snapTimer = m_dropTime;
        m_dropPosition = dropPosition;

        m_yOffset = 14f;
        m_dropY = position.y;
        m_horizontalPos = position;
        foreach (Collider col in m_colliders)
        {
            col.enabled = true;
        }

        m_currentDelay = pickDelay;

        if (spawnFx != null && m_spawnFx == null)
        {
            m_spawnFx = FX.Spawn<FX>(spawnFx, transform);
        }
        if (dropSound != null)
        {
            FX.Spawn(dropSound, transform);
        }

        Game.SetXRayEnabled(gameObject, false);

        Game.Instance._AddItem(this);
    }


    /// <summary>
    /// Bundles a gem with a count and a flag; new hides the base class's AsElement.
    /// </summary>
    public new class AsElement
    {
        public Gem gem;
        public int count;
        public bool itemContainsThisCategory;

        public AsElement(Gem gem, int count, bool itemContainsThisCategory)
        {
            this.gem = gem;
            this.count = count;
            this.itemContainsThisCategory = itemContainsThisCategory;
        }
    }


    public override Vector3 GetHitPoint(Transform from)
    {
        return transform.position;
    }


    public override float GetInnerSphere()
    {
        return innerSphere;
    }


    /// <summary>
    /// Returns null instead of an empty list, so callers must check for null, and GetCollider below
    /// does the same.
    /// </summary>
    public override List<CullingSphere> GetExtraTargettables()
    {
        return null;
    }


    public override Collider GetCollider()
    {
        return null;
    }


    public override GameObject GetGameObject()
    {
        return gameObject;
    }
}
