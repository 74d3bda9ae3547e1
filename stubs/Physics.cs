// Stand-in for Unity's physics: box colliders sized by the object's scale, a character controller, a
// rigidbody that only moves by its velocity, and ray casts against the boxes; no forces or collisions.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		internal Vector3 Min
		{
			get { return transform.position - Half; }
		}

		internal Vector3 Max
		{
			get { return transform.position + Half; }
		}

		private Vector3 Half
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
			}
		}

		internal bool Overlaps(Collider other)
		{
			Vector3 min = Min, max = Max, otherMin = other.Min, otherMax = other.Max;
			for (int i = 0; i < 3; i++)
			{
				if (max[i] < otherMin[i] || otherMax[i] < min[i])
				{
					return false;
				}
			}
			return true;
		}

		// The distance at which the ray enters the box, or -1 where it misses or starts inside it.
		internal float Enter(Vector3 origin, Vector3 direction)
		{
			Vector3 min = Min, max = Max;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(direction[i]) < 1E-07f)
				{
					if (origin[i] < min[i] || origin[i] > max[i])
					{
						return -1f;
					}
					continue;
				}
				float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near > 0f && near <= far ? near : -1f;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class CharacterController : Collider
	{
		public Vector3 velocity { get; private set; }

		public void Move(Vector3 motion)
		{
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
		}
	}

	public class Rigidbody : Component
	{
		internal Vector3 _velocity;

		// One physics step of a unit mass.
		public void AddForce(Vector3 force)
		{
			_velocity += force * EngineHost.Step;
		}
	}

	public struct RaycastHit
	{
		public Transform transform;

		public Collider collider;
	}

	public struct Ray
	{
	}

	public static class Physics
	{
		// The nearest non-trigger box the ray enters; boxes that hold the origin are skipped.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			float nearest = float.PositiveInfinity;
			foreach (Collider collider in EngineHost.Colliders().Where(c => !c.isTrigger))
			{
				float distance = collider.Enter(origin, direction);
				if (distance >= 0f && distance < nearest)
				{
					nearest = distance;
					hitInfo.collider = collider;
					hitInfo.transform = collider.transform;
				}
			}
			return (object)hitInfo.collider != null;
		}
	}
}
