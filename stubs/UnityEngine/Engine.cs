// Stand-in for the Unity engine's static services as src/ calls them: Application, Time, Input,
// Screen, Debug, PlayerPrefs (kept in a file), Resources (blank placeholders), the device and
// Java calls (logged), and the scene manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, Menu = 319 }

	public static class Application
	{
		internal static string loadedLevelNameValue = "";
		public static string loadedLevelName { get { return loadedLevelNameValue; } }
		public static void LoadLevel(string name) { PlayerLoop.RequestScene(name, false); }
		public static void LoadLevelAdditive(string name) { PlayerLoop.RequestScene(name, true); }
		// The game's build target.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// The current directory, not the folder of the game's data that Unity gives.
		/// </summary>
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
		public static string persistentDataPath
		{
			get {
				// Unity reads no environment variable; this stub takes the folder from one when it
				// is set and creates the folder on each read.
				string dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>
		/// Only logged; Unity opens the address in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		/// <summary>
		/// Only logged and the program goes on, where a Unity player would close.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public static class Time
	{
		static float s_Time, s_Real, s_LevelStart;
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get { return s_Time; } }
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelStart; } }
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			// Frames advance by PlayerLoop.FrameSeconds rather than by measured time as in Unity,
			// and realtimeSinceStartup sums the same steps instead of reading the clock.
			deltaTime = PlayerLoop.FrameSeconds * timeScale;
			s_Time += deltaTime;
			s_Real += PlayerLoop.FrameSeconds;
			frameCount++;
		}
		internal static void LevelLoaded() { s_LevelStart = s_Time; }
		internal static void ResetClock() { s_Time = s_Real = s_LevelStart = 0f; deltaTime = 0f; timeScale = 1f; frameCount = 0; }
	}

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		static readonly HashSet<int> buttons = new HashSet<int>(), prevButtons = new HashSet<int>(), pendingButtons = new HashSet<int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>(), pendingKeys = new HashSet<KeyCode>();
		static Touch[] s_Touches = new Touch[0], s_Pending = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;

		/// <summary>Host/test call: the button is held from the next frame until released.</summary>
		public static void SetMouseButton(int button, bool down) { if (down) pendingButtons.Add(button); else pendingButtons.Remove(button); }
		public static void SetKey(KeyCode key, bool down) { if (down) pendingKeys.Add(key); else pendingKeys.Remove(key); }
		public static void SetTouches(params Touch[] t) { s_Pending = t; }

		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !prevButtons.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && prevButtons.Contains(button); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !prevKeys.Contains(key); }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		internal static void BeginFrame()
		{
			prevButtons.Clear(); prevButtons.UnionWith(buttons);
			buttons.Clear(); buttons.UnionWith(pendingButtons);
			prevKeys.Clear(); prevKeys.UnionWith(keys);
			keys.Clear(); keys.UnionWith(pendingKeys);
			s_Touches = s_Pending;
			// A touch that began or ended is reported for one frame; a held one is stationary after.
			s_Pending = s_Pending.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => new Touch(t.fingerId, t.position, TouchPhase.Stationary)).ToArray();
		}
		internal static void ResetState()
		{
			buttons.Clear(); prevButtons.Clear(); pendingButtons.Clear();
			keys.Clear(); prevKeys.Clear(); pendingKeys.Clear();
			s_Touches = s_Pending = new Touch[0];
			TouchScreenKeyboard.SetTypedText(null);
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 960;
		/// <summary>
		/// Takes effect at once, while Unity applies a new resolution only after the current frame.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Debug
	{
		static string s_Last;
		static int s_Repeats;

		// Like the console's Collapse: a message repeated at once is counted, not printed again.
		static void Write(string line)
		{
			if (line == s_Last) { s_Repeats++; return; }
			if (s_Repeats > 0) Console.WriteLine("(repeated " + s_Repeats + " more times)");
			s_Last = line;
			s_Repeats = 0;
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write(message?.ToString()); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception e)
		{
			// Where it happened: the first frame outside the engine stand-in.
			string[] frames = (e.StackTrace ?? "").Split('\n').Select(f => f.Trim()).ToArray();
			string at = frames.FirstOrDefault(f => !f.StartsWith("at UnityEngine.") && !f.StartsWith("at System.")) ?? frames.FirstOrDefault();
			Write(e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " " + at));
		}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	/// <summary>Key/value store kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get {
				if (s_Values == null) Reload();
				return s_Values;
			}
		}
		internal static void Reload()
		{
			s_Values = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath)) {
				int tab = line.IndexOf('\t');
				if (tab > 0) s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		/// <summary>
		/// Every value is kept as text, so after SetString("k", "5") GetInt("k") gives 5 here;
		/// Unity keeps the types apart and would give defaultValue.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save()
		{
			// Quit above saves nothing, while Unity writes the prefs when the application quits.
			File.WriteAllLines(FilePath, Values.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
		}
	}

	/// <summary>The project's art and prefabs are not here: each load gives a blank placeholder.</summary>
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return Load(path, GuessType(path)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// Unlike Unity, a missing asset never gives null, so callers' checks for null never see
		/// one.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!cache.TryGetValue((path, systemTypeInstance), out Object o) || o == null) {
				o = Placeholder(path.Substring(path.LastIndexOf('/') + 1), systemTypeInstance);
				cache[(path, systemTypeInstance)] = o;
			}
			return o;
		}
		/// <summary>
		/// Always empty, where Unity returns each asset of the type under the folder.
		/// </summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance) { return new Object[0]; }
		/// <summary>
		/// Unloads nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		// An untyped load is cast by its caller; the folder names of the project tell the kind.
		static Type GuessType(string path)
		{
			string p = path.ToLowerInvariant();
			if (p.Contains("materials/") || p.Contains("/boss_st") || p.Contains("/skyboxes/")) return typeof(Material);
			if (p.Contains("tex") || p.Contains("/ab_picture/") || p.Contains("/back/") || p.Contains("/vpad/") || p.Contains("profilepic") || p.StartsWith("true/effect/")) return typeof(Texture2D);
			return typeof(GameObject);
		}

		// A script of the game or a plug-in, not one of the engine's own components.
		static Type ScriptNamed(string name)
		{
			Type t = GameObject.ComponentTypeNamed(name);
			return t != null && t.Assembly != typeof(Object).Assembly && typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract ? t : null;
		}

		internal static Object Placeholder(string name, Type type)
		{
			Object o;
			if (type == typeof(GameObject) || type == typeof(Object)) {
				// A prefab keeps the project's script of its own name, where there is one.
				GameObject prefab = new GameObject(name, true) { placeholder = true };
				Type script = ScriptNamed(name);
				if (script != null) prefab.AddComponent(script);
				o = prefab;
			}
			else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name, true).AddComponent(type);
			else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(4, 4);
			else if (type == typeof(Material)) o = new Material((Shader)null);
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A new id each run, where Unity's stays the same on a device.
		/// </summary>
		static readonly string id = Guid.NewGuid().ToString("N");
		public static string deviceUniqueIdentifier { get { return id; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>
	/// The device keyboard: it is done at once, holding what the user typed (set by a host or test
	/// with SetTypedText, as Input's state is set) or, when nothing was typed, the text it opened with.
	/// </summary>
	public class TouchScreenKeyboard
	{
		static string s_Typed;
		/// <summary>Host/test call: the text the user types into the next keyboard opened.</summary>
		public static void SetTypedText(string text) { s_Typed = text; }
		public string text { get; set; }
		public bool done { get { return true; } }
		public bool active { get; set; }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure)
		{
			Debug.Log("TouchScreenKeyboard.Open");
			TouchScreenKeyboard keyboard = new TouchScreenKeyboard { text = s_Typed ?? text, active = true };
			s_Typed = null;
			return keyboard;
		}
	}

	/// <summary>Java code on the device: each call is logged and answers the default.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("AndroidJavaObject " + className); }
		public void Call(string methodName, params object[] args) { Debug.Log("Java call " + className + "." + methodName); }
		public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return default(T); }
		public void CallStatic(string methodName, params object[] args) { Debug.Log("Java call " + className + "." + methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { CallStatic(methodName, args); return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static class Caching
	{
		internal static readonly Dictionary<string, (int version, byte[] bytes)> bundles = new Dictionary<string, (int, byte[])>();
		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, int version) { return bundles.TryGetValue(url, out var e) && e.version == version; }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Enemy", "AttackPlayer", "Item", "Planet", "GUI", "SCROLL_GUI" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return Application.loadedLevelName; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }
	}
}

// Nothing of UnityEngine.UI is used; the namespace only has to resolve.
namespace UnityEngine.UI { public static class NamespaceHolder { } }
