// Stand-in for the Unity engine: rotation quaternion.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Products compose rotations with the right factor applied first; Euler turns about z, then x,
	/// then y, and eulerAngles reads degrees back wrapped to 0 up to 360.
	/// </summary>
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

		public static float Angle(Quaternion a, Quaternion b)
		{
			float d = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return d > 0.999999f ? 0f : (float)Math.Acos(d) * 2f * Mathf.Rad2Deg;
		}

		public Quaternion normalized
		{
			get
			{
				float m = (float)Math.Sqrt(Dot(this, this));
				return m < Mathf.Epsilon ? identity : new Quaternion(x / m, y / m, z / m, w / m);
			}
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			if (axis.sqrMagnitude < 1e-12f) return identity;
			axis = axis.normalized * (float)Math.Sin(angle * Mathf.Deg2Rad * 0.5f);
			return new Quaternion(axis.x, axis.y, axis.z, (float)Math.Cos(angle * Mathf.Deg2Rad * 0.5f));
		}

		public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x), ex = (float)Math.Asin(Mathf.Clamp(-m12, -1f, 1f)), ey, ez = 0f;
				if (Math.Abs(m12) < 0.99999f)
				{
					ey = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else ey = Mathf.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
				return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
			}
		}

		static float Wrap(float rad)
		{
			float d = Mathf.Repeat(rad * Mathf.Rad2Deg, 360f);
			return d >= 360f ? 0f : d;
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized;
			if (f == Vector3.zero) return identity;
			if (r == Vector3.zero) return FromToRotation(Vector3.forward, f);
			Vector3 u = Vector3.Cross(f, r);
			float t = r.x + u.y + f.z, s;
			if (t > 0f)
			{
				s = (float)Math.Sqrt(t + 1f) * 2f;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4f);
			}
			if (r.x > u.y && r.x > f.z)
			{
				s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
				return new Quaternion(s / 4f, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z)
			{
				s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
				return new Quaternion((u.x + r.y) / s, s / 4f, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
			return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4f, (r.y - u.x) / s);
		}

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 a = Vector3.Cross(from.normalized, to.normalized);
			float angle = Vector3.Angle(from, to);
			if (a.sqrMagnitude < 1e-12f)
			{
				if (angle < 90f) return identity;
				a = Vector3.Cross(from, Vector3.right);
				if (a.sqrMagnitude < 1e-12f) a = Vector3.Cross(from, Vector3.up);
			}
			return AngleAxis(angle, a);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));

		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			float d = Dot(a, b), s = 1f;
			if (d < 0f) { d = -d; s = -1f; }
			float wa = 1f - t, wb = t;
			if (d < 0.9995f)
			{
				float th = (float)Math.Acos(d), sn = (float)Math.Sin(th);
				wa = (float)Math.Sin(wa * th) / sn;
				wb = (float)Math.Sin(t * th) / sn;
			}
			wb *= s;
			return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).normalized;
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float a = Angle(from, to);
			return a == 0f ? to : SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / a));
		}
	}
}
