using UnityEngine;

// A simple script to simulate an object in motion that we can use to test Motion Blur
public class ExampleWheelController : MonoBehaviour
{
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap to 100 rad/s so the wheel can reach speeds that the clamp below
        // saturates.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        // Some very basic flappy car controller
        if (Input.GetKey(KeyCode.UpArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
        else if (Input.GetKey(KeyCode.DownArrow))
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.VelocityChange);

        // Maps 100 rad/s to 1 and flips the sign so UpArrow's negative torque gives a positive
        // amount; the ±0.25 clamp saturates at 25 rad/s.
        float objectSpeed = -m_Rigidbody.angularVelocity.x / 100;

        // Feeds the motion vector shader with data
        if (motionVectorRenderer)
        {
            // Renderer.material makes a per-renderer copy on first access, so other users of the
            // shared material are not affected.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(objectSpeed, -0.25f, 0.25f));
        }
    }
}
