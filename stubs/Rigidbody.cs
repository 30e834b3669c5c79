// Stand-in for Unity's 3D physics body, with the members the game calls. No 3D simulation runs:
// torque only changes the angular velocity the script reads back.
namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public sealed class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        // The body's rotation is not applied (the stand-in Transform keeps rotations as plain angles),
        // and mass and inertia count as 1.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            bool continuous = mode == ForceMode.Force || mode == ForceMode.Acceleration;
            angularVelocity = angularVelocity + (continuous ? torque * Time.deltaTime : torque);
            float magnitude = angularVelocity.magnitude;
            if (magnitude > maxAngularVelocity && magnitude > 0f)
                angularVelocity = angularVelocity * (maxAngularVelocity / magnitude);
        }
    }
}
