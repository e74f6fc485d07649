// Plain stand-in of Unity's services: Time, Input, Screen, Application, Debug, Resources, PlayerPrefs,
// WWW/WWWForm/Ping (sent to the GAME_SERVER setting), Social sign-in (SIGNIN_ID/SIGNIN_NAME settings),
// UnityEngine.UI Text/RectTransform, and the ads service (AD_RESULT setting).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float timeSinceLevelLoad { get; internal set; }
		public static float fixedDeltaTime { get { return Host.DeltaTime; } }
		/// <summary>
		/// Returns Time.time in this stub, whereas Unity's realtimeSinceStartup counts real elapsed
		/// time and ignores timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get { return Host.FrameCount; } }
	}

	public static class Input
	{
		public static bool GetButton(string name) { return Host.held.ContainsKey(name); }
		public static bool GetButtonDown(string name) { int f; return Host.held.TryGetValue(name, out f) && f == Host.FrameCount; }
		public static float GetAxis(string name) { float v; return Host.axes.TryGetValue(name, out v) ? v : 0; }
		/// <summary>
		/// Returns exactly the GetAxis value here, and neither is smoothed; in Unity, GetAxis
		/// applies input smoothing and GetAxisRaw does not.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool anyKey { get { return Host.AnyKey || Host.held.Count > 0; } }
		public static Vector3 mousePosition { get { return Host.MousePosition; } }
		public static bool GetMouseButton(int button) { return GetButton("Mouse" + button); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool lockCursor;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>Loads at the end of this frame, as Unity does.</summary>
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		public static void LoadLevel(int index) { Host.LoadLevel(index); }
		/// <summary>
		/// Only logs a line in this stub, whereas Unity's Quit closes the running player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
		public static bool isLoadingLevel { get { return false; } }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + message;
			Host.Log.Add(line);
			if (Host.EchoLog) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e.GetType().Name + ": " + e.Message); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Host.Resource(path); }
		/// <summary>A registered asset, else for a texture a blank placeholder named by its path (the art is missing).</summary>
		public static Object Load(string path, Type type)
		{
			Object o = Host.Resource(path);
			if (o != null) return o;
			if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D { name = path };
			return null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
	}

	/// <summary>Kept in the file the PLAYERPREFS_FILE setting names, else in memory.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (!string.IsNullOrEmpty(File) && System.IO.File.Exists(File))
				{
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) prefs[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				}
				return prefs;
			}
		}
		internal static void Reload() { prefs = null; }
		/// <summary>
		/// Writes the file on every change in this stub, whereas Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		static void Set(string key, string value) { Prefs[key] = value; Save(); }
		static string Get(string key) { string v; return Prefs.TryGetValue(key, out v) ? v : null; }
		public static void Save()
		{
			if (string.IsNullOrEmpty(File)) return;
			System.IO.File.WriteAllLines(File, Prefs.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0)
		{
			float v;
			return float.TryParse(Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(new FormUrlEncodedContent(fields).ReadAsStringAsync().Result); } }
	}

	/// <summary>A real HTTP request, always to the GAME_SERVER setting's address with the path the code names.
	/// It completes before the caller's next frame; with no setting it fails at once, as an offline WWW does.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string url { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		/// <summary>
		/// Only 0 or 1 here, whereas Unity's WWW reports fractional progress while a download runs.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text ?? ""); } }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			text = "";
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			try
			{
				if (string.IsNullOrEmpty(server)) throw new Exception("Cannot resolve destination host");
				Uri target = new Uri(new Uri(server), new Uri(url).PathAndQuery);
				HttpResponseMessage reply = form == null ? client.GetAsync(target).Result
					: client.PostAsync(target, new FormUrlEncodedContent(form.fields)).Result;
				text = reply.Content.ReadAsStringAsync().Result;
				if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
			isDone = true;
		}
		public void Dispose() { }
		public override string ToString() { return "WWW " + url; }
	}

	/// <summary>Reaches the GAME_SERVER setting's address instead of the IP the code names.</summary>
	public class Ping
	{
		public bool isDone { get; private set; }
		/// <summary>
		/// Never set, so it stays 0, whereas Unity's Ping gives the round-trip time in milliseconds
		/// once the ping completes.
		/// </summary>
		public int time { get; private set; }
		public string ip { get; private set; }
		public Ping(string address)
		{
			ip = address;
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server)) return;
			try
			{
				Uri u = new Uri(server);
				using (TcpClient c = new TcpClient())
				{
					isDone = c.ConnectAsync(u.Host, u.Port).Wait(2000) && c.Connected;
				}
			}
			catch (Exception) { }
		}
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active = new SocialPlatforms.Local();
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
	}

	namespace SocialPlatforms
	{
		public interface ILocalUser
		{
			void Authenticate(Action<bool> callback);
			string id { get; }
			string userName { get; }
			bool authenticated { get; }
		}
		public interface ISocialPlatform
		{
			ILocalUser localUser { get; }
			void ReportProgress(string id, double progress, Action<bool> callback);
		}
		/// <summary>Signs in the user the SIGNIN_ID (and SIGNIN_NAME) settings name; fails with none.</summary>
		public class LocalUser : ILocalUser
		{
			public string id { get; private set; }
			public string userName { get; private set; }
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback)
			{
				string signedIn = Environment.GetEnvironmentVariable("SIGNIN_ID");
				authenticated = !string.IsNullOrEmpty(signedIn);
				id = authenticated ? signedIn : "";
				userName = authenticated ? Environment.GetEnvironmentVariable("SIGNIN_NAME") ?? signedIn : "";
				callback(authenticated);
			}
		}
		public class Local : ISocialPlatform
		{
			LocalUser user = new LocalUser();
			public ILocalUser localUser { get { return user; } }
			/// <summary>Recorded in Host.Achievements for a signed-in user, else refused.</summary>
			public void ReportProgress(string id, double progress, Action<bool> callback)
			{
				bool ok = user.authenticated;
				if (ok) Host.Achievements[id] = progress;
				callback(ok);
			}
		}
	}

	namespace UI
	{
		public class Text : MonoBehaviour { public string text = ""; }
		public class Image : MonoBehaviour { public float fillAmount = 1; }
		public class RectTransform : Component
		{
			public Vector2 anchoredPosition;
			public Vector2 sizeDelta;
		}
	}

	namespace Advertisements
	{
		public enum ShowResult { Failed, Skipped, Finished }
		public class ShowOptions
		{
			public bool pause;
			public Action<ShowResult> resultCallback;
		}
		/// <summary>Ready once initialized unless Host.AdReady says not; Show answers with the AD_RESULT setting (Finished by default).</summary>
		public static class Advertisement
		{
			internal static bool initialized;
			/// <summary>
			/// Always true in this stub, whereas Unity's value depends on the platform.
			/// </summary>
			public static bool isSupported { get { return true; } }
			public static void Initialize(string gameId, bool testMode) { initialized = true; }
			public static bool isReady() { return initialized && Host.AdReady; }
			public static bool isReady(string zone) { return isReady(); }
			public static void Show(string zone, ShowOptions options)
			{
				string chosen = Environment.GetEnvironmentVariable("AD_RESULT");
				ShowResult result = string.IsNullOrEmpty(chosen) ? ShowResult.Finished : (ShowResult)Enum.Parse(typeof(ShowResult), chosen);
				if (options != null && options.resultCallback != null) options.resultCallback(result);
			}
		}
	}
}
