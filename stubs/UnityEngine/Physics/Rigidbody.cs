// Stand-in for the Unity engine (UnityEngine): Rigidbody that moves and turns its transform each physics step (no gravity, no collisions).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        const float MaxAngularVelocity = 7f;
        // Stands in for the ground's friction that gravity and collisions would give: bodies slow down and stop.
        const float GroundFriction = 1f;

        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        Vector3 angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += Change(force, mode);
        }

        // The centre of mass is taken at the transform's position, with unit inertia per kilogram.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            angularVelocity += Change(Vector3.Cross(position - transform.position, force), mode);
            if (angularVelocity.magnitude > MaxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * MaxAngularVelocity;
            }
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: return v * (dt / mass);
                case ForceMode.Acceleration: return v * dt;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }

        void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            velocity = Freeze(velocity, 2) * Math.Max(0f, 1f - (drag + GroundFriction) * dt);
            angularVelocity = Freeze(angularVelocity, 16) * Math.Max(0f, 1f - angularDrag * dt);
            transform.position += velocity * dt;
            float speed = angularVelocity.magnitude;
            if (speed > 0f)
            {
                transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
        }

        // Zeroes the frozen axes; bit is the X flag, Y and Z are the next two bits.
        Vector3 Freeze(Vector3 v, int bit)
        {
            int c = (int)constraints;
            return new Vector3((c & bit) != 0 ? 0f : v.x, (c & bit * 2) != 0 ? 0f : v.y, (c & bit * 4) != 0 ? 0f : v.z);
        }
    }
}
