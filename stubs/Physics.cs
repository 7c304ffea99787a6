// Stand-in for the Unity engine's physics (not rebuilt here): plain bodies, joints and circle
// contacts, only what lets the game play. No gravity, no other physics.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        VelocityChange,
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>
        /// There is no mass here, so ForceMode.Force adds force times deltaTime directly; this
        /// matches Unity only for a body of Unity's default mass of one, since Unity divides by the
        /// mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.VelocityChange ? force : force * Time.deltaTime;
        /// <summary>
        /// No inertia tensor scales the torque, unlike Unity, where the same torque spins a heavier
        /// or larger body more slowly.
        /// </summary>
        public void AddTorque(Vector3 torque) => angularVelocity += torque * Time.deltaTime;
        public void AddRelativeTorque(Vector3 torque) => AddTorque(transform.rotation * torque);

        internal static void Step()
        {
            foreach (Rigidbody body in EngineHost.Live<Rigidbody>())
            {
                // Unity's default cap on the spin, in radians a second.
                if (body.angularVelocity.magnitude > 7)
                    body.angularVelocity = body.angularVelocity.normalized * 7;
                body.transform.position += body.velocity * Time.deltaTime;
                if (body.angularVelocity != Vector3.zero)
                    body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg,
                        body.angularVelocity) * body.transform.rotation;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class PolygonCollider2D : Collider2D
    {
        readonly Dictionary<int, Vector2[]> paths = new Dictionary<int, Vector2[]>();

        public void SetPath(int index, Vector2[] points) => paths[index] = points;
        public Vector2[] GetPath(int index) => paths[index];
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class DistanceJoint2D : Joint2D
    {
        public float distance = 1;
    }

    public class HingeJoint2D : Joint2D
    {
        /// <summary>
        /// In Unity jointAngle is read-only and reported by the physics engine; here it is a plain
        /// field that nothing in the physics step updates.
        /// </summary>
        public float jointAngle;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        /// <summary>
        /// Bodies move by their velocity, slowed by drag; an enabled distance joint pulls its body
        /// and the connected one back to its distance, half each; overlapping circles are pushed apart and the slower body takes the
        /// faster one's velocity.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in EngineHost.Live<Rigidbody2D>())
            {
                body.velocity *= Mathf.Max(0, 1 - body.drag * Time.deltaTime);
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            foreach (DistanceJoint2D joint in EngineHost.Live<DistanceJoint2D>().Where(j => j.enabled && j.connectedBody))
            {
                Vector3 offset = joint.transform.position - joint.connectedBody.transform.position;
                Vector3 pull = offset.normalized * (offset.magnitude - joint.distance) / 2;
                // The joint only pulls the bodies together once they are farther apart than its
                // distance and never pushes them apart, unlike Unity's default joint, which holds
                // the distance both ways.
                if (offset.magnitude > joint.distance)
                {
                    joint.transform.position -= pull;
                    joint.connectedBody.transform.position += pull;
                }
            }
            CircleCollider2D[] circles = EngineHost.Live<CircleCollider2D>()
                .Where(c => c.enabled && c.GetComponent<Rigidbody2D>()).ToArray();
            for (int i = 0; i < circles.Length; i++)
                for (int j = i + 1; j < circles.Length; j++)
                    if (!ignored.Contains((circles[i], circles[j])))
                        Separate(circles[i], circles[j]);
        }

        static void Separate(CircleCollider2D a, CircleCollider2D b)
        {
            Vector2 offset = b.transform.position - a.transform.position;
            float overlap = a.radius + b.radius - offset.magnitude;
            if (overlap <= 0)
                return;
            Vector3 push = (offset.magnitude > 0 ? offset.normalized : new Vector2(1, 0)) * (overlap / 2);
            a.transform.position -= push;
            b.transform.position += push;
            Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
            if (bodyA.velocity.magnitude < bodyB.velocity.magnitude)
                bodyA.velocity = bodyB.velocity;
            else
                bodyB.velocity = bodyA.velocity;
        }
    }
}
