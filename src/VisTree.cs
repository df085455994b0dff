using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Octree of axis-aligned boxes that marks which regions the isometric camera sees each frame.
/// Update refreshes the flags top-down, and IsVisible then walks down to the leaf containing a
/// point. Call Update before IsVisible in a frame, because the flags are only as fresh as the last
/// Update.
/// </summary>
public class VisTree
{
    public Bounds bounds;
    public VisTree[] childs;
    public bool visible;
    protected Vector3 mid;

    /// <summary>
    /// Recurses until level reaches maxLevel, so there are 1 + 8 + ... + 8^(maxLevel - level)
    /// nodes, 73 for maxLevel 2. With maxLevel 0 the root is a single leaf.
    /// </summary>
    public VisTree(Bounds b, int level, int maxLevel)
    {
        bounds = b;
        mid = b.center;

        if (level < maxLevel)
        {
            childs = new VisTree[8];
            // Example: a root 100 wide from x = 0 gives s.x = 50 and m.x = 25, the centre of the
            // low-x child. Adding s.x gives 75, the centre of the high-x child.
            Vector3 s = b.size / 2.0f;
            Vector3 m = b.min + s / 2.0f;

            Bounds bb = new Bounds(m + Vector3.right * s.x * 0.0f + Vector3.up * 0.0f + Vector3.forward * s.z * 0.0f, s);
            Bounds bb1 = new Bounds(m + Vector3.right * s.x * 1.0f + Vector3.up * 0.0f + Vector3.forward * s.z * 0.0f, s);
            Bounds bb2 = new Bounds(m + Vector3.right * s.x * 0.0f + Vector3.up * 0.0f + Vector3.forward * s.z * 1.0f, s);
            Bounds bb3 = new Bounds(m + Vector3.right * s.x * 1.0f + Vector3.up * 0.0f + Vector3.forward * s.z * 1.0f, s);
            Bounds bb4 = new Bounds(m + Vector3.right * s.x * 0.0f + Vector3.up * s.y + Vector3.forward * s.z * 0.0f, s);
            Bounds bb5 = new Bounds(m + Vector3.right * s.x * 1.0f + Vector3.up * s.y + Vector3.forward * s.z * 0.0f, s);
            Bounds bb6 = new Bounds(m + Vector3.right * s.x * 0.0f + Vector3.up * s.y + Vector3.forward * s.z * 1.0f, s);
            Bounds bb7 = new Bounds(m + Vector3.right * s.x * 1.0f + Vector3.up * s.y + Vector3.forward * s.z * 1.0f, s);

            childs[GetIdx(0, 0, 0)] = new VisTree(bb, level + 1, maxLevel);
            childs[GetIdx(1, 0, 0)] = new VisTree(bb1, level + 1, maxLevel);
            childs[GetIdx(0, 0, 1)] = new VisTree(bb2, level + 1, maxLevel);
            childs[GetIdx(1, 0, 1)] = new VisTree(bb3, level + 1, maxLevel);
            childs[GetIdx(0, 1, 0)] = new VisTree(bb4, level + 1, maxLevel);
            childs[GetIdx(1, 1, 0)] = new VisTree(bb5, level + 1, maxLevel);
            childs[GetIdx(0, 1, 1)] = new VisTree(bb6, level + 1, maxLevel);
            childs[GetIdx(1, 1, 1)] = new VisTree(bb7, level + 1, maxLevel);
        }
    }

    public void Update()
    {
        // The node counts as visible if the camera's box test passes or the camera stands inside
        // it.
        visible = Game.Instance.isometricCamera.TestAABB(bounds) || bounds.Contains(Game.Instance.isometricCamera.transform.position);

        // Children of a hidden node are not updated and keep old flags. They are never read
        // through IsVisible, which stops at the hidden parent.
        if (visible && (childs != null))
        {
            foreach (VisTree v in childs)
                v.Update();
        }
    }

    int GetIdx(int x, int y, int z)
    {
        // Packs the octant bits as x*4 + y*2 + z, so (1,0,1) maps to index 5.
        return (x << 2) + (y << 1) + z;
    }

    public bool IsVisible(Vector3 point)
    {
        if (!visible)
            return false;

        if (childs == null)
            return true;

        if (bounds.Contains(point))
        {
            // The comparison is strict, so a point exactly on a midplane goes to the lower child.
            int x = (point.x > mid.x) ? 1 : 0;
            int y = (point.y > mid.y) ? 1 : 0;
            int z = (point.z > mid.z) ? 1 : 0;
            return childs[GetIdx(x, y, z)].IsVisible(point);
        }

        // A point outside this node's box is reported as not visible, even when the node is
        // visible.
        return false;
    }

    public void DrawGizmos()
    {
        if (!visible)
            return;

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(bounds.center, bounds.size);

        if (childs != null)
        {
            foreach (VisTree child in childs)
                child.DrawGizmos();
        }
    }
}
