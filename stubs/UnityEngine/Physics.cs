// Stand-in for the engine's physics (UnityEngine): bodies that move by velocity, sphere colliders,
// overlap queries and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        [SerializeField] bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        internal Vector3 lastPosition;
        internal bool placed;

        public abstract Bounds bounds { get; }
        internal abstract float Radius { get; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        internal Vector3 Centre { get { return bounds.center; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * Radius * 2); }
        }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Active()
        {
            return Engine.FindAll(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Every collider counts as a sphere of its Radius around its bounds centre here, while
            // Unity tests each collider's real shape.
            return Active().Where(c => Vector3.Distance(c.Centre, position) <= radius + c.Radius).ToArray();
        }

        // Moves bodies, then sends OnTriggerEnter to both sides of each new overlap that involves a
        // trigger and a rigidbody, in the order they met. A moving pair is tested along its whole
        // step, so fast shots hit; an object removed by an earlier message gets no more.
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody body in Engine.FindAll(typeof(Rigidbody)).Cast<Rigidbody>().ToList())
            {
                // Only velocity moves a body here, with no gravity, drag or collision response. In
                // Unity a non-kinematic Rigidbody falls under gravity by default.
                if (!body.isKinematic) body.transform.position += body.velocity * deltaTime;
            }
            List<Collider> all = Active();
            var bodied = new HashSet<Collider>(all.Where(c => c.attachedRigidbody != null));
            var now = new Dictionary<(Collider, Collider), float>();
            foreach (Collider a in all.Where(c => c.isTrigger))
            {
                foreach (Collider b in all)
                {
                    if (ReferenceEquals(a, b) || (b.isTrigger && b.GetInstanceID() < a.GetInstanceID())) continue;
                    if (!bodied.Contains(a) && !bodied.Contains(b)) continue;
                    float met = Contact(a, b);
                    if (met >= 0) now.Add((a, b), met);
                }
            }
            foreach (Collider c in all)
            {
                c.lastPosition = c.Centre;
                c.placed = true;
            }
            // OnTriggerEnter is the only message sent. Unity also sends OnTriggerStay while an
            // overlap lasts and OnTriggerExit when it ends.
            foreach (var pair in now.Where(p => !touching.Contains(p.Key)).OrderBy(p => p.Value).Select(p => p.Key))
            {
                if (Engine.Removed(pair.Item1.gameObject) || Engine.Removed(pair.Item2.gameObject)) continue;
                if (pair.Item1) pair.Item1.SendMessage("OnTriggerEnter", pair.Item2, SendMessageOptions.DontRequireReceiver);
                if (pair.Item2) pair.Item2.SendMessage("OnTriggerEnter", pair.Item1, SendMessageOptions.DontRequireReceiver);
            }
            touching.Clear();
            touching.UnionWith(now.Keys);
        }

        // When in the step the pair first touches, from 0 to 1, or -1 if it does not.
        static float Contact(Collider a, Collider b)
        {
            Vector3 end = a.Centre - b.Centre;
            Vector3 start = (a.placed ? a.lastPosition : a.Centre) - (b.placed ? b.lastPosition : b.Centre);
            Vector3 move = end - start;
            float reach = a.Radius + b.Radius;
            float along = Vector3.Dot(start, move);
            float t = move.sqrMagnitude < 1e-8f ? 1 : Mathf.Clamp01(-along / move.sqrMagnitude);
            if ((start + move * t).magnitude > reach) return -1;
            if (start.magnitude <= reach) return 0;
            return (-along - Mathf.Sqrt(Mathf.Max(0, along * along - move.sqrMagnitude * (start.sqrMagnitude - reach * reach)))) / move.sqrMagnitude;
        }
    }
}
