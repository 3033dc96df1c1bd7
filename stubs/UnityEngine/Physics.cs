// Stand-in for the Unity engine: plain physics (bodies moved by their velocity, hitches, box raycasts and overlaps).
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Physics.Step moves every body before any joint, so each joint snaps its held body onto the
	/// already moved parent and copies that parent's velocity.
	/// </summary>
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public RigidbodyConstraints constraints;

		/// <summary>
		/// Unlike Unity, there is no gravity, drag or collision here: only the velocity moves the
		/// body.
		/// </summary>
		internal void Step()
		{
			int c = (int)constraints;
			Vector3 v = velocity * Time.deltaTime, w = angularVelocity * (Mathf.Rad2Deg * Time.deltaTime);
			transform.position += new Vector3((c & 2) != 0 ? 0 : v.x, (c & 4) != 0 ? 0 : v.y, (c & 8) != 0 ? 0 : v.z);
			w = new Vector3((c & 16) != 0 ? 0 : w.x, (c & 32) != 0 ? 0 : w.y, (c & 64) != 0 ? 0 : w.z);
			if (w != Vector3.zero) transform.rotation = Quaternion.AngleAxis(w.magnitude, w) * transform.rotation;
		}
	}

	public struct SoftJointLimit
	{
		public float limit;
	}

	/// <summary>
	/// Unlike a Unity joint, the swing and twist limits are ignored and the connected body is held
	/// rigidly.
	/// </summary>
	public class CharacterJoint : Component
	{
		public Vector3 anchor, axis, swingAxis;
		public bool autoConfigureConnectedAnchor;
		public Rigidbody connectedBody;
		public SoftJointLimit swing1Limit, swing2Limit, highTwistLimit, lowTwistLimit;
		Rigidbody held;
		Vector3 at;
		Quaternion turn;

		// The connected body keeps the pose it had, relative to this body, when it was connected.
		internal void Step()
		{
			if (connectedBody != held && (held = connectedBody))
			{
				at = transform.InverseTransformPoint(held.transform.position);
				turn = Quaternion.Inverse(transform.rotation) * held.transform.rotation;
			}
			if (!held) return;
			held.transform.position = transform.TransformPoint(at);
			held.transform.rotation = transform.rotation * turn;
			var body = GetComponent<Rigidbody>();
			if (body) held.velocity = body.velocity;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		internal virtual bool Near(Vector3 c, float r) => (transform.position - c).sqrMagnitude <= r * r;
		internal virtual bool Hit(Ray ray, float max, out RaycastHit hit) { hit = default; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal override bool Near(Vector3 c, float r)
		{
			Vector3 l = transform.InverseTransformPoint(c) - center, e = size / 2;
			l = new Vector3(Mathf.Clamp(l.x, -e.x, e.x), Mathf.Clamp(l.y, -e.y, e.y), Mathf.Clamp(l.z, -e.z, e.z));
			return (transform.TransformPoint(l + center) - c).sqrMagnitude <= r * r;
		}

		internal override bool Hit(Ray ray, float max, out RaycastHit hit)
		{
			hit = default;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center, d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = 0, far = max, side = 0;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float e = size[i] / 2;
				if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > e) return false; continue; }
				float a = (-e - o[i]) / d[i], b = (e - o[i]) / d[i], s = -1;
				if (a > b) { (a, b) = (b, a); s = 1; }
				if (a > near) { near = a; axis = i; side = s; }
				far = Math.Min(far, b);
				if (near > far) return false;
			}
			if (axis < 0) return false;
			var n = Vector3.zero;
			n[axis] = side;
			hit = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = this, normal = (transform.rotation * Transform.Div(n, transform.lossyScale)).normalized };
			return true;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Collider collider;
		public Rigidbody rigidbody => collider.attachedRigidbody;
		public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider.gameObject;
	}

	public static class Physics
	{
		/// <summary>
		/// The default mask of -1 includes every layer, unlike Unity's default, which leaves out
		/// Ignore Raycast; only BoxCollider can be hit here.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = default;
			bool any = false;
			foreach (var c in Host.Live<Collider>())
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Hit(ray, any ? hitInfo.distance : maxDistance, out var h)) { hitInfo = h; any = true; }
			return any;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
			Host.Live<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Near(position, radius)).ToArray();

		internal static void Step()
		{
			foreach (var r in Host.Live<Rigidbody>()) r.Step();
			foreach (var j in Host.Live<CharacterJoint>()) j.Step();
		}
	}
}
