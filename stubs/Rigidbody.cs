// Stand-in for Unity's 3D physics body, with the members the game calls. No 3D simulation runs:
// torque only changes the angular velocity the script reads back.
namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    public sealed class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        // As the game calls it, with ForceMode.Acceleration: the torque is applied for this frame.
        // The body's rotation is not applied.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + torque * Time.deltaTime;
            float magnitude = angularVelocity.magnitude;
            if (magnitude > maxAngularVelocity && magnitude > 0f)
                angularVelocity = angularVelocity * (maxAngularVelocity / magnitude);
        }
    }
}
