// Stand-in for Unity's WWW (real HTTP GET and POST through HttpClient), AssetBundle (the
// downloaded bytes; assets loaded from it are blank placeholders) and the immediate-mode GUI,
// which draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> pending = new List<WWW>();
		readonly Task task;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		readonly int cacheVersion = -1;

		public string url { get; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Send(postData, headers);
			lock (pending) pending.Add(this);
		}
		WWW(string url, int version)
		{
			this.url = url;
			cacheVersion = version;
			if (Caching.bundles.TryGetValue(url, out var cached) && cached.version == version) {
				m_Bytes = cached.bytes;
				task = Task.CompletedTask;
			} else task = Send(null, null);
			lock (pending) pending.Add(this);
		}

		async Task Send(byte[] postData, Dictionary<string, string> headers)
		{
			try {
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) {
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
				using (HttpResponseMessage res = await client.SendAsync(req).ConfigureAwait(false)) {
					m_Bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
					else if (cacheVersion >= 0) Caching.bundles[url] = (cacheVersion, m_Bytes);
				}
			} catch (Exception e) {
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		/// <summary>While a download is under way, a frame waits up to this long for it, so frames
		/// keep pace with the clock.</summary>
		internal static void WaitForAny(int milliseconds)
		{
			Task[] open;
			lock (pending) {
				pending.RemoveAll(w => w.task.IsCompleted);
				open = pending.Select(w => w.task).ToArray();
			}
			if (open.Length > 0) Task.WaitAny(open, milliseconds);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }
		/// <summary>
		/// The crc argument is ignored here; Unity checks the downloaded bundle against it.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, version); }

		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 to 1 when the task ends, where Unity reports the fraction received
		/// so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(m_Bytes) : ""; } }
		/// <summary>
		/// Each read gives a new blank 4×4 texture, and the downloaded bytes are never decoded,
		/// unlike Unity.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(4, 4); } }
		public void LoadImageIntoTexture(Texture2D tex) { }
		public AssetBundle assetBundle { get { return isDone && m_Error == null ? new AssetBundle { name = url, bytes = m_Bytes } : null; } }
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace("+", " ")); }
	}

	public class AssetBundle : Object
	{
		internal byte[] bytes;
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		// An untyped load is cast by its caller: the game keeps its sounds in the bundle "sound"
		// and pictures in the others.
		public Object LoadAsset(string name, Type type)
		{
			if (type == typeof(Object)) type = this.name.EndsWith("sound") ? typeof(AudioClip) : typeof(Texture2D);
			return Resources.Placeholder(name, type);
		}
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static GUISkin skin { get; set; }
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		/// <summary>
		/// The button always returns false, so code that waits for a click never sees one.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static string TextArea(Rect position, string text) { return text; }
		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}
}
