/*
 * Each test makes a few objects, runs frames on Host or sends messages by name, and checks one
 * script: the orbiting car camera, the waypoint fly camera, the trigger zone that hides renderers,
 * the fence that breaks loose, the mesh grid with its editable copy, and the cached analytics
 * request. Trigger and collision messages are sent with SendMessage rather than raised by the
 * physics step, so each test picks exactly which contact happens and with what speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EngineScriptsTests : TestHost
{
	[Fact]
	public void CarCamAroundOrbitsTheTargetAndLooksAtItsGroundPoint()
	{
		var target = Make("car").transform;
		target.position = new Vector3(10, 2, 20);
		// This camera gets a target; the idle one made next has none and must neither move nor
		// turn.
		var cam = Make("cam", null, typeof(CarCamAround)).GetComponent<CarCamAround>();
		cam.target = target;
		var idle = Make("idle", null, typeof(CarCamAround)).transform;
		idle.position = new Vector3(1, 2, 3);
		Host.RunFrames(120);
		Vector3 pos = cam.transform.position, off = pos - target.position;
		Assert.Equal(2f, cam.rot, 3);
		// Height starts at 0 and closes 1/180 of the gap to 1.25 each frame: after 120 frames,
		// 1.25 × (1 − 0.5125) ≈ 0.61.
		Assert.Equal(1.25 * (1 - Math.Pow(179 / 180.0, 120)), pos.y, 3);
		// Bearing of the camera around the target, measured from +z toward +x, with a horizontal
		// distance of nearly 5.
		Assert.InRange(Mathf.Atan2(off.x, off.z) * Mathf.Rad2Deg, 75f, 79f);
		Assert.InRange(new Vector2(off.x, off.z).magnitude, 4.9f, 5.01f);
		// The camera looks at the point under the target at y 0, not at the target itself.
		Assert.True((cam.transform.forward - (new Vector3(10, 0, 20) - pos).normalized).magnitude < 1e-4f);
		Assert.Equal(new Vector3(1, 2, 3), idle.position);
		Assert.Equal(0f, idle.GetComponent<CarCamAround>().rot);
	}

	[Fact]
	public void FlyCamFliesThroughTheWaypointsAndWraps()
	{
		FlyCam fly = null;
		Host.Build(() =>
		{
			var path = Make("path", null, typeof(WaypointCam)).transform;
			Make("a", path).transform.position = new Vector3(0, 0, 10);
			Make("b", path).transform.position = new Vector3(10, 0, 10);
			fly = Make("fly", null, typeof(FlyCam)).GetComponent<FlyCam>();
			fly.rotateSpeed = 60;
			fly.magnitudeMax = 2;
		});
		// The static list holds the WaypointCam's children in child order.
		Assert.Equal(new[] { "a", "b" }, Array.ConvertAll(WaypointCam.waypoints, t => t.name));
		var faced = new List<string>();
		for (int i = 0; i < 200; i++)
		{
			Host.RunFrames(1);
			foreach (var w in WaypointCam.waypoints)
				if (Vector3.Dot(fly.transform.forward, (w.position - fly.transform.position).normalized) > 0.9999f && (faced.Count == 0 || faced[^1] != w.name)) faced.Add(w.name);
		}
		Assert.Equal(new[] { "a", "b", "a" }, faced.GetRange(0, 3));

		// After a build whose WaypointCam has no children, the static list is empty and the fly
		// camera stays put.
		Host.Build(() => Make("empty", null, typeof(WaypointCam)));
		var still = fly.transform.position;
		Host.RunFrames(10);
		Assert.Empty(WaypointCam.waypoints);
		Assert.Equal(still, fly.transform.position);
	}

	[Fact]
	public void DisableObjectsHidesTheRenderersWhileSomethingIsInside()
	{
		var house = Make("house", null, typeof(MeshRenderer));
		var roof = Make("roof", house.transform, typeof(MeshRenderer)).GetComponent<Renderer>();
		var zone = Make("zone", null, typeof(BoxCollider), typeof(DisableObjects));
		zone.GetComponent<DisableObjects>().theObject = house;
		var car = Make("car", null, typeof(BoxCollider)).GetComponent<Collider>();
		Host.RunFrames(1);
		zone.SendMessage("OnTriggerEnter", car);
		// The house's own renderer and its child roof must both be off while the car is inside,
		// and both on again after it leaves.
		Assert.False(house.GetComponent<Renderer>().enabled || roof.enabled);
		zone.SendMessage("OnTriggerExit", car);
		Assert.True(house.GetComponent<Renderer>().enabled && roof.enabled);
	}

	[Fact]
	public void FenceBreaksLooseOnlyUnderAHardImpact()
	{
		var fence = Make("fence", null, typeof(BoxCollider), typeof(Fence));
		var car = Make("car", null, typeof(BoxCollider), typeof(Rigidbody));
		car.GetComponent<Rigidbody>().mass = 2;
		Host.RunFrames(1);
		// A push of 0.5 from a car of mass 2 leaves the fence fixed; a push of 1 turns it into a
		// free body of mass 200 and removes Fence, so the breaking point lies between these two
		// impacts.
		fence.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, 0.5f), collider = car.GetComponent<Collider>() });
		Assert.Null(fence.GetComponent<Rigidbody>());
		Assert.NotNull(fence.GetComponent<Fence>());
		fence.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(0, 0, 1), collider = car.GetComponent<Collider>() });
		Assert.Equal(200f, fence.GetComponent<Rigidbody>().mass);
		Assert.Null(fence.GetComponent<Fence>());
	}

	[Fact]
	public void TrianglesSplitsTheGridIntoMeshesAndMeshContainerWritesEditsBack()
	{
		// Cleanup first, so GetMeshes builds the grid anew instead of returning an array cached by
		// another test.
		Triangles.Cleanup();
		var meshes = Triangles.GetMeshes(320, 240);
		Assert.Equal(4, meshes.Length);
		Assert.Equal(11802, meshes[3].triangles.Length / 3);
		Assert.Same(meshes, Triangles.GetMeshes(320, 240));

		var first = meshes[0];
		var c = new MeshContainer(first);
		c.vertices[0] = new Vector3(5, 6, 7);
		c.normals = new Vector3[c.vertices.Length];
		c.normals[0] = Vector3.up;
		// Edits stay in the container's arrays until Update copies the vertices and normals back
		// to the mesh.
		Assert.NotEqual(new Vector3(5, 6, 7), first.vertices[0]);
		c.Update();
		Assert.Equal(new Vector3(5, 6, 7), first.vertices[0]);
		Assert.Equal(Vector3.up, first.normals[0]);

		Triangles.Cleanup();
		Assert.False(Triangles.HasMeshes());
		// == rather than Assert.Null: the destroyed mesh is still a reference, and only
		// Unity-style equality reports it as null.
		Assert.True(first == null);
	}

	[Fact]
	public void GACachedRequestReportsItsAgeAndItsData()
	{
		long ticks = DateTime.Now.AddMilliseconds(-1500).Ticks;
		var r = new GACachedRequest("{\"e\":1}", ticks);
		// The request was stamped 1500 ms ago, so Delay, read as milliseconds, is at least 1500;
		// the upper bound allows for a slow run.
		Assert.InRange(long.Parse(r.Delay), 1500, 6500);
		Assert.Equal(new List<string> { "{\"e\":1}", ticks.ToString() }, r.DataForJSON);
	}
}
