// Stand-in for the Unity engine's 2D physics: Rigidbody2D integrates gravity, drag, forces and velocity
// while simulated. There is no collision detection: contacts come from the host as messages
// (OnTriggerEnter2D / OnCollisionEnter2D) carrying these colliders.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public enum RigidbodyInterpolation2D
    {
        None,
        Interpolate,
        Extrapolate
    }

    public enum CollisionDetectionMode2D
    {
        Discrete,
        Continuous
    }

    public static class Physics2D
    {
        private static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();

        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Add(Rigidbody2D body) { s_Bodies.Add(body); }

        internal static void Reset()
        {
            s_Bodies.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        /// <summary>One physics step of dt seconds for every simulated body on an active object.</summary>
        internal static void Step(float dt)
        {
            s_Bodies.RemoveAll(b => b == null);
            foreach (Rigidbody2D body in s_Bodies.ToArray())
            {
                if (body.simulated && body.gameObject.activeInHierarchy)
                {
                    body.Integrate(dt);
                }
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1;
        public bool simulated = true;
        public Vector2 velocity;
        public float angularVelocity;
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodyInterpolation2D interpolation;
        private Vector2 m_Force;

        public Rigidbody2D()
        {
            Physics2D.Add(this);
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        /// <summary>A force acts over the next fixed step; an impulse changes the velocity at once.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / Mathf.Max(mass, 1e-4f);
            }
            else
            {
                m_Force += force;
            }
        }

        internal void Integrate(float dt)
        {
            velocity += m_Force / Mathf.Max(mass, 1e-4f) * Time.fixedDeltaTime + Physics2D.gravity * gravityScale * dt;
            m_Force = Vector2.zero;
            velocity *= 1f / (1f + drag * dt);
            angularVelocity *= 1f / (1f + angularDrag * dt);
            transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0)
            {
                transform.localRotation = transform.localRotation * Quaternion.Euler(0, 0, angularVelocity * dt);
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
    }

    /// <summary>What OnCollisionEnter2D receives: the other collider and its object.</summary>
    public class Collision2D
    {
        private readonly Collider2D m_Collider;

        public Collision2D(Collider2D collider)
        {
            m_Collider = collider;
        }

        public Collider2D collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider.gameObject; } }
        public Transform transform { get { return m_Collider.transform; } }
    }
}
