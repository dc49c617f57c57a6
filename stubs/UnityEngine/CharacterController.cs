// Stand-in for the Unity engine (UnityEngine): CharacterController, a vertical capsule moved by Move that stands on the tops of solid colliders; simple, no side collisions.
using System;

namespace UnityEngine
{
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        // How far below a top the bottom may start and still step onto it.
        internal const float StepOffset = 0.3f;
        [NonCloned] bool grounded;
        [NonCloned] Vector3 lastVelocity;

        /// <summary>True when the last Move came down onto the top of a non-trigger collider.</summary>
        public bool isGrounded { get { return grounded; } }
        /// <summary>The last Move's displacement over that frame's deltaTime.</summary>
        public Vector3 velocity { get { return lastVelocity; } }

        /// <summary>Moves the transform by motion; a downward move stops on the top of the highest non-trigger collider it comes down onto.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!Active) { Debug.LogError("CharacterController.Move called on inactive controller"); return CollisionFlags.None; }
            float lift;
            grounded = Physics.Land(this, motion, StepOffset, out lift);
            if (grounded) motion.y += lift;
            transform.position += motion;
            lastVelocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return grounded ? CollisionFlags.Below : CollisionFlags.None;
        }

        internal override bool Capsule(out Vector3 a, out Vector3 b, out float r) { return LocalCapsule(center, radius, height, 1, out a, out b, out r); }
    }
}
