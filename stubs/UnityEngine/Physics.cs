// Stand-in for the Unity engine: axis-aligned colliders, triggers, raycasts and rigidbodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.prefab; } }
		internal abstract Vector3 Min { get; }
		internal abstract Vector3 Max { get; }
		internal abstract bool Hit(Ray ray, out float distance);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box ignores the transform's rotation and scale, staying axis-aligned at its unscaled
		/// size; Unity's box turns and scales with the object.
		/// </summary>
		internal override Vector3 Min { get { return transform.position + center - size / 2f; } }
		internal override Vector3 Max { get { return transform.position + center + size / 2f; } }

		internal override bool Hit(Ray ray, out float distance)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						near = float.PositiveInfinity;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0f;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 Center { get { return transform.position + center; } }
		internal override Vector3 Min { get { return Center - Vector3.one * radius; } }
		internal override Vector3 Max { get { return Center + Vector3.one * radius; } }

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 m = ray.origin - Center;
			float b = m.x * ray.direction.x + m.y * ray.direction.y + m.z * ray.direction.z;
			float c = m.sqrMagnitude - radius * radius;
			float disc = b * b - c;
			distance = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
			return c > 0f && disc >= 0f && distance >= 0f;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		internal Vector3 velocity;

		/// <summary>An impulse on a body of unit mass changes its velocity by the force.</summary>
		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			// The mode is ignored, so each mode acts as an impulse on unit mass; Unity scales
			// Force and Acceleration by the fixed step.
			velocity = velocity + new Vector3(x, y, z);
		}
	}

	public static class Physics
	{
		private static readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask = ~0)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (Collider c in Colliders())
			{
				float d;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(ray, out d) && d <= best)
				{
					best = d;
					hitInfo.collider = c;
					hitInfo.distance = d;
					hitInfo.point = ray.origin + ray.direction * d;
				}
			}
			return hitInfo.collider != null;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask = ~0)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		private static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.Objects)
				foreach (Component c in go.components)
					if (c is Collider && ((Collider)c).Live)
						list.Add((Collider)c);
			return list;
		}

		private static bool Overlap(Collider a, Collider b)
		{
			SphereCollider s = a as SphereCollider ?? b as SphereCollider;
			if (s != null)
			{
				Collider other = ReferenceEquals(s, a) ? b : a;
				SphereCollider otherSphere = other as SphereCollider;
				Vector3 c = s.Center, lo = other.Min, hi = other.Max;
				Vector3 closest = otherSphere != null ? otherSphere.Center
				                  : new Vector3(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y), Mathf.Clamp(c.z, lo.z, hi.z));
				float reach = s.radius + (otherSphere != null ? otherSphere.radius : 0f);
				return (closest - c).sqrMagnitude <= reach * reach;
			}
			Vector3 aLo = a.Min, aHi = a.Max, bLo = b.Min, bHi = b.Max;
			return aLo.x <= bHi.x && bLo.x <= aHi.x && aLo.y <= bHi.y && bLo.y <= aHi.y && aLo.z <= bHi.z && bLo.z <= aHi.z;
		}

		/// <summary>
		/// One fixed step: free bodies move with their velocity, then overlapping colliders where
		/// one is a trigger get OnTriggerEnter once and OnTriggerStay after that.
		/// </summary>
		internal static void Step()
		{
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body != null && !body.isKinematic && go.activeInHierarchy)
					go.transform.position = go.transform.position + body.velocity * Time.fixedDeltaTime;
			}
			List<Collider> colliders = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// No Rigidbody is needed for a trigger event, and no OnTriggerExit is sent
					// when a pair stops touching; Unity needs a body on one side and sends the
					// exit.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.Live || !b.Live || !Overlap(a, b))
						continue;
					(Collider, Collider) pair = (a, b);
					now.Add(pair);
					string message = _touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
					a.gameObject.SendMessage(message, b);
					b.gameObject.SendMessage(message, a);
				}
			}
			_touching.Clear();
			_touching.UnionWith(now);
		}
	}
}
