// Stand-in of the Unity engine (UnityEngine): plain physics. Bodies move by their velocity each fixed step
// (gravity, drag, forces), a falling body comes to rest on top of a solid collider below it, colliders are
// axis-aligned world boxes; overlaps (swept along the step) send OnTrigger*/OnCollisionEnter; raycasts hit boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }
		public Vector3 GetPoint(float distance) { return o + d * distance; }
		public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
	}

	public struct RaycastHit
	{
		internal Collider col;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return col; } }
		public Rigidbody rigidbody { get { return col != null ? col.attachedRigidbody : null; } }
		public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : col != null ? col.transform : null; } }
	}

	/// <summary>
	/// Unity's Collision also carries contact points, impulse and relativeVelocity; this one holds
	/// only the other collider.
	/// </summary>
	public class Collision
	{
		internal Collider other;
		public Collider collider { get { return other; } }
		public GameObject gameObject { get { return other != null ? other.gameObject : null; } }
		public Rigidbody rigidbody { get { return other != null ? other.attachedRigidbody : null; } }
		public Transform transform { get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : other != null ? other.transform : null; } }
	}

	public class PhysicMaterial : Object
	{
		/// <summary>
		/// Only bounciness exists, and no friction is applied anywhere in this stub. Unity's
		/// PhysicMaterial also has dynamic and static friction.
		/// </summary>
		public float bounciness;
		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Rigidbody : Component
	{
		[NonSerialized] Vector3 vel, angVel; // not copied by Instantiate: a clone starts at rest
		public Vector3 velocity { get { return vel; } set { vel = value; } }
		public Vector3 angularVelocity { get { return angVel; } set { angVel = value; } }
		public float mass { get { return m; } set { m = Mathf.Max(value, 1e-7f); } }
		float m = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		internal bool Free { get { return !isKinematic && this != null && gameObject.activeInHierarchy; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: velocity += force * (dt / m); break;
				case ForceMode.Acceleration: velocity += force * dt; break;
				case ForceMode.Impulse: velocity += force * (1f / m); break;
				default: velocity += force; break;
			}
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

		// Torque turns angular velocity as if the body's inertia were its mass.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			float dt = Time.fixedDeltaTime;
			float k = mode == ForceMode.Force ? dt / m : mode == ForceMode.Acceleration ? dt : mode == ForceMode.Impulse ? 1f / m : 1f;
			angularVelocity += torque * k;
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		// Linear fall-off to zero at radius (radius 0: full force everywhere); upwardsModifier lowers the centre.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 c = explosionPosition;
			c.y -= upwardsModifier;
			Vector3 d = transform.position - c;
			float dist = (transform.position - explosionPosition).magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			AddForce(d.magnitude > 1e-6f ? d.normalized * f : new Vector3(0f, f, 0f), mode);
		}
	}

	public class ConstantForce : Behaviour
	{
		/// <summary>
		/// Only a world-space force is modelled here, and Simulate ignores it unless the component
		/// is enabled. Unity's ConstantForce also has relativeForce, torque and relativeTorque.
		/// </summary>
		public Vector3 force { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
		/// <summary>
		/// Here material and sharedMaterial are the same object. In Unity, reading material hands
		/// back a copy of the material that belongs to this collider alone.
		/// </summary>
		public PhysicMaterial sharedMaterial { get { return material; } set { material = value; } }

		// The body this collider belongs to: one on its own object or the nearest parent.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public Bounds bounds { get { Vector3 a, b; WorldBox(out a, out b); return Physics.MakeBounds(a, b); } }

		internal virtual void WorldBox(out Vector3 min, out Vector3 max) { Physics.BoxOf(transform, Vector3.zero, new Vector3(1f, 1f, 1f), out min, out max); }
		internal bool Live { get { return this != null && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
		internal override void WorldBox(out Vector3 min, out Vector3 max) { Physics.BoxOf(transform, center, size, out min, out max); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			Vector3 c = transform.TransformPoint(center), e = new Vector3(r, r, r);
			min = c - e; max = c + e;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1; // 0 x, 1 y, 2 z
		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			float d = 2f * radius, h = Mathf.Max(height, d);
			Vector3 size = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
			Physics.BoxOf(transform, center, size, out min, out max);
		}
	}

	// Mesh bounds of sharedMesh, else of the object's renderer, else a unit cube.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		internal override void WorldBox(out Vector3 min, out Vector3 max)
		{
			Mesh mesh = sharedMesh;
			if (mesh == null)
			{
				Renderer r = GetComponent<Renderer>();
				if (r != null) { Bounds b = r.bounds; min = b.min; max = b.max; return; }
			}
			if (mesh != null) { Bounds mb = mesh.bounds; Physics.BoxOf(transform, mb.center, mb.size, out min, out max); }
			else base.WorldBox(out min, out max);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public const int DefaultRaycastLayers = -5;

		struct Contact { public Collider a, b; public bool trigger; }
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		internal static void ResetStatics()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			contacts.Clear();
		}

		internal static Bounds MakeBounds(Vector3 min, Vector3 max) { return new Bounds((min + max) * 0.5f, max - min); }

		// World axis-aligned box around a local box (centre, size) of a transform.
		internal static void BoxOf(Transform t, Vector3 c, Vector3 size, out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(new Vector3(c.x + ((i & 1) != 0 ? 0.5f : -0.5f) * size.x, c.y + ((i & 2) != 0 ? 0.5f : -0.5f) * size.y, c.z + ((i & 4) != 0 ? 0.5f : -0.5f) * size.z));
				min = Vector3.Min(min, p); max = Vector3.Max(max, p);
			}
		}

		static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) if (c.Live) list.Add(c);
			return list;
		}


		// One fixed step: move the free bodies, rest falling ones on solids, then send overlap messages.
		internal static void Simulate(float dt)
		{
			List<Collider> all = LiveColliders();
			Dictionary<Collider, Vector3[]> box = new Dictionary<Collider, Vector3[]>();
			Dictionary<Collider, Rigidbody> body = new Dictionary<Collider, Rigidbody>();
			foreach (Collider c in all) { Vector3 a, b; c.WorldBox(out a, out b); box[c] = new[] { a, b }; body[c] = c.attachedRigidbody; }
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (!rb.Free) continue;
				Vector3 v = rb.velocity, w = rb.angularVelocity;
				if (rb.useGravity) v += gravity * dt;
				ConstantForce cf = rb.GetComponent<ConstantForce>();
				if (cf != null && cf.enabled)
				{
					v += cf.force * (dt / rb.mass);
				}
				v = v * Mathf.Clamp01(1f - rb.drag * dt);
				w = w * Mathf.Clamp01(1f - rb.angularDrag * dt);
				RigidbodyConstraints k = rb.constraints;
				if ((k & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
				if ((k & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
				if ((k & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
				if ((k & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
				if ((k & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
				if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
				// Only a downward step is ever cut short, and only against the top face of a
				// solid. Sideways or upward motion passes straight through solids, whereas Unity's
				// solver pushes overlapping bodies apart.
				Vector3 step = v * dt;
				List<Collider> own = all.FindAll(c => body[c] == rb);
				// Resting: a falling body stops on the top of a solid collider that it was above before the step.
				if (step.y < 0f && rb.detectCollisions)
				{
					foreach (Collider c in own)
					{
						if (c.isTrigger) continue;
						Vector3 cmin = box[c][0], cmax = box[c][1];
						foreach (Collider o in all)
						{
							if (o.isTrigger || body[o] == rb) continue;
							Vector3 omin = box[o][0], omax = box[o][1];
							if (cmin.y < omax.y - 1e-4f || cmin.y + step.y > omax.y) continue;
							Vector3 nmin = cmin + step, nmax = cmax + step;
							if (nmin.x > omax.x || nmax.x < omin.x || nmin.z > omax.z || nmax.z < omin.z) continue;
							step.y = omax.y - cmin.y;
							// Only one material counts: the falling collider's own, else the other
							// collider's. Unity by default averages the bounciness of both
							// colliders.
							PhysicMaterial pm = c.material != null ? c.material : o.material;
							float bounce = pm != null ? pm.bounciness : 0f;
							v.y = -v.y * bounce;
							// Here a rebound slower than 0.1 is cancelled so the body rests. In
							// Unity the cut-off is Physics.bounceThreshold, which defaults to 2.
							if (v.y < 0.1f) v.y = 0f;
						}
					}
				}
				rb.velocity = v; rb.angularVelocity = w;
				rb.transform.position = rb.transform.position + step;
				float angle = w.magnitude * dt * Mathf.Rad2Deg;
				if (angle > 0f) rb.transform.rotation = Quaternion.AngleAxis(angle, w.normalized) * rb.transform.rotation;
				foreach (Collider c in own)
				{
					Vector3 a, b; c.WorldBox(out a, out b);
					Vector3[] s = box[c];
					s[0] = Vector3.Min(s[0], a); s[1] = Vector3.Max(s[1], b); // swept: start and end of the step
				}
			}
			// Overlaps of the swept boxes; a pair needs a body on one side (and a free body for a collision).
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			for (int i = 0; i < all.Count; i++)
			{
				Collider a = all[i]; Rigidbody ra = body[a];
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider b = all[j]; Rigidbody rb = body[b];
					if ((ra == null && rb == null) || ra == rb) continue;
					if ((ra != null && !ra.detectCollisions) || (rb != null && !rb.detectCollisions)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !(ra != null && !ra.isKinematic) && !(rb != null && !rb.isKinematic)) continue;
					if (!Overlap(box[a][0], box[a][1], box[b][0], box[b][1])) continue;
					now[Key(a, b)] = new Contact { a = a, b = b, trigger = trigger };
				}
			}
			Dictionary<long, Contact> before = contacts;
			contacts = now;
			foreach (KeyValuePair<long, Contact> p in now)
			{
				bool stay = before.ContainsKey(p.Key);
				Contact c = p.Value;
				if (c.trigger) Send(c.a, c.b, stay ? "OnTriggerStay" : "OnTriggerEnter", true);
				else if (!stay) Send(c.a, c.b, "OnCollisionEnter", false);
				else Send(c.a, c.b, "OnCollisionStay", false);
			}
			foreach (KeyValuePair<long, Contact> p in before)
			{
				Contact c = p.Value;
				if (now.ContainsKey(p.Key) || !c.a.Live || !c.b.Live) continue; // as Unity: no exit for a disabled, inactive or destroyed collider
				Send(c.a, c.b, c.trigger ? "OnTriggerExit" : "OnCollisionExit", c.trigger);
			}
		}

		static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y) { long t = x; x = y; y = t; }
			return (x << 32) ^ (y & 0xffffffffL);
		}

		static void Send(Collider a, Collider b, string msg, bool trigger)
		{
			SendTo(a, b, msg, trigger);
			if (a != null && b != null) SendTo(b, a, msg, trigger);
		}

		// To the collider's object and, if different, to its body's object.
		static void SendTo(Collider self, Collider other, string msg, bool trigger)
		{
			if (self == null || other == null) return;
			object arg = other;
			if (!trigger)
			{
				arg = new Collision { other = other };
			}
			GameObject go = self.gameObject;
			GameObject.Dispatch(go, msg, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != go && self != null) GameObject.Dispatch(body.gameObject, msg, arg);
		}

		// Slab test of a ray against a box; colliders that hold the origin are not hit (as in Unity).
		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 n)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; n = Vector3.zero; t = 0f;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Mathf.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tmin) { tmin = t1; axis = i; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0f || axis < 0) return false;
			t = tmin;
			float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
			n = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
			return true;
		}

		static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask)) continue;
				Vector3 a, b; c.WorldBox(out a, out b);
				float t; Vector3 n;
				if (!RayBox(origin, d, a, b, out t, out n) || t > maxDistance || (found && t >= hitInfo.distance)) continue;
				hitInfo = new RaycastHit { col = c, distance = t, point = origin + d * t, normal = n };
				found = true;
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		// Colliders whose box comes within radius of the position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask)) continue;
				Vector3 a, b; c.WorldBox(out a, out b);
				Vector3 q = Vector3.Min(Vector3.Max(position, a), b);
				if ((q - position).magnitude <= radius) hits.Add(c);
			}
			return hits.ToArray();
		}
	}
}
