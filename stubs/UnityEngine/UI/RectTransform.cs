// Stand-in of the Unity engine: RectTransform (anchors, pivot, size and the rect they give inside the parent's rect).
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        private Rect ParentRect()
        {
            RectTransform p = parent as RectTransform;
            return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
        }

        // The point, in the parent's local space, from which anchoredPosition is measured: the
        // pivot's place inside the anchors' rect.
        private Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 lp = localPosition;
                Vector2 r = AnchorReference();
                return new Vector2(lp.x - r.x, lp.y - r.y);
            }
            set
            {
                Vector2 r = AnchorReference();
                localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z);
            }
        }

        // Changing anchors or pivot keeps anchoredPosition and sizeDelta, as the engine does.
        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Vector2 ap = anchoredPosition; m_AnchorMin = value; anchoredPosition = ap; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Vector2 ap = anchoredPosition; m_AnchorMax = value; anchoredPosition = ap; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { Vector2 ap = anchoredPosition; m_Pivot = value; anchoredPosition = ap; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        // The rect in this object's local space: the anchors' share of the parent's size plus
        // sizeDelta, placed so that the pivot is at the origin.
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect();
                float w = pr.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float h = pr.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        // Lower-left corner of the rect relative to the lower-left anchor.
        public Vector2 offsetMin
        {
            get
            {
                Vector2 ap = anchoredPosition;
                return new Vector2(ap.x - m_SizeDelta.x * m_Pivot.x, ap.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                Vector2 cur = offsetMin;
                Vector2 d = new Vector2(value.x - cur.x, value.y - cur.y);
                Vector2 ap = anchoredPosition;
                m_SizeDelta = new Vector2(m_SizeDelta.x - d.x, m_SizeDelta.y - d.y);
                anchoredPosition = new Vector2(ap.x + d.x * (1f - m_Pivot.x), ap.y + d.y * (1f - m_Pivot.y));
            }
        }

        // Upper-right corner of the rect relative to the upper-right anchor.
        public Vector2 offsetMax
        {
            get
            {
                Vector2 ap = anchoredPosition;
                return new Vector2(ap.x + m_SizeDelta.x * (1f - m_Pivot.x), ap.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                Vector2 cur = offsetMax;
                Vector2 d = new Vector2(value.x - cur.x, value.y - cur.y);
                Vector2 ap = anchoredPosition;
                m_SizeDelta = new Vector2(m_SizeDelta.x + d.x, m_SizeDelta.y + d.y);
                anchoredPosition = new Vector2(ap.x + d.x * m_Pivot.x, ap.y + d.y * m_Pivot.y);
            }
        }

        // Corners in world space: bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        // Sets the rect's size along one axis, keeping the anchors.
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect pr = ParentRect();
            if (axis == Axis.Horizontal)
                m_SizeDelta = new Vector2(size - pr.width * (m_AnchorMax.x - m_AnchorMin.x), m_SizeDelta.y);
            else
                m_SizeDelta = new Vector2(m_SizeDelta.x, size - pr.height * (m_AnchorMax.y - m_AnchorMin.y));
        }
    }
}
