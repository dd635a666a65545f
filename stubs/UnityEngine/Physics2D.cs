// Stand-in for the Unity engine's 2D physics: Rigidbody2D motion and trigger contacts of box and circle colliders (stubs/UnityEngine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        internal static readonly Dictionary<long, (Collider2D, Collider2D)> contacts = new Dictionary<long, (Collider2D, Collider2D)>();
        internal static long Key(Collider2D a, Collider2D b) => ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var c in Engine.live.ToArray())
                if (c is Rigidbody2D b && !b.destroyed && b.simulated && b.gameObject.activeInHierarchy) b.Step(dt);

            var cols = new List<Shape>();
            foreach (var c in Engine.live) if (c is Collider2D k && k.IsLive(out var rb)) cols.Add(new Shape(k, rb));
            cols.Sort((x, y) => x.min.x.CompareTo(y.min.x));
            var now = new Dictionary<long, (Collider2D, Collider2D)>();
            var enter = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                var a = cols[i];
                for (int j = i + 1; j < cols.Count && cols[j].min.x <= a.max.x; j++)
                {
                    var b = cols[j];
                    // Only trigger pairs become contacts, and solid colliders never push each
                    // other apart. Unity also resolves collisions and sends OnCollisionEnter2D and
                    // its related messages, none of which exist here.
                    if (!(a.c.isTrigger || b.c.isTrigger) || a.rb == null && b.rb == null || a.rb == b.rb || !a.Overlaps(b)) continue;
                    var p = a.c.GetInstanceID() < b.c.GetInstanceID() ? (a.c, b.c) : (b.c, a.c);
                    long key = Key(p.Item1, p.Item2);
                    now[key] = p;
                    if (!contacts.ContainsKey(key)) enter.Add(p);
                }
            }
            var exit = new List<(Collider2D, Collider2D)>();
            // A pair whose collider was disabled, deactivated or destroyed is dropped here with no
            // exit message. Unity, with its default Physics2D.callbacksOnDisable, sends
            // OnTriggerExit2D in that case.
            foreach (var p in contacts) if (!now.ContainsKey(p.Key) && p.Value.Item1.Live && p.Value.Item2.Live) exit.Add(p.Value);
            contacts.Clear();
            foreach (var p in now) contacts.Add(p.Key, p.Value);
            // No OnTriggerStay2D is ever sent, although Unity sends it every step for each pair
            // that stays in contact.
            foreach (var (a, b) in enter) { Send(a, b, Msg.OnTriggerEnter2D); Send(b, a, Msg.OnTriggerEnter2D); }
            foreach (var (a, b) in exit) { Send(a, b, Msg.OnTriggerExit2D); Send(b, a, Msg.OnTriggerExit2D); }
        }

        // Unity sends a contact to the collider's object and to the object of its Rigidbody2D.
        static void Send(Collider2D self, Collider2D other, Msg msg)
        {
            if (!self.gameObject.activeInHierarchy) return;
            Deliver(self.gameObject, other, msg);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Deliver(rb.gameObject, other, msg);
        }
        static void Deliver(GameObject g, Collider2D other, Msg msg)
        {
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed && m.awoken) Engine.Call(m, msg, other);
        }
    }

    readonly struct Shape
    {
        public readonly Collider2D c;
        public readonly Rigidbody2D rb;
        public readonly Vector2 min, max, center;
        public readonly float radius;
        public Shape(Collider2D c, Rigidbody2D rb)
        {
            this.c = c;
            this.rb = rb;
            var b = c.bounds;
            min = b.min; max = b.max;
            var circle = c as CircleCollider2D;
            center = circle != null ? circle.Center : (Vector2)b.center;
            radius = circle != null ? circle.WorldRadius : -1;
        }
        public bool Overlaps(Shape o)
        {
            if (min.x > o.max.x || max.x < o.min.x || min.y > o.max.y || max.y < o.min.y) return false;
            // A box is tested as its world-aligned bounds, so a rotated box overlaps across its
            // larger enclosing rectangle. Unity tests the rotated shape itself.
            if (radius < 0 && o.radius < 0) return true;
            if (radius >= 0 && o.radius >= 0) { float r = radius + o.radius; return (center - o.center).sqrMagnitude <= r * r; }
            var (circle, box) = radius >= 0 ? (this, o) : (o, this);
            var q = new Vector2(Mathf.Clamp(circle.center.x, box.min.x, box.max.x), Mathf.Clamp(circle.center.y, box.min.y, box.max.y));
            return (q - circle.center).sqrMagnitude <= circle.radius * circle.radius;
        }
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType;
        [SerializeField] bool m_Simulated = true;
        public float gravityScale = 1, drag;
        public Vector2 velocity;
        public float angularVelocity;
        public bool freezeRotation;
        Vector2? target;

        public RigidbodyType2D bodyType { get => m_BodyType; set { m_BodyType = value; if (value == RigidbodyType2D.Static) { velocity = Vector2.zero; angularVelocity = 0; } } }
        public bool isKinematic { get => m_BodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public bool simulated { get => m_Simulated; set => m_Simulated = value; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        public void MovePosition(Vector2 position) => target = position;

        internal void Step(float dt)
        {
            if (target.HasValue) { position = target.Value; target = null; return; }
            if (m_BodyType == RigidbodyType2D.Static) return;
            if (m_BodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                if (drag > 0) velocity *= 1 / (1 + dt * drag);
            }
            if (velocity != Vector2.zero) position += velocity * dt;
            if (angularVelocity != 0 && !freezeRotation) rotation += angularVelocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal bool Live => IsLive(out _);
        internal bool IsLive(out Rigidbody2D rb)
        {
            rb = null;
            if (destroyed || !enabled || !gameObject.activeInHierarchy) return false;
            rb = attachedRigidbody;
            return rb == null || rb.simulated;
        }
        public abstract Bounds bounds { get; }
        public bool IsTouching(Collider2D other) => Physics2D.contacts.ContainsKey(Physics2D.Key(this, other)) || Physics2D.contacts.ContainsKey(Physics2D.Key(other, this));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                var t = transform; var h = size / 2;
                var b = new Bounds(t.TransformPoint(offset + new Vector2(-h.x, -h.y)), Vector3.zero);
                b.Encapsulate(t.TransformPoint(offset + new Vector2(h.x, -h.y)));
                b.Encapsulate(t.TransformPoint(offset + new Vector2(-h.x, h.y)));
                b.Encapsulate(t.TransformPoint(offset + h));
                var e = b.extents; e.z = 0; b.extents = e;
                return b;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal Vector2 Center => transform.TransformPoint(offset);
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        public override Bounds bounds { get { var r = WorldRadius; var c = transform.TransformPoint(offset); return new Bounds(c, new Vector3(r * 2, r * 2, 0)); } }
    }
}
