// Stand-in for Unity's physics, kept plain: the ground is y = 0, colliders are axis-aligned boxes
// (rotation and scale left out), a CharacterController moves axis by axis and is stopped by the
// ground and by solid boxes, triggers send OnTriggerEnter, and Raycast hits the nearest box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	struct Box
	{
		internal Vector3 min, max;
		internal Box(Vector3 center, Vector3 half) { min = center - half; max = center + half; }
		internal bool Overlaps(Box o, int skipAxis = -1)
		{
			for (int a = 0; a < 3; a++)
				if (a != skipAxis && !(min[a] < o.max[a] && max[a] > o.min[a])) return false;
			return true;
		}
		internal bool Contains(Vector3 p) { return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal bool Active { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
		internal static List<BoxCollider> All(Func<BoxCollider, bool> which) { return Engine.components.OfType<BoxCollider>().Where(c => c.Active && which(c)).ToList(); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal Box box { get { return new Box(transform.position + center, size / 2); } }
	}

	public class CharacterController : Collider
	{
		const float Contact = 1e-4f;
		public float height = 2, radius = 0.5f;
		public Vector3 center;
		readonly HashSet<Collider> touching = new HashSet<Collider>();
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		Box BoxAt(Vector3 p) { return new Box(p + center, new Vector3(radius, Math.Max(height / 2, radius), radius)); }

		/// <summary>
		/// Moves axis by axis; a move into the ground or into a solid box is cut at the contact (a box
		/// it already stands in does not hold it). isGrounded says a downward move was cut.
		/// </summary>
		public void Move(Vector3 motion)
		{
			Vector3 start = transform.position, p = start;
			bool grounded = false;
			List<Box> solids = Collider.All(c => !c.isTrigger).Select(c => c.box).ToList();
			for (int axis = 0; axis < 3; axis++)
			{
				float d = motion[axis];
				Box me = BoxAt(p);
				if (axis == 1 && d < 0 && me.min.y + d < 0) { d = Math.Min(0, Math.Max(d, -me.min.y)); grounded = true; }
				foreach (Box s in solids)
				{
					if (!me.Overlaps(s, axis)) continue;
					if (d > 0 && me.max[axis] <= s.min[axis] + Contact && me.max[axis] + d > s.min[axis]) d = Math.Max(0, s.min[axis] - me.max[axis]);
					else if (d < 0 && me.min[axis] >= s.max[axis] - Contact && me.min[axis] + d < s.max[axis]) { d = Math.Min(0, s.max[axis] - me.min[axis]); grounded |= axis == 1; }
				}
				p[axis] += d;
			}
			transform.position = p;
			velocity = (p - start) / 0.02f;
			isGrounded = grounded;
			Box now = BoxAt(p);
			touching.RemoveWhere(c => !c.Active);
			foreach (BoxCollider t in Collider.All(c => c.isTrigger))
				if (!now.Overlaps(t.box)) touching.Remove(t);
				else if (touching.Add(t))
					foreach (Component c in gameObject.components.ToArray())
						if (c is MonoBehaviour) Engine.Send(c, "OnTriggerEnter", t);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Transform transform;
		public Collider collider;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>The nearest active box within the distance, triggers included, leaving out one that holds the origin.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (BoxCollider c in Collider.All(c => !c.box.Contains(ray.origin)))
			{
				Box b = c.box;
				float near = 0, far = best;
				for (int a = 0; a < 3 && near <= far; a++)
				{
					if (Math.Abs(ray.direction[a]) < 1e-8f)
					{
						if (ray.origin[a] < b.min[a] || ray.origin[a] > b.max[a]) far = -1;
						continue;
					}
					float t1 = (b.min[a] - ray.origin[a]) / ray.direction[a], t2 = (b.max[a] - ray.origin[a]) / ray.direction[a];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near > far) continue;
				best = near;
				found = true;
				hit = new RaycastHit { transform = c.transform, collider = c, distance = near };
			}
			return found;
		}
	}
}
