// Stand-in for the Unity engine (UnityEngine.GameObject): name, tag, active state, components; Find by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform m_Transform;
		bool m_Active = true;
		string m_Tag = "Untagged";

		internal bool isAsset;            // root of a prefab made by Host.Prefab (or a placeholder of one)
		internal bool isPlaceholder;      // blank stand-in for scene content the project does not ship
		internal GameObject placeholderOwner; // the object whose field the placeholder fills
		internal bool keepOnLoad;         // DontDestroyOnLoad

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			// Every object carries a RectTransform: a Transform that also keeps UI layout state.
			m_Transform = (Transform)AddRaw(typeof(RectTransform));
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }

		// The object's layer; raycasts pass through layer 2 ("Ignore Raycast"), as Unity's default mask does.
		public int layer { get; set; }
		public bool activeSelf { get { return m_Active; } }

		public bool activeInHierarchy
		{
			get { return m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool IsAsset { get { return m_Transform.root.gameObject.isAsset; } }

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool before = activeInHierarchy;
			m_Active = value;
			if (activeInHierarchy != before) Engine.ActiveChanged(this);
		}

		internal void SetActiveQuietly(bool value) { m_Active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Fills the new component's null engine-typed fields with placeholders, then wakes it.
		internal Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
			Component c = AddRaw(type);
			Placeholders.Fill(c);
			Engine.Refresh(c);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			components.Add(c);
			Engine.Register(c);
			return c;
		}

		// On a placeholder, a missing concrete component is added, as a full scene would have it.
		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			if (isPlaceholder && Placeholders.CanAdd(typeof(T))) return (T)(object)AddComponent(typeof(T));
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)(object)c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found, true);
			if (found.Count > 0) return found[0];
			return isPlaceholder ? GetComponent<T>() : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found, false);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found, bool firstOnly)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
			{
				if (!(c is T)) continue;
				found.Add((T)(object)c);
				if (firstOnly) return;
			}
			foreach (Transform child in go.m_Transform.children.ToArray())
			{
				Collect(child.gameObject, includeInactive, found, firstOnly);
				if (firstOnly && found.Count > 0) return;
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components)
					if (c is T) return (T)(object)c;
			return default(T);
		}

		// The first active scene object of that name.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && !go.isPlaceholder && go.name == name && go.activeInHierarchy && !go.IsAsset) return go;
			return null;
		}
	}
}
