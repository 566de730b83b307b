// Stand-in for the Unity engine (not the real engine): Object, the base of engine objects (destroyed ones equal null).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => !(o is null) && !o.dead;
		public static bool operator ==(Object a, Object b) => a is null ? b is null || b.dead : b is null ? a.dead : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x && this == x;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => dead ? "null" : name + " (" + GetType().Name + ")";

		// Removed at the end of the frame, once t seconds of game time have passed.
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj) Host.doomed.Add((obj, Time.time + t));
		}

		// Removed now, with its children and components.
		public static void DestroyImmediate(Object obj)
		{
			if (obj) Host.Kill(obj);
		}

		// Components on objects active in the hierarchy (enabled or not) and active GameObjects.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (GameObject g in Host.objects)
			{
				if (!g.activeInHierarchy) continue;
				if (g is T t) r.Add(t);
				foreach (Component c in g.comps) if (c is T x) r.Add(x);
			}
			return r.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] a = FindObjectsOfType<T>();
			return a.Length > 0 ? a[0] : null;
		}
	}
}
