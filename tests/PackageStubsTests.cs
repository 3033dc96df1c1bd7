/*
 * Exercises the painting, effect and car-control scripts one at a time on objects built with Make,
 * with no game scene loaded. Ground arranges a camera, a painted box collider and the mouse so
 * that clicks land on the world origin. The paint tests then toggle mouse button 0 and read
 * texture pixels back. Near compares positions within 1e-4 rather than exactly.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class PackageStubsTests : TestHost
{
	static void Near(Vector3 want, Vector3 got) => Assert.True((want - got).magnitude < 1e-4f, $"{want} != {got}");

	// The main camera looks straight down at the origin of a painted ground 11 m wide, a pixel a metre (pixel 5,5), the mouse in mid-screen.
	static TexturePaintSurface Ground()
	{
		var cam = Make("cam", null, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 10, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
		var ground = Make("ground", null, typeof(BoxCollider), typeof(TexturePaintSurface)).GetComponent<TexturePaintSurface>();
		var box = ground.GetComponent<BoxCollider>();
		// A centre of -0.5 with height 1 puts the collider's top face at y 0.
		box.center = new Vector3(0, -0.5f, 0);
		box.size = new Vector3(11, 1, 11);
		ground.texture = new Texture2D(11, 11);
		return ground;
	}

	static colorInfluenceClass Actor(GameObject go)
	{
		var d = go.GetComponent<TexturePaintInfluenceActor>().colorDetails;
		// Red paint makes painted pixels easy to tell from Color.clear.
		d.colorValue = Color.red;
		return d;
	}

	[Fact]
	public void TwirlEffectHandsItsDistortionToItsMaterial()
	{
		var twirl = Make("cam", null, typeof(Camera), typeof(TwirlEffect)).GetComponent<TwirlEffect>();
		twirl.material = new Material(Shader.Find("Twirl"));
		twirl.angle = 90;
		twirl.center = new Vector2(0.25f, 0.75f);
		// OnRenderImage is private, so reflection calls it with null images. It must still pass on
		// the centre, a radius of 0.3, and the angle turned from 90 degrees into π/2 radians.
		typeof(TwirlEffect).GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(twirl, new object[] { null, null });
		Assert.Equal(new Vector4(0.25f, 0.75f, 0.3f, 0.3f), twirl.material.GetVector("_CenterRadius"));
		Assert.Equal(Mathf.PI / 2, twirl.material.GetFloat("_Angle"), 5);
	}

	[Fact]
	public void ExampleMoveEasesTowardThePointUnderTheMouse()
	{
		Ground();
		var actor = Make("actor", null, typeof(ExampleMove)).transform;
		actor.position = new Vector3(6, 0, 0);
		Host.RunFrames(1);
		// One frame moves the actor from x 6 only to 5.9, so it eases rather than jumps.
		Near(new Vector3(5.9f, 0, 0), actor.position);
	}

	[Fact]
	public void ExampleMoveInClickPaintModeIsOnThePointOnlyOnTheClick()
	{
		Ground();
		var actor = Make("actor", null, typeof(ExampleMove));
		actor.GetComponent<ExampleMove>().clickPaint = true;
		Host.RunFrames(1);
		// Without a click the actor waits at height 100. The button is still held on the third
		// frame, yet the actor is back there, so only the frame of the press puts it on the hit
		// point.
		Near(new Vector3(0, 100, 0), actor.transform.position);
		Input.SetMouseButton(0, true);
		Host.RunFrames(1);
		Near(Vector3.zero, actor.transform.position);
		Host.RunFrames(1);
		Near(new Vector3(0, 100, 0), actor.transform.position);
	}

	[Fact]
	public void ExampleRandomChangesRecoloursAndTurnsTheActorAbout30TimesASecond()
	{
		var actor = Make("actor", null, typeof(TexturePaintInfluenceActor), typeof(ExampleRandomChanges));
		Host.RunFrames(60);
		var c = actor.GetComponent<TexturePaintInfluenceActor>().colorDetails.colorValue;
		Assert.NotEqual(Color.white, c);
		// Blue follows red as |sin(asin(r) + 1)|. The yaw must be 29 to 32 steps of 50 × 0.033
		// degrees, about 47.9 to 52.8.
		Assert.Equal(Mathf.Abs(Mathf.Sin(Mathf.Asin(c.r) + 1)), c.b, 4);
		Assert.InRange(actor.transform.eulerAngles.y, 29 * 50 * 0.033f, 32 * 50 * 0.033f);
	}

	[Fact]
	public void ExampleUpdateOnClickRepaintsItsSurfaceOnAClick()
	{
		var ground = Ground();
		ground.gameObject.AddComponent<ExampleUpdateOnClick>();
		Actor(Make("actor", null, typeof(TexturePaintInfluenceActor))).colorSize = 1.75f;
		Host.RunFrames(1);
		Assert.Equal(Color.clear, ground.texture.GetPixel(5, 5));
		Input.SetMouseButton(0, true);
		Host.RunFrames(1);
		// With colorSize 1.75, the clicked pixel turns full red and the pixel two rows away turns
		// half red at half alpha. The pixel three rows away stays clear.
		Assert.Equal(Color.red, ground.texture.GetPixel(5, 5));
		Assert.Equal(new Color(0.5f, 0, 0, 0.5f), ground.texture.GetPixel(5, 7));
		Assert.Equal(Color.clear, ground.texture.GetPixel(5, 8));
	}

	[Fact]
	public void ExampleUpdateTargetSitsOnTheSurfaceAndPaintsItWhileClicked()
	{
		var ground = Ground();
		// On ground tilted 30 degrees, the actor must still sit at the hit point aligned with the
		// ground's up. Painting leaves addColor false.
		ground.transform.rotation = Quaternion.Euler(30, 0, 0);
		var actor = Make("actor", null, typeof(TexturePaintInfluenceActor), typeof(ExampleUpdateTarget));
		var d = Actor(actor);
		d.addColor = false;
		Host.RunFrames(1);
		Near(Vector3.zero, actor.transform.position);
		Near(ground.transform.up, actor.transform.up);
		Assert.Equal(Color.clear, ground.texture.GetPixel(5, 5));
		Input.SetMouseButton(0, true);
		Host.RunFrames(1);
		Assert.Equal(Color.red, ground.texture.GetPixel(5, 5));
		Assert.False(d.addColor);
	}

	[Fact]
	public void MobileCarControllerDrivesByTheTouchButtons()
	{
		MobileCarController car = null;
		// Buttons are GUITexture objects placed at screen fractions, and At turns the same
		// fractions into touch pixels so each touch lands on its button.
		MobileCarController.TouchButton Button(string name, float x, float y)
		{
			var g = Make(name, null, typeof(GUITexture));
			g.transform.position = new Vector3(x, y, 0);
			g.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			return new MobileCarController.TouchButton { texture = g.GetComponent<GUITexture>() };
		}
		Touch At(float x, float y, TouchPhase p) => new Touch { position = new Vector2(x * Screen.width, y * Screen.height), phase = p };
		Host.Build(() =>
		{
			car = Make("car", null, typeof(Rigidbody), typeof(Drivetrain), typeof(MobileCarController)).GetComponent<MobileCarController>();
			car.throttleButton = Button("gas", 0.9f, 0.1f);
			car.gearUpButton = Button("up", 0.9f, 0.9f);
			car.gearDownButton = Button("down", 0.1f, 0.9f);
		});
		// Touching throttle and gear-up together raises the gear to 2 and dims both to alpha 0.2,
		// leaving gear-down at 0.3.
		Input.SetTouches(At(0.9f, 0.1f, TouchPhase.Began), At(0.9f, 0.9f, TouchPhase.Began));
		Host.RunFrames(1);
		Assert.Equal(2, car.drivetrain.gear);
		Assert.Equal(0.2f, car.throttleButton.texture.color.a);
		Assert.Equal(0.2f, car.gearUpButton.texture.color.a);
		Assert.Equal(0.3f, car.gearDownButton.texture.color.a);
		// With gear-up and gear-down both pressed the gear stays 2, while the held throttle drives
		// the car straight along z. Releasing the throttle brings its alpha back to 0.3.
		Input.SetTouches(At(0.9f, 0.1f, TouchPhase.Stationary), At(0.9f, 0.9f, TouchPhase.Began), At(0.1f, 0.9f, TouchPhase.Began));
		Host.RunFrames(59);
		Assert.Equal(2, car.drivetrain.gear);
		Assert.InRange(car.transform.position.z, 2.5f, 2.6f);
		Assert.Equal(0f, car.transform.position.x);
		Input.SetTouches(At(0.9f, 0.1f, TouchPhase.Ended));
		Host.RunFrames(1);
		Assert.Equal(0.3f, car.throttleButton.texture.color.a);
	}
}
