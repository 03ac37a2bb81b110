// The host's part of scene 1, the loading scene, and of the SplashSceen overlay that scene 0 holds
// and that stays across loads (scenes are not written).
using UnityEngine;
using UnityEngine.UI;

public static class Scene1
{
	// Scene 1 holds nothing the scripts refer to: it is loaded by index.
	public static void Build()
	{
	}

	public static SplashSceen Splash()
	{
		GameObject root = new GameObject("SplashSceen");
		SplashSceen splash = root.AddComponent<SplashSceen>();
		splash.background = Child(root, "background").AddComponent<Image>();
		GameObject bar = Child(root, "loadbarsum");
		splash.loadbarsum = bar;
		splash.progressbar = Child(bar, "progressbar").AddComponent<Slider>();
		splash.loadingnumber = Child(bar, "loadingnumber").AddComponent<Text>();
		splash.loadingtext = Child(bar, "loadingtext").AddComponent<Text>();
		return splash;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	// A child made inactive.
	public static GameObject Hidden(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		go.SetActive(false);
		return go;
	}

	// The clip an object's Animator plays each time the object is switched on (its default state): it waits
	// on "off", a parameter no script sets.
	public static Host.AnimClip OnShow(GameObject go, string state, float length)
	{
		Animator anim = go.GetComponent<Animator>();
		if (anim == null) anim = go.AddComponent<Animator>();
		return Host.Clip(anim, state, "!off", length);
	}

	public static Text Label(GameObject parent, string name, string text)
	{
		Text t = Child(parent, name).AddComponent<Text>();
		t.text = text;
		return t;
	}
}
