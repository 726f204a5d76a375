// Stand-in for Unity's physics: rigidbodies move by their velocity and fall where no box collider
// holds them up; touching sphere colliders are pushed apart (a push is also a change of velocity)
// and get OnCollisionEnter/Stay; rays hit box colliders (axis-aligned, rotation is not taken).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Never read: a push splits the overlap evenly, while Unity moves heavier bodies less.
        /// </summary>
        public float mass = 1;
    }

    public sealed class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public sealed class SphereCollider : Component
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public sealed class Collision
    {
        public Rigidbody rigidbody;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public enum QueryTriggerInteraction
    {
        Ignore
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        private const float Gravity = 9.81f;
        private static HashSet<(Rigidbody, Rigidbody)> contacts = new HashSet<(Rigidbody, Rigidbody)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            RaycastHit hitInfo;
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        // A ray that starts inside a box does not hit it, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // The layer mask and trigger setting are ignored and only box colliders are tested,
            // while Unity filters by layer and also hits sphere colliders.
            hitInfo = new RaycastHit();
            var nearest = float.PositiveInfinity;
            foreach (var box in Engine.Active<BoxCollider>()) {
                var scale = box.transform.lossyScale;
                var middle = box.transform.position + Vector3.Scale(box.center, scale);
                var half = Vector3.Scale(box.size, scale) / 2;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++) {
                    var min = middle[i] - System.Math.Abs(half[i]);
                    var max = middle[i] + System.Math.Abs(half[i]);
                    if (System.Math.Abs(direction[i]) < 1E-06f) {
                        if (origin[i] < min || origin[i] > max)
                            exit = float.NegativeInfinity;
                        continue;
                    }
                    var t1 = (min - origin[i]) / direction[i];
                    var t2 = (max - origin[i]) / direction[i];
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter <= exit && enter >= 0 && enter <= maxDistance && enter < nearest) {
                    nearest = enter;
                    hitInfo.point = origin + direction * enter;
                }
            }
            return nearest < float.PositiveInfinity;
        }

        internal static void Step(float deltaTime)
        {
            var bodies = Engine.Active<Rigidbody>();
            foreach (var body in bodies) {
                var velocity = body.velocity;
                velocity.y -= Gravity * deltaTime;
                var position = body.transform.position;
                var next = position + velocity * deltaTime;
                RaycastHit ground;
                if (Raycast(position + Vector3.up * 0.01f, Vector3.down, out ground, float.PositiveInfinity, -1, QueryTriggerInteraction.Ignore) && next.y <= ground.point.y) {
                    next.y = ground.point.y;
                    velocity.y = 0;
                }
                body.velocity = velocity;
                body.transform.position = next;
            }

            var touching = new HashSet<(Rigidbody, Rigidbody)>();
            var spheres = bodies.ConvertAll(body => body.GetComponent<SphereCollider>());
            for (int i = 0; i < bodies.Count; i++) {
                for (int j = i + 1; j < bodies.Count; j++) {
                    var a = bodies[i];
                    var b = bodies[j];
                    var sphereA = spheres[i];
                    var sphereB = spheres[j];
                    // Bodies without a sphere collider never collide here, and spheres never
                    // collide with box colliders, unlike Unity.
                    if (sphereA == null || sphereB == null)
                        continue;
                    var centerA = Center(sphereA);
                    var centerB = Center(sphereB);
                    var radiusA = Radius(sphereA);
                    var radiusB = Radius(sphereB);
                    var distance = Vector3.Distance(centerA, centerB);
                    if (distance >= radiusA + radiusB)
                        continue;

                    var normal = (centerA - centerB).normalized;
                    var push = normal * ((radiusA + radiusB - distance) / 2);
                    push.y = 0;
                    a.transform.position += push;
                    b.transform.position -= push;
                    a.velocity += push / deltaTime;
                    b.velocity -= push / deltaTime;

                    var point = Vector3.LerpUnclamped(centerA, centerB, radiusA / (radiusA + radiusB));
                    var message = contacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                    touching.Add((a, b));
                    SendCollision(a, b, point, normal, message);
                    SendCollision(b, a, point, -normal, message);
                }
            }
            // Pairs that stopped touching just drop out; no OnCollisionExit is sent, unlike Unity.
            contacts = touching;
        }

        private static Vector3 Center(SphereCollider sphere)
        {
            var transform = sphere.transform;
            return transform.position + transform.rotation * Vector3.Scale(sphere.center, transform.lossyScale);
        }

        private static float Radius(SphereCollider sphere)
        {
            var scale = sphere.transform.lossyScale;
            return sphere.radius * System.Math.Max(scale.x, System.Math.Max(scale.y, scale.z));
        }

        private static void SendCollision(Rigidbody self, Rigidbody other, Vector3 point, Vector3 normal, string message)
        {
            var collision = new Collision();
            collision.rigidbody = other;
            collision.contacts = new[] { new ContactPoint { point = point, normal = normal } };
            foreach (var component in self.gameObject.components.ToArray()) {
                if (component is MonoBehaviour && !component.destroyed)
                    Engine.Send(component, message, collision);
            }
        }

        internal static void Reset()
        {
            contacts.Clear();
        }
    }
}
