// Stand-in for the Unity player's loop, run headless: engine messages called by reflection as
// Unity does, coroutines, Invoke, destruction at the end of the frame, trigger messages and
// scene loading through a table that the host registers. Frames step 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float FrameSeconds = 1f / 60f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Type> scenes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingScene;
		static bool pendingAdditive;

		class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }

		/// <summary>The host's table: scene name to the script on the scene's root object.</summary>
		public static void RegisterScene(string name, Type rootScript) { scenes[name] = rootScript; }

		/// <summary>Destroys every object and resets time, input and the scene; re-reads PlayerPrefs.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) Kill(go, false);
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			pendingScene = null;
			Time.ResetClock();
			Input.ResetState();
			Application.loadedLevelNameValue = "";
			Physics.ResetContacts();
			PlayerPrefs.Reload();
			Random.seed = 0;
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			WWW.WaitForAny(16);
			Time.Advance();
			Input.BeginFrame();
			foreach (Behaviour b in Live()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			// FixedUpdate is never called, unlike in Unity. Rigidbodies are moved once per frame
			// inside SendTriggers instead of in fixed steps.
			Physics.SendTriggers();
			foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Call(b, "Update");
			RunInvokes();
			ResumeCoroutines(false);
			foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
			// OnGUI runs once per frame here, while Unity calls it once per GUI event, which is at
			// least twice a frame (layout and repaint).
			foreach (Behaviour b in Live()) if (b.isActiveAndEnabled) Call(b, "OnGUI");
			ResumeCoroutines(true);
			FlushDestroyed();
			LoadPendingScene();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameSeconds);
			for (int i = 0; i < frames; i++) Step();
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds)
		{
			float end = Time.realtimeSinceStartup + maxSeconds;
			while (!done() && Time.realtimeSinceStartup < end) Step();
			return done();
		}

		internal static IEnumerable<GameObject> Objects() { return objects.Where(go => !go.m_Destroyed).ToList(); }

		static List<Behaviour> Live()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects.ToList())
				if (!go.m_Destroyed)
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour b) list.Add(b);
			return list;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message on a script if it has it; returns whether it had it.</summary>
		internal static bool CallMessage(Behaviour b, string name, object arg)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			try {
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine, name);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return true;
		}

		static void Call(Behaviour b, string name) { if (!b.m_Destroyed) CallMessage(b, name, null); }

		internal static void Awaken(Component c)
		{
			if (!(c is Behaviour b) || b.m_Destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && b.gameObject.activeInHierarchy && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
		}

		internal static void WakeTree(GameObject root)
		{
			foreach (Behaviour b in root.BehavioursInTree().ToList())
				if (b.gameObject.activeInHierarchy) Awaken(b);
		}

		internal static void Enable(Behaviour b) { Awaken(b); }

		internal static void Disable(Behaviour b)
		{
			if (!b.onEnableCalled) return;
			b.onEnableCalled = false;
			if (!b.gameObject.activeInHierarchy) StopCoroutines(b as MonoBehaviour, null);
			Call(b, "OnDisable");
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name = null)
		{
			Coroutine co = new Coroutine { owner = owner, methodName = name };
			co.stack.Push(routine);
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (name == null || co.methodName == name)) co.stopped = true;
		}

		static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.done = true;
					return;
				}
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitFor = y;
				if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
				return;
			}
			co.done = true;
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.resumeTime;
			if (w is WWW www) return www.isDone;
			if (w is Coroutine inner) return inner.done || inner.stopped;
			return true;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.stopped || co.owner == null || co.done) { coroutines.Remove(co); co.done = true; continue; }
				if (!co.owner.gameObject.activeInHierarchy) continue;
				if (!Ready(co, endOfFrame)) continue;
				Advance(co);
				if (co.done) coroutines.Remove(co);
			}
		}


		// ---- Invoke
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && i.method == method);
		}
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToList()) {
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (Time.time < i.time || !i.owner.isActiveAndEnabled) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		// ---- destruction
		internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add((obj, Time.time + t)); }

		static void FlushDestroyed()
		{
			foreach (var d in destroyQueue.ToList())
				if (d.time <= Time.time) {
					destroyQueue.Remove(d);
					DestroyNow(d.obj);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) Kill(go, true);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component c) {
				if (c is Behaviour b) { if (b.isActiveAndEnabled) Disable(b); if (b.awoken) Call(b, "OnDestroy"); }
				c.gameObject.components.Remove(c);
				c.m_Destroyed = true;
			} else obj.m_Destroyed = true;
		}

		static void Kill(GameObject go, bool detach)
		{
			if (go.m_Destroyed) return;
			List<Transform> tree = go.transform.SelfAndDescendants().ToList();
			foreach (Transform t in tree)
				foreach (Component c in t.gameObject.components.ToList())
					if (c is Behaviour b && b.isActiveAndEnabled) Disable(b);
			foreach (Transform t in tree)
				foreach (Component c in t.gameObject.components.ToList())
					if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
			if (detach && go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Transform t in tree) {
				t.gameObject.m_Destroyed = true;
				foreach (Component c in t.gameObject.components) c.m_Destroyed = true;
				objects.Remove(t.gameObject);
			}
		}

		// ---- scenes
		internal static void RequestScene(string name, bool additive)
		{
			pendingScene = name;
			pendingAdditive = additive;
		}

		// A scene's file is not here; like a new Unity scene it gets a main camera, which looks
		// down on the game's x/z plane.
		static void CreateMainCamera()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 10f, 0f);
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			cam.AddComponent<Camera>();
		}

		static void LoadPendingScene()
		{
			if (pendingScene == null) return;
			string name = pendingScene;
			pendingScene = null;
			if (!scenes.TryGetValue(name, out Type root)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			name = scenes.Keys.First(key => scenes.Comparer.Equals(key, name));	// reported as registered, as Unity reports a scene's own name
			if (!pendingAdditive) {
				foreach (GameObject go in objects.ToList())
					if (!go.m_Destroyed && go.transform.parent == null && !go.keepOnLoad) Kill(go, false);
				destroyQueue.Clear();
				Application.loadedLevelNameValue = name;
				Time.LevelLoaded();
			}
			Debug.Log("Loaded scene " + name);
			if (!pendingAdditive && Camera.main == null) CreateMainCamera();
			new GameObject(name).AddComponent(root);
			// The argument is always 0 here, whereas Unity passes the loaded scene's build index.
			foreach (Behaviour b in Live()) if (b.isActiveAndEnabled) CallMessage(b, "OnLevelWasLoaded", 0);
		}
	}
}
