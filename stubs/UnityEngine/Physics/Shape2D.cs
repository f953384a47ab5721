// Part of the Physics2D stand-in: a collider's shape in world space (a circle, closed loops or an open
// chain of points) and the plain geometry the simulation and the ray casts use.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class Shape2D
    {
        internal bool circle;
        internal Vector2 center;
        internal float radius;
        internal bool closed;
        internal List<Vector2[]> paths = new List<Vector2[]>();
        internal Vector2 min, max;

        internal Shape2D finish()
        {
            if (circle)
            {
                min = center - Vector2.one * radius;
                max = center + Vector2.one * radius;
                return this;
            }
            min = max = paths[0][0];
            foreach (Vector2[] p in paths)
                foreach (Vector2 v in p) { min = Vector2.Min(min, v); max = Vector2.Max(max, v); }
            return this;
        }

        internal bool near(Shape2D other, float margin)
        {
            return min.x - margin <= other.max.x && other.min.x - margin <= max.x
                && min.y - margin <= other.max.y && other.min.y - margin <= max.y;
        }

        // Calls back each segment with the loop it closes (null for an open chain).
        internal void forEachSegment(System.Action<Vector2, Vector2, Vector2[]> f)
        {
            foreach (Vector2[] p in paths)
            {
                if (p.Length == 1) f(p[0], p[0], null);
                int n = closed ? p.Length : p.Length - 1;
                for (int i = 0; i < n && p.Length > 1; i++) f(p[i], p[(i + 1) % p.Length], closed ? p : null);
            }
        }

        internal bool contains(Vector2 q)
        {
            if (circle) return (q - center).sqrMagnitude <= radius * radius;
            if (!closed) return false;
            foreach (Vector2[] p in paths)
                if (inLoop(q, p)) return true;
            return false;
        }

        internal static bool inLoop(Vector2 q, Vector2[] p)
        {
            bool inside = false;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
                if ((p[i].y > q.y) != (p[j].y > q.y) && q.x < (p[j].x - p[i].x) * (q.y - p[i].y) / (p[j].y - p[i].y) + p[i].x)
                    inside = !inside;
            return inside;
        }

        internal static float signedArea(Vector2[] p)
        {
            float a = 0f;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++) a += p[j].x * p[i].y - p[i].x * p[j].y;
            return a * 0.5f;
        }

        internal static float cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        internal static Vector2 closestOnSegment(Vector2 q, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.sqrMagnitude;
            if (len < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector2.Dot(q - a, ab) / len);
        }

        // Closest points q on [a,b] and s on [c,d]; returns their distance (0 where they cross).
        internal static float closestPoints(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 q, out Vector2 s)
        {
            Vector2 r = b - a, e = d - c;
            float den = cross(r, e);
            if (Mathf.Abs(den) > 1e-12f)
            {
                float t = cross(c - a, e) / den, u = cross(c - a, r) / den;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f) { q = s = a + r * t; return 0f; }
            }
            float best = float.MaxValue;
            q = a; s = c;
            Vector2 x;
            x = closestOnSegment(a, c, d); if ((a - x).magnitude < best) { best = (a - x).magnitude; q = a; s = x; }
            x = closestOnSegment(b, c, d); if ((b - x).magnitude < best) { best = (b - x).magnitude; q = b; s = x; }
            x = closestOnSegment(c, a, b); if ((c - x).magnitude < best) { best = (c - x).magnitude; q = x; s = c; }
            x = closestOnSegment(d, a, b); if ((d - x).magnitude < best) { best = (d - x).magnitude; q = x; s = d; }
            return best;
        }

        // Gap between the two shapes' outlines, 0 or less when they overlap or one holds the other.
        internal static float distance(Shape2D a, Shape2D b)
        {
            if (a.circle && b.circle) return (a.center - b.center).magnitude - a.radius - b.radius;
            if (a.circle) return distance(b, a);
            if (b.circle)
            {
                if (a.contains(b.center)) return -b.radius;
                float d = float.MaxValue;
                a.forEachSegment((p0, p1, loop) => d = Mathf.Min(d, (b.center - closestOnSegment(b.center, p0, p1)).magnitude));
                return d - b.radius;
            }
            if (a.contains(b.paths[0][0]) || b.contains(a.paths[0][0])) return 0f;
            float best = float.MaxValue;
            a.forEachSegment((p0, p1, l0) => b.forEachSegment((q0, q1, l1) =>
            {
                if (best > 0f) best = Mathf.Min(best, closestPoints(p0, p1, q0, q1, out _, out _));
            }));
            return best;
        }

        // The nearest point where the ray (unit direction) enters the shape; a ray starting inside
        // hits at once, facing back along the ray.
        internal bool raycast(Vector2 origin, Vector2 dir, out float t, out Vector2 normal)
        {
            t = float.MaxValue;
            normal = -dir;
            if (contains(origin)) { t = 0f; return true; }
            if (circle)
            {
                Vector2 oc = origin - center;
                float b = Vector2.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - radius * radius);
                if (disc < 0f || -b - Mathf.Sqrt(disc) < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                normal = (origin + dir * t - center).normalized;
                return true;
            }
            float bestT = float.MaxValue;
            Vector2 bestN = normal;
            forEachSegment((p0, p1, loop) =>
            {
                Vector2 e = p1 - p0;
                float den = cross(dir, e);
                if (Mathf.Abs(den) < 1e-12f) return;
                float tt = cross(p0 - origin, e) / den, u = cross(p0 - origin, dir) / den;
                if (tt < 0f || u < 0f || u > 1f || tt > bestT + 1e-4f) return;
                Vector2 n = new Vector2(-e.y, e.x).normalized;
                if (Vector2.Dot(n, dir) > 0f) n = -n;
                // at a corner the surface that faces the ray most is the one hit
                if (tt > bestT - 1e-4f && Vector2.Dot(n, dir) >= Vector2.Dot(bestN, dir)) return;
                bestT = Mathf.Min(tt, bestT);
                bestN = n;
            });
            t = bestT;
            normal = bestN;
            return bestT < float.MaxValue;
        }
    }
}
