// Stand-in for Unity 4's UnityEngine (the engine is not on any registry): the plain part of its physics that the scripts'
// results depend on. Bodies move by their velocity, colliders are the object's box (position +- scale / 2), overlapping
// pairs are told once; no bounce, friction or joints.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;

        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class Collider : Component
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Hero", "Bullet", "Obstacle", "Coin", "Background" };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(names, layerName);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            // Mask -1 includes the Ignore Raycast layer, and a box that holds the origin is hit at
            // distance zero, unlike Unity, whose default mask leaves out Ignore Raycast and whose
            // 3D raycasts miss colliders that contain the origin.
            hitInfo = new RaycastHit { collider = Nearest<Collider>(origin, direction, float.PositiveInfinity, -1, false) };
            return hitInfo.collider != null;
        }

        // the nearest box along the ray; a 2D box is endless in depth
        internal static T Nearest<T>(Vector3 origin, Vector3 direction, float distance, int layerMask, bool flat) where T : Component
        {
            T nearest = null;
            float best = distance;
            foreach (T c in Object.FindObjectsOfType<T>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Bounds box = Physics2D.Box(c);
                if (flat)
                    box.size = new Vector3(box.size.x, box.size.y, float.PositiveInfinity);
                float near = 0f, far = best;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Axis(origin, axis), d = Axis(direction, axis), min = Axis(box.min, axis), max = Axis(box.max, axis);
                    if (d == 0f)
                    {
                        if (o < min || o > max)
                            far = -1f;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far && (nearest == null || near < best))
                {
                    nearest = c;
                    best = near;
                }
            }
            return nearest;
        }

        static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // The direction is not normalized, so distance counts in multiples of the direction's
            // length, unlike Unity, which takes distance in world units.
            return new RaycastHit2D { collider = Physics.Nearest<Collider2D>(origin, direction, distance, layerMask, true) };
        }

        internal static Bounds Box(Component c)
        {
            Vector3 s = c.transform.lossyScale;
            return new Bounds(c.transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        // each fixed step: bodies move, then pairs that start to overlap are sent OnCollisionEnter2D
        internal static void Step()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Bodies move only by their velocity and no gravity is added, unlike Unity, where
                // a Rigidbody2D falls under gravity by default.
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                if (body.angularVelocity != 0f)
                    body.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, body.angularVelocity * Time.fixedDeltaTime)) * body.transform.rotation;
            }
            List<Collider2D> colliders = new List<Collider2D>(Object.FindObjectsOfType<Collider2D>());
            // Trigger colliders are dropped, so OnTriggerEnter2D is never sent, unlike Unity.
            colliders.RemoveAll(c => c.isTrigger);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D, Vector2)> started = new List<(Collider2D, Collider2D, Vector2)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.rigidbody2D == null && b.rigidbody2D == null || a.gameObject == b.gameObject)
                        continue;
                    Bounds ba = Box(a), bb = Box(b);
                    Vector3 min = new Vector3(System.Math.Max(ba.min.x, bb.min.x), System.Math.Max(ba.min.y, bb.min.y), 0f);
                    Vector3 max = new Vector3(System.Math.Min(ba.max.x, bb.max.x), System.Math.Min(ba.max.y, bb.max.y), 0f);
                    if (min.x >= max.x || min.y >= max.y)
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        started.Add((a, b, (min + max) / 2f));
                }
            touching = now;
            foreach ((Collider2D a, Collider2D b, Vector2 point) in started)
            {
                Host.SendToAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { point = point } } });
                Host.SendToAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { point = point } } });
            }
        }
    }
}
