/*
 * Plane geometry for the drawing tools. Each object is a vector array read by its kind: a point's
 * position, two points of a section, ray or line, a circle's centre and a point on it, and for an
 * arc also a third point giving its end direction. The getters map one such array per chosen
 * parent to the new object's array. Nearest snaps a position onto an object, and Draw hands the
 * result to a LineRenderer.
 */
using System;
using UnityEngine;
using static EvklidFunctions.GetObjectType;

namespace EvklidFunctions
{
    public struct Vector
    {
        public float x, y;
        public Vector(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        public static Vector operator +(Vector a, Vector b) => new Vector(a.x + b.x, a.y + b.y);
        public static Vector operator -(Vector a, Vector b) => new Vector(a.x - b.x, a.y - b.y);
        public static Vector operator *(Vector a, float k) => new Vector(a.x * k, a.y * k);
        public static float operator *(Vector a, Vector b) => a.x * b.x + a.y * b.y;
        public static bool operator ==(Vector a, Vector b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector a, Vector b) => !(a == b);
        /// <summary>
        /// A quarter turn counterclockwise, so (4, 0) gives (0, 4); Normal(v) * w is the 2D cross
        /// product of v and w.
        /// </summary>
        public Vector Normal => new Vector(-y, x);
        public float Length => MathF.Sqrt(this * this);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }
    /// <summary>
    /// Single bits let masks combine with |, and the order also matters: what &gt;= circle means
    /// circle or arc.
    /// </summary>
    public enum GetObjectType { point = 1, section = 2, ray = 4, line = 8, circle = 16, arc = 32, any = 63 }
    public enum CanMove { yes, no }
    public delegate void DrawFuncDelegat(ref Vector[][] parameters, LineRenderer lineRenderer, GameObject gameObject, GetObjectType[] types, ref object[] other);
    public delegate Vector[] GetStandardPointsDelegat(ref Vector[][] parameters, GetObjectType[] types);
    public delegate void InitFuncDelegat(ref Vector[][] parameters, LineRenderer lineRenderer, GameObject gameObject, GetObjectType[] types, ref object[] other, GameObject[] gameObjects);
    public static class DrawerEvklid
    {
        public static bool IsNormal(Vector v) => float.IsFinite(v.x) && float.IsFinite(v.y);
        public static Vector Nearest(Vector q, Vector[] points, GetObjectType what)
        {
            Vector a = points[0];
            if (what == point) return a;
            Vector d = points[1] - a;
            // Round kinds push q out from centre a to radius |d|; q exactly at the centre gives
            // 0/0, so NaN.
            if (what >= circle) return a + (q - a) * (d.Length / (q - a).Length);
            // Projection of q onto d as a multiple t, clamped at 0 for rays and also at 1 for
            // sections: section (0,0)-(4,0) with q (9,9) gives t = 36/16 = 2.25, clamped to 1, so
            // (4, 0).
            float t = (q - a) * d / (d * d);
            if (what != line) t = Math.Max(t, 0);
            if (what == section) t = Math.Min(t, 1);
            return a + d * t;
        }
        public static void Draw(GameObject gameObject, Vector[] points)
        {
            // Non-finite points, as from objects that do not meet, throw here before anything is
            // moved or drawn.
            if (!Array.TrueForAll(points, IsNormal)) throw new NotFiniteNumberException();
            Vector a = points[0];
            LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
            if (lineRenderer == null)
            {
                gameObject.transform.localPosition = new Vector3(a.x, a.y, 0);
                return;
            }
            Vector d = points[1] - a;
            GetObjectType what = gameObject.GetComponent<WhatIsThat>().what;
            Vector[] positions = { what == line ? a - d * 1000 : a, what == section ? points[1] : a + d * 1000 };
            if (what >= circle)
            {
                float sweep = 2 * MathF.PI;
                // Counterclockwise angle from points[1] to the direction of points[2], mapped from
                // (-π, π] to [0, 2π): with (0,0), (4,0), (0,4) it is atan2(16, 0) = π/2, a quarter
                // circle.
                if (what == arc) sweep = (MathF.Atan2(d.Normal * (points[2] - a), d * (points[2] - a)) + sweep) % sweep;
                positions = new Vector[65];
                for (int i = 0; i < 65; i++)
                {
                    positions[i] = a + d * MathF.Cos(sweep * i / 64) + d.Normal * MathF.Sin(sweep * i / 64);
                }
            }
            lineRenderer.positionCount = positions.Length;
            lineRenderer.SetPositions(Array.ConvertAll(positions, v => new Vector3(v.x, v.y, 0)));
        }
        public static Vector[] Points(ref Vector[][] p, GetObjectType[] types) => Array.ConvertAll(p, x => x[0]);
        public static Vector[] Middle(ref Vector[][] p, GetObjectType[] types) => new[] { (p[0][0] + p[1][0]) * 0.5f };
        public static Vector[] Perpendicular(ref Vector[][] p, GetObjectType[] types) => new[] { p[1][0], p[1][0] + (p[0][1] - p[0][0]).Normal };
        public static Vector[] MiddlePerpendicular(ref Vector[][] p, GetObjectType[] types)
        {
            // The two points become the line-like pair and their midpoint the point, so (0,0),
            // (4,0) give the line (2,0), (2,4).
            Vector[][] q = { Points(ref p, types), Middle(ref p, types) };
            return Perpendicular(ref q, types);
        }
        public static Vector[] CircleFrom3Points(ref Vector[][] p, GetObjectType[] types)
        {
            // Collinear points give parallel bisectors and so a non-finite centre.
            Vector[][] a = { p[0], p[1] }, b = { p[1], p[2] };
            Vector[][] q = { MiddlePerpendicular(ref a, types), MiddlePerpendicular(ref b, types) };
            return new[] { Intersect(q, new[] { line, line })[0], p[0][0] };
        }
        /// <summary>
        /// Foot on the line, doubled, minus the point: (0,4) across the line (0,0)-(4,0) has foot
        /// (0,0) and gives (0,-4).
        /// </summary>
        public static Vector[] Reflect(ref Vector[][] p, GetObjectType[] types) => new[] { Nearest(p[1][0], p[0], line) * 2 - p[1][0] };
        // No meeting gives NaN
        public static Vector[] Intersect(Vector[][] p, GetObjectType[] types)
        {
            if (types[0] > types[1]) return Intersect(new[] { p[1], p[0] }, new[] { types[1], types[0] });
            Vector a = p[0][0], d = p[0][1] - a, c = p[1][0], e = p[1][1] - c;
            // t = cross(c - a, e) / cross(d, e); parallel directions make the divisor zero.
            if (types[1] < circle) return new[] { a + d * ((c - a).Normal * e / (d.Normal * e)) };
            if (types[0] >= circle)
            {
                // the radical axis
                Vector k = c - a;
                // Two circles are met through their radical axis, which replaces the first circle:
                // radius 4 at (0,0) and at (4,0) gives a factor of 0.5, so a = (2,0) and d =
                // (0,4).
                a = a + k * ((k * k + d * d - e * e) / 2 / (k * k));
                d = k.Normal;
            }
            Vector f = Nearest(c, new[] { a, a + d }, line);
            // h is half the chord divided by |d|: continuing the example, f = (2,0) and h =
            // sqrt(16 - 4)/4, giving (2, ±3.46).
            float h = MathF.Sqrt(e * e - (f - c) * (f - c)) / d.Length;
            return new[] { f + d * h, f - d * h };
        }
    }
}
