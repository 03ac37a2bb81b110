// Stand-in for the Unity engine (the editor and player as host): the one hook Unity lacks, used by the example and the tests
// to register scene builders and prefabs, set the save folder and seed, step frames and reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;  // scaled seconds per frame at timeScale 1

		static string saveFolder;

		// build() makes scene index's objects; their Awake/OnEnable come after it returns.
		public static void RegisterScene(int index, Action build) { Engine.scenes[index] = build; }

		// Resources.Load(path) returns the prefab.
		public static void RegisterPrefab(string path, GameObject prefab) { Engine.prefabs[path] = prefab; }

		// A new root object outside every scene (an asset): no messages, not found by Find, no physics;
		// objects parented under it are assets too. Instantiate of it gives live scene objects.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset = true;
			return go;
		}

		// Application.persistentDataPath; setting it creates the folder.
		public static string SaveFolder
		{
			get { return saveFolder; }
			set
			{
				saveFolder = value;
				if (value != null) Directory.CreateDirectory(value);
			}
		}

		public static void Seed(int seed) { Random.InitState(seed); }

		// Loads the scene now: its builder, then Awake/OnEnable, then sceneLoaded. Start comes on the first Step.
		public static void Start(int scene) { Engine.LoadSceneNow(scene); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Engine.Frame();
		}

		// Runs frames until that much unscaled time has passed (frames run when timeScale is 0 too).
		public static void Run(float seconds)
		{
			Step((int)Math.Ceiling((decimal)seconds / (decimal)FrameTime));
		}

		public static bool QuitRequested { get { return Engine.quitRequested; } }

		// Destroys everything (no messages), clears registrations and sceneLoaded handlers, sets time to 0,
		// timeScale to 1, reseeds Random with 0 and clears QuitRequested.
		public static void Reset() { Engine.Reset(); }

		// Calls the method by name on every component of go that has it, as an animation event does;
		// exceptions reach the caller.
		public static void Send(GameObject go, string method, object arg = null)
		{
			bool received = false;
			foreach (Component c in go.GetComponents<Component>())
			{
				MethodInfo m = Messages.Find(c.GetType(), method);
				if (m == null) continue;
				received = true;
				object result = null;
				try { result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			if (!received) throw new MissingMethodException(go.name + " has no component with a method " + method);
		}

		// Gives the animator a clip: the state `state`, entered when Play names it or while `when` holds (null: only
		// by Play; terms apart by spaces, all holding: "atk" a bool that is true, "!atk" one that is false,
		// "atkcount>0" and "atkcount=2" an integer). Its events are added with At. A clone keeps its original's clips.
		public static AnimClip Clip(Animator animator, string state, string when, float length, bool loop = false)
		{
			AnimClip clip = new AnimClip { state = state, length = length, loop = loop };
			if (when != null)
				clip.when = Array.ConvertAll(when.Split(' '), term =>
				{
					int i = term.IndexOfAny(new[] { '>', '=' });
					if (i < 0) return new AnimClip.Term { name = term.TrimStart('!'), op = term[0] == '!' ? '!' : ' ' };
					return new AnimClip.Term { name = term.Substring(0, i), op = term[i], value = int.Parse(term.Substring(i + 1)) };
				});
			animator.clips.Add(clip);
			return clip;
		}

		public sealed class AnimClip
		{
			internal string state;
			internal Term[] when;  // null: entered only by Play
			internal float length;
			internal bool loop;
			internal readonly List<Event> events = new List<Event>();

			// A parameter and its test: ' ' a bool that is true, '!' one that is false, '>' and '=' an integer.
			internal struct Term
			{
				internal string name;
				internal char op;
				internal int value;
			}

			internal sealed class Event
			{
				internal float time;
				internal string method;
				internal object arg;
			}

			// An animation event: at `time` seconds into the clip, `method` (with arg, the one argument Unity
			// allows) on the components of the animator's object, as Send calls it.
			public AnimClip At(float time, string method, object arg = null)
			{
				events.Add(new Event { time = time, method = method, arg = arg });
				return this;
			}
		}

		// Build index of the active scene; -1 before any.
		public static int LoadedScene { get { return Engine.activeScene; } }
	}
}
