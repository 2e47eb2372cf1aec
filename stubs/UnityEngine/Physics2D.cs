// Stand-in for the Unity engine's 2D physics, plain: bodies move by their velocity, and overlapping
// colliders get trigger and collision messages; bodies are not pushed apart from each other, but a
// solid collider of a body is pushed out of a solid collider with no body (the walls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only Simulate reads this, adding velocity times deltaTime to the position, and nothing
        /// here changes it, so there is no gravity or drag; a dynamic Unity body starts with a
        /// gravity scale of 1 and falls.
        /// </summary>
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal Vector2 center { get { return transform.position; } }

        /// <summary>Half extents of the axis-aligned box around the collider.</summary>
        internal virtual Vector2 Extents { get { return Vector2.zero; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float hx = Math.Abs(size.x * s.x) / 2f;
                float hy = Math.Abs(size.y * s.y) / 2f;
                float a = transform.rotation.zAngle * Mathf.Deg2Rad;
                float c = Math.Abs(Mathf.Cos(a));
                float n = Math.Abs(Mathf.Sin(a));
                // A rotated box is replaced by the axis-aligned box that encloses it, so it
                // reaches further than Unity's rotated box does: a 1 by 1 box at 45 degrees gets
                // half extents of 0.707 * 0.5 + 0.707 * 0.5, about 0.71, on each axis instead of
                // 0.5.
                return new Vector2(c * hx + n * hy, n * hx + c * hy);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The z scale counts here as well; Unity scales a circle collider's radius by the
                // larger of its x and y scale only.
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override Vector2 Extents { get { return new Vector2(WorldRadius, WorldRadius); } }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string>();
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Default is 0; any other name gets the next free user layer from 8.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layerName == "Default")
            {
                return 0;
            }
            // A name not seen before gets a new layer number here; Unity returns -1 for a layer
            // name that is not defined in the project.
            int i = names.IndexOf(layerName);
            if (i < 0)
            {
                names.Add(layerName);
                i = names.Count - 1;
            }
            return 8 + i;
        }
    }

    public static class Physics2D
    {
        static readonly bool[,] ignored = new bool[32, 32];
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        struct Shape
        {
            public Collider2D collider;
            public Vector2 center;
            public Vector2 extents;
            public bool body;
        }

        static List<Shape> Shapes()
        {
            var shapes = new List<Shape>();
            foreach (Component c in Engine.Live<Collider2D>())
            {
                Collider2D col = (Collider2D)c;
                if (col.enabled)
                {
                    shapes.Add(new Shape { collider = col, center = col.center, extents = col.Extents, body = col.attachedRigidbody != null });
                }
            }
            return shapes;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (Math.Abs(a.center.x - b.center.x) > a.extents.x + b.extents.x || Math.Abs(a.center.y - b.center.y) > a.extents.y + b.extents.y)
            {
                return false;
            }
            CircleCollider2D ca = a.collider as CircleCollider2D;
            CircleCollider2D cb = b.collider as CircleCollider2D;
            if (ca != null && cb != null)
            {
                return Vector2.Distance(a.center, b.center) <= a.extents.x + b.extents.x;
            }
            if (ca != null || cb != null)
            {
                Shape circle = ca != null ? a : b;
                Shape box = ca != null ? b : a;
                return DistanceToBox(circle.center, box.center, box.extents) <= circle.extents.x;
            }
            return true;
        }

        static float DistanceToBox(Vector2 p, Vector2 center, Vector2 extents)
        {
            float dx = Math.Max(Math.Abs(p.x - center.x) - extents.x, 0);
            float dy = Math.Max(Math.Abs(p.y - center.y) - extents.y, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>One physics step: move bodies, push them out of the walls, then send enter and exit
        /// messages for overlaps that began or ended.</summary>
        internal static void Simulate()
        {
            foreach (Component c in Engine.Live<Rigidbody2D>())
            {
                Rigidbody2D rb = (Rigidbody2D)c;
                if (rb.velocity.x == 0 && rb.velocity.y == 0)
                {
                    continue;
                }
                Vector3 p = rb.transform.position;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) == 0)
                {
                    p.x += rb.velocity.x * Time.deltaTime;
                }
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) == 0)
                {
                    p.y += rb.velocity.y * Time.deltaTime;
                }
                rb.transform.position = p;
            }

            List<Shape> shapes = Shapes();
            shapes.Sort((a, b) => (a.center.x - a.extents.x).CompareTo(b.center.x - b.extents.x));
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var entered = new List<(Shape, Shape)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape a = shapes[i];
                float right = a.center.x + a.extents.x;
                for (int j = i + 1; j < shapes.Count && shapes[j].center.x - shapes[j].extents.x <= right; j++)
                {
                    Shape b = shapes[j];
                    if ((!a.body && !b.body) || a.collider.go == b.collider.go || ignored[a.collider.go.layer & 31, b.collider.go.layer & 31] || !Overlap(a, b))
                    {
                        continue;
                    }
                    PushOut(a, b);
                    PushOut(b, a);
                    var key = Pair(a.collider, b.collider);
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (contacts.TryGetValue(key, out bool wasTrigger))
                    {
                        now[key] = wasTrigger;
                        continue;
                    }
                    now[key] = trigger;
                    entered.Add((a, b));
                }
            }
            var ended = new List<(Collider2D, Collider2D)>();
            foreach (KeyValuePair<(Collider2D, Collider2D), bool> old in contacts)
            {
                // Only non-trigger pairs are collected for an exit, so a trigger overlap ends with
                // no message; Unity sends OnTriggerExit2D there, and also Stay messages, which
                // this stub never sends.
                if (!now.ContainsKey(old.Key) && !old.Value)
                {
                    ended.Add(old.Key);
                }
            }
            contacts = now;

            foreach ((Shape a, Shape b) in entered)
            {
                if (a.collider.IsGone || b.collider.IsGone)
                {
                    continue;
                }
                if (now[Pair(a.collider, b.collider)])
                {
                    Message(a.collider, "OnTriggerEnter2D", b.collider);
                    Message(b.collider, "OnTriggerEnter2D", a.collider);
                }
                else
                {
                    Vector2 normal = (a.center - b.center).normalized;
                    Message(a.collider, "OnCollisionEnter2D", Hit(b.collider, normal));
                    Message(b.collider, "OnCollisionEnter2D", Hit(a.collider, -normal));
                }
            }
            foreach ((Collider2D a, Collider2D b) in ended)
            {
                if (!a.IsGone && !b.IsGone)
                {
                    Message(a, "OnCollisionExit2D", Hit(b, (a.center - b.center).normalized));
                    Message(b, "OnCollisionExit2D", Hit(a, (b.center - a.center).normalized));
                }
            }
        }

        /// <summary>Moves a solid body's object out of a solid collider with no body, along the axis of
        /// least overlap, unless its body is frozen on that axis.</summary>
        static void PushOut(Shape moving, Shape wall)
        {
            if (!moving.body || wall.body || moving.collider.isTrigger || wall.collider.isTrigger)
            {
                return;
            }
            Rigidbody2D rb = moving.collider.attachedRigidbody;
            Vector2 d = moving.center - wall.center;
            float x = moving.extents.x + wall.extents.x - Math.Abs(d.x);
            float y = moving.extents.y + wall.extents.y - Math.Abs(d.y);
            bool alongX = x < y;
            if ((rb.constraints & (alongX ? RigidbodyConstraints2D.FreezePositionX : RigidbodyConstraints2D.FreezePositionY)) != 0)
            {
                return;
            }
            Vector3 p = rb.transform.position;
            if (alongX)
            {
                p.x += d.x < 0 ? -x : x;
            }
            else
            {
                p.y += d.y < 0 ? -y : y;
            }
            rb.transform.position = p;
        }

        /// <summary>The same key for a pair whichever side comes first.</summary>
        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b)
        {
            return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
        }

        static Collision2D Hit(Collider2D other, Vector2 normal)
        {
            return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { normal = normal } } };
        }

        /// <summary>To every behaviour on the collider's object, disabled ones too.</summary>
        static void Message(Collider2D target, string message, object arg)
        {
            foreach (Component c in target.go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.IsGone && target.go.activeInHierarchy)
                {
                    Engine.Send(mb, message, arg);
                }
            }
        }

        /// <summary>Colliders on the mask's layers within radius of the segment from origin along
        /// direction for distance, nearest first.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var hits = new List<(float, RaycastHit2D)>();
            foreach (Shape s in Shapes())
            {
                if ((layerMask & (1 << (s.collider.go.layer & 31))) == 0)
                {
                    continue;
                }
                float along = Mathf.Clamp(Vector2.Dot(s.center - origin, d), 0, distance);
                Vector2 nearest = origin + d * along;
                float reach = s.collider is CircleCollider2D ? Vector2.Distance(nearest, s.center) : DistanceToBox(nearest, s.center, s.extents);
                if (s.collider is CircleCollider2D)
                {
                    reach -= s.extents.x;
                }
                if (reach <= radius)
                {
                    hits.Add((Vector2.Distance(origin, s.center), new RaycastHit2D { collider = s.collider }));
                }
            }
            // Hits are ordered by the distance from origin to each collider's center, which can
            // differ from Unity's order by the distance along the cast at which each hit occurs.
            hits.Sort((a, b) => a.Item1.CompareTo(b.Item1));
            return hits.ConvertAll(h => h.Item2).ToArray();
        }
    }
}
