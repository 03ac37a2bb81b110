// The host's part: registers every scene's builder and the prefabs, and presses buttons by name
// as a player would, for the example program and the tests alike.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class World
{
	public static void Register()
	{
		Host.RegisterScene(0, Scene0.Build);
		Host.RegisterScene(1, Scene1.Build);
		Host.RegisterScene(2, Scene2.Build);
		Host.RegisterScene(3, Scene3.Build);
		Scene3.RegisterPrefabs();
	}

	// "<object> <Method> [args]": calls the method on a component of the active object of that name,
	// public handlers first, then an engine message or animation event of that name.
	public static void Press(string objectName, string method, params string[] args)
	{
		GameObject go = GameObject.Find(objectName);
		if (go == null) throw new ArgumentException("no active object " + objectName);
		foreach (bool pub in new[] { true, false })
			foreach (Component c in go.GetComponents<Component>())
			{
				BindingFlags flags = BindingFlags.Instance | (pub ? BindingFlags.Public : BindingFlags.NonPublic);
				foreach (MethodInfo m in c.GetType().GetMethods(flags))
				{
					if (m.Name != method || !Fits(m, args)) continue;
					m.Invoke(c, Args(m, args));
					return;
				}
			}
		throw new ArgumentException(objectName + " has no " + method + " for " + args.Length + " argument(s)");
	}

	static bool Fits(MethodInfo m, string[] args)
	{
		ParameterInfo[] ps = m.GetParameters();
		if (ps.Length == 1 && typeof(BaseEventData).IsAssignableFrom(ps[0].ParameterType)) return true;
		return ps.Length == args.Length;
	}

	static object[] Args(MethodInfo m, string[] args)
	{
		ParameterInfo[] ps = m.GetParameters();
		if (ps.Length == 1 && typeof(BaseEventData).IsAssignableFrom(ps[0].ParameterType))
		{
			PointerEventData e = new PointerEventData();
			if (args.Length >= 2) e.position = new Vector2(Num(args[0]), Num(args[1]));
			return new object[] { e };
		}
		object[] values = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			Type t = ps[i].ParameterType;
			if (t == typeof(int)) values[i] = int.Parse(args[i], CultureInfo.InvariantCulture);
			else if (t == typeof(float)) values[i] = Num(args[i]);
			else if (t == typeof(bool)) values[i] = bool.Parse(args[i]);
			else values[i] = args[i];
		}
		return values;
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();

	// Every active Text whose text changed since the last call, as "<object>: <text>".
	public static List<string> Changes()
	{
		List<string> lines = new List<string>();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			string before;
			if (shown.TryGetValue(t, out before) && before == t.text) continue;
			shown[t] = t.text;
			lines.Add(t.gameObject.name + ": " + t.text);
		}
		return lines;
	}
}
