/*
 * Spins a rigidbody wheel with the arrow keys and feeds its spin into a motion-vector material. Up
 * pushes negative torque on X and down pushes positive torque. The X angular velocity is divided
 * by 100, negated, clamped to ±0.25 and written to _MotionAmount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
	public float      acceleration;
	public Renderer   motionVectorRenderer;
	
	private Rigidbody m_Rigidbody;
	
	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	void Start ()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		// This raises Unity's default angular velocity cap so the wheel can reach 100 rad/s.
		m_Rigidbody.maxAngularVelocity = 100f;
	}

	void Update ()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);
		}
		
		// Example: an angular velocity of -40 gives 0.4, which is clamped to 0.25.
		float motionAmount = -m_Rigidbody.angularVelocity.x / 100f;
		if (motionVectorRenderer)
		{
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
		}
	}
}
