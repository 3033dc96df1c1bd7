// Stand-in for the Unity engine: Transform, the position, rotation, scale and children of a game object.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A point reaches world space by scale, rotation and offset at each level up to the root;
	/// setters store the inverse, and SetParent keeps the world pose by default.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> kids = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 position
		{
			get => p is null ? localPosition : p.TransformPoint(localPosition);
			set => localPosition = p is null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => p is null ? localRotation : p.rotation * localRotation;
			set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p is null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		public Transform parent { get => p; set => SetParent(value); }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
		public Transform Find(string name)
		{
			var t = this;
			foreach (var s in name.Split('/')) if ((t = t.kids.Find(k => k.name == s)) is null) break;
			return t;
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			var rot = rotation;
			p?.kids.Remove(this);
			p = parent;
			p?.kids.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = p is null ? scale : Div(scale, p.lossyScale);
			}
			gameObject.Refresh();
		}

		public Vector3 TransformPoint(Vector3 v)
		{
			v = localPosition + localRotation * Vector3.Scale(localScale, v);
			return p is null ? v : p.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 v) => Div(Quaternion.Inverse(localRotation) * ((p is null ? v : p.InverseTransformPoint(v)) - localPosition), localScale);
		public Vector3 TransformDirection(Vector3 v) => rotation * v;
		internal static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation *= Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
