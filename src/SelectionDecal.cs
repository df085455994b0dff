/*
 * Marks the actor the player has targeted. A world decal object, taken from Game.Instance, is
 * parented under the actor's selection marker and sized from its NavMeshAgent radius. Each frame a
 * screen-space RectTransform is placed over the actor's head; when clamp is on it is held inside
 * screen margins and, at an edge, swaps to an arrow sprite turned toward the actor. SetTarget
 * locks an actor and shows the decal, and Hide releases the actor and parks the decal back under
 * the Game object. IsBigEnemy tests the decal's world scale against a threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class SelectionDecal : MonoBehaviour
{
    /// <summary>
    /// World X scale of the decal above which the big decal material is used and IsBigEnemy reports
    /// true.
    /// </summary>
    public static readonly float bigEnemyScaleChecker = 3.5f;

    public const float selectionDecalScaler = 3.5f;

    public Sprite normalSprite;

    [Header("Clamping")]
    public bool clamp = false;

    [ShowWhen("clamp")] public Sprite clampingSprite;
    [ShowWhen("clamp")] public Vector2 minInside = Vector2.zero;
    [ShowWhen("clamp")] public float fixAngle = 90.0f;

    /// <summary>
    /// Awake assigns it only if it is still empty, but OnDestroy clears it whichever instance is
    /// destroyed.
    /// </summary>
    public static SelectionDecal Instance;

    private Vector3 m_targetScreenPosition = Vector3.zero;
    private Vector2 m_size = Vector2.zero;
    private Vector2 m_sizeArrow = Vector2.zero;
    private float m_scale = -0.12f;
    private float m_animToScale = -0.1f;
    private float m_animationSpeedMultiplier = 0.3f;
    private RectTransform m_rectTransform;
    private Image m_image;
    private IsometricCamera m_camera;
    private bool m_updatePosition;
    private Actor m_lockedActor;
    private Vector3 m_screenSize;
    private GameObject m_selectionDecal;
    private Decal _selectionDecalComponent;
    private Material _selDecalSmallMat;
    private Material _selDecalBigMat;
    private bool _newTarget = false;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        m_rectTransform = GetComponent<RectTransform>();
        m_image = GetComponent<Image>();
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        m_size = new Vector2(120.0f, 30.0f);
        m_sizeArrow = new Vector2(600.0f, 600.0f);
        m_image.enabled = false;
        m_updatePosition = false;

        m_image.color = Color.white;
        // Start needs Game.Instance with its selection decal and both decal materials set; the
        // decal begins inactive.
        m_selectionDecal = Game.Instance.selectionDecal;
        _selectionDecalComponent = m_selectionDecal.GetComponentInChildren<Decal>();
        _selDecalSmallMat = Game.Instance.selectionDecalSmall;
        _selDecalBigMat = Game.Instance.selectionDecalBig;

        m_selectionDecal.SetActive(false);
    }

    private void Update()
    {
        UpdatePosition();
    }

    public void SetTarget(Actor actor)
    {
        if (actor == null)
        {
            return;
        }

        // Dead actors are ignored and the current lock stays unchanged.
        if (actor && actor.isDead)
        {
            return;
        }

        if (!m_rectTransform)
        {
            return;
        }

        // The camera is fetched again whenever it differs from the game's current isometric
        // camera.
        if (!m_camera || (m_camera && m_camera != Game.Instance.isometricCamera))
        {
            m_camera = Game.Instance.isometricCamera;
        }

        if (!m_camera)
        {
            return;
        }

        m_updatePosition = true;

        // _newTarget is true only on the call that switches to a different actor; repeated calls
        // for the same actor only refresh the decal's parent, scale and rotation.
        if (m_lockedActor != actor)
        {
            m_lockedActor = actor;
            _newTarget = true;
            if (m_lockedActor && (m_lockedActor.life == m_lockedActor.maximumLife))
            {
                InfobarController.Instance.SetVisibleHealthBar(m_lockedActor, true, false);
            }
        }
        else
        {
            _newTarget = false;
        }

        if (m_lockedActor != null)
        {
            // The decal is reparented before GetLocalScale runs, because that method walks the new
            // parent chain.
            m_selectionDecal.transform.parent = m_lockedActor.GetBodyMarker(m_lockedActor.selectionMarkerPosition, Actor.BodyMarker.Pivot);
            m_selectionDecal.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            NavMeshAgent enemyAgent = m_lockedActor.GetComponentInParent<NavMeshAgent>();
            if (enemyAgent != null)
            {
                // With agent radius 0.5 and selectionDecalScale 1 the target world size is 0.5 ×
                // 3.5 = 1.75; without an agent it is 3.5.
                float radius = enemyAgent.radius * SelectionDecal.selectionDecalScaler * m_lockedActor.selectionDecalScale;
                m_selectionDecal.transform.localScale = GetLocalScale(radius, true);
                m_selectionDecal.transform.rotation = Quaternion.identity;
                m_selectionDecal.SetActive(true);
            }
            else
            {
                float radius = SelectionDecal.selectionDecalScaler * m_lockedActor.selectionDecalScale;
                m_selectionDecal.transform.localScale = GetLocalScale(radius, true);
                m_selectionDecal.transform.rotation = Quaternion.identity;
                m_selectionDecal.SetActive(true);
            }
            //Zbog hack-a promene skin-ova - na weapon switch ce ucitati novi decal material
            //ovde necemo svaki tick da kacimo materijale da nebi zaostarali performanse
            if (_newTarget)
                _selectionDecalComponent.m_Material = (m_selectionDecal.transform.lossyScale.x > bigEnemyScaleChecker ? _selDecalBigMat : _selDecalSmallMat);
        }
        if (_newTarget)
        {
            InfobarController.Instance.SetVisibleHealthBar(m_lockedActor, true, false);
        }
    }

    public static bool IsBigEnemy
    {
        get
        {
            if(Instance == null)
            {
                return false;
            }

            return Instance.m_selectionDecal.transform.lossyScale.x > bigEnemyScaleChecker;
        }
    }

    public void Hide(bool rememberLastActor = false)
    {
        if (m_image.enabled)
        {
            m_image.enabled = false;
        }
        m_lockedActor = null;
        m_updatePosition = false;
        HideSelectionDecal();
    }

    private void HideSelectionDecal()
    {
        // The released decal goes back under the Game object at local origin and is switched off.
        m_selectionDecal.transform.parent = Game.Instance.transform;
        m_selectionDecal.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        m_selectionDecal.SetActive(false);
    }

    private float GetAngle(Transform from, Transform to)
    {
        float angle = 0.0f;

        Vector3 fromFlat = from.position;
        fromFlat.y = 0.0f;
        Vector3 toFlat = to.position;
        toFlat.y = 0.0f;
        
        Vector3 direction = (fromFlat - toFlat);
        direction.Normalize();

        // Measures the direction from the target to the player on the XZ plane, in degrees from
        // +X, plus fixAngle. A player directly on the target's +X side gives 0 + 90 = 90.
        angle = Mathf.Atan2(direction.z, direction.x) * Mathf.Rad2Deg + fixAngle;
        return angle;
    }

    private void UpdatePosition()
    {
        if (m_updatePosition && m_lockedActor != null)
        {
            // Upper-right corner of the allowed screen area, mirroring the minInside margin at the
            // lower left.
            m_screenSize = new Vector2(Screen.width - minInside.x, Screen.height - minInside.y);

            m_targetScreenPosition = m_camera._WorldToScreenPoint(m_lockedActor.GetBodyMarker(Actor.BodyMarker.OverHead, Actor.BodyMarker.BodyCenter).position);
            m_targetScreenPosition.z = 0.0f;
            m_targetScreenPosition.y += m_lockedActor.selectionYOffset;

            if (clamp)
            {
                // Holds the point within [minInside, screen minus minInside]. On a 1920x1080
                // screen with a 50x50 margin, X stays within 50..1870 and Y within 50..1030.
                m_targetScreenPosition = Vector2.Max(m_targetScreenPosition, minInside);
                m_targetScreenPosition = Vector2.Min(m_targetScreenPosition, m_screenSize);

                if (IsClamped)
                {
                    m_rectTransform.sizeDelta = m_sizeArrow;
                    m_image.sprite = clampingSprite;
                    m_rectTransform.rotation = Quaternion.AngleAxis(GetAngle(Game.player.transform, m_lockedActor.transform), Vector3.forward);
                }
                else
                {
                    m_rectTransform.sizeDelta = m_size;
                    m_rectTransform.rotation = Quaternion.identity;
                    if (m_image.sprite != normalSprite)
                    {
                        m_image.sprite = normalSprite;
                    }
                }
            }
            else
            {
                m_rectTransform.sizeDelta = m_size + m_lockedActor.selectionSize;
                m_rectTransform.rotation = Quaternion.identity;
                if (m_image.sprite != normalSprite)
                {
                    m_image.sprite = normalSprite;
                }
            }


            m_rectTransform.position = m_targetScreenPosition;
            m_rectTransform.localScale = Vector3.one;
            m_image.enabled = false;
        }
    }

    private bool IsClamped
    {
        get
        {
            // Exact float comparison is enough here, because clamping copies the bound value
            // itself into any coordinate outside the range. A point lying exactly on an edge also
            // counts as clamped.
            if(m_targetScreenPosition.x == minInside.x || m_targetScreenPosition.x == m_screenSize.x || m_targetScreenPosition.y == minInside.y || m_targetScreenPosition.y == m_screenSize.y)
            {
                return true;
            }

            return false;
        }
    }
    /// <summary>
    /// Calculates local scale of gameObject in an attempt to counter the 
    /// effects of the scales of its parents. 
    /// NOTE: MUST but done AFTER setting transform.parent.
    /// </summary>
    public Vector3 GetLocalScale(float radius, bool keepY)
    {
        // Without a decal or a locked actor the raw radius is returned with no correction.
        Vector3 goalLossyScale = new Vector3(radius, radius, radius);
        if (m_selectionDecal == null || m_lockedActor == null)
            return goalLossyScale;

        Vector3 parentScale = Vector3.one;
        Transform parent = m_selectionDecal.transform.parent;
        // Multiplies the local scales from the decal's parent upward, stopping before the actor's
        // own transform or at the scene root. The actor's own scale therefore still reaches the
        // decal's lossy scale.
        while(parent != null && parent != m_lockedActor.transform)
        {
            parentScale.x *= parent.localScale.x;
            parentScale.y *= parent.localScale.y;
            parentScale.z *= parent.localScale.z;
            parent = parent.parent;
        }

        // prevent division by 0
        parentScale.x = Mathf.Max(parentScale.x, 0.01f);
        // Each product is raised to at least 0.01, so the correction below is at most 100 per
        // axis.
        parentScale.y = Mathf.Max(parentScale.y, 0.01f);
        parentScale.z = Mathf.Max(parentScale.z, 0.01f);

        Vector3 correctionFactor = new Vector3(
            1.0f / parentScale.x,
            1.0f / parentScale.y,
            1.0f / parentScale.z);

        // With a single parent scaled 2 and radius 1.75, X and Z become 0.875. When keepY is set,
        // Y stays 1.75 with no correction.
        return new Vector3(
            goalLossyScale.x * correctionFactor.x,
            keepY ? goalLossyScale.y : goalLossyScale.y * correctionFactor.y,
            goalLossyScale.z * correctionFactor.z);
    }
}
