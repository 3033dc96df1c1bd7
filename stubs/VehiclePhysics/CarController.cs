// Stand-in for the vehicle physics package: drives the Rigidbody by its subclass's input, plain physics.
using UnityEngine;

/// <summary>
/// Each fixed step sets the velocity along the facing: throttle adds speed, brakes pull it toward
/// 0, speed is capped, and turning scales with speed.
/// </summary>
public abstract class CarController : MonoBehaviour {
	public Drivetrain drivetrain;
	public float maxAcceleration = 5, brakeDeceleration = 10, maxSpeed = 30, steerSpeed = 6;
	protected Rigidbody body;

	protected abstract void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear);

	protected virtual void Awake() {
		if (drivetrain == null) drivetrain = GetComponent<Drivetrain>();
		body = GetComponent<Rigidbody>();
	}

	protected virtual void FixedUpdate() {
		float t, b, s, h, clutch; bool start; int g;
		GetInput(out t, out b, out s, out h, out clutch, out start, out g);
		drivetrain.gear = Mathf.Clamp(g, 0, drivetrain.forwardGears + 1);
		float dt = Time.deltaTime, dir = drivetrain.gear > 1 ? 1 : drivetrain.gear == 0 ? -1 : 0;
		float speed = Vector3.Dot(body.velocity, transform.forward) + dir * t * maxAcceleration * dt;
		speed = Mathf.Clamp(Mathf.MoveTowards(speed, 0, (b + h) * brakeDeceleration * dt), -maxSpeed, maxSpeed);
		transform.Rotate(0, s * steerSpeed * speed * dt, 0);
		body.velocity = transform.forward * speed;
	}
}
