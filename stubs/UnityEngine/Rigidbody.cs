// Stand-in for the Unity engine (UnityEngine): Rigidbody, velocity and forces integrated simply each fixed step, landing on the tops of solid colliders.
namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public CollisionDetectionMode collisionDetectionMode;
        [NonCloned] Vector3 acceleration;   // from Force and Acceleration, spent in the next fixed step

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: acceleration += force / m; break;
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: velocity += force / m; break;
                default: velocity += force; break;
            }
        }

        // Gravity and forces change the velocity, the velocity moves the transform; a body whose own collider is solid
        // stops falling on the top of a non-trigger collider.
        internal override void EngineFixedUpdate()
        {
            Vector3 a = acceleration;
            acceleration = Vector3.zero;
            if (isKinematic) return;
            float dt = Time.fixedDeltaTime;
            velocity += (a + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            Vector3 delta = velocity * dt;
            Collider own = null;
            foreach (Collider c in GetComponents<Collider>()) if (c.Active && !c.isTrigger) { own = c; break; }
            float lift;
            if (own != null && Physics.Land(own, delta, 0.05f, out lift)) { delta.y += lift; velocity.y = 0f; }
            transform.position += delta;
        }
    }
}
