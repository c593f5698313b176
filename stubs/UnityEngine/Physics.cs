// Stand-in for the Unity engine (UnityEngine): plain 2D physics with mass-1 bodies and circle
// colliders that send OnTriggerEnter2D when they start to overlap. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        public float angularVelocity;
        private Vector2 force;
        private float torque;

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        public void AddTorque(float torque)
        {
            this.torque += torque;
        }

        // Gravity and the step's forces are added to the velocity, then the body moves by it.
        internal void Step(float dt)
        {
            // A kinematic body stays put here, but Unity still moves a kinematic Rigidbody2D by
            // its velocity and ignores only forces and gravity.
            if (!isKinematic)
            {
                velocity += (Physics2D.gravity + force) * dt;
                angularVelocity += torque * dt;
                transform.position += (Vector3)(velocity * dt);
                transform.Rotate(0, 0, angularVelocity * dt);
            }
            force = new Vector2(0, 0);
            torque = 0;
        }
    }

    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = Engine.All<Rigidbody2D>();
            foreach (Rigidbody2D body in bodies) body.Step(dt);

            List<Collider2D> colliders = Engine.All<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in bodies)
            {
                Collider2D mine = body.GetComponent<Collider2D>();
                if (mine == null) continue;
                foreach (Collider2D other in colliders)
                {
                    Vector3 d = other.transform.position - mine.transform.position;
                    float reach = mine.radius + other.radius;
                    if (other == mine || d.x * d.x + d.y * d.y >= reach * reach) continue;
                    now.Add((mine, other));
                    // When both objects have bodies, the pair is met in both orders, so each
                    // object gets the message twice; Unity sends it once.
                    if (touching.Contains((mine, other))) continue;
                    Trigger(mine.gameObject, other);
                    Trigger(other.gameObject, mine);
                }
            }
            touching = now;
        }

        private static void Trigger(GameObject o, Collider2D other)
        {
            foreach (Component c in o.components.ToArray())
            {
                if (c is MonoBehaviour && o.activeInHierarchy) Engine.Send(c, "OnTriggerEnter2D", other);
            }
        }
    }
}
