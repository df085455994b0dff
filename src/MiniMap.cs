/*
 * Drives a UI minimap image. In the small mode it stays centred on the current player each frame;
 * in the big mode the mouse drags or the gamepad stick pans it, scroll or the right stick zooms
 * it, and motion and zoom are eased, then clamped to the image bounds and to the middle 80% of the
 * screen. World positions become map offsets by normalising them against the active terrain or the
 * minimap controller's bounds. Fog of war is one static 64 × 64 alpha texture shared by all
 * instances and fed to an instanced material; alpha 255 is fogged and 0 revealed.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// Screen-space edges and size of the map rect, filled each big-map frame by RefreshMapCorners
    /// and compared against the 10%–90% screen margins.
    /// </summary>
    private struct MapCorners
    {
        public float leftX;
        public float rightX;
        public float upY;
        public float downY;
        public float width;
        public float height;
    }

    /// <summary>
    /// Side length in pixels of the shared fog texture; with the Alpha8 format one pixel is one
    /// byte, so raw fog data is 64 × 64 = 4096 bytes.
    /// </summary>
    public const int FogOfWarResolution = 64;
    public float zoomLevel = 5f;
    /// <summary>
    /// Side of the square patch UpdateFogOfWar writes around the player, in fog-texture pixels;
    /// with 11 the patch is 11 × 11 around its centre (5, 5).
    /// </summary>
    public int FogOfWarRectangle = 11;
    public RawImage fogOfWar;
    /// <summary>
    /// Clamp rectangle used by ComputeBoundDegree in its rotated frame; Awake copies the inspector
    /// values as the small-map defaults.
    /// </summary>
    public Vector2 minInside;
    public Vector2 maxInside;

    /// <summary>
    /// Cells per side of the coarse visited grid; the bit array below is sized from it when each
    /// instance is built, so changing it later does not resize an existing array.
    /// </summary>
    public static int fogOffWarByteSize = 16;
    /// <summary>
    /// Static, so every MiniMap instance reads and writes the same fog; it is created only once, by
    /// the first Awake that finds it null.
    /// </summary>
    public static Texture2D textureFogOfWar;

    public bool visibleBigMinimap;
    public RectTransform gamepadPointer;

    public static bool keepInBoundsBigMap = false;

    private Transform m_playerTranform;
    private TerrainData m_terrainData;
    private RectTransform m_recTransform;
    private Image m_imageMinimap;
    private float m_imageMinimapWidth;
    private float m_imageMinimapHeight;

    private Vector2 m_xRotation = Vector2.right;
    private Vector2 m_yRotation = Vector2.up;

    private Material m_instantiatedMaterial;

    /// <summary>
    /// Rotated-frame bounds for the big map, swapped in by SwitchBoundryPositions.
    /// </summary>
    private readonly Vector2 bigMinInside = new Vector2(-618, -322);
    private readonly Vector2 bigMaxInside = new Vector2(618, 322);

    private Vector2 defaultMinInside;
    private Vector2 defaultMaxInside;
    /// <summary>
    /// Precomputed rotation terms for ComputeBoundDegree: cos(±135°) ≈ -0.707, sin(135°) ≈ 0.707
    /// and sin(-135°) ≈ -0.707.
    /// </summary>
    private float m_cos135 = Mathf.Cos(Mathf.PI * 3f / 4f);
    private float m_sin135 = Mathf.Sin(Mathf.PI * 3f / 4f);
    private float m_cosNeg135 = Mathf.Cos(-Mathf.PI * 3f / 4f);
    private float m_sinNeg135 = Mathf.Sin(-Mathf.PI * 3f / 4f);

    /// <summary>
    /// Cache for IsInside(RectTransform); refreshed whenever the grandparent transform differs from
    /// the cached one.
    /// </summary>
    private RectTransform _cachedMapRectTransform = null;
    private Transform _cachedMapRectTransParent = null;

    /// <summary>
    /// One bit per cell of the 16 × 16 grid: 256 bits in 32 bytes, set by SetByte.
    /// </summary>
    private byte[] m_fogOffWarByteArray = new byte[(fogOffWarByteSize * fogOffWarByteSize) / 8];

    /// <summary>
    /// Pointer and map positions are in map-image units (0 to the image size); the RectTransform is
    /// placed at -m_mapPos × zoom.
    /// </summary>
    private Vector2 m_pointerPos = new Vector2();
    private Vector2 m_mapPos = new Vector2();
    /// <summary>
    /// Per-frame pan delta in input space; UpdateBigMap turns it 45° into map space before applying
    /// it and turns the clamped result back.
    /// </summary>
    private Vector2 m_velocity = new Vector2();
    /// <summary>
    /// Gamepad pan multiplier: grows while the stick is held and resets to 1 on release.
    /// </summary>
    private float m_velocitySpeed = 1f;
    private Vector2 m_lastMousePosition = new Vector2();
    private Vector2 m_centeringTargetPos = new Vector2();

    private float m_defaultZoomLevel = 5f;
    private float m_currentZoomLevel = 5f;
    /// <summary>
    /// Blend factor for UnityUtils.SmoothStep when easing velocity and centering.
    /// </summary>
    private const float m_friction = 0.5f;
    private const float m_gamepadAcceleration = 2f;
    /// <summary>
    /// Centering flag as it was at the start of the current UpdateBigMap, so IsMoving stays true on
    /// the frame centering finishes.
    /// </summary>
    private bool m_wasCentering;
    private bool m_isCentering;
    private bool isGamepadInput;

    /// <summary>
    /// Copy of the fog pixels served by FogColors; m_fogColorsChanged marks it stale after each
    /// texture write.
    /// </summary>
    private Color32[] m_cachedFogColors;
    private bool m_fogColorsChanged = true;
    private CanvasScaler m_cachedCanvasScaler;


    public MiniMap()
    {
    }

    /// <summary>
    /// Runs before Start, which relies on m_imageMinimap fetched here. Each Awake fills the shared
    /// texture with full fog through ClearFogOfWar, so a new instance wipes any fog revealed or
    /// loaded earlier into that texture.
    /// </summary>
    private void Awake()
    {
        if (textureFogOfWar == null)
        {
            textureFogOfWar = new Texture2D(FogOfWarResolution, FogOfWarResolution, TextureFormat.Alpha8, false);
        }

        // Kept so SwitchBoundryPositions can restore the small-map bounds.
        defaultMinInside = minInside;
        defaultMaxInside = maxInside;

        textureFogOfWar.filterMode = FilterMode.Bilinear;
        fogOfWar.texture = textureFogOfWar;
        ClearFogOfWar();
        m_imageMinimap = GetComponent<UnityEngine.UI.Image>();
    }

    /// <summary>
    /// Unsubscribes the listener added in Start and destroys this instance's material copy; the
    /// shared fog texture is left in place.
    /// </summary>
    private void OnDestroy()
    {
        Game.playerChanged -= _PlayerSwitchListener;
        if (m_instantiatedMaterial != null)
        {
            Destroy(m_instantiatedMaterial);
            m_instantiatedMaterial = null;
        }
    }
    
    private void Start()
    {
        // Reads Game.player directly, so a player must exist when Start runs; later swaps arrive
        // through playerChanged.
        m_playerTranform = Game.player.transform;
        Game.playerChanged += _PlayerSwitchListener;

        // Null when there is no active terrain; the fog methods then fall back to the minimap
        // controller's bounds.
        m_terrainData = Terrain.activeTerrain != null ? Terrain.activeTerrain.terrainData : null;
        m_recTransform = gameObject.GetComponent<RectTransform>();

        SetMaterialTexture();

        m_cachedCanvasScaler = transform.GetComponentInParent<CanvasScaler>();
        // The inspector zoom becomes both the reset target and the starting displayed zoom.
        m_defaultZoomLevel = zoomLevel;
        m_currentZoomLevel = zoomLevel;
    }

    /// <summary>
    /// Follows the newly controlled player so centering, offsets and fog track it.
    /// </summary>
    void _PlayerSwitchListener(PlayerController oldP, PlayerController newP)
    {
        m_playerTranform = newP.transform;
    }

    void LateUpdate()
    {
        // Projects the camera's right and forward axes onto the ground plane as 2D vectors, with z
        // negated for right and x negated for forward.
        m_xRotation = new Vector2(Game.Instance.isometricCamera.transform.right.x, -Game.Instance.isometricCamera.transform.right.z);
        m_yRotation = new Vector2(-Game.Instance.isometricCamera.transform.forward.x, +Game.Instance.isometricCamera.transform.forward.z);
    }

    private void Update()
    {
        // Nothing moves until a player exists; UpdateGamepadPointer is skipped too.
        if (Game.player == null || m_playerTranform == null)
        {
            return;
        }

        // Cleared each frame; UpdateBigMap sets it only while the stick is outside its dead zone,
        // and IsMoving reads it.
        isGamepadInput = false;
        if (visibleBigMinimap)
        {
            UpdateBigMap();
        }
        else
        {
            UpdateSmallMap();
        }

        UpdateGamepadPointer();
    }

    /// <summary>
    /// Copies the image's material so setting _MaskTex affects only this minimap, not the shared
    /// asset. The map size is fixed at 1024 × 1024 units regardless of the sprite; without an Image
    /// both sizes stay 0.
    /// </summary>
    public void SetMaterialTexture()
    {
        if (m_imageMinimap != null)
        {
            m_instantiatedMaterial = UnityEngine.Object.Instantiate(m_imageMinimap.material);
            m_instantiatedMaterial.SetTexture("_MaskTex", textureFogOfWar);
            m_imageMinimap.material = m_instantiatedMaterial;
            m_imageMinimapWidth = 1024;
            m_imageMinimapHeight = 1024;
        }
    }

    /// <summary>
    /// Changes the reset zoom and applies it at once, without easing.
    /// </summary>
    public void SetDefaultZoom(float zoomLevel)
    {
        m_defaultZoomLevel = zoomLevel;
        m_currentZoomLevel = zoomLevel;
        this.zoomLevel = zoomLevel;
    }

    public void SetZoomDefault()
    {
        m_currentZoomLevel = m_defaultZoomLevel;
        zoomLevel = m_defaultZoomLevel;
    }

    /// <summary>
    /// Marks the player's cell in the 16 × 16 visited grid. The position is normalised to 0–1
    /// against the terrain size when there is no minimap object, otherwise against the controller
    /// bounds: with bounds centre x 50, extent 50 and size 100, a player at x 75 gives (75 − 0) /
    /// 100 = 0.75, which is cell 12. Clamping keeps positions off the map in the edge cells.
    /// </summary>
    public void UpdateByteFogOffWar()
    {
        if (m_playerTranform)
        {
            float playerMinimapX = m_playerTranform.position.x;
            float playerMinimapY = m_playerTranform.position.z;
            if (Game.Instance.minimapObject == null && m_terrainData != null)
            {
                playerMinimapX /= m_terrainData.size.x;
                playerMinimapY /= m_terrainData.size.z;
            }
            else
            {
                playerMinimapX = (playerMinimapX - (MiniMapConroller.Instance.minimapBounds.center.x - MiniMapConroller.Instance.minimapBounds.extents.x)) / MiniMapConroller.Instance.minimapBounds.size.x;
                playerMinimapY = (playerMinimapY - (MiniMapConroller.Instance.minimapBounds.center.z - MiniMapConroller.Instance.minimapBounds.extents.z)) / MiniMapConroller.Instance.minimapBounds.size.z;
            }

            // Index is row-major: row (y*16) times 16 plus column (x*16); at x = y = 0.5 that is
            // 8 * 16 + 8 = 136, giving byte 17, bit 0.
            int cellX = Mathf.Clamp(Mathf.FloorToInt(playerMinimapX * fogOffWarByteSize), 0, fogOffWarByteSize - 1);
            int cellY = Mathf.Clamp(Mathf.FloorToInt(playerMinimapY * fogOffWarByteSize), 0, fogOffWarByteSize - 1);
            SetByte(cellY * fogOffWarByteSize + cellX);
        }
    }
    /// <summary>
    /// Sets bit value % 8 of byte value / 8; bits are only ever set here, never cleared. Example:
    /// 203 gives byte 25, bit 3.
    /// </summary>
    public void SetByte(int value)
    {
        int index = value / 8;
        int offset = value % 8;

        m_fogOffWarByteArray[index] |= (byte)(1 << offset);
    }

    /// <summary>
    /// Reveals a round patch of fog around the player. The position is normalised as in
    /// UpdateByteFogOffWar and scaled to texture pixels; a size × size patch is built whose alpha
    /// rises with squared distance from its centre, then merged with the texture by keeping the
    /// lower alpha per pixel.
    /// </summary>
    public void UpdateFogOfWar()
    {
        if (m_playerTranform)
        {
            float playerMinimapX = m_playerTranform.position.x;
            float playerMinimapY = m_playerTranform.position.z;

            Vector2 boundSize = new Vector2(MiniMapConroller.Instance.minimapBounds.size.x, MiniMapConroller.Instance.minimapBounds.size.z);

            if (Game.Instance.minimapObject == null && m_terrainData != null)
            {
                playerMinimapX /= m_terrainData.size.x;
                playerMinimapY /= m_terrainData.size.z;
            }
            else
            {
                playerMinimapX = (playerMinimapX - (MiniMapConroller.Instance.minimapBounds.center.x - MiniMapConroller.Instance.minimapBounds.extents.x)) / boundSize.x;
                playerMinimapY = (playerMinimapY - (MiniMapConroller.Instance.minimapBounds.center.z - MiniMapConroller.Instance.minimapBounds.extents.z)) / boundSize.y;
            }


            int pixelX = (int)(playerMinimapX * textureFogOfWar.width);
            int pixelY = (int)(playerMinimapY * textureFogOfWar.height);

            var size = FogOfWarRectangle;
            Color[] pixels;
            Color color = Color.black;
            pixels = new Color[size * size];
            Vector2 centerPos = new Vector2(size / 2, size / 2);
            Vector2 pos = new Vector2(0, 0);
            int pixelIndex = 0;
            // i runs along x and j along y, so the array is filled column by column; the patch is
            // symmetric about its centre, so the order does not change the result.
            for (int i = 0; i < size; i++)
            {
                pos.x = i;
                for (int j = 0; j < size; j++)
                {
                    pos.y = j;
                    var sub = (pos - centerPos);
                    float distanceToCenter = sub.SqrMagnitude();
                    // Alpha is d² / (size × π), capped at 1. With size 11 the divisor is about
                    // 34.6: the centre (5, 5) gives 0, a cell 3 away gives about 0.26, and a
                    // corner (d² = 50) stays fully fogged.
                    float a = Mathf.Clamp(distanceToCenter / (size * Mathf.PI), 0, 1);
                    color.a = a;
                    pixels[pixelIndex] = color;
                    pixelIndex++;
                }
            }

            // The patch origin is clamped so all 11 × 11 pixels stay in the 64-pixel texture
            // (origin 0 to 53); near an edge the patch centre shifts off the player rather than
            // being cut.
            int y = Mathf.Clamp(pixelY - size / 2, 0, textureFogOfWar.height - size);
            int x = Mathf.Clamp(pixelX - size / 2, 0, textureFogOfWar.width - size);
            Color[] getpixels = textureFogOfWar.GetPixels(x, y, size, size);

            // Keeping the smaller alpha means pixels already revealed stay revealed.
            for (int k = 0; k < pixelIndex; k++)
            {
                if (getpixels[k].a < pixels[k].a)
                {
                    pixels[k].a = getpixels[k].a;
                }
            }
            textureFogOfWar.SetPixels(x, y, size, size, pixels);
            textureFogOfWar.Apply();
            // Marks the FogColors cache stale.
            m_fogColorsChanged = true;
        }
    }

    /// <summary>
    /// Returns the zoomed map offset of a transform's world position, via TransformPosition.
    /// </summary>
    public Vector2 UpdateObjectInMinimap(Transform transform)
    {
        Vector2 pos = TransformPosition(transform.position);

        return pos;
    }

    /// <summary>
    /// Maps a world position into map-image units. A smooth call only sets the target that
    /// UpdateBigMap eases toward; otherwise map and pointer jump there and any centering stops. Pan
    /// velocity is cleared either way.
    /// </summary>
    public void CenterToPosition(Vector3 worldPosition, bool smooth = false)
    {
        Vector2 pos = UnityUtils.MapToBounds(MiniMapConroller.Instance.minimapBounds, MiniMapConroller.Instance.minimapOffset, worldPosition, new Vector2(m_imageMinimapWidth, m_imageMinimapHeight));
        if (smooth)
        {
            m_centeringTargetPos = pos;
            m_isCentering = true;
        }
        else
        {
            m_mapPos = pos;
            m_pointerPos = pos;
            m_isCentering = false;
        }
        m_velocity = new Vector2();
    }

    public void CenterToPlayer(bool smooth = false)
    {
        if (!m_playerTranform) return;
        CenterToPosition(m_playerTranform.position, smooth);
    }

    /// <summary>
    /// Gives a world position's offset on the map, already scaled by the current zoom. On terrain
    /// the offset is measured from the player's terrain position; with a minimap object it is
    /// measured from m_mapPos. Without a player, or when neither case applies, it returns zero.
    /// </summary>
    public Vector2 TransformPosition(Vector3 position)
    {
        if (m_playerTranform == null) return Vector2.zero;

        Vector2 mapBounds = new Vector2(m_imageMinimapWidth, m_imageMinimapHeight);
        if (Game.Instance.minimapObject == null && Terrain.activeTerrain != null) // terrain
        {
            Vector2 objWorldPosition = position;
            if (Terrain.activeTerrain && Terrain.activeTerrain.terrainData)
            {
                Vector2 targetTerrainPos = UnityUtils.MapToTerrain(Terrain.activeTerrain, position, mapBounds);
                Vector2 playerTerrainPos = UnityUtils.MapToTerrain(Terrain.activeTerrain, m_playerTranform.position, mapBounds);

                objWorldPosition = targetTerrainPos - playerTerrainPos;

                objWorldPosition *= m_currentZoomLevel;
            }

            return objWorldPosition;
        }
        else if (Game.Instance.minimapObject != null)
        {
            Vector2 target = UnityUtils.MapToBounds(MiniMapConroller.Instance.minimapBounds, MiniMapConroller.Instance.minimapOffset, position, mapBounds);
            Vector2 delta = target - m_mapPos;
            delta *= m_currentZoomLevel;

            return delta;
        }

        return Vector2.zero;
    }

    public Vector3 TransformRotation(Vector3 rotation)
    {
        // Z angle that turns an icon to match the object's yaw as seen from the camera: camera yaw
        // 45 and object yaw 90 give -45.
        return new Vector3(0, 0, Game.Instance.isometricCamera.transform.eulerAngles.y - rotation.y);
    }

    public bool IsInside(Vector2 position)
    {
        return true;
    }

    public Vector2 MoveInside(Vector2 point)
    {
        // Clamps the point through the rotated bounds of ComputeBoundDegree.
        point = ComputeBoundDegree(point);
        return point;
    }

    /// <summary>
    /// Clamps a screen point to a margin of 10% of the screen on each side plus half of size.x: on
    /// a 1920-wide screen with size.x 40, x is kept within 212–1708.
    /// </summary>
    public Vector2 MoveInsideSafeArea(Vector2 worldCenterPoint, Vector2 size = default(Vector2))
    {
        var safeArea = new Vector2(Screen.width * 0.1f, Screen.height * 0.1f);
        var halfSize = new Vector2(size.x / 2f, size.x / 2f);
        var leftSafeMargin = safeArea.x + halfSize.x;
        var rightSafeMargin = Screen.width - safeArea.x - halfSize.x;
        var bottomSafeMargin = safeArea.y + halfSize.x;
        var topSafeMargin = Screen.height - safeArea.y - halfSize.x;

        if (worldCenterPoint.x < leftSafeMargin)
            worldCenterPoint.x = leftSafeMargin;

        else if (worldCenterPoint.x > rightSafeMargin)
            worldCenterPoint.x = rightSafeMargin;

        if (worldCenterPoint.y < bottomSafeMargin)
            worldCenterPoint.y = bottomSafeMargin;

        else if (worldCenterPoint.y > topSafeMargin)
            worldCenterPoint.y = topSafeMargin;

        return worldCenterPoint;
    }
    /// <summary>
    /// Rotates the point with the 135° terms, clamps each axis to minInside/maxInside in that
    /// rotated frame, then rotates back with the -135° terms, so the clamp region is a rectangle
    /// tilted against the screen. Example: (100, 0) becomes about (-70.7, 70.7) before clamping.
    /// </summary>
    public Vector2 ComputeBoundDegree(Vector2 point)
    {
        Vector2 nmp = point;
        Vector2 rmp = new Vector2(nmp.x * m_cos135 - nmp.y * m_sin135, nmp.x * m_sin135 + nmp.y * m_cos135); //Rotate normal mouse point -135 degree

        Vector2 minMaxedPoints;
        minMaxedPoints = Vector2.Max(rmp, minInside); //Min bound
        minMaxedPoints = Vector2.Min(minMaxedPoints, maxInside); //Max bound

        Vector2 minMaxedNmp = new Vector2(minMaxedPoints.x * m_cosNeg135 - minMaxedPoints.y * m_sinNeg135, minMaxedPoints.x * m_sinNeg135 + minMaxedPoints.y * m_cosNeg135); //Rotate result positive 135 degree
        return minMaxedNmp;
    }
        
    /// <summary>
    /// Checks whether an object's rect centre, in world space, lies between the world-space min and
    /// max corners of the map's grandparent rect; the right edge is exclusive and the top edge
    /// inclusive.
    /// </summary>
    public bool IsInside(RectTransform objTrans)
    {
        if (_cachedMapRectTransform == null || _cachedMapRectTransParent != this.gameObject.transform.parent.parent)
        {
            _cachedMapRectTransParent = this.gameObject.transform.parent.parent;
            _cachedMapRectTransform = _cachedMapRectTransParent.gameObject.GetComponent<RectTransform>();
        }
        
        Rect mpRect = _cachedMapRectTransform.rect;

        Vector3 mapTopLeft = _cachedMapRectTransform.TransformPoint(mpRect.min);
        Vector3 mapBottomRight = _cachedMapRectTransform.TransformPoint(mpRect.max);

        Vector3 objPos = objTrans.TransformPoint(objTrans.rect.center);

        bool result = objPos.x >= mapTopLeft.x && objPos.x < mapBottomRight.x && objPos.y >= mapTopLeft.y && objPos.y <= mapBottomRight.y;
        return result;
    }

    public bool Overlaps(Rect area)
    {
        // Tests the parent's rect, in its local space, against the given area.
        return gameObject.transform.parent.gameObject.GetComponent<RectTransform>().rect.Overlaps(area);
    }

    /// <summary>
    /// Call after changing visibleBigMinimap so ComputeBoundDegree clamps with the matching bounds.
    /// </summary>
    public void SwitchBoundryPositions()
    {
        if (visibleBigMinimap)
        {
            minInside = bigMinInside;
            maxInside = bigMaxInside;
        }
        else
        {
            minInside = defaultMinInside;
            maxInside = defaultMaxInside;
        }
    }

    /// <summary>
    /// Sets every fog pixel to alpha 0, fully revealed, by writing into the cached FogColors array
    /// and uploading it; Apply(false) skips mipmap updates, and the texture was created without
    /// mipmaps.
    /// </summary>
    public void RevealMap()
    {
        var colors32 = FogColors;

        var color33 = new Color32(0, 0, 0, 0);

        for (int i = 0; i < colors32.Length; i++)
        {
            colors32[i] = color33;
        }

        textureFogOfWar.SetPixels32(colors32);
        textureFogOfWar.Apply(false);
        m_fogColorsChanged = true;
    }

    public void UpdateGamepadPointer()
    {
        // The pointer is shown only on the big map while the gamepad was the last device used.
        if (!gamepadPointer) return;

        gamepadPointer.gameObject.SetActive(visibleBigMinimap && VInput.lastActiveDevice == VInput.InputDevice.Gamepad);
        if (!gamepadPointer.gameObject.activeSelf) return;

        gamepadPointer.anchoredPosition = m_pointerPos;
        // Scale is the inverse of the displayed zoom: 0.5 at zoom 2.
        gamepadPointer.localScale = new Vector3(1 / m_currentZoomLevel, 1 / m_currentZoomLevel, 1);
    }

    /// <summary>
    /// Both positions are kept in map-image units; these getters scale them by the displayed zoom.
    /// </summary>
    public Vector2 PointerPosition
    {
        get
        {
            return m_pointerPos * m_currentZoomLevel;
        }
    }

    public Vector2 MapPosition
    {
        get
        {
            return m_mapPos * m_currentZoomLevel;
        }
    }

    /// <summary>
    /// Normalises an x/z world position against the controller bounds, scales it to pixel
    /// coordinates and reads alpha from FogColors, returning 0 for revealed and 1 for fully fogged;
    /// pixel (x, y) sits at index y × 64 + x.
    /// </summary>
    public float GetFogAlphaAt(Vector3 posInMap)
    {
        posInMap.x = (posInMap.x - (MiniMapConroller.Instance.minimapBounds.center.x - MiniMapConroller.Instance.minimapBounds.extents.x)) / MiniMapConroller.Instance.minimapBounds.size.x;
        posInMap.z = (posInMap.z - (MiniMapConroller.Instance.minimapBounds.center.z - MiniMapConroller.Instance.minimapBounds.extents.z)) / MiniMapConroller.Instance.minimapBounds.size.z;

        int pixelX = (int)(posInMap.x * textureFogOfWar.width);
        int pixelY = (int)(posInMap.z * textureFogOfWar.height);

        return FogColors[pixelY * textureFogOfWar.width + pixelX].a / 255f;
    }

    /// <summary>
    /// Covers the whole map: every pixel gets alpha 255.
    /// </summary>
    public void ClearFogOfWar()
    {
        var colors32 = FogColors;

        var color33 = new Color32(0, 0, 0, 255);

        for (int i = 0; i < colors32.Length; i++)
        {
            colors32[i] = color33;
        }

        textureFogOfWar.SetPixels32(colors32);
        textureFogOfWar.Apply(false);
        m_fogColorsChanged = true;
    }

    /// <summary>
    /// Loads base64-encoded raw Alpha8 bytes, one per pixel, so 4096 bytes fill this 64 × 64
    /// texture.
    /// </summary>
    public void SetFogOfWar(string data)
    {
        textureFogOfWar.LoadRawTextureData(Convert.FromBase64String(data));
        textureFogOfWar.Apply();
        m_fogColorsChanged = true;
    }

    public bool IsMoving
    {
        // True while the gamepad stick pans, while centering or on the frame it ends, or while
        // either velocity component exceeds 0.15 in magnitude.
        get { return isGamepadInput || m_isCentering || m_wasCentering || !UnityUtils.FastApproximately(m_velocity.x, 0f, 0.15f) || !UnityUtils.FastApproximately(m_velocity.y, 0f, 0.15f); }
    }

    public Color32[] FogColors
    {
        get
        {
            // Reads the texture only after a write has marked the cache stale; callers get the
            // cached array itself, so changes made to it show up in later reads until the next
            // refresh.
            if (m_fogColorsChanged)
            {
                m_cachedFogColors = textureFogOfWar.GetPixels32();
                m_fogColorsChanged = false;
            }
            return m_cachedFogColors;
        }
    }

    public float CurrentZoomLevel
    {
        get { return m_currentZoomLevel; }
    }

    /// <summary>
    /// Per-frame big-map step: picks one movement source (ongoing centering, a reset request, or
    /// mouse/stick input), eases zoom, moves the pointer or map, clamps to the image and then to
    /// the screen margins, and finally reads the resulting position back into m_mapPos.
    /// </summary>
    private void UpdateBigMap()
    {
        bool isGamepad = VInput.lastActiveDevice == VInput.InputDevice.Gamepad;

        Vector2 lastMapPosition = m_mapPos;
        // Captured before centering can finish this frame.
        m_wasCentering = m_isCentering;
        if (VInput.MapResetZoom.WasPressed)
        {
            // Only sets the target zoom; the displayed zoom eases toward it further down.
            zoomLevel = m_defaultZoomLevel;
        }

        if (m_isCentering)
        {
            // With a gamepad the pointer travels to the target and the map follows it; with a
            // mouse the map itself moves. Centering ends once both axes are within 0.01.
            Vector2 currentPos = isGamepad ? m_pointerPos : m_mapPos;
            currentPos = UnityUtils.SmoothStep(currentPos, m_centeringTargetPos, m_friction);
            if (UnityUtils.FastApproximately(currentPos.x, m_centeringTargetPos.x, 0.01f) &&
                UnityUtils.FastApproximately(currentPos.y, m_centeringTargetPos.y, 0.01f))
            {
                m_isCentering = false;
            }
            if (isGamepad)
            {
                m_pointerPos = currentPos;
            }
            else
            {
                m_mapPos = currentPos;
            }
        }
        else if (VInput.MapReset.WasPressed)
        {
            // Starts a smooth centre on the player and snaps the displayed zoom to the target
            // zoom.
            CenterToPlayer(true);
            m_currentZoomLevel = zoomLevel;
        }
        else // normal behaviour
        {
            // handle mouse dragging. Controller dragging is handled with stick velocity.
            if (!isGamepad)
            {
                if (Input.GetMouseButton(0))
                {
                    var computedScale = UtilsGui.GetScalerFactor(m_cachedCanvasScaler);
                    var screenScaledMousePosition = Vector2.Scale(Input.mousePosition, computedScale);
                    // On the press frame velocity is zeroed, so the mouse position stored during
                    // an earlier drag causes no jump; on later frames velocity is this frame's
                    // mouse delta in canvas-scaled units.
                    if (Input.GetMouseButtonDown(0))
                    {
                        m_velocity = new Vector2();
                    }
                    else
                    {
                        m_velocity = screenScaledMousePosition - m_lastMousePosition;
                    }
                    m_lastMousePosition = screenScaledMousePosition;
                }
                else
                {
                    // After release the drag keeps going and slows by easing toward zero.
                    m_velocity = UnityUtils.SmoothStep(m_velocity, new Vector2(), m_friction);
                }

                // handle mouse scroll
                if (Input.mouseScrollDelta.y != 0f)
                {
                    // Zoom changes by 20% of its current value per scroll step: zoom 2 with one
                    // step up becomes 2.4.
                    zoomLevel += Input.mouseScrollDelta.y * 0.2f * zoomLevel;
                }
            }
            else
            {
                // handle keyboard (and/or stick) movement
                if (!UnityUtils.FastApproximately(VInput.Move.X, 0f, 0.2f) ||
                    !UnityUtils.FastApproximately(VInput.Move.Y, 0f, 0.2f))
                {
                    // The stick vector is negated and scaled by m_velocitySpeed, which grows by 20
                    // per second while held, capped at 15: at 60 fps it rises about 0.33 per frame
                    // and reaches 15 after about 0.7 s.
                    m_velocity = VInput.Move.Value.normalized * VInput.Move.Value.magnitude * m_velocitySpeed * -1f;
                    m_velocitySpeed += 2f * Time.unscaledDeltaTime * 10f;
                    m_velocitySpeed = Mathf.Clamp(m_velocitySpeed, 0f, 15f);
                    isGamepadInput = true;
                }
                else
                {
                    m_velocitySpeed = 1f;
                    m_velocity = UnityUtils.SmoothStep(m_velocity, new Vector2(), m_friction);
                }
            }
        }

        // Right stick Y zooms by 2% of the current zoom per frame, outside a 0.2 dead zone.
        if (isGamepad && !UnityUtils.FastApproximately(VInput.GamepadTarget.Y, 0f, 0.2f))
        {
            zoomLevel += VInput.GamepadTarget.Y * 0.02f * zoomLevel;
        }

        // Target zoom stays within 0.9–2.5; the displayed zoom moves toward it with
        // Mathf.SmoothStep at t = 0.25, about 15.6% of the gap per frame, so going from 1 to 2
        // shows about 1.16 on the next frame.
        zoomLevel = Mathf.Clamp(zoomLevel, 0.9f, 2.5f);
        m_currentZoomLevel = Mathf.SmoothStep(m_currentZoomLevel, zoomLevel, 0.25f);
        m_recTransform.localScale = new Vector3(m_currentZoomLevel, m_currentZoomLevel, 1);

        // Input-space velocity is turned 45° into map space and divided by zoom, so a drag moves
        // the rect the same screen distance at any zoom.
        Vector2 minimapRotatedVelocity = Utils.RotateVector(m_velocity, 45f);

        if (isGamepad)
        {
            m_pointerPos += minimapRotatedVelocity / m_currentZoomLevel;
            // The pointer stays inside the 0–1024 image, and the blocked axis loses its velocity
            // so the stick stops pushing against the edge.
            if (m_pointerPos.x > m_imageMinimapWidth)
            {
                m_pointerPos.x = m_imageMinimapWidth;
                minimapRotatedVelocity.x = 0;
            }
            else if (m_pointerPos.x < 0)
            {
                m_pointerPos.x = 0;
                minimapRotatedVelocity.x = 0;
            }

            if (m_pointerPos.y > m_imageMinimapHeight)
            {
                m_pointerPos.y = m_imageMinimapHeight;
                minimapRotatedVelocity.y = 0;
            }
            else if (m_pointerPos.y < 0)
            {
                m_pointerPos.y = 0;
                minimapRotatedVelocity.y = 0;
            }
            // The map follows the pointer.
            m_mapPos = m_pointerPos;
        }
        else
        {
            m_mapPos += minimapRotatedVelocity / m_currentZoomLevel;
        }

        // Same image-bounds clamp for the map; only mouse input zeroes velocity here because the
        // gamepad path already did.
        if (m_mapPos.x > m_imageMinimapWidth)
        {
            m_mapPos.x = m_imageMinimapWidth;
            if (!isGamepad) minimapRotatedVelocity.x = 0;
        }
        else if (m_mapPos.x < 0)
        {
            m_mapPos.x = 0;
            if (!isGamepad) minimapRotatedVelocity.x = 0;
        }

        if (m_mapPos.y > m_imageMinimapHeight)
        {
            m_mapPos.y = m_imageMinimapHeight;
            if (!isGamepad) minimapRotatedVelocity.y = 0;
        }
        else if (m_mapPos.y < 0)
        {
            m_mapPos.y = 0;
            if (!isGamepad) minimapRotatedVelocity.y = 0;
        }

        // The rect moves opposite to the viewed point: m_mapPos (100, 50) at zoom 2 places it at
        // (-200, -100).
        Vector2 movement = m_mapPos;
        movement *= -1f;
        movement *= m_currentZoomLevel;
        m_recTransform.anchoredPosition = movement;
        // Turns the clamped velocity back into input space for the next frame.
        m_velocity = Utils.RotateVector(minimapRotatedVelocity, -45f);

        // restrict the map so that it doesn't leave the screen edges
        Vector3 minimapPos = m_recTransform.position;
        var corners = new MapCorners();
        RefreshMapCorners(ref corners);

        float leftEdge = Screen.width * 0.1f;
        float rightEdge = Screen.width * 0.9f;
        float bottomEdge = Screen.height * 0.1f;
        float topEdge = Screen.height * 0.9f;

        // Margins are 10% of the screen. A map narrower or shorter than the middle 80% is centred
        // on that axis; otherwise a gap at one side pushes it back to that margin, and that axis's
        // velocity is zeroed.
        bool smallMap = corners.width <= rightEdge - leftEdge;
        bool overLeft = corners.leftX > leftEdge;
        bool overRight = corners.rightX < rightEdge;
        bool smallMapVert = corners.height <= topEdge - bottomEdge;
        bool overUp = corners.upY < topEdge;
        bool overDown = corners.downY > bottomEdge;

        if (smallMap)
        {
            minimapPos.x = Screen.width / 2f + corners.width / 2f;
            m_velocity.x = 0;
        }
        else if (overLeft)
        {
            minimapPos.x = leftEdge + corners.width;
            m_velocity.x = 0;
        }
        else if (overRight)
        {
            minimapPos.x = rightEdge;
            m_velocity.x = 0;
        }

        if (smallMapVert)
        {
            minimapPos.y = Screen.height / 2f;
            m_velocity.y = 0;
        }
        else if (overDown)
        {
            minimapPos.y = bottomEdge + corners.height / 2f;
            m_velocity.y = 0;
        }
        else if (overUp)
        {
            minimapPos.y = topEdge - corners.height / 2f;
            m_velocity.y = 0;
        }

        m_recTransform.position = minimapPos;

        // save the actual position where we ended up in
        m_mapPos = m_recTransform.anchoredPosition;
        m_mapPos /= m_currentZoomLevel;
        m_mapPos *= -1f;

        // If a screen clamp held an axis still this frame (moved under 0.1), the centering target
        // on that axis is set to where the map sits, so centering can end instead of chasing a
        // point it cannot reach.
        if (m_isCentering && m_wasCentering && !isGamepad)
        {
            if (UnityUtils.FastApproximately(lastMapPosition.x, m_mapPos.x, 0.1f))
            {
                m_centeringTargetPos.x = m_mapPos.x;
            }
            if (UnityUtils.FastApproximately(lastMapPosition.y, m_mapPos.y, 0.1f))
            {
                m_centeringTargetPos.y = m_mapPos.y;
            }
        }
    }

    /// <summary>
    /// Small map: snaps to the player every frame and shows the current zoom without easing.
    /// </summary>
    private void UpdateSmallMap()
    {
        CenterToPlayer();
        Vector2 movement = m_mapPos;
        movement *= -1f;
        movement *= m_currentZoomLevel;
        m_recTransform.anchoredPosition = movement;
        m_recTransform.localScale = new Vector3(m_currentZoomLevel, m_currentZoomLevel, 1);
    }

    /// <summary>
    /// Fills the struct from the four world corners of the map rect, indexed as GetWorldCorners
    /// returns them; width and height come from the right/left and up/down differences.
    /// </summary>
    private void RefreshMapCorners(ref MapCorners mapCorners)
    {
        Vector3[] bounds = new Vector3[4];
        m_recTransform.GetWorldCorners(bounds);
        mapCorners.leftX = bounds[2].x;
        mapCorners.rightX = bounds[0].x;
        mapCorners.upY = bounds[3].y;
        mapCorners.downY = bounds[1].y;
        mapCorners.width = mapCorners.rightX - mapCorners.leftX;
        mapCorners.height = mapCorners.upY - mapCorners.downY;
    }
}
