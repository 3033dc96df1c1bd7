using System;
using UnityEngine;

/// <summary>
/// Touch input for driving: device tilt steers, and on-screen GUITexture buttons give throttle,
/// brake, handbrake and gear changes.
/// </summary>
public class MobileCarController : CarController
{
	[Serializable]
	public class TouchButton
	{
		public GUITexture texture; // The image of the button must be a GUITexture

		public float alphaButtonDown = 0.2f; // The value of "alpha" (visibility from 0 to 1) when the button in the touch screen is pressed

		public float alphaButtonReleased = 0.3f; // The value of "alpha" (visibility from 0 to 1) when the button in the touch screen is released
	}
	public TouchButton throttleButton;

	public TouchButton brakeButton;

	public TouchButton handbrakeButton;

	public TouchButton gearUpButton;

	public TouchButton gearDownButton;

	protected override void GetInput(
	                                 out float throttleInput,
	                                 out float brakeInput,
	                                 out float steerInput,
	                                 out float handbrakeInput,
	                                 out float clutchInput,
	                                 out bool startEngineInput,
	                                 out int targetGear)
	{
		clutchInput = 0;
		startEngineInput = false;
		
		// Tilt along the device's y axis, negated and clamped to -1..1, becomes the steering
		// value.
		steerInput = Mathf.Clamp(-Input.acceleration.y, -1, 1);

		throttleInput = 0;
		brakeInput = 0;
		handbrakeInput = 0;
		
		bool gearUpButtonBool = false;
		bool gearDownButtonBool = false;
		
		// Every touch is checked, so a finger on throttle and another on handbrake sets both
		// inputs in the same frame.
		int count = Input.touchCount;
		for(int i=0; i<count; i++){
			
			Touch touch = Input.GetTouch(i);
			
			if(touch.phase != TouchPhase.Ended){ // If the finger in the touch screen is pressing the screen
				
				// If user is clicking on the throttle button, set "throttleInput" to 1
				if(throttleButton != null && throttleButton.texture != null && throttleButton.texture.HitTest (touch.position)){
					throttleInput = 1;
					
					// Updating the values of the GUI buttons
					Color c = throttleButton.texture.color;
					c.a = throttleButton.alphaButtonDown;
					throttleButton.texture.color = c;
				}
				
				// If user is clicking on the brake button, set "brakeInput" to 1
				if(brakeButton != null && brakeButton.texture != null && brakeButton.texture.HitTest (touch.position)){
					brakeInput = 1;
					
					// Updating the values of the GUI buttons
					Color c = brakeButton.texture.color;
					c.a = brakeButton.alphaButtonDown;
					brakeButton.texture.color = c;
				}
				
				// If user is clicking on the handbrake button, set "handbrakeInput" to 1
				if(handbrakeButton != null && handbrakeButton.texture != null && handbrakeButton.texture.HitTest (touch.position)){
					handbrakeInput = 1;
					
					// Updating the values of the GUI buttons
					Color c = handbrakeButton.texture.color;
					c.a = handbrakeButton.alphaButtonDown;
					handbrakeButton.texture.color = c;
				}
				
				// If user is clicking on the gear-up button to increase the current gear, set the flag to true
				if(touch.phase == TouchPhase.Began && gearUpButton != null && gearUpButton.texture != null && gearUpButton.texture.HitTest (touch.position)){
					gearUpButtonBool = true;
					
					// Updating the values of the GUI buttons
					Color c = gearUpButton.texture.color;
					c.a = gearUpButton.alphaButtonDown;
					gearUpButton.texture.color = c;
				}	
				
				// If user is clicking on the gear-down button to decrease the current gear, set the flag to true
				if(touch.phase == TouchPhase.Began && gearDownButton != null && gearDownButton.texture != null && gearDownButton.texture.HitTest (touch.position)){
					gearDownButtonBool = true;
					
					// Updating the values of the GUI buttons
					Color c = gearDownButton.texture.color;
					c.a = gearDownButton.alphaButtonDown;
					gearDownButton.texture.color = c;
				}	
			}
		}
		
		// Starts from the current gear, so without a gear press the gear stays the same.
		targetGear = this.drivetrain.gear;
		
		// Pressing both gear buttons in the same frame cancels out and keeps the current gear.
		if(gearUpButtonBool && !gearDownButtonBool){
			targetGear += 1;   
		} else if(gearDownButtonBool && !gearUpButtonBool) {
			targetGear += -1; 
		}
		
		
		// Updating the values of the GUI buttons: If the user is not pressing the buttons, switch back to the "alphaButtonReleased"
		// transparency values
		
		if(throttleButton != null && throttleButton.texture != null){
			// Released alpha is applied only when no touch hit the button this frame, so the
			// pressed alpha set in the loop above is kept while held.
			if(throttleInput < Mathf.Epsilon){
				Color c = throttleButton.texture.color;
				c.a = throttleButton.alphaButtonReleased;
				throttleButton.texture.color = c;
			}
		}
		
		if(brakeButton != null && brakeButton.texture != null){
			if(brakeInput < Mathf.Epsilon){
				Color c = brakeButton.texture.color;
				c.a = brakeButton.alphaButtonReleased;
				brakeButton.texture.color = c;
			}
		}
		
		if(handbrakeButton != null && handbrakeButton.texture != null){
			if(handbrakeInput < Mathf.Epsilon){
				Color c = handbrakeButton.texture.color;
				c.a = handbrakeButton.alphaButtonReleased;
				handbrakeButton.texture.color = c;
			}
		}
		
		if(gearUpButton != null && gearUpButton.texture != null){
			if(!gearUpButtonBool){
				Color c = gearUpButton.texture.color;
				c.a = gearUpButton.alphaButtonReleased;
				gearUpButton.texture.color = c;
			}
		}
		
		if(gearDownButton != null && gearDownButton.texture != null){
			if(!gearDownButtonBool){
				Color c = gearDownButton.texture.color;
				c.a = gearDownButton.alphaButtonReleased;
				gearDownButton.texture.color = c;
			}
		}
	}
}
