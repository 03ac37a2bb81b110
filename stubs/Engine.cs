// Stand-in for the Unity engine (its player loop): the live objects, messages by name, the frame, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();     // creation order
		internal static readonly List<Component> components = new List<Component>();    // creation order
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int activeScene = -1;
		internal static AsyncOperation loading;
		internal static bool quitRequested;

		static readonly List<Component> pending = new List<Component>();  // to wake once the scene builder returns
		static bool deferring;
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static int pendingScene = -1;
		static double fixedDue;
		static readonly HashSet<string> reported = new HashSet<string>();

		internal static void Register(Component c)
		{
			c.frameMethods = Messages.FrameMethodsOf(c.GetType());
			components.Add(c);
			Shape.version++;
			if (c is Collider) colliders.Add((Collider)c);
			if (c is Rigidbody) bodies.Add((Rigidbody)c);
		}

		// Awake once the object is active, then OnEnable or OnDisable as the component's state now is.
		// Deactivating the object stops its coroutines and invokes.
		internal static void Refresh(Component c)
		{
			if (c is Transform || c.destroyed || c.m_GameObject.IsAsset) return;
			if (deferring) { pending.Add(c); return; }
			GameObject go = c.m_GameObject;
			if (!c.awoken && go.activeInHierarchy)
			{
				c.awoken = true;
				Messages.Send(c, "Awake");
			}
			bool live = go.activeInHierarchy && c.IsEnabled;
			if (live && !c.enableSent)
			{
				c.enableSent = true;
				Messages.Send(c, "OnEnable");
			}
			else if (!live && c.enableSent)
			{
				c.enableSent = false;
				Messages.Send(c, "OnDisable");
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.activeInHierarchy)
			{
				Scheduler.StopCoroutines(mb);
				Scheduler.CancelInvokes(mb, null);
			}
		}

		// The object's active-in-hierarchy state changed: refresh it and its children.
		internal static void ActiveChanged(GameObject go)
		{
			Shape.version++;
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform.children.ToArray()) ActiveChanged(child.gameObject);
		}

		static void WakePending()
		{
			Component[] batch = pending.ToArray();
			pending.Clear();
			foreach (Component c in batch) Refresh(c);
		}

		internal static void Frame()
		{
			Time.Advance();
			WakePending();
			// Objects made by a Start are started too before the physics step, as Unity does.
			for (bool starting = true; starting; )
			{
				starting = false;
				foreach (Component c in components.ToArray())
					if (c.enableSent && !c.started && !c.destroyed)
					{
						starting = true;
						c.started = true;
						if (c.frameMethods.start != null) Messages.Call(c, c.frameMethods.start, null);
					}
			}
			fixedDue += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && fixedDue + Time.Epsilon >= Time.fixedDeltaTime)
			{
				fixedDue -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast(f => f.fixedUpdate);
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			Broadcast(f => f.update);
			Scheduler.Run();
			foreach (Component c in components.ToArray())
				if (c is Animator && c.enableSent && !c.destroyed) ((Animator)c).Advance(Time.deltaTime);
			Broadcast(f => f.lateUpdate);
			EndOfFrame();
		}

		static void Broadcast(Func<FrameMethods, MethodInfo> message)
		{
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = message(c.frameMethods);
				if (m != null && c.started && c.enableSent && !c.destroyed) Messages.Call(c, m, null);
			}
		}

		internal static void DestroyLater(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		// Due destroys, then the progress of an async load, then a requested scene load.
		static void EndOfFrame()
		{
			while (true)
			{
				List<Object> due = new List<Object>();
				foreach (KeyValuePair<Object, double> d in doomed)
					if (Time.now + Time.Epsilon >= d.Value) due.Add(d.Key);
				if (due.Count == 0) break;
				doomed.RemoveAll(d => due.Contains(d.Key));
				foreach (Object o in due) DestroyNow(o);
			}
			Compact();
			if (loading != null && loading.Tick())
			{
				AsyncOperation op = loading;
				loading = null;
				LoadSceneNow(op.scene);
				op.Finish();
			}
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadSceneNow(index);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if (go != null)
			{
				go.transform.Attach(null);
				Kill(go);
			}
			else if (c is Transform) return;
			else if (c != null)
			{
				Kill(c);
				c.m_GameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		// OnDisable and OnDestroy for the object's components, then its children.
		static void Kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Kill(c);
			foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
			go.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c.enableSent)
			{
				c.enableSent = false;
				Messages.Send(c, "OnDisable");
			}
			if (c.awoken) Messages.Send(c, "OnDestroy");
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Scheduler.StopCoroutines(mb);
				Scheduler.CancelInvokes(mb, null);
			}
		}

		static void Compact()
		{
			objects.RemoveAll(go => go.destroyed);
			components.RemoveAll(c => c.destroyed);
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(c => c.destroyed);
			Shape.version++;
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		// Unloads every object not kept, builds the scene (its components wake after the builder
		// returns), then fires sceneLoaded.
		internal static void LoadSceneNow(int index)
		{
			Action build;
			if (!scenes.TryGetValue(index, out build))
				throw new InvalidOperationException("Scene " + index + " is not registered (Host.RegisterScene)");
			List<GameObject> unloaded = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.destroyed && go.transform.parent == null && !Kept(go)) unloaded.Add(go);
			foreach (GameObject go in unloaded) Kill(go);
			Compact();
			activeScene = index;
			deferring = true;
			try { build(); }
			finally { deferring = false; }
			WakePending();
			SceneManager.OnLoaded(index);
		}

		// Kept on a load: DontDestroyOnLoad roots, prefabs, and placeholders of kept objects.
		static bool Kept(GameObject root)
		{
			if (root.keepOnLoad || root.isAsset) return true;
			GameObject owner = root.placeholderOwner;
			return owner != null && !owner.destroyed && Kept(owner.transform.root.gameObject);
		}

		internal static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			colliders.Clear();
			bodies.Clear();
			pending.Clear();
			deferring = false;
			doomed.Clear();
			Scheduler.Clear();
			Physics.Clear();
			scenes.Clear();
			prefabs.Clear();
			Resources.Clear();
			SceneManager.Clear();
			activeScene = -1;
			pendingScene = -1;
			loading = null;
			quitRequested = false;
			fixedDue = 0;
			reported.Clear();
			Time.Reset();
			Application.targetFrameRate = -1;
			Random.InitState(0);
			Input.touches = null;
			Input.mousePosition = Input.acceleration = Vector3.zero;
			Together.TGSDK.Reset();
		}

		// As Unity logs an exception thrown by a script and goes on; each distinct one is written once.
		internal static void Report(Exception e, string where)
		{
			string text = e.GetType().Name + ": " + e.Message + " (in " + where + ")";
			if (reported.Add(text)) Console.Error.WriteLine(text + Environment.NewLine + e.StackTrace);
		}
	}

	// Engine messages (Awake, Update, OnTriggerEnter, ...) and Invoke targets, found by name.
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The method of that name declared by the type or a base class above the engine's own, public or
		// not, taking at most one parameter (or exactly paramCount).
		internal static MethodInfo Find(Type type, string name, int paramCount = -1)
		{
			MethodInfo found;
			if (cache.TryGetValue((type, name, paramCount), out found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && (paramCount < 0 ? n <= 1 : n == paramCount)) { found = m; break; }
				}
			cache[(type, name, paramCount)] = found;
			return found;
		}

		static readonly Dictionary<Type, FrameMethods> frameMethods = new Dictionary<Type, FrameMethods>();

		internal static FrameMethods FrameMethodsOf(Type type)
		{
			FrameMethods f;
			if (!frameMethods.TryGetValue(type, out f))
				frameMethods[type] = f = new FrameMethods
				{
					start = Find(type, "Start"),
					fixedUpdate = Find(type, "FixedUpdate"),
					update = Find(type, "Update"),
					lateUpdate = Find(type, "LateUpdate")
				};
			return f;
		}

		internal static void Send(Component c, string message, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), message);
			if (m != null) Call(c, m, arg);
		}

		// Reports an exception as Unity logs it; an IEnumerator result runs as a coroutine.
		internal static void Call(Component c, MethodInfo m, object arg)
		{
			object result;
			try { result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				Engine.Report(e.InnerException, c.GetType().Name + "." + m.Name);
				return;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = c as MonoBehaviour;
			if (routine != null && mb != null) mb.StartCoroutine(routine);
		}
	}

	// A script type's frame messages, looked up once.
	sealed class FrameMethods
	{
		internal MethodInfo start, fixedUpdate, update, lateUpdate;
	}
}
