// Stand-in for Unity's physics and navigation: colliders as boxes and spheres, raycasts, trigger
// messages, CharacterController, Rigidbody and NavMeshAgent that move their transforms with no
// collision response. Not Unity: a plain replacement written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		internal override bool IsEnabled { get { return enabled; } }

		/// <summary>The shape in local space: a box (center, size) or, for IsSphere, a sphere.</summary>
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal virtual float Radius { get { return 0; } }
		internal virtual bool IsSphere { get { return false; } }

		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}

		public Bounds bounds
		{
			get
			{
				if (IsSphere) return new Bounds(transform.TransformPoint(LocalCenter), Vector3.one * WorldRadius * 2);
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = min * -1;
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = LocalCenter + Vector3.Scale(LocalSize / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 w = transform.TransformPoint(c);
					min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
					max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}

		/// <summary>Distance along the ray to the surface; no hit when the ray starts inside.</summary>
		internal bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			distance = 0; normal = Vector3.zero;
			if (IsSphere)
			{
				Vector3 c = transform.TransformPoint(LocalCenter), oc = ray.origin - c;
				float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = Vector3.Dot(oc, oc) - r * r;
				if (q <= 0 || b > 0 || b * b - q < 0) return false;
				distance = -b - Mathf.Sqrt(b * b - q);
				normal = (ray.GetPoint(distance) - c).normalized;
				return true;
			}
			Vector3 o = transform.InverseTransformPoint(ray.origin) - LocalCenter, d = transform.InverseTransformVector(ray.direction);
			Vector3 h = LocalSize / 2;
			float tmin = float.MinValue, tmax = float.MaxValue;
			int axis = -1;
			for (int a = 0; a < 3; a++)
			{
				float oa = a == 0 ? o.x : a == 1 ? o.y : o.z, da = a == 0 ? d.x : a == 1 ? d.y : d.z, ha = a == 0 ? h.x : a == 1 ? h.y : h.z;
				if (Mathf.Abs(da) < 1e-9f) { if (oa < -ha || oa > ha) return false; continue; }
				float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				if (t1 > tmin) { tmin = t1; axis = a; }
				tmax = Mathf.Min(tmax, t2);
			}
			if (tmin > tmax || tmin < 0 || axis < 0) return false;
			float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0 ? -1 : 1;
			normal = (transform.rotation * new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0)).normalized;
			distance = tmin;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter { get { return center; } }
		internal override float Radius { get { return radius; } }
		internal override bool IsSphere { get { return true; } }
	}

	/// <summary>Taken as a sphere of its radius.</summary>
	public class CapsuleCollider : SphereCollider
	{
		/// <summary>
		/// No test here reads height, unlike Unity, where the capsule stretches along its axis.
		/// </summary>
		public float height = 2f;
	}

	public class CharacterController : CapsuleCollider
	{
		/// <summary>
		/// Moves by the whole motion with no collision and returns nothing, unlike Unity, which
		/// slides along colliders and returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion) { if (enabled && gameObject.activeInHierarchy) transform.position += motion; }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public bool useGravity = true;

		/// <summary>
		/// Every mode but Impulse is scaled by fixedDeltaTime and divided by mass, unlike Unity,
		/// where Acceleration ignores mass and VelocityChange ignores both: VelocityChange (0, 5,
		/// 0) on mass 2 with a 0.02 step adds 0.05 here but 5 in Unity.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.Impulse ? force / mass : force * Time.fixedDeltaTime / mass; }

		internal void Step()
		{
			if (useGravity) velocity += Vector3.up * (-9.81f * Time.fixedDeltaTime);
			transform.position += velocity * Time.fixedDeltaTime;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<int> ignoredLayers = new HashSet<int>();

		/// <summary>The project's layer matrix: pairs of layers whose colliders never meet.</summary>
		public static void IgnoreLayerCollision(int a, int b) { ignoredLayers.Add(a * 32 + b); ignoredLayers.Add(b * 32 + a); }

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.MaxValue); }
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float d; Vector3 n;
			foreach (Collider c in Colliders())
				if (!c.isTrigger && c.Intersect(ray, out d, out n) && d <= maxDistance)
					hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c });
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.MaxValue); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in RaycastAll(ray, maxDistance))
				if (!any || h.distance < hit.distance) { hit = h; any = true; }
			return any;
		}

		/// <summary>One fixed step: rigidbodies move, trigger pairs that start or stop overlapping get their messages.</summary>
		internal static void Step()
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy) foreach (Component c in go.components) if (c is Rigidbody) ((Rigidbody)c).Step();

			List<Collider> all = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			// Pairs need no Rigidbody, overlap is tested on axis-aligned bounds, and no
			// OnTriggerStay is sent, unlike Unity, which needs a Rigidbody on one side and sends
			// OnTriggerStay each step.
			foreach (Collider t in all)
				if (t.isTrigger)
					foreach (Collider c in all)
						if (!c.isTrigger && c.gameObject != t.gameObject && !ignoredLayers.Contains(t.gameObject.layer * 32 + c.gameObject.layer) && t.bounds.Intersects(c.bounds))
							now.Add(new KeyValuePair<Collider, Collider>(t, c));
			foreach (KeyValuePair<Collider, Collider> p in now) if (!touching.Contains(p)) Tell(p, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in touching)
				if (!now.Contains(p) && !p.Key.destroyed && !p.Value.destroyed && all.Contains(p.Key) && all.Contains(p.Value)) Tell(p, "OnTriggerExit");
			touching = now;
		}

		static void Tell(KeyValuePair<Collider, Collider> p, string message)
		{
			foreach (Component c in p.Key.gameObject.components.ToArray()) Engine.Send(c, message, p.Value);
			foreach (Component c in p.Value.gameObject.components.ToArray()) Engine.Send(c, message, p.Key);
		}
	}

	/// <summary>Moves its transform straight to the destination at its speed, on the ground plane.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, radius = 0.5f, stoppingDistance;
		Vector3 destination;
		bool hasPath, stopped;

		public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
		public void Stop() { stopped = true; }
		public void Resume() { stopped = false; }

		internal void Tick()
		{
			if (!hasPath || stopped) return;
			Vector3 d = destination - transform.position;
			d.y = 0;
			float step = speed * Time.deltaTime;
			if (d.magnitude <= Mathf.Max(step, stoppingDistance)) { transform.position += d; hasPath = false; return; }
			transform.rotation = Quaternion.LookRotation(d);
			transform.position += d.normalized * step;
		}
	}
}
