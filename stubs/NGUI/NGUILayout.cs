// Stand-in for NGUI's layout helpers (UIGrid, UITable, UIScrollView, SpringPanel, UICenterOnChild, UICenterOnClick): they order children and move positions; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    /// <summary>
    /// NGUI's grid also has a Custom sorting that calls a user comparison, which this stub does not
    /// offer.
    /// </summary>
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>
    /// animateSmoothly is never read here, so children jump straight to their cells; NGUI's grid
    /// springs them into place over several frames instead.
    /// </summary>
    public bool animateSmoothly;
    public bool hideInactive;

    public bool repositionNow
    {
        set
        {
            if (value) enabled = true;
        }
    }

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

    public List<Transform> GetChildList()
    {
        List<Transform> list = NGUITools.Children(transform, hideInactive);
        NGUITools.SortChildren(list, (int)sorting);
        return list;
    }

    public void AddChild(Transform trans)
    {
        trans.parent = transform;
        ResetPosition(GetChildList());
    }

    public bool RemoveChild(Transform t)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(t)) return false;
        ResetPosition(list);
        return true;
    }

    public void Reposition()
    {
        ResetPosition(GetChildList());
    }

    void ResetPosition(List<Transform> list)
    {
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;

    public bool repositionNow
    {
        set
        {
            if (value) enabled = true;
        }
    }

    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void LateUpdate()
    {
        Reposition();
        enabled = false;
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = NGUITools.Children(transform, hideInactive);
        NGUITools.SortChildren(list, (int)sorting);
        return list;
    }

    // Cells as large as the widget of each child; a column takes its widest cell, a row its highest.
    public void Reposition()
    {
        List<Transform> list = GetChildList();
        int cols = columns > 0 ? columns : Math.Max(1, list.Count);
        float[] colW = new float[cols];
        float[] rowH = new float[(list.Count + cols - 1) / cols];
        for (int i = 0; i < list.Count; i++)
        {
            // Only a UIWidget on the child's own object sizes its cell, and a child without one
            // adds no size; NGUI's table measures the bounds of all widgets under each child.
            UIWidget w = NGUITools.Find<UIWidget>(list[i].gameObject);
            if (w == null) continue;
            colW[i % cols] = Math.Max(colW[i % cols], w.width);
            rowH[i / cols] = Math.Max(rowH[i / cols], w.height);
        }
        float y = 0f;
        for (int r = 0; r < rowH.Length; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < list.Count; c++)
            {
                Transform t = list[r * cols + c];
                t.localPosition = new Vector3(x + padding.x, direction == Direction.Down ? -y - padding.y : y + padding.y, t.localPosition.z);
                x += colW[c] + padding.x * 2f;
            }
            y += rowH[r] + padding.y * 2f;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public OnDragNotification onDragFinished;
    bool mInit;
    Vector3 mStartPos;
    Vector2 mStartClip;

    public UIPanel panel
    {
        get
        {
            UIPanel p = NGUITools.Find<UIPanel>(gameObject);
            return p != null ? p : gameObject.AddComponent<UIPanel>();
        }
    }

    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }
    // A panel without clipping (the stand-in's) views the whole screen, as in NGUI.
    public bool shouldMoveHorizontally { get { return canMoveHorizontally && ContentSize().x > Screen.width; } }
    public bool shouldMoveVertically { get { return canMoveVertically && ContentSize().y > Screen.height; } }

    void Awake()
    {
        Init();
    }

    void Init()
    {
        if (mInit) return;
        mInit = true;
        mStartPos = transform.localPosition;
        mStartClip = panel.clipOffset;
    }

    // Back to the rest position the view had when it was made.
    public void ResetPosition()
    {
        Init();
        SpringPanel sp = NGUITools.Find<SpringPanel>(gameObject);
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPos;
        panel.clipOffset = mStartClip;
    }

    // Both sync the scroll bars with the position; the stand-in views have no scroll bars.
    public void UpdatePosition()
    {
    }

    public void UpdateScrollbars()
    {
    }

    Vector2 ContentSize()
    {
        bool any = false;
        float x0 = 0f, x1 = 0f, y0 = 0f, y1 = 0f;
        foreach (UIWidget w in gameObject.GetComponentsInChildren<UIWidget>())
        {
            Vector3 p = NGUITools.LocalTo(transform, w.transform);
            float l = p.x - w.width * 0.5f, r = p.x + w.width * 0.5f, b = p.y - w.height * 0.5f, t = p.y + w.height * 0.5f;
            x0 = any ? Math.Min(x0, l) : l;
            x1 = any ? Math.Max(x1, r) : r;
            y0 = any ? Math.Min(y0, b) : b;
            y1 = any ? Math.Max(y1, t) : t;
            any = true;
        }
        return new Vector2(x1 - x0, y1 - y0);
    }
}

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    // Moves the panel toward target as NGUIMath.SpringLerp does, shifting the clip offset the other way.
    void Update()
    {
        int ms = (int)Math.Round(Math.Min(NGUITools.RealDelta, 1f) * 1000f);
        float f = 1f - (float)Math.Pow(1f - 0.001f * strength, ms);
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, f);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        UIPanel p = NGUITools.Find<UIPanel>(gameObject);
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
        if (!enabled && onFinished != null) onFinished();
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.Find<SpringPanel>(go);
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public float springStrength = 8f;
    /// <summary>
    /// When a drag of the scroll view ends, NGUI recentres on the nearest child, but this stub
    /// centres only when CenterOn is called.
    /// </summary>
    public OnCenterCallback onCenter;
    GameObject mCenteredObject;

    public GameObject centeredObject { get { return mCenteredObject; } }

    // Springs the scroll view so that target sits at the middle of its panel; false when there is no scroll view to move.
    public bool CenterOn(Transform target)
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (target == null || sv == null) return false;
        UIPanel panel = sv.panel;
        Transform pt = panel.transform;
        if (!NGUITools.IsChild(pt, target)) return false;
        Vector3 cp = NGUITools.LocalTo(pt, target);
        // The panel's centre is taken to be its clip offset, as for a clip region centred on the
        // panel's origin; NGUI measures the centre from the panel's world corners.
        Vector3 offset = new Vector3(sv.canMoveHorizontally ? cp.x - panel.clipOffset.x : 0f, sv.canMoveVertically ? cp.y - panel.clipOffset.y : 0f, 0f);
        mCenteredObject = target.gameObject;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength);
        if (onCenter != null) onCenter(mCenteredObject);
        return true;
    }
}

public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        // With no UICenterOnChild above, this stub does nothing, whereas NGUI's springs a clipping
        // panel above it to centre the clicked object.
        if (center != null && center.enabled) center.CenterOn(transform);
    }
}
