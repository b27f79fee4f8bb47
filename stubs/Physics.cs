// Plain stand-in for the Unity engine, written here from the game's calls: one physics step a frame over
// unrotated boxes, with gravity, ground, bumps, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Vector3 Center => transform.position;

        internal virtual Vector3 Extents => Vector3.zero;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 Extents => Vector3.Scale(transform.lossyScale, size) * 0.5f;
    }

    public class SphereCollider : Collider
    {
        internal float radius = 0.5f;

        internal override Vector3 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Vector3.one * radius * Math.Max(s.x, Math.Max(s.y, s.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        bool kinematic;

        public bool isKinematic
        {
            get => kinematic;
            set
            {
                kinematic = value;
                if (value)
                {
                    velocity = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// The mode is ignored and mass is never used, so the force goes straight into velocity.
        /// Unity's Impulse divides by the body's mass, so this matches Unity only for a mass of 1.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public struct RaycastHit
    {
    }

    public static class LayerMask
    {
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << Engine.layers[n]);
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            touching.Clear();
            inside.Clear();
        }

        static List<Collider> Colliders() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static bool Overlap(Collider a, Collider b, float margin)
        {
            Vector3 d = a.Center - b.Center;
            Vector3 e = a.Extents + b.Extents;
            return Math.Abs(d.x) < e.x + margin && Math.Abs(d.y) < e.y + margin && Math.Abs(d.z) < e.z + margin;
        }

        internal static void Step()
        {
            var all = Colliders();
            var boxes = all.FindAll(c => c is BoxCollider && !c.isTrigger);
            var bodies = all.FindAll(c => !c.isTrigger && c.GetComponent<Rigidbody>() != null);
            foreach (var go in Engine.objects.Where(g => g.activeInHierarchy).ToList())
            {
                var body = go.GetComponent<Rigidbody>();
                if (body != null && !body.isKinematic)
                {
                    Move(body, go.GetComponent<Collider>(), boxes);
                }
            }
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    Collide(bodies[i], bodies[j]);
                }
            }
            foreach (var body in bodies)
            {
                foreach (var trigger in all.Where(c => c.isTrigger && c is BoxCollider))
                {
                    if (!Overlap(body, trigger, 0))
                    {
                        inside.Remove((body, trigger));
                    }
                    else if (inside.Add((body, trigger)))
                    {
                        // Only the body's own behaviours get OnTriggerEnter here, and nothing ever
                        // sends OnTriggerStay or OnTriggerExit. Unity also sends the enter message
                        // to the trigger's own object.
                        Send(body, "OnTriggerEnter", trigger);
                    }
                }
            }
        }

        /// <summary>
        /// Drag and gravity, unless the body's own collider rests on a box below it.
        /// </summary>
        static void Move(Rigidbody body, Collider col, List<Collider> boxes)
        {
            // A fixed 2% of velocity is lost every frame, whatever the frame time. A Unity
            // Rigidbody has no drag by default.
            body.velocity = body.velocity * 0.98f;
            body.velocity.y -= 9.81f * Engine.dt;
            Vector3 step = body.velocity * Engine.dt;
            if (col != null && col.enabled)
            {
                Vector3 c = col.Center + step;
                Vector3 e = col.Extents;
                float bottom = col.Center.y - e.y;
                float ground = float.MinValue;
                foreach (var box in boxes)
                {
                    Vector3 bc = box.Center;
                    Vector3 be = box.Extents;
                    float top = bc.y + be.y;
                    if (Math.Abs(c.x - bc.x) < e.x + be.x && Math.Abs(c.z - bc.z) < e.z + be.z && top <= bottom + 0.05f && top >= bottom + step.y)
                    {
                        ground = Math.Max(ground, top);
                    }
                }
                if (ground > float.MinValue)
                {
                    step.y = ground - bottom;
                    body.velocity.y = Math.Max(body.velocity.y, 0);
                }
            }
            body.transform.position = body.transform.position + step;
        }

        /// <summary>
        /// Two bodies that start to overlap get OnCollisionEnter each and are pushed apart until they
        /// only touch.
        /// </summary>
        static void Collide(Collider a, Collider b)
        {
            if (!Overlap(a, b, 0))
            {
                if (!Overlap(a, b, 0.01f))
                {
                    touching.Remove((a, b));
                }
                return;
            }
            Vector3 d = b.Center - a.Center;
            Vector3 e = a.Extents + b.Extents;
            float px = e.x - Math.Abs(d.x);
            float pz = e.z - Math.Abs(d.z);
            Vector3 push = px < pz ? new Vector3((d.x < 0 ? -px : px) / 2, 0, 0) : new Vector3(0, 0, (d.z < 0 ? -pz : pz) / 2);
            a.transform.position = a.transform.position - push;
            b.transform.position = b.transform.position + push;
            if (!touching.Add((a, b)))
            {
                return;
            }
            var point = new ContactPoint { point = (a.Center + b.Center) * 0.5f };
            Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, transform = b.transform, contacts = new[] { point } });
            Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, transform = a.transform, contacts = new[] { point } });
        }

        static void Send(Component c, string message, object arg)
        {
            foreach (var b in c.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.enabled)
                {
                    Engine.Send(b, message, arg);
                }
            }
        }

        /// <summary>
        /// Hits enabled non-trigger boxes on the layers in the mask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // hitInfo is always returned empty. Unity fills in the hit point, the distance and the
            // collider that was hit.
            hitInfo = new RaycastHit();
            // Sphere colliders and triggers are never hit here. Unity's raycast also tests those,
            // and by default it does hit triggers.
            foreach (var box in Colliders().Where(c => c is BoxCollider && !c.isTrigger && (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector3 c = box.Center;
                Vector3 e = box.Extents;
                float near = 0;
                float far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float low = c[i] - e[i] - origin[i];
                    float high = c[i] + e[i] - origin[i];
                    if (Math.Abs(direction[i]) < 1e-6f)
                    {
                        far = low > 0 || high < 0 ? -1 : far;
                        continue;
                    }
                    near = Math.Max(near, Math.Min(low / direction[i], high / direction[i]));
                    far = Math.Min(far, Math.Max(low / direction[i], high / direction[i]));
                }
                // Because near starts at 0, a ray that begins inside a box counts as a hit. Unity
                // does not detect a collider that contains the ray's origin. Distances are
                // measured in multiples of direction here, so a direction of length 2 reaches
                // twice maxDistance, whereas Unity normalises the direction.
                if (near <= far)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
