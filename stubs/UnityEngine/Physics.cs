// Stand-in for the Unity engine's physics (plain): a rigidbody is a point at its transform's
// position; enabled box colliders, turned with their transforms, are the world it moves in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = new Vector3(1, 1, 1);

		internal Vector3 ToLocal(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - Center);
		internal Vector3 Center => transform.position + transform.rotation * center;
	}

	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }

	public struct SoftJointLimit { public float limit; }
	public struct SoftJointLimitSpring { public float spring, damper; }

	public class CharacterJoint : Component
	{
		/// <summary>
		/// The joint only holds its settings: no step reads them, so connected bodies move apart
		/// freely, where Unity holds them together within the limits.
		/// </summary>
		public Rigidbody connectedBody;
		public Vector3 axis;
		public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;
		public SoftJointLimitSpring twistLimitSpring;
		public bool enableCollision;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool isKinematic, freezeRotation;
		Vector3 force;
		HashSet<Collider> contacts = new HashSet<Collider>();

		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void AddForce(Vector3 f) { force += f; }
		public void MoveRotation(Quaternion q) { transform.rotation = q; }

		internal void Step(float dt, BoxCollider[] boxes)
		{
			if (isKinematic) { force = Vector3.zero; return; }
			velocity += (Physics.gravity + force / mass) * dt;
			force = Vector3.zero;
			velocity *= Math.Max(0f, 1f - drag * dt);
			transform.position += velocity * dt;
			var touching = new HashSet<Collider>();
			foreach (BoxCollider box in boxes)
			{
				if (box.transform.root == transform.root) continue;
				Vector3 local = box.ToLocal(transform.position), half = box.size / 2;
				int axis = -1;
				float least = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float depth = half[i] - Math.Abs(local[i]);
					if (depth < 0) { axis = -1; break; }
					if (depth < least) { least = depth; axis = i; }
				}
				if (axis < 0) continue;
				Vector3 normalLocal = Vector3.zero;
				normalLocal[axis] = Mathf.Sign(local[axis]);
				local[axis] = normalLocal[axis] * half[axis];
				Vector3 normal = box.transform.rotation * normalLocal;
				transform.position = box.Center + box.transform.rotation * local;
				float into = Vector3.Dot(velocity, normal);
				if (into < 0) velocity -= normal * into;
				touching.Add(box);
			}
			var before = contacts;
			contacts = touching;
			// Only Enter and Stay are sent; a box that stops touching gets no OnCollisionExit,
			// which Unity sends.
			foreach (Collider c in touching)
				foreach (MonoBehaviour m in gameObject.GetComponents<MonoBehaviour>())
					m.Send(before.Contains(c) ? "OnCollisionStay" : "OnCollisionEnter", new Collision(c));
		}
	}

	public class Collision
	{
		public readonly Collider collider;
		public Collision(Collider c) { collider = c; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static BoxCollider[] Boxes() => Engine.objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<BoxCollider>()).Where(b => b.enabled).ToArray();

		internal static void Step(float dt)
		{
			BoxCollider[] boxes = Boxes();
			foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()).ToArray())
				if (body) body.Step(dt, boxes);
		}

		/// <summary>The nearest enabled box that the ray enters within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			float best = maxDistance;
			foreach (BoxCollider box in Boxes())
			{
				// direction is not normalized: with length 2, a box face 10 units ahead gives
				// distance 5 and is weighed against maxDistance as 5; Unity measures in world
				// units.
				Vector3 o = box.ToLocal(origin), d = Quaternion.Inverse(box.transform.rotation) * direction, half = box.size / 2;
				float near = float.MinValue, far = float.MaxValue;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-7f)
					{
						if (Math.Abs(o[i]) > half[i]) far = float.MinValue;
						continue;
					}
					float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near > 0 && near <= best)
				{
					best = near;
					hit = new RaycastHit { point = origin + direction * near, distance = near, collider = box };
				}
			}
			return hit.collider != null;
		}
	}
}
