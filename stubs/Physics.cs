// Stand-in for the Unity engine's physics, written from the game's calls: colliders are boxes of
// `size` around their transform (rotation and scale left out), stepped after each FixedUpdate.
// A newly overlapping pair gets OnTriggerEnter when either is a trigger, else OnCollisionEnter.
// Rigidbodies move by their velocity; there is no gravity and no pushing apart.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;

        internal Vector3 Min => transform.position - size / 2;
        internal Vector3 Max => transform.position + size / 2;
    }

    public class BoxCollider : Collider { }

    public class MeshCollider : Collider { }

    public enum ForceMode { Force, Impulse }

    public enum RigidbodyConstraints { None }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode) =>
            velocity += force / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1);

        public void AddTorque(Vector3 torque, ForceMode mode) =>
            angularVelocity += torque / mass * (mode == ForceMode.Force ? Time.fixedDeltaTime : 1);

        internal void Move(float dt)
        {
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
            {
                Vector3 turn = angularVelocity * (dt * 180 / (float)Math.PI);
                transform.rotation = Quaternion.Euler(turn.x, turn.y, turn.z) * transform.rotation;
            }
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public ContactPoint[] contacts { get; internal set; }
    }

    public static class Physics
    {
        internal static readonly HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        static List<T> Live<T>() where T : Component
        {
            var found = new List<T>();
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T t) found.Add(t);
            return found;
        }

        internal static void Step()
        {
            foreach (Rigidbody rb in Live<Rigidbody>()) rb.Move(Time.fixedDeltaTime);
            List<Collider> all = Live<Collider>();
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
                    if (amin.x >= bmax.x || bmin.x >= amax.x || amin.y >= bmax.y || bmin.y >= amax.y || amin.z >= bmax.z || bmin.z >= amax.z) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    if (!contacts.Contains(key)) entered.Add((a, b));
                }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach ((Collider a, Collider b) in entered)
            {
                // Any two overlapping colliders get messages here, even if neither object has a
                // Rigidbody; Unity sends trigger and collision messages only when at least one of
                // the pair has a Rigidbody.
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                    continue;
                }
                var point = new ContactPoint { point = (Max(a.Min, b.Min) + Min(a.Max, b.Max)) / 2 };
                Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { point } });
                Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { point } });
            }
        }

        static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));

        /// <summary>Collision messages reach every behaviour of the collider's object, enabled or not.</summary>
        static void Send(Collider to, string message, object argument)
        {
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour m && !m.destroyed) Engine.Call(m, message, argument);
        }

        /// <summary>The nearest box on the mask's layers that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Live<Collider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Starting near at 0 makes a ray whose origin lies inside a box hit that box at
                // distance 0, at the origin itself; Unity's Raycast does not detect colliders that
                // contain the origin.
                float near = 0, far = best;
                Vector3 min = c.Min, max = c.Max;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(v) < 1e-8f)
                    {
                        if (o < lo || o > hi) far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || near >= best) continue;
                best = near;
                hit = new RaycastHit { collider = c, point = origin + d * near };
            }
            return hit.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (Collider c in Live<Collider>())
                if ((Min(Max(position, c.Min), c.Max) - position).sqrMagnitude <= radius * radius) found.Add(c);
            return found.ToArray();
        }
    }
}
