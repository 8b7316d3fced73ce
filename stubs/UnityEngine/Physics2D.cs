// Stand-in for Unity's 2D physics, kept simple: a Rigidbody2D moves by its velocity; Box, Circle and Polygon
// colliders that overlap (one of them a trigger) send OnTriggerEnter2D/OnTriggerExit2D; Raycast and
// CircleCast test against them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 Center => (Vector2)transform.position + Vector2.Scale(offset, transform.lossyScale);
        internal virtual Vector2 HalfSize => new Vector2(0.5f, 0.5f);
        internal virtual float Radius => -1f;
        internal bool Live => enabled && gameObject != null && gameObject.activeInHierarchy && !destroyed;
        public bool OverlapPoint(Vector2 p) => Physics2D.Overlaps(this, p, 0f);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2f; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 HalfSize => new Vector2(Radius, Radius);
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // The polygon is treated as the box of its largest absolute x and y, unlike Unity,
                // which tests the polygon's own edges; the default square gives a half-size of 0.5
                // by 0.5 before scaling.
                float w = points.Max(p => Math.Abs(p.x)), h = points.Max(p => Math.Abs(p.y));
                return new Vector2(Math.Abs(w * s.x), Math.Abs(h * s.y));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyType2D bodyType { get; set; }
        public float mass { get; set; } = 1f;
        public Vector2 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector2 force) => velocity += force / Math.Max(mass, 1e-4f) * Time.fixedDeltaTime;
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? force / Math.Max(mass, 1e-4f) : force / Math.Max(mass, 1e-4f) * Time.fixedDeltaTime;
        /// <summary>
        /// The default mode acts here as an impulse divided by mass, with no fixedDeltaTime factor;
        /// Unity's default is ForceMode2D.Force.
        /// </summary>
        public void AddTorque(float torque) => angularVelocity += torque / Math.Max(mass, 1e-4f);
        public void AddTorque(float torque, ForceMode2D mode) => angularVelocity += mode == ForceMode2D.Impulse ? torque / Math.Max(mass, 1e-4f) : torque / Math.Max(mass, 1e-4f) * Time.fixedDeltaTime;
        /// <summary>
        /// Moves the transform at once, while Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string name) => names.IndexOf(name) is int i && i >= 0 ? i : -1;
        public static int GetMask(params string[] layers) => layers.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Count ? names[layer] : "";
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Enemy", "Bullet", "EnemyBullet", "Item", "Boss" };
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            var bodies = new List<Rigidbody2D>();
            var colliders = new List<Collider2D>();
            foreach (GameObject go in GameObject.live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody2D rb && rb.simulated) bodies.Add(rb);
                    else if (c is Collider2D col && col.enabled) colliders.Add(col);
                }
            }
            // Only velocity moves a body: gravityScale, bodyType, isKinematic and mass are never
            // read here, and solid colliders never push each other, unlike Unity.
            foreach (Rigidbody2D rb in bodies)
            {
                if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
                if (rb.angularVelocity != 0f) rb.transform.Rotate(0f, 0f, rb.angularVelocity * Time.deltaTime);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unlike Unity, neither object needs a Rigidbody2D for a trigger pair.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (Overlaps(a, b.Center, b.Radius, b.HalfSize)) now.Add((a, b));
                }
            foreach (var pair in now)
                if (!touching.Contains(pair)) { Send(pair.Item1, pair.Item2, "OnTriggerEnter2D"); Send(pair.Item2, pair.Item1, "OnTriggerEnter2D"); }
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) { Send(pair.Item1, pair.Item2, "OnTriggerExit2D"); Send(pair.Item2, pair.Item1, "OnTriggerExit2D"); }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (!to.Live || !other.Live) return;
            foreach (Component c in to.gameObject.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.isActiveAndEnabled) continue;
                var m = EngineLoop.FindMethod(mb.GetType(), message, other);
                if (m != null) EngineLoop.Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { other });
            }
        }

        internal static bool Overlaps(Collider2D a, Vector2 p, float radius) => Overlaps(a, p, radius, new Vector2(radius, radius));

        static bool Overlaps(Collider2D a, Vector2 p, float radius, Vector2 half)
        {
            Vector2 c = a.Center, h = a.HalfSize;
            if (a.Radius >= 0f && radius >= 0f) return (c - p).magnitude <= a.Radius + radius;
            if (a.Radius >= 0f) return Math.Abs(c.x - p.x) <= half.x + a.Radius && Math.Abs(c.y - p.y) <= half.y + a.Radius;
            return Math.Abs(c.x - p.x) <= h.x + half.x && Math.Abs(c.y - p.y) <= h.y + half.y;
        }

        /// <summary>
        /// With no mask given, every layer is tested, including Ignore Raycast, which Unity's
        /// default mask leaves out.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Cast(origin, 0f, direction, float.PositiveInfinity, -1);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Cast(origin, 0f, direction, distance, -1);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => Cast(origin, 0f, direction, distance, layerMask);
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) => Cast(origin, radius, direction, distance, layerMask);
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance) => Cast(origin, radius, direction, distance, -1);

        // Marches along the ray and returns the first collider met on the mask's layers.
        static RaycastHit2D Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var colliders = GameObject.live.Where(g => !g.destroyed && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            if (colliders.Count == 0) return default;
            // The ray is sampled every 0.05 units up to distance, or 100 units when distance is
            // infinite, so point and distance are those of the first sample inside a collider, not
            // Unity's exact surface hit.
            float max = float.IsInfinity(distance) ? 100f : distance, step = 0.05f;
            for (float d = 0f; d <= max; d += step)
            {
                Vector2 p = origin + dir * d;
                foreach (Collider2D c in colliders)
                    if (Overlaps(c, p, radius)) return new RaycastHit2D { collider = c, point = p, distance = d };
            }
            return default;
        }
    }
}
