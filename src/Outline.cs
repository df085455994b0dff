/*
 * Drives an outline shader through a MaterialPropertyBlock applied to a set of renderers.
 * _OutlineColor holds a ramp coordinate chosen from the OutlineColor value, or from item rarity
 * for items. _GradientAttribs and _OutlineIntensity carry the renderers' combined vertical extent
 * and strength. Initialize takes renderers and block from an Actor when present, otherwise from
 * child renderers with a new block. Visibility decides whether color or disabledColor is written,
 * and Update keeps the gradient following the bounds.
 */
using UnityEngine;

/// <summary>
/// Script for outlining shader effects.
/// It also supports dynamic gradient changing.
/// </summary>
[AddComponentMenu("Northwind Studio/Effects/Outline")]
public class Outline : MonoBehaviour
{
    /// <summary>
    /// Property IDs are resolved once, so each set call avoids a string lookup.
    /// </summary>
    protected static class Uniforms
    {
        public static readonly int _OutlineIntensity = Shader.PropertyToID("_OutlineIntensity");
        public static readonly int _GradientAttribs = Shader.PropertyToID("_GradientAttribs");
        public static readonly int _OutlineColor = Shader.PropertyToID("_OutlineColor");
        public static readonly int _OutlineMask = Shader.PropertyToID("_OutlineMask");
    }

    public OutlineColor color;

    [Tooltip("Outline color when inactive/unselected.")]
    public OutlineColor disabledColor;

    [Tooltip("When defined, outline minimum-y coord will be overriden with y position of this transform.")]
    public Transform minimumHeightOverride;

    public bool initiallyVisible = false;
    public Texture2D outlineMask;

    protected bool _visible = false;
    protected Actor _actor;
    protected MaterialPropertyBlock _materialPropertyBlock;
    protected Renderer[] _renderers;
    /// <summary>
    /// Only looked up when color is Items; used to refresh the ramp when the item's rarity changes.
    /// </summary>
    private Item _parentItem;
    private bool _initialized;
    /// <summary>
    /// Set when the bounds were too small to measure, so Update keeps retrying while hidden until
    /// they are valid.
    /// </summary>
    private bool _updateUntilValid;
    /// <summary>
    /// x, y and z track minimum y, maximum y and height of the combined bounds; w holds
    /// gradientFactor.
    /// </summary>
    protected Vector4 _gradientAttribs = Vector4.zero;
    /// <summary>
    /// SmoothDamp velocities for x, y and z, reset to zero whenever a value snaps.
    /// </summary>
    protected Vector3 _gradientAttribsSmoothVel = Vector3.zero;

    /// <summary>
    /// The rarity last used for the ramp color, which Update compares with the item's current
    /// rarity.
    /// </summary>
    private IItem.ItemRarity _itemRarity = IItem.ItemRarity.NONE;

    /// <summary>
    /// Triggered automatically on Start();
    /// </summary>
    void Start()
    {
        if (!_initialized)
        {
            Initialize();
        }

        if (initiallyVisible)
        {
            SetVisible(true); // forces redraw/init
        }
        else if (disabledColor != OutlineColor.None)
        {
            // we need to redraw anyway because disabled color is not none
            RefreshGraphics();
        }
    }

    /// <summary>
    /// Triggered automatically every frame;
    /// </summary>
    void Update()
    {
        if (_visible)
        {
            // only update when visible
            UpdateGradientAttribs();

            if (_parentItem != null && _parentItem.itemRarity != _itemRarity)
            {
                Refresh();
            }
        }
        else if (_updateUntilValid && UpdateGradientAttribs())
        {
            _updateUntilValid = false;
            Refresh();
        }
    }

    /// <summary>
    /// When visible, calling this will trigger update of the graphics on all renderers attached.
    /// </summary>
    public void SetVisible(bool visible)
    {
        if (_visible != visible)
        {
            _visible = visible;
            Refresh();
        }
    }

    /// <summary>
    /// Sets up the graphic material block etc.
    /// </summary>
    public void RefreshGraphics()
    {
        if (!_initialized)
        {
            Initialize();
        }

        if (!UpdateGradientAttribs())
        {
            _updateUntilValid = true;
        }

        Refresh();
    }

    /// <summary>
    /// Applies current property block on all renderers.
    /// </summary>
    protected void ApplyPropertyBlock()
    {
        if (_renderers != null)
        {
            var len = _renderers.Length;
            for (var i = 0; i < len; i++)
            {
                Renderer renderer = _renderers[i];
                // Only the object's own active flag is checked; renderers tagged
                // ignore_material_block keep whatever block they have.
                if (renderer == null || !renderer.enabled || !renderer.gameObject.activeSelf)
                {
                    continue;
                }
                if (renderer.gameObject.tag == "ignore_material_block")
                {
                    continue;
                }
                renderer.SetPropertyBlock(_materialPropertyBlock);
            }
        }
    }

    /// <summary>
    /// Writes only the ramp coordinate: color's when visible, disabledColor's when hidden.
    /// </summary>
    protected void Refresh()
    {
        if (!_initialized)
        {
            Initialize();
        }

        float outlineType = GetRampColor(color);
        if (!_visible)
        {
            outlineType = GetRampColor(disabledColor);
        }
        if (_materialPropertyBlock != null)
        {
            _materialPropertyBlock.SetFloat(Uniforms._OutlineColor, outlineType);
            ApplyPropertyBlock();
        }
    }

    /// <summary>
    /// Fixed fractions for most colors; Items and DarkNPC go through pixel columns converted by
    /// GetPixelPercentCoord. Unlisted values give 0, the same as None.
    /// </summary>
    private float GetRampColor(OutlineColor inColor)
    {
        switch (inColor)
        {
            case OutlineColor.None:
                return 0f;

            case OutlineColor.Enemy:
                return 0.05f;

            case OutlineColor.Player:
                return 0.63f;

            case OutlineColor.Items:
                return GetItemRampColor();

            case OutlineColor.NPC:
                return 0.02f;

            case OutlineColor.Objects:
                return 0.11f;

            case OutlineColor.DarkNPC:
                return GetPixelPercentCoord(373);
        }

        return 0f;
    }

    /// <summary>
    /// Also records the rarity used, so Update can detect a change. COMMON and unlisted rarities
    /// share column 115; without an item, column 82 is used, as for UNIQUE.
    /// </summary>
    private float GetItemRampColor()
    {
        if (_parentItem != null)
        {
            _itemRarity = _parentItem.itemRarity;
            switch (_parentItem.itemRarity)
            {
                case IItem.ItemRarity.COMMON:
                default:
                    return GetPixelPercentCoord(115);

                case IItem.ItemRarity.ARTEFACT:
                    return GetPixelPercentCoord(339);

                case IItem.ItemRarity.MAGIC:
                    return GetPixelPercentCoord(19);

                case IItem.ItemRarity.QUEST:
                    return GetPixelPercentCoord(52);

                case IItem.ItemRarity.RARE:
                    return GetPixelPercentCoord(147);

                case IItem.ItemRarity.UNIQUE:
                    return GetPixelPercentCoord(82);
            }
        }

        // default
        return GetPixelPercentCoord(82);
    }

    /// <summary>
    /// Starts from an empty box at the origin and replaces it with a renderer's box while it is
    /// still tiny, so the origin is not pulled into the union. Returns the empty box when no
    /// renderer qualifies.
    /// </summary>
    private Bounds GetWorldBounds()
    {
        Bounds bounds;
        bounds = new Bounds();

        var len = _renderers.Length;
        for (var i = 0; i < len; i++)
        {
            Renderer renderer = _renderers[i];
            if (renderer == null || !renderer.enabled || !renderer.gameObject.activeSelf)
            {
                continue;
            }
            if (bounds.size.sqrMagnitude < 0.001f)
            {
                bounds = renderer.bounds;
            }
            else
            {
                bounds.Encapsulate(renderer.bounds);
            }
        }
        return bounds;
    }

    /// <summary>
    /// The extent grows at once but shrinks smoothly: a lower minimum or a higher maximum or height
    /// is taken immediately, while the other direction eases over about 0.5 seconds through
    /// SmoothDamp. Example: if the top drops from 2 to 1.5, y glides toward 1.5 instead of jumping.
    /// Returns false when the combined size is under 0.1 units, after still writing the block.
    /// </summary>
    private bool UpdateGradientAttribs()
    {
        Bounds renderBounds = GetWorldBounds();

        if (minimumHeightOverride != null)
        {
            // override minimum coord with position of another transform in sub-hierarchy
            // constraint to the bounds..
            Vector3 minC = renderBounds.min;
            minC.y = minimumHeightOverride.position.y;
            renderBounds.min = minC;

            _gradientAttribs.x = minC.y;
        }

        Vector4 target = new Vector4(renderBounds.min.y, renderBounds.max.y, renderBounds.size.y, gradientFactor);
        _gradientAttribs.w = gradientFactor;
        if (target.x < _gradientAttribs.x)
        {
            _gradientAttribs.x = target.x;
            _gradientAttribsSmoothVel.x = 0.0f;
        }
        else
        {
            _gradientAttribs.x = Mathf.SmoothDamp(_gradientAttribs.x, target.x, ref _gradientAttribsSmoothVel.x, 0.5f);
        }

        if (target.y > _gradientAttribs.y)
        {
            _gradientAttribs.y = target.y;
            _gradientAttribsSmoothVel.y = 0.0f;
        }
        else
        {
            _gradientAttribs.y = Mathf.SmoothDamp(_gradientAttribs.y, target.y, ref _gradientAttribsSmoothVel.y, 0.5f);
        }

        if (target.z > _gradientAttribs.z)
        {
            _gradientAttribs.z = target.z;
            _gradientAttribsSmoothVel.z = 0.0f;
        }
        else
        {
            _gradientAttribs.z = Mathf.SmoothDamp(_gradientAttribs.z, target.z, ref _gradientAttribsSmoothVel.z, 0.5f);
        }

        if (_materialPropertyBlock != null)
        {
            _materialPropertyBlock.SetFloat(Uniforms._OutlineIntensity, this.outlineIntensity);
            _materialPropertyBlock.SetVector(Uniforms._GradientAttribs, _gradientAttribs);
            ApplyPropertyBlock();
        }

        if (renderBounds.size.sqrMagnitude < 0.01f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// With an Actor, its renderers and block are used, so these properties go into the Actor's
    /// block. Otherwise child renderers are gathered once here, and renderers added later are not
    /// included.
    /// </summary>
    private void Initialize()
    {
        _actor = GetComponent<Actor>();
        if (_actor == null)
        {
            _materialPropertyBlock = new MaterialPropertyBlock();
            _renderers = GetComponentsInChildren<Renderer>();
        }
        else
        {
            _renderers = _actor.GetRenderers();
            _materialPropertyBlock = _actor.GetMaterialPropertyBlock();
        }

        if (outlineMask != null)
        {
            _materialPropertyBlock.SetTexture(Uniforms._OutlineMask, outlineMask);
        }

        if (color == OutlineColor.Items)
        {
            _parentItem = GetComponent<Item>();
        }
        _initialized = true;
    }

    public bool isVisible
    {
        get { return _visible; }
    }

    /// <summary>
    /// Stored in the w channel: 0.9 for Enemy, Player and NPC, 0 otherwise.
    /// </summary>
    private float gradientFactor
    {
        get
        {
            switch (color)
            {
                case OutlineColor.Enemy:
                case OutlineColor.Player:
                case OutlineColor.NPC:
                    return 0.9f;
            }

            return 0f;
        }
    }

    /// <summary>
    /// Depends only on color, so a hidden outline drawn with disabledColor still uses color's
    /// intensity.
    /// </summary>
    private float outlineIntensity
    {
        get
        {
            switch (color)
            {
                case OutlineColor.Objects:
                case OutlineColor.Items:
                    return 0.6f;
                case OutlineColor.None:
                    return 0f;
            }

            return 1f;
        }
    }

    /// <summary>
    /// Converts a pixel column to a fraction of 1024; for example, 339 gives about 0.331.
    /// </summary>
    private float GetPixelPercentCoord(int xCoord)
    {
        return xCoord / 1024f;
    }

    public enum OutlineColor
    {
        None,
        Enemy,
        Player,
        Objects,
        NPC,
        Items,
        DarkNPC
    }
}
