// Stand-in for the Unity engine (UnityEngine.Physics, Rigidbody, ForceMode, RaycastHit, Collision): plain physics.
// Bodies move by their velocity; overlapping colliders get trigger or collision messages. The one collision response:
// a moving body's solid (non-trigger) colliders do not step into a solid collider with no body (a wall, a barrier, a
// shut door), and touch it instead.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		// Mass 1; Force and Acceleration act over one physics step.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force *= Time.fixedDeltaTime;
			velocity += force;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public class Collision
	{
		readonly Collider m_Collider;

		internal Collision(Collider other) { m_Collider = other; }

		public Collider collider { get { return m_Collider; } }
		public GameObject gameObject { get { return m_Collider.gameObject; } }
		public Transform transform { get { return m_Collider.transform; } }
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Touching pairs (lower id first) and whether each is a trigger contact.
		static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();
		static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

		static (Collider, Collider) Pair(Collider a, Collider b)
		{
			return ReferenceEquals(a, null) || ReferenceEquals(b, null) || a.id < b.id ? (a, b) : (b, a);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignored.Add(Pair(collider1, collider2));
			else ignored.Remove(Pair(collider1, collider2));
		}

		// The project's layer collision matrix: pairs of layers that never touch.
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			(int, int) pair = layer1 < layer2 ? (layer1, layer2) : (layer2, layer1);
			if (ignore) ignoredLayers.Add(pair);
			else ignoredLayers.Remove(pair);
		}

		static bool LayersIgnored(Collider a, Collider b)
		{
			int x = a.gameObject.layer, y = b.gameObject.layer;
			return ignoredLayers.Contains(x < y ? (x, y) : (y, x));
		}

		static bool Takes(Component c)
		{
			return !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.isPlaceholder && !c.gameObject.IsAsset;
		}

		// Colliders in the physics world (enabled, on active scene objects) with their world shapes and
		// bodies, remade after any change.
		static int worldVersion = -1;
		static readonly List<Collider> cols = new List<Collider>();
		static readonly List<Shape> shapes = new List<Shape>();
		static readonly List<Rigidbody> attached = new List<Rigidbody>();

		static void UpdateWorld()
		{
			if (worldVersion == Shape.version) return;
			cols.Clear();
			shapes.Clear();
			attached.Clear();
			foreach (Collider c in Engine.colliders)
			{
				if (!c.enabled || !Takes(c)) continue;
				cols.Add(c);
				shapes.Add(c.WorldShape());
				attached.Add(c.attachedRigidbody);
			}
			worldVersion = Shape.version;
		}

		// Whether raycasts and linecasts hit triggers (a project setting; Unity's default is true).
		public static bool queriesHitTriggers { get; set; } = true;

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance);
		}

		// The nearest collider (triggers too, as queriesHitTriggers says; none on layer 2, "Ignore Raycast") the ray
		// enters within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit();
			if (direction.sqrMagnitude == 0f) return false;
			Vector3 dir = direction.normalized;
			bool any = false;
			UpdateWorld();
			for (int i = 0; i < cols.Count; i++)
			{
				Collider c = cols[i];
				if ((c.isTrigger && !queriesHitTriggers) || c.gameObject.layer == 2) continue;
				Shape s = shapes[i];
				float d;
				if (!s.Raycast(origin, dir, any ? hitInfo.distance : maxDistance, out d)) continue;
				Vector3 point = origin + dir * d;
				hitInfo = new RaycastHit { point = point, normal = s.Normal(point), distance = d, collider = c };
				any = true;
			}
			return any;
		}

		public static bool Linecast(Vector3 start, Vector3 end)
		{
			return Raycast(start, end - start, (end - start).magnitude);
		}

		// One physics step: move the bodies, then send Enter/Stay/Exit for pairs that touch. A pair needs a
		// Rigidbody on one side (on the object or a parent); a trigger on either side makes it a trigger
		// contact, otherwise it is a collision and needs a non-kinematic body.
		internal static void Simulate(float dt)
		{
			// The solid colliders: the walls (no body), and each body's own.
			UpdateWorld();
			List<int> walls = new List<int>();
			Dictionary<Rigidbody, List<int>> solids = new Dictionary<Rigidbody, List<int>>();
			for (int i = 0; i < cols.Count; i++)
			{
				if (cols[i].isTrigger) continue;
				if (attached[i] == null) walls.Add(i);
				else if (solids.ContainsKey(attached[i])) solids[attached[i]].Add(i);
				else solids[attached[i]] = new List<int> { i };
			}
			Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
			foreach (Rigidbody rb in Engine.bodies)
			{
				if (rb.isKinematic || !Takes(rb)) continue;
				if (rb.useGravity) rb.velocity += gravity * dt;
				if (rb.velocity.sqrMagnitude == 0f) continue;
				List<int> own;
				if (walls.Count > 0 && solids.TryGetValue(rb, out own)) Move(rb, rb.velocity * dt, own, walls, now);
				else rb.transform.position += rb.velocity * dt;
			}

			UpdateWorld();
			int n = cols.Count;
			List<Rigidbody> bodies = attached;
			for (int i = 0; i < n; i++)
			{
				if (bodies[i] == null) continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (bodies[j] != null && j < i) || bodies[j] == bodies[i]) continue;
					if (cols[i].gameObject == cols[j].gameObject) continue;
					(Collider, Collider) pair = Pair(cols[i], cols[j]);
					if (ignored.Contains(pair) || LayersIgnored(cols[i], cols[j]) || !shapes[i].BoundsOverlap(shapes[j]) || !shapes[i].Overlaps(shapes[j])) continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					bool dynamic = !bodies[i].isKinematic || (bodies[j] != null && !bodies[j].isKinematic);
					if (trigger || dynamic) now[pair] = trigger;
				}
			}

			Dictionary<(Collider, Collider), bool> before = contacts;
			contacts = now;
			foreach (KeyValuePair<(Collider, Collider), bool> p in now)
				Notify(p.Key, p.Value, before.ContainsKey(p.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<(Collider, Collider), bool> p in before)
				if (!now.ContainsKey(p.Key) && p.Key.Item1.enabled && Takes(p.Key.Item1) && p.Key.Item2.enabled && Takes(p.Key.Item2))
					Notify(p.Key, p.Value, "Exit");
		}

		// The step is taken whole, or else along each axis that keeps the body's solid colliders out of the walls they
		// are clear of, so that it slides along them; a wall it is stopped at is touched (a collision contact).
		static void Move(Rigidbody rb, Vector3 step, List<int> own, List<int> walls, Dictionary<(Collider, Collider), bool> touched)
		{
			if (!Enters(own, step, walls, touched))
			{
				rb.transform.position += step;
				return;
			}
			Vector3 moved = Vector3.zero;
			for (int k = 0; k < 3; k++)
			{
				Vector3 axis = Vector3.zero;
				axis[k] = step[k];
				if (axis[k] != 0f && !Enters(own, moved + axis, walls, touched)) moved = moved + axis;
			}
			rb.transform.position += moved;
		}

		static bool Enters(List<int> own, Vector3 step, List<int> walls, Dictionary<(Collider, Collider), bool> touched)
		{
			bool enters = false;
			foreach (int i in own)
			{
				Shape then = shapes[i].Moved(step);
				foreach (int w in walls)
				{
					(Collider, Collider) pair = Pair(cols[i], cols[w]);
					if (ignored.Contains(pair) || LayersIgnored(cols[i], cols[w]) || !then.BoundsOverlap(shapes[w]) || !then.Overlaps(shapes[w])) continue;
					if (shapes[i].BoundsOverlap(shapes[w]) && shapes[i].Overlaps(shapes[w])) continue;
					touched[pair] = false;
					enters = true;
				}
			}
			return enters;
		}

		static void Notify((Collider, Collider) pair, bool trigger, string phase)
		{
			Deliver(pair.Item1, pair.Item2, trigger, phase);
			Deliver(pair.Item2, pair.Item1, trigger, phase);
		}

		// To the scripts (enabled or not, as in Unity) on the collider's object and on its body's object.
		static void Deliver(Collider self, Collider other, bool trigger, string phase)
		{
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			object arg = trigger ? (object)other : new Collision(other);
			Rigidbody body = self.attachedRigidbody;
			GameObject[] targets = body == null || body.gameObject == self.gameObject
				? new[] { self.gameObject } : new[] { self.gameObject, body.gameObject };
			foreach (GameObject go in targets)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) Messages.Send(c, message, arg);
			}
		}

		// Drops the collider's contacts without exit messages.
		internal static void Forget(Collider c)
		{
			List<(Collider, Collider)> gone = new List<(Collider, Collider)>();
			foreach ((Collider, Collider) pair in contacts.Keys)
				if (ReferenceEquals(pair.Item1, c) || ReferenceEquals(pair.Item2, c)) gone.Add(pair);
			foreach ((Collider, Collider) pair in gone) contacts.Remove(pair);
		}

		internal static void Clear()
		{
			contacts.Clear();
			ignored.Clear();
			ignoredLayers.Clear();
			queriesHitTriggers = true;
			worldVersion = -1;
		}
	}
}
