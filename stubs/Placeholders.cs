// Stand-in for the Unity engine (the scene content it would load): blank placeholder objects for the content the project
// does not ship. Not found by GameObject.Find or FindObjectsOfType; no part in physics.
using System;
using System.Reflection;

namespace UnityEngine
{
	static class Placeholders
	{
		// Each null public or [SerializeField] field of an engine object type, declared by a game class,
		// gets a blank placeholder named after the field. Fields of the game's own types are the host's.
		internal static void Fill(Component c)
		{
			Assembly engine = typeof(Object).Assembly;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = c.GetType(); t.Assembly != engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsInitOnly) continue;
					if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != engine) continue;
					if (f.GetValue(c) != null) continue;
					Object blank = Make(f.FieldType, f.Name, c.gameObject);
					if (blank != null) f.SetValue(c, blank);
				}
		}

		// GameObject, Transform, a concrete component on a new object, or a new asset (Sprite, AudioClip, ...).
		static Object Make(Type type, string name, GameObject owner)
		{
			if (type == typeof(GameObject)) return NewObject(name, owner);
			if (typeof(Transform).IsAssignableFrom(type)) return NewObject(name, owner).transform;
			if (typeof(Component).IsAssignableFrom(type))
				return CanAdd(type) ? NewObject(name, owner).AddComponent(type) : null;
			if (type.IsAbstract || type == typeof(Object)) return null;
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		// A component a placeholder can be given: a concrete engine or game component.
		internal static bool CanAdd(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
				&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		// A placeholder of a prefab is part of the assets; one of a scene object is kept on a load as its owner is.
		internal static GameObject NewObject(string name, GameObject owner)
		{
			GameObject go = new GameObject(name);
			go.isPlaceholder = true;
			go.placeholderOwner = owner;
			go.isAsset = owner != null && owner.IsAsset;
			return go;
		}

		internal static Transform Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			go.isPlaceholder = true;
			go.transform.SetParent(parent, false);
			return go.transform;
		}
	}
}
