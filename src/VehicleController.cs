/*
 * Feeds the CarController base its inputs through the GetInput override. When main reports this
 * vehicle's runtime_id as the one being driven, gas and brake come from InputController.pressed,
 * and steering comes from tilt, buttons or the on-screen wheel. The steering source is picked by
 * the mode read from Level on enable or on RefreshSteeringMode. Any other vehicle gets zero
 * steering and passes on whatever gas, brake and handbrake values were last set on it.
 */
using UnityEngine;

// The vehicle's controls: the driver's input for the driven vehicle, else the values the game set.
public class VehicleController : CarController
{
	[HideInInspector] public MainGameplay main ;
	[HideInInspector] public float gas ;
	[HideInInspector] public float brakeValue ;
	[HideInInspector] public float handbrakeValue ;
	[HideInInspector] public float steerInput ;
	private int steering_mode ;
	/// <summary>
	/// Gear index handed to the drivetrain each step: 2 for forward, 0 for reverse.
	/// </summary>
	private int target_gear = 2 ;

	// km/h, or mph when the settings say so
	public float vehicleSpeed
	{
		get { return body.velocity.magnitude * (Level.GetMetrics () == 0 ? 3.6f : 2.237f) ; }
	}

	void OnEnable ()
	{
		RefreshSteeringMode () ;
	}

	public void RefreshSteeringMode ()
	{
		steering_mode = Level.GetDrivingMode () ;
	}

	public void GearForward ()
	{
		drivetrain.gear = target_gear = 2 ;
	}

	public void GearReverse ()
	{
		drivetrain.gear = target_gear = 0 ;
	}

	protected override void GetInput (out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear)
	{
		if (main.curr_driving_vehicle == GetComponent<Vehicle>().runtime_id)
		{
			bool [] p = InputController.pressed ;
			gas = p[0] ? 1f : 0f ;
			brakeValue = p[1] ? 1f : 0f ;
			if (steering_mode == 0)
			{
				this.steerInput = Mathf.Clamp (-Input.acceleration.y, -1f, 1f) ;
			}
			else if (steering_mode == 1)
			{
				this.steerInput = (p[3] ? 1f : 0f) - (p[2] ? 1f : 0f) ;
			}
			else
			{
				this.steerInput = main.steering_wheel.steer ;
			}
		}
		else
		{
			this.steerInput = 0f ;
		}

		throttleInput = gas ;
		brakeInput = brakeValue ;
		steerInput = this.steerInput ;
		handbrakeInput = handbrakeValue ;
		clutchInput = 0f ;
		startEngineInput = false ;
		targetGear = target_gear ;
	}
}
