// Stand-in for NGUI's UITable (headless).
using System.Collections.Generic;
using UnityEngine;

/// Lays its children out in rows of `columns` (0: one row), each sized by the widgets under it, at Start and on
/// Reposition. Cell alignment and the table pivot are top-left.
public class UITable : MonoBehaviour
{
    public enum Direction { Down }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;

    protected virtual void Start() { Reposition(); }

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform myTrans = transform;
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        // Names are compared ordinally here, while NGUI sorts a table by name with
        // UIGrid.SortByName, which uses culture-aware string.Compare, so names of mixed case can
        // end up in another order.
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return list;
    }

    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        int n = list.Count;
        int perRow = columns > 0 ? columns : Mathf.Max(1, n);
        int rows = (n + perRow - 1) / perRow;
        float[][] b = new float[n][];                       // minX, minY, maxX, maxY of each child
        float[] colMin = new float[perRow], colMax = new float[perRow];
        float[] rowMin = new float[rows], rowMax = new float[rows];
        for (int i = 0; i < n; ++i)
        {
            b[i] = RelativeBounds(list[i]);
            int x = i % perRow, y = i / perRow;
            colMin[x] = Mathf.Min(colMin[x], b[i][0]); colMax[x] = Mathf.Max(colMax[x], b[i][2]);
            rowMin[y] = Mathf.Min(rowMin[y], b[i][1]); rowMax[y] = Mathf.Max(rowMax[y], b[i][3]);
        }
        float xOffset = 0f, yOffset = 0f;
        for (int i = 0; i < n; ++i)
        {
            int x = i % perRow, y = i / perRow;
            Vector3 pos = list[i].localPosition;
            pos.x = xOffset - b[i][0] + padding.x;
            pos.y = direction == Direction.Down ? -yOffset - b[i][3] - padding.y : yOffset - b[i][1] + padding.y;
            list[i].localPosition = pos;
            xOffset += colMax[x] - colMin[x] + padding.x * 2f;
            if (x == perRow - 1) { xOffset = 0f; yOffset += rowMax[y] - rowMin[y] + padding.y * 2f; }
        }
    }

    // Bounds of the widgets under `root` in root's space, times root's localScale (rotation ignored); 0 when none.
    float[] RelativeBounds(Transform root)
    {
        float[] r = null;
        foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>(!hideInactive))
        {
            if (hideInactive && !w.enabled) continue;
            Vector2 po = w.pivotOffset;
            float ax = -po.x * w.width, ay = -po.y * w.height, cx = ax + w.width, cy = ay + w.height;
            for (Transform t = w.transform; t != null; t = t.parent)
            {
                Vector3 s = t.localScale, p = t == root ? Vector3.zero : t.localPosition;
                ax = ax * s.x + p.x; cx = cx * s.x + p.x;
                ay = ay * s.y + p.y; cy = cy * s.y + p.y;
                if (t == root) break;
            }
            float[] wb = { Mathf.Min(ax, cx), Mathf.Min(ay, cy), Mathf.Max(ax, cx), Mathf.Max(ay, cy) };
            r = r == null ? wb : new[] { Mathf.Min(r[0], wb[0]), Mathf.Min(r[1], wb[1]), Mathf.Max(r[2], wb[2]), Mathf.Max(r[3], wb[3]) };
        }
        return r ?? new float[4];
    }
}
