// Stand-in for Unity 4's WWW and Android bridge (UnityEngine). WWW makes a real HTTP GET unless the
// host pointed the URL's host name at a service in this process. AndroidJavaClass/AndroidJavaObject
// stand in for the Android activity: calls made on it are recorded for the host. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static Dictionary<string, Func<Uri, string>> routes = new Dictionary<string, Func<Uri, string>>(StringComparer.OrdinalIgnoreCase);
		static WWW() { Host.Resetting += () => routes.Clear(); }

		/// <summary>Host side: answers requests to this host name in this process; the answer's text, or an exception for an error.</summary>
		public static void Route(string hostName, Func<Uri, string> service) { routes[hostName] = service; }

		Task<string> task;
		string answer, fault;
		public WWW(string url)
		{
			Func<Uri, string> service;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { fault = "malformed URL"; return; }
			if (routes.TryGetValue(uri.Host, out service))
			{
				try { answer = service(uri) ?? ""; }
				catch (Exception e) { fault = e.Message; }
				return;
			}
			task = client.GetStringAsync(uri);
		}
		public bool isDone { get { return task == null || task.IsCompleted; } }
		public string text
		{
			get { return task == null ? answer ?? "" : task.IsCompleted && task.Status == TaskStatus.RanToCompletion ? task.Result : ""; }
		}
		public string error
		{
			get
			{
				if (task == null) return fault;
				if (!task.IsCompleted || task.Status == TaskStatus.RanToCompletion) return null;
				return task.Exception != null ? task.Exception.GetBaseException().Message : "canceled";
			}
		}
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}

	public class AndroidJavaObject
	{
		/// <summary>Host side: every call made on the activity, as "method arg arg…".</summary>
		public static readonly List<string> Calls = new List<string>();
		/// <summary>Host side: what getPackageName answers; empty unless the host sets another.</summary>
		public static string PackageName = "";
		static AndroidJavaObject() { Host.Resetting += () => { Calls.Clear(); PackageName = ""; }; }

		public void Call(string methodName, params object[] args) { Record(methodName, args); }
		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			if (methodName == "getPackageName" && typeof(T) == typeof(string)) return (T)(object)PackageName;
			return default(T);
		}
		static void Record(string methodName, object[] args)
		{
			List<string> words = new List<string> { methodName };
			foreach (object a in args)
				words.Add(a is string[] ? string.Join(" ", (string[])a) : Convert.ToString(a));
			Calls.Add(string.Join(" ", words));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly AndroidJavaObject activity = new AndroidJavaObject();
		public AndroidJavaClass(string className) { }
		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)activity;
			return default(T);
		}
	}
}
