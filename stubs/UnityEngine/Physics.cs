// Stand-in for Unity's physics (Rigidbody, colliders, collisions, raycasts, hinge motors): no solver,
// bodies pass through each other; it moves bodies and reports when overlaps begin and end.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public Vector3 centerOfMass;
        public float sleepVelocity;
        public float sleepAngularVelocity;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        private static Vector3 Change(Vector3 f, float m, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f / m * Engine.PhysicsStep;
                case ForceMode.Acceleration: return f * Engine.PhysicsStep;
                case ForceMode.Impulse: return f / m;
                default: return f;
            }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mass, mode); }
        /// <summary>
        /// Torque is divided by mass here, as a force is. Unity turns torque into angular change
        /// through the body's inertia tensor instead.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mass, mode); }
        public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            // Distance is measured to the transform position. With a zero radius, a body away from
            // the centre gets no force here, whereas Unity applies the full force at any distance.
            if (distance > explosionRadius) { return; }
            AddForce(away.normalized * explosionForce * (1 - distance / explosionRadius), ForceMode.Force);
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }

        internal Vector3 WorldCenter(Vector3 center)
        {
            return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, center);
        }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.rigidbody;
                    if (body != null) { return body; }
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 half = Vector3.Scale(transform.lossyScale, size) / 2;
                Quaternion r = transform.rotation;
                Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
                var extents = new Vector3(
                    Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(WorldCenter(center), extents * 2);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { float r = worldRadius; return new Bounds(WorldCenter(center), new Vector3(r, r, r) * 2); }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public GameObject gameObject;
        public Transform transform { get { return collider.transform; } }
        public Vector3 relativeVelocity;
        public Vector3 impactForceSum;
        public ContactPoint[] contacts;
    }

    public struct JointMotor
    {
        public float force;
        public float targetVelocity;
        public bool freeSpin;
    }

    public class HingeJoint : Component
    {
        public JointMotor motor;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        private sealed class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        private static readonly Dictionary<Tuple<Collider, Collider>, Contact> contacts = new Dictionary<Tuple<Collider, Collider>, Contact>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            ClearContacts();
        }

        internal static void ClearContacts() { contacts.Clear(); }

        private static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.active) { continue; }
                foreach (Component c in go.components)
                {
                    if (c is Collider && !c.destroyed) { list.Add((Collider)c); }
                }
            }
            return list;
        }

        internal static void Simulate(float dt)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.active) { continue; }
                Rigidbody body = go.rigidbody;
                if (body != null && !body.isKinematic)
                {
                    if (body.useGravity) { body.velocity += gravity * dt; }
                    body.velocity *= Math.Max(0, 1 - body.drag * dt);
                    go.transform.position += body.velocity * dt;
                    body.angularVelocity *= Math.Max(0, 1 - body.angularDrag * dt);
                    float turn = body.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                    if (!body.freezeRotation && turn > 0)
                    {
                        go.transform.rotation = Quaternion.AngleAxis(turn, body.angularVelocity) * go.transform.rotation;
                    }
                }
                HingeJoint hinge = go.hingeJoint;
                if (hinge != null && hinge.motor.targetVelocity != 0)
                {
                    // Unlike Unity's motor, this turns the object about world up by targetVelocity
                    // degrees per second. It ignores the motor force, freeSpin and any joint axis.
                    go.transform.rotation = Quaternion.AngleAxis(hinge.motor.targetVelocity * dt, Vector3.up) * go.transform.rotation;
                }
            }
            UpdateContacts();
        }

        private static void UpdateContacts()
        {
            List<Collider> colliders = ActiveColliders();
            var now = new HashSet<Tuple<Collider, Collider>>();
            var begun = new List<Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject) { continue; }
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) { continue; }
                    if (!Overlap(a, b)) { continue; }
                    var key = Tuple.Create(a, b);
                    now.Add(key);
                    if (!contacts.ContainsKey(key))
                    {
                        var contact = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                        contacts[key] = contact;
                        begun.Add(contact);
                    }
                }
            }
            var ended = new List<Contact>();
            foreach (KeyValuePair<Tuple<Collider, Collider>, Contact> pair in new List<KeyValuePair<Tuple<Collider, Collider>, Contact>>(contacts))
            {
                if (now.Contains(pair.Key)) { continue; }
                contacts.Remove(pair.Key);
                if (pair.Value.a && pair.Value.b && pair.Value.a.gameObject.active && pair.Value.b.gameObject.active) { ended.Add(pair.Value); }
            }
            // OnCollisionStay and OnTriggerStay are never sent. Unity sends them on each step that
            // a pair keeps touching.
            foreach (Contact c in begun) { Notify(c, true); }
            foreach (Contact c in ended) { Notify(c, false); }
        }

        private static void Notify(Contact c, bool enter)
        {
            if (c.trigger)
            {
                string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
                if (c.a && c.b) { c.a.gameObject.SendMessage(message, c.b, SendMessageOptions.DontRequireReceiver); }
                if (c.a && c.b) { c.b.gameObject.SendMessage(message, c.a, SendMessageOptions.DontRequireReceiver); }
                return;
            }
            string name = enter ? "OnCollisionEnter" : "OnCollisionExit";
            Collision forA = MakeCollision(c.a, c.b), forB = MakeCollision(c.b, c.a);
            if (c.a && c.b) { c.a.gameObject.SendMessage(name, forA, SendMessageOptions.DontRequireReceiver); }
            if (c.a && c.b) { c.b.gameObject.SendMessage(name, forB, SendMessageOptions.DontRequireReceiver); }
        }

        private static Collision MakeCollision(Collider self, Collider other)
        {
            Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
            Vector3 relative = (mine != null ? mine.velocity : Vector3.zero) - (theirs != null ? theirs.velocity : Vector3.zero);
            float mass = mine != null ? mine.mass : theirs != null ? theirs.mass : 1;
            Vector3 selfCenter = self.bounds.center, otherCenter = other.bounds.center;
            Vector3 normal = selfCenter - otherCenter;
            // The single contact sits midway between the two bounds centres, with its normal along
            // the line joining them. Unity reports points on the touching surfaces.
            var contact = new ContactPoint
            {
                normal = normal.normalized,
                point = (selfCenter + otherCenter) / 2,
                thisCollider = self,
                otherCollider = other
            };
            return new Collision
            {
                collider = other,
                rigidbody = theirs,
                gameObject = other.gameObject,
                relativeVelocity = relative,
                impactForceSum = relative * mass,
                contacts = new[] { contact }
            };
        }

        private static bool Overlap(Collider a, Collider b)
        {
            var sa = a as SphereCollider;
            var sb = b as SphereCollider;
            if (sa != null && sb != null)
            {
                float r = sa.worldRadius + sb.worldRadius;
                return (sa.bounds.center - sb.bounds.center).sqrMagnitude < r * r;
            }
            if (sa != null || sb != null)
            {
                SphereCollider sphere = sa ?? sb;
                Bounds box = (sa != null ? b : a).bounds;
                Vector3 c = sphere.bounds.center;
                Vector3 lo = box.min, hi = box.max;
                var closest = new Vector3(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y), Mathf.Clamp(c.z, lo.z, hi.z));
                float r = sphere.worldRadius;
                return (closest - c).sqrMagnitude < r * r;
            }
            // Boxes are tested as world-aligned bounds, so a rotated box overlaps by its enclosing
            // box rather than by its true shape as in Unity. Spheres are also tested against those
            // bounds.
            return a.bounds.Intersects(b.bounds);
        }

        /// <summary>Every active collider (triggers too) the ray crosses within the distance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in ActiveColliders())
            {
                float? d = c is SphereCollider ? HitSphere(ray, (SphereCollider)c) : HitBox(ray, c.bounds);
                if (d.HasValue && d.Value <= distance)
                {
                    hits.Add(new RaycastHit { collider = c, distance = d.Value, point = ray.GetPoint(d.Value) });
                }
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        private static float? HitSphere(Ray ray, SphereCollider sphere)
        {
            Vector3 toCenter = sphere.bounds.center - ray.origin;
            float along = Vector3.Dot(toCenter, ray.direction);
            float r = sphere.worldRadius;
            float offSq = toCenter.sqrMagnitude - along * along;
            if (offSq > r * r) { return null; }
            float t = along - (float)Math.Sqrt(r * r - offSq);
            if (t < 0) { t = along + (float)Math.Sqrt(r * r - offSq); }
            return t < 0 ? (float?)null : Math.Max(0, t);
        }

        private static float? HitBox(Ray ray, Bounds box)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { box.min.x, box.min.y, box.min.z };
            float[] hi = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { return null; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax) { return null; }
            }
            // A ray that starts inside a box hits it at distance 0, and one that starts inside a
            // sphere gets the sphere's exit distance. Unity reports no hit for a collider the ray
            // starts in.
            return tMin;
        }
    }
}
