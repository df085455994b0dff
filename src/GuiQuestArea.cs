/*
 * Draws a quest area on the minimap as either an icon or a circle sized to the area's radius.
 * SetQuestArea must run before Update, which reads the area without a null check. SetQuestArea
 * also moves the circle to this object's parent, so OnEnable, OnDisable and OnDestroy toggle and
 * destroy the circle's object directly. LateUpdate resizes the circle each frame for the current
 * zoom and places it at the blip's unclamped position.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MiniMapBlip))]
public class GuiQuestArea : MonoBehaviour
{
    public Image questImage;
    public UICircle questCircle;
    [Tooltip("Area color when on MiniMap.")]
    public Color miniMapColor = new Color(1f, 1f, 1f, 0.1f);
    [Tooltip("Area color when on Big Map.")]
    public Color bigMapColor = new Color(1f, 1f, 1f, 0.1f);

    private QuestArea _questArea;
    private MiniMapBlip _blip;
    private RectTransform _questCircleTrans;
    private RectTransform _selfRectTrans;
    private float _imageSpaceSize;

    void Awake()
    {
        _blip = GetComponent<MiniMapBlip>();
        _selfRectTrans = GetComponent<RectTransform>();
        _questCircleTrans = questCircle.GetComponent<RectTransform>();
    }

    private void OnDestroy()
    {
        if (_questCircleTrans != null)
        {
            Destroy(_questCircleTrans.gameObject);
        }
    }

    void OnEnable()
    {
        if (_questCircleTrans != null)
        {
            _questCircleTrans.gameObject.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (_questCircleTrans != null)
        {
            _questCircleTrans.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        switch (_questArea.displayType)
        {
            // The circle shows while the player stands inside the area, and the icon shows
            // otherwise.
            case QuestArea.DisplayType.WhenPlayerInside:
                if (Game.player != null)
                {
                    bool show = _questArea.IsPointInside(Game.player.transform.position);
                    questImage.enabled = !show;
                    questCircle.enabled = show;
                    questCircle.color = MiniMapConroller.Instance.visibleBigMap ? bigMapColor : miniMapColor;
                }
                break;

            case QuestArea.DisplayType.Always:
                // The icon shows only when the circle lies outside the minimap.
                questImage.enabled = !MiniMapConroller.Instance.minimap.IsInside(_questCircleTrans);
                questCircle.enabled = !questImage.enabled;
                questCircle.color = MiniMapConroller.Instance.visibleBigMap ? bigMapColor : miniMapColor;
                break;
        }
    }

    void LateUpdate()
    {
        CalcSize();

        _questCircleTrans.sizeDelta = Vector2.one * _imageSpaceSize;
        _questCircleTrans.anchoredPosition = _blip.unclampedPosition;
    }

    public void SetQuestArea(QuestArea area)
    {
        _questArea = area;

        CalcSize();

        _questCircleTrans.sizeDelta = Vector2.one * _imageSpaceSize;
        _questCircleTrans.SetParent(_selfRectTrans.parent);
        _questCircleTrans.localScale = Vector3.one;
    }

    void CalcSize()
    {
        if (!_questArea)
        {
            return;
        }

        // For example, radius 50 with bounds 1000 wide at zoom 1 gives 50 / 1000 * 2 * 1 * 1024 =
        // 102.4, the circle's diameter in map image units.
        _imageSpaceSize = (_questArea.radius / MiniMapConroller.Instance.minimapBounds.size.x) * 2f * MiniMapConroller.Instance.minimap.CurrentZoomLevel * 1024f;
    }
}
