// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): registered prefabs, text files, else a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load<Object>(path); }

		// The prefab the host registered for the path; else AppContext.BaseDirectory/Resources/<path>.txt
		// as a TextAsset; else a blank placeholder prefab (for T that a GameObject fits), else null.
		public static T Load<T>(string path) where T : Object
		{
			GameObject prefab;
			if (Engine.prefabs.TryGetValue(path, out prefab)) return prefab as T;
			Object asset;
			if (!loaded.TryGetValue(path, out asset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (File.Exists(file)) asset = new TextAsset(File.ReadAllText(file));
				else if (typeof(T).IsAssignableFrom(typeof(GameObject))) asset = Placeholders.NewObject("", null);
				else return null;
				asset.name = Path.GetFileName(path);
				if (asset is GameObject) ((GameObject)asset).isAsset = true;
				loaded[path] = asset;
			}
			return asset as T;
		}

		internal static void Clear() { loaded.Clear(); }
	}

	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text; }

		public string text { get { return m_Text; } }
	}
}
