// Stand-in for Unity's 2D physics: axis-aligned box colliders (scale and rotation are not applied),
// the contact messages of each fixed step, and raycasts. Nothing is pushed apart: the game's
// scripts do that themselves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        public RigidbodyConstraints2D constraints;
        public float mass = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual Vector2 Size { get { return Vector2.zero; } }
        internal Vector2 Center { get { return transform.position; } }
        internal bool Contains(Vector2 p)
        {
            Vector2 c = Center, h = Size / 2f;
            return Math.Abs(p.x - c.x) <= h.x + 1e-4f && Math.Abs(p.y - c.y) <= h.y + 1e-4f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { Rigidbody2D rb = rigidbody; return rb != null ? rb.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        // Each contact remembers whether it is a trigger contact.
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Reset() { contacts.Clear(); }

        static List<Collider2D> Live()
        {
            var list = new List<Collider2D>();
            foreach (Collider2D c in Host.FindAll<Collider2D>()) if (c.enabled) list.Add(c);
            return list;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 d = a.Center - b.Center, s = (a.Size + b.Size) / 2f;
            return Math.Abs(d.x) < s.x - 1e-4f && Math.Abs(d.y) < s.y - 1e-4f;
        }

        /// <summary>Finds this step's contacts and sends Enter, Stay and Exit to both sides.</summary>
        internal static void Step()
        {
            List<Collider2D> live = Live();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < live.Count; i++)
            {
                Rigidbody2D ra = live[i].attachedRigidbody;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Rigidbody2D rb = live[j].attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    if (Overlap(live[i], live[j])) now[(live[i], live[j])] = live[i].isTrigger || live[j].isTrigger;
                }
            }
            var old = contacts;
            contacts = now;
            foreach (var pair in old)
                if (!now.ContainsKey(pair.Key)) Send(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
            foreach (var pair in now)
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value, old.ContainsKey(pair.Key) ? "Stay" : "Enter");
        }

        /// <summary>Colliders about to be destroyed end their contacts at once, while their objects can
        /// still be read; the side that stays gets the Exit message.</summary>
        internal static void EndContacts(ICollection<Collider2D> gone)
        {
            foreach (var pair in new List<KeyValuePair<(Collider2D, Collider2D), bool>>(contacts))
            {
                var (a, b) = pair.Key;
                if (!gone.Contains(a) && !gone.Contains(b)) continue;
                contacts.Remove(pair.Key);
                if (!gone.Contains(a)) Tell(a, b, pair.Value, "Exit");
                if (!gone.Contains(b)) Tell(b, a, pair.Value, "Exit");
            }
        }

        static void Send(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            Tell(a, b, trigger, phase);
            Tell(b, a, trigger, phase);
        }

        static void Tell(Collider2D to, Collider2D other, bool trigger, string phase)
        {
            if (trigger) Host.SendMessage(to.gameObject, "OnTrigger" + phase + "2D", other);
            else if (phase != "Stay") Host.SendMessage(to.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = other });
        }

        /// <summary>The nearest non-trigger collider along the ray, leaving out those that hold the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) return new RaycastHit2D();
            foreach (Collider2D c in Live())
            {
                // By default Unity also hits triggers and a collider the ray starts inside, at
                // distance 0; this stub skips both.
                if (c.isTrigger || c.Contains(origin)) continue;
                Vector2 min = c.Center - c.Size / 2f, max = c.Center + c.Size / 2f;
                float tNear = 0f, tFar = distance;
                if (!Slab(origin.x, dir.x, min.x, max.x, ref tNear, ref tFar)) continue;
                if (!Slab(origin.y, dir.y, min.y, max.y, ref tNear, ref tFar)) continue;
                if (tNear < best.distance) best = new RaycastHit2D { collider = c, distance = tNear, point = origin + dir * tNear };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tNear, ref float tFar)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            tNear = Math.Max(tNear, t1);
            tFar = Math.Min(tFar, t2);
            return tNear <= tFar;
        }
    }
}
