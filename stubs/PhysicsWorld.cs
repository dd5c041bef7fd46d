// Stand-in for the Unity engine's physics, plain: non-kinematic rigidbodies move by their velocity
// each fixed step; sphere and box colliders (size times scale, axis-aligned) of active objects are
// tested in pairs where at least one has a Rigidbody on itself or a parent. A trigger in the pair
// gives OnTriggerEnter, Stay and Exit; two solid colliders are pushed apart (only rigidbodies that
// are not kinematic move) and give OnCollisionEnter, then OnCollisionStay. No gravity.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each fixed step moves the non-kinematic rigidbodies by their velocity, then checks every
    /// pair of active colliders once and pushes solid overlaps apart. It then compares this step's
    /// contacts with the last step's to choose Enter, Stay or Exit messages.
    /// </summary>
    internal static class PhysicsWorld
    {
        private struct Shape
        {
            public bool isSphere;
            public Vector3 center;
            public float radius;
            public Vector3 half;
        }

        private class Contact
        {
            public Collider a;
            public Collider b;
            public bool isTrigger;
            public Vector3 normal;
        }

        private static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();

        internal static void step(float deltaTime)
        {
            foreach (Rigidbody body in Host.rigidbodies.ToArray())
            {
                if (!body.isKinematic && body.gameObject.activeInHierarchy)
                {
                    body.transform.position += body.velocity * deltaTime;
                }
            }

            List<Collider> active = Host.colliders.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
            Dictionary<Collider, Rigidbody> bodies = new Dictionary<Collider, Rigidbody>();
            Dictionary<Collider, Shape> shapes = new Dictionary<Collider, Shape>();
            foreach (Collider c in active)
            {
                bodies[c] = c.GetComponentInParent<Rigidbody>();
                shapes[c] = shapeOf(c);
            }

            Dictionary<long, Contact> current = new Dictionary<long, Contact>();
            foreach (Collider a in active)
            {
                Rigidbody bodyA = bodies[a];
                if (bodyA == null)
                {
                    continue;
                }
                foreach (Collider b in active)
                {
                    Rigidbody bodyB = bodies[b];
                    if (b == a || bodyB == bodyA || (bodyB != null && b.instanceId < a.instanceId))
                    {
                        continue;
                    }
                    Vector3 normal;
                    float depth;
                    if (!overlap(shapes[a], shapes[b], out normal, out depth))
                    {
                        continue;
                    }
                    bool isTrigger = a.isTrigger || b.isTrigger;
                    if (!isTrigger)
                    {
                        bool dynamicA = !bodyA.isKinematic;
                        bool dynamicB = bodyB != null && !bodyB.isKinematic;
                        if (!dynamicA && !dynamicB)
                        {
                            continue;
                        }
                        float share = dynamicA && dynamicB ? 0.5f : 1;
                        if (dynamicA)
                        {
                            // Pushing the pair apart moves the transform only and leaves the
                            // velocity as it was, unlike Unity, where the solver also changes the
                            // velocity of a body that hits something.
                            push(bodyA, normal * (depth * share), active, bodies, shapes);
                        }
                        if (dynamicB)
                        {
                            push(bodyB, normal * (-depth * share), active, bodies, shapes);
                        }
                    }
                    current[key(a, b)] = new Contact { a = a, b = b, isTrigger = isTrigger, normal = normal };
                }
            }

            foreach (var pair in current)
            {
                Contact contact = pair.Value;
                bool stay = touching.ContainsKey(pair.Key);
                if (contact.isTrigger)
                {
                    string message = stay ? "OnTriggerStay" : "OnTriggerEnter";
                    send(contact.a, contact.b, message, contact.b);
                    send(contact.b, contact.a, message, contact.a);
                }
                else
                {
                    string message = stay ? "OnCollisionStay" : "OnCollisionEnter";
                    send(contact.a, contact.b, message, collision(contact.b, contact.normal));
                    send(contact.b, contact.a, message, collision(contact.a, -contact.normal));
                }
            }
            // Only trigger pairs send a message when they part: a solid pair that separates sends
            // no OnCollisionExit in this stub, unlike Unity, which sends it.
            foreach (var pair in touching)
            {
                Contact contact = pair.Value;
                if (contact.isTrigger && !current.ContainsKey(pair.Key))
                {
                    send(contact.a, contact.b, "OnTriggerExit", contact.b);
                    send(contact.b, contact.a, "OnTriggerExit", contact.a);
                }
            }
            touching = current;
        }

        private static long key(Collider a, Collider b)
        {
            long low = System.Math.Min(a.instanceId, b.instanceId);
            long high = System.Math.Max(a.instanceId, b.instanceId);
            return (low << 32) | high;
        }

        private static void push(Rigidbody body, Vector3 offset, List<Collider> active, Dictionary<Collider, Rigidbody> bodies, Dictionary<Collider, Shape> shapes)
        {
            body.transform.position += offset;
            foreach (Collider c in active)
            {
                if (bodies[c] == body)
                {
                    shapes[c] = shapeOf(c);
                }
            }
        }

        private static Collision collision(Collider other, Vector3 normal)
        {
            Rigidbody body = other.GetComponentInParent<Rigidbody>();
            return new Collision
            {
                collider = other,
                transform = body != null ? body.transform : other.transform,
                contacts = new[] { new ContactPoint { normal = normal } },
            };
        }

        /// <summary>
        /// To the scripts on the receiver's GameObject and its Rigidbody's, while both colliders
        /// are still active.
        /// </summary>
        private static void send(Collider receiver, Collider other, string message, object arg)
        {
            if (!isLive(receiver) || !isLive(other))
            {
                return;
            }
            List<GameObject> targets = new List<GameObject> { receiver.gameObject };
            Rigidbody body = receiver.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != receiver.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject target in targets)
            {
                foreach (Component component in target.components.ToArray())
                {
                    if (component is MonoBehaviour mb && isLive(receiver))
                    {
                        Host.sendMessage(mb, message, arg);
                    }
                }
            }
        }

        private static bool isLive(Collider c)
        {
            return c.enabled && c.gameObject.activeInHierarchy;
        }

        private static Shape shapeOf(Collider c)
        {
            Vector3 scale = c.transform.lossyScale;
            scale = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
            Vector3 position = c.transform.position;
            if (c is SphereCollider sphere)
            {
                return new Shape
                {
                    isSphere = true,
                    center = position,
                    radius = sphere.radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z)),
                };
            }
            return new Shape { center = position, half = Vector3.Scale(((BoxCollider)c).size, scale) * 0.5f };
        }

        /// <summary>
        /// The normal points from b toward a; depth is how far they overlap along it.
        /// </summary>
        private static bool overlap(Shape a, Shape b, out Vector3 normal, out float depth)
        {
            if (a.isSphere && b.isSphere)
            {
                Vector3 d = a.center - b.center;
                float distance = d.magnitude;
                depth = a.radius + b.radius - distance;
                normal = distance > 1e-6f ? d / distance : new Vector3(0, 1, 0);
                return depth > 0;
            }
            if (!a.isSphere && b.isSphere)
            {
                bool hit = overlap(b, a, out normal, out depth);
                normal = -normal;
                return hit;
            }
            if (a.isSphere)
            {
                Vector3 closest = new Vector3(
                    Mathf.Clamp(a.center.x, b.center.x - b.half.x, b.center.x + b.half.x),
                    Mathf.Clamp(a.center.y, b.center.y - b.half.y, b.center.y + b.half.y),
                    Mathf.Clamp(a.center.z, b.center.z - b.half.z, b.center.z + b.half.z));
                Vector3 d = a.center - closest;
                float distance = d.magnitude;
                if (distance > 1e-6f)
                {
                    normal = d / distance;
                    depth = a.radius - distance;
                    return depth > 0;
                }
                return boxOverlap(a.center, new Vector3(a.radius, a.radius, a.radius), b.center, b.half, out normal, out depth);
            }
            return boxOverlap(a.center, a.half, b.center, b.half, out normal, out depth);
        }

        /// <summary>
        /// Axis-aligned boxes: the way out is along the axis of least overlap.
        /// </summary>
        private static bool boxOverlap(Vector3 centerA, Vector3 halfA, Vector3 centerB, Vector3 halfB, out Vector3 normal, out float depth)
        {
            Vector3 d = centerA - centerB;
            float ox = halfA.x + halfB.x - Mathf.Abs(d.x);
            float oy = halfA.y + halfB.y - Mathf.Abs(d.y);
            float oz = halfA.z + halfB.z - Mathf.Abs(d.z);
            depth = Mathf.Min(ox, Mathf.Min(oy, oz));
            if (depth == ox)
            {
                normal = new Vector3(Mathf.Sign(d.x), 0, 0);
            }
            else if (depth == oy)
            {
                normal = new Vector3(0, Mathf.Sign(d.y), 0);
            }
            else
            {
                normal = new Vector3(0, 0, Mathf.Sign(d.z));
            }
            return ox > 0 && oy > 0 && oz > 0;
        }
    }
}
