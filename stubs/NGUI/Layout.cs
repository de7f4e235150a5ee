// Stand-in for NGUI's UIGrid, UIScrollView, UIDragScrollView, UICenterOnChild and UICenterOnClick:
// plain C# written for this project from the game's calls, not NGUI's code. Scrolling is immediate
// (no spring): a scroll view moves its panel's transform and shifts the panel's clipOffset the other
// way, so the visible region stays put while the content moves under it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Lays out its children in cells of cellWidth x cellHeight, in rows of at most maxPerLine
/// (0 = one line), placed around the pivot. It lays out at Start, and in the next Update after it is
/// enabled again, then switches itself off.</summary>
public class UIGrid : MonoBehaviour
{
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive;
    public System.Comparison<Transform> onCustomSort;

    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }

    /// <summary>The children that take part, in layout order.</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        var t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            if (c == null || hideInactive && !c.gameObject.activeSelf) continue;
            list.Add(c);
        }
        switch (sorting)
        {
            case Sorting.Alphabetic: return list.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
            case Sorting.Horizontal: return list.OrderBy(c => c.localPosition.x).ToList();
            case Sorting.Vertical: return list.OrderByDescending(c => c.localPosition.y).ToList();
            case Sorting.Custom:
                if (onCustomSort == null) break;
                var order = new List<Transform>(list);    // ties keep the hierarchy order
                list.Sort((a, b) => { int c = onCustomSort(a, b); return c != 0 ? c : order.IndexOf(a).CompareTo(order.IndexOf(b)); });
                break;
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        var list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public void AddChild(Transform trans) { AddChild(trans, true); }
    public void AddChild(Transform trans, bool sort)
    {
        if (trans == null) return;
        if (trans.parent != transform) trans.parent = transform;
        if (sort) Reposition();
    }

    public virtual void Reposition()
    {
        var list = GetChildList();
        var pos = new Vector3[list.Count];
        int x = 0, y = 0;
        float maxX = 0f, minY = 0f;
        for (int i = 0; i < list.Count; i++)
        {
            float z = list[i].localPosition.z;
            pos[i] = new Vector3(cellWidth * x, -cellHeight * y, z);
            maxX = Mathf.Max(maxX, pos[i].x);
            minY = Mathf.Min(minY, pos[i].y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        var po = UIWidget.PivotOffset(pivot);
        float dx = Mathf.Lerp(0f, maxX, po.x), dy = Mathf.Lerp(minY, 0f, po.y);
        for (int i = 0; i < list.Count; i++)
            list[i].localPosition = new Vector3(pos[i].x - dx, pos[i].y - dy, pos[i].z);
    }
}

/// <summary>A scrollable area: its object carries the clipping UIPanel that is moved.</summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical }

    public Movement movement = Movement.Horizontal;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    /// <summary>Moves the content by the offset (in the panel's local units), keeping the view in place.</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        var p = panel;
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }

    /// <summary>The box around the content's widgets (or child positions), in the panel's local space.</summary>
    public Bounds bounds
    {
        get
        {
            var t = transform;
            var pts = new List<Vector3>();
            foreach (var w in GetComponentsInChildren<UIWidget>())
                if (w.gameObject != gameObject) pts.AddRange(w.worldCorners.Select(c => t.InverseTransformPoint(c)));
            if (pts.Count == 0)
                for (int i = 0; i < t.childCount; i++)
                    if (t.GetChild(i).gameObject.activeInHierarchy) pts.Add(t.GetChild(i).localPosition);
            if (pts.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
            var min = new Vector3(pts.Min(p => p.x), pts.Min(p => p.y), 0f);
            var max = new Vector3(pts.Max(p => p.x), pts.Max(p => p.y), 0f);
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    /// <summary>Scrolls back to the start: the content's left edge (horizontal) and/or top edge (vertical)
    /// at the view's.</summary>
    public void ResetPosition()
    {
        var p = panel;
        if (p == null) return;
        var b = bounds;
        if (b.size == Vector3.zero) return;
        Vector3 c = p.viewCenter;
        Vector2 size = p.GetViewSize();
        float dx = canMoveHorizontally ? c.x - size.x * 0.5f - b.min.x : 0f;
        float dy = canMoveVertically ? c.y + size.y * 0.5f - b.max.y : 0f;
        if (dx != 0f || dy != 0f) MoveRelative(new Vector3(dx, dy, 0f));
    }

    /// <summary>Scrolls so that the target (a descendant) sits at the centre of the view.</summary>
    public void CenterOn(Transform target)
    {
        var p = panel;
        if (p == null || target == null) return;
        Vector3 local = transform.InverseTransformPoint(target.position);
        Vector3 offset = local - p.viewCenter;
        if (!canMoveHorizontally) offset.x = 0f;
        if (!canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        MoveRelative(-offset);
    }
}

/// <summary>Ties a draggable item to its scroll view (there is no dragging here).</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    protected virtual void OnEnable()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }
}

/// <summary>Centres the scroll view on one of this object's children and reports it through onCenter.
/// Recenter picks the active child nearest the view's centre; it runs at Start and on later enables.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public GameObject centeredObject { get; private set; }

    bool mStarted;

    protected virtual void Start() { mStarted = true; Recenter(); }
    protected virtual void OnEnable() { if (mStarted) Recenter(); }

    UIScrollView ScrollView() { return NGUITools.FindInParents<UIScrollView>(gameObject); }

    UIPanel Panel()
    {
        var sv = ScrollView();
        return sv != null ? sv.panel : NGUITools.FindInParents<UIPanel>(gameObject);
    }

    public void Recenter()
    {
        var panel = Panel();
        if (panel == null) return;
        Vector3 centre = panel.transform.TransformPoint(panel.viewCenter);
        Transform closest = null;
        float best = float.MaxValue;
        var t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            if (!c.gameObject.activeInHierarchy) continue;
            float d = (c.position - centre).sqrMagnitude;
            if (d < best) { best = d; closest = c; }
        }
        if (closest != null) CenterOn(closest);
    }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        var sv = ScrollView();
        if (sv != null) sv.CenterOn(target);
        else
        {
            var panel = Panel();
            if (panel != null)
            {
                Vector3 offset = panel.transform.InverseTransformPoint(target.position) - panel.viewCenter;
                offset.z = 0f;
                panel.transform.localPosition -= offset;
                panel.clipOffset += new Vector2(offset.x, offset.y);
            }
        }
        centeredObject = target.gameObject;
        if (onCenter != null) onCenter(centeredObject);
    }
}

/// <summary>On "OnClick", the UICenterOnChild above this object centres on it (or else the scroll view does).</summary>
public class UICenterOnClick : MonoBehaviour
{
    protected virtual void OnClick()
    {
        var center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (center != null)
        {
            if (center.enabled) center.CenterOn(transform);
            return;
        }
        var sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null) sv.CenterOn(transform);
    }
}
