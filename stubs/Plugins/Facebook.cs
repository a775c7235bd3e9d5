// Stand-in for the Prime31 Facebook plug-in for Android and the Facebook SDK it wraps: the plug-in
// calls (FacebookAndroid: login, graph requests, the app-request and share dialogs, profile
// images), the manager's static events (FacebookManager), the listener base the game derives from
// (FacebookEventListener), P31Error, the JSON helper (JsonExtensions.toJson) and the namespace
// Facebook that the game only names in a using.
//
// There is no Facebook here: no session is open and every login fails, unless a test's own call
// opens one (FacebookAndroid.OpenTestSession) with the user and friends the test gives. Graph calls
// and dialogs then answer from that session's data; app requests sent to a user are kept until the
// test closes the session, so a later session of that user finds them. Like the real plug-in, which
// reports through a GameObject a frame later, the events are raised on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Facebook { public static class NamespaceHolder { } }

namespace Prime31
{
	/// <summary>An error the plug-in reports.</summary>
	public class P31Error
	{
		public string message;
		public string domain;
		public int code;

		public P31Error(string message)
		{
			this.message = message;
			this.domain = "facebook";
		}

		public override string ToString() { return domain + ": " + message; }
	}

	/// <summary>JSON text of the plug-in's result objects (dictionaries, lists, strings, numbers).</summary>
	public static class JsonExtensions
	{
		public static string toJson(this object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object obj)
		{
			if (obj == null) { sb.Append("null"); return; }
			if (obj is string) { WriteString(sb, (string)obj); return; }
			if (obj is bool) { sb.Append((bool)obj ? "true" : "false"); return; }
			if (obj is IDictionary)
			{
				IDictionary dict = (IDictionary)obj;
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry e in dict)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(sb, Convert.ToString(e.Key, CultureInfo.InvariantCulture));
					sb.Append(':');
					Write(sb, e.Value);
				}
				sb.Append('}');
				return;
			}
			if (obj is IEnumerable)
			{
				sb.Append('[');
				bool first = true;
				foreach (object o in (IEnumerable)obj)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, o);
				}
				sb.Append(']');
				return;
			}
			if (obj is IConvertible) { sb.Append(Convert.ToString(obj, CultureInfo.InvariantCulture)); return; }
			WriteString(sb, obj.ToString());
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
				}
			}
			sb.Append('"');
		}
	}

	/// <summary>
	/// The plug-in's manager: raises the static events a frame after the call that caused them.
	/// </summary>
	public class FacebookManager : MonoBehaviour
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<P31Error> dialogFailedEvent;
		public static event Action<object> graphRequestCompletedEvent;
		public static event Action<P31Error> graphRequestFailedEvent;
		public static event Action<bool> facebookComposerCompletedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<P31Error> reauthorizationFailedEvent;
		public static event Action<P31Error> shareDialogFailedEvent;
		public static event Action<Dictionary<string, object>> shareDialogSucceededEvent;

		static FacebookManager s_Instance;
		static readonly Queue<Action> s_Pending = new Queue<Action>();

		internal static void Post(Action report)
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("FacebookManager");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<FacebookManager>();
				s_Pending.Clear();
			}
			s_Pending.Enqueue(report);
		}

		void Update()
		{
			int n = s_Pending.Count;
			for (int i = 0; i < n; i++) s_Pending.Dequeue()();
		}

		internal static void RaiseSessionOpened() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
		internal static void RaiseLoginFailed(P31Error e) { if (loginFailedEvent != null) loginFailedEvent(e); }
		internal static void RaiseDialogCompleted(string url) { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }
		internal static void RaiseDialogFailed(P31Error e) { if (dialogFailedEvent != null) dialogFailedEvent(e); }
		internal static void RaiseGraphCompleted(object o) { if (graphRequestCompletedEvent != null) graphRequestCompletedEvent(o); }
		internal static void RaiseGraphFailed(P31Error e) { if (graphRequestFailedEvent != null) graphRequestFailedEvent(e); }
		internal static void RaiseShareFailed(P31Error e) { if (shareDialogFailedEvent != null) shareDialogFailedEvent(e); }
		internal static void RaiseShareSucceeded(Dictionary<string, object> d) { if (shareDialogSucceededEvent != null) shareDialogSucceededEvent(d); }
	}

	/// <summary>The plug-in's calls.</summary>
	public static class FacebookAndroid
	{
		class AppRequest
		{
			public string id, fromId, fromName, toId, message, data;
		}

		static string s_MyId;
		static string s_MyName;
		static Dictionary<string, string> s_Friends = new Dictionary<string, string>();
		static readonly List<AppRequest> s_Requests = new List<AppRequest>();
		static int s_NextId = 1000;

		/// <summary>
		/// For tests only: opens a session of the given user with the given friends (id to name).
		/// App requests sent earlier stay.
		/// </summary>
		public static void OpenTestSession(string userId, string userName, Dictionary<string, string> friends)
		{
			s_MyId = userId;
			s_MyName = userName;
			s_Friends = new Dictionary<string, string>(friends);
		}

		/// <summary>For tests only: closes the session and forgets every app request.</summary>
		public static void CloseTestSession()
		{
			s_MyId = null;
			s_MyName = null;
			s_Friends = new Dictionary<string, string>();
			s_Requests.Clear();
		}

		public static bool isSessionValid() { return s_MyId != null; }

		public static void loginWithReadPermissions(string[] permissions)
		{
			if (isSessionValid()) FacebookManager.Post(FacebookManager.RaiseSessionOpened);
			else FacebookManager.Post(() => FacebookManager.RaiseLoginFailed(new P31Error("no Facebook account on this device")));
		}

		/// <summary>
		/// Answers "me", "me/friends", "me/invitable_friends" and "me/apprequests" (GET), and the
		/// deletion of one of the user's app requests by its id (DELETE).
		/// </summary>
		public static void graphRequest(string graphPath, string httpMethod, Dictionary<string, string> parameters)
		{
			if (!isSessionValid())
			{
				FailGraph("no open session");
				return;
			}
			object result = null;
			if (httpMethod == "GET")
			{
				switch (graphPath)
				{
				case "me":
					result = User(s_MyId, s_MyName);
					break;
				case "me/friends":
					List<object> friends = new List<object>();
					foreach (KeyValuePair<string, string> f in s_Friends) friends.Add(User(f.Key, f.Value));
					result = Data(friends);
					break;
				case "me/invitable_friends":
					// Every friend of the test session plays the game, so none is left to invite.
					result = Data(new List<object>());
					break;
				case "me/apprequests":
					List<object> list = new List<object>();
					foreach (AppRequest r in s_Requests)
					{
						if (r.toId != s_MyId) continue;
						Dictionary<string, object> entry = new Dictionary<string, object>();
						entry["id"] = r.id + "_" + r.toId;
						entry["from"] = User(r.fromId, r.fromName);
						entry["to"] = User(s_MyId, s_MyName);
						entry["message"] = r.message;
						if (r.data != null) entry["data"] = r.data;
						list.Add(entry);
					}
					result = Data(list);
					break;
				}
			}
			else if (httpMethod == "DELETE")
			{
				int found = s_Requests.FindIndex(r => r.id + "_" + r.toId == graphPath && r.toId == s_MyId);
				if (found >= 0)
				{
					s_Requests.RemoveAt(found);
					Dictionary<string, object> ok = new Dictionary<string, object>();
					ok["success"] = true;
					result = ok;
				}
			}
			if (result == null)
			{
				FailGraph("unsupported request: " + httpMethod + " " + graphPath);
				return;
			}
			FacebookManager.Post(() => FacebookManager.RaiseGraphCompleted(result));
		}

		/// <summary>
		/// "apprequests" sends a request to each friend in "to".
		/// </summary>
		public static void showDialog(string dialogType, Dictionary<string, string> options)
		{
			if (!isSessionValid())
			{
				FacebookManager.Post(() => FacebookManager.RaiseDialogFailed(new P31Error("no open session")));
				return;
			}
			string url;
			if (dialogType == "apprequests")
			{
				string to;
				options.TryGetValue("to", out to);
				string[] ids = string.IsNullOrEmpty(to) ? new string[0] : to.Split(',');
				foreach (string id in ids)
				{
					if (!s_Friends.ContainsKey(id))
					{
						FacebookManager.Post(() => FacebookManager.RaiseDialogFailed(new P31Error("not a friend: " + id)));
						return;
					}
				}
				if (ids.Length == 0)
				{
					FacebookManager.Post(() => FacebookManager.RaiseDialogFailed(new P31Error("no recipient")));
					return;
				}
				string request_id = (s_NextId++).ToString();
				url = "fbconnect://success?request=" + request_id;
				for (int i = 0; i < ids.Length; i++)
				{
					AppRequest r = new AppRequest();
					r.id = request_id;
					r.fromId = s_MyId;
					r.fromName = s_MyName;
					r.toId = ids[i];
					options.TryGetValue("message", out r.message);
					options.TryGetValue("data", out r.data);
					s_Requests.Add(r);
					url += "&to%5B" + i + "%5D=" + ids[i];
				}
			}
			else
			{
				FacebookManager.Post(() => FacebookManager.RaiseDialogFailed(new P31Error("unknown dialog: " + dialogType)));
				return;
			}
			FacebookManager.Post(() => FacebookManager.RaiseDialogCompleted(url));
		}

		/// <summary>The native share dialog: posts a link on the user's wall.</summary>
		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			if (!isSessionValid())
			{
				FacebookManager.Post(() => FacebookManager.RaiseShareFailed(new P31Error("no open session")));
				return;
			}
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["postId"] = s_MyId + "_" + (s_NextId++);
			FacebookManager.Post(() => FacebookManager.RaiseShareSucceeded(answer));
		}

		/// <summary>
		/// The profile picture of a user of the session (the user or a friend); null for anyone else.
		/// </summary>
		public static void fetchProfileImageForUserId(string userId, Action<Texture2D> completionHandler)
		{
			bool known = isSessionValid() && (userId == s_MyId || s_Friends.ContainsKey(userId));
			Texture2D tex = known ? new Texture2D(50, 50, TextureFormat.ARGB32, false) : null;
			FacebookManager.Post(() => completionHandler(tex));
		}

		static void FailGraph(string message)
		{
			FacebookManager.Post(() => FacebookManager.RaiseGraphFailed(new P31Error(message)));
		}

		static Dictionary<string, object> User(string id, string name)
		{
			Dictionary<string, object> u = new Dictionary<string, object>();
			u["id"] = id;
			u["name"] = name;
			return u;
		}

		static Dictionary<string, object> Data(List<object> list)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			d["data"] = list;
			return d;
		}
	}
}

/// <summary>
/// The plug-in's listener base: while enabled it hears the manager's events through these virtual
/// handlers, which only log.
/// </summary>
public class FacebookEventListener : MonoBehaviour
{
	protected virtual void OnEnable()
	{
		Prime31.FacebookManager.sessionOpenedEvent += sessionOpenedEvent;
		Prime31.FacebookManager.loginFailedEvent += loginFailedEvent;
		Prime31.FacebookManager.dialogCompletedWithUrlEvent += dialogCompletedWithUrlEvent;
		Prime31.FacebookManager.dialogFailedEvent += dialogFailedEvent;
		Prime31.FacebookManager.graphRequestCompletedEvent += graphRequestCompletedEvent;
		Prime31.FacebookManager.graphRequestFailedEvent += facebookCustomRequestFailed;
		Prime31.FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;
		Prime31.FacebookManager.reauthorizationSucceededEvent += reauthorizationSucceededEvent;
		Prime31.FacebookManager.reauthorizationFailedEvent += reauthorizationFailedEvent;
		Prime31.FacebookManager.shareDialogFailedEvent += shareDialogFailedEvent;
		Prime31.FacebookManager.shareDialogSucceededEvent += shareDialogSucceededEvent;
	}

	protected virtual void OnDisable()
	{
		Prime31.FacebookManager.sessionOpenedEvent -= sessionOpenedEvent;
		Prime31.FacebookManager.loginFailedEvent -= loginFailedEvent;
		Prime31.FacebookManager.dialogCompletedWithUrlEvent -= dialogCompletedWithUrlEvent;
		Prime31.FacebookManager.dialogFailedEvent -= dialogFailedEvent;
		Prime31.FacebookManager.graphRequestCompletedEvent -= graphRequestCompletedEvent;
		Prime31.FacebookManager.graphRequestFailedEvent -= facebookCustomRequestFailed;
		Prime31.FacebookManager.facebookComposerCompletedEvent -= facebookComposerCompletedEvent;
		Prime31.FacebookManager.reauthorizationSucceededEvent -= reauthorizationSucceededEvent;
		Prime31.FacebookManager.reauthorizationFailedEvent -= reauthorizationFailedEvent;
		Prime31.FacebookManager.shareDialogFailedEvent -= shareDialogFailedEvent;
		Prime31.FacebookManager.shareDialogSucceededEvent -= shareDialogSucceededEvent;
	}

	protected virtual void sessionOpenedEvent() { Debug.Log("sessionOpenedEvent"); }
	protected virtual void loginFailedEvent(Prime31.P31Error error) { Debug.Log("loginFailedEvent: " + error); }
	protected virtual void dialogCompletedWithUrlEvent(string url) { Debug.Log("dialogCompletedWithUrlEvent: " + url); }
	protected virtual void dialogFailedEvent(Prime31.P31Error error) { Debug.Log("dialogFailedEvent: " + error); }
	protected virtual void graphRequestCompletedEvent(object obj) { Debug.Log("graphRequestCompletedEvent"); }
	protected virtual void facebookCustomRequestFailed(Prime31.P31Error error) { Debug.Log("facebookCustomRequestFailed: " + error); }
	protected virtual void facebookComposerCompletedEvent(bool didSucceed) { Debug.Log("facebookComposerCompletedEvent: " + didSucceed); }
	protected virtual void reauthorizationSucceededEvent() { Debug.Log("reauthorizationSucceededEvent"); }
	protected virtual void reauthorizationFailedEvent(Prime31.P31Error error) { Debug.Log("reauthorizationFailedEvent: " + error); }
	protected virtual void shareDialogFailedEvent(Prime31.P31Error error) { Debug.Log("shareDialogFailedEvent: " + error); }
	protected virtual void shareDialogSucceededEvent(Dictionary<string, object> dict) { Debug.Log("shareDialogSucceededEvent"); }
}
