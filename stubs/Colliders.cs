// Stand-in for the Unity engine (UnityEngine.Collider, SphereCollider, BoxCollider, CapsuleCollider): world-space shapes
// for the plain physics in Physics.cs.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool m_Enabled = true;

		// Disabling drops the collider's contacts (no exit message), so enabling it again enters anew.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				m_Enabled = value;
				Shape.version++;
				if (!value) Physics.Forget(this);
			}
		}

		public bool isTrigger { get; set; }

		internal abstract Shape WorldShape();

		// The Rigidbody on this object or the nearest parent.
		internal Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal float MaxScale(params float[] axes)
		{
			float m = 0f;
			foreach (float a in axes) m = Math.Max(m, Math.Abs(a));
			return m;
		}
	}

	public class SphereCollider : Collider
	{
		float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; Shape.version++; } }

		internal override Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.position;
			return Shape.Capsule(c, c, radius * MaxScale(s.x, s.y, s.z));
		}
	}

	// Along the local Y axis (Unity's default direction).
	public class CapsuleCollider : Collider
	{
		float m_Radius = 0.5f, m_Height = 2f;
		Vector3 m_Center;

		public float radius { get { return m_Radius; } set { m_Radius = value; Shape.version++; } }
		public float height { get { return m_Height; } set { m_Height = value; Shape.version++; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; Shape.version++; } }

		internal override Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * MaxScale(s.x, s.z);
			float half = Math.Max(0f, height * Math.Abs(s.y) / 2f - r);
			Vector3 c = transform.TransformPoint(center);
			Vector3 axis = transform.rotation * Vector3.up * half;
			return Shape.Capsule(c - axis, c + axis, r);
		}
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Size = Vector3.one;

		public Vector3 size { get { return m_Size; } set { m_Size = value; Shape.version++; } }

		internal override Shape WorldShape()
		{
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f;
			return Shape.Box(transform.position, transform.rotation, half);
		}
	}

	// A convex solid in world space: a capsule (segment a-b grown by r; a sphere when a == b) or an oriented box.
	sealed class Shape
	{
		internal static int version;  // bumped by any change of a transform, collider or active state: shapes are remade

		bool isBox;
		Vector3 a, b;
		float r;
		Vector3 center, half;
		Vector3[] axes;
		internal Vector3 min, max;  // bounds

		internal static Shape Capsule(Vector3 a, Vector3 b, float r)
		{
			Vector3 e = new Vector3(r, r, r);
			return new Shape { a = a, b = b, r = r, min = Min(a, b) - e, max = Max(a, b) + e };
		}

		internal static Shape Box(Vector3 center, Quaternion rotation, Vector3 half)
		{
			Vector3[] axes = { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward };
			Vector3 e = Vector3.zero;
			for (int i = 0; i < 3; i++)
				e += new Vector3(Math.Abs(axes[i].x), Math.Abs(axes[i].y), Math.Abs(axes[i].z)) * half[i];
			return new Shape { isBox = true, center = center, half = half, axes = axes, min = center - e, max = center + e };
		}

		// The same solid moved by step.
		internal Shape Moved(Vector3 step)
		{
			Shape s = (Shape)MemberwiseClone();
			s.a += step;
			s.b += step;
			s.center += step;
			s.min += step;
			s.max += step;
			return s;
		}

		static Vector3 Min(Vector3 p, Vector3 q) { return new Vector3(Math.Min(p.x, q.x), Math.Min(p.y, q.y), Math.Min(p.z, q.z)); }
		static Vector3 Max(Vector3 p, Vector3 q) { return new Vector3(Math.Max(p.x, q.x), Math.Max(p.y, q.y), Math.Max(p.z, q.z)); }

		internal bool BoundsOverlap(Shape o)
		{
			return min.x <= o.max.x && o.min.x <= max.x && min.y <= o.max.y && o.min.y <= max.y && min.z <= o.max.z && o.min.z <= max.z;
		}

		static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float len = Vector3.Dot(ab, ab);
			float t = len == 0f ? 0f : Math.Max(0f, Math.Min(1f, Vector3.Dot(p - a, ab) / len));
			return a + ab * t;
		}

		// The point of the solid nearest to p (p itself inside).
		internal Vector3 Closest(Vector3 p)
		{
			if (!isBox)
			{
				Vector3 s = OnSegment(a, b, p);
				Vector3 d = p - s;
				float m = d.magnitude;
				return m <= r ? p : s + d * (r / m);
			}
			Vector3 q = center;
			for (int i = 0; i < 3; i++)
			{
				float k = Vector3.Dot(p - center, axes[i]);
				q += axes[i] * Math.Max(-half[i], Math.Min(half[i], k));
			}
			return q;
		}

		internal float Distance(Vector3 p) { return (p - Closest(p)).magnitude; }

		// Outward normal at a point on the surface.
		internal Vector3 Normal(Vector3 p)
		{
			if (!isBox) return (p - OnSegment(a, b, p)).normalized;
			int best = 0;
			float bestRatio = -1f, sign = 1f;
			for (int i = 0; i < 3; i++)
			{
				float k = Vector3.Dot(p - center, axes[i]);
				float ratio = half[i] == 0f ? 0f : Math.Abs(k) / half[i];
				if (ratio > bestRatio) { bestRatio = ratio; best = i; sign = k < 0f ? -1f : 1f; }
			}
			return axes[best] * sign;
		}

		internal bool Overlaps(Shape o)
		{
			if (!isBox && !o.isBox) return SegmentDistance(a, b, o.a, o.b) <= r + o.r;
			if (!o.isBox) return MinAlong(this, o.a, o.b) <= o.r;
			if (!isBox) return MinAlong(o, a, b) <= r;
			return BoxesOverlap(this, o);
		}

		// Least distance between segments p1-q1 and p2-q2.
		static float SegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, w = p1 - p2;
			float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, w);
			float s, t;
			if (a <= 1e-12f && e <= 1e-12f) return w.magnitude;
			if (a <= 1e-12f) { s = 0f; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, w);
				if (e <= 1e-12f) { t = 0f; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
					s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
					t = (b * s + f) / e;
					if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
					else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			return ((p1 + d1 * s) - (p2 + d2 * t)).magnitude;
		}

		// Least distance from the solid to a point of segment p-q (a convex function along it).
		static float MinAlong(Shape s, Vector3 p, Vector3 q)
		{
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 30 && p != q; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (s.Distance(p + (q - p) * m1) < s.Distance(p + (q - p) * m2)) hi = m2; else lo = m1;
			}
			return s.Distance(p + (q - p) * ((lo + hi) / 2f));
		}

		// Separating axis test for two oriented boxes.
		static bool BoxesOverlap(Shape s, Shape o)
		{
			Vector3 d = o.center - s.center;
			for (int i = 0; i < 15; i++)
			{
				Vector3 axis = i < 3 ? s.axes[i] : i < 6 ? o.axes[i - 3] : Vector3.Cross(s.axes[(i - 6) / 3], o.axes[(i - 6) % 3]);
				if (axis.sqrMagnitude < 1e-8f) continue;
				float rs = 0f, ro = 0f;
				for (int k = 0; k < 3; k++)
				{
					rs += Math.Abs(Vector3.Dot(s.axes[k], axis)) * s.half[k];
					ro += Math.Abs(Vector3.Dot(o.axes[k], axis)) * o.half[k];
				}
				if (Math.Abs(Vector3.Dot(d, axis)) > rs + ro + 1e-5f) return false;
			}
			return true;
		}

		// Distance along the ray (direction normalized) to where it enters the solid, within maxDistance;
		// a ray starting inside does not hit, as in Unity.
		internal bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance)
		{
			distance = 0f;
			const float touch = 1e-4f;
			if (Distance(origin) <= touch) return false;
			float lo = 0f, hi = maxDistance;
			if (!ClipToBounds(origin, direction, ref lo, ref hi)) return false;
			float start = lo, end = hi;
			for (int i = 0; i < 40; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (Distance(origin + direction * m1) < Distance(origin + direction * m2)) hi = m2; else lo = m1;
			}
			float nearest = (lo + hi) / 2f;
			if (Distance(origin + direction * nearest) > touch) return false;
			lo = start;
			hi = nearest;
			for (int i = 0; i < 30; i++)
			{
				float mid = (lo + hi) / 2f;
				if (Distance(origin + direction * mid) > touch) lo = mid; else hi = mid;
			}
			distance = hi;
			return true;
		}

		// Narrows [lo, hi] to the part of the ray inside the bounds (slab test).
		bool ClipToBounds(Vector3 origin, Vector3 direction, ref float lo, ref float hi)
		{
			for (int i = 0; i < 3; i++)
			{
				float o = origin[i], d = direction[i];
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < min[i] || o > max[i]) return false;
					continue;
				}
				float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
				lo = Math.Max(lo, Math.Min(t1, t2));
				hi = Math.Min(hi, Math.Max(t1, t2));
			}
			return lo <= hi;
		}
	}
}
