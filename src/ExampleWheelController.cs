/*
 * Spins this rigidbody about its local x axis while the up or down arrow is held, and passes the
 * spin rate to a material's _MotionAmount property.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        /// <summary>
        /// The shader property ID is looked up once, not by string every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;
    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0f, 0f), ForceMode.Acceleration);
        }

        // Negating makes up-arrow spin positive. An angular velocity of -50 gives 0.5, which is
        // then clamped to 0.25.
        float motionAmount = -m_Rigidbody.angularVelocity.x / 100.0f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
    }
}
