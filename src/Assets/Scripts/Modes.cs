/*
 * Provides the drawing tools, one class per mode. On each mouse press, BaseMode collects a clicked
 * object filtered by the kind mask at its place in need. After the last one it builds a new object
 * from them and starts again. Create registers that object with the first UpdateScript, pairing
 * its parents with a draw function that runs the getter on their points and draws the result.
 * Subclasses choose the getter and masks, or override Update or Build.
 */
using System.Collections.Generic;
using UnityEngine;
using EvklidFunctions;
using static EvklidFunctions.GetObjectType;
using static EvklidFunctions.DrawerEvklid;

public class BaseMode
{
    readonly GetObjectType what;
    readonly GetStandardPointsDelegat getter;
    readonly GetObjectType[] need;
    readonly List<GameObject> chosen = new List<GameObject>();
    public BaseMode(GetObjectType what, GetStandardPointsDelegat getter, params GetObjectType[] need)
    {
        this.what = what;
        this.getter = getter;
        this.need = need;
    }
    /// <summary>
    /// A click that hits nothing keeps the parents chosen so far, and the same object may be chosen
    /// twice.
    /// </summary>
    public virtual void Update()
    {
        if (!Input.GetMouseButtonDown(0)) return;
        WhatIsThat w = Pick(need[chosen.Count]);
        if (w == null) return;
        chosen.Add(w.gameObject);
        if (chosen.Count < need.Length) return;
        Build(chosen.ToArray());
        Finish();
    }
    public void Finish() => chosen.Clear();
    public virtual void Build(GameObject[] chosen) => Create(what, getter, chosen);
    public static Vector Mouse()
    {
        Vector3 m = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return new Vector(m.x, m.y);
    }
    public static void MoveToMouse(WhatIsThat w)
    {
        w.standardPoints = new[] { Mouse() };
        Draw(w.gameObject, w.standardPoints);
    }
    /// <summary>
    /// Gives the first object in scene order whose kind is in the mask, that has standard points,
    /// and whose nearest point lies under 0.1 from the mouse; objects with no points are never
    /// picked.
    /// </summary>
    public static WhatIsThat Pick(GetObjectType type) => System.Array.Find(GameObject.FindObjectsOfType<WhatIsThat>(),
        w => (w.what & type) != 0 && w.standardPoints.Length > 0 && (Nearest(Mouse(), w.standardPoints, w.what) - Mouse()).Length < 0.1f);
    public static void Create(GetObjectType what, GetStandardPointsDelegat getter, GameObject[] parents)
    {
        // Only non-point objects get a LineRenderer, which is how Draw tells the two apart.
        GameObject gameObject = what == point ? new GameObject("point", typeof(WhatIsThat)) : new GameObject(what.ToString(), typeof(WhatIsThat), typeof(LineRenderer), typeof(MeshCollider));
        WhatIsThat whatIsThat = gameObject.GetComponent<WhatIsThat>();
        // Built objects are marked CanMove.no, so MoveMode will not drag them.
        whatIsThat.canMove = CanMove.no;
        whatIsThat.standardPoints = new Vector[0];
        GameObject.FindObjectsOfType<UpdateScript>()[0].Add(new UpdateScriptSupport(gameObject,
            (ref Vector[][] p, LineRenderer l, GameObject g, GetObjectType[] t, ref object[] o) => Draw(g, getter(ref p, t)),
            System.Array.ConvertAll(parents, x => x.GetComponent<WhatIsThat>().what), getter, what, parents,
            (ref Vector[][] p, LineRenderer l, GameObject g, GetObjectType[] t, ref object[] o, GameObject[] s) => { }));
    }
}
public class MoveMode : BaseMode
{
    WhatIsThat moving;
    public MoveMode() : base(point, null) { }
    public override void Update()
    {
        // The object is picked on the press and moved on later held-only frames; a press on empty
        // space clears it.
        if (Input.GetMouseButtonDown(0)) moving = Pick(point);
        else if (Input.GetMouseButton(0) && moving != null && moving.canMove == CanMove.yes) MoveToMouse(moving);
    }
}
public class StandardPointMode : BaseMode
{
    public StandardPointMode() : base(point, null) { }
    public override void Update()
    {
        if (!Input.GetMouseButtonDown(0)) return;
        // Places a new free point at every press, even over an existing point.
        WhatIsThat w = new GameObject("point", typeof(WhatIsThat)).GetComponent<WhatIsThat>();
        w.what = point;
        MoveToMouse(w);
    }
}
public class DeleteMode : BaseMode
{
    public DeleteMode() : base(any, null, any) { }
    public override void Build(GameObject[] chosen) => GameObject.Destroy(chosen[0]);
}
public class StandardSectionMode : BaseMode { public StandardSectionMode() : base(section, Points, point, point) { } }
public class StandardRayMode : BaseMode { public StandardRayMode() : base(ray, Points, point, point) { } }
public class StandardLineMode : BaseMode { public StandardLineMode() : base(line, Points, point, point) { } }
public class StandardCircleMode : BaseMode { public StandardCircleMode() : base(circle, Points, point, point) { } }
public class CircleFrom3PointsMode : BaseMode { public CircleFrom3PointsMode() : base(circle, CircleFrom3Points, point, point, point) { } }
public class MiddleMode : BaseMode { public MiddleMode() : base(point, Middle, point, point) { } }
public class StandardArcMode : BaseMode { public StandardArcMode() : base(arc, Points, point, point, point) { } }
public class PerpendicularMode : BaseMode { public PerpendicularMode() : base(line, Perpendicular, section | ray | line, point) { } }
public class MiddlePerpendicularMode : BaseMode { public MiddlePerpendicularMode() : base(line, MiddlePerpendicular, point, point) { } }
public class IntersectMode : BaseMode
{
    /// <summary>
    /// Accepts any two non-point kinds; any ^ point clears only the point bit.
    /// </summary>
    public IntersectMode() : base(point, null, any ^ point, any ^ point) { }
    public override void Build(GameObject[] chosen)
    {
        // Two straight objects give one point and any round one gives two, each a separate object;
        // each loop pass captures its own i, so each point keeps its index.
        foreach (int i in (chosen[0].GetComponent<WhatIsThat>().what | chosen[1].GetComponent<WhatIsThat>().what) < circle ? new[] { 0 } : new[] { 0, 1 })
        {
            Create(point, (ref Vector[][] p, GetObjectType[] t) => new[] { Intersect(p, t)[i] }, chosen);
        }
    }
}
public class LimitLinesMode : BaseMode
{
    public LimitLinesMode() : base(section, null, ray | line) { }
    public override void Build(GameObject[] chosen)
    {
        WhatIsThat w = chosen[0].GetComponent<WhatIsThat>();
        // Changes the kind in place and redraws from the same two points, so a ray or line clicked
        // anywhere becomes the section between them.
        w.what = section;
        Draw(chosen[0], w.standardPoints);
    }
}
public class LineSymmetryMode : BaseMode { public LineSymmetryMode() : base(point, Reflect, section | ray | line, point) { } }
