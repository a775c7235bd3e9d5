// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): the members src/ calls, with Unity's rule that a destroyed object
// compares equal to null. The player loop that drives them is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		private string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = GameObject.CloneHierarchy(source, position, rotation);
			if (original is GameObject) return clone;
			int index = source.components.IndexOf((Component)original);
			return clone.components[index];
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) PlayerLoop.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in PlayerLoop.Objects())
				if (go.activeInHierarchy) {
					if (type.IsInstanceOfType(go)) found.Add(go);
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
				}
			// As in Unity, the array is of the type asked for, so callers may cast it to T[].
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		internal bool isAsset;
		// Made from a blank prefab placeholder: it stands for a prefab whose contents are not
		// here, so it gives a blank component of any type asked of it.
		internal bool placeholder;
		/// <summary>
		/// Any int is kept as the layer here, while Unity logs an error for a layer outside 0 to
		/// 31. The physics mask test shifts by this value, and C# uses only the low five bits of a
		/// shift count, so layer 33 tests bit 1.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws a UnityException when the tag
		/// is not defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			AttachComponent(new Transform());
			if (!asset) PlayerLoop.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get {
				if (m_Destroyed || isAsset || !activeSelfFlag) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			List<Behaviour> before = BehavioursInTree().Where(b => b.isActiveAndEnabled).ToList();
			activeSelfFlag = value;
			if (value) PlayerLoop.WakeTree(this);
			else foreach (Behaviour b in before) PlayerLoop.Disable(b);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in transform.SelfAndDescendants().ToList()) t.gameObject.SetActive(state);
		}

		internal IEnumerable<Behaviour> BehavioursInTree()
		{
			foreach (Transform t in transform.SelfAndDescendants())
				foreach (Component c in t.gameObject.components.ToList())
					if (c is Behaviour b) yield return b;
		}

		internal void AttachComponent(Component c)
		{
			c.gameObjectRef = this;
			components.Add(c);
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			if (activeInHierarchy) PlayerLoop.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_Destroyed);
			if (found == null && placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component)) found = AddComponent(type);
			return found;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			Component found = components.FirstOrDefault(c => !c.m_Destroyed && TypeNamed(c.GetType(), type));
			if (found == null && placeholder) {
				Type t = ComponentTypeNamed(type);
				if (t != null) found = GetComponent(t);
			}
			return found;
		}
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
		internal static Type ComponentTypeNamed(string name)
		{
			if (componentTypes.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				if (a.IsDynamic) continue;
				Type t = a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
			}
			return componentTypes[name] = found;
		}
		internal static bool TypeNamed(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
				if (t.Name == name) return true;
			return false;
		}
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		/// <summary>
		/// Only the strings are compared here, while Unity also logs an error when the tag given is
		/// not defined.
		/// </summary>
		public bool CompareTag(string tag) { return this.tag == tag; }

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in PlayerLoop.Objects()) {
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				for (; i >= 0; i--) {
					t = t.parent;
					if (t == null || t.name != path[i]) break;
				}
				if (i < 0 && (!rooted || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return PlayerLoop.Objects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && PlayerLoop.CallMessage(mb, methodName, value)) received = true;
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// Nothing is logged here when no component has the method, unlike Unity, whose
		/// BroadcastMessage requires a receiver by default and logs an error when there is none.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null)
		{
			foreach (Transform t in transform.SelfAndDescendants().ToList())
				foreach (Component c in t.gameObject.components.ToList())
					if (c is MonoBehaviour mb) PlayerLoop.CallMessage(mb, methodName, value);
		}

		internal static GameObject CloneHierarchy(GameObject source, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject clone = CopyTree(source, null, map, made);
			clone.name = source.name + "(Clone)";
			clone.placeholder = source.placeholder;
			clone.transform.position = position ?? source.transform.position;
			clone.transform.rotation = rotation ?? source.transform.rotation;
			foreach (Component c in made) RemapReferences(c, map);
			if (clone.activeInHierarchy) PlayerLoop.WakeTree(clone);
			return clone;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject go = new GameObject(src.name, false);
			go.activeSelfFlag = src.activeSelfFlag;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			t.localPositionValue = st.localPositionValue;
			t.localRotationValue = st.localRotationValue;
			t.localScaleValue = st.localScaleValue;
			map[st] = t;
			if (parent != null) t.SetParentRaw(parent);
			foreach (Component c in src.components.Skip(1)) {
				Component copy = CopyComponent(c);
				go.AttachComponent(copy);
				map[c] = copy;
				made.Add(copy);
			}
			foreach (Transform child in st.children.ToList()) CopyTree(child.gameObject, t, map, made);
			return go;
		}

		// Copies what Unity serializes: public fields and [SerializeField] ones; the rest keeps the
		// values the class's own initializers give.
		static Component CopyComponent(Component c)
		{
			Type type = c.GetType();
			Component copy = (Component)Activator.CreateInstance(type, true);
			// Field values are copied as they stand, so a copied array, list or serializable class
			// is the same instance in source and clone, while Unity's Instantiate gives the clone
			// its own copy. Public fields marked [NonSerialized] are copied too, which Unity
			// skips.
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsStandIn(t))
						f.SetValue(copy, f.GetValue(c));
			copy.name = c.name;
			return copy;
		}

		static bool IsStandIn(Type t)
		{
			string assembly = t.Assembly.GetName().Name;
			return assembly == "UnityEngine" || assembly == "Plugins";
		}

		static void RemapReferences(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.Name == "gameObjectRef") continue;
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
				}
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;
		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObjectRef != null ? gameObjectRef.name : base.name; } set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value = null) { gameObject.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		private bool m_Enabled = true;
		internal bool awoken, started, onEnableCalled;
		public bool enabled
		{
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (gameObject == null || !gameObject.activeInHierarchy) return;
				if (value) PlayerLoop.Enable(this); else PlayerLoop.Disable(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			// A name with no matching method leaves m null, so the next line throws a
			// NullReferenceException here, while Unity logs an error that the coroutine couldn't
			// be started.
			MethodInfo m = PlayerLoop.FindMethod(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return PlayerLoop.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }

		/// <summary>
		/// A method name that does not exist fails silently later in CallMessage, while Unity logs
		/// an error that the method couldn't be called.
		/// </summary>
		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeTime;
		internal bool done, stopped;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// This always reports done and full progress, unlike Unity, where a load still running
		/// reports false and a fraction until it finishes.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// The type is ignored, so AddComponent adds nothing more here, while Unity's AddComponent also
	/// adds the required component when it is missing.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
