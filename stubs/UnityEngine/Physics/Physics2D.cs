// Stands in for Unity's Physics2D: the fixed-step simulation (bodies, push-out from static colliders,
// contacts and their collision and trigger messages) and ray casts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        // Shapes closer than this touch; push-out runs this many passes.
        private const float Skin = 0.02f;
        private const int Passes = 4;

        private sealed class Contact
        {
            internal bool trigger;
            internal ContactPoint2D[] points;
        }

        private sealed class Entry
        {
            internal Collider2D collider;
            internal Rigidbody2D body;
            internal Shape2D shape;
            internal bool dynamic { get { return body != null && !body.isKinematic; } }
        }

        // Contacts of the last step, one entry per receiving side: (receiver, other).
        // Keyed by reference: a destroyed collider still names its own pair.
        private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) { return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2); }
            public int GetHashCode((Collider2D, Collider2D) p) { return HashCode.Combine(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1), System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2)); }
        }
        private static readonly PairComparer s_pairs = new PairComparer();
        private static Dictionary<(Collider2D, Collider2D), Contact> s_contacts = new Dictionary<(Collider2D, Collider2D), Contact>(s_pairs);
        private static Dictionary<Collider2D, List<Collider2D>> s_touching = new Dictionary<Collider2D, List<Collider2D>>(ReferenceEqualityComparer.Instance);
        private static Dictionary<(Type, string), MethodInfo> s_handlers = new Dictionary<(Type, string), MethodInfo>();

        // Forgets the contacts of the last step (a fresh world).
        internal static void reset()
        {
            s_contacts.Clear();
            s_touching.Clear();
        }

        /// <summary>
        /// This stub always runs a step and returns true, whereas Unity's Simulate reports whether
        /// a step was actually run.
        /// </summary>
        public static bool Simulate(float step)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb.gameObject.activeInHierarchy) rb.integrate(step);

            List<Entry> entries = liveEntries();
            foreach (Entry e in entries)
            {
                if (!e.dynamic || e.collider.isTrigger) continue;
                // Only static and kinematic colliders push a body here (see isSolidAgainst), so
                // two dynamic bodies can overlap freely. Unity's Box2D separates dynamic bodies
                // from each other as well.
                for (int pass = 0; pass < Passes; pass++)
                    foreach (Entry s in entries)
                        if (isSolidAgainst(e, s)) pushOut(e, s);
            }
            foreach (Entry e in entries)
                if (e.body != null) e.shape = e.collider.worldShape();

            Dictionary<(Collider2D, Collider2D), Contact> contacts = new Dictionary<(Collider2D, Collider2D), Contact>(s_pairs);
            for (int i = 0; i < entries.Count; i++)
                for (int j = i + 1; j < entries.Count; j++)
                    findContact(entries[i], entries[j], contacts);

            Dictionary<(Collider2D, Collider2D), Contact> old = s_contacts;
            s_contacts = contacts;
            s_touching = new Dictionary<Collider2D, List<Collider2D>>(ReferenceEqualityComparer.Instance);
            foreach ((Collider2D, Collider2D) key in contacts.Keys)
            {
                if (!s_touching.TryGetValue(key.Item1, out List<Collider2D> list)) s_touching[key.Item1] = list = new List<Collider2D>();
                list.Add(key.Item2);
            }

            foreach (KeyValuePair<(Collider2D, Collider2D), Contact> kv in old)
                if (!contacts.TryGetValue(kv.Key, out Contact now) || now.trigger != kv.Value.trigger)
                    notify(kv.Key, kv.Value, "Exit", true);
            foreach (KeyValuePair<(Collider2D, Collider2D), Contact> kv in contacts)
            {
                bool stays = old.TryGetValue(kv.Key, out Contact before) && before.trigger == kv.Value.trigger;
                notify(kv.Key, kv.Value, stays ? "Stay" : "Enter", false);
            }
            return true;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D hit = default;
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) return hit;
            float best = distance;
            foreach (Entry e in liveEntries())
            {
                if ((layerMask & (1 << e.collider.gameObject.layer)) == 0) continue;
                if (!e.shape.raycast(origin, dir, out float t, out Vector2 normal) || t > best + 1e-4f) continue;
                // where two colliders meet at a corner, the surface that faces the ray most is hit
                if (hit.m_collider != null && t > best - 1e-4f && Vector2.Dot(normal, dir) >= Vector2.Dot(hit.m_normal, dir)) continue;
                best = Mathf.Min(t, best);
                hit.m_collider = e.collider;
                hit.m_point = origin + dir * t;
                hit.m_normal = normal;
                hit.m_distance = t;
            }
            return hit;
        }

        internal static Vector2 rotate(Vector2 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        internal static bool touching(Collider2D collider, Func<Collider2D, bool> match)
        {
            if (!s_touching.TryGetValue(collider, out List<Collider2D> others)) return false;
            foreach (Collider2D other in others)
                if (other != null && match(other)) return true;
            return false;
        }

        // Enabled colliders on active objects, with their shapes.
        private static List<Entry> liveEntries()
        {
            List<Entry> entries = new List<Entry>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                Shape2D shape = c.worldShape();
                if (shape != null) entries.Add(new Entry { collider = c, body = rb, shape = shape });
            }
            return entries;
        }

        // A solid collider that a dynamic body's collider is pushed out of: static or kinematic.
        private static bool isSolidAgainst(Entry e, Entry s)
        {
            return !s.collider.isTrigger && !s.dynamic && (s.body == null || s.body != e.body);
        }

        // The dynamic collider as a capsule: a core segment [a,b] and a radius (boxes and polygons by
        // their box along the object's axes). Rolls smoothly over the vertices of a slope.
        private static void capsule(Entry e, out Vector2 a, out Vector2 b, out float r)
        {
            Shape2D shape = e.collider.worldShape();
            e.shape = shape;
            if (shape.circle) { a = b = shape.center; r = shape.radius; return; }
            Vector2 u = rotate(Vector2.right, e.collider.transform.rotation.eulerAngles.z), v = new Vector2(-u.y, u.x);
            float minU = float.MaxValue, maxU = float.MinValue, minV = float.MaxValue, maxV = float.MinValue;
            foreach (Vector2[] p in shape.paths)
                foreach (Vector2 x in p)
                {
                    float pu = Vector2.Dot(x, u), pv = Vector2.Dot(x, v);
                    minU = Mathf.Min(minU, pu); maxU = Mathf.Max(maxU, pu);
                    minV = Mathf.Min(minV, pv); maxV = Mathf.Max(maxV, pv);
                }
            Vector2 center = u * ((minU + maxU) * 0.5f) + v * ((minV + maxV) * 0.5f);
            float hu = (maxU - minU) * 0.5f, hv = (maxV - minV) * 0.5f;
            r = Mathf.Min(hu, hv);
            Vector2 axis = hu >= hv ? u * (hu - hv) : v * (hv - hu);
            a = center - axis;
            b = center + axis;
        }

        private struct Pen
        {
            internal float depth;
            internal Vector2 point, normal;
            internal bool inside;
        }

        // How deep the capsule sits in each part of the solid shape: per segment, or the circle.
        private static List<Pen> penetrations(Vector2 a, Vector2 b, float r, Shape2D s)
        {
            List<Pen> pens = new List<Pen>();
            if (s.circle)
            {
                Vector2 q = Shape2D.closestOnSegment(s.center, a, b), d = q - s.center;
                float dist = d.magnitude;
                Vector2 n = dist > 1e-6f ? d / dist : Vector2.up;
                pens.Add(new Pen { depth = r + s.radius - dist, normal = n, point = s.center + n * s.radius });
                return pens;
            }
            s.forEachSegment((p0, p1, loop) =>
            {
                float dist = Shape2D.closestPoints(a, b, p0, p1, out Vector2 q, out Vector2 sp);
                Vector2 edge = p1 - p0;
                Vector2 side = edge.sqrMagnitude > 1e-12f ? new Vector2(edge.y, -edge.x).normalized : Vector2.up;
                if (loop != null) { if (Shape2D.signedArea(loop) < 0f) side = -side; }
                else if (Vector2.Dot((a + b) * 0.5f - p0, side) < 0f) side = -side;
                Pen pen = new Pen { point = sp };
                if (dist < 1e-6f)
                {
                    pen.normal = side;
                    pen.depth = r + Mathf.Max(0f, Mathf.Max(-Vector2.Dot(a - p0, side), -Vector2.Dot(b - p0, side)));
                    pen.inside = true;
                }
                else if (loop != null && Shape2D.inLoop(q, loop))
                {
                    pen.normal = (sp - q) / dist;
                    pen.depth = r + dist;
                    pen.inside = true;
                }
                else
                {
                    pen.normal = (q - sp) / dist;
                    pen.depth = r - dist;
                }
                pens.Add(pen);
            });
            return pens;
        }

        // The parts that count: when the capsule's core is inside the shape, only the way out that is
        // shortest; otherwise every part within the given margin.
        private static List<Pen> relevant(List<Pen> pens, float margin)
        {
            List<Pen> result = new List<Pen>();
            Pen best = default;
            bool inside = false;
            foreach (Pen p in pens)
                if (p.inside && (!inside || p.depth < best.depth)) { best = p; inside = true; }
            if (inside) { result.Add(best); return result; }
            foreach (Pen p in pens)
                if (p.depth > -margin) result.Add(p);
            return result;
        }

        // Pushes the body out along the deepest contact and removes its velocity into the surface.
        private static void pushOut(Entry e, Entry s)
        {
            capsule(e, out Vector2 a, out Vector2 b, out float r);
            if (!e.shape.near(s.shape, r + Skin)) return;
            Pen deepest = default;
            foreach (Pen p in relevant(penetrations(a, b, r, s.shape), 0f))
                if (p.depth > deepest.depth) deepest = p;
            if (deepest.depth <= 0f) return;
            Transform t = e.body.transform;
            t.position += (Vector3)(deepest.normal * deepest.depth);
            float into = Vector2.Dot(e.body.velocity, deepest.normal);
            // Only the part of the velocity going into the surface is removed, and the sliding
            // part is kept unchanged. This stub therefore has no friction or bounce, whereas Unity
            // applies the friction and bounciness of the physics material.
            if (into < 0f) e.body.velocity -= deepest.normal * into;
            // Stands for the contact's torque: a box or polygon comes to lie flat on its nearest face.
            if (e.shape.circle) return;
            float face = Mathf.Atan2(-deepest.normal.x, deepest.normal.y) * Mathf.Rad2Deg;
            float turn = face - e.body.rotation;
            turn -= 90f * Mathf.Round(turn / 90f);
            if (Mathf.Abs(turn) > 0.01f) t.rotation = Quaternion.Euler(0f, 0f, e.body.rotation + turn);
        }

        private static void findContact(Entry a, Entry b, Dictionary<(Collider2D, Collider2D), Contact> contacts)
        {
            if (a.body == null && b.body == null) return;
            if (a.body == b.body) return;
            bool trigger = a.collider.isTrigger || b.collider.isTrigger;
            if (!trigger && !a.dynamic && !b.dynamic) return;
            if (!a.shape.near(b.shape, Skin * 2f)) return;

            List<Pen> pens = null;
            if (!trigger && a.dynamic != b.dynamic)
            {
                Entry dyn = a.dynamic ? a : b, solid = a.dynamic ? b : a;
                capsule(dyn, out Vector2 p, out Vector2 q, out float r);
                pens = relevant(penetrations(p, q, r, solid.shape), Skin);
                if (pens.Count == 0) return;
                if (!a.dynamic)
                    for (int i = 0; i < pens.Count; i++) { Pen n = pens[i]; n.normal = -n.normal; pens[i] = n; }
            }
            else
            {
                if (Shape2D.distance(a.shape, b.shape) >= Skin) return;
                // When neither side is a single dynamic body against a solid one, the contact is
                // approximated by one point midway between the two bounding-box centres. Its
                // normal runs along the line joining those centres, whereas Unity reports the
                // points and normals Box2D computes from the real shapes.
                Vector2 ca = (a.shape.min + a.shape.max) * 0.5f, cb = (b.shape.min + b.shape.max) * 0.5f;
                Vector2 n = (ca - cb).sqrMagnitude > 1e-12f ? (ca - cb).normalized : Vector2.up;
                pens = new List<Pen> { new Pen { point = (ca + cb) * 0.5f, normal = n } };
            }
            // pens' normals point from b toward a: a receives them as they are, b reversed.
            contacts[(a.collider, b.collider)] = makeContact(pens, 1f, trigger);
            contacts[(b.collider, a.collider)] = makeContact(pens, -1f, trigger);
        }

        private static Contact makeContact(List<Pen> pens, float sign, bool trigger)
        {
            ContactPoint2D[] points = new ContactPoint2D[pens.Count];
            for (int i = 0; i < pens.Count; i++)
                points[i] = new ContactPoint2D { m_point = pens[i].point, m_normal = pens[i].normal * sign };
            return new Contact { trigger = trigger, points = points };
        }

        // Sends OnTrigger<phase>2D(other) or OnCollision<phase>2D(Collision2D) to the receiving
        // collider's object, and to its body's object when that is another one.
        private static void notify((Collider2D, Collider2D) key, Contact contact, string phase, bool exit)
        {
            Collider2D self = key.Item1, other = key.Item2;
            if (self == null || self.gameObject == null) return;
            object arg;
            string message;
            if (contact.trigger)
            {
                message = "OnTrigger" + phase + "2D";
                arg = other;
            }
            else
            {
                message = "OnCollision" + phase + "2D";
                arg = new Collision2D { m_collider = other, m_contacts = exit ? new ContactPoint2D[0] : contact.points };
            }
            send(self.gameObject, message, arg);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) send(rb.gameObject, message, arg);
        }

        private static void send(GameObject target, string message, object arg)
        {
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                if (mb == null) continue;
                MethodInfo m = handler(mb.GetType(), message, arg.GetType());
                if (m == null) continue;
                try
                {
                    object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                    if (result is IEnumerator routine) mb.StartCoroutine(routine);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException);
                }
            }
        }

        private static MethodInfo handler(Type type, string message, Type argType)
        {
            if (s_handlers.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != message) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType))) { found = m; break; }
                }
            s_handlers[(type, message)] = found;
            return found;
        }
    }
}
