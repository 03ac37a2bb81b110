// Stand-in for the Unity engine (Object.Instantiate): copies a whole hierarchy as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		// Objects, names, tags, active states, transforms and components are copied; each component's
		// fields are copied (shallow), with references into the original hierarchy pointing at the copy
		// and lists, arrays and dictionaries copied as new collections. The copy is a live scene object
		// (also of a prefab), at the root; its components wake at once.
		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(source, null, map, made);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			foreach (GameObject go in made)
				foreach (Component c in go.components.ToArray()) Engine.Refresh(c);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveQuietly(source.activeSelf);
			copy.isPlaceholder = source.isPlaceholder;
			copy.transform.Attach(parent);
			copy.transform.CopyFrom(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			made.Add(copy);
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.AddRaw(c.GetType());
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map, made);
			return copy;
		}

		// Fields declared below the engine's base classes (game scripts and engine components alike),
		// except [NonSerialized] ones.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			if (source is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)source).m_Enabled;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(flags))
					if (!f.IsNotSerialized) f.SetValue(copy, Remap(f.GetValue(source), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1)
					for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			if (value is IDictionary && value.GetType().IsGenericType)
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry e in (IDictionary)value) dict.Add(e.Key, e.Value);
				return dict;
			}
			return value;
		}
	}
}
