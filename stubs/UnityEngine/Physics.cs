// Stand-in for the Unity engine: plain physics. A collider is an axis-aligned box around its object's position.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// In this stub a Rigidbody never turns, so freezeRotation changes nothing here; in Unity it
	/// stops the physics from rotating the body.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool freezeRotation;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse)
				force = force / mass;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration)
				force = force * Time.deltaTime;
			velocity = velocity + force;
		}

		// Pushes away from the explosion, less the farther off, nothing beyond the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > 0 && distance < explosionRadius)
				AddForce(away / distance * (explosionForce * (1 - distance / explosionRadius)));
		}
	}

	public class Collider : Component
	{
		/// <summary>
		/// Boxes here stay axis-aligned and ignore rotation and scale. Unity colliders turn and
		/// scale with their transform.
		/// </summary>
		public Vector3 size = new Vector3(1, 1, 1);

		internal Vector3 min { get { return transform.position - size / 2; } }
		internal Vector3 max { get { return transform.position + size / 2; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;

		public Transform transform { get { return collider.transform; } }
	}

	public class Collision
	{
		public Collider collider;

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float contact = 0.01f;

		// The nearest box on the ray, skipping a box that holds the origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			direction = direction / direction.magnitude;
			hitInfo = new RaycastHit { distance = distance };
			foreach (Collider box in World.current.Components<Collider>())
			{
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (direction[i] == 0)
					{
						if (origin[i] < box.min[i] || origin[i] > box.max[i])
							near = float.PositiveInfinity;
						continue;
					}
					float t1 = (box.min[i] - origin[i]) / direction[i], t2 = (box.max[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near <= hitInfo.distance)
					hitInfo = new RaycastHit { collider = box, distance = near };
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return World.current.Components<Collider>().Where(box =>
			{
				float squared = 0;
				for (int i = 0; i < 3; i++)
				{
					float gap = Math.Max(0, Math.Max(box.min[i] - position[i], position[i] - box.max[i]));
					squared += gap * gap;
				}
				return squared <= radius * radius;
			}).ToArray();
		}

		// Moves the bodies, pushes them out of the static boxes, then tells each touching pair with a body.
		internal static void Step(World world)
		{
			List<Collider> boxes = world.Components<Collider>().ToList();
			List<Collider> walls = boxes.Where(b => b.rigidbody == null).ToList();
			foreach (Rigidbody body in world.Components<Rigidbody>().ToList())
			{
				if (body.useGravity)
					body.velocity = body.velocity + gravity * Time.deltaTime;
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
				// This stub pushes a body out of static boxes only, so two rigidbodies pass
				// through each other. Unity separates them.
				Collider box = body.GetComponent<Collider>();
				if (box != null)
					foreach (Collider wall in walls)
						PushOut(body, box, wall);
			}
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					Collider a = boxes[i], b = boxes[j];
					if ((a.rigidbody == null && b.rigidbody == null) || !Enumerable.Range(0, 3).All(k => a.min[k] - contact <= b.max[k] && b.min[k] - contact <= a.max[k]))
						continue;
					touching.Add((a, b));
					// Only Enter and Stay are sent here. Unlike Unity, no OnCollisionExit comes
					// when a pair stops touching.
					string message = world.contacts.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
					world.Tell(a.gameObject, message, new Collision { collider = b });
					world.Tell(b.gameObject, message, new Collision { collider = a });
				}
			world.contacts = touching;
		}

		static void PushOut(Rigidbody body, Collider box, Collider wall)
		{
			float depth = float.MaxValue;
			int side = 0;
			for (int i = 0; i < 6; i++)
			{
				float d = i < 3 ? wall.max[i] - box.min[i] : box.max[i - 3] - wall.min[i - 3];
				if (d <= 0)
					return;
				if (d < depth)
				{
					depth = d;
					side = i;
				}
			}
			int axis = side % 3;
			float sign = side < 3 ? 1 : -1;
			Vector3 p = body.transform.position, v = body.velocity;
			p[axis] += sign * depth;
			if (v[axis] * sign < 0)
				v[axis] = 0;
			body.transform.position = p;
			body.velocity = v;
		}
	}
}
