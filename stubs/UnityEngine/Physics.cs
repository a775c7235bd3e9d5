// Stand-in for Unity's physics as far as src/ calls it: collider world bounds (axis-aligned),
// Physics.OverlapSphere and Raycast, rigidbodies moving by their velocity, and the trigger
// messages between overlapping colliders where one has a Rigidbody.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody
		{
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, transform.lossyScale); }
		internal bool Live { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			Vector3 world = Vector3.Scale(size, s);
			return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(world.x), Mathf.Abs(world.y), Mathf.Abs(world.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
		}
	}

	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		/// <summary>
		/// This moves by the whole motion through any collider and always returns None, while
		/// Unity's CharacterController stops or slides at colliders and reports the sides it hit.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			return CollisionFlags.None;
		}
		internal override Bounds WorldBounds()
		{
			return new Bounds(transform.position, new Vector3(radius * 2f, height, radius * 2f));
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders()
		{
			return PlayerLoop.Objects().SelectMany(go => go.components.OfType<Collider>()).Where(c => c.Live);
		}

		static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders().Where(c => InMask(c, layerMask) && (c.WorldBounds().ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders()) {
				if (!InMask(c, layerMask) || !c.WorldBounds().IntersectRay(ray, out float d) || d > maxDistance || d >= best) continue;
				best = d;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hitInfo.collider != null;
		}
		/// <summary>
		/// A mask of -1 hits every layer here, while Unity's default Raycast mask leaves out the
		/// Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.MaxValue, -1); }

		internal static void ResetContacts() { contacts.Clear(); }

		/// <summary>Moves rigidbodies by their velocity, then sends the trigger messages.</summary>
		internal static void SendTriggers()
		{
			foreach (Rigidbody r in PlayerLoop.Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody>()).ToList())
				if (!r.isKinematic && r.velocity != Vector3.zero) r.transform.position += r.velocity * Time.deltaTime;

			List<Collider> all = Colliders().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
					if (a.gameObject == b.gameObject || !a.WorldBounds().Intersects(b.WorldBounds())) continue;
					now.Add((a, b));
				}
			foreach (var p in now) {
				string message = contacts.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
				Send(p.Item1, p.Item2, message);
			}
			foreach (var p in contacts)
				if (!now.Contains(p) && p.Item1 != null && p.Item2 != null) Send(p.Item1, p.Item2, "OnTriggerExit");
			contacts = now;
		}

		static void Send(Collider a, Collider b, string message)
		{
			foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (mb.isActiveAndEnabled && b.Live) PlayerLoop.CallMessage(mb, message, b);
			foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (mb.isActiveAndEnabled && a.Live) PlayerLoop.CallMessage(mb, message, a);
		}
	}
}
