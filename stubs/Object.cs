// Stand-in for the Unity engine (UnityEngine.Object): base of engine objects; a destroyed object compares equal to null.
namespace UnityEngine
{
	public class Object
	{
		static int lastId;

		string m_Name = "";
		internal int id = ++lastId;
		internal bool destroyed;

		public string name { get { return GetName(); } set { SetName(value); } }

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			return copy;
		}

		// A copy of the object; for a GameObject or Component, of its whole hierarchy (see Cloner).
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = (T)Cloner.Clone(original);
			Transform t = copy is GameObject ? ((GameObject)(Object)copy).transform : copy is Component ? ((Component)(Object)copy).transform : null;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		// Takes effect at the end of the frame (or once t more seconds of scaled time have passed).
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!IsNull(obj)) Engine.DestroyLater(obj, t);
		}

		// The object's root is kept when a scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		// Components of type T on active scene objects (not prefabs, not placeholders).
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			System.Collections.Generic.List<T> found = new System.Collections.Generic.List<T>();
			foreach (Component c in Engine.components)
			{
				T t = c as T;
				if (t != null && !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.isPlaceholder && !c.gameObject.IsAsset)
					found.Add(t);
			}
			return found.ToArray();
		}
	}
}
