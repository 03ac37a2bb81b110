// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): hierarchy, local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds each object's local position, rotation, scale and parent link; world values are worked
	/// out through the parent chain on each read and turned back into local values on each write,
	/// and RectTransform adds anchors and a size for layout.
	/// </summary>
	public class Transform : Component
	{
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; Shape.version++; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; Shape.version++; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; Shape.version++; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// World scale as the product of the local scales (rotation skew ignored).
		internal Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_LocalRotation * Vector3.Scale(m_LocalScale, point) + m_LocalPosition;
			return m_Parent == null ? p : m_Parent.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		internal Transform root { get { return m_Parent == null ? this : m_Parent.root; } }

		public int childCount { get { return children.Count; } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		// worldPositionStays keeps the world position, rotation and scale; otherwise the local values stay.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				localScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
			if (gameObject.activeInHierarchy != wasActive) Engine.ActiveChanged(gameObject);
		}

		// Moves the transform under parent, keeping the local values.
		internal void Attach(Transform parent)
		{
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = parent;
			if (parent != null) parent.children.Add(this);
			Shape.version++;
		}

		// Child by name, or by path "a/b". On a placeholder, a missing child is a new placeholder.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part) { next = child; break; }
				if (next == null)
				{
					if (!t.gameObject.isPlaceholder) return null;
					next = Placeholders.Child(t, part);
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Transform GetChild(int index)
		{
			// Unity throws for an index past the last child on any object; here a placeholder
			// first gets blank children up to that index, so the check below passes for it.
			if (gameObject.isPlaceholder)
				while (children.Count <= index) Placeholders.Child(this, "Child" + children.Count);
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		internal virtual void CopyFrom(Transform other)
		{
			m_LocalPosition = other.m_LocalPosition;
			m_LocalRotation = other.m_LocalRotation;
			m_LocalScale = other.m_LocalScale;
			Shape.version++;
		}
	}

	// Anchors sit at the parent's centre (pivot), so anchoredPosition is the local position's x and y.
	public class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }

		// Size is sizeDelta plus the anchors' share of the parent's size (the screen at the root); the
		// pivot is the centre.
		public Rect rect
		{
			get
			{
				RectTransform p = parent as RectTransform;
				float pw = p != null ? p.rect.width : Screen.width;
				float ph = p != null ? p.rect.height : Screen.height;
				float w = m_SizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * pw;
				float h = m_SizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * ph;
				return new Rect(-w / 2f, -h / 2f, w, h);
			}
		}

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			RectTransform r = other as RectTransform;
			if (r == null) return;
			m_AnchorMin = r.m_AnchorMin;
			m_AnchorMax = r.m_AnchorMax;
			m_SizeDelta = r.m_SizeDelta;
		}
	}

	public class UnityException : System.Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
