// Stand-in for the Unity engine (not the real engine): Physics — raycasts against collider bounds and a plain fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		const int DefaultRaycastLayers = ~4;
		// Overlapping (body collider, other collider) pairs of the last step.
		static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, out _, maxDistance, layerMask, null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, layerMask, null);
		}

		/// <summary> Nearest slab hit on enabled colliders' bounds (not wheels, nor boxes holding the origin);
		/// a wheel's cast (body set) also skips triggers and that body's colliders. </summary>
		static bool Cast(Vector3 o, Vector3 dir, out RaycastHit hit, float max, int mask, Rigidbody body)
		{
			hit = new RaycastHit();
			Vector3 d = dir.normalized;
			float[] p = { o.x, o.y, o.z }, v = { d.x, d.y, d.z };
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || c is WheelCollider || (mask & (1 << c.gameObject.layer)) == 0
					|| (body != null && (c.isTrigger || c.attachedRigidbody == body))) continue;
				// Tests the collider's axis-aligned bounds box, not its shape, so the hit point
				// and the axis-aligned normal set below can differ from Unity, which casts against
				// the real collider geometry.
				Bounds b = c.bounds;
				float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int axis = -1;
				for (int k = 0; k < 3 && near <= far; k++)
				{
					if (Math.Abs(v[k]) < 1e-9f)
					{
						if (p[k] < lo[k] || p[k] > hi[k]) { axis = -1; break; }
						continue;
					}
					float t1 = (lo[k] - p[k]) / v[k], t2 = (hi[k] - p[k]) / v[k];
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; axis = k; }
					far = Math.Min(far, t2);
				}
				if (axis < 0 || near > far || near < 0f || near > max) continue;
				max = near;
				float[] n = new float[3];
				n[axis] = -Math.Sign(v[axis]);
				hit = new RaycastHit { point = o + d * near, normal = new Vector3(n[0], n[1], n[2]), distance = near, collider = c };
			}
			return hit.collider != null;
		}

		/// <summary>
		/// Moves bodies by their own velocity with no contact response between ordinary colliders,
		/// which only get messages in this stub; Unity pushes overlapping bodies apart. Wheels here
		/// only lift the body and damp its sideways speed, with no spring, motor or brake torque.
		/// </summary>
		public static void Simulate(float step)
		{
			Collider[] all = Object.FindObjectsOfType<Collider>();
			var cs = new List<Collider>();
			var owner = new List<Rigidbody>();
			foreach (Collider c in all)
			{
				if (c is WheelCollider w) w.hit = new WheelHit();
				if (c.enabled) { cs.Add(c); owner.Add(c.attachedRigidbody); }
			}

			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				Transform t = rb.transform;
				int frozen = (int)rb.constraints;
				if (!rb.isKinematic)
				{
					ConstantForce cf = rb.GetComponent<ConstantForce>();
					if (cf != null && cf.enabled) rb.AddForce(cf.force);
					Vector3 v = rb.velocity + (rb.useGravity ? gravity : Vector3.zero) * step + rb.accel * step + rb.dv;
					v = Freeze(v * Mathf.Clamp01(1f - rb.drag * step), frozen >> 1);
					Vector3 w = Freeze(rb.angularVelocity * Mathf.Clamp01(1f - rb.angularDrag * step), frozen >> 4);
					rb.velocity = v;
					rb.angularVelocity = w;
					t.position += v * step;
					t.rotation = Quaternion.AngleAxis(w.magnitude * step * Mathf.Rad2Deg, w) * t.rotation;
				}
				rb.accel = rb.dv = Vector3.zero;

				// Wheels: cast down from above the centre (by radius and this step's fall), so a wheel that
				// sank this step still finds the ground top.
				var wheels = new List<(WheelCollider, RaycastHit)>();
				float push = 0f, fall = Math.Max(0f, -rb.velocity.y * step);
				for (int i = 0; i < cs.Count; i++)
				{
					if (!(cs[i] is WheelCollider wc) || owner[i] != rb) continue;
					float lift = wc.radius + fall;
					if (!Cast(wc.transform.TransformPoint(wc.center) + Vector3.up * lift, Vector3.down, out RaycastHit h, lift + wc.radius + wc.suspensionDistance, DefaultRaycastLayers, rb)) continue;
					wheels.Add((wc, h));
					push = Math.Max(push, wc.radius - (h.distance - lift));
				}
				bool moves = !rb.isKinematic && (frozen & 4) == 0;
				float stopped = 0f, g = gravity.magnitude, share = rb.mass / wheels.Count;
				if (push > 0f && moves)
				{
					t.position += Vector3.up * push;
					stopped = Math.Max(0f, -rb.velocity.y);
					rb.velocity = new Vector3(rb.velocity.x, Math.Max(0f, rb.velocity.y), rb.velocity.z);
				}
				foreach (var (wc, h) in wheels)
				{
					// Weight share, plus the impulse of the fall stopped beyond one step of gravity.
					wc.hit = new WheelHit { collider = h.collider, point = h.point, normal = h.normal, force = share * (g + Math.Max(0f, stopped - g * step) / step) };
					if (!moves) continue;
					Transform wt = wc.transform;
					Vector3 side = Quaternion.AngleAxis(wc.steerAngle, wt.up) * wt.right;
					rb.velocity -= side * (Vector3.Dot(rb.velocity, side) * Mathf.Clamp01(wc.sidewaysFriction.stiffness) / wheels.Count);
				}
			}

			// Overlaps of each body's colliders against colliders not on that body (wheel colliders meet triggers only).
			var now = new HashSet<(Collider, Collider)>();
			var enters = new List<(Collider, Collider)>();
			for (int i = 0; i < cs.Count; i++)
			{
				Collider a = cs[i];
				if (owner[i] == null) continue;
				Bounds ba = a.bounds;
				for (int j = 0; j < cs.Count; j++)
				{
					Collider b = cs[j];
					if (owner[j] == owner[i] || (a is WheelCollider || b is WheelCollider) && !a.isTrigger && !b.isTrigger || now.Contains((b, a)) || !ba.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (!pairs.Contains((a, b)) && !pairs.Contains((b, a))) enters.Add((a, b));
				}
			}
			var live = new HashSet<Collider>(cs);
			var old = pairs;
			pairs = now;
			// Only enter messages are sent for collisions, and enter and exit messages for
			// triggers; Unity also sends OnCollisionStay, OnCollisionExit and OnTriggerStay.
			foreach (var (a, b) in old)
				if ((a.isTrigger || b.isTrigger) && live.Contains(a) && live.Contains(b) && !now.Contains((a, b)) && !now.Contains((b, a)))
				{
					Send(a, "OnTriggerExit", b);
					Send(b, "OnTriggerExit", a);
				}
			foreach (var (a, b) in enters)
			{
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, "OnTriggerEnter", b);
					Send(b, "OnTriggerEnter", a);
				}
				else
				{
					Vector3 rv = Velocity(a) - Velocity(b);
					Send(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = rv });
					Send(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = -rv });
				}
			}
		}

		static Vector3 Freeze(Vector3 v, int bits)
		{
			return new Vector3((bits & 1) != 0 ? 0f : v.x, (bits & 2) != 0 ? 0f : v.y, (bits & 4) != 0 ? 0f : v.z);
		}

		static Vector3 Velocity(Collider c)
		{
			Rigidbody r = c.attachedRigidbody;
			return r != null ? r.velocity : Vector3.zero;
		}

		/// <summary> To the collider's object and, when elsewhere, its rigidbody's object. </summary>
		static void Send(Collider c, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
