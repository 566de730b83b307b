// Stand-in for the Unity engine (not the real engine): Transform, the position, rotation, scale and hierarchy of a GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	/// <summary>
	/// lossyScale multiplies the scales per axis and ignores rotation, while Unity derives it from
	/// the world matrix; under a non-uniformly scaled parent, a rotated child gets a different
	/// value in this stub.
	/// </summary>
	public class Transform : Component
	{
		internal readonly List<Transform> kids = new List<Transform>();
		Transform p;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static float Inv(float f) => f == 0f ? 0f : 1f / f;
		static Vector3 Div(Vector3 a, Vector3 b) => Mul(a, new Vector3(Inv(b.x), Inv(b.y), Inv(b.z)));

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
		public Vector3 lossyScale => p is null ? localScale : Mul(p.lossyScale, localScale);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 right => rotation * Vector3.right;

		public Transform parent { get => p; set => SetParent(value); }
		public Transform root => p is null ? this : p.root;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];

		// Direct children by name (inactive ones too); "a/b" goes down a level per part.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string s in name.Split('/'))
				if ((t = t.kids.Find(k => k.name == s)) is null) return null;
			return t;
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			for (Transform a = parent; !(a is null); a = a.p) if (a == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			p?.kids.Remove(this);
			p = parent;
			p?.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				localScale = p is null ? ws : Div(ws, p.lossyScale);
			}
			Host.SyncTree(gameObject);
		}

		public Vector3 TransformPoint(Vector3 v)
		{
			v = localPosition + localRotation * Mul(localScale, v);
			return p is null ? v : p.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (!(p is null)) v = p.InverseTransformPoint(v);
			return Div(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
		}

		public Vector3 TransformDirection(Vector3 v) => rotation * v;
		public Vector3 InverseTransformDirection(Vector3 v) => Quaternion.Inverse(rotation) * v;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition, Vector3? worldUp = null)
		{
			Vector3 f = worldPosition - position;
			if (f != Vector3.zero) rotation = Quaternion.LookRotation(f, worldUp ?? Vector3.up);
		}
	}
}
